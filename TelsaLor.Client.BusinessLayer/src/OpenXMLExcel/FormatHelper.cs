using System.Collections.Generic;
using System.Linq;

namespace OpenXMLExcel.SLExcelUtility
{
    public static class FormatHelper
    {
        // True when the row holds a value for the index-th property.
        public static bool CanReadCell(List<object> row, IEnumerable<string> propertyNames, SLExcelData data, int index)
        {
            string name = propertyNames.ElementAtOrDefault(index);
            int column;
            return name != null && data.Headers.TryGetValue(name, out column) && column < row.Count && row[column] != null;
        }
    }
}
