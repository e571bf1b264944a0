using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class ConfigurationCopyTests
    {
        private static async Task<ConfigObject> Sockets(string name, string block = "SOCKET", bool withCatalogue = true, bool withChapter = true)
        {
            var article = withCatalogue ? await BllCompArticle.Save(new CompArticle { Code = "C1", Name = "Cable", Price = 1 }) : new CompArticle { Code = "C1" };
            var chapter = withChapter ? await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" }) : null;
            var sockets = new ConfigObject { Name = name, LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = block };
            sockets.ConfigObjectArticles.Add(new ConfigObjectArticle { CompArticle = article, ConfigFamily = chapter, Quantity = 2, Length = 1 });
            sockets.ConfigObjectArticles.Add(new ConfigObjectArticle { CompArticle = article, ConfigFamily = chapter, Quantity = 3, Length = 1 });
            return sockets;
        }

        [Fact]
        public async Task ArticleRowsAreSavedEditedAndRemoved()
        {
            await TestProject.OpenNewAsync();
            var saved = await BllConfigObject.Save(await Sockets("Sockets"));

            var loaded = await BllConfigObject.LoadFullObject(saved.ConfigObjectId);
            var rows = loaded.ConfigObjectArticles.OrderBy(t => t.Quantity).ToList();
            loaded.ConfigObjectArticles.Remove(rows[0]);
            rows[1].Quantity = 5;
            await BllConfigObject.Save(loaded);

            var row = (await BllConfigObject.LoadFullObject(saved.ConfigObjectId)).ConfigObjectArticles.Single();
            Assert.Equal(5, row.Quantity);
            Assert.Equal(5, row.Multiplier);
            Assert.Equal("Electricity", row.ConfigFamily.Name);
        }

        [Fact]
        public async Task ConfigurationsAreImportedFromAnotherProjectOrRefused()
        {
            var source = await TestProject.OpenNewAsync();
            var sockets = await BllConfigObject.Save(await Sockets("Sockets"));

            await TestProject.OpenNewAsync();
            await Sockets("Local");
            await BllConfigObject.ImportToLayer("WALLS", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) });
            var imported = BllConfigObject.GetAllConfigs().Single();
            Assert.Equal(("WALLS", "Sockets"), (imported.LayerName, imported.Name));
            Assert.Equal(2, (await BllConfigObject.LoadFullObject(imported.ConfigObjectId)).ConfigObjectArticles.Count(t => t.ConfigFamily.Name == "Electricity"));

            await Assert.ThrowsAsync<DuplicatedConfigurationException>(async () =>
                await BllConfigObject.ImportToLayer("WALLS", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
            var sameName = await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source);
            sameName.BlockName = "LAMP";
            var refused = await Assert.ThrowsAnyAsync<BaseBusinessException>(() => BllConfigObject.ImportToLayer("WALLS", new[] { sameName }));
            Assert.Equal("DuplicatedNameConfigurationException", refused.GetType().Name);

            await TestProject.OpenNewAsync();
            await Assert.ThrowsAsync<LayerCopyInvalidArticleCode>(async () =>
                await BllConfigObject.ImportToLayer("ELEC", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
            await Sockets("Catalogue only", withChapter: false);
            await Assert.ThrowsAsync<LayerCopyInvalidChapterNumber>(async () =>
                await BllConfigObject.ImportToLayer("ELEC", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
        }
    }
}
