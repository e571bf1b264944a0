/*
 * Makes grid and tree-list columns show their values as money. Each call creates a
 * DecimalPlacesFormatter that builds a new CurrencyFormatter from AppSettings.DecimalPlaces each
 * time it formats a value, so a later change of the setting needs no second call.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Metadata.Extensions;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    /// <summary>
    /// Shows a column's values as money with the project's decimal places.
    /// </summary>
    public static class CurrencyFormExtension
    {
        public static void ApplyCurrencyFormat(this GridColumn column)
        {
            ApplyCurrencyFormat(column.DisplayFormat);
        }

        public static void ApplyCurrencyFormat(this TreeListColumn column)
        {
            ApplyCurrencyFormat(column.Format);
        }

        private static void ApplyCurrencyFormat(FormatInfo format)
        {
            format.FormatType = FormatType.Custom;
            // The bare "{0}" pattern passes the value with no format string, so the custom
            // formatter decides the whole text.
            format.FormatString = "{0}";
            format.Format = new NumbersFormExtension.DecimalPlacesFormatter(() => new CurrencyExtension.CurrencyFormatter(AppSettings.DecimalPlaces));
        }
    }
}
