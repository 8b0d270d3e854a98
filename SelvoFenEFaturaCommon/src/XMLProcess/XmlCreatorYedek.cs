/*
 * Builds a UBL 2.1 invoice as an XML string from an EfRequestModel, saves it to a file and returns
 * the same text. One method appends elements in a fixed order: header fields, the supplier party
 * from the company model, the customer party from the invoice model, payment data, allowance and
 * tax totals, an optional withholding block, monetary totals, and then one InvoiceLine per invoice
 * line. The currency code is read once in the constructor and put on every amount. Text values go
 * through SecurityElement.Escape, and numbers go through the GeneralFunctions formatting helpers.
 */
using SelvoFen.Efatura.Common.EfaturaModels;
using SelvoFen.Efatura.Common.Functions;
using SelvoFen.Efatura.Common.Models;
using System;
using System.IO;
using System.Security;
using System.Text;

namespace SelvoFen.Efatura.Common.XMLProcess
{
    /// <summary>
    /// Builds the invoice by hand as a string rather than through an XML serializer, so element
    /// order and nesting follow the order of the Append calls. Moving a call moves that element in
    /// the output.
    /// </summary>
    public class XmlCreatorYedek
    {
        /// <summary>
        /// Set once per instance. Every currencyID attribute and the DocumentCurrencyCode use this
        /// value, so one instance always writes a single currency. It is inserted without escaping.
        /// </summary>
        private string currencyCode;

        /// <summary>
        /// Reads the currency code when the instance is created. A later change to what
        /// GetInvoiceCurrencyCode returns only takes effect for new instances.
        /// </summary>
        public XmlCreatorYedek()
        {
            currencyCode = GeneralFunctions.GetInvoiceCurrencyCode();
        }

        /// <summary>
        /// isLive picks where the party identifiers come from. With a GIB user, the buyer alias
        /// comes from that user; the supplier is always named by the company's SirketAdi. Without
        /// one, the profile is forced to EARSIVFATURA and no receiver alias is written. When not
        /// live, fixed sender and receiver values replace the real ones.
        /// </summary>
        public string GetEdmXmlDocument(EfRequestModel model, string xmlFileNameForSave, bool isLive, GibUser gibUser)
        {
            // The whole document is built in memory. The returned string and the saved file have
            // the same content.
            StringBuilder sbStr = new StringBuilder();
            EfInvoiceModel invoice = model.EfInvoice;
            EfCompanyModel company = model.EfCompany;
            // The sender identifier defaults to the company's tax number. Only the not-live branch
            // replaces it. It must not be null, because its Length is read when the supplier
            // identification is written.
            string senderTaxNumber = company.VergiNo;
            // Stays empty in live mode, so the senderAlias element is written only when isLive is
            // false.
            string senderBoxAlias = "";
            string receiverTaxNumber = "";
            string receiverAlias = "";
            string receiverPhone = "";
            string profileID = "";
            string receiverName = "";

            if (isLive)
            {
                if (gibUser != null)
                {
                    // In both live branches the receiver tax number comes from the invoice. It
                    // must not be null, because its Length is checked when the customer
                    // identification is written.
                    receiverTaxNumber = model.EfInvoice.VergiNo;
                    receiverAlias = gibUser.ReceiverAlias;
                    receiverPhone = model.EfInvoice.Tel1;
                    profileID = invoice.EfaturaProfili;
                    receiverName = gibUser.CompanyTitle;
                }
                else
                {
                    receiverTaxNumber = model.EfInvoice.VergiNo;
                    receiverAlias = "";
                    receiverPhone = model.EfInvoice.Tel1;
                    profileID = "EARSIVFATURA";
                    receiverName = company.SirketAdi;
                }
            }
            else
            {
                senderTaxNumber = "3230512384";
                senderBoxAlias = "urn:mail:defaultgb@edmbilisim.com.tr";

                receiverTaxNumber = "1111111111";
                receiverAlias = "urn:mail:defaultpk@receiver.example";
                receiverPhone = "900000000000";
                profileID = invoice.EfaturaProfili;
                receiverName = company.SirketAdi;
            }

            sbStr.Append("<Invoice xmlns:cbc=\"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2\" xmlns:cac=\"urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2\" xmlns:xades=\"http://uri.etsi.org/01903/v1.3.2#\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ext=\"urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2\" xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" xsi:schemaLocation=\"urn:oasis:names:specification:ubl:schema:xsd:Invoice-2 UBL-Invoice-2.1.xsd\" xmlns=\"urn:oasis:names:specification:ubl:schema:xsd:Invoice-2\">");
            sbStr.Append("<cbc:UBLVersionID>2.1</cbc:UBLVersionID>");
            sbStr.Append("<cbc:CustomizationID>TR1.2</cbc:CustomizationID>");
            // SecurityElement.Escape replaces the XML special characters (<, >, &, " and ') with
            // entities, so free text cannot break the markup. A null value passes through as null
            // and concatenates as an empty element.
            sbStr.Append("<cbc:ProfileID>" + SecurityElement.Escape(profileID) + "</cbc:ProfileID>");
            // The alias is empty when live without a GIB user, and the whole receiverAlias element
            // is left out in that case.
            if (!string.IsNullOrEmpty(receiverAlias))
            {
                sbStr.Append("<cbc:receiverAlias>" + SecurityElement.Escape(receiverAlias) + "</cbc:receiverAlias>");
            }
            if (!string.IsNullOrEmpty(senderBoxAlias))
            {
                sbStr.Append("<cbc:senderAlias>" + SecurityElement.Escape(senderBoxAlias) + "</cbc:senderAlias>");
            }

            // The invoice number is written as given. Nothing in this method checks its format or
            // uniqueness.
            sbStr.Append("<cbc:ID>" + SecurityElement.Escape(invoice.SerinoFaturano) + "</cbc:ID>");
            sbStr.Append("<cbc:CopyIndicator>false</cbc:CopyIndicator>");
            // A fresh GUID is made on every call, so building the same invoice twice gives two
            // documents with different UUIDs.
            sbStr.Append("<cbc:UUID>" + Guid.NewGuid().ToString() + "</cbc:UUID>");
            // The date is formatted with a fixed yyyy-MM-dd pattern. The time, on the other hand,
            // is copied from the FaturaSaati string unchanged.
            sbStr.Append("<cbc:IssueDate>" + invoice.FaturaTarihi.ToString("yyyy-MM-dd") + "</cbc:IssueDate>");
            sbStr.Append("<cbc:IssueTime>" + SecurityElement.Escape(invoice.FaturaSaati) + "</cbc:IssueTime>");
            sbStr.Append("<cbc:InvoiceTypeCode>" + SecurityElement.Escape(invoice.EfaturaTuru) + "</cbc:InvoiceTypeCode>");
            // The note holds the GetStringFromDecimal rendering of GenelToplam between '#'
            // markers. Whatever that helper returns is inserted without escaping.
            sbStr.Append("<cbc:Note>Yazı ile: # " + GeneralFunctions.GetStringFromDecimal(invoice.GenelToplam) + "#</cbc:Note>");
            sbStr.Append("<cbc:DocumentCurrencyCode>" + currencyCode + "</cbc:DocumentCurrencyCode>");
            // The count comes from the same EfInvoiceLines collection that the InvoiceLine loop
            // walks later, so it matches the number of InvoiceLine elements written.
            sbStr.Append("<cbc:LineCountNumeric>" + invoice.EfInvoiceLines.Count.ToString() + "</cbc:LineCountNumeric>");

            sbStr.Append("<cac:AccountingSupplierParty>");
            sbStr.Append("<cac:Party>");
            sbStr.Append("<cbc:WebsiteURI>" + SecurityElement.Escape(company.WebSite) + "</cbc:WebsiteURI>");

            sbStr.Append("<cac:PartyIdentification>");
            // The scheme is chosen by length: 10 characters gives VKN, 11 gives TCKN, and any
            // other length writes an empty PartyIdentification. For example, "12345678901" has 11
            // characters and is tagged TCKN.
            if (senderTaxNumber.Length == 10)
            {
                sbStr.Append("<cbc:ID schemeID=\"VKN\">" + SecurityElement.Escape(senderTaxNumber) + "</cbc:ID>");
            }
            else if (senderTaxNumber.Length == 11)
            {
                sbStr.Append("<cbc:ID schemeID=\"TCKN\">" + SecurityElement.Escape(senderTaxNumber) + "</cbc:ID>");
            }

            sbStr.Append("</cac:PartyIdentification>");
            sbStr.Append("<cac:PartyIdentification>");
            // The MERSISNO and TICARETSICILNO identifications are always written, even when the
            // company values are null or empty, in which case the ID elements are empty.
            sbStr.Append("<cbc:ID schemeID=\"MERSISNO\">" + SecurityElement.Escape(company.MersisNo) + "</cbc:ID>");
            sbStr.Append("</cac:PartyIdentification>");
            sbStr.Append("<cac:PartyIdentification>");
            sbStr.Append("<cbc:ID schemeID=\"TICARETSICILNO\">" + SecurityElement.Escape(company.TicaretSicilNo) + "</cbc:ID>");
            sbStr.Append("</cac:PartyIdentification>");
            sbStr.Append("<cac:PartyName>");
            // The supplier name always comes from company.SirketAdi, whatever the isLive mode.
            sbStr.Append("<cbc:Name>" + SecurityElement.Escape(company.SirketAdi) + "</cbc:Name>");
            sbStr.Append("</cac:PartyName>");
            sbStr.Append("<cac:PostalAddress>");
            sbStr.Append("<cbc:BuildingName>" + SecurityElement.Escape(company.Adres) + "</cbc:BuildingName>");
            sbStr.Append("<cbc:CitySubdivisionName>" + SecurityElement.Escape(company.Ilce) + "</cbc:CitySubdivisionName>");
            sbStr.Append("<cbc:CityName>" + SecurityElement.Escape(company.Il) + "</cbc:CityName>");
            sbStr.Append("<cac:Country>");
            // Both parties get a fixed country, TR / Türkiye, regardless of their address data.
            sbStr.Append("<cbc:IdentificationCode>TR</cbc:IdentificationCode>");
            sbStr.Append("<cbc:Name>Türkiye</cbc:Name>");
            sbStr.Append("</cac:Country>");
            sbStr.Append("</cac:PostalAddress>");
            sbStr.Append("<cac:PartyTaxScheme>");
            sbStr.Append("<cac:TaxScheme>");
            sbStr.Append("<cbc:Name>" + SecurityElement.Escape(company.VergiDairesi) + "</cbc:Name>");
            sbStr.Append("</cac:TaxScheme>");
            sbStr.Append("</cac:PartyTaxScheme>");
            // The ElectronicMail element follows the Telephone element. If all four company phone
            // fields are empty, Contact holds only the mail element.
            sbStr.Append("<cac:Contact>");
            // Contact holds at most one Telephone: the first non-empty phone number.
            if (!string.IsNullOrEmpty(company.Tel1))
            {
                sbStr.Append("<cbc:Telephone>" + SecurityElement.Escape(company.Tel1) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel2))
            {
                sbStr.Append("<cbc:Telephone>" + SecurityElement.Escape(company.Tel2) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel3))
            {
                sbStr.Append("<cbc:Telephone>" + SecurityElement.Escape(company.Tel3) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel4))
            {
                sbStr.Append("<cbc:Telephone>" + SecurityElement.Escape(company.Tel4) + "</cbc:Telephone>");
            }
            sbStr.Append("<cbc:ElectronicMail>" + SecurityElement.Escape(company.Email) + "</cbc:ElectronicMail>");
            sbStr.Append("</cac:Contact>");
            sbStr.Append("</cac:Party>");
            sbStr.Append("</cac:AccountingSupplierParty>");

            sbStr.Append("<cac:AccountingCustomerParty>");
            sbStr.Append("<cac:Party>");
            sbStr.Append("<cac:PartyIdentification>");
            // The same 10/11-length rule as the supplier applies here. In not-live mode the fixed
            // 10-character receiver number is tagged VKN.
            if (receiverTaxNumber.Length == 10)
            {
                sbStr.Append("<cbc:ID schemeID=\"VKN\">" + SecurityElement.Escape(receiverTaxNumber) + "</cbc:ID>");
            }
            else if (receiverTaxNumber.Length == 11)
            {
                sbStr.Append("<cbc:ID schemeID=\"TCKN\">" + SecurityElement.Escape(receiverTaxNumber) + "</cbc:ID>");
            }

            sbStr.Append("</cac:PartyIdentification>");
            sbStr.Append("<cac:PartyName>");
            // The customer name, address and tax office come from the invoice model, not from the
            // company or GIB user.
            sbStr.Append("<cbc:Name>" + SecurityElement.Escape(invoice.Cari) + "</cbc:Name>");
            sbStr.Append("</cac:PartyName>");
            sbStr.Append("<cac:PostalAddress>");
            sbStr.Append("<cbc:BuildingName>" + SecurityElement.Escape(invoice.Adres) + "</cbc:BuildingName>");
            sbStr.Append("<cbc:CitySubdivisionName>" + SecurityElement.Escape(invoice.Ilce) + "</cbc:CitySubdivisionName>");
            sbStr.Append("<cbc:CityName>" + SecurityElement.Escape(invoice.Il) + "</cbc:CityName>");
            sbStr.Append("<cac:Country>");
            sbStr.Append("<cbc:IdentificationCode>TR</cbc:IdentificationCode>");
            sbStr.Append("<cbc:Name>Türkiye</cbc:Name>");
            sbStr.Append("</cac:Country>");
            sbStr.Append("</cac:PostalAddress>");
            sbStr.Append("<cac:PartyTaxScheme>");
            sbStr.Append("<cac:TaxScheme>");
            sbStr.Append("<cbc:Name>" + SecurityElement.Escape(invoice.VergiDairesi) + "</cbc:Name>");
            sbStr.Append("</cac:TaxScheme>");
            sbStr.Append("</cac:PartyTaxScheme>");
            sbStr.Append("</cac:Party>");
            sbStr.Append("</cac:AccountingCustomerParty>");
            // PaymentMeans is written only when a payment code is present, and before PaymentTerms.
            if (!string.IsNullOrEmpty(invoice.OdemeSekliKod))
            {
                sbStr.Append("<cac:PaymentMeans>");
                sbStr.Append("<cbc:PaymentMeansCode>" + SecurityElement.Escape(invoice.OdemeSekliKod) + "</cbc:PaymentMeansCode>");
                sbStr.Append("</cac:PaymentMeans>");
            }
            // When VadeTarihi is null, the null-conditional call yields null and the block is
            // skipped. Otherwise the due date is written in the same yyyy-MM-dd form as the issue
            // date.
            if (!string.IsNullOrEmpty(invoice.VadeTarihi?.ToString("yyyy-MM-dd")))
            {
                sbStr.Append("<cac:PaymentTerms>");
                sbStr.Append("<cbc:PaymentDueDate>" + invoice.VadeTarihi?.ToString("yyyy-MM-dd") + "</cbc:PaymentDueDate>");
                sbStr.Append("</cac:PaymentTerms>");
            }

            // A single document-level allowance is always written. ChargeIndicator false marks it
            // as an allowance rather than a charge. The amount is IskontoToplam, even when it is
            // zero. The same total appears again as AllowanceTotalAmount.
            sbStr.Append("<cac:AllowanceCharge>");
            sbStr.Append("<cbc:ChargeIndicator>false</cbc:ChargeIndicator>");
            sbStr.Append("<cbc:Amount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.IskontoToplam) + "</cbc:Amount>");
            sbStr.Append("</cac:AllowanceCharge>");
            sbStr.Append("<cac:TaxTotal>");
            // The total tax is KdvToplam as supplied. The subtotals below are not summed to
            // produce it, so the caller must keep the two consistent.
            sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam) + "</cbc:TaxAmount>");
            // taxSubtotalOfSequence numbers only the subtotals actually written, so the sequence has
            // no gaps. For example, if only the 18 and 1 rates have tax, they get 1 and 2.
            int taxSubtotalOfSequence = 0;
            // The rate blocks are tried in the fixed order 18, 8, 1 and 0. A rate is written only
            // when its tax total is greater than zero, and each block pairs that rate's Matrah
            // value with its KdvToplam value.
            if (invoice.KdvToplam18 > 0)
            {
                taxSubtotalOfSequence++;
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah18) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam18) + "</cbc:TaxAmount>");
                sbStr.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>18</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");

            }
            if (invoice.KdvToplam8 > 0)
            {
                taxSubtotalOfSequence++;
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah8) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam8) + "</cbc:TaxAmount>");
                sbStr.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>8</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");

            }
            if (invoice.KdvToplam1 > 0)
            {
                taxSubtotalOfSequence++;
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah1) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam1) + "</cbc:TaxAmount>");
                sbStr.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>1</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");

            }
            if (invoice.KdvToplam0 > 0)
            {
                taxSubtotalOfSequence++;
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah0) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam0) + "</cbc:TaxAmount>");
                sbStr.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>0</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");

            }
            sbStr.Append("</cac:TaxTotal>");
            // The comparison is exact and case-sensitive. Only the string "TEVKIFAT" adds the
            // withholding block and changes TaxInclusiveAmount.
            if (invoice.EfaturaTuru == "TEVKIFAT")
            {
                sbStr.Append("<cac:WithholdingTaxTotal>");
                // For TEVKIFAT invoices, TevkifatTutari and TevkifatSonrasiKdv must have values.
                // Calling .Value on an empty nullable throws InvalidOperationException before
                // anything is saved.
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.TevkifatTutari.Value) + "</cbc:TaxAmount>");
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.TevkifatSonrasiKdv.Value) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.TevkifatTutari.Value) + "</cbc:TaxAmount>");
                // Only one withholding subtotal is written, so its sequence number is fixed at 1.
                sbStr.Append("<cbc:CalculationSequenceNumeric>1</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>" + invoice.TevkifatOrani.ToString() + "</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>" + SecurityElement.Escape(invoice.TevkifatAdi) + "</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>" + SecurityElement.Escape(invoice.TevkifatKodu.ToString()) + "</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");
                sbStr.Append("</cac:WithholdingTaxTotal>");
            }

            sbStr.Append("<cac:LegalMonetaryTotal>");
            sbStr.Append("<cbc:LineExtensionAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.AraToplam) + "</cbc:LineExtensionAmount>");
            sbStr.Append("<cbc:TaxExclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah) + "</cbc:TaxExclusiveAmount>");
            if (invoice.EfaturaTuru == "TEVKIFAT")
            {
                // For withholding invoices, the withheld amount is added back on top of the
                // payable total. For example, GenelToplam 1000 and TevkifatTutari 90 give a
                // TaxInclusiveAmount of 1090, while PayableAmount below stays at 1000.
                sbStr.Append("<cbc:TaxInclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam + invoice.TevkifatTutari.Value) + "</cbc:TaxInclusiveAmount>");
            }
            else
            {
                sbStr.Append("<cbc:TaxInclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam) + "</cbc:TaxInclusiveAmount>");
            }
            sbStr.Append("<cbc:AllowanceTotalAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.IskontoToplam) + "</cbc:AllowanceTotalAmount>");
            // PayableAmount is GenelToplam in every case, so it equals TaxInclusiveAmount except
            // on TEVKIFAT invoices.
            sbStr.Append("<cbc:PayableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam) + "</cbc:PayableAmount>");
            sbStr.Append("</cac:LegalMonetaryTotal>");

            // invoiceLineCount gives each line a 1-based ID in collection order, independent of any
            // ID the line may carry.
            int invoiceLineCount = 0;
            foreach (var line in invoice.EfInvoiceLines)
            {
                // The counter is incremented before it is written, so three lines get IDs 1, 2 and
                // 3 in enumeration order.
                invoiceLineCount++;
                sbStr.Append("<cac:InvoiceLine>");
                sbStr.Append("<cbc:ID>" + invoiceLineCount.ToString() + "</cbc:ID>");
                // The unit code is mapped from Birimi through GetUnitCode and escaped, because it
                // sits inside a quoted attribute.
                sbStr.Append("<cbc:InvoicedQuantity unitCode=\"" + SecurityElement.Escape(GeneralFunctions.GetUnitCode(line.Birimi)) + "\">" + GeneralFunctions.GetDecimalString(line.Miktar) + "</cbc:InvoicedQuantity>");
                sbStr.Append("<cbc:LineExtensionAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.AraToplam) + "</cbc:LineExtensionAmount>");
                sbStr.Append("<cac:AllowanceCharge>");
                sbStr.Append("<cbc:ChargeIndicator>false</cbc:ChargeIndicator>");
                // The line's discount percentage is divided by 100 to form the multiplier factor.
                // BaseAmount below reuses the line's AraToplam.
                sbStr.Append("<cbc:MultiplierFactorNumeric>" + GeneralFunctions.GetDecimalString(line.IskontoOrani / 100) + "</cbc:MultiplierFactorNumeric>");
                sbStr.Append("<cbc:Amount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.IskontoTutari) + "</cbc:Amount>");
                sbStr.Append("<cbc:BaseAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.AraToplam) + "</cbc:BaseAmount>");
                sbStr.Append("</cac:AllowanceCharge>");
                sbStr.Append("<cac:TaxTotal>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.KdvToplami) + "</cbc:TaxAmount>");
                sbStr.Append("<cac:TaxSubtotal>");
                sbStr.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.Matrah) + "</cbc:TaxableAmount>");
                sbStr.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.KdvToplami) + "</cbc:TaxAmount>");
                // Each line carries exactly one tax subtotal, with its own rate from KdvOrani, so
                // the sequence number is always 1 here, unlike the header's counted sequence.
                sbStr.Append("<cbc:CalculationSequenceNumeric>1</cbc:CalculationSequenceNumeric>");
                sbStr.Append("<cbc:Percent>" + line.KdvOrani.ToString() + "</cbc:Percent>");
                sbStr.Append("<cac:TaxCategory>");
                sbStr.Append("<cac:TaxScheme>");
                sbStr.Append("<cbc:Name>GERÇEK USULDE KATMA DEĞER VERGİSİ</cbc:Name>");
                sbStr.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sbStr.Append("</cac:TaxScheme>");
                sbStr.Append("</cac:TaxCategory>");
                sbStr.Append("</cac:TaxSubtotal>");
                sbStr.Append("</cac:TaxTotal>");
                sbStr.Append("<cac:Item>");
                sbStr.Append("<cbc:Name>" + SecurityElement.Escape(line.IslemAdi) + "</cbc:Name>");
                // An empty BrandName element is written for every item.
                sbStr.Append("<cbc:BrandName />");
                sbStr.Append("</cac:Item>");
                sbStr.Append("<cac:Price>");
                sbStr.Append("<cbc:PriceAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.BirimFiyati) + "</cbc:PriceAmount>");
                sbStr.Append("</cac:Price>");
                sbStr.Append("</cac:InvoiceLine>");
            }

            sbStr.Append("</Invoice>");
            // The file is written before the string is returned. An existing file at that path is
            // overwritten. If the write fails, the exception propagates and the caller gets no XML
            // back.
            File.WriteAllText(xmlFileNameForSave, sbStr.ToString());
            return sbStr.ToString();
        }

    }
}
