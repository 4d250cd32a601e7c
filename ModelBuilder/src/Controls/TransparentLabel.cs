using System.Drawing;
using System.Windows.Forms;

namespace ModelBuilder.Controls
{
    /// <summary>
    /// Label of the device screen preview: drawn over the preview without a background of its own,
    /// and marked IsMoving while the user drags it.
    /// </summary>
    public class TransparentLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// True between MouseDown and MouseUp of a drag on the preview.
        /// </summary>
        public bool IsMoving { get; set; }

        public TransparentLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }
    }
}
