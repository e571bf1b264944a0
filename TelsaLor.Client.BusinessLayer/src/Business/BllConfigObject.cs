/*
 * Static business operations over config objects stored through BdlContext: reading them by layer
 * or by key, building unsaved instances, finding a stored object with the same settings, saving
 * with duplicate and layer-consistency checks, importing into a layer, removing and cloning.
 * Methods that touch storage open their own context in a using block and dispose it before
 * returning, so returned entities are not tracked by any context. Save and Remove later attach
 * entities by setting entry states by hand. GetObjectId and Save compare the same thirteen
 * settings fields, and ImportToLayer reuses GetObjectId for its duplicate test.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.Extensions;
using TelsaLor.Client.BusinessLayer.Properties;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Business
{
    // ReSharper disable once InconsistentNaming
    public static class BllConfigObject
    {
        /// <summary>
        /// Retrieves the config objects assigned to the given layer.
        /// </summary>
        /// <param name="layerName">The layer name.</param>
        /// <param name="otherSource"></param>
        /// <returns>The list of config objects.</returns>
        public static async Task<List<ConfigObject>> GetConfigObjectListSimpleForLayerAsync(string layerName, string otherSource = null)
        {
            // An empty or null otherSource uses the default context; anything else awaits a
            // temporary context built from otherSource. Either one is disposed when the using
            // block ends.
            using (var context = string.IsNullOrEmpty(otherSource) ? new BdlContext() : await BdlContext.CreateTempContext(otherSource))
            {
                // Exact match on LayerName only, with no Include calls, so the returned objects
                // carry no loaded article children.
                return await context.ConfigObjects.Where(e => e.LayerName == layerName).ToListAsync();
            }
        }
        /// <summary>
        /// Retrieves a new entry info.
        /// </summary>
        /// <param name="layerName"></param>
        /// <returns>A single instance (empty non-valid) for the current entry.</returns>
        public static Task<ConfigObject> GetNew(string layerName)
        {
            // Only IsNew and LayerName are set; ConfigObjectId keeps its default of 0, which Save
            // treats as an insert.
            return Task.FromResult(new ConfigObject { IsNew = true, LayerName = layerName });
        }
        /// <summary>
        /// Retorna una nova instancia.
        /// </summary>
        /// <param name="key">The object identifier.</param>
        /// <returns>A single instance (empty non-valid) for the current entry.</returns>
        public static ConfigObject GetNewFromKey(int key)
        {
            // Save picks insert or update from ConfigObjectId, not IsNew, so an instance built
            // here with a nonzero key would go down Save's update path.
            return new ConfigObject { ConfigObjectId = key, IsNew = true };
        }
        /// <summary>
        /// Retrieves a new entry info.
        /// </summary>
        /// <param name="parameter">The parameters to be transfered.</param>
        /// <returns>A single instance (empty non-valid) for the current entry.</returns>
        public static Task<ConfigObject> GetNew(object[] parameter)
        {
            var layerName = string.Empty;
            // Only the first element is read. An empty array passes the null check and then throws
            // IndexOutOfRangeException on parameter[0].
            if (parameter != null && parameter[0] is string)
            {
                // A null or non-string first element leaves layerName as string.Empty.
                layerName = parameter[0] as string;
            }
            return Task.FromResult(new ConfigObject { LayerName = layerName ,IsNew = true});
        }
        /// <summary>
        /// Recupera la llista de tots els objectes.
        /// </summary>        
        /// <returns>La llista d'objectes.</returns>
        public static List<ConfigObject> GetAllConfigs()
        {
            using (var context = new BdlContext())
            {
                // Loads every row synchronously with no related articles.
                return context.ConfigObjects.ToList();
            }
        }
        /// <summary>
        /// Retrieves the id of the stored config object with the same configuration.
        /// </summary>
        /// <param name="selectedObject">The object.</param>
        /// <returns>The object's Id.</returns>
        public static int? GetObjectId(ConfigObject selectedObject)
        {
            int? configObjectId;
            using (var context = new BdlContext())
            {
                // Name and ConfigObjectId take no part in the match, so an object with different
                // name but identical settings is found. The result is the id of the first match,
                // or null when none exists.
                var item = context.ConfigObjects.FirstOrDefault(t => t.Type == selectedObject.Type
                                                                     && t.LayerName == selectedObject.LayerName
                                                                     && t.LineType == selectedObject.LineType
                                                                     && t.Color == selectedObject.Color
                                                                     && t.BlockName == selectedObject.BlockName
                                                                     && t.Shape == selectedObject.Shape
                                                                     && t.Advanced1Name == selectedObject.Advanced1Name
                                                                     && t.Advanced1 == selectedObject.Advanced1
                                                                     && t.Attribute1Name == selectedObject.Attribute1Name
                                                                     && t.Attribute1 == selectedObject.Attribute1
                                                                     && t.Attribute2Name == selectedObject.Attribute2Name
                                                                     && t.Attribute2 == selectedObject.Attribute2
                                                                     && t.Contents == selectedObject.Contents);
                configObjectId = item?.ConfigObjectId;
            }
            return configObjectId;
        }
        /// <summary>
        /// Associa cada objecte de la llista amb un text buit.
        /// </summary>
        /// <returns>El diccionari d'objectes.</returns>
        public static Task<Dictionary<ConfigObject, string>> Evaluate(List<ConfigObject> list, string destLayerName)
        {
            // destLayerName is not read; every object maps to string.Empty. Dictionary.Add throws
            // ArgumentException if the list holds an object the dictionary counts as equal to an
            // earlier one.
            var result = new Dictionary<ConfigObject, string>();
            foreach (var obj in list)
            {
                result.Add(obj, string.Empty);
            }
            return Task.FromResult(result);
        }
        /// <summary>
        /// Retrieves a config object's full data.
        /// </summary>
        /// <param name="key">The object's key.</param>
        /// <param name="otherSource"></param>
        /// <returns>A single instance (filled/valid) for the current entry.</returns>
        public static async Task<ConfigObject> LoadFullObject(int key, string otherSource = null)
        {
            using (var context = string.IsNullOrEmpty(otherSource) ? new BdlContext() : await BdlContext.CreateTempContext(otherSource))
            {
                // The include paths eager-load each ConfigObjectArticle with its CompArticle,
                // ConfigVariable and ConfigFamily, so the graph stays usable after the context is
                // disposed.
                var query = context.ConfigObjects.Include("ConfigObjectArticles.CompArticle")
                    .Include("ConfigObjectArticles.ConfigVariable")
                    .Include("ConfigObjectArticles.ConfigFamily")
                    .Where(b => b.ConfigObjectId == key);
                // Returns null when no row has this key; SingleOrDefaultAsync would throw if more
                // than one did.
                return await query.SingleOrDefaultAsync();
            }
        }
        /// <summary>
        /// Saves the specified entry.
        /// </summary>
        /// <param name="ob">The ob.</param>
        /// <returns></returns>
        public static async Task<ConfigObject> Save(ConfigObject ob)
        {
            // Each child gets PrepareForSave(false) before any database work; the matching
            // RestoreAfterSave calls run once the context is disposed.
            foreach (var childSave in ob.ConfigObjectArticles)
            {
                childSave.PrepareForSave(false);
            }
            using (var context = new BdlContext())
            {
                // Same settings fields as GetObjectId, plus an id inequality so an existing object
                // never matches itself. For a new object with id 0, any stored row with equal
                // settings counts as a duplicate.
                var duplicate = await context.ConfigObjects.FirstOrDefaultAsync(t =>
                    t.LayerName == ob.LayerName
                    && t.Type == ob.Type
                    && t.Color == ob.Color
                    && t.LineType == ob.LineType
                    && t.BlockName == ob.BlockName
                    && t.Shape == ob.Shape
                    && t.Contents == ob.Contents
                    && t.Advanced1Name == ob.Advanced1Name
                    && t.Advanced1 == ob.Advanced1
                    && t.Attribute1Name == ob.Attribute1Name
                    && t.Attribute1 == ob.Attribute1
                    && t.Attribute2Name == ob.Attribute2Name
                    && t.Attribute2 == ob.Attribute2
                    && t.ConfigObjectId != ob.ConfigObjectId);

                if (duplicate != null)
                {
                   // The message carries the name of the stored object that already has these
                   // settings.
                   throw new DuplicatedConfigurationException(duplicate.Name);
                }

                // A null result skips the checks below. Otherwise Item1 to Item3 must equal
                // Advanced1Name, Attribute1Name and Attribute2Name, and Item4 is passed into each
                // exception.
                var descriptionsInLayer = await BllLayer.GetLayersConfigsAsync(ob.ConfigObjectId, ob.LayerName, ob.Type, ob.LineType, ob.Color, ob.BlockName, ob.Contents);
                if (descriptionsInLayer != null)
                {
                   // The checks run in this order and the first mismatch throws, so only one
                   // mismatch is reported per call.
                   if (descriptionsInLayer.Item1 != ob.Advanced1Name)
                    {
                        throw new InvalidConfigurationException(Resources.Property, ob.Advanced1Name, descriptionsInLayer.Item1, descriptionsInLayer.Item4);
                    }
                    if (descriptionsInLayer.Item2 != ob.Attribute1Name)
                    {
                        throw new InvalidConfigurationException(Resources.Attribute, ob.Attribute1Name, descriptionsInLayer.Item2, descriptionsInLayer.Item4);
                    }
                    if (descriptionsInLayer.Item3 != ob.Attribute2Name)
                    {
                        throw new InvalidConfigurationException(Resources.Attribute, ob.Attribute2Name, descriptionsInLayer.Item3, descriptionsInLayer.Item4);
                    }
                } 

                // A nonzero id takes the update path and zero the insert path; IsNew is not
                // consulted.
                if (ob.ConfigObjectId != 0)
                {
                    // Remove removed
                    foreach (var item in ob.GetRemovedChilds().ToList())
                    {
                        // GetRemovedChilds is copied with ToList before any entry state changes,
                        // and those children are deleted in the same SaveChanges as the update.
                        context.Entry(item).State = EntityState.Deleted;
                    }
                    foreach (var item in ob.ConfigObjectArticles)
                    {
                        // A child with id 0 is inserted; every other child is marked Modified and
                        // written back whether or not it changed.
                        if (item.ConfigObjectArticleId == 0)
                            context.Entry(item).State = EntityState.Added;
                        else
                            context.Entry(item).State = EntityState.Modified;
                    }
                    // Marking the parent Modified writes all of its scalar columns.
                    context.Entry(ob).State = EntityState.Modified;
                }
                else
                {
                    // Add
                    ob.ConfigObjectId = 0;
                    // On insert every child is added, whatever id it carries.
                    foreach (var item in ob.ConfigObjectArticles)
                    {
                        context.Entry(item).State = EntityState.Added;
                    }
                    context.Entry(ob).State = EntityState.Added;
                }
                // One SaveChangesAsync commits the deletes, inserts and updates together.
                await context.SaveChangesAsync();
                // IsNew is cleared only after the save succeeds; any exception above leaves it
                // unchanged.
                ob.IsNew = false;
            }
            foreach (var childSave in ob.ConfigObjectArticles)
            {
                // Runs after the context is disposed, pairing with the PrepareForSave calls at the
                // start.
                childSave.RestoreAfterSave();
            }
            return ob;
        }
        /// <summary>
        /// Import config objects to layer.
        /// </summary>
        /// <param name="name">The layer name.</param>
        /// <param name="configObjects">Configuration objects to be imported</param>
        /// <returns></returns>
        public static async Task ImportToLayer(string name, IEnumerable<ConfigObject> configObjects)
        {
            // One context gathers the whole import, and nothing is written until every object has
            // been checked.
            using (var context = new BdlContext())
            {
                var strDuplicateConfig = new List<string>();
                var strDuplicateName = new List<string>();
                foreach (var objUnit in configObjects)
                {
                    // LayerName and the id are reset first so the duplicate test below compares
                    // against the target layer.
                    objUnit.LayerName = name;
                    objUnit.ConfigObjectId = 0;
                    // GetObjectId opens its own context and queries stored rows only, so it does
                    // not see objects added earlier in this loop.
                    if (GetObjectId(objUnit).HasValue)
                    {
                        strDuplicateConfig.Add(objUnit.Name);
                    }
                    else
                    {
                        // A name clash is recorded, but processing continues, so the object's
                        // articles are still validated and the object is still added.
                        if (context.ConfigObjects.Any(t => t.Name == objUnit.Name && t.LayerName == objUnit.LayerName))
                        {
                            strDuplicateName.Add(objUnit.Name);
                        }
                        foreach (var article in objUnit.ConfigObjectArticles)
                        {
                            // An unknown article code throws at once, before any duplicate lists
                            // are reported. The check uses CompArticleCode, but the message takes
                            // CompArticle.Code.
                            if (!await context.CompArticles.AnyAsync(t => t.Code == article.CompArticleCode))
                            {
                                throw new LayerCopyInvalidArticleCode(article.CompArticle.Code, objUnit.Name);
                            }
                            // The family is looked up by NumberDisplay and replaced below with the
                            // row loaded from this context.
                            var ch = await context.ConfigFamilies.FirstOrDefaultAsync(t => t.NumberDisplay == article.ConfigFamily.NumberDisplay);
                            if (ch == null)
                            {
                                throw new LayerCopyInvalidChapterNumber(article.ConfigFamilyNumber, objUnit.Name);
                            }
                            article.ConfigFamily = ch;
                            // Ids are zeroed so each article is inserted as a new row under the
                            // imported object.
                            article.PrepareForSave(false);
                            article.ConfigObjectId = 0;
                            article.ConfigObjectArticleId = 0;
                        }
                        context.ConfigObjects.Add(objUnit);
                    }
                }
                // Both lists are filled across the full loop, so each exception names every
                // offending object. A settings duplicate is reported ahead of a name duplicate.
                if (strDuplicateConfig.Any())
                {
                    throw new DuplicatedConfigurationException(strDuplicateConfig);
                }
                if (strDuplicateName.Any())
                {
                    throw new DuplicatedNameConfigurationException(strDuplicateName);
                }
                // Reached only when no duplicate of either kind was found.
                await context.SaveChangesAsync();
            }
        }
        /// <summary>
        /// Removes the specified entry.
        /// </summary>
        /// <param name="ob">The entry object.</param>
        /// <returns></returns>
        public static async Task Remove(ConfigObject ob)
        {
            using (var context = new BdlContext())
            {
                // ToList copies each collection before states change. Pending removed children,
                // current children and then the parent are all marked Deleted.
                foreach (var item in ob.GetRemovedChilds().ToList())
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                foreach (var item in ob.ConfigObjectArticles.ToList())
                {
                    context.Entry(item).State = EntityState.Deleted;
                }
                context.Entry(ob).State = EntityState.Deleted;
                // A single SaveChangesAsync issues all the deletes together.
                await context.SaveChangesAsync();
            }
        }
        /// <summary>
        /// Clone the specified entry.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="sufix">The sufix.</param>
        /// <returns></returns>
        public static ConfigObject Clone(ConfigObject dataSource, string sufix)
        {
            // The clone's id is reset to 0 so Save takes its insert path and marks every article
            // Added. For example, a name of "Pipe" with sufix " (2)" becomes "Pipe (2)".
            var co = dataSource.Clone();
            co.ConfigObjectId = 0;
            co.IsNew = true;
            co.IsClone = true;
            co.Name = co.Name + sufix;
            return co;
        }
    }
}
