using System;

namespace OpenXMLExcel.SLExcelUtility
{
    // One exchanged column: its header is the property name; the reader checks the rules set here.
    public class ImportExportProperty
    {
        public string PropertyName { get; set; }

        public bool Mandatory { get; set; }

        public bool Unique { get; set; }

        // 0: no limit.
        public int MaxLength { get; set; }

        public Type Type { get; set; } = typeof(string);
    }
}
