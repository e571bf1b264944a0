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
        public new BaseForm this[T key]
        {
            get
            {
                lock (_getLockWindow)
                {
                    if (!ContainsKey(key))
                    {
                        Add(key, GetWindow(key));
                    }
                    else if (base[key].IsDisposed)
                    {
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
            return null;
        }

        internal static BaseForm GetListWindow(ListWindowsEnum key)
        {
            return key switch
            {
                ListWindowsEnum.BudgetsAll => new FormListBudgets { WindowCode = 10},
                ListWindowsEnum.ConfigComponents => new FormListConfigComponents { WindowCode = 20},
                ListWindowsEnum.ConfigChapters => new FormListConfigChapters { WindowCode = 30},
                ListWindowsEnum.ConfigVariables => new FormListVariables { WindowCode = 40},
                ListWindowsEnum.CompArticles => new FormListCompArticles { WindowCode = 50},
                ListWindowsEnum.CompArticleFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.All) { WindowCode = 60},
                ListWindowsEnum.CompArticleParentFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.Parents) { WindowCode = 70},
                ListWindowsEnum.CompArticleSubFamilies => new FormListCompArticleFamilies(
                    FamilyModeDisplayEnum.SubFamilies) { WindowCode = 80},
                ListWindowsEnum.LinesManager => new FormLineManager { WindowCode = 90},
                _ => null
            };
        }

        internal static BaseForm GetFormWindow(FormWindowsEnum key)
        {
            return key switch
            {
                FormWindowsEnum.Budget => new FormBudget { WindowCode = 1000},
                FormWindowsEnum.BudgetGenerator => new FormBugetGenerator { WindowCode = 2000},
                FormWindowsEnum.CompArticle => new FormCompArticle { WindowCode = 4000},
                FormWindowsEnum.CompArticleFamily => new FormCompArticleFamily(FormFamilyDisplayEnum.Family) { WindowCode = 5000},
                FormWindowsEnum.CompArticleSubFamily => new FormCompArticleFamily(FormFamilyDisplayEnum.SubFamily)
                { WindowCode = 6000},
                FormWindowsEnum.ConfigChapter => new FormConfigChapter { WindowCode = 7000},
                FormWindowsEnum.ConfigVariable => new FormConfigVariable { WindowCode = 8000},
                FormWindowsEnum.CloneLayer => new FormCloneLayer { WindowCode = 10000},
                _ => null
            };
        }

        internal void Destroy(BaseForm form)
        {
            var item = this.FirstOrDefault(t => t.Value == form);
            if (item.Value != null)
            {
                Remove(item.Key);
            }
        }

        private static object _getLockWindow = new();
    }
}
