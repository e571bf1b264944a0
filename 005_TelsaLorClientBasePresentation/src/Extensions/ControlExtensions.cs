using System.Drawing;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// The control's top-left corner on the screen.
        /// </summary>
        public static Point AbsoluteLocation(this Control control)
        {
            return control.Parent?.PointToScreen(control.Location) ?? control.Location;
        }
    }
}
