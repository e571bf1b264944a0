/*
 * Supplies an object's values as a string array for report output.
 */
namespace TelsaLor.Client.DataLayer.Interfaces
{
    public interface IExportReport
    {
        string[] BindingArray();
    }
}
