/*
 * Drawing object kinds; an unset value defaults to Line, the first member.
 */
namespace TelsaLor.Client.DataLayer.Enum
{
    public enum CadObjectTypeEnum
    {
        Line,
        Polyline,
        BlockReference,
        Arc,
        Text
    }
}
