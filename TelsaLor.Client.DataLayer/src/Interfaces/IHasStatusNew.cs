/*
 * Exposes whether an object is in its new state.
 */
namespace TelsaLor.Client.DataLayer.Interfaces
{
    public interface IHasStatusNew
    {
        bool IsNew { get; }
    }
}
