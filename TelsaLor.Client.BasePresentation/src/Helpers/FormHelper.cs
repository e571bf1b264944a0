/*
 * Clears every direct child of the collection that is a T; controls inside nested containers are
 * not searched.
 */
using System.Linq;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Helpers
{
    internal static class FormHelper
    {
        internal static void ResetInnerControls<T>(Control.ControlCollection controls)
            where T : TextBox
        {
            foreach (var txt in controls.OfType<T>())
            {
                txt.Clear();
            }
        }
    }
}
