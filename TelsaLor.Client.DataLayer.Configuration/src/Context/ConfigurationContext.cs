/*
 * The configuration database of the program, shared by every project: the users that signed in
 * and the place and size of each window per user. Its connection is "TelsaLorConfiguration" in
 * the program's config.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Threading.Tasks;
using TelsaLor.Client.DataLayer.Configuration.Model;

namespace TelsaLor.Client.DataLayer.Configuration.Context
{
    public class ConfigurationContext : DbContext
    {
        private const string CONNECTION_STRING = "name=TelsaLorConfiguration";

        public virtual DbSet<User> User { get; set; }
        public virtual DbSet<WindowPosition> WindowPosition { get; set; }

        public ConfigurationContext()
            : base(CONNECTION_STRING)
        {
            Configuration.ProxyCreationEnabled = false;
        }

        /// <summary>
        /// Creates the database, or brings an existing one up to the model, off the calling thread.
        /// </summary>
        public static Task CreateUpdateDatabaseAsync()
        {
            return Task.Run(() =>
            {
                Database.SetInitializer(new MigrateDatabaseToLatestVersion<ConfigurationContext, MigrationsConfiguration>(true));
                using (var context = new ConfigurationContext())
                {
                    context.Database.Initialize(false);
                }
            });
        }

        private sealed class MigrationsConfiguration : DbMigrationsConfiguration<ConfigurationContext>
        {
            public MigrationsConfiguration()
            {
                AutomaticMigrationsEnabled = true;
                AutomaticMigrationDataLossAllowed = true;
            }
        }
    }
}
