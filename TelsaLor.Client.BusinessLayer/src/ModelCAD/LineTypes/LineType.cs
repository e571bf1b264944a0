/*
 * A line type of a .lin file, with public setters that validate and internal source lines that
 * preserve the file text. The public constructor goes through the setters, so its values are
 * checked and no source lines are kept. The internal constructor is used when reading a file: it
 * sets the fields directly and keeps the raw lines. Setting a property clears its source line, so
 * LineTypesFileHelper then rebuilds that line from the new values.
 */
using TelsaLor.Client.BusinessLayer.Exceptions;

namespace TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes
{
    // One definition of a .lin file: "*NAME,description" followed by "A,pattern".
    public class LineType
    {
        /// <summary>
        /// Minimum lengths are checked after trimming, but the untrimmed value is stored.
        /// </summary>
        private const int NAME_MIN_LENGTH = 6;
        private const int DESCRIPTION_MIN_LENGTH = 4;
        private static readonly char[] NAME_INVALID_CHARACTERS = { '\\', '@', '$', '%' };

        private string _name;
        private string _description;
        private string _pattern;

        /// <summary>
        /// Going through the setters means a bad name or description throws here, before the object
        /// exists.
        /// </summary>
        public LineType(string name, string description, string pattern)
        {
            Name = name;
            Description = description;
            Pattern = pattern;
        }

        // A definition as read from a file, kept as it is written there.
        internal LineType(string name, string description, string sourceHeader, string pattern, string sourcePattern)
        {
            // The fields are set directly, so names and descriptions read from a file are accepted
            // even when they are shorter than the minimum or contain rejected characters.
            _name = name;
            _description = description;
            _pattern = pattern;
            SourceHeader = sourceHeader;
            SourcePattern = sourcePattern;
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Length is checked before characters: "DASH" throws InvalidLineNameException,
                // while "  DASHED " passes with 6 trimmed characters and is stored with its
                // spaces.
                if (value == null || value.Trim().Length < NAME_MIN_LENGTH)
                {
                    throw new InvalidLineNameException();
                }

                if (value.IndexOfAny(NAME_INVALID_CHARACTERS) >= 0)
                {
                    throw new InvalidLineNameCharactersException();
                }

                _name = value;
                // Clearing the kept header makes the serializer write "*name,description" from the
                // current values.
                SourceHeader = null;
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (value == null || value.Trim().Length < DESCRIPTION_MIN_LENGTH)
                {
                    throw new InvalidLineDescriptionException();
                }

                _description = value;
                SourceHeader = null;
            }
        }

        // The pattern without its "A," alignment field, e.g. ".5,-.25".
        public string Pattern
        {
            get { return _pattern; }
            set
            {
                // Null is stored as empty, and an empty pattern makes the serializer write no
                // pattern line unless a source line is kept.
                _pattern = value ?? string.Empty;
                SourcePattern = null;
            }
        }

        // Lines as read from the file, written back unchanged while the definition is not edited.
        internal string SourceHeader { get; set; }

        internal string SourcePattern { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
