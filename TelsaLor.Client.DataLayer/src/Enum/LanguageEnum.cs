/*
 * Four language codes; an unset value defaults to PTPT, the first member.
 */
namespace TelsaLor.Client.DataLayer.Enum
{
    public enum LanguageEnum
    {
        PTPT,
        ENGB,
        ESES,
        FRFR
    }
}
