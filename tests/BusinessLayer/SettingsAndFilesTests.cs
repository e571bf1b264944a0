/*
 * Tests settings kept in each project's database, a recent-files list that outlasts the object
 * that wrote it, and line type files. AppSettings holds the values statically, so LoadFromDatabase
 * is called after each open to read that project's values. Line type files are read, written back
 * unchanged, edited and reread, and bad names and descriptions are refused.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class SettingsAndFilesTests
    {
        [Fact]
        public async Task SettingsAreKeptPerProject()
        {
            var first = await TestProject.OpenNewAsync();
            await AppSettings.LoadFromDatabase();
            // A new project starts with 2 decimal places and IgnoreZAxis off.
            Assert.Equal(2, AppSettings.DecimalPlaces);
            AppSettings.DecimalPlaces = 4;
            AppSettings.IgnoreZAxis = true;
            AppSettings.Save();

            // A second new project must not see the first project's changes.
            await TestProject.OpenNewAsync();
            await AppSettings.LoadFromDatabase();
            Assert.Equal(2, AppSettings.DecimalPlaces);
            Assert.False(AppSettings.IgnoreZAxis);

            // Reopening the first project brings back its saved 4 and true.
            await TestProject.OpenAsync(first);
            await AppSettings.LoadFromDatabase();
            Assert.Equal(4, AppSettings.DecimalPlaces);
            Assert.True(AppSettings.IgnoreZAxis);
        }

        [Fact]
        public void RecentFilesAreKeptInOrderBetweenRuns()
        {
            var first = TestProject.NewPath("first");
            var second = TestProject.NewPath("second");
            var recents = new RecentFiles();
            recents.AddToRecents(first);
            recents.AddToRecents(second);
            // Adding first again moves it to the front without a second entry.
            recents.AddToRecents(first);

            // A new RecentFiles must read what the earlier object stored, as the next run would.
            var nextRun = new RecentFiles();
            Assert.Equal(new[] { first, second }, nextRun.GetRecentFiles().Take(2));
            Assert.Equal(1, nextRun.GetRecentFiles().Count(t => t == first));
            // The last directory is the folder of the file added last.
            Assert.Equal(Path.GetDirectoryName(first), nextRun.GetLastDirectory());
        }

        [Fact]
        public async Task LineTypesFileIsWrittenBackUnchangedAndEdited()
        {
            var path = Path.ChangeExtension(TestProject.NewPath("lines"), ".lin");
            // A comment line and a blank line check that text outside the line types survives a
            // save.
            var lines = new[] { ";; Line types", "*DASHED,Dashed __ __ __", "A,.5,-.25", "", "*DOT,Dot . . .", "A,0,-.25" };
            File.WriteAllLines(path, lines);

            var file = await BllLineManager.LoadLinFileAsync(path);
            Assert.Equal(new[] { "DASHED", "DOT" }, file.LineTypes.Select(t => t.Name));
            await BllLineManager.SaveFileAsync(file);
            // Saving without edits must write the file back line for line.
            Assert.Equal(lines, File.ReadAllLines(path));

            file.LineTypes.First().Description = "Long dashes";
            file.Add(new LineType("BORDER", "Border __ . __", ".5,-.25,0,-.25"));
            await BllLineManager.SaveFileAsync(file);
            var reread = await BllLineManager.LoadLinFileAsync(path);
            Assert.Equal("Long dashes", reread.LineTypes.First().Description);
            Assert.Equal(".5,-.25,0,-.25", reread.LineTypes.Single(t => t.Name == "BORDER").Pattern);

            // The path does not exist yet, so loading gives a new file with a single ExampleLine
            // type.
            var created = await BllLineManager.LoadNewLinFileAsync(Path.ChangeExtension(path, ".new.lin"));
            Assert.Equal("ExampleLine", created.LineTypes.Single().Name);
        }

        [Fact]
        public void BadLineNamesAndDescriptionsAreRefused()
        {
            // Each constructor call must throw the exception for its own fault. BORDER is the name
            // in the last call, so only the description "abc" is refused there.
            Assert.Throws<InvalidLineNameException>(() => new LineType("SHORT", "Description", "A,.5"));
            Assert.Throws<InvalidLineNameCharactersException>(() => new LineType("LINE@NAME", "Description", "A,.5"));
            Assert.Throws<InvalidLineNameCharactersException>(() => new LineType("LINE%NAME", "Description", "A,.5"));
            Assert.Throws<InvalidLineDescriptionException>(() => new LineType("BORDER", "abc", "A,.5"));
        }
    }
}
