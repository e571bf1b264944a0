/*
 * Gives a control's top-left corner in the client area of its outermost ancestor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    public static class ControlExtensions
    {
        /// <summary>
        /// The control's top-left corner inside its top container.
        /// </summary>
        public static Point AbsoluteLocation(this Control control)
        {
            var container = control;
            for (; container.Parent != null; container = container.Parent) ;
            // The parent-relative Location becomes screen coordinates, then the top container's
            // client coordinates; with no parent, Location is taken as screen coordinates.
            return container.PointToClient(control.Parent?.PointToScreen(control.Location) ?? control.Location);
        }
    }
}
