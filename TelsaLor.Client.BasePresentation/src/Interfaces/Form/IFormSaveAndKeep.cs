namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    /// <summary>
    /// An edit window that keeps the saved object loaded after each save.
    /// </summary>
    internal interface IFormSaveAndKeep
    {
    }
}
