/*
 * Formats numbers as euro amounts in the pt-PT culture with a chosen count of decimal places. Each
 * numeric ToCurrency overload builds the same custom pattern and formats with BASE_CULTURE, while
 * the string overload parses first and then delegates to the double one. CurrencyFormatter wraps
 * these for composite formatting, using the decimal count set at construction.
 */
using System;
using System.Globalization;
using TelsaLor.Metadata.Helpers;

namespace TelsaLor.Metadata.Extensions
{
	public static class CurrencyExtension
	{
		internal const string CURRENCY_FORMAT = "# ##0.00 €";
                
		public static CultureInfo BASE_CULTURE = new CultureInfo("pt-PT");

		/// <summary>
		/// # ##0.00 €
		/// </summary>
		/// <param name="decimalPlaces"></param>
		/// <returns></returns>
		private static string GetCurrencyFormat(int decimalPlaces)
		{
			// Builds the pattern by repeating zero, so 2 gives "# ##0.00 €"; the space is a
			// literal, and 1234.5 renders as "1 234,50 €". A negative count makes Enumerable.Range
			// throw.
			return "# ##0." + "0".Repeat(decimalPlaces) + " €";
		}

		public static string GetPrintFormat(int decimalPlaces)
		{
			return "{0:c" + decimalPlaces + "}";
		}

		public static string ToCurrency(this double d, int decimalPlaces)
		{
            return d.ToString(GetCurrencyFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToCurrency(this decimal d, int decimalPlaces)
		{
            return d.ToString(GetCurrencyFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToCurrency(this float f, int decimalPlaces)
		{
            return f.ToString(GetCurrencyFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToCurrency(this int i, int decimalPlaces)
		{
            return i.ToString(GetCurrencyFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToCurrency(this string str, int decimalPlaces)
		{
			double result;
			// Parsing uses the current culture, not BASE_CULTURE; text that fails to parse,
			// including null, is returned unchanged.
			if (double.TryParse(str, out result))
			{
				return result.ToCurrency(decimalPlaces);
			}

			return str;
		}

		public class CurrencyFormatter : IFormatProvider, ICustomFormatter
		{
			private int _decimalPlaces;
			
            public object GetFormat(Type type)
			{
                return this;
			}

			public string Format(string format, object arg, IFormatProvider formatProvider)
			{
				if (arg is double)
					return ((double)arg).ToCurrency(_decimalPlaces);
				if (arg is decimal)
					return ((decimal)arg).ToCurrency(_decimalPlaces);
				if (arg is float)
					return ((float)arg).ToCurrency(_decimalPlaces);
				if (arg is int)
					return ((int)arg).ToCurrency(_decimalPlaces);
				// Any other argument uses its own formatting in the current culture; null yields
				// an empty string.
				return (arg as IFormattable)?.ToString(format, CultureInfo.CurrentCulture) ?? arg?.ToString() ?? string.Empty;
			}

			public CurrencyFormatter()
			{
				_decimalPlaces = 2;
			}

			public CurrencyFormatter(int decimalPlaces)
			{
				_decimalPlaces = decimalPlaces;
			}
		}
	}
}
