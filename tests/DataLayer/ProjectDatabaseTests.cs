/*
 * Checks the per-project database behind BdlContext. Each new project starts apart from the
 * others, entities and their links are saved and read back, and data stored in an older shape is
 * corrected when a project is opened. TestProject opens or creates the project, and a BdlContext
 * created afterwards works on whichever project is open at that moment.
 */
using System.Data;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Helpers;
using Xunit;

namespace TelsaLor.Tests.DataLayer
{
    public class ProjectDatabaseTests
    {
        [Fact]
        public async Task ProjectIsCreatedFilledReopenedAndKeptApartFromAnother()
        {
            var first = await TestProject.OpenNewAsync();
            Assert.True(File.Exists(first));
            using (var context = new BdlContext())
            {
                // Height is saved as a non-manual variable, the kind the queries below filter on.
                context.ConfigVariables.Add(new ConfigVariable { Name = "Height", Value = 2.5M });
                await context.SaveChangesAsync();
            }

            var second = await TestProject.OpenNewAsync();
            using (var context = new BdlContext())
            {
                // The second project does not see the first project's variable.
                Assert.False(await context.ConfigVariables.AnyAsync(t => !t.ManualVariable));
            }

            // Reopening the first file brings its variable back.
            await TestProject.OpenAsync(first);
            using (var context = new BdlContext())
            {
                Assert.Equal(2.5M, context.ConfigVariables.Single(t => !t.ManualVariable).Value);
            }

            // Once its file is deleted, opening the same path gives an empty project rather than
            // the old data.
            File.Delete(first);
            await TestProject.OpenAsync(first);
            using (var context = new BdlContext())
            {
                Assert.False(await context.ConfigVariables.AnyAsync(t => !t.ManualVariable));
            }
        }

        [Fact]
        public async Task NewEntitiesAreSavedAndReadBack()
        {
            await TestProject.OpenNewAsync();
            var chapter = new ConfigFamily { NumberDisplay = "1.2", Name = "Lighting", Description = "Lights" };
            var variable = new ConfigVariable { Name = "Height", Value = 3M };
            var article = new CompArticle { Code = "A1", Name = "Cable", UnityType = "m", Price = 1.5M };
            var configObject = new ConfigObject { Name = "Lamps", LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = "LAMP" };
            // Two rows share the chapter and the article: one is multiplied by a variable, the
            // other by a length.
            configObject.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = article, ConfigVariable = variable, Quantity = 2 });
            configObject.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = article, Quantity = 1, Length = 4 });
            using (var context = new BdlContext())
            {
                context.ConfigObjects.Add(configObject);
                context.ApplicationSettings.Add(new ApplicationSetting { DecimalPlaces = 3, IgnoreZAxis = true, Language = LanguageEnum.ENGB });
                await context.SaveChangesAsync();
            }

            using (var context = new BdlContext())
            {
                var read = await context.ConfigObjects.Include("ConfigObjectArticles.ConfigVariable").Include("ConfigObjectArticles.ConfigFamily")
                    .Include("ConfigObjectArticles.CompArticle").SingleAsync();
                Assert.Equal(CadObjectTypeEnum.BlockReference, read.Type);
                // Loaded collections are RemovableBindingList, which keeps removed rows so that
                // the parent's GetRemovedChilds can return them.
                var rows = Assert.IsType<RemovableBindingList<ConfigObjectArticle>>(read.ConfigObjectArticles);
                var withVariable = rows.Single(t => t.ConfigVariableName == "Height");
                // Multiplier is Quantity × the variable's value, 2 × 3 = 6, or, without a
                // variable, Quantity × Length, 1 × 4 = 4.
                Assert.Equal(6M, withVariable.Multiplier);
                Assert.Equal(4M, rows.Single(t => t.ConfigVariable == null).Multiplier);
                Assert.Equal("1.2", withVariable.ConfigFamily.NumberDisplay);
                Assert.Equal("A1", withVariable.CompArticle.Code);
                rows.Remove(withVariable);
                Assert.Same(withVariable, read.GetRemovedChilds().Single());

                var setting = await context.ApplicationSettings.SingleAsync();
                Assert.Equal(3, setting.DecimalPlaces);
                Assert.True(setting.IgnoreZAxis);
                Assert.Equal(LanguageEnum.ENGB, setting.Language);
            }

            // Edited in place, it gets its update date; explicit keys go in on one open connection.
            using (var context = new BdlContext())
            {
                var read = await context.ConfigFamilies.SingleAsync();
                var updated = read.UpdateDate;
                read.Name = "Sockets";
                await context.SaveChangesAsync();
                Assert.NotEqual(updated, read.UpdateDate);
                context.IdentityInsert("ConfigFamilies", () => Assert.Equal(ConnectionState.Open, context.Database.Connection.State));
            }
        }

        [Fact]
        public async Task OlderDataIsFixedWhenTheProjectOpens()
        {
            var file = await TestProject.OpenNewAsync();
            using (var context = new BdlContext())
            {
                // Opening the project clears Advanced1Name, Attribute1Name and the empty
                // Attribute2Name to null, while BlockName B is kept.
                context.ConfigObjects.Add(new ConfigObject { Name = "Old", LayerName = "0", Advanced1Name = "Propriedades", Attribute1Name = "Atributos", Attribute2Name = "", BlockName = "B" });
                // Only Number is set here; opening the project fills NumberDisplay from it.
                context.ConfigFamilies.Add(new ConfigFamily { Number = "3.1", Name = "Old chapter" });
                context.Versions.RemoveRange(context.Versions);
                await context.SaveChangesAsync();
            }

            await TestProject.OpenAsync(file);

            using (var context = new BdlContext())
            {
                var configObject = await context.ConfigObjects.SingleAsync();
                Assert.Null(configObject.Advanced1Name);
                Assert.Null(configObject.Attribute1Name);
                Assert.Null(configObject.Attribute2Name);
                Assert.Equal("B", configObject.BlockName);
                Assert.Equal("3.1", (await context.ConfigFamilies.SingleAsync()).NumberDisplay);
                Assert.Equal(new[] { "1.0.0.1", "1.0.0.2", "1.0.0.3", "1.0.0.4" }, context.Versions.Select(t => t.DataVersion).OrderBy(t => t).ToArray());
            }
        }
    }
}
