/*
 * Response shapes that share Status, Code and Message and differ in payload: MyResponse adds Id,
 * CommonResponse and PhoneNumberResponse add a string Data with identical layout, LinkResponse
 * makes Message an object, and MukellefResponse nests a DataResult holding one Mukellef record.
 */
namespace SelvoFen.EFatura.GIBEArsiv
{
    public class MyResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string Id { get; set; }
    }

    public class CommonResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }
    }

    public class PhoneNumberResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public string Data { get; set; }
    }

    public class LinkResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// Typed object, so it is not bound to the Message class below, which holds pdf, html and
        /// zip URL strings; callers must convert it.
        /// </summary>
        public object Message { get; set; }
    }

    public class Message
    {
        public string pdf_url { get; set; }
        public string html_url { get; set; }
        public string zip_url { get; set; }
    }


    public class MukellefResponse
    {
        public string Status { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
        public DataResult Data { get; set; }
    }
    public class DataResult
    {
        public Mukellef Data { get; set; }  // Tekil nesne
        /// <summary>
        /// Typed object, so any metadata shape passes through without a fixed layout.
        /// </summary>
        public object MetaData { get; set; }
    }

    public class Mukellef
    {
        
        public string Unvan { get; set; }
        public string Adi { get; set; }
        public string Soyadi { get; set; }
        public string VergiDairesi { get; set; }
        public string Adres { get; set; }
        public string VkNo { get; set; }
        public string TcNo { get; set; }
    }

   


}
