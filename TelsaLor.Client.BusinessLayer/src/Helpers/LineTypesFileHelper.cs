/*
 * Turns a LineTypesFile back into text lines, one item at a time in file order. Strings pass
 * through unchanged. Each LineType gives a header line and, when there is one, a pattern line.
 * Lines kept from the file are written as they were, and edited ones are rebuilt from the current
 * values.
 */
using System.Collections.Generic;
using TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes;

namespace TelsaLor.Client.BusinessLayer.Helpers
{
    public static class LineTypesFileHelper
    {
        public static IEnumerable<string> Serialize(LineTypesFile file)
        {
            foreach (object item in file.Items)
            {
                var lineType = item as LineType;
                if (lineType == null)
                {
                    yield return (string)item;
                    continue;
                }

                // With no kept header, name "DASHED" and description "Dashed __" give
                // "*DASHED,Dashed __".
                yield return lineType.SourceHeader ?? $"{LineTypesFile.HEADER_START}{lineType.Name},{lineType.Description}";

                // A kept pattern line wins; otherwise pattern ".5,-.25" gives "A,.5,-.25", and an
                // empty pattern writes no pattern line at all.
                if (lineType.SourcePattern != null)
                {
                    yield return lineType.SourcePattern;
                }
                else if (lineType.Pattern.Length > 0)
                {
                    yield return LineTypesFile.PATTERN_START + lineType.Pattern;
                }
            }
        }
    }
}
