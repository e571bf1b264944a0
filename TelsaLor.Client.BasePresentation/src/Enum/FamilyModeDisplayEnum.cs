/*
 * Three display modes: all families, parents only, or subfamilies only.
 */
namespace TelsaLor.Client.BasePresentation.Enum
{
    public enum FamilyModeDisplayEnum
    {
        All,
        Parents,
        SubFamilies
    }
}
