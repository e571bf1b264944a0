namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    /// <summary>
    /// An edit window that starts a new object after each save.
    /// </summary>
    internal interface IFormSaveAndNew<T>
    {
    }
}
