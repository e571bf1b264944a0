/*
 * Caches one window per enum key, building a form on first request and rebuilding it once it has
 * been disposed. The indexer getter runs under a lock and uses GetWindow when the key is absent or
 * its form is disposed, so callers get the stored instance for that key. GetWindow checks the
 * runtime type of the key and picks one of two factory switches. Each factory tags the new form
 * with its enum value as WindowCode. Destroy removes the entry holding a given form, so the next
 * lookup for that key builds a fresh one.
 */
namespace TelsaLor.Client.BasePresentation.Model
{
    using TelsaLor.Client.BasePresentation.Enum;
    using TelsaLor.Client.BasePresentation.View;
    using TelsaLor.Client.BasePresentation.View.Form;
    using TelsaLor.Client.BasePresentation.View.List;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class WindowManager<T> : Dictionary<T, BaseForm>
    {
        /// <summary>
        /// Hides the dictionary indexer so that reading a key creates or revives its window, while
        /// writes go straight to the base dictionary without locking.
        /// </summary>
        public new BaseForm this[T key]
        {
            get
            {
                // The lock field is static, so each closed generic type (one per key enum) has a
                // single lock shared by all its instances; it keeps the check-then-add sequence
                // atomic between concurrent getters.
                lock (_getLockWindow)
                {
                    if (!ContainsKey(key))
                    {
                        Add(key, GetWindow(key));
                    }
                    else if (base[key].IsDisposed)
                    {
                        // A disposed form cannot be shown again, so a new one replaces it under
                        // the same key.
                        base[key] = GetWindow(key);
                    }

                    return base[key];
                }
            }

            set => base[key] = value;
        }

        private static BaseForm GetWindow(object key)
        {
            if (key is FormWindowsEnum)
            {
                return GetFormWindow((FormWindowsEnum) key);
            }
            if (key is ListWindowsEnum)
            {
                return GetListWindow((ListWindowsEnum) key);
            }
            // Keys that are neither enum type produce null, which the getter then stores under
            // that key.
            return null;
        }

        internal static BaseForm GetListWindow(ListWindowsEnum key)
        {
            // Three family list keys share FormListCompArticleFamilies and differ only in the
            // display mode passed in; any key not listed yields null.
            return key switch
            {
                ListWindowsEnum.BudgetsAll => new FormListBudgets { WindowCode = (int)key},
                ListWindowsEnum.ConfigComponents => new FormListConfigComponents { WindowCode = (int)key},
                ListWindowsEnum.ConfigChapters => new FormListConfigChapters { WindowCode = (int)key},
                ListWindowsEnum.ConfigVariables => new FormListVariables { WindowCode = (int)key},
                ListWindowsEnum.CompArticles => new FormListCompArticles { WindowCode = (int)key},
                ListWindowsEnum.CompArticleFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.All) { WindowCode = (int)key},
                ListWindowsEnum.CompArticleParentFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.Parents) { WindowCode = (int)key},
                ListWindowsEnum.CompArticleSubFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.SubFamilies) { WindowCode = (int)key},
                ListWindowsEnum.LinesManager => new FormLineManager { WindowCode = (int)key},
                _ => null
            };
        }

        internal static BaseForm GetFormWindow(FormWindowsEnum key)
        {
            return key switch
            {
                FormWindowsEnum.Budget => new FormBudget { WindowCode = (int)key},
                FormWindowsEnum.BudgetGenerator => new FormBugetGenerator { WindowCode = (int)key},
                FormWindowsEnum.CompArticle => new FormCompArticle { WindowCode = (int)key},
                FormWindowsEnum.CompArticleFamily => new FormCompArticleFamily(FormFamilyDisplayEnum.Family) { WindowCode = (int)key},
                FormWindowsEnum.CompArticleSubFamily => new FormCompArticleFamily(FormFamilyDisplayEnum.SubFamily)
                { WindowCode = (int)key},
                FormWindowsEnum.ConfigChapter => new FormConfigChapter { WindowCode = (int)key},
                FormWindowsEnum.ConfigVariable => new FormConfigVariable { WindowCode = (int)key},
                FormWindowsEnum.CloneLayer => new FormCloneLayer { WindowCode = (int)key},
                _ => null
            };
        }

        internal void Destroy(BaseForm form)
        {
            // Matches by reference; when no entry holds the form, FirstOrDefault returns a default
            // pair whose Value is null, so nothing is removed.
            var item = this.FirstOrDefault(t => t.Value == form);
            if (item.Value != null)
            {
                Remove(item.Key);
            }
        }

        private static object _getLockWindow = new();
    }
}
