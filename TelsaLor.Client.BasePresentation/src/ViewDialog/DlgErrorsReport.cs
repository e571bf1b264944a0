/*
 * Shows the outcome of an Excel import or export in a window: a two-line summary label above a
 * detail list with one line per error. The constructor builds the fixed columns once, and SetData
 * fills the title, summary and list from the tuple the import and export methods return. SetData
 * clears the list first, so it can be called again on the same dialog. GetErrorText turns each
 * error kind into its resource text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using OpenXMLExcel.SLExcelUtility;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Enum;

namespace TelsaLor.Client.BasePresentation.ViewDialog
{
    /// <summary>
    /// The result of an Excel export or import: how many rows went through and each error with
    /// its kind, row and column.
    /// </summary>
    public class DlgErrorsReport : Form
    {
        /// <summary>
        /// Docked at the top, 40 pixels high, enough for the two summary lines SetData writes.
        /// </summary>
        private readonly Label _summary = new Label { Dock = DockStyle.Top, Height = 40, Padding = new Padding(6), TextAlign = ContentAlignment.MiddleLeft };
        private readonly ListView _errors = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };

        public DlgErrorsReport()
        {
            ClientSize = new Size(640, 320);
            _errors.Columns.Add(Resources.Error, 220);
            _errors.Columns.Add("Row", 60);
            _errors.Columns.Add("Column", 140);
            _errors.Columns.Add("Value", 200);
            // The Fill list is added before the Top label, so the label is docked first and the
            // list fills only the space under it; added the other way round, the list would take
            // the whole client area and the label would cover its header.
            Controls.Add(_errors);
            Controls.Add(_summary);
        }

        /// <summary>
        /// Item1 is the error list and Item2 the count of rows that went through, so 12 rows with 2
        /// errors gives a summary built from 12 and 2; Item1 must not be null because its Count is
        /// read.
        /// </summary>
        public void SetData(bool isExporting, Tuple<List<SLExcelError>, int> data)
        {
            Text = isExporting ? Resources.ExportResults : Resources.ImportResults;
            _summary.Text = string.Format(isExporting ? Resources.ExportSuccessCount : Resources.ImportSuccessCount, data.Item2)
                + Environment.NewLine + string.Format(Resources.NumberOfErrors, data.Item1.Count);
            // Clears before adding, so a second call replaces the rows instead of appending to
            // them.
            _errors.Items.Clear();
            _errors.Items.AddRange(data.Item1.Select(t => new ListViewItem(new[]
            {
                GetErrorText(t.ErrorType), t.Row > 0 ? t.Row.ToString() : string.Empty, t.Column, t.Value
            })).ToArray());
        }

        /// <summary>
        /// Kinds without a case fall through to the enum member's own name, so new kinds still show
        /// some text.
        /// </summary>
        private static string GetErrorText(ExcelImportExportErrorTypeEnum errorType)
        {
            switch (errorType)
            {
                case ExcelImportExportErrorTypeEnum.NoError: return Resources.NoError;
                case ExcelImportExportErrorTypeEnum.EmptyFile: return Resources.EmptyFileError;
                case ExcelImportExportErrorTypeEnum.OpenFile: return Resources.OpenFileError;
                case ExcelImportExportErrorTypeEnum.ReadFile: return Resources.ReadFileError;
                case ExcelImportExportErrorTypeEnum.WriteFile: return Resources.WriteFileError;
                case ExcelImportExportErrorTypeEnum.UnknownColumnName: return Resources.UnknownColumnName;
                case ExcelImportExportErrorTypeEnum.RequiredColumn: return Resources.RequiredColumn;
                case ExcelImportExportErrorTypeEnum.ExpectedColumnName: return Resources.ExpectedColumnName;
                case ExcelImportExportErrorTypeEnum.RequiredCellValue: return Resources.RequiredCellValue;
                case ExcelImportExportErrorTypeEnum.TextLengthExceeded: return Resources.TextLengthExceeded;
                case ExcelImportExportErrorTypeEnum.DataType: return Resources.DataTypeError;
                case ExcelImportExportErrorTypeEnum.RepeatedKey: return Resources.RepeatedKey;
                default: return errorType.ToString();
            }
        }
    }
}
