using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoFen.EFatura.Common.Functions
{
    /// <summary>
    /// A Label that, with AutoSize false, sets its own Height to fit its Text wrapped at its Width,
    /// so a dialog can place its controls under it.
    /// </summary>
    public class GrowLabel : Label
    {
        private void YuksekligiAyarla()
        {
            if (AutoSize)
                return;
            Height = GetPreferredSize(new Size(Width, 0)).Height;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            YuksekligiAyarla();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            YuksekligiAyarla();
        }
    }
}
