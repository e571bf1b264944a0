/*
 * Keeps a list of project file paths, newest first, in a text file with one path per line under
 * the user's application data folder. Each instance reads the file once when constructed and
 * rewrites it whole on every add, so an instance does not see paths that other instances add
 * later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelsaLor.Client.BusinessLayer.Model
{
    /// <summary>
    /// The project files opened last, newest first, kept between runs in the user's application
    /// data folder.
    /// </summary>
    public class RecentFiles
    {
        private const int MAX_FILES = 10;

        /// <summary>
        /// The folder is %AppData%\TelsaLor, the same file for every instance.
        /// </summary>
        private static readonly string _storePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TelsaLor", "RecentFiles.txt");

        private readonly List<string> _files;

        public RecentFiles()
        {
            // Blank lines are dropped; a missing file starts an empty list.
            _files = File.Exists(_storePath) ? File.ReadAllLines(_storePath).Where(t => t.Length > 0).ToList() : new List<string>();
        }

        public void AddToRecents(string fileName)
        {
            var fullPath = Path.GetFullPath(fileName);
            // Duplicates are compared without case, so reopening the third entry moves it to the
            // front instead of listing it twice.
            _files.RemoveAll(t => string.Equals(t, fullPath, StringComparison.OrdinalIgnoreCase));
            _files.Insert(0, fullPath);
            // With an eleventh path, the oldest one is dropped.
            if (_files.Count > MAX_FILES)
            {
                _files.RemoveRange(MAX_FILES, _files.Count - MAX_FILES);
            }
            // Creates the folder if needed, so the first write does not fail on a missing folder.
            Directory.CreateDirectory(Path.GetDirectoryName(_storePath));
            File.WriteAllLines(_storePath, _files);
        }

        public string GetLastDirectory()
        {
            // Empty when no file has been opened yet.
            return _files.Count > 0 ? Path.GetDirectoryName(_files[0]) : string.Empty;
        }

        public string[] GetRecentFiles()
        {
            return _files.ToArray();
        }
    }
}
