/*
 * Implementers receive the removed object once a removal completes.
 */
namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IFormDontCloseAtRemove
    {
        void RemoveCompleted(object ob);
    }
}
