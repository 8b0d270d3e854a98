/*
 * Builds a UBL 2.1 invoice XML document as one string by appending elements to a StringBuilder,
 * using a request model's invoice and company data and a GibUser. The output is then written to
 * the given file path and also returned. The constructor reads the currency code once, and every
 * amount and currencyID in the document reuses that value. GetEdmXmlDocument picks the profile and
 * receiver alias from the GibUser flag and stores the chosen profile in the public EdmProfileId
 * field, so a caller can read it after the call. Free text goes through XmlText for escaping, and
 * numbers go through the GeneralFunctions formatters, in the fixed element order that the appends
 * produce.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security;
using SelvoFen.Efatura.Common.EfaturaModels;
using SelvoFen.Efatura.Common.Functions;
using SelvoFen.Efatura.Common.Models;

namespace SelvoFen.Efatura.Common.XMLProcess
{
    /// <summary>
    /// One instance can build many documents, but every GetEdmXmlDocument call overwrites
    /// EdmProfileId, so read that field right after the call that set it.
    /// </summary>
    public class XmlCreator
    {
        /// <summary>
        /// Holds the profile written to cbc:ProfileID by the latest GetEdmXmlDocument call, and is
        /// null until the first call.
        /// </summary>
        public string EdmProfileId;
        /// <summary>
        /// Read once in the constructor and never re-read during this instance's life, then
        /// appended as-is into DocumentCurrencyCode, CurrencyCode and every currencyID attribute.
        /// </summary>
        string currencyCode;

        public XmlCreator()
        {
            currencyCode = GeneralFunctions.GetInvoiceCurrencyCode();
        }

        /// <summary>
        /// Converts the value with ToString and escapes XML special characters through
        /// SecurityElement.Escape, so "A&amp;B &lt;Ltd&gt;" becomes "A&amp;amp;B
        /// &amp;lt;Ltd&amp;gt;". A null value stays null, and string concatenation then turns it
        /// into an empty element.
        /// </summary>
        private static string XmlText(object value)
        {
            return value == null ? null : SecurityElement.Escape(value.ToString());
        }

        /// <summary>
        /// Builds the whole document in memory first, then writes it to xmlFileNameForSave, then
        /// returns the same text. Dereferencing a null model, EfInvoice, EfCompany, gibUser,
        /// company.VergiNo, invoice VergiNo or EfInvoiceLines throws NullReferenceException before
        /// anything is written.
        /// </summary>
        public string GetEdmXmlDocument(EfRequestModel model, string xmlFileNameForSave, bool isLive, GibUser gibUser)
        {
            StringBuilder sb = new StringBuilder();
            EfInvoiceModel invoice = model.EfInvoice;

            EfCompanyModel company = model.EfCompany;

            // Only the length of the company's tax number decides the supplier's identification
            // scheme further down.
            string senderIdentifier = company.VergiNo;
            string senderAlias = "";
            string receiverIdentifier = "";
            string receiverAlias = "";
            string edmProfileId = "";
            // Both branches take the receiver identifier from the invoice, and only the alias and
            // profile differ. For example, IsInvoiceuser false gives ProfileID EARSIVFATURA and no
            // receiverAlias element.
            if (gibUser.IsInvoiceuser)
            {
                receiverIdentifier = model.EfInvoice.VergiNo;
                receiverAlias = gibUser.ReceiverAlias;
                edmProfileId = invoice.EfaturaProfili;
            }
            else
            {
                receiverIdentifier = model.EfInvoice.VergiNo;
                receiverAlias = "";
                edmProfileId = "EARSIVFATURA";
            }
            // Set before any XML is appended, so the field always matches the ProfileID of the
            // document this call returns.
            EdmProfileId = edmProfileId;
            // No XML declaration is written: the string starts at the Invoice root, whose default
            // namespace is the UBL Invoice-2 namespace, so unprefixed elements such as the root
            // belong to it.
            sb.Append("<Invoice xmlns:cbc=\"urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2\" xmlns:cac=\"urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2\" xmlns:xades=\"http://uri.etsi.org/01903/v1.3.2#\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:ext=\"urn:oasis:names:specification:ubl:schema:xsd:CommonExtensionComponents-2\" xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" xsi:schemaLocation=\"urn:oasis:names:specification:ubl:schema:xsd:Invoice-2 UBL-Invoice-2.1.xsd\" xmlns=\"urn:oasis:names:specification:ubl:schema:xsd:Invoice-2\">"); //<Invoice> opening tag started
            sb.Append("<cbc:UBLVersionID>2.1</cbc:UBLVersionID>");
            sb.Append("<cbc:CustomizationID>TR1.2</cbc:CustomizationID>");
            sb.Append("<cbc:ProfileID>" + XmlText(edmProfileId) + "</cbc:ProfileID>");
            // The alias element is written only when it is non-empty, so the e-archive branch,
            // where receiverAlias is empty, never emits one.
            if (!string.IsNullOrEmpty(receiverAlias))
            {
                sb.Append("<cbc:receiverAlias>" + XmlText(receiverAlias) + "</cbc:receiverAlias>");
            }
            if (!string.IsNullOrEmpty(senderAlias))
            {
                sb.Append("<cbc:senderAlias>" + XmlText(senderAlias) + "</cbc:senderAlias>");
            }
            // SerinoFaturano becomes the document ID, while the InvoiceLine IDs below are separate
            // 1-based counters.
            sb.Append("<cbc:ID>" + XmlText(invoice.SerinoFaturano) + "</cbc:ID>");
            sb.Append("<cbc:CopyIndicator>false</cbc:CopyIndicator>");
            // A new GUID is generated on every call, so building the same invoice twice gives two
            // documents with different UUIDs.
            sb.Append("<cbc:UUID>" + Guid.NewGuid().ToString() + "</cbc:UUID>");
            // Only the date part is taken from FaturaTarihi, formatted yyyy-MM-dd, and the time
            // comes separately from FaturaSaati exactly as given.
            sb.Append("<cbc:IssueDate>" + invoice.FaturaTarihi.ToString("yyyy-MM-dd") + "</cbc:IssueDate>");
            sb.Append("<cbc:IssueTime>" + XmlText(invoice.FaturaSaati) + "</cbc:IssueTime>");
            // The same EfaturaTuru value is compared later against "TEVKIFAT" to decide whether
            // withholding blocks are written.
            sb.Append("<cbc:InvoiceTypeCode>" + XmlText(invoice.EfaturaTuru) + "</cbc:InvoiceTypeCode>");
            // The grand total is turned into text by GeneralFunctions.GetStringFromDecimal and
            // placed between # marks after a fixed prefix.
            sb.Append("<cbc:Note>Yazı ile: # " + GeneralFunctions.GetStringFromDecimal(invoice.GenelToplam) + "#</cbc:Note>");
            sb.Append("<cbc:DocumentCurrencyCode>" + currencyCode + "</cbc:DocumentCurrencyCode>");
            // Counted from the list itself, so it matches the number of InvoiceLine elements the
            // loop at the end appends.
            sb.Append("<cbc:LineCountNumeric>" + invoice.EfInvoiceLines.Count.ToString() + "</cbc:LineCountNumeric>");
            sb.Append("<cac:AccountingSupplierParty>");//<AccountingSupplierParty> opening tag started
            sb.Append("<cac:Party>");
            // Written even when WebSite is null, which leaves an empty WebsiteURI element.
            sb.Append("<cbc:WebsiteURI>" + XmlText(company.WebSite) + "</cbc:WebsiteURI>");
            sb.Append("<cac:PartyIdentification>");
            // A 10-character value gets scheme VKN and an 11-character value gets TCKN. Any other
            // length leaves this PartyIdentification empty, because only the length is checked and
            // not whether the characters are digits.
            if (senderIdentifier.Length == 10)
            {
                sb.Append("<cbc:ID schemeID=\"VKN\">" + XmlText(senderIdentifier) + "</cbc:ID>"); //VKN                
            }
            else if (senderIdentifier.Length == 11)
            {
                sb.Append("<cbc:ID schemeID=\"TCKN\">" + XmlText(senderIdentifier) + "</cbc:ID>"); //TCKN
            }
           
            sb.Append("</cac:PartyIdentification>");
            sb.Append("<cac:PartyIdentification>");
            // The MERSISNO and TICARETSICILNO identifications are always written, so a null
            // company value yields an empty ID inside them.
            sb.Append("<cbc:ID schemeID=\"MERSISNO\">" + XmlText(company.MersisNo) + "</cbc:ID>");//MERSISNO
            sb.Append("</cac:PartyIdentification>");
            sb.Append("<cac:PartyIdentification>");
            sb.Append("<cbc:ID schemeID=\"TICARETSICILNO\">" + XmlText(company.TicaretSicilNo) + "</cbc:ID>");//Ticaret sicil no
            sb.Append("</cac:PartyIdentification>");
            sb.Append("<cac:PartyName>");
            sb.Append("<cbc:Name>" + XmlText(company.SirketAdi) + "</cbc:Name>");
            sb.Append("</cac:PartyName>");
            sb.Append("<cac:PostalAddress>");
            // The whole free-text address goes into BuildingName, with district and city in the
            // elements after it.
            sb.Append("<cbc:BuildingName>" + XmlText(company.Adres) + "</cbc:BuildingName>");
            sb.Append("<cbc:CitySubdivisionName>" + XmlText(company.Ilce) + "</cbc:CitySubdivisionName>");
            sb.Append("<cbc:CityName>" + XmlText(company.Il) + "</cbc:CityName>");
            sb.Append("<cac:Country>");
            // The country is fixed to TR for the supplier, customer and buyer parties, whatever
            // the address data says.
            sb.Append("<cbc:IdentificationCode>TR</cbc:IdentificationCode>");
            sb.Append("<cbc:Name>Türkiye</cbc:Name>");
            sb.Append("</cac:Country>");
            sb.Append("</cac:PostalAddress>");
            sb.Append("<cac:PartyTaxScheme>");
            sb.Append("<cac:TaxScheme>");
            // The tax office name fills TaxScheme/Name for the supplier, and the customer block
            // does the same with the invoice's VergiDairesi.
            sb.Append("<cbc:Name>" + XmlText(company.VergiDairesi) + "</cbc:Name>");
            sb.Append("</cac:TaxScheme>");
            sb.Append("</cac:PartyTaxScheme>");
            sb.Append("<cac:Contact>");
            // Contact holds at most one Telephone: the first non-empty of the four numbers. Email
            // is always written.
            if (!string.IsNullOrEmpty(company.Tel1))
            {
                sb.Append("<cbc:Telephone>" + XmlText(company.Tel1) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel2))
            {
                sb.Append("<cbc:Telephone>" + XmlText(company.Tel2) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel3))
            {
                sb.Append("<cbc:Telephone>" + XmlText(company.Tel3) + "</cbc:Telephone>");
            }
            else if (!string.IsNullOrEmpty(company.Tel4))
            {
                sb.Append("<cbc:Telephone>" + XmlText(company.Tel4) + "</cbc:Telephone>");
            }
            sb.Append("<cbc:ElectronicMail>" + XmlText(company.Email) + "</cbc:ElectronicMail>");            
            sb.Append("</cac:Contact>");
            sb.Append("</cac:Party>");
            sb.Append("</cac:AccountingSupplierParty>");
            // The customer party is built from invoice fields, not from the GibUser, apart from
            // the identifier chosen above.
            sb.Append("<cac:AccountingCustomerParty>");//<AccountingCustomerParty> opening tag started
            sb.Append("<cac:Party>");
            sb.Append("<cac:PartyIdentification>");
            // Uses the same 10/11-length rule as the supplier, and the receiver's length also
            // decides whether the Person block is added below.
            if (receiverIdentifier.Length == 10)
            {
                sb.Append("<cbc:ID schemeID=\"VKN\">" + XmlText(receiverIdentifier) + "</cbc:ID>");
            }
            else if (receiverIdentifier.Length == 11)
            {
                sb.Append("<cbc:ID schemeID=\"TCKN\">" + XmlText(receiverIdentifier) + "</cbc:ID>");
            }
            sb.Append("</cac:PartyIdentification>");
            sb.Append("<cac:PartyName>");
            sb.Append("<cbc:Name>" + XmlText(invoice.Cari) + "</cbc:Name>");//<Name>Alıcı Firma Ünvanı</Name>
            sb.Append("</cac:PartyName>");
            sb.Append("<cac:PostalAddress>");
            // Customer address fields come from the invoice and follow the same layout as the
            // supplier's.
            sb.Append("<cbc:BuildingName>" + XmlText(invoice.Adres) + "</cbc:BuildingName>");
            sb.Append("<cbc:CitySubdivisionName>" + XmlText(invoice.Ilce) + "</cbc:CitySubdivisionName>");
            sb.Append("<cbc:CityName>" + XmlText(invoice.Il) + "</cbc:CityName>");
            sb.Append("<cac:Country>");
            sb.Append("<cbc:IdentificationCode>TR</cbc:IdentificationCode>");
            sb.Append("<cbc:Name>Türkiye</cbc:Name>");
            sb.Append("</cac:Country>");
            sb.Append("</cac:PostalAddress>");
            sb.Append("<cac:PartyTaxScheme>");
            sb.Append("<cac:TaxScheme>");
            sb.Append("<cbc:Name>" + XmlText(invoice.VergiDairesi) + "</cbc:Name>");
            sb.Append("</cac:TaxScheme>");
            sb.Append("</cac:PartyTaxScheme>");
            // An 11-character identifier adds a Person with FirstName from Ad and FamilyName from
            // Soyad, and a 10-character identifier does not.
            if (receiverIdentifier.Length == 11)
            {
                sb.Append("<cac:Person>");
                sb.Append("<cbc:FirstName>" + XmlText(invoice.Ad) + "</cbc:FirstName>");
                sb.Append("<cbc:FamilyName>" + XmlText(invoice.Soyad) + "</cbc:FamilyName>");
                sb.Append("</cac:Person>");
            }
            sb.Append("</cac:Party>");
            sb.Append("</cac:AccountingCustomerParty>");
            // Public-sector invoices name the collecting party by VKN here, after the supplier and
            // customer parties. Their payment account is IbanForKamu further down.
            if (invoice.KamuFaturasi == 1)
            {
                sb.Append("<cac:BuyerCustomerParty>");
                sb.Append("<cac:Party>");
                sb.Append("<cac:PartyIdentification>");
                // Written with scheme VKN directly, without the length check used for the supplier
                // and customer.
                sb.Append("<cbc:ID schemeID=\"VKN\">" + XmlText(invoice.TahsilatVknForBuyerCustomer) + "</cbc:ID>"); //VKN
                sb.Append("</cac:PartyIdentification>");
                sb.Append("<cac:PartyName>");
                sb.Append("<cbc:Name>" + XmlText(invoice.TahsilatCustomerName) + "</cbc:Name>");
                sb.Append("</cac:PartyName>");
                sb.Append("<cac:PostalAddress>");
                sb.Append("<cbc:BuildingName>" + XmlText(invoice.TahsilatCustomerAdres) + "</cbc:BuildingName>");
                sb.Append("<cbc:CitySubdivisionName>" + XmlText(invoice.TahsilatCustomerIlce) + "</cbc:CitySubdivisionName>");
                sb.Append("<cbc:CityName>" + XmlText(invoice.TahsilatCustomerIl) + "</cbc:CityName>");
                sb.Append("<cac:Country>");
                sb.Append("<cbc:IdentificationCode>TR</cbc:IdentificationCode>");
                sb.Append("<cbc:Name>Türkiye</cbc:Name>");
                sb.Append("</cac:Country>");
                sb.Append("</cac:PostalAddress>");
                sb.Append("<cac:PartyTaxScheme>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>" + XmlText(invoice.TahsilatCustomerVergiDairesi) + "</cbc:Name>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:PartyTaxScheme>");
                sb.Append("</cac:Party>");
                sb.Append("</cac:BuyerCustomerParty>");
            }
            // PaymentMeans opens with its required PaymentMeansCode, so it is written only when
            // OdemeSekliKod is set. The PayeeFinancialAccount after the code carries IbanForKamu on a
            // public-sector invoice and Iban on any other, when that one is set.
            string payeeIban = invoice.KamuFaturasi == 1 ? invoice.IbanForKamu : invoice.Iban;
            if (!string.IsNullOrEmpty(invoice.OdemeSekliKod))
            {
                sb.Append("<cac:PaymentMeans>");
                // Any non-empty code is accepted and escaped, and no check is made against the
                // listed values.
                sb.Append("<cbc:PaymentMeansCode>" + XmlText(invoice.OdemeSekliKod) + "</cbc:PaymentMeansCode>"); //1 (Nakit)	2(Kredi Kartı)	10 (Havale)
                // PayeeFinancialAccount is nested inside PaymentMeans, so an IBAN is never written
                // when OdemeSekliKod is empty.
                if (!string.IsNullOrEmpty(payeeIban))
                {
                    sb.Append("<cac:PayeeFinancialAccount>");
                    sb.Append("<cbc:ID>" + XmlText(payeeIban) + "</cbc:ID>");
                    // The account's currency is the same instance-wide currency code, not a value
                    // stored on the invoice.
                    sb.Append("<cbc:CurrencyCode>" + currencyCode + "</cbc:CurrencyCode>");
                    sb.Append("<cbc:PaymentNote>" + XmlText(invoice.PmNoteForPayeeFinancialAccount) + "</cbc:PaymentNote>");
                    sb.Append("</cac:PayeeFinancialAccount>");
                }
                sb.Append("</cac:PaymentMeans>");
            }
            // When VadeTarihi is null the null-conditional yields null and PaymentTerms is
            // skipped. A set date always formats to a non-empty string, so it is always written.
            if (!string.IsNullOrEmpty(invoice.VadeTarihi?.ToString("yyyy-MM-dd")))
            {
                sb.Append("<cac:PaymentTerms>");
                sb.Append("<cbc:PaymentDueDate>" + invoice.VadeTarihi?.ToString("yyyy-MM-dd") + "</cbc:PaymentDueDate>");
                sb.Append("</cac:PaymentTerms>");
            }
            // The document-level AllowanceCharge is always present, even when IskontoToplam is
            // zero, and ChargeIndicator false marks it as an allowance rather than a charge.
            sb.Append("<cac:AllowanceCharge>");
            sb.Append("<cbc:ChargeIndicator>false</cbc:ChargeIndicator>");
            sb.Append("<cbc:Amount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.IskontoToplam) + "</cbc:Amount>");   //genel iskonto toplamı
            sb.Append("</cac:AllowanceCharge>");
            sb.Append("<cac:TaxTotal>");
            sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam) + "</cbc:TaxAmount>"); //genel kdv toplama

            // Numbers the TaxSubtotals in the order 18, 8, 1, 0, and a skipped rate uses no
            // number. For example, with no 18% tax but positive 8% and 1% tax, 8% gets sequence 1
            // and 1% gets sequence 2.
            int taxSubtotalOfSequence = 0;
            #region 18lik kdv
            // The 18, 8 and 1 percent subtotals are written only when their tax amount is
            // positive, so a rate with a base but zero tax is left out.
            if (invoice.KdvToplam18 > 0)
            {
                taxSubtotalOfSequence++;
                sb.Append("<cac:TaxSubtotal>");
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah18) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam18) + "</cbc:TaxAmount>");
                sb.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sb.Append("<cbc:Percent>18</cbc:Percent>");                
                sb.Append("<cac:TaxCategory>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                // Each invoice-level subtotal uses the tax scheme name KDV GERCEK with type code
                // 0015, and only Percent and the amounts differ.
                sb.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
            }
            #endregion
            #region 8lik kdv
            if (invoice.KdvToplam8 > 0)
            {
                taxSubtotalOfSequence++;
                sb.Append("<cac:TaxSubtotal>");
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah8) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam8) + "</cbc:TaxAmount>");
                sb.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sb.Append("<cbc:Percent>8</cbc:Percent>");
                sb.Append("<cac:TaxCategory>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sb.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
            }
            #endregion
            #region 1lik kdv
            if (invoice.KdvToplam1 > 0)
            {
                taxSubtotalOfSequence++;
                sb.Append("<cac:TaxSubtotal>");
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah1) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam1) + "</cbc:TaxAmount>");
                sb.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sb.Append("<cbc:Percent>1</cbc:Percent>");
                sb.Append("<cac:TaxCategory>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sb.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
            }
            #endregion
            #region 0lik kdv
            // The 0 percent subtotal is keyed on its taxable base instead of its tax, since its
            // tax is expected to be zero.
            if (invoice.Matrah0 > 0)
            {
                taxSubtotalOfSequence++;
                sb.Append("<cac:TaxSubtotal>");
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah0) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.KdvToplam0) + "</cbc:TaxAmount>");
                sb.Append("<cbc:CalculationSequenceNumeric>" + taxSubtotalOfSequence.ToString() + "</cbc:CalculationSequenceNumeric>");
                sb.Append("<cbc:Percent>0</cbc:Percent>");
                sb.Append("<cac:TaxCategory>");
                // The exemption code and name come from the invoice, not from the lines, and sit
                // before TaxScheme inside TaxCategory.
                sb.Append("<cbc:TaxExemptionReasonCode>" + XmlText(model.EfInvoice.IstisnaKodu.ToString()) + "</cbc:TaxExemptionReasonCode>");
                sb.Append("<cbc:TaxExemptionReason>" + XmlText(model.EfInvoice.IstisnaAdi) +"</cbc:TaxExemptionReason>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>KDV GERCEK</cbc:Name>");
                sb.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
            }
            #endregion
            // Closes the TaxTotal whose TaxAmount is KdvToplam. That total is written as given and
            // is not computed from the subtotals above.
            sb.Append("</cac:TaxTotal>");
            // This is an exact, case-sensitive match, so any other spelling skips withholding.
            // Inside the block, Value on TevkifatTutari and TevkifatSonrasiKdv requires both to be
            // set.
            if (invoice.EfaturaTuru == "TEVKIFAT")
            {
                sb.Append("<cac:WithholdingTaxTotal>");
                sb.Append("<cbc:TaxAmount currencyID=\""+ currencyCode + "\">" + GeneralFunctions.GetDecimalString( invoice.TevkifatTutari.Value) +"</cbc:TaxAmount>");
                sb.Append("<cac:TaxSubtotal>");
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.TevkifatSonrasiKdv.Value) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.TevkifatTutari.Value)+"</cbc:TaxAmount>");
                // Only one withholding subtotal is ever written, so its sequence number is fixed
                // at 1.
                sb.Append("<cbc:CalculationSequenceNumeric>1</cbc:CalculationSequenceNumeric>");
                // The withholding rate, tax name and type code are taken from the invoice as text
                // and escaped, not formatted as numbers.
                sb.Append("<cbc:Percent>" + XmlText(invoice.TevkifatOrani) + "</cbc:Percent>");
                sb.Append("<cac:TaxCategory>");
                sb.Append("<cac:TaxScheme>");
                sb.Append("<cbc:Name>" + XmlText(invoice.TevkifatAdi) + "</cbc:Name>");
                sb.Append("<cbc:TaxTypeCode>"+XmlText(invoice.TevkifatKodu)+"</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
                sb.Append("</cac:WithholdingTaxTotal>");
            }


            #region LegalMonetaryTotal alanı

            sb.Append("<cac:LegalMonetaryTotal>");
            // LineExtensionAmount and TaxExclusiveAmount come from the stored AraToplam and Matrah
            // totals, and nothing is summed from the lines here.
            sb.Append("<cbc:LineExtensionAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.AraToplam) + "</cbc:LineExtensionAmount>"); //belgedeki mallar için hesaplanan toplam tutar
            sb.Append("<cbc:TaxExclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.Matrah) + "</cbc:TaxExclusiveAmount>"); //toplam matrah
            if (invoice.EfaturaTuru == "TEVKIFAT")
            {
                // For withholding invoices the withheld tax is added back onto GenelToplam for
                // TaxInclusiveAmount, while PayableAmount stays GenelToplam. For example,
                // GenelToplam 1150 and TevkifatTutari 90 give TaxInclusiveAmount 1240 and
                // PayableAmount 1150.
                sb.Append("<cbc:TaxInclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam+ invoice.TevkifatTutari.Value) + "</cbc:TaxInclusiveAmount>"); 
            }
            else
            {
                sb.Append("<cbc:TaxInclusiveAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam) + "</cbc:TaxInclusiveAmount>");//toplam matrah + kdv + divers hesaplamalar
            }
            // Uses the same IskontoToplam already written in the document-level AllowanceCharge
            // above, so the two values always agree.
            sb.Append("<cbc:AllowanceTotalAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.IskontoToplam) + "</cbc:AllowanceTotalAmount>");//iskonto toplamı
            sb.Append("<cbc:PayableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(invoice.GenelToplam) + "</cbc:PayableAmount>");//ödenecek tutar
            sb.Append("</cac:LegalMonetaryTotal>");

            #endregion

            // Line IDs are 1-based positions in EfInvoiceLines order, not any ID stored on the
            // line. An empty list writes no InvoiceLine at all.
            int invoiceLineCount = 0;
            foreach (var line in invoice.EfInvoiceLines)
            {
                invoiceLineCount++;
                sb.Append("<cac:InvoiceLine>");
                sb.Append("<cbc:ID>" + invoiceLineCount.ToString() + "</cbc:ID>");//açıklama indisi
                // The line's unit is mapped to a unit code by GeneralFunctions.GetUnitCode, then
                // escaped into the unitCode attribute.
                sb.Append("<cbc:InvoicedQuantity unitCode=\"" + XmlText(GeneralFunctions.GetUnitCode(line.Birimi)) + "\">" + GeneralFunctions.GetDecimalString(line.Miktar) + "</cbc:InvoicedQuantity>"); //mal ve hizmetler
                sb.Append("<cbc:LineExtensionAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.AraToplam) + "</cbc:LineExtensionAmount>");
                #region iskonto
                // Every line gets an AllowanceCharge, even when its discount is zero. Its
                // BaseAmount reuses the line's AraToplam, the same value as the
                // LineExtensionAmount above.
                sb.Append("<cac:AllowanceCharge>");
                sb.Append("<cbc:ChargeIndicator>false</cbc:ChargeIndicator>");
                // IskontoOrani is divided by 100 to turn a percentage into the multiplier factor.
                sb.Append("<cbc:MultiplierFactorNumeric>" + GeneralFunctions.GetDecimalString(line.IskontoOrani / 100)+ "</cbc:MultiplierFactorNumeric>");
                sb.Append("<cbc:Amount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.IskontoTutari) + "</cbc:Amount>"); //iskonto tutarı
                sb.Append("<cbc:BaseAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.AraToplam) + "</cbc:BaseAmount>");//iskonto yapılacak tutar
                sb.Append("</cac:AllowanceCharge>");
                #endregion
                #region Kdv
                // Each line has exactly one TaxSubtotal at its own KdvOrani, so the line-level
                // sequence number is always 1.
                sb.Append("<cac:TaxTotal>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.KdvToplami) + "</cbc:TaxAmount>");//ilgili malın kdv tutarı toplamı
                sb.Append("<cac:TaxSubtotal>");
                // The line's taxable base is Matrah, kept separate from the pre-discount AraToplam
                // used for LineExtensionAmount.
                sb.Append("<cbc:TaxableAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.Matrah) + "</cbc:TaxableAmount>");
                sb.Append("<cbc:TaxAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.KdvToplami) + "</cbc:TaxAmount>");
                sb.Append("<cbc:CalculationSequenceNumeric>1</cbc:CalculationSequenceNumeric>");
                // Unlike the amounts, the rate goes through its default ToString instead of
                // GetDecimalString.
                sb.Append("<cbc:Percent>" + line.KdvOrani + "</cbc:Percent>");
                sb.Append("<cac:TaxCategory>");
                // A zero rate adds the line's own exemption code and name ahead of TaxScheme, like
                // the invoice-level 0 percent subtotal.
                if(line.KdvOrani == 0)
                {
                    sb.Append("<cbc:TaxExemptionReasonCode>" + XmlText(line.IstisnaKodu.ToString()) + "</cbc:TaxExemptionReasonCode>");
                    sb.Append("<cbc:TaxExemptionReason>" + XmlText(line.IstisnaAdi) + "</cbc:TaxExemptionReason>");
                }
                sb.Append("<cac:TaxScheme>");
                // The line-level tax scheme name differs from the KDV GERCEK used at invoice
                // level, but both use type code 0015.
                sb.Append("<cbc:Name>GERÇEK USULDE KATMA DEĞER VERGİSİ</cbc:Name>");
                sb.Append("<cbc:TaxTypeCode>0015</cbc:TaxTypeCode>");
                sb.Append("</cac:TaxScheme>");
                sb.Append("</cac:TaxCategory>");
                sb.Append("</cac:TaxSubtotal>");
                sb.Append("</cac:TaxTotal>");
                #endregion
                if (invoice.EfaturaTuru == "TEVKIFAT")
                {
                }
                #region item

                sb.Append("<cac:Item>");
                // The item name comes from the line's IslemAdi, and BrandName is written as an
                // empty element on every line.
                sb.Append("<cbc:Name>" + XmlText(line.IslemAdi) + "</cbc:Name>"); //item detay adı
                sb.Append("<cbc:BrandName />");
                sb.Append("</cac:Item>");
                sb.Append("<cac:Price>");
                // The unit price is written as given and is not derived from the quantity or
                // AraToplam.
                sb.Append("<cbc:PriceAmount currencyID=\"" + currencyCode + "\">" + GeneralFunctions.GetDecimalString(line.BirimFiyati) + "</cbc:PriceAmount>"); //mal birim fiyatı
                sb.Append("</cac:Price>");

                #endregion
                sb.Append("</cac:InvoiceLine>");
            }
            // Every opening tag appended above has a matching close, so the string is well-formed
            // as long as XmlText escapes all free text.
            sb.Append("</Invoice>");//<Invoice> closing tag ended
            // File.WriteAllText overwrites any existing file. If the path cannot be written, the
            // exception propagates and the built string is not returned.
            File.WriteAllText(xmlFileNameForSave, sb.ToString());
            
            // ToString is called a second time, building another copy of the same text that was
            // written to the file.
            return sb.ToString();
        }
    }
}
