/*
 * String helpers for repeating text and reading the integer after the last dot.
 */
using System;
using System.Linq;

namespace TelsaLor.Metadata.Helpers
{
    public static class StringHelper
    {
        public static string Repeat(this string s, int n)
        {
            return new string(Enumerable.Range(0, n).SelectMany(x => s).ToArray());
        }

        public static int GetIndexFromNumber(this string s)
        {
            try
            {
                var parts = s.Split('.');
                // For "3.12" this returns 12; a null string or a non-integer last part yields 0.
                return int.Parse(parts[parts.Length - 1]);
            }
            catch
            {
                return 0;
            }
           

        }
        
    }
}
