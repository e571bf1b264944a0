/*
 * Persists, deletes and queries article families, where a family may point to a parent family,
 * giving a tree of families and subfamilies. Most methods open and dispose their own BdlContext,
 * while SaveCompArticleFamilyAsync and GetExistingOrNewFamiliesByName work inside a context the
 * caller supplies. Each save method calls PrepareForSave on the entity before writing and
 * RestoreAfterSave after the write succeeds. During import, GetExistingOrNewFamiliesByName maps
 * family names to existing or newly inserted rows, then repoints each article's family and
 * subfamily at those tracked entities via GetExistingOrNewSubFamilyByName.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Properties;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Business
{
    public static class BllCompArticleFamily
    {
        /// <summary>
        /// Works in the caller's context, so the save joins whatever else that context tracks; an
        /// id of 0 means insert, any other id attaches the entity and marks it Modified, so every
        /// scalar property is written.
        /// </summary>
        public static async Task<CompArticleFamily> SaveCompArticleFamilyAsync(BdlContext context, CompArticleFamily compArticleFamily)
        {
            // PrepareForSave receives IsNew, but the insert-or-update choice below is made from
            // the id, not from IsNew.
            compArticleFamily.PrepareForSave(compArticleFamily.IsNew);

            if (compArticleFamily.CompArticleFamilyId == 0)
            {
                context.CompArticleFamilies.Add(compArticleFamily);
            }
            else
            {
                context.CompArticleFamilies.Attach(compArticleFamily);
                context.Entry(compArticleFamily).State = EntityState.Modified;
            }

            await context.SaveChangesAsync();
            // Skipped if SaveChanges throws, because the exception leaves the method first.
            compArticleFamily.RestoreAfterSave();

            return compArticleFamily;
        }

        /// <summary>
        /// Same steps as SaveCompArticleFamilyAsync, but the context is disposed on return, so the
        /// returned entity is no longer tracked.
        /// </summary>
        public static CompArticleFamily SaveCompArticleFamily(CompArticleFamily compArticleFamily)
        {
            using (var context = new BdlContext())
            {
                compArticleFamily.PrepareForSave(compArticleFamily.IsNew);

                if (compArticleFamily.CompArticleFamilyId == 0)
                {
                    context.CompArticleFamilies.Add(compArticleFamily);
                }
                else
                {
                    context.CompArticleFamilies.Attach(compArticleFamily);
                    context.Entry(compArticleFamily).State = EntityState.Modified;
                }

                context.SaveChanges();
                compArticleFamily.RestoreAfterSave();

                return compArticleFamily;
            }
        }


        /// <summary>
        /// Zeroing the id after PrepareForSave forces an insert, so a family loaded from an
        /// existing row is stored as a new row.
        /// </summary>
        public static async Task<CompArticleFamily> SaveCompArticleFamilyAsNew(CompArticleFamily compArticleFamily)
        {
            using (var context = new BdlContext())
            {
                compArticleFamily.PrepareForSave(compArticleFamily.IsNew);

                compArticleFamily.CompArticleFamilyId = 0;
                context.CompArticleFamilies.Add(compArticleFamily);

                await context.SaveChangesAsync();

                compArticleFamily.RestoreAfterSave();


                return compArticleFamily;
            }
        }

        /// <summary>
        /// Returns an empty string when the family can be removed, otherwise a formatted resource
        /// message listing at most five blockers, joined by a comma and a newline; with seven
        /// referencing articles, only the first five "Code Name" entries appear.
        /// </summary>
        public static async Task<string> CanRemoveCompArticleFamily(CompArticleFamily compArticleFamily)
        {
            using (var context = new BdlContext())
            {
                var compArticles = await context.CompArticles.Where(t =>
                        t.CompArticleFamilyId == compArticleFamily.CompArticleFamilyId ||
                        t.CompArticleSubFamilyId == compArticleFamily.CompArticleFamilyId)
                    .Select(t => t.Code + " " + t.Name).Take(5).ToArrayAsync();
                // Articles are checked before child families, so a family with both reports only
                // its articles.
                if (compArticles.Count() > 0)
                {
                    return string.Format(Resources.NotPossibleToRemoveArticles, Environment.NewLine + string.Join("," + Environment.NewLine, compArticles));
                }

                var childs = await context.CompArticleFamilies.Where(t =>
                        t.ParentCompArticleFamilyId == compArticleFamily.CompArticleFamilyId)
                    .Select(t => t.Name).Take(5).ToArrayAsync();

                if (childs.Count() > 0)
                {
                    return string.Format(Resources.NotPossibleToRemoveChilds, Environment.NewLine + string.Join("," + Environment.NewLine, childs));
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Returns an already completed task and touches no database.
        /// </summary>
        public static Task<CompArticleFamily> GetNew()
        {
            return Task.FromResult(new CompArticleFamily() { IsNew = true });
        }

        /// <summary>
        /// Attach then Remove deletes by key without loading the row, so the instance passed in
        /// must carry the stored id.
        /// </summary>
        public static async Task<CompArticleFamily> RemoveCompArticleFamily(CompArticleFamily compArticleFamily)
        {
            using (var context = new BdlContext())
            {
                context.CompArticleFamilies.Attach(compArticleFamily);
                context.CompArticleFamilies.Remove(compArticleFamily);
                await context.SaveChangesAsync();

                return compArticleFamily;
            }
        }

        public static async Task<CompArticleFamily> GetCompArticleFamilyById(int id)
        {
            using (var context = new BdlContext())
            {
                // Yields null when no family has that id.
                return await context.CompArticleFamilies.Where(t => t.CompArticleFamilyId == id).FirstOrDefaultAsync();
            }
        }

        /// <summary>
        /// Unlike GetNew, IsNew is left unset, and the parent is set through the navigation
        /// property rather than the id.
        /// </summary>
        public static CompArticleFamily GetValueNewCompArticleFamily(CompArticleFamily parentFamily = null)
        {
            return new CompArticleFamily() { Name = Resources.NewFamily, ParentCompArticleFamily = parentFamily };
        }

        public static async Task<List<CompArticleFamily>> GetCompArticleParentFamily()
        {
            using (var context = new BdlContext())
            {
                // Top-level families only, in id order.
                return await context.CompArticleFamilies.Where(t => t.ParentCompArticleFamilyId == null)
                    .OrderBy(t => t.CompArticleFamilyId).ToListAsync();
            }
        }

        public static async Task<List<CompArticleFamily>> GetCompArticleSubFamily(int parentId)
        {
            using (var context = new BdlContext())
            {
                // Direct children of parentId only, not deeper descendants.
                return await context.CompArticleFamilies.Where(t => t.ParentCompArticleFamilyId == parentId)
                    .OrderBy(t => t.CompArticleFamilyId).ToListAsync();
            }
        }

        public static async Task<List<CompArticleFamily>> GetCompArticleFamily()
        {
            using (var context = new BdlContext())
            {
                return await context.CompArticleFamilies.OrderBy(t => t.CompArticleFamilyId)
                    .ToListAsync();
            }
        }

        public static async Task<List<CompArticleFamily>> GetCompArticleFamilyWithParents()
        {
            using (var context = new BdlContext())
            {
                // The parent is eagerly loaded so ParentCompArticleFamily can still be read after
                // the context is disposed.
                return await context.CompArticleFamilies.Include("ParentCompArticleFamily")
                    .OrderBy(t => t.CompArticleFamilyId).ToListAsync();
            }
        }

        /// <summary>
        /// Each group key's Item1 is read as the family name; the articles in the groups are
        /// updated in place and the same collection is returned.
        /// </summary>
        internal static async Task<IEnumerable<IGrouping<Tuple<string, string>, CompArticle>>> GetExistingOrNewFamiliesByName(BdlContext context, DbContextTransaction transaction, IEnumerable<IGrouping<Tuple<string, string>, CompArticle>> collection)
        {
            var subfamiliesFamiliesDictionary = new Dictionary<string, CompArticleFamily>();

            //get all families
            var grouped = collection.GroupBy(t => t.Key.Item1)
                .Select(t => t.Key);

            var existingFamilies = new List<CompArticleFamily>();

            // Matches any family row whose name appears in grouped, whether or not it has a
            // parent.
            existingFamilies = context.CompArticleFamilies.Where(t => grouped.Any(y => y == t.Name)).ToList();

            foreach (var f in existingFamilies)
            {
                // When several rows share a name, the first one returned keeps the dictionary
                // entry.
                if (!subfamiliesFamiliesDictionary.ContainsKey(f.Name))
                {
                    subfamiliesFamiliesDictionary.Add(f.Name, f);
                }
            }


            // For names {"A","B",""} with only A stored, B is created and the empty name is
            // skipped.
            foreach (var t in grouped.Where(t => !existingFamilies.Any(y => y.Name == t)))
            {
                if (string.IsNullOrEmpty(t))
                {
                    continue;
                }

                var family = new CompArticleFamily() { Name = t };

                if (!subfamiliesFamiliesDictionary.ContainsKey(family.Name))
                {
                    subfamiliesFamiliesDictionary.Add(family.Name, family);
                    context.CompArticleFamilies.Add(family);
                }
            }

            // Saving here gives the new families their ids before the subfamily lookup, which
            // compares by CompArticleFamilyId.
            await context.SaveChangesAsync();

            foreach (CompArticle article in collection.SelectMany(t=>t))
            {
                if (article.CompArticleFamily != null)
                {
                    // Replaces the article's family object with the dictionary entity of the same
                    // name; a name with no entry, such as an empty one skipped above, makes the
                    // indexer throw.
                    article.CompArticleFamily = subfamiliesFamiliesDictionary[article.CompArticleFamily.Name];

                    if (article.CompArticleSubFamily != null)
                    {
                        // A subfamily is resolved only when the article also has a family, since
                        // it is looked up under that family.
                        article.CompArticleSubFamily =
                            GetExistingOrNewSubFamilyByName(context, transaction, article.CompArticleFamily, article.CompArticleSubFamily.Name);
                    }
                }
            }

            return collection;
        }

        private static CompArticleFamily GetExistingOrNewSubFamilyByName(BdlContext context, DbContextTransaction transaction, CompArticleFamily family, string subfamily)
        {
            // Searches for a child of the given family that has this name.
            var subfamilyFamily = context.CompArticleFamilies.Where(t => t.ParentCompArticleFamily.CompArticleFamilyId == family.CompArticleFamilyId && t.Name == subfamily).FirstOrDefault();

            if (subfamilyFamily != null)
            {
                return subfamilyFamily;
            }

            var subfamilyFamilyNew = new CompArticleFamily() { Name = subfamily, ParentCompArticleFamily = family };
            context.CompArticleFamilies.Add(subfamilyFamilyNew);
            // Saved at once because the query above goes to the database and does not see added
            // but unsaved entities; without this, a second article with the same subfamily would
            // insert a duplicate.
            context.SaveChanges();
            return subfamilyFamilyNew;
        }
    }
}
