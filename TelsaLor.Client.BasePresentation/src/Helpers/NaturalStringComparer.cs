/*
 * Orders strings by handing each pair to the StrCmpLogicalW wrapper in SafeNativeMethods.
 */
using System.Collections.Generic;

namespace TelsaLor.Client.BasePresentation.Helpers
{
   public sealed class NaturalStringComparer : IComparer<string>
    {
        public int Compare(string a, string b)
        {
            return SafeNativeMethods.StrCmpLogicalW(a, b);
        }
    }
}
