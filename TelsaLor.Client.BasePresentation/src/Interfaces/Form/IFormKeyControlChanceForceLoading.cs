/*
 * Forms that load records by key: the base exposes the key control, and the generic level loads
 * asynchronously or creates a T from an object key.
 */
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IFormKeyControlChanceForceLoading
    {
        System.Windows.Forms.Control GetKeyControl();
    }

    internal interface IFormKeyControlChanceForceLoading<T> : IFormKeyControlChanceForceLoading
    {
        Task<T> LoadFromKey(object key);

        T NewFromKey(object key);
    }

    /// <summary>
    /// Adds typed-KEY overloads beside the inherited object-key ones, so implementers provide both.
    /// </summary>
    internal interface IFormKeyControlChanceForceLoading<in KEY, T> : IFormKeyLoad<KEY, T>, IFormKeyControlChanceForceLoading<T>
    {
        Task<T> LoadFromKey(KEY key);

        T NewFromKey(KEY key);
    }
}
