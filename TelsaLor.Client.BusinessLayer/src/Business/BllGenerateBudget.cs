/*
 * Builds the rows of a budget from the configurations and the objects found in the drawing. All
 * configurations are loaded with their article rows, variables and families in one short-lived
 * context. Each article row becomes one row, and the service is asked for the quantity of each
 * configuration's objects. Rows whose objects are not found are dropped. The service is called
 * after the rows exist, because it counts by the ids those rows carry.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.DTO;

namespace TelsaLor.Client.BusinessLayer.Business
{
    /// <summary>
    /// Builds the rows of a budget generated from the drawing.
    /// </summary>
    public static class BllGenerateBudget
    {
        /// <summary>
        /// One row per article row of every configuration that the drawing holds: the quantity of
        /// its objects in the drawing times the row's multiplier, with the row's chapter, article,
        /// unit and price. Draws the debug layer when the settings ask for it.
        /// </summary>
        public static async Task<List<DTOGenerateBudget>> GenerateAsync(IService service)
        {
            List<ConfigObject> configs;
            // The context is disposed before the service is called; the Include paths load the
            // navigation properties that ToRow reads afterwards.
            using (var context = new BdlContext())
            {
                configs = await context.ConfigObjects
                    .Include("ConfigObjectArticles.CompArticle")
                    .Include("ConfigObjectArticles.ConfigVariable")
                    .Include("ConfigObjectArticles.ConfigFamily")
                    .ToListAsync();
            }

            // Article rows without an article or a chapter family are skipped, so a configuration
            // with only such rows adds nothing.
            var rows = configs.SelectMany(config => config.ConfigObjectArticles
                    .Where(row => row.CompArticle != null && row.ConfigFamily != null)
                    .Select(row => ToRow(config, row)))
                .ToList();

            // Quantities are keyed by CadObjectId, which is the configuration id, so every row of
            // one configuration gets the same Count: configuration 7 with three article rows and 4
            // objects gives Count 4 on all three.
            var quantities = service.GetObjectQuantity(rows);
            foreach (var row in rows)
            {
                // A configuration the service did not report counts 0.
                row.Count = quantities.TryGetValue(row.CadObjectId, out var count) ? count : 0;
            }
            // Rows with no objects in the drawing are removed before the debug layer and the
            // result see them.
            rows = rows.Where(row => row.Count > 0).ToList();

            if (AppSettings.CreateDebugLayer)
            {
                service.CreateDebugLayer(rows);
            }
            return rows;
        }

        /// <summary>
        /// CadObjectName falls back to Contents when BlockName is null; the article unit is copied
        /// into both CompArticleUnit and Unity.
        /// </summary>
        private static DTOGenerateBudget ToRow(ConfigObject config, ConfigObjectArticle row)
        {
            return new DTOGenerateBudget
            {
                LayerName = config.LayerName,
                CadObjectId = config.ConfigObjectId,
                ConfigObjectName = config.Name,
                CadObjectName = config.BlockName ?? config.Contents,
                CadObjectColor = config.Color,
                CadObjectType = config.Type,
                CadObjectShape = config.Shape,
                Configuration = config,
                CompArticleCode = row.CompArticle.Code,
                CompArticleName = row.CompArticle.Name,
                CompArticleUnit = row.CompArticle.UnityType,
                Unity = row.CompArticle.UnityType,
                ConfigFamilyName = row.ConfigFamily.Name,
                ConfigFamilyNumber = row.ConfigFamily.Number,
                ConfigFamilyNumberDisplay = row.ConfigFamily.NumberDisplay,
                Price = row.CompArticle.Price,
                Multiplier = row.Multiplier
            };
        }
    }
}
