/*
 * Formats numbers as plain pt-PT decimals with a chosen number of places and no currency sign. The
 * ToNumber overloads share one custom pattern and BASE_CULTURE, the string overload parses and
 * then delegates to the double one, and NumbersFormatter applies them during composite formatting
 * with its stored decimal count. The Get...Format methods return the pattern in several forms.
 */
using System;
using System.Globalization;
using TelsaLor.Metadata.Helpers;

namespace TelsaLor.Metadata.Extensions
{
	public static class NumbersExtension
	{
		public static CultureInfo BASE_CULTURE = new CultureInfo("pt-PT");

		/// <summary>
		/// # ##0.00
		/// </summary>
		/// <param name="decimalPlaces"></param>
		/// <returns></returns>
		private static string GetNumbersFormat(int decimalPlaces)
		{
			// With 2 places this yields "# ##0.00"; the space is a literal character, not the
			// culture's group separator.
			return "# ##0." + "0".Repeat(decimalPlaces);
		}

		public static string GetPrintFormat(int decimalPlaces)
		{
			// Returns a composite item such as "{0:n2}", whose standard N format takes separators
			// from the culture passed to string.Format.
			return "{0:n" + decimalPlaces + "}";
		}

		public static string GetDefaultFormat(int decimalPlaces)
		{
			return GetNumbersFormat(decimalPlaces);
		}

		public static string GetCustomFormat(int decimalPlaces)
        {
			return "N" + decimalPlaces;
		}

		public static string GetDisplayBoxFormat(int decimalPlaces)
		{
			// Trim removes only leading and trailing '#', so "# ##0.00" becomes " ##0.00", keeping
			// the space.
			return GetNumbersFormat(decimalPlaces).Trim('#');
		}

		public static string ToNumber(this double d, int decimalPlaces)
		{
            return d.ToString(GetNumbersFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToNumber(this decimal d, int decimalPlaces)
		{
            return d.ToString(GetNumbersFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToNumber(this float f, int decimalPlaces)
		{
            return f.ToString(GetNumbersFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToNumber(this int i, int decimalPlaces)
		{
            return i.ToString(GetNumbersFormat(decimalPlaces), BASE_CULTURE);
		}

		public static string ToNumber(this string str, int decimalPlaces)
		{
			double result;
			if (double.TryParse(str, out result))
			{
				return result.ToNumber(decimalPlaces);
			}

			return str;
		}

		public class NumbersFormatter : IFormatProvider, ICustomFormatter
		{
			private int _decimalPlaces;
			
            public object GetFormat(Type type)
			{
                return this;
			}

			public string Format(string format, object arg, IFormatProvider formatProvider)
			{
				if (arg is double)
					return ((double)arg).ToNumber(_decimalPlaces);
				if (arg is decimal)
					return ((decimal)arg).ToNumber(_decimalPlaces);
				if (arg is float)
					return ((float)arg).ToNumber(_decimalPlaces);
				if (arg is int)
					return ((int)arg).ToNumber(_decimalPlaces);
				// Non-numeric arguments fall back to their own formatting, or to an empty string
				// when null.
				return (arg as IFormattable)?.ToString(format, CultureInfo.CurrentCulture) ?? arg?.ToString() ?? string.Empty;
			}

			public NumbersFormatter()
			{
				_decimalPlaces = 2;
			}

			public NumbersFormatter(int decimalPlaces)
			{
				_decimalPlaces = decimalPlaces;
			}
		}
	}
}
