/*
 * Turns the first worksheet of a spreadsheet package into checked entities. ReadExcel opens the
 * file and hands it to ReadSheet. ReadSheet resolves each cell's text with ReadCells, maps header
 * text to column indexes with ReadHeaders, then validates and converts each data row with
 * ReadValue before passing it to the caller's generator. Problems accumulate in the SLExcelData's
 * Errors instead of being thrown: a rejected row is skipped and later rows continue, while an
 * exception escaping ReadSheet clears DataRows. Every cell lookup goes through Headers, so it must
 * be complete before any row is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXMLExcel.SLExcelUtility.Extension;
using TelsaLor.Client.BusinessLayer.Enum;

namespace OpenXMLExcel.SLExcelUtility
{
    public static class SLExcelReader
    {
        // Reads the first sheet: row 1 names the columns, each following row is checked against the
        // properties and, when valid, turned into an item of DataRows by the generator, which gets the
        // first property's cell as key and the row's values at the indexes given by Headers
        // (text as string, numbers of a decimal property as decimal, empty cells as null).
        public static SLExcelData ReadExcel<T>(string filePath, Func<string, SLExcelData, List<object>, IEnumerable<string>, T> generator, IEnumerable<ImportExportProperty> properties)
        {
            // false leaves Headers empty until ReadHeaders fills it from the file's header row.
            var data = new SLExcelData(properties, false);
            // With no properties there is nothing to check columns against, so the file is not
            // even opened.
            if (data.Properties.Count == 0)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.UndefinedValidators));
                return data;
            }

            SpreadsheetDocument document;
            // Any exception from opening is kept with its message and Row 0, the whole-file case.
            try
            {
                document = SpreadsheetDocument.Open(filePath, false);
            }
            catch (Exception ex)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.OpenFile, value: ex.Message));
                return data;
            }

            // The document is disposed however ReadSheet ends, including when it throws.
            using (document)
            {
                try
                {
                    ReadSheet(document, data, generator);
                }
                catch (Exception ex)
                {
                    // Rows accepted before the exception are dropped, so a ReadFile error never
                    // comes with a partial import.
                    data.DataRows.Clear();
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.ReadFile, value: ex.Message));
                }
            }

            return data;
        }

        private static void ReadSheet<T>(SpreadsheetDocument document, SLExcelData data, Func<string, SLExcelData, List<object>, IEnumerable<string>, T> generator)
        {
            var workbookPart = document.WorkbookPart;
            // Only the first sheet in workbook order is read, and a workbook without Sheets counts
            // as empty.
            var sheet = workbookPart.Workbook.Sheets?.Elements<Sheet>().FirstOrDefault();
            if (sheet == null)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.EmptyFile));
                return;
            }

            data.SheetName = sheet.Name;
            // Shared string texts are kept in table order, so a cell holding N indexes them
            // directly; without a table the list is empty.
            var sharedStrings = workbookPart.SharedStringTablePart?.SharedStringTable?.Elements<SharedStringItem>().Select(t => t.InnerText).ToList() ?? new List<string>();
            var worksheet = ((WorksheetPart)workbookPart.GetPartById(sheet.Id)).Worksheet;
            // Rows whose cells are all blank are dropped here. The first remaining row is
            // therefore the header even when the sheet starts lower down, and blank rows between
            // data rows raise no errors. A row without RowIndex gets Number 0.
            var rows = worksheet.GetFirstChild<SheetData>()?.Elements<Row>()
                .Select(r => new { Number = (int)(r.RowIndex?.Value ?? 0), Cells = ReadCells(r, sharedStrings) })
                .Where(r => r.Cells.Any(c => !string.IsNullOrWhiteSpace(c.Value.Text)))
                .ToList();
            if (rows == null || rows.Count == 0)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.EmptyFile));
                return;
            }

            // previous holds the last sheet row number, so a row lacking RowIndex is reported as
            // previous + 1; Max keeps the header at row 1 or more.
            int previous = Math.Max(rows[0].Number, 1);
            if (!ReadHeaders(rows[0].Cells, previous, data))
            {
                return;
            }

            // A header with no data rows after it is reported as an empty file.
            if (rows.Count == 1)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.EmptyFile));
                return;
            }

            var propertyNames = data.Properties.Select(t => t.PropertyName).ToList();
            // Each Unique property gets its own set of seen values, compared ignoring case, so
            // "abc" and "ABC" clash.
            var keys = data.Properties.Where(t => t.Unique).ToDictionary(t => t, t => new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            // The width reaches the highest index in Headers, including the slots ReadHeaders
            // appended for missing optional columns, so every property has a place in the row.
            int width = data.Headers.Values.Max() + 1;
            foreach (var sheetRow in rows.Skip(1))
            {
                // Example: a row numbered 5 followed by one without RowIndex reports the second as
                // row 6.
                int rowNumber = sheetRow.Number > 0 ? sheetRow.Number : previous + 1;
                previous = rowNumber;

                // Starts as all nulls; columns with a blank, unknown or repeated header never get
                // a value and stay null.
                var row = new List<object>(new object[width]);
                // A snapshot of the error count: any growth during this row rejects the row,
                // whatever the header or earlier rows produced.
                int errors = data.Errors.Count;
                foreach (var property in data.Properties)
                {
                    int column = data.Headers[property.PropertyName];
                    SheetCell cell;
                    // A missing cell leaves cell null, which ReadValue treats as empty.
                    sheetRow.Cells.TryGetValue(column, out cell);
                    row[column] = ReadValue(property, cell, rowNumber, data);
                }

                // Keys are checked once the row is otherwise valid, so a rejected row does not hold a key.
                foreach (var key in keys)
                {
                    string value = row[data.Headers[key.Key.PropertyName]]?.ToString();
                    // Add fails for a value already taken by an earlier accepted row, so the first
                    // occurrence wins; once one key clashes the count has grown, and later Unique
                    // properties of the row are neither checked nor recorded.
                    if (data.Errors.Count == errors && value != null && !key.Value.Add(value))
                    {
                        data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.RepeatedKey, rowNumber, key.Key.PropertyName, value));
                    }
                }

                if (data.Errors.Count > errors)
                {
                    continue;
                }

                try
                {
                    // The key is the first property's cell as text, or null when that cell was
                    // empty; a null item from the generator skips the row without an error.
                    object item = generator(row[data.Headers[propertyNames[0]]]?.ToString(), data, row, propertyNames);
                    if (item != null)
                    {
                        data.DataRows.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the generator becomes a DataType error for the row, with
                    // no column name.
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.DataType, rowNumber, value: ex.Message));
                }
            }
        }

        // Fills data.Headers from the header row; false when a required column is missing.
        private static bool ReadHeaders(Dictionary<int, SheetCell> cells, int rowNumber, SLExcelData data)
        {
            // This is the rightmost non-blank header cell. Blank cells before it are still walked,
            // so each gap gets ExpectedColumnName. The row always has a non-blank cell, because
            // ReadSheet keeps only such rows.
            int last = cells.Where(t => !string.IsNullOrWhiteSpace(t.Value.Text)).Max(t => t.Key);
            for (int column = 0; column <= last; column++)
            {
                SheetCell cell;
                string name = cells.TryGetValue(column, out cell) ? cell.Text.Trim() : string.Empty;
                if (name.Length == 0)
                {
                    // A gap is named by its letters, for example column index 2 as "C".
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.ExpectedColumnName, rowNumber, column.ToColumnName()));
                }
                else if (!data.Properties.Any(t => string.Equals(t.PropertyName, name, StringComparison.OrdinalIgnoreCase)))
                {
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.UnknownColumnName, rowNumber, name));
                }
                else if (data.Headers.ContainsKey(name))
                {
                    // A second column with the same name, compared ignoring case, is reported, and
                    // the first one keeps the mapping.
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.RepeatedKey, rowNumber, name));
                }
                else
                {
                    // The key keeps the file's spelling, but Headers ignores case, so later
                    // lookups by PropertyName still find it.
                    data.Headers[name] = column;
                }
            }

            bool valid = true;
            foreach (var property in data.Properties.Where(t => !data.Headers.ContainsKey(t.PropertyName)))
            {
                if (property.Mandatory)
                {
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.RequiredColumn, rowNumber, property.PropertyName));
                    valid = false;
                }
                else
                {
                    // An optional column that the file lacks reads as empty cells.
                    data.Headers[property.PropertyName] = ++last;
                }
            }

            // Unknown, blank or repeated header cells are recorded but do not stop the rows being
            // read; only a missing mandatory column does.
            return valid;
        }

        /// <summary>
        /// Returns the converted value or null and adds at most one error. An empty optional cell
        /// is also null, so the caller detects failure from the error count, not from the result.
        /// </summary>
        private static object ReadValue(ImportExportProperty property, SheetCell cell, int rowNumber, SLExcelData data)
        {
            string text = cell?.Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                if (property.Mandatory)
                {
                    data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.RequiredCellValue, rowNumber, property.PropertyName));
                }

                return null;
            }

            // Length is measured on the raw cell text before any conversion, so the limit applies
            // to numeric properties too.
            if (property.MaxLength > 0 && text.Length > property.MaxLength)
            {
                data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.TextLengthExceeded, rowNumber, property.PropertyName, text));
                return null;
            }

            var type = property.Type ?? typeof(string);
            if (type == typeof(string))
            {
                return text;
            }

            // Numbers are stored with invariant formatting; numbers typed as text may use the user's.
            var culture = cell.IsNumber ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            var typeCode = Type.GetTypeCode(type);
            decimal number;
            try
            {
                // Parsing as decimal comes first: "300" for a byte property throws
                // OverflowException in ChangeType and ends as DataType, and a DateTime property
                // given numeric text fails the same way with InvalidCastException.
                if (decimal.TryParse(text, NumberStyles.Float, culture, out number))
                {
                    return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                }

                // Only non-numeric target types, such as DateTime or bool, get the raw text
                // converted with the cell's culture; numeric types whose text did not parse fall
                // through.
                if (typeCode < TypeCode.SByte || typeCode > TypeCode.Decimal)
                {
                    return Convert.ChangeType(text, type, culture);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
            }

            // Reached after a numeric parse failure or one of the caught conversion exceptions.
            data.Errors.Add(new SLExcelError(ExcelImportExportErrorTypeEnum.DataType, rowNumber, property.PropertyName, text));
            return null;
        }

        /// <summary>
        /// Keys are zero-based column indexes taken from each cell's reference, so skipped empty
        /// cells leave gaps; a cell without a reference takes the column after the previous cell.
        /// </summary>
        private static Dictionary<int, SheetCell> ReadCells(Row row, List<string> sharedStrings)
        {
            var cells = new Dictionary<int, SheetCell>();
            int column = -1;
            foreach (var cell in row.Elements<Cell>())
            {
                column = cell.CellReference?.Value != null ? cell.CellReference.Value.ToColumnIndex() : column + 1;
                string text = cell.CellValue?.Text;
                var type = cell.DataType?.Value;
                if (type == CellValues.SharedString)
                {
                    // A shared-string cell stores its index into the table as its value.
                    text = sharedStrings[int.Parse(text, CultureInfo.InvariantCulture)];
                }
                else if (type == CellValues.InlineString)
                {
                    text = cell.InlineString?.InnerText;
                }

                // A cell with no data type is numeric in the format, hence null counts as a
                // number; a later cell for the same column replaces an earlier one.
                cells[column] = new SheetCell { Text = text ?? string.Empty, IsNumber = type == null || type == CellValues.Number };
            }

            return cells;
        }

        /// <summary>
        /// ReadCells never leaves Text null, and IsNumber selects the parse culture in ReadValue.
        /// </summary>
        private class SheetCell
        {
            public string Text;

            public bool IsNumber;
        }
    }
}
