using System.Windows.Forms;

namespace SelvoFen.EFatura.Common.Functions
{
    public class Prompt
    {
        /// <summary>
        /// Asks for one line of text, laid out like Messages.ShowDialog with a TextBox under the
        /// label. OK returns the typed text; closing the window any other way returns "".
        /// </summary>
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
            GrowLabel textLabel = new GrowLabel() { Left = 20, Top = 20, Width = 460, Margin = new Padding(10), Text = text, AutoSize = false };
            TextBox textBox = new TextBox() { Left = 20, Top = textLabel.Bottom + 10, Width = 440 };
            Button confirmation = new Button() { Text = "Tamam", Left = 350, Width = 100, Top = textBox.Bottom + 10, DialogResult = DialogResult.OK };
            prompt.Controls.Add(textLabel);
            prompt.Controls.Add(textBox);
            prompt.Controls.Add(confirmation);
            prompt.AcceptButton = confirmation;
            prompt.Height = confirmation.Bottom + 60;
            using (prompt)
                return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : "";
        }
    }
}
