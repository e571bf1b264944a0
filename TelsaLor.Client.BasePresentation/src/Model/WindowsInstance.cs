/*
 * Holds the two process-wide window managers, one keyed by list windows and one by edit forms,
 * each created lazily under its own lock. FindWindow maps an owner window back to its cached form
 * by comparing handles, and Destroy sends a closing form to the manager that stores it.
 */
namespace TelsaLor.Client.BasePresentation.Model
{
    using TelsaLor.Client.BasePresentation.Enum;
    using TelsaLor.Client.BasePresentation.View;
    using System.Linq;

    public static class WindowsInstance
    {
        public static BaseForm FindWindow(System.Windows.Forms.IWin32Window owner)
        {
            // Edit forms are searched before lists, and the first form whose handle matches the
            // owner wins; null means neither manager holds it.
            if (Forms.Any(t => t.Value.Handle == owner.Handle))
            {
                return Forms.FirstOrDefault(t => t.Value.Handle == owner.Handle).Value;
            }
            if (Lists.Any(t => t.Value.Handle == owner.Handle))
            {
                return Lists.FirstOrDefault(t => t.Value.Handle == owner.Handle).Value;
            }

            return null;
        }

        private static WindowManager<ListWindowsEnum> _listInstance;

        private static object _listInstanceLock = new();
        private static WindowManager<FormWindowsEnum> _formInstance;

        private static object _formInstanceLock = new();

        public static WindowManager<ListWindowsEnum> Lists
        {
            get
            {
                lock (_listInstanceLock)
                {
                    // The first caller creates the manager inside the lock, so concurrent first
                    // calls share one instance.
                    return _listInstance ??= new WindowManager<ListWindowsEnum>();
                }
            }
        }

        public static WindowManager<FormWindowsEnum> Forms
        {
            get
            {
                lock (_formInstanceLock)
                {
                    return _formInstance ??= new WindowManager<FormWindowsEnum>();
                }
            }
        }

        public static void Destroy(BaseForm form)
        {
            // Any form that is not a BaseEditForm is treated as a list window.
            if (form is BaseEditForm)
            {
                Forms.Destroy(form);
            }
            else
            {
                Lists.Destroy(form);
            }
        }
    }
}
