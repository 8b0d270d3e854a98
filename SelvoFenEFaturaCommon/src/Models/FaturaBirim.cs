/*
 * A plain pair of settable strings, Birim and Kod, with no validation.
 */
namespace SelvoFen.Efatura.Common.Models
{
    public class FaturaBirim
    {
        public string Birim { get; set; }
        public string Kod { get; set; }
    }
}
