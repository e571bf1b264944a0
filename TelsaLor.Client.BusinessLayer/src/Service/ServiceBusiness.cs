/*
 * Holds process-wide state for the open project: the IService given to Initialization, the current
 * CadFile, the recent-file list and the telemetry key. OpenFile and CreateFile both go through
 * ResetConnectionAsync, which points BdlContext at the .telsalor database, creates or upgrades its
 * schema, marks the layer initialized and ensures the Manual variable exists. Only then do they
 * load the drawing, record the path as recent and read settings from that database. Initialization
 * has to run first, because Instance and the file methods use the stored service. CreateFile can
 * also copy selected configuration tables from another project database into the new one.
 */
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.Model.Events;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Configuration.Context;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Extensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using System.IO;
using System.Windows;
using System.Windows.Forms;

namespace TelsaLor.Client.BusinessLayer.Service
{
    public static class ServiceBusiness
    {
        /// <summary>
        /// Raised by OnChangedSelectionCADSoftware with a null sender, since the class is static.
        /// </summary>
        public delegate void DelegateSelectionChangedCADSoftware(object sender, EventSelectionChangedCADSoftwareArgs e);

        public static event DelegateSelectionChangedCADSoftware ChangedSelectionCADSoftware;

        private static RecentFiles _recentFiles = new RecentFiles();
        /// <summary>
        /// Null until OpenFile or CreateFile finishes, then replaced on each later call; ReOpenFile
        /// reads its drawing path.
        /// </summary>
        private static CadFile _workingFile;
        public static CadFile WorkingFile => _workingFile;

        private static IService _instance;
        /// <summary>
        /// Set only by FinishInitialization, which ResetConnectionAsync calls, so it turns true
        /// after the first file is opened or created, not inside Initialization.
        /// </summary>
        public static bool Initialized { get; private set; }
        private static string _instrumentationKey;
        public static IService Instance
        {
            get
            {
                // Throws NotInitializedException until Initialization has stored a service.
                if (_instance == null) throw new NotInitializedException();
                return _instance;
            }
        }

        /// <summary>
        /// The returned CadFile describes the database file: for example, "C:\p\a.telsalor" gives
        /// Directory "C:\p" and Name "a.telsalor", while CADFileFullPath holds the drawing path,
        /// which may be empty.
        /// </summary>
        private static async Task<CadFile> ResetConnectionAsync(string databaseString, string cadFile, bool hasCADFile)
        {
            BdlContext.ChangeSQLCEFile(databaseString);
            // The schema has to exist before CreateTelsaLorManualVariable queries ConfigVariables.
            await BdlContext.CreateUpdateDatabaseAsync();
            FinishInitialization();
            CreateTelsaLorManualVariable();

            return new CadFile
            {
                Directory = Path.GetDirectoryName(databaseString),
                Name = Path.GetFileName(databaseString),
                HasCADFile = hasCADFile,
                CADFileFullPath = cadFile
            };
        }

        private static void CreateTelsaLorManualVariable()
        {
            string variableName = "Manual";

            using (BdlContext context = new BdlContext())
            {
                // Only a row with both this name and the ManualVariable flag counts, so a
                // non-manual variable named Manual does not stop one more from being added.
                if (!context.ConfigVariables.Any(t => t.Name == variableName && t.ManualVariable))
                {
                    context.ConfigVariables.Add(new ConfigVariable()
                    {
                        Name = variableName,
                        Value = 0,
                        ManualVariable = true
                    });

                    context.SaveChanges();
                }
            }
        }

        public static void Initialization(string instrumentationKey, IService service)
        {
            // While Initialized is false, each call replaces the key and service. Once a file has
            // been opened they are kept, but the configuration update and culture setup below
            // still run on every call.
            if (!Initialized)
            {
                _instrumentationKey = instrumentationKey;
                _instance = service;
            }

            // Blocks until the configuration database is ready, and any failure comes back wrapped
            // in an AggregateException.
            ConfigurationContext.CreateUpdateDatabaseAsync().Wait();

            // Number and currency formatting follow the application language from here on.
            NumbersExtension.BASE_CULTURE = AppSettings.LanguageAsCultureInfo;
            CurrencyExtension.BASE_CULTURE = AppSettings.LanguageAsCultureInfo;
        }

        public static void FinishInitialization()
        {
            Initialized = true;
        }

        public static async Task OpenFile(string fileName)
        {
            // Looks for a drawing beside the project file with the same base name, trying .dwg
            // before .dxf. For example, "C:\p\a.telsalor" checks "C:\p\a.dwg", then "C:\p\a.dxf",
            // and otherwise yields an empty string, which makes HasCADFile false.
            var originalCADFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".dwg");
            if (!File.Exists(originalCADFile))
            {
                originalCADFile = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".dxf");
                originalCADFile = File.Exists(originalCADFile) ? originalCADFile : string.Empty;
            }

            _workingFile = await ResetConnectionAsync(fileName, originalCADFile, !String.IsNullOrEmpty(originalCADFile));

            // LoadFile receives an empty string when no drawing was found.
            _instance.LoadFile(originalCADFile);
            _recentFiles.AddToRecents(fileName);

            // Runs after the connection reset, so the settings come from the database just opened.
            await AppSettings.LoadFromDatabase();
        }

        public static async Task CreateFile(string dxgFile, string telsalorSource, ConfigurationCopyEnum copyParts, bool removeInvalidComponents)
        {
            // The new project database takes the drawing's base name with the .telsalor extension,
            // in the same folder. Any existing one is deleted so creation starts from scratch, and
            // a failed delete surfaces only as DeleteTelsaLorFileException.
            string telsalorFile = Path.Combine(Path.GetDirectoryName(dxgFile), Path.GetFileNameWithoutExtension(dxgFile) + ".telsalor");

            if (File.Exists(telsalorFile))
            {
                try
                {
                    File.Delete(telsalorFile);
                }
                catch
                {
                    throw new DeleteTelsaLorFileException(telsalorFile);
                }
            }

            _workingFile = await ResetConnectionAsync(telsalorFile, dxgFile, true);

            _instance.LoadFile(dxgFile);
            _recentFiles.AddToRecents(telsalorFile);

            await AppSettings.LoadFromDatabase();

            // Copying starts only after the new database exists and its settings are loaded;
            // telsalorSource is opened through a temporary context.
            if (copyParts != ConfigurationCopyEnum.None)
            {
                using BdlContext srcContext = await BdlContext.CreateTempContext(telsalorSource);
                using BdlContext destContext = new BdlContext();

                // A first query makes the destination context initialize before any rows are added
                // to it.
                await destContext.Budgets.AnyAsync();

                // The flags are tested one by one. For example, ArticlesFamilies | Variables
                // copies families, articles and variables but no configuration objects.
                if ((copyParts & ConfigurationCopyEnum.ArticlesFamilies) == ConfigurationCopyEnum.ArticlesFamilies)
                {
                    destContext.IdentityInsert("CompArticleFamilies", () =>
                    {
                        // Root families are added before child families, so every parent is added
                        // ahead of the families that point to it.
                        foreach (CompArticleFamily row in srcContext.CompArticleFamilies.Where(t => t.ParentCompArticleFamily == null))
                        {
                            row.PrepareForSave(false);
                            destContext.CompArticleFamilies.Add(row);
                        }

                        foreach (CompArticleFamily row in srcContext.CompArticleFamilies.Where(t => t.ParentCompArticleFamily != null))
                        {
                            row.PrepareForSave(false);
                            destContext.CompArticleFamilies.Add(row);
                        }
                    });

                    // Articles are added outside the IdentityInsert block used for families.
                    foreach (CompArticle row in srcContext.CompArticles)
                    {
                        row.PrepareForSave(false);
                        destContext.CompArticles.Add(row);
                    }
                }

                if ((copyParts & ConfigurationCopyEnum.ConfigFam) == ConfigurationCopyEnum.ConfigFam)
                {
                    foreach (ConfigFamily row in srcContext.ConfigFamilies)
                    {
                        destContext.ConfigFamilies.Add(row);
                    }
                }

                if ((copyParts & ConfigurationCopyEnum.Variables) == ConfigurationCopyEnum.Variables)
                {
                    // Manual variables are skipped, so the destination keeps the Manual variable
                    // made by ResetConnectionAsync. A name that already exists gets only its Value
                    // overwritten, and new names are added.
                    foreach (ConfigVariable configVar in srcContext.ConfigVariables.Where(t => t.ManualVariable == false))
                    {
                        ConfigVariable destVar = destContext.ConfigVariables.FirstOrDefault(t => t.Name == configVar.Name);
                        if (destVar == null)
                        {
                            destContext.ConfigVariables.Add(configVar);
                        }
                        else
                        {
                            destVar.Value = configVar.Value;
                        }
                    }
                }

                if ((copyParts & ConfigurationCopyEnum.Configuration) == ConfigurationCopyEnum.Configuration)
                {
                    if (removeInvalidComponents)
                    {
                        // Loads dxgFile again, so the entity checks below run against the target
                        // drawing.
                        _instance.LoadFile(dxgFile);
                    }

                    List<ConfigObject> removedObjects = new List<ConfigObject>();
                    destContext.IdentityInsert("ConfigObjects", () =>
                    {
                        foreach (ConfigObject row in srcContext.ConfigObjects)
                        {
                            // Waits on each check in turn. An object is kept when filtering is off
                            // or when the drawing has entities with its configuration; otherwise
                            // it goes to removedObjects.
                            if (!removeInvalidComponents || _instance.CADAnyEntitiesWithConfigAsync(row).Result)
                            {
                                destContext.ConfigObjects.Add(row);
                            }
                            else
                            {
                                removedObjects.Add(row);
                            }
                        }
                    });

                    destContext.IdentityInsert("ConfigObjectArticles", () =>
                    {
                        foreach (ConfigObjectArticle configObjsArt in srcContext.ConfigObjectArticles)
                        {
                            // Skips links whose ConfigObject was dropped above, matching on
                            // ConfigObjectId, so no copied link points to a removed object.
                            if (removeInvalidComponents && removedObjects.Any(t => t.ConfigObjectId == configObjsArt.ConfigObject.ConfigObjectId))
                                continue;

                            configObjsArt.PrepareForSave(false);
                            destContext.ConfigObjectArticles.Add(configObjsArt);
                        }
                    });
                }

                // Rows added to destContext in all the selected sections are written here.
                await destContext.SaveChangesAsync();
            }
        }

        public static void ReOpenFile()
        {
            // Reloads the drawing path stored for the current file, which is empty when the
            // project has no drawing.
            _instance.LoadFile(WorkingFile.CADFileFullPath);
        }

        public static string GetLastDirectory()
        {
            return _recentFiles.GetLastDirectory();
        }

        public static string[] GetRecentFiles()
        {
            return _recentFiles.GetRecentFiles();
        }

        public static void OnChangedSelectionCADSoftware(AutoCadObject ob)
        {
            // Does nothing for a null object or when no handler is subscribed.
            if (ob == null || ChangedSelectionCADSoftware == null)
                return;

            ChangedSelectionCADSoftware(null, new EventSelectionChangedCADSoftwareArgs(ob));
        }

        public static void HandleException(Exception ex)
        {
            // A new telemetry configuration is built for each report and disposed afterwards, so
            // Flush has to send the buffered exception before disposal.
            using (var config = TelemetryConfiguration.CreateDefault())
            {
                config.InstrumentationKey = _instrumentationKey;
                // GetCallingAssembly returns the assembly of the method that called
                // HandleException.
                config.TelemetryInitializers.Add(new TelemetryInitializer(Assembly.GetCallingAssembly()));

                var telemetry = new TelemetryClient(config);
                var excepTelemetry = new Microsoft.ApplicationInsights.DataContracts.ExceptionTelemetry(ex);
                excepTelemetry.SeverityLevel = Microsoft.ApplicationInsights.DataContracts.SeverityLevel.Critical;
                telemetry.TrackException(excepTelemetry);
                telemetry.Flush();
            }
        }
    }
}
