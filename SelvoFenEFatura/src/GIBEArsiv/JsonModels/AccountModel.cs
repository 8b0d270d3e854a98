/*
 * Holds account settings for a request: base and endpoint URL strings, Token and Aksiyon.
 */
namespace SelvoFen.EFatura.GIBEArsiv.JsonModels
{
    public class AccountModel
    {
        


        public string BaseUrl { get; set; }
        public string EndPointUrl { get; set; }
        public string Token { get; set; }
        public string Aksiyon { get; set; }
    }
}
