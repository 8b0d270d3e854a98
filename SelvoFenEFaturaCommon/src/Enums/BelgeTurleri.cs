/*
 * Numbers four document formats 1 to 4, each carrying a readable label through EnumDescription.
 */
namespace SelvoFen.Efatura.Common.Enums
{
    public enum BelgeTurleri
    {
        [EnumDescription("Pdf Belgesi")]
        Pdf  = 1,
        [EnumDescription("Xml Belgesi")]
        Xml  = 2,
        [EnumDescription("Zip Formatı")]
        Zip  = 3,
        [EnumDescription("Html Belgesi")]
        Html = 4
    }
}
