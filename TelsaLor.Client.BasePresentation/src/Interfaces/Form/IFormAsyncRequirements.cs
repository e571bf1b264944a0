/*
 * Forms return the loading tasks they require as an array.
 */
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    public interface IFormAsyncRequirements
    {
        Task[] PerformRequiredLoadings();
    }
}
