/*
 * Tests the program's modal dialogs by letting DialogYanitlayici act on each form as it opens. The
 * shared collection name keeps xUnit from running these tests alongside the e-archive tests, which
 * open dialogs too.
 */
using System.Linq;
using System.Windows.Forms;
using SelvoFen.EFatura.Common.Functions;
using Xunit;

namespace SelvoFen.Tests
{
    [Collection("Dialoglar")]
    public class DialogTestleri
    {
        [Fact]
        public void Prompt_TamamYazilaniDondururKapatmakBosDondurur()
        {
            using (new DialogYanitlayici(form => DialogYanitlayici.Onayla(form, "482913")))
                Assert.Equal("482913", Prompt.ShowDialog("Şifreyi giriniz", "Fatura İmzalama"));

            // Typing text and then closing without confirming must still yield an empty string.
            using (new DialogYanitlayici(form => { form.Controls.OfType<TextBox>().Single().Text = "yazıldı"; form.Close(); }))
                Assert.Equal("", Prompt.ShowDialog("Şifreyi giriniz", "Fatura İmzalama"));
        }

        [Fact]
        public void ShowDialog_UzunMetindeDugmeBuyuyenEtiketinAltinda()
        {
            string uzunMetin = string.Join(" ", Enumerable.Repeat("Faturanız Başarıyla Gönderildi ve İmzalandı.", 12));
            int etiketAlti = 0, dugmeUstu = 0, tekSatir = 0;
            using (new DialogYanitlayici(form =>
            {
                var etiket = form.Controls.OfType<GrowLabel>().Single();
                etiketAlti = etiket.Bottom;
                tekSatir = etiket.Font.Height;
                dugmeUstu = ((Button)form.AcceptButton).Top;
                form.AcceptButton.PerformClick();
            }))
                Assert.Equal(uzunMetin, Messages.ShowDialog(uzunMetin, "Bilgi"));

            // The twelve-times-repeated sentence must wrap, so the label grows by more than three
            // font lines, and the button must then sit at or below the label's bottom.
            Assert.True(etiketAlti - 20 > 3 * tekSatir, "etiket büyümedi: " + (etiketAlti - 20));
            Assert.True(dugmeUstu >= etiketAlti, dugmeUstu + " < " + etiketAlti);
        }
    }
}
