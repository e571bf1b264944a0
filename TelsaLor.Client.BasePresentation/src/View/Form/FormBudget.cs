/*
 * Lets the user edit a budget: header fields such as name, number, date and address, plus a tree
 * of families and their composite articles, with a running total. The constructor builds the
 * designer controls and a TreeListBudgetSync that keeps the tree and the budget's data in step.
 * Toolbar buttons, inline search boxes and cell editors change the tree through that sync object
 * and set HasChanges. The base edit form drives loading and saving through LoadObjectToView,
 * ValidateView, WriteViewToObject and SaveData. Editing is blocked when the working file has no
 * CAD file, and some licence types may hold at most ten articles.
 */
namespace TelsaLor.Client.BasePresentation.View.Form
{
    using TelsaLor.Client.BasePresentation.Controls;
    using TelsaLor.Client.BasePresentation.Enum;
    using TelsaLor.Client.BasePresentation.Extensions;
    using TelsaLor.Client.BasePresentation.Helpers;
    using TelsaLor.Client.BasePresentation.Interfaces.Form;
    using TelsaLor.Client.BasePresentation.Model;
    using TelsaLor.Client.BasePresentation.Models;
    using TelsaLor.Client.BasePresentation.Properties;
    using TelsaLor.Client.BasePresentation.Reports;
    using TelsaLor.Client.BasePresentation.ViewDialog;
    using TelsaLor.Client.BusinessLayer.Business;
    using TelsaLor.Client.BusinessLayer.Model;
    using TelsaLor.Client.BusinessLayer.Service;
    using TelsaLor.Client.DataLayer.Enum;
    using TelsaLor.Client.DataLayer.Interfaces;
    using TelsaLor.Client.DataLayer.Model;
    using TelsaLor.Client.Model;
    using TelsaLor.Metadata.Const;
    using TelsaLor.Metadata.Enums;
    using TelsaLor.Metadata.Extensions;
    using TelsaLor.Metadata.Interfaces;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Data;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.Nodes.Operations;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// Edit form for a Budget that implements the form contracts for loading by Guid, creating,
    /// validating and saving. Tree node Tags hold either a BudgetFamily or a BudgetCompArticle, and
    /// most handlers branch on that type.
    /// </summary>
    public class FormBudget : BaseEditForm<Budget>, IFormKeyLoad<Guid, Budget>, IForm<Budget>, IFormSaveAndKeep
    {
        #region Private members

        /// <summary>
        /// State image index of manual rows.
        /// </summary>
        private const int imagemManual = 0;

        /// <summary>
        /// State image index of generated rows.
        /// </summary>
        private const int imagemAutomatico = 1;

        /// <summary>
        /// Control to Search Families.
        /// </summary>
        private readonly SearchBoxInline _searchControlTmpFamily;

        /// <summary>
        /// Control to Search Articles.
        /// </summary>
        private readonly SearchBoxInline _searchControlTmpArtcile;

        /// <summary>
        /// Class to sync between DataSource and TreeList.
        /// </summary>
        private readonly TreeListBudgetSync _treeListSync;

        /// <summary>
        /// Toolbuttons Budgets Only.
        /// </summary>
        private ToolStripButton _tsbGenerate;
        /// <summary>
        /// Kept in a field so DisableFunctionalities can leave printing enabled while it disables
        /// every other default toolbar item.
        /// </summary>
        private ToolStripButton _tsbPrint;
        #endregion

        #region Designer members

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hierarchical grid of families and articles. The hierarchy comes from the BudgetFamilyId
        /// and ParentBudgetFamilyId fields set in InitializeComponent.
        /// </summary>
        private DevExpress.XtraTreeList.TreeList tvListBudget;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnUn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnQuant;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnTotal;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tDescriptions;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribName;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbAddFamily;
        private System.Windows.Forms.ToolStripButton tsbAdArticle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcNumber;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tListColumnParent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlQuantityAutomatic;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlQuantityManual;
        private System.Windows.Forms.GroupBox gbDetails;
        /// <summary>
        /// Shows the rounded, currency-formatted budget total. UpdateBudgetTotal writes to it, and
        /// ApplyLengthRestrictions makes it read-only.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtTotalBudget;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TableLayoutPanel tableLayout;
        private System.Windows.Forms.GroupBox gbClient;
        private System.Windows.Forms.GroupBox gbObra;
        private DevExpress.XtraEditors.TextEdit txtBudgetCountry;
        private DevExpress.XtraEditors.TextEdit txtBudgetCity;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraEditors.TextEdit txtBudgetCep;
        private DevExpress.XtraEditors.TextEdit txtBudgetAddress1;
        private DevExpress.XtraEditors.TextEdit txtBudgetName;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblBudgetAddress1;
        private System.Windows.Forms.Label lblBudgetName;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tColumnOrder;
        private System.Windows.Forms.ToolStripButton tsbRemoveInline;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rteNumber;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblBudgetNumber;
        private DevExpress.XtraEditors.TextEdit txtBudgetNumber;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.DateEdit dateBudget;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rtNumberEdit;
        /// <summary>
        /// Holds the row state images. Slot 0 is the manual image and slot 1 the automatic one,
        /// which match imagemManual and imagemAutomatico.
        /// </summary>
        private DevExpress.Utils.ImageCollection tvImageCollection;
        /// <summary>
        /// Supplies the state-image tooltips through ttp_GetActiveObjectInfo.
        /// </summary>
        private DevExpress.Utils.ToolTipController ttp;

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the current BudgetSync.
        /// </summary>
        public TreeListBudgetSync TreeListBudget { get { return _treeListSync; } }

        #endregion

        #region Contructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FormBudget"/> class.
        /// </summary>
        internal FormBudget()
        {
            // The designer controls must exist before the column formats and the sync object can
            // refer to them.
            this.InitializeComponent();

            this.tListColumnTotal.ApplyCurrencyFormat();
            this.tListColumnValue.ApplyCurrencyFormat();
            this.tListColumnQuant.ApplyNumbersFormat();
            this.tlQuantityManual.ApplyNumbersFormat();
            this.tlQuantityAutomatic.ApplyNumbersFormat();
            // Numeric cells edited through rtNumberEdit, which are price and manual quantity, use
            // the application's decimal-place setting while being edited, not only for display.
            this.rtNumberEdit.EditFormat.Format = new TelsaLor.Metadata.Extensions.NumbersExtension.NumbersFormatter(AppSettings.DecimalPlaces);
            this.rtNumberEdit.EditFormat.FormatType = FormatType.Custom;

            // The two search boxes start hidden as children of the form. The click handlers move,
            // size and show them on demand, one for families and one for articles.
            this._searchControlTmpFamily = new SearchBoxInline { Parent = this, Visible = false };
            this._searchControlTmpArtcile = new SearchBoxInline { Parent = this, Visible = false };
            // The sync object is bound to the tree once here and is shared with the budget
            // generator form through TreeListBudget and the Generate button.
            this._treeListSync = new TreeListBudgetSync(this.tvListBudget);

            // Search box events are wired in Load instead of here, so selections are handled only
            // once the form is being shown.
            this.Load += this.FormBudget_Load;
        }
        #endregion

        /// <summary>
        /// Raised by the current DataSource, which OnDataSourceChanged subscribes to. Only a
        /// BudgetTotal change refreshes the total box, so the displayed total follows
        /// recalculations made by the model.
        /// </summary>
        private void budget_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Budget.BudgetTotal))
            {
                this.UpdateBudgetTotal();
            }
        }

        #region Events

        /// <summary>
        /// Formats are applied again here because OnDataSourceChanged and the constructor may run
        /// before the form is first shown.
        /// </summary>
        private void FormBudget_Load(object sender, EventArgs e)
        {
            this.ApplyFormats();

            // Search controls;
            this._searchControlTmpFamily.OnContextChanged += this.TempFamilySearchBoxInlineChanged;
            this._searchControlTmpArtcile.OnContextChanged += this.TempCompArticleSearchBoxInlineChanged;
        }

        /// <summary>
        /// The open cell edit is committed before anything else, so a pending value is not lost
        /// when the tree changes. The family search box is placed just below the toolbar holding
        /// the clicked button and is as wide as that toolbar. The chosen family comes back through
        /// TempFamilySearchBoxInlineChanged.
        /// </summary>
        private void tsbAddFamily_Click(object sender, EventArgs e)
        {
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();  
            var toolStrip = (sender as ToolStripButton).GetCurrentParent();
            if (toolStrip != null)
            {                
                this._searchControlTmpFamily.Location = new System.Drawing.Point(toolStrip.Location.X, toolStrip.Location.Y + toolStrip.Height);
                this._searchControlTmpFamily.Size = toolStrip.DisplayRectangle.Size;
                this._searchControlTmpFamily.TargetListWindows = ListWindowsEnum.ConfigChapters;
                this._searchControlTmpFamily.CallWindows(true);
            }
        }

        /// <summary>
        /// Adds an empty article row. When the selected row is itself an article, the new row goes
        /// under that article's parent right after it. For example, a selected article with Index 3
        /// gives a new row at index 4 in the same family. Otherwise the new row is appended under
        /// the selected node, with no index.
        /// </summary>
        private void tsbAddCompArticle_Click(object sender, EventArgs e)
        {
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();

            if (this.tvListBudget.Selection.Count == 1)
            {
                this.HasChanges = true;

                var parentTreeListNode = this.tvListBudget.Selection[0];
                int? rowIndex = null;

                if (parentTreeListNode.Tag is BudgetCompArticle)
                {
                    rowIndex = (parentTreeListNode.Tag as BudgetCompArticle).Index + 1;
                    parentTreeListNode = parentTreeListNode.ParentNode;
                }

                var node = this._treeListSync.Add(new BudgetCompArticle(), false, parentTreeListNode, rowIndex);
                node.Selected = true;
            }
            // Called whether or not a row was added, because the article count may now have
            // reached the licence cap.
            this.RefreshToolBar();
        }

        /// <summary>
        /// Removes only when exactly one node is selected. Toolbar state is refreshed afterwards
        /// because both the selection and the article count may have changed.
        /// </summary>
        private void tsbRemovel_Click(object sender, EventArgs e)
        {
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();
            if (this.tvListBudget.Selection.Count == 1)
            {
                this.HasChanges = true;
                this._treeListSync.Remove(this.tvListBudget.Selection[0], false);
            }
            this.RefreshToolBar();
        }
        
        /// <summary>
        /// Called when a family is picked in the family search box. A top-level node is created
        /// from the family's Number and NumberDisplay and is then focused.
        /// </summary>
        private void TempFamilySearchBoxInlineChanged(object selectedObject)
        {
            var confFamily = selectedObject as ConfigFamily;
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();
            this.tvListBudget.FocusedNode = this._treeListSync.CreateParent(confFamily.Number, confFamily.NumberDisplay);
        }
        
        /// <summary>
        /// Called from the inline search opened in the Name column. The picked item may be an
        /// article or a family, depending on which list ribName_ButtonClick targeted.
        /// </summary>
        private void TempCompArticleSearchBoxInlineChanged(object selectedObject)
        {
          
            CompArticle compArticle = selectedObject as CompArticle;
            ConfigFamily confFamily = selectedObject as ConfigFamily;

            if(this.tvListBudget.Selection.Count == 1)
            {
                if(compArticle != null)
                {
                    // An existing article in the selected node is updated in place, keeping its
                    // other values. A new article object is built only when the node holds none.
                    BudgetCompArticle budgetArticle = this.tvListBudget.Selection[0].Tag as BudgetCompArticle;
                    if (budgetArticle == null)
                    {
                        budgetArticle = new BudgetCompArticle()
                        {
                            CompArticleCode = compArticle.Code,
                            Name = compArticle.Name,
                            UnityType = compArticle.UnityType,
                            Price = compArticle.Price
                        };
                    }
                    else
                    {
                        budgetArticle.CompArticleCode = compArticle.Code;
                        budgetArticle.Name = compArticle.Name;
                        budgetArticle.UnityType = compArticle.UnityType;
                        budgetArticle.Price = compArticle.Price;
                    }
                    // Writes the updated object back into the selected node through the sync
                    // object.
                    this._treeListSync.ApplySyncObject(this.tvListBudget.Selection[0], budgetArticle, true);
                }
                else if (confFamily != null)
                {
                    // Families copy only Name and Description, while articles also copy code, unit
                    // type and price.
                    BudgetFamily budgetFamily = this.tvListBudget.Selection[0].Tag as BudgetFamily;
                    if(budgetFamily == null)
                    {
                        budgetFamily = new BudgetFamily()
                        {
                            Name = confFamily.Name,
                            Description = confFamily.Description,
                        };
                    }
                    else
                    {
                        budgetFamily.Name = confFamily.Name;
                        budgetFamily.Description = confFamily.Description;
                    }
                    this._treeListSync.ApplySyncObject(this.tvListBudget.Selection[0],budgetFamily, true);
                }
                this.HasChanges = true;
            }

            // The editor is closed after the node has been replaced, so the cell does not keep
            // showing the old value.
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();
        }

        /// <summary>
        /// Decides per cell whether an editor may open. Nothing is editable without a CAD file. On
        /// an article row, the Description cell is always locked, and the name, unit and price
        /// cells are locked on generated rows, so only quantity and number stay open there. On any
        /// other row, unit, manual quantity and price are locked, and the name is locked only when
        /// the row is generated.
        /// </summary>
        private void tvListBudget_ShowingEditor(object sender, CancelEventArgs e)
        {
            var treeList = sender as TreeList;
            if (treeList != null && treeList.Selection.Count == 1)
            {
                var selectedObject = this._treeListSync.GetNodeObject<object>(treeList.Selection[0]);
                if (!ServiceBusiness.WorkingFile.HasCADFile)
                {
                    e.Cancel = true;
                    return;
                }

                if(selectedObject is BudgetCompArticle)
                {
                    e.Cancel = treeList.FocusedColumn == this.tDescriptions || ((selectedObject as IChild).IsGenerated && (treeList.FocusedColumn == this.tListColumnName || treeList.FocusedColumn == this.tListColumnUn || treeList.FocusedColumn == this.tListColumnValue));
                }
                else
                {
                    e.Cancel = treeList.FocusedColumn == this.tListColumnUn || treeList.FocusedColumn == this.tlQuantityManual || treeList.FocusedColumn == this.tListColumnValue || (treeList.FocusedColumn == this.tListColumnName && (selectedObject as IChild).IsGenerated);
                }
            }
        }

        /// <summary>
        /// Picks the row icon. A Tag that implements IChild with IsGenerated true gets the
        /// automatic image, and every other row, including rows whose Tag is not IChild, gets the
        /// manual image.
        /// </summary>
        private void tvListBudget_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            var node = e.Node;
            var item = node.Tag as IChild;
            if (item != null && item.IsGenerated == true)
            {
                e.Node.StateImageIndex = imagemAutomatico;
                e.NodeImageIndex = imagemAutomatico;
            }
            else
            {
                e.Node.StateImageIndex = imagemManual;
                e.NodeImageIndex = imagemManual;
            }
        }

        /// <summary>
        /// Shows a tooltip only when the mouse is over a tree row's state image. Any index other
        /// than imagemAutomatico falls through to the manual text, because default shares the
        /// manual case.
        /// </summary>
        private void ttp_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == this.tvListBudget)
            {
                TreeListHitInfo hit = this.tvListBudget.CalcHitInfo(e.ControlMousePosition);
                if (hit.HitInfoType == HitInfoType.StateImage)
                {
                    switch (hit.Node.StateImageIndex)
                    {
                        case imagemManual:
                        default:
                            e.Info = new ToolTipControlInfo(hit.Node, Resources.BudgetTreeToolTipManual);
                            break;
                        case imagemAutomatico:
                            e.Info = new ToolTipControlInfo(hit.Node, Resources.BudgetTreeToolTipGenerated);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the matching search box over the Name cell editor. A family row searches the
        /// chapter list and an article row searches the article list. The result arrives in
        /// TempCompArticleSearchBoxInlineChanged.
        /// </summary>
        private void ribName_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtEdit = sender as ButtonEdit;

            if(txtEdit != null)
            {
                //Search Control Instance
                SearchBoxInline searchControl = this.tvListBudget.Selection[0].Tag is BudgetFamily ? this._searchControlTmpFamily : this._searchControlTmpArtcile;

                //Positions the Search Control
                searchControl.Location = new System.Drawing.Point(txtEdit.Location.X, txtEdit.Location.Y + txtEdit.Parent.Location.Y);
                searchControl.Size = txtEdit.DisplayRectangle.Size;

                if (this.tvListBudget.Selection.Count == 1)
                {
                    if (this.tvListBudget.Selection[0].Tag is BudgetFamily)
                    {
                        searchControl.TargetListWindows = ListWindowsEnum.ConfigChapters;
                    }
                    else
                    {
                        searchControl.TargetListWindows = ListWindowsEnum.CompArticles;
                    }
                    searchControl.CallWindows(true);
                }
            }
        }

        /// <summary>
        /// Edits a long description in a modal dialog. The returned text is applied through the
        /// sync object only when the selected row is a family, and only then is the form marked
        /// changed.
        /// </summary>
        private void ribDescription_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var txtEdit = sender as ButtonEdit;
            if (txtEdit != null)
            {
                using (var dlg = new DlgLongTextInput(txtEdit.Text))
                {
                    if(dlg.ShowDialog() == DialogResult.OK)
                    {
                        if (this.tvListBudget.Selection[0].Tag is BudgetFamily)
                        {
                            this.HasChanges = true;
                            this._treeListSync.ChangeDescription(this.tvListBudget.Selection[0], dlg.ReturnText);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Toolbar availability depends on the focused node, so it is recomputed on every focus
        /// change. LoadObjectToView also calls this with null arguments.
        /// </summary>
        private void tvListBudget_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) 
        { 
            this.RefreshToolBar();
        }

        /// <summary>
        /// Turns typed text into a decimal before the cell accepts it, using the current culture.
        /// For example, "12" becomes 12m. Text that does not parse, such as a name, passes through
        /// unchanged.
        /// </summary>
        private void tvListBudget_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            decimal n;
            if (e.Value is string )
            {               
                if(decimal.TryParse((e.Value as string), out n))
                {
                    e.Value = n;
                }
            }
        }

        /// <summary>
        /// On entering the number editor, the displayed NumberDisplay text is replaced with the
        /// node's raw Index, so the user edits the plain integer.
        /// </summary>
        private void rteNumber_Enter(object sender, EventArgs e)
        {
            var txtNumber = sender as TextEdit;
            if (txtNumber != null && this.tvListBudget.Selection.Count == 1)
            {
                txtNumber.Text = (this.tvListBudget.Selection[0].Tag as IAutoNumber).Index.ToString();
            }
        }

        /// <summary>
        /// Blocks keystrokes that would make the text a non-integer. For example, "12" is allowed
        /// and "1a" is rejected. Empty text is allowed here, but rteNumber_Validating refuses to
        /// leave the cell while it is still empty.
        /// </summary>
        private void rteNumber_EditValueChanging(object sender, ChangingEventArgs e)
        {
            int n;
            e.Cancel = e.NewValue != null && !string.IsNullOrEmpty(e.NewValue.ToString()) && !int.TryParse(e.NewValue.ToString(), out n);
        }

        private void rteNumber_Validating(object sender, CancelEventArgs e)
        {
            var txtNumber = sender as TextEdit;
            e.Cancel = txtNumber == null || string.IsNullOrEmpty(txtNumber.Text);
        }

        /// <summary>
        /// Any committed cell edit marks the budget as changed, which SaveData needs before it will
        /// save.
        /// </summary>
        private void tvListBudget_CellValueChanged(object sender, CellValueChangedEventArgs e) 
        { 
            this.HasChanges = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the form read-only except for printing. It disables the header panel, the tree
        /// toolbar, every default toolbar item other than _tsbPrint, and the base form's controls.
        /// </summary>
        private void DisableFunctionalities()
        {
            this.tableLayout.Enabled = false;
            this.toolStrip1.Enabled = false;
            for (int i = 0; i < this.tbsDefault.Items.Count; i++)
            {
                if (this.tbsDefault.Items[i] != _tsbPrint)
                {
                    this.tbsDefault.Items[i].Enabled = false;
                }
            }
            this.EnableControls(false);
        }

        /// <summary>
        /// Builds the report from the current DataSource and shows it in a modal ribbon preview.
        /// Both the report and the print tool are disposed when the preview closes.
        /// </summary>
        private void CreateReport()
        {
            using (ReportBudget report = new ReportBudget(this.DataSource))
            {
                report.CreateDocument();

                // Create the report viewer and show the report.
                using (var printTool = new ReportPrintTool(report))
                {
                    printTool.PreviewRibbonForm.MinimizeBox = false;
                    printTool.ShowRibbonPreviewDialog();
                }
            }
        }

        /// <summary>
        /// Rounds first, then formats. For example, 1234.5678 with 2 decimal places becomes 1234.57
        /// before currency formatting. The text is set through Invoke when the change arrives off
        /// the UI thread, because PropertyChanged may be raised from any thread.
        /// </summary>
        private void UpdateBudgetTotal()
        {
            decimal total = this.DataSource.BudgetTotal;
            var value = Math.Round(total, AppSettings.DecimalPlaces).ToCurrency(AppSettings.DecimalPlaces);
            if (this.txtTotalBudget.InvokeRequired)
            {
                this.txtTotalBudget.Invoke(new Action(() => this.txtTotalBudget.Text = value));
            }
            else
            {
                this.txtTotalBudget.Text = value;
            }
        }

        /// <summary>
        /// Sets the add and remove buttons from the licence and the selection. Licences other than
        /// Pro and Subscription count every article node in the tree. At 10 or more, adding
        /// articles is disabled and the method returns early, which leaves the remove button as it
        /// was.
        /// </summary>
        private void RefreshToolBar()
        {
            var licenseType = SessionUser.LicenseType;
            if (licenseType != LicenseTypeEnum.Pro && licenseType != LicenseTypeEnum.Subscription)
            {
                int articleCount = 0;
                this.tvListBudget.NodesIterator.DoOperation(delegate (TreeListNode n){
                    if (n.Tag is BudgetCompArticle)
                    {
                        articleCount++;
                    }
                });

                if (articleCount >= 10)
                {
                    this.tsbAdArticle.Enabled = false;
                    return;
                }
                this.tsbAdArticle.Enabled = true;
            }


            // With a single selection, a family allows articles unless its child type is Family,
            // and an article row allows adding a sibling. For any other node, the add button keeps
            // its earlier state.
            if(this.tvListBudget.Selection.Count == 1)
            {
                this.tsbRemoveInline.Enabled = true;
                var node = this.tvListBudget.FocusedNode;
                if (node.Tag is BudgetFamily)
                {
                    BudgetFamily budgetFamily = node.Tag as BudgetFamily;

                    switch (budgetFamily.BudgetChildType)
                    {
                        case BudgetChildTypeEnum.NotDefined:
                        {
                            this.tsbAdArticle.Enabled = true;
                            break;
                        }
                        case BudgetChildTypeEnum.Family:
                        {
                            this.tsbAdArticle.Enabled = false;
                            break;
                        }
                        default:
                        {
                            this.tsbAdArticle.Enabled = true;
                            break;
                        }
                    }
                }
                else
                {
                    if(node.Tag is BudgetCompArticle)
                    {
                        this.tsbAdArticle.Enabled = true;
                    }
                }
            }
            else
            {
                this.tsbRemoveInline.Enabled = false;
                this.tsbAdArticle.Enabled = false;
            }
        }
        #endregion
        

        #region Interface overriding
        /// <summary>
        /// Adds the Generate and Print buttons after the base toolbar is built. Generate commits
        /// the pending edit and then hands the shared sync object to the generator form, if that
        /// form is registered as IFormNewWithParams. Print validates, saves and only then builds
        /// the report, so the report reflects saved data.
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            base.ManageToolbarButtons();

            this._tsbGenerate = this.AppendToolBarButton("tsbRefresh", Resources.CalculateBudget, Resources.GerarOrcamento32, (s, e) =>
            {
                this.tvListBudget.CloseEditor();
                this.tvListBudget.EndCurrentEdit();

                var generator = WindowsInstance.Forms[FormWindowsEnum.BudgetGenerator] as IFormNewWithParams;

                generator?.ShowAndLoadNew(this._treeListSync);
                this.RefreshToolBar();
            });

            this._tsbPrint = this.AppendToolBarButton("tsbPrint", Resources.Print, Resources.Print32, (s, e ) =>
            {
                if (this.ValidateView())
                {
                    this.SaveDataPrivate();
                    this.CreateReport();
                }
            });

            this.tbsDefault.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// The handler is moved from the old budget to the new one, so an earlier budget can no
        /// longer overwrite the displayed total. The new value is dereferenced without a null
        /// check.
        /// </summary>
        protected override void OnDataSourceChanged(Budget oldValue, Budget newValue)
        {
            if(oldValue != null)
            {
                oldValue.PropertyChanged -= this.budget_PropertyChanged;
            }

            newValue.PropertyChanged += this.budget_PropertyChanged;

            this.ApplyFormats();
        }

        /// <summary>
        /// After the base load, a working file without a CAD file leaves the form read-only except
        /// for printing.
        /// </summary>
        protected override void LoadObject(Budget budget)
        {
            base.LoadObject(budget);
            if (!ServiceBusiness.WorkingFile.HasCADFile)
            {
                this.DisableFunctionalities();

            }
        }
        #endregion

        /// <summary>
        /// Caps header text lengths, using shared constants for most fields and 200 and 100
        /// characters for the address and city, and makes the total box read-only.
        /// </summary>
        public void ApplyLengthRestrictions()
        {
            this.txtBudgetName.Properties.MaxLength = PropertyConstSizes.NAME;
            this.txtBudgetAddress1.Properties.MaxLength = 200;
            this.txtBudgetCep.Properties.MaxLength = PropertyConstSizes.CEP;
            this.txtBudgetCity.Properties.MaxLength = 100;
            this.txtBudgetCountry.Properties.MaxLength = PropertyConstSizes.COUNTRY;
            this.txtBudgetNumber.Properties.MaxLength = PropertyConstSizes.NUMBER;
            this.txtTotalBudget.Properties.ReadOnly = true;
        }

        /// <summary>
        /// Applies currency formats to the price and total columns and number formats to the three
        /// quantity columns. It is the same set the constructor applies.
        /// </summary>
        public void ApplyFormats()
        {
            this.tListColumnValue.ApplyCurrencyFormat();            
            this.tListColumnTotal.ApplyCurrencyFormat();
            this.tListColumnQuant.ApplyNumbersFormat();
            this.tlQuantityAutomatic.ApplyNumbersFormat();
            this.tlQuantityManual.ApplyNumbersFormat();
        }

        #region IForm implementation
        public Task<Budget> New()
        {
            return BllBudget.CreateNewBudgetAsync();
        }

        /// <summary>
        /// Checks every required field rather than stopping at the first gap, so both name and
        /// number can be flagged at once. Returns false if either is empty.
        /// </summary>
        public bool ValidateView()
        {
            var ret = true;
            if (string.IsNullOrEmpty(this.txtBudgetName.Text))
            {
                this.AddMissing(this.txtBudgetName, this.lblBudgetName);
                ret = false;
            }
            if (string.IsNullOrEmpty(this.txtBudgetNumber.Text))
            {
                this.AddMissing(this.txtBudgetNumber, this.lblBudgetNumber);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// The open cell editor is closed first, so a pending tree edit is committed before the
        /// header fields are copied into the budget.
        /// </summary>
        public void WriteViewToObject(Budget ob)
        {
            this.tvListBudget.CloseEditor();
            this.tvListBudget.EndCurrentEdit();

            ob.BudgetDate = this.dateBudget.DateTime;
            ob.Name = this.txtBudgetName.Text;
            ob.BudgetAddress1 = this.txtBudgetAddress1.Text;
            ob.BudgetCEP = this.txtBudgetCep.Text;
            ob.BudgetCity = this.txtBudgetCity.Text;
            ob.BudgetCountry = this.txtBudgetCountry.Text;
            ob.BudgetNumber = this.txtBudgetNumber.Text;
        }

        /// <summary>
        /// Calls the save only when something changed. Otherwise the same budget is returned as an
        /// already completed task.
        /// </summary>
        public Task<Budget> SaveData(Budget ob)
        {
            if (this.HasChanges)
            {
                return BllBudget.SaveBudgetAsync(ob);
            }
            return Task.FromResult(ob);
        }

        /// <summary>
        /// Fills the header and total, then rebuilds the tree from the budget between BeginUpdate
        /// and EndUpdate, so the tree redraws once. The toolbar refresh runs before EndUpdate so
        /// the buttons match the new tree.
        /// </summary>
        public void LoadObjectToView(Budget ob)
        {
            this.dateBudget.DateTime = ob.BudgetDate;
            this.txtBudgetName.Text = ob.Name;
            this.txtBudgetAddress1.Text = ob.BudgetAddress1;
            this.txtBudgetCep.Text = ob.BudgetCEP;
            this.txtBudgetCity.Text = ob.BudgetCity;
            this.txtBudgetCountry.Text = ob.BudgetCountry;
            this.txtBudgetNumber.Text = ob.BudgetNumber;
            this.UpdateBudgetTotal();

            this.tvListBudget.BeginUpdate();
            this._treeListSync.ResetBudget(ob);

            this.txtBudgetName.Focus();

            this.tvListBudget_FocusedNodeChanged(null, null);

            this.tvListBudget.EndUpdate();
        }

        #endregion
        #region IFormKeyLoad Implementation
        public Task<Budget> LoadFromKey(Guid key)
        {
            return BllBudget.GetBudgetByGuidAsync(key);
        }

        /// <summary>
        /// Fetches the most recent budget in the background and shows it in the continuation, with
        /// false as the second argument of ShowAndLoad.
        /// </summary>
        public void ShowLast()
        {
            Threads.RunAsync<Budget>(
                () => BllBudget.GetLastAsync(),
                t => this.ShowAndLoad(t.Result, false));
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns the image collection and tooltip controller,
        /// before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The tree shows a row in bold when Parent is null, which is a top-level
        /// row. It also bolds a child row that has no quantity, unit or price. Both rules are
        /// driven by the Parent and Name columns. The state image list and tooltip controller are
        /// attached here, as are the tree, editor and button event handlers used above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBudget));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule treeListFormatRule1 = new DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression1 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
            DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule treeListFormatRule2 = new DevExpress.XtraTreeList.StyleFormatConditions.TreeListFormatRule();
            DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression2 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
            this.tListColumnParent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tListColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ribName = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.tvListBudget = new DevExpress.XtraTreeList.TreeList();
            this.tListColumnUn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tListColumnValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rtNumberEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tListColumnTotal = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tDescriptions = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ribDescription = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.tlcNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rteNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tlQuantityAutomatic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlQuantityManual = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tListColumnQuant = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tColumnOrder = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tvImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.ttp = new DevExpress.Utils.ToolTipController(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAddFamily = new System.Windows.Forms.ToolStripButton();
            this.tsbAdArticle = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbRemoveInline = new System.Windows.Forms.ToolStripButton();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem9 = new DevExpress.XtraBars.BarButtonItem();
            this.gbDetails = new System.Windows.Forms.GroupBox();
            this.txtTotalBudget = new DevExpress.XtraEditors.TextEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.tableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.gbClient = new System.Windows.Forms.GroupBox();
            this.dateBudget = new DevExpress.XtraEditors.DateEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.lblBudgetNumber = new System.Windows.Forms.Label();
            this.txtBudgetNumber = new DevExpress.XtraEditors.TextEdit();
            this.gbObra = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtBudgetCountry = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.txtBudgetCity = new DevExpress.XtraEditors.TextEdit();
            this.txtBudgetCep = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtBudgetAddress1 = new DevExpress.XtraEditors.TextEdit();
            this.lblBudgetName = new System.Windows.Forms.Label();
            this.txtBudgetName = new DevExpress.XtraEditors.TextEdit();
            this.lblBudgetAddress1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ribName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvListBudget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtNumberEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rteNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvImageCollection)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.gbDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTotalBudget.Properties)).BeginInit();
            this.tableLayout.SuspendLayout();
            this.gbClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateBudget.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateBudget.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetNumber.Properties)).BeginInit();
            this.gbObra.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCountry.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCep.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetAddress1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tListColumnParent
            // 
            resources.ApplyResources(this.tListColumnParent, "tListColumnParent");
            this.tListColumnParent.FieldName = "Parent";
            this.tListColumnParent.Name = "tListColumnParent";
            this.tListColumnParent.OptionsColumn.AllowEdit = false;
            this.tListColumnParent.OptionsColumn.AllowSort = false;
            // 
            // tListColumnName
            // 
            this.tListColumnName.AppearanceCell.Options.UseTextOptions = true;
            this.tListColumnName.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.tListColumnName, "tListColumnName");
            this.tListColumnName.ColumnEdit = this.ribName;
            this.tListColumnName.FieldName = "Name";
            this.tListColumnName.Name = "tListColumnName";
            this.tListColumnName.OptionsColumn.AllowSort = false;
            this.tListColumnName.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowOnlyInEditor;
            // 
            // ribName
            // 
            resources.ApplyResources(this.ribName, "ribName");
            this.ribName.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ribName.Buttons"))), resources.GetString("ribName.Buttons1"), ((int)(resources.GetObject("ribName.Buttons2"))), ((bool)(resources.GetObject("ribName.Buttons3"))), ((bool)(resources.GetObject("ribName.Buttons4"))), ((bool)(resources.GetObject("ribName.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("ribName.Buttons6"))), Resources.SaveNew32, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("ribName.Buttons7"), resources.GetObject("ribName.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ribName.Buttons9"))), ((bool)(resources.GetObject("ribName.Buttons10"))))});
            this.ribName.MaxLength = 200;
            this.ribName.Name = "ribName";
            this.ribName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribName_ButtonClick);
            // 
            // tvListBudget
            // 
            this.tvListBudget.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("tvListBudget.Appearance.FocusedCell.BackColor")));
            this.tvListBudget.Appearance.FocusedCell.Font = ((System.Drawing.Font)(resources.GetObject("tvListBudget.Appearance.FocusedCell.Font")));
            this.tvListBudget.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("tvListBudget.Appearance.FocusedCell.ForeColor")));
            this.tvListBudget.Appearance.FocusedCell.Options.UseBackColor = true;
            this.tvListBudget.Appearance.FocusedCell.Options.UseFont = true;
            this.tvListBudget.Appearance.FocusedCell.Options.UseForeColor = true;
            this.tvListBudget.AppearancePrint.EvenRow.Options.UseTextOptions = true;
            this.tvListBudget.AppearancePrint.EvenRow.TextOptions.Trimming = DevExpress.Utils.Trimming.Word;
            this.tvListBudget.AppearancePrint.EvenRow.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tvListBudget.AppearancePrint.GroupFooter.Options.UseTextOptions = true;
            this.tvListBudget.AppearancePrint.GroupFooter.TextOptions.Trimming = DevExpress.Utils.Trimming.Word;
            this.tvListBudget.AppearancePrint.GroupFooter.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tvListBudget.AppearancePrint.HeaderPanel.BackColor = ((System.Drawing.Color)(resources.GetObject("tvListBudget.AppearancePrint.HeaderPanel.BackColor")));
            this.tvListBudget.AppearancePrint.HeaderPanel.ForeColor = ((System.Drawing.Color)(resources.GetObject("tvListBudget.AppearancePrint.HeaderPanel.ForeColor")));
            this.tvListBudget.AppearancePrint.HeaderPanel.Options.UseBackColor = true;
            this.tvListBudget.AppearancePrint.HeaderPanel.Options.UseForeColor = true;
            this.tvListBudget.AppearancePrint.Lines.Options.UseTextOptions = true;
            this.tvListBudget.AppearancePrint.Lines.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.tvListBudget.AppearancePrint.Preview.Options.UseTextOptions = true;
            this.tvListBudget.AppearancePrint.Preview.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.tvListBudget.AppearancePrint.Preview.TextOptions.HotkeyPrefix = DevExpress.Utils.HKeyPrefix.Show;
            this.tvListBudget.AppearancePrint.Preview.TextOptions.Trimming = DevExpress.Utils.Trimming.Word;
            this.tvListBudget.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tListColumnName,
            this.tListColumnUn,
            this.tListColumnValue,
            this.tListColumnTotal,
            this.tDescriptions,
            this.tlcNumber,
            this.tlQuantityAutomatic,
            this.tlQuantityManual,
            this.tListColumnQuant,
            this.tListColumnParent,
            this.tColumnOrder});
            this.tvListBudget.CustomizationFormBounds = new System.Drawing.Rectangle(1023, 363, 216, 209);
            resources.ApplyResources(this.tvListBudget, "tvListBudget");
            treeListFormatRule1.ApplyToRow = true;
            treeListFormatRule1.Column = this.tListColumnParent;
            treeListFormatRule1.ColumnApplyTo = this.tListColumnName;
            treeListFormatRule1.Name = "FirstRow";
            formatConditionRuleExpression1.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("resource.BackColor")));
            formatConditionRuleExpression1.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("resource.BorderColor")));
            formatConditionRuleExpression1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font")));
            formatConditionRuleExpression1.Appearance.Options.UseBackColor = true;
            formatConditionRuleExpression1.Appearance.Options.UseBorderColor = true;
            formatConditionRuleExpression1.Appearance.Options.UseFont = true;
            formatConditionRuleExpression1.Expression = "IsNull([Parent])";
            formatConditionRuleExpression1.PredefinedName = "Bold Text";
            treeListFormatRule1.Rule = formatConditionRuleExpression1;
            treeListFormatRule2.ApplyToRow = true;
            treeListFormatRule2.Column = this.tListColumnName;
            treeListFormatRule2.ColumnApplyTo = this.tListColumnName;
            treeListFormatRule2.Name = "FirstRowOfChilds";
            formatConditionRuleExpression2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("resource.Font1")));
            formatConditionRuleExpression2.Appearance.Options.UseFont = true;
            formatConditionRuleExpression2.Expression = "Not IsNull([Parent]) And (IsNull([Quantity]) And IsNull([UnityType]) And IsNull([Price]))";
            formatConditionRuleExpression2.PredefinedName = "Bold Text";
            treeListFormatRule2.Rule = formatConditionRuleExpression2;
            this.tvListBudget.FormatRules.Add(treeListFormatRule1);
            this.tvListBudget.FormatRules.Add(treeListFormatRule2);
            this.tvListBudget.KeyFieldName = "BudgetFamilyId";
            this.tvListBudget.Name = "tvListBudget";
            this.tvListBudget.OptionsBehavior.PopulateServiceColumns = true;
            this.tvListBudget.OptionsBehavior.ShowEditorOnMouseUp = true;
            this.tvListBudget.OptionsPrint.PrintFilledTreeIndent = true;
            this.tvListBudget.OptionsPrint.PrintHorzLines = false;
            this.tvListBudget.OptionsPrint.PrintImages = false;
            this.tvListBudget.OptionsPrint.PrintTreeButtons = false;
            this.tvListBudget.OptionsPrint.PrintVertLines = false;
            this.tvListBudget.ParentFieldName = "ParentBudgetFamilyId";
            this.tvListBudget.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ribName,
            this.ribDescription,
            this.rteNumber,
            this.rtNumberEdit});
            this.tvListBudget.StateImageList = this.tvImageCollection;
            this.tvListBudget.ToolTipController = this.ttp;
            this.tvListBudget.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.tvListBudget_GetStateImage);
            this.tvListBudget.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tvListBudget_FocusedNodeChanged);
            this.tvListBudget.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.tvListBudget_ValidatingEditor);
            this.tvListBudget.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tvListBudget_CellValueChanged);
            this.tvListBudget.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tvListBudget_ShowingEditor);
            // 
            // tListColumnUn
            // 
            resources.ApplyResources(this.tListColumnUn, "tListColumnUn");
            this.tListColumnUn.FieldName = "UnityType";
            this.tListColumnUn.Name = "tListColumnUn";
            this.tListColumnUn.OptionsColumn.AllowSort = false;
            this.tListColumnUn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            // 
            // tListColumnValue
            // 
            resources.ApplyResources(this.tListColumnValue, "tListColumnValue");
            this.tListColumnValue.ColumnEdit = this.rtNumberEdit;
            this.tListColumnValue.FieldName = "Price";
            this.tListColumnValue.Name = "tListColumnValue";
            this.tListColumnValue.OptionsColumn.AllowSort = false;
            this.tListColumnValue.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            // 
            // rtNumberEdit
            // 
            resources.ApplyResources(this.rtNumberEdit, "rtNumberEdit");
            this.rtNumberEdit.Name = "rtNumberEdit";
            // 
            // tListColumnTotal
            // 
            resources.ApplyResources(this.tListColumnTotal, "tListColumnTotal");
            this.tListColumnTotal.FieldName = "Total";
            this.tListColumnTotal.Name = "tListColumnTotal";
            this.tListColumnTotal.OptionsColumn.AllowEdit = false;
            this.tListColumnTotal.OptionsColumn.AllowSort = false;
            this.tListColumnTotal.OptionsColumn.ReadOnly = true;
            this.tListColumnTotal.ShowUnboundExpressionMenu = true;
            this.tListColumnTotal.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            // 
            // tDescriptions
            // 
            resources.ApplyResources(this.tDescriptions, "tDescriptions");
            this.tDescriptions.ColumnEdit = this.ribDescription;
            this.tDescriptions.FieldName = "Description";
            this.tDescriptions.Name = "tDescriptions";
            this.tDescriptions.OptionsColumn.AllowSort = false;
            this.tDescriptions.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowOnlyInEditor;
            // 
            // ribDescription
            // 
            resources.ApplyResources(this.ribDescription, "ribDescription");
            this.ribDescription.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ribDescription.Name = "ribDescription";
            this.ribDescription.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribDescription_ButtonClick);
            // 
            // tlcNumber
            // 
            resources.ApplyResources(this.tlcNumber, "tlcNumber");
            this.tlcNumber.ColumnEdit = this.rteNumber;
            this.tlcNumber.FieldName = "NumberDisplay";
            this.tlcNumber.Name = "tlcNumber";
            this.tlcNumber.OptionsColumn.AllowSort = false;
            // 
            // rteNumber
            // 
            this.rteNumber.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.rteNumber, "rteNumber");
            this.rteNumber.Name = "rteNumber";
            this.rteNumber.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.rteNumber_EditValueChanging);
            this.rteNumber.Enter += new System.EventHandler(this.rteNumber_Enter);
            this.rteNumber.Validating += new System.ComponentModel.CancelEventHandler(this.rteNumber_Validating);
            // 
            // tlQuantityAutomatic
            // 
            resources.ApplyResources(this.tlQuantityAutomatic, "tlQuantityAutomatic");
            this.tlQuantityAutomatic.FieldName = "QuantityAutomatic";
            this.tlQuantityAutomatic.Name = "tlQuantityAutomatic";
            this.tlQuantityAutomatic.OptionsColumn.AllowEdit = false;
            this.tlQuantityAutomatic.OptionsColumn.AllowSort = false;
            this.tlQuantityAutomatic.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            // 
            // tlQuantityManual
            // 
            resources.ApplyResources(this.tlQuantityManual, "tlQuantityManual");
            this.tlQuantityManual.ColumnEdit = this.rtNumberEdit;
            this.tlQuantityManual.FieldName = "QuantityManual";
            this.tlQuantityManual.Name = "tlQuantityManual";
            this.tlQuantityManual.OptionsColumn.AllowSort = false;
            this.tlQuantityManual.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            // 
            // tListColumnQuant
            // 
            resources.ApplyResources(this.tListColumnQuant, "tListColumnQuant");
            this.tListColumnQuant.FieldName = "Quantity";
            this.tListColumnQuant.Name = "tListColumnQuant";
            this.tListColumnQuant.OptionsColumn.AllowEdit = false;
            this.tListColumnQuant.OptionsColumn.AllowSort = false;
            this.tListColumnQuant.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Decimal;
            // 
            // tColumnOrder
            // 
            resources.ApplyResources(this.tColumnOrder, "tColumnOrder");
            this.tColumnOrder.FieldName = "Index";
            this.tColumnOrder.Name = "tColumnOrder";
            this.tColumnOrder.OptionsColumn.AllowEdit = false;
            this.tColumnOrder.OptionsColumn.ReadOnly = true;
            // 
            // tvImageCollection
            // 
            this.tvImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("tvImageCollection.ImageStream")));
            this.tvImageCollection.Images.SetKeyName(0, "RowTypeManual16.png");
            this.tvImageCollection.Images.SetKeyName(1, "RowTypeAutomatic16.png");
            // 
            // ttp
            // 
            this.ttp.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.ttp_GetActiveObjectInfo);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddFamily,
            this.tsbAdArticle,
            this.toolStripSeparator3,
            this.tsbRemoveInline});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbAddFamily
            // 
            this.tsbAddFamily.ForeColor = System.Drawing.Color.Black;
            this.tsbAddFamily.Image = Resources.AdChapter32;
            resources.ApplyResources(this.tsbAddFamily, "tsbAddFamily");
            this.tsbAddFamily.Name = "tsbAddFamily";
            this.tsbAddFamily.Click += new System.EventHandler(this.tsbAddFamily_Click);
            // 
            // tsbAdArticle
            // 
            resources.ApplyResources(this.tsbAdArticle, "tsbAdArticle");
            this.tsbAdArticle.ForeColor = System.Drawing.Color.Black;
            this.tsbAdArticle.Image = Resources.Articles32;
            this.tsbAdArticle.Name = "tsbAdArticle";
            this.tsbAdArticle.Click += new System.EventHandler(this.tsbAddCompArticle_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // tsbRemoveInline
            // 
            resources.ApplyResources(this.tsbRemoveInline, "tsbRemoveInline");
            this.tsbRemoveInline.ForeColor = System.Drawing.Color.Black;
            this.tsbRemoveInline.Image = Resources.Remove32;
            this.tsbRemoveInline.Name = "tsbRemoveInline";
            this.tsbRemoveInline.Click += new System.EventHandler(this.tsbRemovel_Click);
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 126;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // barButtonItem4
            // 
            resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
            this.barButtonItem4.Id = 126;
            this.barButtonItem4.Name = "barButtonItem4";
            this.barButtonItem4.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // barButtonItem5
            // 
            resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
            this.barButtonItem5.Id = 126;
            this.barButtonItem5.Name = "barButtonItem5";
            this.barButtonItem5.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // barButtonItem9
            // 
            this.barButtonItem9.Id = 126;
            this.barButtonItem9.Name = "barButtonItem9";
            this.barButtonItem9.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // gbDetails
            // 
            resources.ApplyResources(this.gbDetails, "gbDetails");
            this.gbDetails.Controls.Add(this.txtTotalBudget);
            this.gbDetails.Controls.Add(this.label11);
            this.gbDetails.Name = "gbDetails";
            this.gbDetails.TabStop = false;
            // 
            // txtTotalBudget
            // 
            resources.ApplyResources(this.txtTotalBudget, "txtTotalBudget");
            this.txtTotalBudget.Name = "txtTotalBudget";
            this.txtTotalBudget.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("txtTotalBudget.Properties.Appearance.BackColor")));
            this.txtTotalBudget.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("txtTotalBudget.Properties.Appearance.Font")));
            this.txtTotalBudget.Properties.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("txtTotalBudget.Properties.Appearance.ForeColor")));
            this.txtTotalBudget.Properties.Appearance.Options.UseBackColor = true;
            this.txtTotalBudget.Properties.Appearance.Options.UseFont = true;
            this.txtTotalBudget.Properties.Appearance.Options.UseForeColor = true;
            this.txtTotalBudget.Properties.Appearance.Options.UseTextOptions = true;
            this.txtTotalBudget.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.txtTotalBudget.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Name = "label11";
            // 
            // tableLayout
            // 
            resources.ApplyResources(this.tableLayout, "tableLayout");
            this.tableLayout.Controls.Add(this.gbDetails, 2, 0);
            this.tableLayout.Controls.Add(this.gbClient, 0, 0);
            this.tableLayout.Controls.Add(this.gbObra, 1, 0);
            this.tableLayout.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.tableLayout.Name = "tableLayout";
            // 
            // gbClient
            // 
            resources.ApplyResources(this.gbClient, "gbClient");
            this.gbClient.Controls.Add(this.dateBudget);
            this.gbClient.Controls.Add(this.label13);
            this.gbClient.Controls.Add(this.lblBudgetNumber);
            this.gbClient.Controls.Add(this.txtBudgetNumber);
            this.gbClient.ForeColor = System.Drawing.Color.Black;
            this.gbClient.Name = "gbClient";
            this.gbClient.TabStop = false;
            // 
            // dateBudget
            // 
            resources.ApplyResources(this.dateBudget, "dateBudget");
            this.dateBudget.Name = "dateBudget";
            this.dateBudget.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateBudget.Properties.Buttons"))))});
            this.dateBudget.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateBudget.Properties.CalendarTimeProperties.Buttons"))))});
            this.dateBudget.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.ForeColor = System.Drawing.Color.Black;
            this.label13.Name = "label13";
            // 
            // lblBudgetNumber
            // 
            resources.ApplyResources(this.lblBudgetNumber, "lblBudgetNumber");
            this.lblBudgetNumber.ForeColor = System.Drawing.Color.Black;
            this.lblBudgetNumber.Name = "lblBudgetNumber";
            // 
            // txtBudgetNumber
            // 
            resources.ApplyResources(this.txtBudgetNumber, "txtBudgetNumber");
            this.txtBudgetNumber.Name = "txtBudgetNumber";
            // 
            // gbObra
            // 
            resources.ApplyResources(this.gbObra, "gbObra");
            this.gbObra.Controls.Add(this.tableLayoutPanel1);
            this.gbObra.ForeColor = System.Drawing.Color.Black;
            this.gbObra.Name = "gbObra";
            this.gbObra.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.txtBudgetCountry);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.txtBudgetCity);
            this.panel2.Controls.Add(this.txtBudgetCep);
            this.panel2.Controls.Add(this.label5);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // txtBudgetCountry
            // 
            resources.ApplyResources(this.txtBudgetCountry, "txtBudgetCountry");
            this.txtBudgetCountry.Name = "txtBudgetCountry";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtBudgetCity
            // 
            resources.ApplyResources(this.txtBudgetCity, "txtBudgetCity");
            this.txtBudgetCity.Name = "txtBudgetCity";
            // 
            // txtBudgetCep
            // 
            resources.ApplyResources(this.txtBudgetCep, "txtBudgetCep");
            this.txtBudgetCep.Name = "txtBudgetCep";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.txtBudgetAddress1);
            this.panel1.Controls.Add(this.lblBudgetName);
            this.panel1.Controls.Add(this.txtBudgetName);
            this.panel1.Controls.Add(this.lblBudgetAddress1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txtBudgetAddress1
            // 
            resources.ApplyResources(this.txtBudgetAddress1, "txtBudgetAddress1");
            this.txtBudgetAddress1.Name = "txtBudgetAddress1";
            // 
            // lblBudgetName
            // 
            resources.ApplyResources(this.lblBudgetName, "lblBudgetName");
            this.lblBudgetName.Name = "lblBudgetName";
            // 
            // txtBudgetName
            // 
            resources.ApplyResources(this.txtBudgetName, "txtBudgetName");
            this.txtBudgetName.Name = "txtBudgetName";
            // 
            // lblBudgetAddress1
            // 
            resources.ApplyResources(this.lblBudgetAddress1, "lblBudgetAddress1");
            this.lblBudgetAddress1.Name = "lblBudgetAddress1";
            // 
            // FormBudget
            // 
            this.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("FormBudget.Appearance.ForeColor")));
            this.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvListBudget);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.tableLayout);
            this.Name = "FormBudget";
            this.Controls.SetChildIndex(this.tableLayout, 0);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.tvListBudget, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ribName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvListBudget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rtNumberEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rteNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvImageCollection)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.gbDetails.ResumeLayout(false);
            this.gbDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTotalBudget.Properties)).EndInit();
            this.tableLayout.ResumeLayout(false);
            this.gbClient.ResumeLayout(false);
            this.gbClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateBudget.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateBudget.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetNumber.Properties)).EndInit();
            this.gbObra.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCountry.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetCep.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetAddress1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtBudgetName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
