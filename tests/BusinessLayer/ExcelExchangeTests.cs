/*
 * Tests the Excel export and import of chapters, variables and catalogue articles. One test makes
 * a round trip through three .xlsx files into an empty project; the other runs one import for each
 * kind of error the importer reports. WriteSheet writes test sheets directly from header names and
 * Row objects, so a sheet can hold columns or values that an export would never produce. Each
 * import or export returns a pair: Item1 is the error list and Item2 the number of rows read or
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using OpenXMLExcel.SLExcelUtility;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class ExcelExchangeTests
    {
        /// <summary>
        /// Feeds the writer a fixed array of cells. The first cell serves as the primary key, or
        /// null when that cell is null.
        /// </summary>
        private class Row : IImportExportExcelHelper
        {
            private readonly object[] _cells;
            public Row(params object[] cells) { _cells = cells; }
            public object[] ExportToExcellRow() => _cells;
            public string GetPrimaryKey() => _cells[0]?.ToString();
        }

        /// <summary>
        /// Writes the headers and rows into one sheet named Sheet at a fresh .xlsx path and returns
        /// that path.
        /// </summary>
        private static string WriteSheet(string[] headers, params Row[] rows)
        {
            var data = new SLExcelData(headers.Select(t => new ImportExportProperty { PropertyName = t }), true) { SheetName = "Sheet" };
            data.DataRows.AddRange(rows);
            var path = Path.ChangeExtension(TestProject.NewPath("sheet"), ".xlsx");
            SLExcelWriter.GenerateExcel(data, path);
            // Writing must report no errors, so any failure later comes from the import, not from
            // building the sheet.
            Assert.Empty(data.FilterErrors());
            return path;
        }

        [Fact]
        public async Task ChaptersVariablesAndArticlesAreExportedAndImportedBack()
        {
            await TestProject.OpenNewAsync();
            await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Lighting", Description = "Lights & lamps" });
            await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1.2", Name = "Sockets" });
            await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2.75M });
            // SaveCompArticleFamily is called without await and returns the saved family, which
            // the sub-family below uses as its parent.
            var family = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Cables" });
            var subFamily = BllCompArticleFamily.SaveCompArticleFamily(new CompArticleFamily { Name = "Copper", ParentCompArticleFamily = family });
            // C1 sits in a family and a sub-family while L1 has neither. The import must rebuild
            // both links for C1 and leave L1's family empty.
            await BllCompArticle.Save(new CompArticle { Code = "C1", Name = "Cable 3G2.5", UnityType = "m", Price = 1.25M, CompArticleFamily = family, CompArticleSubFamily = subFamily });
            await BllCompArticle.Save(new CompArticle { Code = "L1", Name = "Lamp", UnityType = "un", Price = 12M });

            var chapters = Path.ChangeExtension(TestProject.NewPath("chapters"), ".xlsx");
            var variables = Path.ChangeExtension(TestProject.NewPath("variables"), ".xlsx");
            var articles = Path.ChangeExtension(TestProject.NewPath("articles"), ".xlsx");
            // Item2 counts the rows written: two chapters, one variable and two articles.
            Assert.Equal(2, (await BllConfigFamily.ExportExcel(chapters)).Item2);
            Assert.Equal(1, (await BllConfigVariable.ExportExcel(variables)).Item2);
            Assert.Equal(2, (await BllCompArticle.ExportExcel(articles)).Item2);

            // A new empty project, so everything read below can only come from the three files.
            await TestProject.OpenNewAsync();
            var imported = new[] { await BllConfigFamily.ImportExcel(chapters), await BllConfigVariable.ImportExcel(variables), await BllCompArticle.ImportExcel(articles) };
            // All three imports must come back with empty error lists.
            Assert.All(imported, t => Assert.Empty(t.Item1));

            var readChapters = await BllConfigFamily.GetConfigFamilies();
            // A chapter's ToString joins its number and name with a dash, as in "1 - Lighting".
            Assert.Equal(new[] { "1 - Lighting", "1.2 - Sockets" }, readChapters.Select(t => t.ToString()).OrderBy(t => t));
            Assert.Equal("Lights & lamps", readChapters.Single(t => t.NumberDisplay == "1").Description);
            Assert.Equal(2.75M, (await BllConfigVariable.LoadByCode("Height")).Value);
            var cable = await BllCompArticle.LoadByCode("C1");
            Assert.Equal(1.25M, cable.Price);
            Assert.Equal("Cables", cable.CompArticleFamily.Name);
            Assert.Equal("Copper", cable.CompArticleSubFamily.Name);
            // The rebuilt sub-family must hang under the rebuilt family, so its parent id equals
            // the article's family id.
            Assert.Equal(cable.CompArticleFamilyId, (await BllCompArticleFamily.GetCompArticleSubFamily(cable.CompArticleFamilyId.Value)).Single().ParentCompArticleFamilyId);
            Assert.Null((await BllCompArticle.LoadByCode("L1")).CompArticleFamily);
        }

        [Fact]
        public async Task EachImportErrorIsReportedWithItsRowAndColumn()
        {
            await TestProject.OpenNewAsync();
            var chapterHeaders = new[] { "Number", "Name", "Description" };
            // Each case pairs the expected error type with a file and the import to run on it.
            // When no import is given, the chapter import is used.
            var cases = new List<Tuple<ExcelImportExportErrorTypeEnum, string, Func<string, Task<Tuple<List<SLExcelError>, int>>>>>();
            void Add(ExcelImportExportErrorTypeEnum kind, string file, Func<string, Task<Tuple<List<SLExcelError>, int>>> import = null)
                => cases.Add(Tuple.Create(kind, file, import ?? BllConfigFamily.ImportExcel));

            // The Name column is left out.
            Add(ExcelImportExportErrorTypeEnum.RequiredColumn, WriteSheet(new[] { "Number", "Description" }, new Row("1", "x")));
            Add(ExcelImportExportErrorTypeEnum.UnknownColumnName, WriteSheet(new[] { "Number", "Name", "Colour" }, new Row("1", "A", "red")));
            // An empty header sits between two named columns.
            Add(ExcelImportExportErrorTypeEnum.ExpectedColumnName, WriteSheet(new[] { "Number", "", "Name" }, new Row("1", "x", "A")));
            // The first row is complete, and the second lacks the required Name. This file is
            // reused below as cases[3] to check a partial import.
            Add(ExcelImportExportErrorTypeEnum.RequiredCellValue, WriteSheet(chapterHeaders, new Row("1", "A", ""), new Row("2", "", "")));
            // A 201-character name is too long for the chapter import.
            Add(ExcelImportExportErrorTypeEnum.TextLengthExceeded, WriteSheet(chapterHeaders, new Row("1", new string('a', 201), "")));
            // Two rows share the number in the key column.
            Add(ExcelImportExportErrorTypeEnum.RepeatedKey, WriteSheet(chapterHeaders, new Row("1", "A", ""), new Row("1", "B", "")));
            // The sheet has headers but no data rows.
            Add(ExcelImportExportErrorTypeEnum.EmptyFile, WriteSheet(chapterHeaders));
            // A variable's Value is numeric, so the text "tall" gives a data type error; this case
            // uses the variable import.
            Add(ExcelImportExportErrorTypeEnum.DataType, WriteSheet(new[] { "Name", "Value" }, new Row("Height", "tall")), BllConfigVariable.ImportExcel);
            // A plain text file with an .xlsx name cannot be opened as a spreadsheet.
            var text = TestProject.NewPath("text") + ".xlsx";
            File.WriteAllText(text, "not a spreadsheet");
            Add(ExcelImportExportErrorTypeEnum.OpenFile, text);
            // This starts as a valid file whose first worksheet part is swapped for cut-off XML.
            // The package still opens, and reading the sheet then fails.
            var broken = WriteSheet(chapterHeaders, new Row("1", "A", ""));
            using (var zip = ZipFile.Open(broken, ZipArchiveMode.Update))
            {
                // A zip entry cannot be rewritten in place here, so it is deleted and a new entry
                // is created under the same name.
                var sheet = zip.Entries.First(t => t.FullName.StartsWith("xl/worksheets/"));
                var name = sheet.FullName;
                sheet.Delete();
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open())) { writer.Write("<worksheet><sheetData><row"); }
            }
            Add(ExcelImportExportErrorTypeEnum.ReadFile, broken);

            foreach (var item in cases)
            {
                // Each case must report its own error type among any others. The failure message
                // lists what was reported instead.
                var errors = (await item.Item3(item.Item2)).Item1;
                Assert.True(errors.Any(t => t.ErrorType == item.Item1), $"{item.Item1} not reported: {string.Join(", ", errors.Select(t => t.ErrorType))}");
            }

            // Importing the RequiredCellValue file again saves the good row, so the count is 1.
            // The single error points to row 3, column Name: the header is row 1, the first data
            // row is 2 and the faulty row is 3.
            var partly = await BllConfigFamily.ImportExcel(cases[3].Item2);
            Assert.Equal(1, partly.Item2);
            Assert.Equal(3, partly.Item1.Single().Row);
            Assert.Equal("Name", partly.Item1.Single().Column);

            // A row that the database refuses undoes the rows saved before it.
            var tooLarge = WriteSheet(new[] { "Name", "Value" }, new Row("Height", 2M), new Row("Width", 123456789012M));
            // The second value is expected to make the save throw instead of returning an error
            // list.
            await Assert.ThrowsAnyAsync<Exception>(() => BllConfigVariable.ImportExcel(tooLarge));
            Assert.Null(await BllConfigVariable.LoadByCode("Height"));

            // The target folder is a new random name under the temp path that is never created.
            // Writing fails, and the export reports one WriteFile error instead of throwing.
            var export = await BllConfigVariable.ExportExcel(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "out.xlsx"));
            Assert.Equal(ExcelImportExportErrorTypeEnum.WriteFile, export.Item1.Single().ErrorType);
        }
    }
}
