/*
 * Shows a small borderless notice centered over a visible window and closes it later. Open notices
 * are kept in a static dictionary keyed by their owner, so each window has at most one at a time.
 * ShowLoadingDialog and HideLoadingDialogAsync are meant to be called in pairs for the same owner;
 * hiding when no notice is open does nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Properties;

namespace TelsaLor.Client.BasePresentation.ViewDialog
{
    /// <summary>
    /// A small "loading" notice over a window while its work runs.
    /// </summary>
    public static class DlgLoading
    {
        private static readonly Dictionary<Form, Form> _dialogs = new Dictionary<Form, Form>();

        public static void ShowLoadingDialog(Form owner)
        {
            // A second show for the same owner, or a show for a hidden owner, is ignored, and the
            // later hide then finds nothing to close.
            if (_dialogs.ContainsKey(owner) || !owner.Visible)
                return;
            var dialog = new Form
            {
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                ShowInTaskbar = false,
                Size = new Size(160, 40)
            };
            dialog.Controls.Add(new Label { Text = Resources.Loading, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            // For a client area of 800 by 600 the center is (400, 300) in client coordinates,
            // converted to screen coordinates; the 160 by 40 notice is then placed 80 left and 20
            // above it.
            var center = owner.PointToScreen(new Point(owner.ClientSize.Width / 2, owner.ClientSize.Height / 2));
            dialog.Location = new Point(center.X - dialog.Width / 2, center.Y - dialog.Height / 2);
            _dialogs[owner] = dialog;
            dialog.Show(owner);
        }

        public static Task HideLoadingDialogAsync(Form owner)
        {
            if (_dialogs.TryGetValue(owner, out var dialog))
            {
                // The entry is removed before the form is closed, so a new show for the same owner
                // can open a fresh notice.
                _dialogs.Remove(owner);
                dialog.Close();
            }
            // Closing happens synchronously; the task is already complete when returned.
            return Task.CompletedTask;
        }
    }
}
