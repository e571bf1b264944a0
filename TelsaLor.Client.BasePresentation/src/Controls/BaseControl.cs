using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.View;

namespace TelsaLor.Client.BasePresentation.Controls
{
    public class BaseControl : UserControl
    {
        /// <summary>
        /// The window the control lies on.
        /// </summary>
        public BaseForm ParentBaseForm => FindForm() as BaseForm;
    }
}
