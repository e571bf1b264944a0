/*
 * Builds the standard open and save dialogs for project files, CAD drawings, line types and Excel
 * sheets, each with its own filter and starting folder. Most dialogs start in the last directory
 * reported by ServiceBusiness, but if that is the per-language demo folder they start in Documents
 * instead. The caller receives a new dialog and must dispose it; UseOpenDialogGetFileName shows
 * and disposes its own dialog.
 */
using System;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.Service;
using Settings = TelsaLor.Client.BasePresentation.Properties.Settings;

namespace TelsaLor.Client.BasePresentation.Model
{
    public static class FileDialogs
    {
        #region Public Members

        public enum TelsaLorFilesDirectoryEnum
        {
            LastDirectory,
            DemoDirectory
        }

        #endregion

        #region Private Members

        private static string GetDemoPath()
        {
            // The demo folder is Documents\TelsaLor\Demos\<culture name>, for example
            // Documents\TelsaLor\Demos\en-US when the configured language is en-US.
            return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TelsaLor\\Demos", AppSettings.LanguageAsCultureInfo.Name);
        }

        private static string GetLastPath()
        {
            var ret = ServiceBusiness.GetLastDirectory();

            // The comparison ignores case, as Windows paths do, so "...\demos\EN-US" still counts
            // as the demo folder and sends the dialog to Documents instead.
            if(ret.ToLower() != GetDemoPath().ToLower()) return ret;

            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        #endregion

        #region Public Method
        public static OpenFileDialog TelsaLorOpenFileDialog(TelsaLorFilesDirectoryEnum directoryEnum = TelsaLorFilesDirectoryEnum.LastDirectory)
        {
            // Stays empty only for an enum value outside both cases, and an empty InitialDirectory
            // leaves the dialog on its default folder.
            var initialDirectory = string.Empty;

            switch (directoryEnum)
            {
                case TelsaLorFilesDirectoryEnum.LastDirectory:
                    initialDirectory = GetLastPath();
                    break;
                case TelsaLorFilesDirectoryEnum.DemoDirectory:
                    initialDirectory = GetDemoPath();
                    break;
            }
            
            // The Filter string takes the form label|pattern, and the label here is the localized
            // description.
            return new OpenFileDialog
            {
                InitialDirectory = initialDirectory,
                Filter = $"{Resources.SupportedTelsaLor} (*.telsalor)|*.telsalor"
            };
        }

        public static OpenFileDialog CADOpenFileDialog()
        {
            return new OpenFileDialog
            {
                InitialDirectory = GetLastPath(),
                Filter = $"{Resources.SupportedCAD} (*.dwg,*.dxf)|*.dwg;*.dxf"
            };
        }

        public static string UseOpenDialogGetFileName(Form parent, TelsaLorFilesDirectoryEnum directoryEnum = TelsaLorFilesDirectoryEnum.LastDirectory)
        {
            using (var openFileDialog = TelsaLorOpenFileDialog(directoryEnum))
            {
                // Returns the chosen path only when the user confirms with OK; cancelling or
                // closing yields an empty string, which callers must check for. The using block
                // disposes the dialog on both paths.
                if (openFileDialog.ShowDialog(parent) == DialogResult.OK) return openFileDialog.FileName;
            }
            return string.Empty;
        }

        public static OpenFileDialog LinOpenFileDialog()
        {
            return new OpenFileDialog
            {
                InitialDirectory = GetLastPath(),
                Filter = $"{Resources.SupportedLineType} (*.lin)|*.lin"
            };
        }

        public static SaveFileDialog LinSaveFileDialog(string exportFileName)
        {
            // This uses the raw last directory rather than GetLastPath, so unlike the other
            // dialogs it can start in the demo folder.
            return new SaveFileDialog
            {
                InitialDirectory = ServiceBusiness.GetLastDirectory(),
                Filter = "Lin (*.lin)|*.lin;",
                FileName = $"{exportFileName}.lin"
            };
        }

        public static SaveFileDialog ExcelSaveFileDialog(string exportFileName)
        {
            // The suggested name gets the extension appended, so an exportFileName of "Budget"
            // shows as "Budget.xlsx".
            return new SaveFileDialog
            {
                InitialDirectory = GetLastPath(),
                Filter = "Excel (*.xlsx)|*.xlsx;",
                FileName = $"{exportFileName}.xlsx"
            };
        }

        public static OpenFileDialog ExcelOpenFileDialog()
        {
            // Only .xlsx files are offered, and no file name is preset.
            return new OpenFileDialog
            {
                InitialDirectory = GetLastPath(),
                Filter = "Excel (*.xlsx)|*.xlsx;"
            };
        }
        #endregion
    }
}
