/*
 * Lets a composite control name its inner control for showing errors.
 */
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Interfaces.Control
{
    internal interface IInnerErrorControlHandler
    {
        System.Windows.Forms.Control GetErrorManagerControl();
    }
}
