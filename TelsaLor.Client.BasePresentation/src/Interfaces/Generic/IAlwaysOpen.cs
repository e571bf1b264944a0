namespace TelsaLor.Client.BasePresentation.Interfaces.Generic
{
    /// <summary>
    /// A window that hides instead of closing when the user closes it.
    /// </summary>
    internal interface IAlwaysOpen
    {
    }
}
