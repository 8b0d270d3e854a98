/*
 * A plain pair of settable strings, Ad and Soyad, with no logic.
 */
namespace SelvoFen.Efatura.Common.Models
{
    public class AdSoyad
    { 
        public string Ad { get; set; }
        public string Soyad { get; set; }
    }
}
