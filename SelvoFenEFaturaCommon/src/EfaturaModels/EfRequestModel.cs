namespace SelvoFen.Efatura.Common.EfaturaModels
{
    /// <summary>
    /// What XmlCreator and XmlCreatorYedek read: the invoice and the company that issues it. Both
    /// parts are created up front.
    /// </summary>
    public class EfRequestModel
    {
        public EfRequestModel()
        {
            EfInvoice = new EfInvoiceModel();
            EfCompany = new EfCompanyModel();
        }

        public EfInvoiceModel EfInvoice { get; set; }
        public EfCompanyModel EfCompany { get; set; }
    }
}
