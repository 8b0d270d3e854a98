/*
 * Wraps one request; the constructor fills Account and Invoice so neither starts null. Company is
 * empty, Item wraps one ResponseModel, and WhatIsIp holds Status and Ip.
 */
namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
    public class RequestModel
    {
        public RequestModel()
        {
            Account = new AccountModel();
            Invoice = new InvoiceModel();
        }
        public AccountModel Account { get; set; }
        public InvoiceModel Invoice { get; set; }
    }
    public class Company
    {
    }
    public class Item
    {
        public ResponseModel Items { get; set; }
    }
    public class WhatIsIp
    {
        public string Status { get; set; }
        public string Ip { get; set; }
    }
}
