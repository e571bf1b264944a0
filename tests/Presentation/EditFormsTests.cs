/*
 * Tests the edit forms for variables, chapters, articles and article families the way a user works
 * them. Each form is first saved with a required field missing, then completed and saved, then
 * reopened from its list and edited. Last, a removal is tried on a row that a saved configuration
 * uses. Helpers find controls by name, click buttons on the tbsDefault toolbar, and wait with
 * UiThread.Until until a form has loaded the record the next step expects. Use saves a
 * ConfigObject holding one article row that references the item under test, which puts that item
 * in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.View;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.Presentation
{
    // The edit forms, opened as the program opens them: rows added and edited reach the list and
    // the database, a missing required field is refused, a row in use is not removed.
    public class EditFormsTests
    {
        /// <summary>
        /// Searches all descendants; Single throws if the name is missing or repeated.
        /// </summary>
        private static T Get<T>(Control root, string name) where T : Control => (T)root.Controls.Find(name, true).Single();

        /// <summary>
        /// Every toolbar used here is named tbsDefault. A button name that is not on it yields null
        /// and then throws on PerformClick.
        /// </summary>
        private static void Click(Control form, string button) => ((ToolStripButton)Get<ToolStrip>(form, "tbsDefault").Items[button]).PerformClick();

        /// <summary>
        /// Sets Text on any control found by name. SpinEdit values are set through EditValue by
        /// Spin instead.
        /// </summary>
        private static void Type(Control form, string field, string text) => Get<Control>(form, field).Text = text;

        private static void Spin(Control form, string field, decimal value) => Get<DevExpress.XtraEditors.SpinEdit>(form, field).EditValue = value;

        private static Task Until(Func<bool> condition, string what) => UiThread.Until(condition, what);

        // A query's answer, waited for off the UI thread (its awaits would need the UI thread).
        private static T Now<T>(Func<Task<T>> query) => Task.Run(query).Result;

        /// <summary>
        /// Initializes the service and opens a new project before showing the list window for the
        /// key. It returns only once the list's HasLoaded is true.
        /// </summary>
        private static async Task<BaseForm> ShowList(ListWindowsEnum key)
        {
            TestProject.InitializeService();
            await TestProject.OpenNewAsync();
            var list = WindowsInstance.Lists[key];
            list.Show();
            await Until(() => list.HasLoaded, "list loaded");
            return list;
        }

        /// <summary>
        /// The form comes from WindowsInstance.Forms by key. The wait requires it to be loaded, not
        /// loading, and to have a data source matching the predicate, such as t =&gt; t.IsNew for a
        /// new record or !t.IsNew &amp;&amp; t.Name == "Height" for a reopened one, so state left
        /// from the previous record is not taken. The key's name is the wait's description.
        /// </summary>
        private static async Task<BaseEditForm<T>> Loaded<T>(FormWindowsEnum key, Func<T, bool> loaded) where T : class, IHasStatusNew
        {
            var form = (BaseEditForm<T>)WindowsInstance.Forms[key];
            await Until(() => form.HasLoaded && !form.Loading && form.DataSource != null && loaded(form.DataSource), key.ToString());
            return form;
        }

        // Waits until the list shows the row, then focuses and selects it.
        private static async Task<GridControl> Focus<T>(BaseForm list, string name, Func<T, bool> match)
        {
            var grid = Get<GridControl>(list, name);
            var view = (GridView)grid.MainView;
            // Returns the index of the first data row of type T that matches, or -1 when none
            // does. It is re-evaluated on each call, so the index is read again after the wait.
            Func<int> row = () => Enumerable.Range(0, view.DataRowCount).Where(i => view.GetRow(i) is T t && match(t)).DefaultIfEmpty(-1).First();
            await Until(() => row() >= 0, "row listed");
            view.FocusedRowHandle = row();
            // Clearing the selection before selecting leaves exactly the matched row selected and
            // focused.
            grid.ClearSelection();
            view.SelectRow(row());
            return grid;
        }

        // A save with a required field missing: nothing saved, the form keeps its changes.
        private static async Task SaveRefused<T, R>(BaseEditForm<T> form, Func<Task<List<R>>> rows) where T : IHasStatusNew
        {
            Click(form, "tsbSave");
            // A refused save does not signal anything to wait on, so a fixed 300 ms pause lets it
            // finish before the checks.
            await Task.Delay(300);
            Assert.True(form.HasChanges);
            // The query must return no rows, which holds only while nothing of that kind has been
            // stored in this project yet.
            Assert.Empty(await rows());
        }

        // Remove on a row in use: the refusal shows (closed here), the form stays.
        private static async Task RemoveRefused(BaseForm form)
        {
            Click(form, "tsbRemove");
            Form box = null;
            // The refusal is any open form whose type name contains MessageBox, and its title must
            // be "Cannot remove".
            await Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null, "refusal shown");
            Assert.Equal("Cannot remove", box.Text);
            box.Close();
            // After the box closes, a short pause passes before the test checks that the form was
            // not disposed.
            await Task.Delay(300);
            Assert.False(form.IsDisposed);
        }

        private static Task Use(ConfigObjectArticle row)
        {
            // The ConfigObject is saved with the given row, so whatever variable, chapter or
            // article the row references is in use.
            var lamps = new ConfigObject { Name = "Lamps", LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = "LAMP" };
            lamps.ConfigObjectArticles.Add(row);
            return BllConfigObject.Save(lamps);
        }

        [Fact]
        public void VariableForm()
        {
            UiThread.Run(async () =>
            {
                var list = await ShowList(ListWindowsEnum.ConfigVariables);
                Click(list, "tsbNew");
                var form = await Loaded<ConfigVariable>(FormWindowsEnum.ConfigVariable, t => t.IsNew);
                // A value without a name is the refused case.
                Spin(form, "spinValue", 2.5M);
                await SaveRefused(form, BllConfigVariable.GetVariables);

                Type(form, "txtName", "Height");
                Click(form, "tsbSave");
                // GetVariable is read with ?. because it returns nothing until the save lands.
                await Until(() => BllConfigVariable.GetVariable("Height")?.Value == 2.5M, "variable saved");

                await Focus<ConfigVariable>(list, "gcVariables", t => t.Name == "Height");
                Click(list, "tsbEdit");
                form = await Loaded<ConfigVariable>(FormWindowsEnum.ConfigVariable, t => !t.IsNew && t.Name == "Height");
                Spin(form, "spinValue", 3M);
                Click(form, "tsbSave");
                await Until(() => BllConfigVariable.GetVariable("Height").Value == 3M, "variable edited");
                // The list must show the edited value, not only the database.
                await Focus<ConfigVariable>(list, "gcVariables", t => t.Name == "Height" && t.Value == 3M);

                await Use(new ConfigObjectArticle { ConfigVariable = BllConfigVariable.GetVariable("Height") });
                // Removal is tried from the edit form, which still holds Height.
                await RemoveRefused(form);
                Assert.NotNull(BllConfigVariable.GetVariable("Height"));
            });
        }

        [Fact]
        public void ChapterForm()
        {
            UiThread.Run(async () =>
            {
                var list = await ShowList(ListWindowsEnum.ConfigChapters);
                Click(list, "tsbNew");
                var form = await Loaded<ConfigFamily>(FormWindowsEnum.ConfigChapter, t => t.IsNew);
                Type(form, "txtName", "Lighting");
                await SaveRefused(form, BllConfigFamily.GetConfigFamilies);

                // The number is typed with a comma, and the saved chapter is found under the key
                // "1.2".
                Type(form, "txtNumber", "1,2");
                Click(form, "tsbSave");
                await Until(() => Now(() => BllConfigFamily.GetConfigFamilyByKey("1.2"))?.Name == "Lighting", "chapter saved");

                // Enter on the list's row opens it.
                var grid = await Focus<ConfigFamily>(list, "gStructure", t => t.NumberDisplay == "1.2");
                // Calls the grid's non-public ProcessDialogKey with Enter, as if the key reached
                // the grid.
                typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { Keys.Enter });
                form = await Loaded<ConfigFamily>(FormWindowsEnum.ConfigChapter, t => !t.IsNew && t.NumberDisplay == "1.2");
                Type(form, "txtDescription", "Lamps and switches");
                Type(form, "txtNumber", "1.3");
                Click(form, "tsbSave");
                await Until(() => Now(() => BllConfigFamily.GetConfigFamilyByKey("1.3"))?.Description == "Lamps and switches", "chapter edited");
                await Focus<ConfigFamily>(list, "gStructure", t => t.NumberDisplay == "1.3" && t.Description == "Lamps and switches");
                // A single chapter confirms that changing the number from 1.2 to 1.3 edited the
                // record and did not add a new one.
                Assert.Single(await BllConfigFamily.GetConfigFamilies());

                await Use(new ConfigObjectArticle { ConfigFamily = await BllConfigFamily.GetConfigFamilyByKey("1.3") });
                await RemoveRefused(form);
                Assert.NotNull(await BllConfigFamily.GetConfigFamilyByKey("1.3"));
            });
        }

        [Fact]
        public void ArticleForm()
        {
            UiThread.Run(async () =>
            {
                var list = await ShowList(ListWindowsEnum.CompArticles);
                Click(list, "tsbNew");
                var form = await Loaded<CompArticle>(FormWindowsEnum.CompArticle, t => t.IsNew);
                Type(form, "txtName", "Cable");
                Type(form, "txtUnit", "m");
                Spin(form, "spinPrice", 125.5M);
                // Name, unit and price are set but the code is not, so this save is refused.
                await SaveRefused(form, BllCompArticle.GetAllCompArticle);

                // The pickers' new buttons: a family, then a subfamily under it.
                var family = Get<SearchBoxInline>(form, "sbiFamily");
                // The family picker's own new button opens the family form, and saving there sets
                // the picker's ObjectContext.
                Get<Button>(family, "btnNew").PerformClick();
                var famForm = await Loaded<CompArticleFamily>(FormWindowsEnum.CompArticleFamily, t => t.IsNew);
                Type(famForm, "txtName", "Cables");
                Click(famForm, "tsbSave");
                await Until(() => (family.ObjectContext as CompArticleFamily)?.Name == "Cables", "family picked");
                var subFamily = Get<SearchBoxInline>(form, "sbiSubFamily");
                Get<Button>(subFamily, "btnNew").PerformClick();
                // The new subfamily record already has Cables as its parent, taken from the family
                // picked just before.
                var subForm = await Loaded<CompArticleFamily>(FormWindowsEnum.CompArticleSubFamily, t => t.ParentCompArticleFamily?.Name == "Cables");
                Type(subForm, "txtName", "Copper");
                Click(subForm, "tsbSave");
                await Until(() => (subFamily.ObjectContext as CompArticleFamily)?.Name == "Copper", "subfamily picked");

                Type(form, "txtCode", "C1");
                Click(form, "tsbSave");
                await Until(() => Now(() => BllCompArticle.LoadByCode("C1")) != null, "article saved");
                await Focus<CompArticle>(list, "gControlCompArticle", t => t.Code == "C1");
                var saved = await BllCompArticle.LoadByCode("C1");
                // Four saved fields are joined into one string, so a single assert checks them
                // all.
                Assert.Equal("Cable m Cables Copper", $"{saved.Name} {saved.UnityType} {saved.CompArticleFamily.Name} {saved.CompArticleSubFamily.Name}");
                Assert.Equal(125.5M, saved.Price);

                // tsbEdit acts on the row that Focus left focused and selected.
                Click(list, "tsbEdit");
                form = await Loaded<CompArticle>(FormWindowsEnum.CompArticle, t => !t.IsNew && t.Code == "C1");
                Type(form, "txtName", "Copper cable");
                Click(form, "tsbSave");
                await Until(() => Now(() => BllCompArticle.LoadByCode("C1")).Name == "Copper cable", "article edited");
                // The subfamily is part of the match to show that it survived the edit.
                await Focus<CompArticle>(list, "gControlCompArticle", t => t.Name == "Copper cable" && t.CompArticleSubFamily.Name == "Copper");

                await Use(new ConfigObjectArticle { CompArticle = saved });
                await RemoveRefused(form);
                Assert.NotNull(await BllCompArticle.LoadByCode("C1"));
            });
        }

        [Fact]
        public void FamilyForm()
        {
            UiThread.Run(async () =>
            {
                var list = await ShowList(ListWindowsEnum.CompArticleFamilies);
                ((BaseEditForm)WindowsInstance.Forms[FormWindowsEnum.CompArticleSubFamily]).ShowAndLoadNew();
                // The subfamily form is shown directly with ShowAndLoadNew, and a subfamily with
                // only a name is refused.
                var form = await Loaded<CompArticleFamily>(FormWindowsEnum.CompArticleSubFamily, t => t.IsNew);
                Type(form, "txtName", "Copper");
                await SaveRefused(form, BllCompArticleFamily.GetCompArticleFamily);

                ((BaseEditForm)WindowsInstance.Forms[FormWindowsEnum.CompArticleFamily]).ShowAndLoadNew();
                form = await Loaded<CompArticleFamily>(FormWindowsEnum.CompArticleFamily, t => t.IsNew);
                Type(form, "txtName", "Pipes");
                Click(form, "tsbSave");
                // After the first save the form stays open on the stored record, so the second
                // save renames it instead of adding one.
                await Loaded<CompArticleFamily>(FormWindowsEnum.CompArticleFamily, t => !t.IsNew);
                Type(form, "txtName", "Tubes");
                Click(form, "tsbSave");
                // SingleOrDefault also proves that the rename left exactly one parent family.
                await Until(() => Now(BllCompArticleFamily.GetCompArticleParentFamily).SingleOrDefault()?.Name == "Tubes", "family saved");
                // The list is reloaded through its refresh button before its tree's data source is
                // checked.
                Click(list, "tsbRefresh");
                var tree = Get<TreeList>(list, "tListAllCompArticleFamily");
                await Until(() => (tree.DataSource as IEnumerable<CompArticleFamily>)?.SingleOrDefault()?.Name == "Tubes", "family listed");

                // An article that references the form's family puts the family in use.
                await BllCompArticle.Save(new CompArticle { Code = "T1", Name = "Tube", CompArticleFamily = form.DataSource });
                await RemoveRefused(form);
                // One family remains: the refused subfamily was never stored and the used family
                // was not removed.
                Assert.Single(await BllCompArticleFamily.GetCompArticleFamily());
            });
        }
    }
}
