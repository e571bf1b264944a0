/*
 * Extends IForm with asynchronous loading of a T from a typed key.
 */
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IFormKeyLoad<in KEY, T> : IForm<T>
    {
        Task<T> LoadFromKey(KEY key);
    }
}
