/*
 * Shows CompArticleFamily records as a tree in a DevExpress TreeList and lets the user add, rename
 * and remove them; when IsTemp is set it instead reports the clicked record through
 * NotifySelection. LoadData fetches a flat list in the background, and FamilyModeDisplay decides
 * which query it runs. The tree builds the hierarchy from the CompArticleFamilyId key and
 * ParentCompArticleFamilyId parent fields set in the designer. The toolbar handlers save through
 * BllCompArticleFamily, then add to or remove from the shared _dataSource and refresh the tree.
 * ResetToolbar recomputes the button states, and SetFocusedNode restores a remembered selection
 * after reloads.
 */
using OpenXMLExcel.SLExcelUtility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.BasePresentation.Managers;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Properties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;


namespace TelsaLor.Client.BasePresentation.View.List
{
    public partial class FormListCompArticleFamilies : BaseForm
    {
        /// <summary>
        /// Holds the records bound to the tree. It is replaced on each load and then changed in
        /// place by the add and remove buttons, which is why they call RefreshDataSource
        /// afterwards. It stays null until the first LoadData callback has run.
        /// </summary>
        private ObservableCollection<CompArticleFamily> _dataSource;

        private TreeListViewState treeListViewState;

        /// <summary>
        /// These buttons are created only by ManageToolbarButtons when IsTemp is false. In temp
        /// mode they stay null, so ResetToolbar guards on !IsTemp and ButtonsEnabled is called only
        /// from their own click handlers.
        /// </summary>
        private ToolStripButton tsbNewRoot;
        private ToolStripButton tsbNewChild;
        private ToolStripButton tsbRefresh;
        private ToolStripButton tsbRemove;

        private int _parentFamilyId;
        /// <summary>
        /// Every assignment reloads the tree, even if the value is unchanged. The value is read
        /// only in SubFamilies mode, where it is passed to GetCompArticleSubFamily.
        /// </summary>
        public int ParentFamilyId
        {
            get { return _parentFamilyId; }
            set { _parentFamilyId = value; LoadData(); }
        }

        public FamilyModeDisplayEnum FamilyModeDisplay { get; }

        /// <summary>
        /// Selection handed in through SetSelectedObjectTmp. It is kept so the LoadData callback
        /// can focus the same record again once a reload has rebuilt the nodes.
        /// </summary>
        private CompArticleFamily _tmpSelectedCompArticleFamily;

        /// <summary>
        /// familyModeDisplay picks the query LoadData runs. It stays fixed for the form's life
        /// because the property has no setter.
        /// </summary>
        internal FormListCompArticleFamilies(FamilyModeDisplayEnum familyModeDisplay = FamilyModeDisplayEnum.All)
        {
            FamilyModeDisplay = familyModeDisplay;
            InitializeComponent();
            treeListViewState = new TreeListViewState(tListAllCompArticleFamily);

            // In this mode the single Name column lists sub-families, so its caption is swapped
            // for the localized SubFamilies text.
            if (familyModeDisplay == FamilyModeDisplayEnum.SubFamilies)
            {
                tLColumnName.Caption = Resources.SubFamilies;
            }
        }

        #region Eventos
        /// <summary>
        /// In temp mode the tree is made read-only. Only in normal mode are the focus and edit
        /// handlers attached, so renames and toolbar updates happen only there.
        /// </summary>
        private void FormListCompArticleFamilies_Load(object sender, EventArgs e)
        {
            LoadData();
            if (IsTemp)
            {
                tListAllCompArticleFamily.OptionsBehavior.Editable = false;
                tListAllCompArticleFamily.OptionsCustomization.AllowColumnMoving = false;
            }
            else
            {
                tListAllCompArticleFamily.FocusedNodeChanged += tListAllCompArticleFamily_FocusedNodeChanged;
                tListAllCompArticleFamily.CellValueChanged += TListAllCompArticleFamily_CellValueChanged;
            }
        }

        /// <summary>
        /// Persists a rename at once. The tree has only the Name column, so the focused cell's
        /// display text is copied into Name and the record is saved. A node whose record is not a
        /// CompArticleFamily is ignored.
        /// </summary>
        private void TListAllCompArticleFamily_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (sender is TreeList treeList)
            {
                if (treeList.FocusedNode != null)
                {
                    CompArticleFamily compArticleFamily = GetDataForNode(treeList.FocusedNode);
                    if (compArticleFamily != null)
                    {
                        compArticleFamily.Name = treeList.FocusedNode.GetDisplayText(treeList.FocusedColumn);
                        BllCompArticleFamily.SaveCompArticleFamily(compArticleFamily);
                    }
                }
            }
        }

        /// <summary>
        /// In normal mode, each change of focus recomputes which toolbar buttons apply to the newly
        /// focused node.
        /// </summary>
        private void tListAllCompArticleFamily_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null)
            {
                if (IsTemp && tListAllCompArticleFamily.FocusedNode != null)
                {
                    NotifySelection(tListAllCompArticleFamily.GetDataRecordByNode(tListAllCompArticleFamily.FocusedNode));
                    tListAllCompArticleFamily.UncheckAll();
                }
                else
                {
                    ResetToolbar();
                }
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// BeginUpdate here is balanced by EndUpdate in the completion callback, so the tree stays
        /// frozen and empty while the query runs. The callback binds a new collection and, when
        /// expandView is true, expands to level 0 and clears focus. It then resets the toolbar and
        /// re-focuses the remembered selection, if there is one.
        /// </summary>
        private void LoadData(bool expandView = true)
        {
            tListAllCompArticleFamily.BeginUpdate();
            tListAllCompArticleFamily.ClearNodes();

            Threads.RunAsync(
                () =>
                {
                    // Each mode maps to one BllCompArticleFamily query, and only SubFamilies takes
                    // ParentFamilyId. Any value other than Parents or SubFamilies falls to the
                    // default query.
                    switch (FamilyModeDisplay)
                    {
                        case FamilyModeDisplayEnum.Parents:
                            return BllCompArticleFamily.GetCompArticleParentFamily();
                        case FamilyModeDisplayEnum.SubFamilies:
                            return BllCompArticleFamily.GetCompArticleSubFamily(ParentFamilyId);
                        default:
                            return BllCompArticleFamily.GetCompArticleFamily();
                    }
                }, a =>
                {
                    // A fresh collection is created on every load. Earlier in-place additions are
                    // dropped in favour of the fetched result.
                    _dataSource = new ObservableCollection<CompArticleFamily>(a.Result);
                    tListAllCompArticleFamily.DataSource = _dataSource;

                    if (expandView)
                    {
                        tListAllCompArticleFamily.ExpandToLevel(0);
                        tListAllCompArticleFamily.SetFocusedNode(null);
                    }

                    tListAllCompArticleFamily.EndUpdate();
                    ResetToolbar();
                    SetFocusedNode(_tmpSelectedCompArticleFamily);
                });
        }

        /// <summary>
        /// Runs only in normal mode. Remove is enabled when CanRemoveCompArticleFamily yields a
        /// null or empty string; that result is awaited synchronously on the UI thread. New child
        /// is enabled only for a node at level 0. For example, a root at level 0 allows a child,
        /// but a child at level 1 does not. With no focused node both are off, and New root is
        /// always on.
        /// </summary>
        private void ResetToolbar()
        {
            if (!IsTemp)
            {
                if (tListAllCompArticleFamily.FocusedNode != null)
                {
                    CompArticleFamily compArticleFamily = GetDataForNode(tListAllCompArticleFamily.FocusedNode);

                    if (compArticleFamily != null)
                    {
                        tsbRemove.Enabled = string.IsNullOrEmpty(BllCompArticleFamily.CanRemoveCompArticleFamily(compArticleFamily).GetAwaiter().GetResult());
                    }
                    else
                    {
                        tsbRemove.Enabled = false;
                    }

                    tsbNewChild.Enabled = tListAllCompArticleFamily.FocusedNode.Level < 1;
                }
                else
                {
                    tsbNewChild.Enabled = tsbRemove.Enabled = false;
                }

                tsbNewRoot.Enabled = true;
            }
        }

        /// <summary>
        /// Disables both add buttons while an add is running. The ResetToolbar call at the end of
        /// each add handler turns them back on.
        /// </summary>
        private void ButtonsEnabled(bool value)
        {
            tsbNewRoot.Enabled = value;
            tsbNewChild.Enabled = value;
        }

        /// <summary>
        /// Walks every node with FindNodeOperation and focuses the first one whose record has the
        /// same CompArticleFamilyId, so a different instance with the same id still matches. A null
        /// argument or no match leaves focus unchanged.
        /// </summary>
        private void SetFocusedNode(CompArticleFamily compArticleFamily)
        {
            if (compArticleFamily == null)
            {
                return;
            }

            FindNodeOperation operation = new FindNodeOperation(this, compArticleFamily);
            tListAllCompArticleFamily.NodesIterator.DoOperation(operation);
            if (operation.FoundNode != null)
            {
                tListAllCompArticleFamily.SetFocusedNode(operation.FoundNode);
            }
        }

        /// <summary>
        /// Returns null for a null node or for a record that is not a CompArticleFamily.
        /// </summary>
        private CompArticleFamily GetDataForNode(TreeListNode node)
        {
            if (node != null)
            {
                return tListAllCompArticleFamily.GetDataRecordByNode(node) as CompArticleFamily;
            }

            return null;
        }

        private void HideTempWindow()
        {
            if (IsTemp)
            {
                Hide();
            }
        }
        #endregion

        #region ToolBar

        /// <summary>
        /// In temp mode the inherited default toolbar is hidden and no buttons are created.
        /// Otherwise four buttons are appended.
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            if (IsTemp)
            {
                tbsDefault.Visible = false;
            }
            else
            {
                tsbNewRoot = AppendToolBarButton("tsbNewRoot", Resources.AddRoot,
                    Properties.Resources.New32, (s, e) =>
                    {
                        ButtonsEnabled(false);
                        CompArticleFamily compArticleFamily = BllCompArticleFamily.GetValueNewCompArticleFamily(null);
                        // The new record is saved first, then appended to the bound collection.
                        // RefreshDataSource creates its node, which must exist before
                        // SetFocusedNode can find and focus it.
                        BllCompArticleFamily.SaveCompArticleFamily(compArticleFamily);
                        _dataSource.Add(compArticleFamily);
                        tListAllCompArticleFamily.RefreshDataSource();
                        SetFocusedNode(compArticleFamily);
                        ResetToolbar();
                    });
                tsbNewChild = AppendToolBarButton("tsbNewChild", Resources.AddFamily,
                    Properties.Resources.Append32, (s, e) =>
                    {
                        if (tListAllCompArticleFamily.FocusedNode != null)
                        {
                            ButtonsEnabled(false);
                            // The focused node's record is passed to GetValueNewCompArticleFamily,
                            // while New root passes null instead.
                            CompArticleFamily compArticleFamily =
                                BllCompArticleFamily.GetValueNewCompArticleFamily(
                                    GetDataForNode(tListAllCompArticleFamily.FocusedNode));
                            BllCompArticleFamily.SaveCompArticleFamily(compArticleFamily);
                            _dataSource.Add(compArticleFamily);
                            tListAllCompArticleFamily.RefreshDataSource();
                            SetFocusedNode(compArticleFamily);
                            ResetToolbar();
                        }
                    });
                tsbRefresh = AppendToolBarButton("tsbRefresh", Resources.Refresh,
                    Properties.Resources.Update32, (s, e) => { LoadData(); });
                tsbRemove = AppendToolBarButton("tsbRemove", Resources.Remove,
                    Properties.Resources.Remove32, async (s, e) =>
                    {
                        CompArticleFamily compArticleFamily = GetDataForNode(tListAllCompArticleFamily.FocusedNode);

                        if (compArticleFamily == null)
                        {
                            return;
                        }

                        // Records with a parent id are named with the lower-cased SubFamily text
                        // in the prompt, and the rest with Family. The record's name follows in
                        // single quotes, giving for example the sub-family word followed by
                        // 'Name'.
                        string typeFamily = compArticleFamily.ParentCompArticleFamilyId != null
                            ? Resources.SubFamily.ToLower()
                            : Resources.Family.ToLower();

                        if (ShowMessage(string.Format(Resources.RemoveConfirmationElement, typeFamily + " '" + compArticleFamily.Name + "'"), Resources.Remove, MessageBoxButtons.YesNo) ==
                            DialogResult.Yes)
                        {

                            // The removal check runs again after confirmation, because the toolbar
                            // state was computed at the last focus change. A non-empty result is
                            // shown as the reason, and nothing is removed.
                            string canRemove = await BllCompArticleFamily.CanRemoveCompArticleFamily(compArticleFamily);

                            if (!string.IsNullOrEmpty(canRemove))
                            {
                                ShowMessage(canRemove, Resources.NotPossibleToRemove, MessageBoxButtons.OK);
                                return;
                            }

                            // The record is removed from storage before it leaves the bound
                            // collection. The tree is then refreshed to drop its node.
                            await BllCompArticleFamily.RemoveCompArticleFamily(compArticleFamily);
                            _dataSource.Remove(compArticleFamily);
                            tListAllCompArticleFamily.RefreshDataSource();
                        }
                    });
            }
        }
        #endregion

        /// <summary>
        /// Remembers the selection for later reloads and focuses it now if its node already exists.
        /// </summary>
        protected override void SetSelectedObjectTmp(object selectedObject)
        {
            _tmpSelectedCompArticleFamily = selectedObject as CompArticleFamily;
            SetFocusedNode(_tmpSelectedCompArticleFamily);
        }

        /// <summary>
        /// Node visitor used by SetFocusedNode. Because Execute checks _selection first, only the
        /// first node with a matching id is kept and later matches are ignored.
        /// </summary>
        private class FindNodeOperation : TreeListOperation
        {
            private TreeListNode _selection;
            private readonly FormListCompArticleFamilies _parentWindow;
            private readonly CompArticleFamily _compArticleFamily;

            public TreeListNode FoundNode
            {
                get { return _selection; }
            }

            public FindNodeOperation(FormListCompArticleFamilies parentWindow, CompArticleFamily compArticleFamily)
            {
                _parentWindow = parentWindow;
                _compArticleFamily = compArticleFamily;
            }

            public override void Execute(TreeListNode node)
            {
                if (_selection == null && _parentWindow.GetDataForNode(node).CompArticleFamilyId == _compArticleFamily.CompArticleFamilyId)
                {
                    _selection = node;
                }
            }
        }

        /// <summary>
        /// In temp mode, a click on a cell or on empty space reports the focused node's record.
        /// Clicks on other hit areas, such as column headers, are ignored.
        /// </summary>
        private void tListAllCompArticleFamily_Click(object sender, EventArgs e)
        {
            if (IsTemp)
            {
                TreeListHitInfo hitInfo = (sender as TreeList).CalcHitInfo((sender as TreeList).PointToClient(Control.MousePosition));
                if (hitInfo.HitInfoType == HitInfoType.Cell || hitInfo.HitInfoType == HitInfoType.Empty)
                {
                    if (IsTemp && tListAllCompArticleFamily.FocusedNode != null)
                    {
                        NotifySelection(tListAllCompArticleFamily.GetDataRecordByNode(tListAllCompArticleFamily.FocusedNode));
                        tListAllCompArticleFamily.UncheckAll();
                    }
                }
            }
        }

        /// <summary>
        /// Escape hides the form only in temp mode; in normal mode the key does nothing here.
        /// </summary>
        private void tListAllCompArticleFamily_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                HideTempWindow();
        }
    }
}
