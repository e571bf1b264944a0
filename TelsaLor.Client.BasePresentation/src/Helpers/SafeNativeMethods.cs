/*
 * Wraps the Windows StrCmpLogicalW for natural sorting: digit runs compare numerically, so "a2"
 * precedes "a10".
 */
using System.Runtime.InteropServices;
using System.Security;

namespace TelsaLor.Client.BasePresentation.Helpers
{
    [SuppressUnmanagedCodeSecurity]
    public static class SafeNativeMethods
    {
        [DllImport("Shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
