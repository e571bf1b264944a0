/*
 * Two levels a form can show: family or subfamily.
 */
namespace TelsaLor.Client.BasePresentation.Enum
{
    public enum FormFamilyDisplayEnum
    {
        Family,
        SubFamily
    }
}
