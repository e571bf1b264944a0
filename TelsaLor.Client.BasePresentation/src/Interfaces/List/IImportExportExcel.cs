/*
 * Lists import or export an Excel file path, each returning SLExcelError entries and a count;
 * GetExportName names the export.
 */
using OpenXMLExcel.SLExcelUtility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.List
{
    public interface IImportExportExcel
    {
        Task<Tuple<List<SLExcelError>, int>> ImportExcel(string filePath);

        Task<Tuple<List<SLExcelError>, int>> ExportExcel(string filePath);

        string GetExportName();
    }
}
