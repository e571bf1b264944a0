/*
 * Reads and writes articles in the database and exchanges them with Excel files. Every method
 * opens its own BdlContext and disposes it before returning, so returned articles are detached and
 * later saves attach them again by Code. The import reads the sheet with CompArticleGenerator as
 * the row factory and importExportProperties as the column list. It then resolves the family names
 * into families and writes every article inside one transaction. The export writes all articles,
 * sorted by code, with the same column list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using OpenXMLExcel.SLExcelUtility;
using TelsaLor.Client.BusinessLayer.Properties;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Business
{
    public static class BllCompArticle
    {
        /// <summary>
        /// Family and subfamily are included because the context is disposed before the caller uses
        /// the navigation properties.
        /// </summary>
        public static async Task<List<CompArticle>> GetAllCompArticle()
        {
            using (var context = new BdlContext())
            {
                return await context.CompArticles.Include(t => t.CompArticleFamily).Include(t => t.CompArticleSubFamily).ToListAsync();
            }
        }

        /// <summary>
        /// Returns null when no article has the code.
        /// </summary>
        public static async Task<CompArticle> LoadByCode(string key)
        {
            using (var context = new BdlContext())
            {
                return await context.CompArticles.Include(t => t.CompArticleFamily).Include(t => t.CompArticleSubFamily)
                    .FirstOrDefaultAsync(t => t.Code == key);
            }
        }

        /// <summary>
        /// Makes no database call; the completed task only matches the awaited signatures of the
        /// other methods.
        /// </summary>
        public static Task<CompArticle> GetNew()
        {
            return Task.FromResult(new CompArticle { IsNew = true });
        }

        public static CompArticle GetNewFromKey(string key)
        {
            return new CompArticle { IsNew = true, Code = key };
        }

        /// <summary>
        /// Chooses insert or update by whether a row with this Code already exists, not by IsNew,
        /// which is only passed to PrepareForSave; an article marked new whose Code is already
        /// stored therefore updates that row.
        /// </summary>
        public static async Task<CompArticle> Save(CompArticle compArticle)
        {
            using (var context = new BdlContext())
            {
                compArticle.PrepareForSave(compArticle.IsNew);
                if (await context.CompArticles.AnyAsync(t => t.Code == compArticle.Code))
                {
                    context.CompArticles.Attach(compArticle);
                    context.Entry(compArticle).State = EntityState.Modified;
                }
                else
                {
                    context.CompArticles.Add(compArticle);
                }
                await context.SaveChangesAsync();
                // After the save IsNew is cleared, so calling Save again on the same object takes
                // the update path.
                compArticle.RestoreAfterSave();
                compArticle.IsNew = false;
                return compArticle;
            }
        }

        public static async Task<CompArticle> SaveAsNew(CompArticle compArticle)
        {
            using (var context = new BdlContext())
            {
                // Unlike Save, this always adds: the article is prepared as new and SetAsNew runs
                // before Add, with no check for an existing Code.
                compArticle.PrepareForSave(true);
                compArticle.SetAsNew();
                context.CompArticles.Add(compArticle);
                await context.SaveChangesAsync();
                compArticle.RestoreAfterSave();
                compArticle.IsNew = false;
                return compArticle;
            }
        }

        /// <summary>
        /// The configurations and budgets that use the article, one a line; empty when none does.
        /// </summary>
        public static Task<string> CanRemove(string code)
        {
            // Both queries run synchronously and the result is wrapped in a completed task.
            // Configurations appear as "layer - name" and budgets by name. Distinct collapses
            // duplicates, such as a configuration that lists the article on two rows.
            using (var context = new BdlContext())
            {
                var configurations = context.ConfigObjectArticles.Where(t => t.CompArticleCode == code)
                    .Select(t => t.ConfigObject.LayerName + " - " + t.ConfigObject.Name);
                var budgets = context.BudgetCompArticles.Where(t => t.CompArticleCode == code).Select(t => t.Budget.Name);
                return Task.FromResult(string.Join(Environment.NewLine, configurations.Concat(budgets).Distinct().ToList()));
            }
        }

        public static async Task Remove(CompArticle compArticle)
        {
            using (var context = new BdlContext())
            {
                // The article is prepared before Attach, then attached and marked removed, so the
                // delete needs no prior load in this context.
                compArticle.PrepareForSave(false);
                context.CompArticles.Attach(compArticle);
                context.CompArticles.Remove(compArticle);
                await context.SaveChangesAsync();
            }
        }

        #region exchange data stuff

        /// <summary>
        /// Column list shared by the reader and the writer; CompArticleGenerator reads by position,
        /// so the order here (0 Code, 1 Name, 2 Description, 3 UnityType, 4 Price, 5 family, 6
        /// subfamily) must match the indexes it uses.
        /// </summary>
        private static readonly IEnumerable<ImportExportProperty> importExportProperties = new ReadOnlyCollection<ImportExportProperty>(
            new List<ImportExportProperty>
            {
                new ImportExportProperty { PropertyName = "Code", Mandatory = true, Unique = true, MaxLength = 20, Type = typeof(string) },
                new ImportExportProperty { PropertyName = "Name", Mandatory = true, MaxLength = 200, Type = typeof(string) },
                new ImportExportProperty { PropertyName = "Description", MaxLength = 4000, Type = typeof(string) },
                new ImportExportProperty { PropertyName = "UnityType", MaxLength = 20, Type = typeof(string) },
                new ImportExportProperty { PropertyName = "Price", Type = typeof(decimal) },
                new ImportExportProperty { PropertyName = "CompArticleFamily", MaxLength = 200, Type = typeof(string) },
                new ImportExportProperty { PropertyName = "CompArticleSubFamily", MaxLength = 200, Type = typeof(string) }
            });

        /// <summary>
        /// Returns null when FormatHelper.CanReadCell rejects the cell; otherwise it finds the
        /// property name at the given index and uses the header map to get that column's position
        /// in the row.
        /// </summary>
        private static object ReadCell(SLExcelData data, List<object> tmpRow, IEnumerable<string> propertyNames, int index)
        {
            return FormatHelper.CanReadCell(tmpRow, propertyNames, data, index) ? tmpRow[data.Headers[propertyNames.ElementAt(index)]] : null;
        }

        /// <summary>
        /// An article of a spreadsheet row; its family and subfamily carry only their names,
        /// which the import turns into existing or new families.
        /// </summary>
        internal static CompArticle CompArticleGenerator(string code, SLExcelData data, List<object> tmpRow, IEnumerable<string> propertyNames)
        {
            // Indexes 5, 6 and 4 are the family, subfamily and price positions of
            // importExportProperties.
            var familyName = ReadCell(data, tmpRow, propertyNames, 5) as string;
            var subFamilyName = ReadCell(data, tmpRow, propertyNames, 6) as string;
            var price = ReadCell(data, tmpRow, propertyNames, 4);
            // A missing text becomes empty and a missing price becomes 0; a present price is
            // unboxed as decimal. A subfamily is kept only with a family: family "Cables" with no
            // subfamily gives a null subfamily, and a subfamily without a family gives null for
            // both.
            return new CompArticle
            {
                Code = code,
                Name = ReadCell(data, tmpRow, propertyNames, 1) as string ?? string.Empty,
                Description = ReadCell(data, tmpRow, propertyNames, 2) as string ?? string.Empty,
                UnityType = ReadCell(data, tmpRow, propertyNames, 3) as string ?? string.Empty,
                Price = price != null ? (decimal)price : 0M,
                CompArticleFamily = string.IsNullOrEmpty(familyName) ? null : new CompArticleFamily { Name = familyName },
                CompArticleSubFamily = string.IsNullOrEmpty(familyName) || string.IsNullOrEmpty(subFamilyName) ? null : new CompArticleFamily { Name = subFamilyName }
            };
        }

        public static async Task<Tuple<List<SLExcelError>, int>> ImportExcel(string filePath)
        {
            // The whole import runs on a thread-pool thread; the file is read before the
            // transaction opens, so reading errors are collected without touching the database.
            return await Task.Run(async () =>
            {
                var excel = SLExcelReader.ReadExcel(filePath, CompArticleGenerator, importExportProperties);

                using (var context = new BdlContext())
                using (var transaction = context.Database.BeginTransaction())
                {
                    try
                    {
                        // Grouping by the (family, subfamily) name pair lets each pair be resolved
                        // once; the call returns the articles grouped again, flattened by
                        // SelectMany.
                        var groups = excel.DataRows.OfType<CompArticle>()
                            .GroupBy(t => new Tuple<string, string>(t.CompArticleFamily?.Name, t.CompArticleSubFamily?.Name));
                        var articles = (await BllCompArticleFamily.GetExistingOrNewFamiliesByName(context, transaction, groups)).SelectMany(t => t);
                        foreach (var article in articles)
                        {
                            article.PrepareForSave(false);
                            // AsNoTracking keeps the stored row out of the context, so attaching
                            // the imported article with the same key does not clash with an
                            // already tracked entity.
                            var existing = await context.CompArticles.AsNoTracking().FirstOrDefaultAsync(t => t.Code == article.Code);
                            if (existing == null)
                            {
                                context.CompArticles.Add(article);
                            }
                            else if (article.IsUpdatable(existing))
                            {
                                context.CompArticles.Attach(article);
                                context.Entry(article).State = EntityState.Modified;
                            }
                        }
                        // One SaveChanges for all rows, then Commit; any exception rolls back
                        // everything written through this transaction, including families created
                        // in it, and is rethrown to the caller.
                        await context.SaveChangesAsync();
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }

                // The count is of all data rows read, including those skipped as not updatable.
                return new Tuple<List<SLExcelError>, int>(excel.FilterErrors(), excel.DataRows.Count);
            });
        }

        public static async Task<Tuple<List<SLExcelError>, int>> ExportExcel(string filePath)
        {
            return await Task.Run(() =>
            {
                // Uses the same column list as the import, so an exported file can be imported
                // again.
                var data = new SLExcelData(importExportProperties, true) { SheetName = Resources.Articles };
                // Blocks on GetAllCompArticle with Result; this runs on the thread-pool thread
                // started by Task.Run, not on the caller's thread.
                data.DataRows.AddRange(GetAllCompArticle().Result.OrderBy(t => t.Code));
                SLExcelWriter.GenerateExcel(data, filePath);
                return new Tuple<List<SLExcelError>, int>(data.FilterErrors(), data.DataRows.Count);
            });
        }

        #endregion exchange data stuff
    }
}
