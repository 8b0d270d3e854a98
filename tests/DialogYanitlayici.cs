using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SelvoFen.Tests
{
    /// <summary>
    /// Answers the modal dialogs of a call: a Windows Forms timer, started before the call, ticks in
    /// the dialog's message loop, records each newly shown form's text and hands the form to the answer.
    /// </summary>
    public sealed class DialogYanitlayici : IDisposable
    {
        private readonly Timer zamanlayici = new Timer { Interval = 100 };
        private readonly HashSet<Form> gorulenler = new HashSet<Form>();
        public List<string> Metinler { get; } = new List<string>();

        public DialogYanitlayici(Action<Form> yanit)
        {
            zamanlayici.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Visible || !gorulenler.Add(form))
                        continue;
                    // Mono's MessageBox draws its text itself, from this field.
                    object kutuMetni = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                    Metinler.Add(form.Text + ": " + kutuMetni + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    yanit(form);
                }
            };
            zamanlayici.Start();
        }

        /// <summary>Types into the form's text box, if it has one, and presses its OK button (or closes it).</summary>
        public static void Onayla(Form form, string yazi)
        {
            foreach (TextBox kutu in form.Controls.OfType<TextBox>())
                kutu.Text = yazi;
            if (form.AcceptButton != null)
                ((Button)form.AcceptButton).PerformClick();
            else
                form.Close();
        }

        public void Dispose()
        {
            zamanlayici.Dispose();
        }
    }
}
