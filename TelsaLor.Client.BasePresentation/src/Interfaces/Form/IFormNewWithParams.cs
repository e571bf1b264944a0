/*
 * Forms that open empty for a new record, taking optional parameters.
 */
namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IFormNewWithParams
    {
        void ShowAndLoadNew(params object[] parameter);
    }
}
