using DevExpress.XtraGrid.Views.Grid;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    public static class GridViewExtensions
    {
        /// <summary>
        /// The focused row as T, or null when no row of that type is focused.
        /// </summary>
        public static T GetObjectInSelection<T>(this GridView view) where T : class
        {
            return view.GetRow(view.FocusedRowHandle) as T;
        }
    }
}
