/*
 * Tests the checks run before saving a configuration and before removing a catalogue family,
 * chapter, variable or article. Configurations built by Lamps share layer, block, colour and line
 * type, so two of them differ only in name and in the optional advanced property. Each removal
 * check returns what still uses an item, and an empty result lets it go.
 */
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class RemoveAndSaveChecksTests
    {
        private static ConfigObject Lamps(string name, string property = null)
            => new ConfigObject { Name = name, LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = "LAMP", Color = "1", LineType = "CONTINUOUS", Advanced1Name = property };

        [Fact]
        public async Task SaveRefusesDuplicateAndInconsistentConfigurations()
        {
            await TestProject.OpenNewAsync();
            var saved = await BllConfigObject.Save(Lamps("Lamps"));
            Assert.NotEqual(0, saved.ConfigObjectId);
            // The saved configuration is found from an unsaved one with another name, because all
            // its other properties match.
            Assert.Equal(saved.ConfigObjectId, BllConfigObject.GetObjectId(Lamps("Other")));

            // Equal properties under a new name are still refused as a duplicate.
            await Assert.ThrowsAsync<DuplicatedConfigurationException>(() => BllConfigObject.Save(Lamps("Same lamps")));
            // Adding Height as the advanced property to an otherwise equal configuration is
            // refused as inconsistent. The check goes by type name through the base exception.
            var inconsistent = await Assert.ThrowsAnyAsync<BaseBusinessException>(() => BllConfigObject.Save(Lamps("Lamps by height", "Height")));
            Assert.Equal("InvalidConfigurationException", inconsistent.GetType().Name);

            // Renaming the saved configuration itself must not count as a duplicate of itself.
            saved.Name = "Ceiling lamps";
            await BllConfigObject.Save(saved);
            Assert.Equal("Ceiling lamps", (await BllConfigObject.LoadFullObject(saved.ConfigObjectId)).Name);
        }

        [Fact]
        public async Task ThingsInUseAreNotRemoved()
        {
            await TestProject.OpenNewAsync();
            var family = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Cables" });
            var subFamily = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Copper", ParentCompArticleFamily = family });
            var emptyFamily = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Unused" });
            var chapter = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Lighting" });
            var freeChapter = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "2", Name = "Free" });
            var variable = await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2 });
            var article = await BllCompArticle.Save(new CompArticle { Code = "C1", Name = "Cable", CompArticleSubFamily = subFamily });
            // A family with a sub-family and a sub-family with an article are both in use; only
            // the empty family may be removed.
            Assert.NotEmpty(await BllCompArticleFamily.CanRemoveCompArticleFamily(family));
            Assert.NotEmpty(await BllCompArticleFamily.CanRemoveCompArticleFamily(subFamily));
            Assert.Empty(await BllCompArticleFamily.CanRemoveCompArticleFamily(emptyFamily));

            var lamps = Lamps("Lamps");
            lamps.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = article, ConfigVariable = variable, Quantity = 1 });
            await BllConfigObject.Save(lamps);

            // Each use is listed as the layer and the configuration name joined by a dash.
            Assert.Contains("ELEC - Lamps", await BllConfigFamily.CanRemoveConfigFamily(chapter.Number));
            // ValidateConfigFamily also reports a chapter that a configuration row uses, and
            // nothing for an unused one.
            Assert.NotEmpty(await BllConfigFamily.ValidateConfigFamily(chapter));
            Assert.Empty(await BllConfigFamily.ValidateConfigFamily(freeChapter));
            Assert.Contains("ELEC - Lamps", await BllConfigVariable.CanRemove("Height"));
            Assert.Contains("ELEC - Lamps", await BllCompArticle.CanRemove("C1"));
            // An unknown code has no uses, so the check returns an empty result rather than
            // failing.
            Assert.Empty(await BllCompArticle.CanRemove("none"));
        }
    }
}
