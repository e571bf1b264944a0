using System;
using System.Collections.Generic;
using System.Linq;
using TelsaLor.Client.BusinessLayer.Enum;

namespace OpenXMLExcel.SLExcelUtility
{
    // One sheet exchanged with a file: its columns, its rows (entities) and what went wrong.
    public class SLExcelData
    {
        // headersFromProperties: the columns are the properties in their order (export);
        // otherwise the reader fills Headers from the file.
        public SLExcelData(IEnumerable<ImportExportProperty> properties, bool headersFromProperties)
        {
            Properties = properties?.ToList() ?? new List<ImportExportProperty>();
            if (headersFromProperties)
            {
                foreach (var property in Properties)
                {
                    Headers[property.PropertyName] = Headers.Count;
                }
            }
        }

        public IReadOnlyList<ImportExportProperty> Properties { get; }

        public string SheetName { get; set; }

        // Column name -> index of the column in a row.
        public Dictionary<string, int> Headers { get; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public List<object> DataRows { get; } = new List<object>();

        public List<SLExcelError> Errors { get; } = new List<SLExcelError>();

        public List<SLExcelError> FilterErrors()
        {
            return Errors.Where(t => t.ErrorType != ExcelImportExportErrorTypeEnum.NoError).ToList();
        }
    }
}
