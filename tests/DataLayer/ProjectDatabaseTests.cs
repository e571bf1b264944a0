using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.DataLayer
{
    public class ProjectDatabaseTests
    {
        [Fact]
        public async Task NewEntitiesAreSavedAndReadBack()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".telsalor");
            BdlContext.ChangeSQLCEFile(file);
            await BdlContext.CreateUpdateDatabaseAsync();
            using (var context = new BdlContext())
            {
                context.ConfigVariables.Add(new ConfigVariable { Name = "Height", Value = 2.5M });
                await context.SaveChangesAsync();
            }
            using (var context = new BdlContext())
            {
                Assert.Equal(2.5M, context.ConfigVariables.Single().Value);
            }
        }
    }
}
