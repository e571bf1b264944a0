namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    /// <summary>
    /// An edit window whose saves discard the cached list windows of the search boxes.
    /// </summary>
    internal interface IFormResetListsOnNewObject
    {
    }
}
