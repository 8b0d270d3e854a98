/*
 * Carries the result of one e-invoice operation and brings its status into SelvoFenStatusType.
 * Before a SetStatusses call, either StatusCode is already set or an EDM status string is at hand.
 * The caller then uses the overload for its integrator: the one-argument form acts only for
 * UyumSoft and checks the numeric StatusCode against known values, and the two-argument form acts
 * only for Edm and maps the text code onto the enum. Each overload ends by writing StatusSonuc,
 * and for any other integrator it changes nothing.
 */
using SelvoFen.Efatura.Common.Enums;

namespace SelvoFen.Efatura.Common.EfaturaModels
{
    /// <summary>
    /// Holds one integrator response for an invoice and turns the integrator's status into a
    /// SelvoFenStatusType, with its readable description in StatusSonuc.
    /// </summary>
    public class EfResponseModel
    {
        #region EfResponseModel entitylerinin Enumerasyonlara set edilmesi

        public string EfaturaGuid { get; set; }
        public string EfaturaTuru { get; set; }

        public string SeriNoFaturaNo { get; set; }
        /// <summary>
        /// Stored as an int and starts at 0; nothing in this class reads or changes it.
        /// </summary>
        public int EfaturaGonderildi { get; set; } = 0;
        /// <summary>
        /// The one-argument SetStatusses reads whatever value this holds, so it must be set before
        /// that call; untouched, it stays Beklemede (0).
        /// </summary>
        public SelvoFenStatusType StatusCode { get; set; } = SelvoFenStatusType.Beklemede;

        public string ResponseMessage { get; set; } = "";

        public string OperationCode { get; set; } = "";

        /// <summary>
        /// Stays null until a SetStatusses call takes its UyumSoft or Edm branch.
        /// </summary>
        public string StatusSonuc { get; set; }

        #endregion EfaturaResponseModel entitylerinin Enumerasyonlara set edilmesi

        #region

        /// <summary>
        /// Casts StatusCode to int and compares it with each listed member's value. A listed value
        /// is written back unchanged and any other becomes BilinmeyenDurum. Example: StatusCode
        /// cast from 7 matches no case and ends as BilinmeyenDurum (-9999), while 1100 stays
        /// OnayBekliyor.
        /// </summary>
        public void SetStatusses(Entegrator entegrator)
        {
            // Edm and every other integrator skip this block, leaving StatusCode and StatusSonuc
            // as they were.
            if (entegrator == Entegrator.UyumSoft)
            {
                // An enum field can hold any int after a cast, so this switch narrows the value to
                // the listed members.
                switch ((int)StatusCode)
                {
                    case (int)SelvoFenStatusType.BilinmeyenDurum:
                        StatusCode = SelvoFenStatusType.BilinmeyenDurum;
                        break;

                    case (int)SelvoFenStatusType.Beklemede:
                        StatusCode = SelvoFenStatusType.Beklemede;
                        break;

                    case (int)SelvoFenStatusType.ServisHatasi:
                        StatusCode = SelvoFenStatusType.ServisHatasi;
                        break;

                    case (int)SelvoFenStatusType.BasarisizGonderim:
                        StatusCode = SelvoFenStatusType.BasarisizGonderim;
                        break;

                    case (int)SelvoFenStatusType.IptalEdildi:
                        StatusCode = SelvoFenStatusType.IptalEdildi;
                        break;

                    case (int)SelvoFenStatusType.KabulEdildi:
                        StatusCode = SelvoFenStatusType.KabulEdildi;
                        break;

                    case (int)SelvoFenStatusType.Kuyrukta:
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    case (int)SelvoFenStatusType.IslemDevamEdiyor:
                        StatusCode = SelvoFenStatusType.IslemDevamEdiyor;
                        break;

                    case (int)SelvoFenStatusType.GibeGonderildi:
                        StatusCode = SelvoFenStatusType.GibeGonderildi;
                        break;

                    case (int)SelvoFenStatusType.Onaylandi:
                        StatusCode = SelvoFenStatusType.Onaylandi;
                        break;

                    case (int)SelvoFenStatusType.OnayBekliyor:
                        StatusCode = SelvoFenStatusType.OnayBekliyor;
                        break;

                    case (int)SelvoFenStatusType.Reddedildi:
                        StatusCode = SelvoFenStatusType.Reddedildi;
                        break;

                    case (int)SelvoFenStatusType.IadeEdildi:
                        StatusCode = SelvoFenStatusType.IadeEdildi;
                        break;

                    case (int)SelvoFenStatusType.BasariliEarsivIptal:
                        StatusCode = SelvoFenStatusType.BasariliEarsivIptal;
                        break;

                    case (int)SelvoFenStatusType.Hatali:
                        StatusCode = SelvoFenStatusType.Hatali;
                        break;

                    case (int)SelvoFenStatusType.SorguBasarili:
                        StatusCode = SelvoFenStatusType.SorguBasarili;
                        break;

                    case (int)SelvoFenStatusType.SorguBasarisiz:
                        StatusCode = SelvoFenStatusType.SorguBasarisiz;
                        break;

                    case (int)SelvoFenStatusType.GelenFaturaRedEtmeIstegiBasarili:
                        StatusCode = SelvoFenStatusType.GelenFaturaRedEtmeIstegiBasarili;
                        break;

                    case (int)SelvoFenStatusType.GelenFaturaRedEtmeIstegiBasarisiz:
                        StatusCode = SelvoFenStatusType.GelenFaturaRedEtmeIstegiBasarisiz;
                        break;

                    case (int)SelvoFenStatusType.GelenFaturaOnaylamaIstegiBasarili:
                        StatusCode = SelvoFenStatusType.GelenFaturaOnaylamaIstegiBasarili;
                        break;

                    case (int)SelvoFenStatusType.GelenFaturaOnaylamaIstegiBasarisiz:
                        StatusCode = SelvoFenStatusType.GelenFaturaOnaylamaIstegiBasarisiz;
                        break;

                    // Catches every unlisted value, including EdmGibTaslakOlusturuldu (20000),
                    // which has no case in this switch.
                    default:
                        StatusCode = SelvoFenStatusType.BilinmeyenDurum;
                        break;
                }

                // Runs after the switch so the description matches the final, possibly replaced,
                // code.
                StatusSonuc = StatusCode.ToDescription();
            }
        }

        /// <summary>
        /// Maps EDM's text status onto SelvoFenStatusType by exact, case-sensitive comparison of
        /// the whole string. Example: "SEND - SUCCEED" gives GibeGonderildi (300). The statusCode
        /// text itself is not stored on the model.
        /// </summary>
        public void SetStatusses(Entegrator entegrator, string statusCode)
        {
            // Only Edm is handled here; for EdmGibPortal or any other value the method changes
            // nothing.
            if (entegrator == Entegrator.Edm)
            {
                // A null statusCode matches no case and reaches the default branch.
                switch (statusCode)
                {
                    case "ACCEPTED - SUCCEED":
                        StatusCode = SelvoFenStatusType.Onaylandi;
                        break;

                    case "SEND - WAIT_APPLICATION_RESPONSE":
                        StatusCode = SelvoFenStatusType.OnayBekliyor;
                        break;

                    case "REJECTED - SUCCEED":
                        StatusCode = SelvoFenStatusType.Reddedildi;
                        break;

                    // A cancellation maps to BasariliEarsivIptal (1400), not IptalEdildi (10).
                    case "CANCELLED - SUCCEED":
                        StatusCode = SelvoFenStatusType.BasariliEarsivIptal;
                        break;

                    // Package processing and the three SEND waiting states all collapse to
                    // Kuyrukta (100), so they cannot be told apart afterward.
                    case "PACKAGE - PROCESSING":
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    case "SEND - PROCESSING":
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    case "SEND - WAIT_GIB_RESPONSE":
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    case "SEND - WAIT_SYSTEM_RESPONSE":
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    // "UNKNOWN - UNKNOWN" counts as Kuyrukta along with the in-progress states;
                    // only unmatched strings get BilinmeyenDurum.
                    case "UNKNOWN - UNKNOWN":
                        StatusCode = SelvoFenStatusType.Kuyrukta;
                        break;

                    case "SEND - SUCCEED":
                        StatusCode = SelvoFenStatusType.GibeGonderildi;
                        break;

                    // Package and send failures both map to Hatali (2000).
                    case "PACKAGE - FAIL":
                        StatusCode = SelvoFenStatusType.Hatali;
                        break;

                    case "SEND - FAILED":
                        StatusCode = SelvoFenStatusType.Hatali;
                        break;

                    // Any unmatched text ends as BilinmeyenDurum (-9999). Example: "SEND - failed"
                    // differs from "SEND - FAILED" only in case, so it lands here.
                    default:
                        StatusCode = SelvoFenStatusType.BilinmeyenDurum;
                        break;
                }

                // Set only inside the Edm branch, so calls for other integrators leave StatusSonuc
                // as it was.
                StatusSonuc = StatusCode.ToDescription();
            }
        }

        #endregion
    }
}
