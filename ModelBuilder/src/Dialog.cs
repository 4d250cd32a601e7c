/*
 * Builds a code editor window: an editor filling the form above a bottom strip with OK and Cancel,
 * with both the editor and the OK flag left as public fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace ModelBuilder
{
    /// <summary>
    /// Code editor window for the custom transform macro: the text in an editor with OK and Cancel.
    /// saveChanges is true only when the user closes it with OK.
    /// </summary>
    public class Dialog : Form
    {
        public FastColoredTextBox fctb;
        public bool saveChanges = false;

        private Button btnOK;
        private Button btnCancel;
        private Panel pnlButtons;

        public Dialog(string title, string text, bool editable)
        {
            this.Text = title;
            // The button locations below are worked out from ClientSize, so the size is set first;
            // with a right anchor they then keep their distance from the right edge when resized.
            this.Size = new Size(900, 650);
            this.MinimizeBox = false;

            fctb = new FastColoredTextBox();
            fctb.Dock = DockStyle.Fill;
            fctb.Text = text;
            // A read-only editor still lets OK set saveChanges.
            fctb.ReadOnly = !editable;

            btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOK.Location = new Point(this.ClientSize.Width - 180, 8);
            btnOK.Click += btnOK_Click;

            btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.Location = new Point(this.ClientSize.Width - 90, 8);
            btnCancel.DialogResult = DialogResult.Cancel;

            pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 40;
            pnlButtons.Width = this.ClientSize.Width;
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);

            // Docking handles the last-added control first, so the panel takes the bottom 40
            // pixels and the editor fills the rest.
            this.Controls.Add(fctb);
            this.Controls.Add(pnlButtons);
            // With no accept button, Enter stays in the editor; Escape closes through Cancel,
            // leaving saveChanges false.
            this.AcceptButton = null;
            this.CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            saveChanges = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
