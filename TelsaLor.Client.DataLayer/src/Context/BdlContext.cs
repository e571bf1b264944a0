/*
 * Entity Framework context for the client database. It exposes the tables, calls UpdateUpdateDate
 * on every changed BaseModelNotification entity before each save, and creates or migrates the
 * database. The public constructor reads its connection from a static field, which holds a named
 * connection string until ChangeSQLCEFile replaces it with a file-based one.
 * CreateUpdateDatabaseAsync and CreateTempContext both bring the schema up to date and then run
 * FixDatabaseData. FixDatabaseData records each one-time data fix as a row in Versions, so each
 * fix runs once per database.
 */
using TelsaLor.Client.DataLayer.Migrations;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Const;

using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using System.Threading.Tasks;

namespace TelsaLor.Client.DataLayer.Context
{
    public class BdlContext : DbContext
    {
        /// <summary>
        /// Only contexts built with the public constructor after ChangeSQLCEFile is called see the
        /// new value; contexts that already exist keep their connection.
        /// </summary>
        private static string CONNECTION_STRING = "name=TelsaLor";

        private ObjectStateManager ObjectStateManager => ((IObjectContextAdapter)this).ObjectContext.ObjectStateManager;

        #region Tables

        public virtual DbSet<ApplicationSetting> ApplicationSettings { get; set; }
        public virtual DbSet<CompArticle> CompArticles { get; set; }
        public virtual DbSet<CompArticleFamily> CompArticleFamilies { get; set; }
        public virtual DbSet<Budget> Budgets { get; set; }
        public virtual DbSet<BudgetFamily> BudgetFamilies { get; set; }
        public virtual DbSet<BudgetCompArticle> BudgetCompArticles { get; set; }
        public virtual DbSet<ConfigFamily> ConfigFamilies { get; set; }
        public virtual DbSet<ConfigObjectArticle> ConfigObjectArticles { get; set; }
        public virtual DbSet<ConfigVariable> ConfigVariables { get; set; }
        public virtual DbSet<ConfigObject> ConfigObjects { get; set; }
        public virtual DbSet<Version> Versions { get; set; }

        #endregion Tables

        public BdlContext()
            : base(CONNECTION_STRING)
        {
            // Entities are plain instances, with no change-tracking or lazy-loading proxies, so
            // edits are found only through DetectChanges.
            Configuration.ProxyCreationEnabled = false;
        }

        /// <summary>
        /// dbString from CreateTempContext arrives here as a file name and is wrapped into a "Data
        /// Source=" connection string.
        /// </summary>
        private BdlContext(string fileName)
            : base(GetConnectionStringForFile(fileName))
        {
            Configuration.ProxyCreationEnabled = false;
        }

        /// <summary>
        /// silent is passed unchanged to each UpdateUpdateDate call. Because this runs before base
        /// save, the stamped values are written in the same save.
        /// </summary>
        private void LogChangedTime(bool silent = false)
        {
            foreach (ObjectStateEntry objectStateEntry in GetAllChangedEntities<BaseModelNotification>())
            {
                (objectStateEntry.Entity as BaseModelNotification).UpdateUpdateDate(silent);
            }
        }

        /// <summary>
        /// Returns all added, modified or deleted entities of type T in the current data context
        /// </summary>
        protected IEnumerable<ObjectStateEntry> GetAllChangedEntities<T>()
        {
            // Without proxies, property edits on loaded entities are not yet in the state manager;
            // this snapshot comparison puts them there so Modified entries are complete.
            ChangeTracker.DetectChanges();
            // Unchanged and detached entries are excluded; the type test also matches subclasses
            // of T.
            return ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Deleted | EntityState.Modified).Where(m => m.Entity is T);
        }

        private static string GetConnectionStringForFile(string fileName)
        {
            // For example, "budget.sdf" becomes "Data Source=budget.sdf".
            return "Data Source=" + fileName;
        }

        private static void SetDBInitializer()
        {
            // The initializer is registered globally for BdlContext, so it also applies to
            // contexts created later in the process. It runs when a context is first initialized.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<BdlContext, Configuration>());
        }

        public override int SaveChanges()
        {
            LogChangedTime();
            return base.SaveChanges();
        }

        public override Task<int> SaveChangesAsync()
        {
            // Routes the standard async save through the overload below with silent false, so both
            // save paths stamp dates.
            return SaveChangesAsync(false);
        }

        public Task<int> SaveChangesAsync(bool silent)
        {
            LogChangedTime(silent);
            return base.SaveChangesAsync();
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Relationships get no cascade delete in the generated schema, so dependent rows must
            // be removed or reassigned before their principal is deleted.
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            modelBuilder.Conventions.Remove<ManyToManyCascadeDeleteConvention>();

            // The default decimal mapping is replaced: every decimal column gets precision 18 and
            // the scale given by MAX_DECIMAL_PLACES.
            modelBuilder.Conventions.Remove<DecimalPropertyConvention>();
            modelBuilder.Conventions.Add(new DecimalPropertyConvention(18, PropertyConstSizes.MAX_DECIMAL_PLACES));
        }

        public static void ChangeSQLCEFile(string filePath)
        {
            CONNECTION_STRING = GetConnectionStringForFile(filePath);
        }

        public static async Task CreateUpdateDatabaseAsync()
        {
            // Uses the connection currently held in CONNECTION_STRING.
            using (BdlContext ent = new BdlContext())
            {
                if (!ent.Database.Exists())
                {
                    // A new database is built directly from the current model. An existing one
                    // gets the migrations initializer instead, which applies pending automatic
                    // migrations when the model is first used.
                    ent.Database.Create();
                }
                else
                {
                    SetDBInitializer();
                }
                // This runs on both branches. On a new database every Versions check fails, so all
                // four fixes run, find no rows to change and each adds its Version row.
                await FixDatabaseData(ent);
            }
        }

        /// <summary>
        /// Fixes run in order, each guarded by its own DataVersion string. Each fix saves
        /// separately, so an interruption leaves the earlier fixes recorded. The Version row is
        /// saved in the same SaveChangesAsync call as its changes.
        /// </summary>
        private static async Task FixDatabaseData(BdlContext data)
        {
            {
                const string dataVersion = "1.0.0.1";
                if (!data.Versions.Any(t => t.DataVersion == dataVersion))
                {
                    const string INVALID_ATTRIBUTE_NAME = "Atributos";
                    const string INVALID_PROPERTY_NAME = "Propriedades";
                    // Column comparisons to string.Empty are translated to SQL, so NULL columns do
                    // not match. Only non-empty placeholder names or empty strings select a row.
                    List<ConfigObject> invalidConfigObjects = data.ConfigObjects
                        .Where(t => t.Advanced1Name == INVALID_PROPERTY_NAME ||
                                    t.Advanced1Name == string.Empty ||
                                    t.Attribute1Name == INVALID_ATTRIBUTE_NAME ||
                                    t.Attribute1Name == string.Empty ||
                                    t.Attribute2Name == INVALID_ATTRIBUTE_NAME ||
                                    t.Attribute2Name == string.Empty ||
                                    t.Shape == string.Empty ||
                                    t.LineType == string.Empty ||
                                    t.BlockName == string.Empty ||
                                    t.Color == string.Empty ||
                                    t.Contents == string.Empty ||
                                    t.Advanced1 == string.Empty ||
                                    t.Attribute1 == string.Empty ||
                                    t.Attribute2 == string.Empty).ToList();

                    foreach (ConfigObject invalidConfigObject in invalidConfigObjects)
                    {
                        // Only the three name columns are changed here. Rows selected only because
                        // Shape, Color or another value column is empty are left as they are, but
                        // are still marked Modified below.
                        if (invalidConfigObject.Advanced1Name == INVALID_PROPERTY_NAME ||
                            invalidConfigObject.Advanced1Name == string.Empty)
                        {
                            invalidConfigObject.Advanced1Name = null;
                        }
                        if (invalidConfigObject.Attribute1Name == INVALID_ATTRIBUTE_NAME ||
                            invalidConfigObject.Attribute1Name == string.Empty)
                        {
                            invalidConfigObject.Attribute1Name = null;
                        }
                        if (invalidConfigObject.Attribute2Name == INVALID_ATTRIBUTE_NAME ||
                            invalidConfigObject.Attribute2Name == string.Empty)
                        {
                            invalidConfigObject.Attribute2Name = null;
                        }
                    }

                    data.Versions.Add(new Version { DataVersion = dataVersion });

                    foreach (ConfigObject invalidConfigObject in invalidConfigObjects)
                    {
                        // Marking the whole entry Modified makes the save write every column of
                        // every selected row. These rows also become part of the changed entries
                        // that LogChangedTime inspects.
                        data.Entry(invalidConfigObject).State = EntityState.Modified;
                    }

                    // Goes through the overridden SaveChangesAsync, so LogChangedTime runs with
                    // silent false.
                    await data.SaveChangesAsync();
                }
            }

            {
                const string dataVersion = "1.0.0.2";
                if (!data.Versions.Any(t => t.DataVersion == dataVersion))
                {
                    List<ConfigFamily> configFamilies = data.ConfigFamilies.ToList();

                    foreach (ConfigFamily configFamily in configFamilies)
                    {
                        // Overwrites NumberDisplay on every row, whatever it held before.
                        configFamily.NumberDisplay = configFamily.Number;
                    }

                    data.Versions.Add(new Version { DataVersion = dataVersion });
                    await data.SaveChangesAsync();
                }
            }

            {
                const string dataVersion = "1.0.0.3";
                if (!data.Versions.Any(t => t.DataVersion == dataVersion))
                {
                    List<BudgetFamily> budgetFamilies = data.BudgetFamilies.ToList();

                    foreach (BudgetFamily budgetFamily in budgetFamilies)
                    {
                        budgetFamily.NumberDisplay = budgetFamily.Number;
                    }

                    data.Versions.Add(new Version { DataVersion = dataVersion });
                    await data.SaveChangesAsync();
                }
            }

            {
                const string dataVersion = "1.0.0.4";
                if (!data.Versions.Any(t => t.DataVersion == dataVersion))
                {
                    // No values change in this fix. Marking the rows Modified only forces them to
                    // be rewritten and passed through LogChangedTime on save.
                    List<ConfigObject> configObjects = data.ConfigObjects
                        .Where(t => t.BlockName == string.Empty).ToList();

                    foreach (ConfigObject configObject in configObjects)
                    {
                        data.Entry(configObject).State = EntityState.Modified;
                    }

                    data.Versions.Add(new Version { DataVersion = dataVersion });
                    await data.SaveChangesAsync();
                }
            }
        }

        public static async Task<BdlContext> CreateTempContext(string dbString)
        {
            // On success the caller owns the returned context and must dispose it.
            var db = new BdlContext(dbString);
            try
            {
                SetDBInitializer();
                // force true runs the migrations initializer now, even if this process has already
                // initialized a BdlContext.
                db.Database.Initialize(true);
                await FixDatabaseData(db);
            }
            catch
            {
                // On any failure the half-prepared context is disposed and the original exception
                // is rethrown, so no open context escapes.
                db.Dispose();
                throw;
            }
            return db;
        }

        public void IdentityInsert(string tableName, System.Action action)
        {
            // The setting lasts for the session: ON, the action and OFF share one open connection.
            bool opened = Database.Connection.State != System.Data.ConnectionState.Open;
            // opened is true only when this method opened the connection, so a connection the
            // caller already had open is left open afterwards.
            if (opened)
            {
                Database.Connection.Open();
            }
            // The setting affects only this session, so the action must use this context's
            // connection for explicit identity values to be accepted.
            Database.ExecuteSqlCommand("SET IDENTITY_INSERT " + QuoteIdentifier(tableName) + " ON");
            try
            {
                action.Invoke();
            }
            finally
            {
                // The finally block sets the option back to OFF even when the action throws. The
                // connection is closed only if it was opened above, and the exception then
                // propagates.
                Database.ExecuteSqlCommand("SET IDENTITY_INSERT " + QuoteIdentifier(tableName) + " OFF");
                if (opened)
                {
                    Database.Connection.Close();
                }
            }
        }

        private static string QuoteIdentifier(string name)
        {
            // Closing brackets are doubled inside the brackets: "Budget" gives "[Budget]", "a]b"
            // gives "[a]]b]", and null gives "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
    }
}
