/*
 * Numbers the integrators 1 to 5; EfResponseModel.SetStatusses maps statuses only for UyumSoft and
 * Edm, not the others.
 */
namespace SelvoFen.Efatura.Common.Enums
{
    public enum Entegrator
    {
        [EnumDescription("UYUMSOFT")]
        UyumSoft = 1,
        [EnumDescription("EDM")]
        Edm = 2,
        [EnumDescription("INNOVA")]
        Innova = 3,
        [EnumDescription("TIKO")]
        Tiko = 4,
        [EnumDescription("EDMGIBPORTAL")]
        EdmGibPortal = 5
    }
}
