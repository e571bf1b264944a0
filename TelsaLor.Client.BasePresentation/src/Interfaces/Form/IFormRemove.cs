/*
 * Adds asynchronous removal and an asynchronous check that returns a string.
 */
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IFormRemove<T> : IForm<T>
    {
        Task Remove(T ob);

        Task<string> CanRemove(T ob);
    }
}
