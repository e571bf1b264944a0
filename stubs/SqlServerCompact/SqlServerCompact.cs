/*
 * Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe and its EF6 provider), which runs
 * on Windows only. The program's connection strings stay as they are ("Data Source=<file>"): the
 * project file is a real file that names its database, and that database lives on the MariaDB
 * server of this machine, reached through EF6's MySQL provider. Address, port and user of the
 * server come from the connection string "SqlServerCompact" of the program's config.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Reflection;
using MySql.Data.Entity;
using MySql.Data.MySqlClient;

namespace SqlServerCompact
{
    /// <summary>
    /// EF6 configuration of the program (named by the entityFramework section of its config).
    /// </summary>
    public class SqlCeConfiguration : MySqlEFConfiguration
    {
        public SqlCeConfiguration()
        {
            // MariaDB names utf8 "utf8mb3", a name MySql.Data 6.9.5 does not know.
            var map = (IDictionary)typeof(MySqlConnection).Assembly.GetType("MySql.Data.MySqlClient.CharSetMap")
                .GetField("mapping", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (!map.Contains("utf8mb3"))
            {
                map["utf8mb3"] = map["utf8"];
            }
            SetDefaultConnectionFactory(new SqlCeConnectionFactory());
            // MariaDB reports 5.5.5; "5.7" keeps the fractions of a second in datetime columns.
            SetManifestTokenResolver(new ManifestTokenResolver());
            AddInterceptor(new IdentityInsertInterceptor());
            AddInterceptor(new StrictModeInterceptor());
        }

        private class ManifestTokenResolver : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection)
            {
                return "5.7";
            }
        }
    }

    public class SqlCeConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            var file = (string)new DbConnectionStringBuilder { ConnectionString = nameOrConnectionString }["Data Source"];
            var builder = new MySqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SqlServerCompact"].ConnectionString)
            {
                Database = GetDatabaseName(file)
            };
            return new MySqlConnection(builder.ConnectionString);
        }

        /// <summary>
        /// The name of the database that the file names; a missing or empty file is given a new
        /// one, so a project file made anew starts with an empty database.
        /// </summary>
        public static string GetDatabaseName(string file)
        {
            var name = File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
            if (name.Length == 0)
            {
                name = "telsalor_" + Guid.NewGuid().ToString("N");
                File.WriteAllText(file, name);
            }
            return name;
        }
    }

    /// <summary>
    /// SQL Server Compact lets explicit keys into an identity column while IDENTITY_INSERT is on;
    /// MySQL always does, so the statement has nothing left to do there.
    /// </summary>
    internal class IdentityInsertInterceptor : DbCommandInterceptor
    {
        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            if (command.CommandText.StartsWith("SET IDENTITY_INSERT", StringComparison.OrdinalIgnoreCase))
            {
                command.CommandText = "DO 0";
            }
        }
    }

    /// <summary>
    /// The MySQL provider puts the session in mode ANSI before an insert with a generated key, and
    /// a pooled session keeps it: a value out of its column's range would then be cut to fit,
    /// where SQL Server Compact refuses it. The session stays strict, as the server sets it.
    /// </summary>
    internal class StrictModeInterceptor : DbCommandInterceptor
    {
        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            command.CommandText = command.CommandText.Replace("SET SESSION sql_mode='ANSI';", "SET SESSION sql_mode='ANSI,STRICT_TRANS_TABLES';");
        }
    }
}
