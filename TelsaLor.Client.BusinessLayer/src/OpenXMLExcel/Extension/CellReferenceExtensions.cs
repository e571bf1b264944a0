/*
 * Converts between zero-based column indexes and spreadsheet column letters in both directions,
 * using base 26 with digits 1 to 26 rather than 0 to 25.
 */
namespace OpenXMLExcel.SLExcelUtility.Extension
{
    // Column letters of a cell reference ("A1", "AB12") and back, zero-based.
    internal static class CellReferenceExtensions
    {
        public static string ToColumnName(this int columnIndex)
        {
            string name = string.Empty;
            // Index 27 gives n = 28, so the last letter is B; then n = 1 gives A, which makes
            // "AB".
            for (int n = columnIndex + 1; n > 0; n = (n - 1) / 26)
            {
                name = (char)('A' + (n - 1) % 26) + name;
            }

            return name;
        }

        public static int ToColumnIndex(this string cellReference)
        {
            int index = 0;
            foreach (char c in cellReference.ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                {
                    break;
                }

                index = index * 26 + (c - 'A' + 1);
            }

            // Stops at the first non-letter, so "AB12" gives 28 - 1 = 27, and a reference with no
            // letters gives -1.
            return index - 1;
        }
    }
}
