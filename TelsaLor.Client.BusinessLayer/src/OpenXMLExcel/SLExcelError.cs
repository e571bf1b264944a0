using TelsaLor.Client.BusinessLayer.Enum;

namespace OpenXMLExcel.SLExcelUtility
{
    public class SLExcelError
    {
        public SLExcelError(ExcelImportExportErrorTypeEnum errorType, int row = 0, string column = null, string value = null)
        {
            ErrorType = errorType;
            Row = row;
            Column = column ?? string.Empty;
            Value = value ?? string.Empty;
        }

        public ExcelImportExportErrorTypeEnum ErrorType { get; }

        // Sheet row number (1 is the header row); 0 when the error is about the whole file.
        public int Row { get; }

        // Column name (header text) or empty.
        public string Column { get; }

        // The offending cell text, or the reason when the file could not be opened, read or written.
        public string Value { get; }
    }
}
