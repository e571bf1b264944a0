/*
 * Modal editor for a multiline text, prefilled from the constructor argument. The OK and Cancel
 * buttons set DialogResult, which closes the form. The caller checks the result of ShowDialog and
 * then reads ReturnText.
 */
using System.Drawing;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Properties;

namespace TelsaLor.Client.BasePresentation.ViewDialog
{
    /// <summary>
    /// Edits a long text in a dialog; ReturnText holds it after OK.
    /// </summary>
    public class DlgLongTextInput : Form
    {
        private readonly TextBox _text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };

        /// <summary>
        /// Reads the text box directly, so after Cancel it still holds the edited text; only the
        /// dialog result says whether it was accepted.
        /// </summary>
        public string ReturnText => _text.Text;

        public DlgLongTextInput(string text)
        {
            Text = Resources.Edit;
            ClientSize = new Size(480, 260);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            _text.Text = text;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // In a right-to-left flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK is to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_text);
            Controls.Add(buttons);
            // No default button: with AcceptsReturn set, Enter adds a line break in the text, and
            // OK is reached only by clicking it.
            AcceptButton = null;
            // Escape triggers Cancel.
            CancelButton = cancel;
        }
    }
}
