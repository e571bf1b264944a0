/*
 * Turns an object into a spreadsheet row of values and gives its key string.
 */
namespace TelsaLor.Client.DataLayer.Interfaces
{
    public interface IImportExportExcelHelper
    {
        object[] ExportToExcellRow();

        string GetPrimaryKey();
    }
}
