/*
 * Migrations setup for BdlContext: automatic migrations are on, and schema changes that lose data
 * are allowed.
 */
using System.Data.Entity.Migrations;

using TelsaLor.Client.DataLayer.Context;

namespace TelsaLor.Client.DataLayer.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<BdlContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
        }
    }
}
