/*
 * Builds a new one-sheet workbook at filePath from an SLExcelData. The header names come from
 * Headers ordered by column index, and each DataRows item supplies its own value array, which must
 * follow that same column order. CreateRow places each non-null value at its index, and CreateCell
 * chooses boolean, number or inline string storage by the value's runtime type. No shared string
 * table or styles are written. Any exception, including a DataRows item that is not an
 * IImportExportExcelHelper, ends as a single WriteFile error.
 */
using System;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXMLExcel.SLExcelUtility.Extension;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.DataLayer.Interfaces;

namespace OpenXMLExcel.SLExcelUtility
{
    public static class SLExcelWriter
    {
        private const int SHEET_NAME_MAX_LENGTH = 31;

        // Writes one sheet: a header row with the column names, then one row per item of DataRows
        // (each an IImportExportExcelHelper, written as its ExportToExcellRow()).
        // A failure is kept in data's errors (WriteFile).
        public static void GenerateExcel(SLExcelData data, string filePath)
        {
            try
            {
                using (var document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = document.AddWorkbookPart();
                    var sheetData = new SheetData();
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new Worksheet(sheetData);

                    // When Headers was built from the properties, this is the property order; the
                    // names become row 1.
                    var headers = data.Headers.OrderBy(t => t.Value).Select(t => t.Key).ToArray();
                    sheetData.AppendChild(CreateRow(1, headers));
                    // Data rows start at 2, right below the header.
                    uint rowIndex = 2;
                    foreach (IImportExportExcelHelper item in data.DataRows)
                    {
                        sheetData.AppendChild(CreateRow(rowIndex++, item.ExportToExcellRow()));
                    }

                    // The Sheet needs the relationship id that GetIdOfPart returns, so the
                    // workbook is built after the worksheet part is added.
                    workbookPart.Workbook = new Workbook(new Sheets(new Sheet
                    {
                        Id = workbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1,
                        Name = GetSheetName(data.SheetName)
                    }));
                    workbookPart.Workbook.Save();
                }
            }
            catch (Exception ex)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.WriteFile, value: ex.Message));
            }
        }

        /// <summary>
        /// A null value writes no cell, which leaves that column empty while later values keep
        /// their positions; index 27 in row 5 gets reference "AB5".
        /// </summary>
        private static Row CreateRow(uint rowIndex, object[] values)
        {
            var row = new Row { RowIndex = rowIndex };
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    var cell = CreateCell(values[i]);
                    cell.CellReference = i.ToColumnName() + rowIndex;
                    row.AppendChild(cell);
                }
            }

            return row;
        }

        private static Cell CreateCell(object value)
        {
            if (value is bool)
            {
                // Booleans are stored as 1 or 0, the format's boolean representation.
                return new Cell { DataType = CellValues.Boolean, CellValue = new CellValue((bool)value ? "1" : "0") };
            }

            // The listed numeric types are written with invariant formatting so the decimal
            // separator is always '.'; any other type, such as uint, is written as text.
            if (value is decimal || value is double || value is float || value is int || value is long || value is short || value is byte)
            {
                return new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture)) };
            }

            // Preserve keeps leading and trailing spaces that XML whitespace handling would
            // otherwise drop.
            return new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(value.ToString()) { Space = SpaceProcessingModeValues.Preserve }) };
        }

        // Excel refuses sheet names that are empty, longer than 31 characters or hold []:*?/\
        private static string GetSheetName(string name)
        {
            // Example: "Q1/Q2" becomes "Q1_Q2", and a null or empty name falls back to "Sheet1".
            var chars = (name ?? string.Empty).Select(c => "[]:*?/\\".IndexOf(c) >= 0 ? '_' : c).Take(SHEET_NAME_MAX_LENGTH).ToArray();
            return chars.Length > 0 ? new string(chars) : "Sheet1";
        }
    }
}
