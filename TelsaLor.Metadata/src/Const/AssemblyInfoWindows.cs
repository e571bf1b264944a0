/*
 * Holds the Windows assembly version string as one public constant.
 */
namespace TelsaLor.Metadata.Const
{
    public static class AssemblyInfoWindows
    {
        public const string WINDOWS_ASSEMBLY_VERSION = "1.6.05";
    }
}
