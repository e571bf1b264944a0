/*
 * Exercises CadService on the drawing.dxf copied beside the tests. The first test lists layers,
 * colours and block attributes, counts or measures the entities a ConfigObject selects, checks the
 * Z-axis setting and checks that a .dwg file is refused. The other tests turn a picked block
 * insert into a configuration, save it in a fresh project and match it again. The last one creates
 * a new project from another and checks which rows and links are copied. Load gives each test its
 * own service over the same file, and Measure waits for the async count.
 */
using System;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.CAD;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.CAD
{
    public class CadServiceTests
    {
        /// <summary>
        /// Resolved against the test binaries' folder, so the drawing must be copied there with the
        /// build.
        /// </summary>
        private static readonly string Drawing = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "drawing.dxf");

        private static CadService Load()
        {
            var service = new CadService();
            service.LoadFile(Drawing);
            return service;
        }

        private static double Measure(CadService service, ConfigObject config)
        {
            // Result blocks the calling thread on the task; the value is a number of entities or a
            // summed length, depending on the configuration's type, as the assertions below show.
            return (double)service.CADCountEntitiesWithConfigAsync(config).Result;
        }

        /// <summary>
        /// Selects SOCKET block references on layer ELEC unless blockName names another block, as
        /// the Lamps configuration does with LAMP.
        /// </summary>
        private static ConfigObject Sockets(string name, string blockName = "SOCKET")
            => new ConfigObject { Name = name, LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = blockName };

        [Fact]
        public async Task EntitiesAreCountedAndMeasuredPerConfiguration()
        {
            var service = Load();
            Assert.Equal(new[] { "0", "ELEC", "NOTES", "WALLS" }, (await service.CADGetAllLayersAsync()).Select(t => t.Name));
            // Colours are asked for per layer and entity type, and Item1 holds the colour code
            // that a ConfigObject's Color is matched against.
            Assert.Equal(new[] { "1", "3" }, (await service.CADGetAllColorsAsync("ELEC", CadObjectTypeEnum.Line)).Select(t => t.Item1));
            Assert.Equal(new[] { "CODE", "POWER" }, await service.CADGetAllAttributesAsync("ELEC"));
            Assert.False(service.IsZAxisValid);

            // Three SOCKET inserts; ELEC lines are measured by length, and the colour 1 lines (12)
            // and the CONTINUOUS ones (4) add up to the unfiltered 16.
            Assert.Equal(3, Measure(service, Sockets("All")));
            Assert.Equal(16, Measure(service, new ConfigObject { LayerName = "ELEC", Type = CadObjectTypeEnum.Line }), 6);
            Assert.Equal(12, Measure(service, new ConfigObject { LayerName = "ELEC", Type = CadObjectTypeEnum.Line, Color = "1" }), 6);
            Assert.Equal(4, Measure(service, new ConfigObject { LayerName = "ELEC", Type = CadObjectTypeEnum.Line, LineType = "CONTINUOUS" }), 6);
            // Arcs and polylines are measured by length too, compared to six decimals, as π, 2π
            // and 26 + 3π show.
            Assert.Equal(Math.PI, Measure(service, new ConfigObject { LayerName = "ELEC", Type = CadObjectTypeEnum.Arc }), 6);
            Assert.Equal(2 * Math.PI, Measure(service, new ConfigObject { LayerName = "WALLS", Type = CadObjectTypeEnum.Arc }), 6);
            Assert.Equal(26 + 3 * Math.PI, Measure(service, new ConfigObject { LayerName = "WALLS", Type = CadObjectTypeEnum.Polyline }), 6);
            // A text matches on its contents; the attribute filter narrows the three sockets to
            // the two whose POWER is 16A.
            Assert.Equal(1, Measure(service, new ConfigObject { LayerName = "0", Type = CadObjectTypeEnum.Text, Contents = "Room 1" }));
            var power = Sockets("16A");
            power.Attribute1Name = "POWER";
            power.Attribute1 = "16A";
            Assert.Equal(2, Measure(service, power));

            var notes = new ConfigObject { LayerName = "NOTES", Type = CadObjectTypeEnum.Line };
            try
            {
                // AppSettings is static and shared, so the finally block sets IgnoreZAxis back to
                // false for the tests that follow.
                AppSettings.IgnoreZAxis = false;
                Assert.True(service.ShowZAxisWarning);
                // With Z counted the NOTES lines measure 10.049876 against 10 when Z is ignored,
                // and the warning shows only while Z is counted.
                Assert.Equal(10.049876, Measure(service, notes), 6);
                AppSettings.IgnoreZAxis = true;
                Assert.False(service.ShowZAxisWarning);
                Assert.Equal(10, Measure(service, notes), 6);
            }
            finally
            {
                AppSettings.IgnoreZAxis = false;
            }
            // A file with the .dwg extension is refused with FileNotSupportedException, and the
            // failed load leaves the service with no layers rather than those of the drawing
            // loaded before.
            var dwg = Path.ChangeExtension(TestProject.NewPath(), ".dwg");
            File.WriteAllText(dwg, "AC1032");
            Assert.Throws<FileNotSupportedException>(() => service.LoadFile(dwg));
            Assert.Empty(await service.CADGetAllLayersAsync());
        }

        [Fact]
        public async Task ConfigurationFromPickedInsertIsSavedAndFoundAgain()
        {
            // A fresh project is opened first, so saving and looking up configurations run on an
            // empty project.
            await TestProject.OpenNewAsync();
            var service = Load();
            var inserts = service.CADGetEntitiesWithConfig(Sockets("All")).ToList();
            // Insert 0x17 gives a configuration of layer ELEC, colour 1, DASHED and block SOCKET,
            // and that configuration selects 2 of the 3 inserts.
            var picked = await service.CADSetConfigFromEntity(inserts.Single(t => t.Handle == 0x17));
            Assert.Equal(new[] { "ELEC", "1", "DASHED", "SOCKET" }, new[] { picked.LayerName, picked.Color, picked.LineType, picked.BlockName });
            Assert.Equal(CadObjectTypeEnum.BlockReference, picked.Type);
            Assert.Equal(2, await service.CADCountEntitiesWithConfigAsync(picked));

            picked.Name = "Red sockets";
            var saved = await BllConfigObject.Save(picked);
            // Insert 0x16 yields a configuration that GetObjectId matches to the saved one, while
            // the configuration from 0x18 matches no saved one and gives null.
            var again = await service.CADSetConfigFromEntity(inserts.Single(t => t.Handle == 0x16));
            Assert.Equal(saved.ConfigObjectId, BllConfigObject.GetObjectId(again));
            Assert.Null(BllConfigObject.GetObjectId(await service.CADSetConfigFromEntity(inserts.Single(t => t.Handle == 0x18))));
            Assert.True(await service.CADAnyEntitiesWithConfigAsync(await BllConfigObject.LoadFullObject(saved.ConfigObjectId)));
            // Configured entities are keyed by the configuration id as text, and the saved
            // configuration owns the same 2 inserts.
            Assert.Equal(2, service.CADGetConfiguredEntities()[saved.ConfigObjectId.ToString()].Count);
        }

        [Fact]
        public async Task NewProjectCopiesAnotherWithLinksAndWithoutConfigurationsThatMatchNothing()
        {
            var source = await TestProject.OpenNewAsync();
            // Removed rows first, so that the source's keys are not the ones a new project gives.
            await BllCompArticleFamily.RemoveCompArticleFamily(BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Removed" }));
            await BllConfigObject.Remove(await BllConfigObject.Save(Sockets("Removed")));
            // The subfamily links to Electrical as its parent; S16 uses both the family and the
            // subfamily, while L1 uses only the family.
            var family = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Electrical" });
            var subFamily = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Sockets", ParentCompArticleFamily = family });
            var socket = await BllCompArticle.Save(new CompArticle { Code = "S16", Name = "Socket 16A", Price = 4, CompArticleFamily = family, CompArticleSubFamily = subFamily });
            var lamp = await BllCompArticle.Save(new CompArticle { Code = "L1", Name = "Lamp", Price = 9, CompArticleFamily = family });
            var chapter = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" });
            var height = await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 0.3m });
            // Sockets selects inserts that exist in the drawing, while Lamps selects LAMP blocks;
            // the copy below keeps only Sockets.
            var sockets = Sockets("Sockets");
            sockets.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = socket, ConfigVariable = height, Quantity = 2 });
            await BllConfigObject.Save(sockets);
            var lamps = Sockets("Lamps", "LAMP");
            lamps.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = lamp, ConfigVariable = height });
            await BllConfigObject.Save(lamps);

            // The new project is created from a copy of the drawing, so its working file becomes
            // the drawing's path with the .telsalor extension.
            var drawing = Path.ChangeExtension(TestProject.NewPath(), ".dxf");
            File.Copy(Drawing, drawing);
            TestProject.InitializeService();
            var all = ConfigurationCopyEnum.ArticlesFamilies | ConfigurationCopyEnum.ConfigFam | ConfigurationCopyEnum.Variables | ConfigurationCopyEnum.Configuration;
            await ServiceBusiness.CreateFile(drawing, source, all, true);

            Assert.Equal(Path.ChangeExtension(drawing, ".telsalor"), Path.Combine(ServiceBusiness.WorkingFile.Directory, ServiceBusiness.WorkingFile.Name));
            using (var context = new BdlContext())
            {
                // S16's family arrives under a new key with the same name, and its subfamily still
                // points at Electrical as its parent.
                var article = await context.CompArticles.Include(t => t.CompArticleFamily).Include(t => t.CompArticleSubFamily.ParentCompArticleFamily).SingleAsync(t => t.Code == "S16");
                Assert.Equal("Electrical", article.CompArticleFamily.Name);
                Assert.NotEqual(family.CompArticleFamilyId, article.CompArticleFamilyId);
                Assert.Equal("Sockets", article.CompArticleSubFamily.Name);
                Assert.Equal("Electrical", article.CompArticleSubFamily.ParentCompArticleFamily.Name);
                // L1 is copied even though its Lamps configuration is not, and Height keeps its
                // value of 0.3.
                Assert.Equal("Electrical", (await context.CompArticles.Include(t => t.CompArticleFamily).SingleAsync(t => t.Code == "L1")).CompArticleFamily.Name);
                Assert.Equal(0.3m, (await context.ConfigVariables.SingleAsync(t => t.Name == "Height")).Value);
                // Only Sockets and its single article row are copied.
                Assert.Equal(new[] { "Sockets" }, await context.ConfigObjects.Select(t => t.Name).ToListAsync());
                Assert.Equal(1, await context.ConfigObjectArticles.CountAsync());
            }
            // The copied configuration gets its own id, and its row points at the copied S16,
            // Electricity and Height with Quantity 2.
            var copied = await BllConfigObject.LoadFullObject(BllConfigObject.GetAllConfigs().Single().ConfigObjectId);
            Assert.NotEqual(sockets.ConfigObjectId, copied.ConfigObjectId);
            var row = copied.ConfigObjectArticles.Single();
            Assert.Equal(new[] { "S16", "Electricity", "Height" }, new[] { row.CompArticle.Code, row.ConfigFamily.Name, row.ConfigVariable.Name });
            Assert.Equal(2, row.Quantity);
        }
    }
}
