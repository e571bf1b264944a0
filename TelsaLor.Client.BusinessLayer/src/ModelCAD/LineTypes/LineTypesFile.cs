/*
 * Reads the lines of a .lin file into an ordered list of items: plain strings and line types. A
 * line starting with '*' after leading spaces becomes a line type, together with the next line
 * when that line is a pattern. Every other line is kept as a string in its place, so
 * LineTypesFileHelper can write the file back in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes
{
    // A .lin file: its line types, with the comment (";;"), blank and other lines kept in place.
    public class LineTypesFile
    {
        internal const char HEADER_START = '*';
        internal const string PATTERN_START = "A,";

        /// <summary>
        /// Holds strings and LineType objects mixed, in file order.
        /// </summary>
        private readonly List<object> _items = new List<object>();

        public LineTypesFile(string[] lines, string path)
        {
            Path = path;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                // Any line not starting with '*' is kept as text, including a pattern line that
                // follows no header.
                if (!line.TrimStart().StartsWith(HEADER_START.ToString()))
                {
                    _items.Add(line);
                    continue;
                }

                // "*DASHED,Dashed __ __" gives name "DASHED" and description "Dashed __ __"; with
                // no comma the whole rest is the name and the description is empty.
                string header = line.Trim().Substring(1);
                int comma = header.IndexOf(',');
                string name = (comma < 0 ? header : header.Substring(0, comma)).Trim();
                string description = comma < 0 ? string.Empty : header.Substring(comma + 1).Trim();

                string patternLine = null;
                // The next line is taken as the pattern only when it is not blank and starts with
                // neither '*' nor ';'; i is advanced so the loop does not read it again.
                if (i + 1 < lines.Length && IsPatternLine(lines[i + 1]))
                {
                    patternLine = lines[++i];
                }

                string pattern = patternLine?.Trim() ?? string.Empty;
                // The "A," prefix is removed without regard to case, so "a,.5,-.25" becomes
                // ".5,-.25"; a pattern line without the prefix is kept whole as the pattern.
                if (pattern.StartsWith(PATTERN_START, StringComparison.OrdinalIgnoreCase))
                {
                    pattern = pattern.Substring(PATTERN_START.Length);
                }

                // The raw header and pattern lines are stored so an unedited definition is written
                // back exactly as read.
                _items.Add(new LineType(name, description, line, pattern, patternLine));
            }
        }

        public string Path { get; set; }

        public IEnumerable<LineType> LineTypes
        {
            get { return _items.OfType<LineType>(); }
        }

        // Comment, blank and unknown lines as strings, line types as LineType, in file order.
        internal IEnumerable<object> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// New line types go at the end, after any trailing comment lines.
        /// </summary>
        public void Add(LineType lineType)
        {
            _items.Add(lineType);
        }

        public void Remove(LineType lineType)
        {
            // Removes the first occurrence of this same object.
            _items.Remove(lineType);
        }

        private static bool IsPatternLine(string line)
        {
            string trimmed = line.TrimStart();
            return trimmed.Length > 0 && trimmed[0] != HEADER_START && trimmed[0] != ';';
        }
    }
}
