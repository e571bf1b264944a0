using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Metadata.Extensions;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    /// <summary>
    /// Shows a column's values as numbers with the project's decimal places.
    /// </summary>
    public static class NumbersFormExtension
    {
        public static void ApplyNumbersFormat(this GridColumn column)
        {
            ApplyNumbersFormat(column.DisplayFormat);
        }

        public static void ApplyNumbersFormat(this TreeListColumn column)
        {
            ApplyNumbersFormat(column.Format);
        }

        public static string GetCustomFormat()
        {
            return NumbersExtension.GetCustomFormat(AppSettings.DecimalPlaces);
        }

        public static string GetFormat()
        {
            return NumbersExtension.GetDefaultFormat(AppSettings.DecimalPlaces);
        }

        /// <summary>
        /// Formats with the decimal places the project has when a value is shown, so a change of
        /// the setting shows at once.
        /// </summary>
        internal class DecimalPlacesFormatter : IFormatProvider, ICustomFormatter
        {
            private readonly Func<ICustomFormatter> _formatter;

            public DecimalPlacesFormatter(Func<ICustomFormatter> formatter)
            {
                _formatter = formatter;
            }

            public object GetFormat(Type formatType) => this;

            public string Format(string format, object arg, IFormatProvider formatProvider) => _formatter().Format(format, arg, formatProvider);
        }

        private static void ApplyNumbersFormat(FormatInfo format)
        {
            format.FormatType = FormatType.Custom;
            format.FormatString = "{0}";
            format.Format = new DecimalPlacesFormatter(() => new NumbersExtension.NumbersFormatter(AppSettings.DecimalPlaces));
        }
    }
}
