/*
 * Wraps MessageBox.Show into fixed message kinds. Error, warning and info notices return nothing,
 * while Yes/No and Yes/No/Cancel questions return the user's DialogResult. The Default... helpers
 * differ in which button is preselected, and the named helpers (delete, save, close, duplicate,
 * invalid input, export) feed Turkish texts into them. ShowDialog builds its own modal form that
 * shows text and an OK button.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SelvoFen.EFatura.Common.Functions
{
    public class Messages
    {
        public static void HataMesaji(string hataMesaji, string baslik)
        {
            MessageBox.Show(hataMesaji, baslik, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Uses the same Information icon as BilgiMesaji; only the caption differs.
        /// </summary>
        public static void UyariMesaji(string uyariMesaji)
        {
            MessageBox.Show(uyariMesaji, "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void BilgiMesaji(string bilgiMesaji)
        {
            MessageBox.Show(bilgiMesaji, "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Button2 makes No the default, so pressing Enter answers No. DefaultEvetEvetHayir uses
        /// Button1, so there Enter answers Yes.
        /// </summary>
        public static DialogResult DefaultHayirEvetHayir(string mesaj, string baslik)
        {
            return MessageBox.Show(mesaj, baslik, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult DefaultEvetEvetHayir(string mesaj, string baslik)
        {
            return MessageBox.Show(mesaj, baslik, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// kartAdi is inserted into the sentence as given, and No is the default, so an accidental
        /// Enter does not confirm the deletion.
        /// </summary>
        public static DialogResult SilmeMesaji(string kartAdi)
        {
            return MessageBox.Show("Seçtiğiniz " + kartAdi + " Silinecektir.Onaylıyor musunuz?", "Silme Onayı", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }

        public static DialogResult DefaultEvetEvetHayirIptal(string mesaj, string baslik)
        {
            return MessageBox.Show(mesaj, baslik, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Unlike KayitMesaji, this also offers Cancel, so callers must handle DialogResult.Cancel
        /// besides Yes and No.
        /// </summary>
        public static DialogResult KapanisMesaji()
        {
            return DefaultEvetEvetHayirIptal("Yapılan Değişiklikler Kaydedilsin mi?", "Çıkış Onay");
        }

        public static DialogResult KayitMesaji()
        {
            return DefaultEvetEvetHayir("Yapılan Değişiklikler Kaydedilsin mi?", "Kayıt Onay");
        }

        public static void KartSecmemeUyariMesaji()
        {
            Messages.UyariMesaji("Lütfen Bir Kart Seçiniz.");
        }

        public static void MukerrerKayitHataMesaji(string AlanAdi)
        {
            HataMesaji("Girmiş Olduğunuz " + AlanAdi + " Daha Önceden Kullanılmıştır.Lütfen Kontrol Ediniz.", "Mükerrer Kayıt Hatası");
        }

        public static void HataliVeriMesaji(string AlanAdi)
        {
            HataMesaji(AlanAdi + " Alanına Geçerli Bir Değer Girmelisiniz.", "Eksik Yada Hatalı Giriş");
        }

        public static DialogResult GridExportMessage(string fileFormat)
        {
            return DefaultEvetEvetHayir("Listelenen Kayıtlar " + fileFormat + " Olarak Aktarılacaktır.Onaylıyor musunuz?", "Export Onay");
        }

        public static string ShowDialog(string text, string caption)
        {
            Form prompt = new Form()
            {
                Width = 500,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = caption,
                StartPosition = FormStartPosition.CenterScreen,
                TopMost = true

            };
            // AutoSize is off, and textLabel.Height is read right after Text is set. The button
            // position and form height follow whatever height GrowLabel has at that moment.
            GrowLabel textLabel = new GrowLabel() { Left = 20, Top = 20, Width = 460, Margin = new Padding(10), Text = text, AutoSize = false };
            prompt.Controls.Add(textLabel);
            Button confirmation = new Button() { Text = "Tamam", Left = 350, Width = 100, Top = textLabel.Height + 20, DialogResult = DialogResult.OK };
            confirmation.Click += (sender, e) => { prompt.Close(); };
            prompt.Controls.Add(confirmation);
            // AcceptButton lets Enter press the button, whose DialogResult.OK is what ShowDialog
            // then returns.
            prompt.AcceptButton = confirmation;
            prompt.Height = textLabel.Height + confirmation.Height + 80;
            // The result is read before using disposes the form. OK returns the label text, which
            // is the text passed in, while closing the window any other way gives a non-OK result
            // and an empty string.
            using (prompt)
                return prompt.ShowDialog() == DialogResult.OK ? textLabel.Text : "";
        }
    }
}
