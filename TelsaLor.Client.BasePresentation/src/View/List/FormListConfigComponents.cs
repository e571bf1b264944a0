/*
 * Edits one configuration object: a filter over drawing entities (layer, type, colour, line type,
 * block name, text contents, two attributes and one advanced property) together with a grid of
 * articles attached to it. LoadLayers builds the left tree from the drawing's layers, with each
 * saved configuration hung under its layer node; clicking a node or pressing Enter loads that
 * configuration, and picking an entity in the embedded CAD viewer loads the configuration that
 * matches it. LoadObjectToView clears the view, focuses the layer, fills every drop-down
 * asynchronously through SyncFieldsAsync, and only then selects the stored values; a stored value
 * missing from the loaded items raises InvalidLoadedObject. EnableDisableFields switches fields on
 * or off by object type, and WriteViewToObject reads the view back for saving or for counting
 * matches. _allObjects, _invalidRowColumns and the Loading state of the base form are shared
 * across these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Interfaces.Generic;
using TelsaLor.Client.BasePresentation.Model;

using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.BusinessLayer.Properties;
using TelsaLor.Client.BusinessLayer.Service;

using TelsaLor.Client.DataLayer.Configuration;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;

using TelsaLor.Client.Model;

using TelsaLor.Metadata.Const;
using TelsaLor.Metadata.Enums;
using TelsaLor.Metadata.Helpers;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace TelsaLor.Client.BasePresentation.View.List
{
    /// <summary>
    /// Form colocar Articulo en Configuracion
    /// </summary>
    public partial class FormListConfigComponents : BaseEditForm<ConfigObject>, IFormKeyControlChanceForceLoading<int, ConfigObject>, IFormSaveAndNew<ConfigObject>, IFormRemove<ConfigObject>, IFormDontCloseAtRemove, IFormAsyncRequirements, IAlwaysOpen
    {
        #region Private Fields

        #region Temp SearchControl

        /// <summary>
        /// Hidden inline search box for the structure column, shown under the cell by
        /// MoveSearchBox; its selection comes back through TempSearchBoxInlineChanged.
        /// </summary>
        private readonly SearchBoxInline _searchControlTmpStructure;
        /// <summary>
        /// Hidden inline search box for the article column, positioned and fed the same way as the
        /// structure box.
        /// </summary>
        private readonly SearchBoxInline _searchControlTmpCompArticle;

        #endregion

        /// <summary>
        /// Created by ManageToolbarButtons; enabled only while a saved configuration is loaded, and
        /// disabled again after a removal.
        /// </summary>
        private ToolStripButton _tsbCopyComponent;
        private ToolStripButton _tsbCopyComponentLayer;

        /// <summary>
        /// Drawing viewer taken from ServiceBusiness; it is embedded in pViewControl only when it
        /// is a Control, and every filter, highlight and visibility change goes through it.
        /// </summary>
        private readonly ICADViewer _CADExploreVC;
        /// <summary>
        /// All configurations, loaded in LoadLayers; SaveData adds newly created ones and
        /// RemoveCompleted takes removed ones out.
        /// </summary>
        private List<ConfigObject> _allObjects;
        private bool _invalidLoadedObject;

        /// <summary>
        /// Show/hide toggle for the drawing's objects, configured and added to the default toolbar
        /// by AddDrawButtons.
        /// </summary>
        private ToolStripButton tsbHideShow = new ToolStripButton();

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// True when a loaded configuration names a value that the current drawing's lists do not
        /// contain; SetSelectedItem sets it while the stored values are applied.
        /// </summary>
        public bool InvalidLoadedObject
        {
            get { return _invalidLoadedObject; }
            // The setter also shows or hides the warning panel, so the panel always matches the
            // flag.
            private set
            {
                _invalidLoadedObject = value;
                pnlInvalidConfiguration.Visible = _invalidLoadedObject;
            }
        }

        /// <summary>
        /// Any edit clears the invalid-configuration warning, because from then on the view holds
        /// what the user picked and no longer what was stored.
        /// </summary>
        public override bool HasChanges
        {
            get { return base.HasChanges; }
            set
            {
                base.HasChanges = value;
                // Only a change to true clears the flag; resetting to false, as
                // ClearEverything(true) does, leaves it unchanged.
                if (base.HasChanges)
                    InvalidLoadedObject = false;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Wiring order matters: InitializeComponent must run before the designer controls are
        /// moved or formatted, and the CAD viewer must be embedded before LoadLayers fills the
        /// tree.
        /// </summary>
        internal FormListConfigComponents()
        {
            InitializeComponent();
            // The base form's default toolbar is moved into the right-hand panel of
            // splitContainer3, so it sits beside the layer tree and not across the whole form.
            Controls.Remove(tbsDefault);
            splitContainer3.Panel2.Controls.Add(tbsDefault);
            // Quantity and length edit with the shared custom number format in place of the
            // designer's N2, so values are typed the same way they are displayed elsewhere.
            var numberFormat = NumbersFormExtension.GetCustomFormat();
            NumbersFormExtension.ApplyNumbersFormat(this.gcQuantity);
            this.gcQuantity.ColumnEdit.EditFormat.FormatString = numberFormat;
            this.gcQuantity.ColumnEdit.EditFormat.FormatType = FormatType.Custom;

            NumbersFormExtension.ApplyNumbersFormat(this.gcLengthValue);
            this.gcLengthValue.ColumnEdit.EditFormat.FormatString = numberFormat;
            this.gcLengthValue.ColumnEdit.EditFormat.FormatType = FormatType.Custom;

            NumbersFormExtension.ApplyNumbersFormat(this.gcMultiplier);
            // The multiplier column is display only; CustomRowCellEditForEditing also skips it
            // when deciding whether to add a new row.
            this.gcMultiplier.OptionsColumn.AllowEdit = false;
            //Instanciamos el SearchControl y lo añadimos a la forma para darle una visibilidad global y ocultarlo desde el inicio
            _searchControlTmpStructure = new SearchBoxInline() { Parent = this, Visible = false, TargetListWindows = ListWindowsEnum.ConfigChapters };
            // Both search boxes report through the same handler, which tells them apart by the
            // type of the selected object.
            _searchControlTmpStructure.OnContextChanged += new SearchBoxInline.ContextChanged(TempSearchBoxInlineChanged);

            _searchControlTmpCompArticle = new SearchBoxInline() { Parent = this, Visible = false, TargetListWindows = ListWindowsEnum.CompArticles };
            _searchControlTmpCompArticle.OnContextChanged += new SearchBoxInline.ContextChanged(TempSearchBoxInlineChanged);

            // A viewer that is not a Control is not placed on the form and gets no selection
            // handler, so picking entities in it will not load anything here.
            _CADExploreVC = ServiceBusiness.Instance.CADGetViewControl();
            var vcContent = _CADExploreVC as Control;
            if (vcContent != null)
            {
                pViewControl.Controls.Add(vcContent);
                _CADExploreVC.ObjectSelectionChanged += _viewControl_ObjectSelectionChanged;
            }

            // Puts the placeholder captions into the attribute and property combos while they are
            // still empty.
            AddLabelsToComboBoxFields();

            //Botones
            AddDrawButtons();

            //splitcontainers
            splitContainer1.SplitterWidth = 5;
            // Both splitters get the same 5-pixel width; MoveSearchBox relies on splitContainer2's
            // panel height when it places the search boxes.
            splitContainer2.SplitterWidth = 5;

            // Only for columns
            gvConfig.BorderStyle = BorderStyles.NoBorder;

            // The event belongs to the ServiceBusiness singleton, so HandleReloadCADFile
            // unsubscribes itself once the form has been disposed.
            ServiceBusiness.Instance.ReloadedCADFile += HandleReloadCADFile;
            LoadLayers();
        }

        /// <summary>
        /// Caps the free-text inputs: the name uses the shared name size constant, contents 200
        /// characters, the attribute and property values 100 each.
        /// </summary>
        public void ApplyLengthRestrictions()
        {
            txtName.Properties.MaxLength = PropertyConstSizes.NAME;
            tbContents.Properties.MaxLength = 200;
            tbAdvanced1.Properties.MaxLength = 100;
            tbAttribute1.Properties.MaxLength = 100;
            tbAttribute2.Properties.MaxLength = 100;
        }

        #endregion

        #region IForm-Object elements and validations

        /// <summary>
        /// Checks the layer, the name and the type, then every article row; it returns the result
        /// of the last row check, so with no article rows the result is false and the
        /// missing-articles message appears.
        /// </summary>
        public bool ValidateView()
        {
            var result = true;
            var rowResults = false;
            // VALIDACIONES
            //
            //valida el dropdown layer
            if (string.IsNullOrEmpty(tlLayers.GetCurrentLayerName()))
            {
                // The tree has no label control, so the layer column caption names the missing
                // field.
                AddMissing(tlLayers, gcLayer.Caption);
                result = false;
            }

            //valida el edittext Name
            if (string.IsNullOrEmpty(txtName.Text))
            {
                AddMissing(txtName, lName);
                result = false;
            }

            //valida el dropdown Type
            if (cbType.SelectedItem == null || string.IsNullOrEmpty(cbType.SelectedItem.ToString()))
            {
                AddMissing(cbType, lType);
                result = false;
            }

            // Commits any open cell edit first, so a value still being typed counts during
            // validation.
            gvConfig.CloseEditor();
            for (int i = 0; i < gvConfig.DataRowCount; i++)
            {
                // ValidateRow runs before the && so every row gets checked and marked even after
                // an earlier failure; a header failure (result false) makes every row result false
                // as well.
                rowResults = ValidateRow(gvConfig, i) && result;
                result = rowResults;
            }

            if (rowResults)
            {
                // Every row passed, so the error marks drawn by gvConfig_CustomDrawCell are
                // removed.
                _invalidRowColumns.Clear();
            }
            else
            {
                ShowMessage(TelsaLor.Client.BasePresentation.Properties.Resources.MissingArticles, MessageBoxIcon.Information);
            }

            return rowResults;
        }

        /// <summary>
        /// Used by the base form on save; it unbinds the article grid afterwards, and SaveData
        /// rebinds it if the save fails.
        /// </summary>
        public void WriteViewToObject(ConfigObject ob)
        {
            WriteViewToObject(ob, true);
        }

        /// <summary>
        /// isAsync false (used by ShowSearchResult) keeps the grid bound, so a match count does not
        /// wipe the article list.
        /// </summary>
        public void WriteViewToObject(ConfigObject ob, bool isAsync)
        {
            ob.Name = txtName.Text;
            ob.LayerName = tlLayers.GetCurrentLayerName();
            ob.Type = cbType.SelectedItem as CadObjectTypeEnum?;
            // Stores the colour item's value as text, or null when no colour is selected.
            ob.Color = (cbColor.SelectedItem as ImageComboBoxItem)?.Value.ToString();
            ob.LineType = cbLineType.SelectedItem as string;
            ob.BlockName = cbBlockName.SelectedItem as string;
            ob.Contents = NullIfEmpty(tbContents.Text);
            // The placeholder caption written by AddLabelsToComboBoxFields comes back as null here
            // through GetIfNotDefault, so an untouched combo saves no attribute name.
            ob.Attribute1Name = GetIfNotDefault((cbAttribute1.SelectedItem as string)?.Trim(), Resources.Attributes);
            ob.Attribute1 = NullIfEmpty(tbAttribute1.Text);
            ob.Attribute2Name = GetIfNotDefault((cbAttribute2.SelectedItem as string)?.Trim(), Resources.Attributes);
            ob.Attribute2 = NullIfEmpty(tbAttribute2.Text);
            ob.Advanced1Name = GetIfNotDefault((cbAdvanced1.SelectedItem as string)?.Trim(), Resources.Properties);
            ob.Advanced1 = NullIfEmpty(tbAdvanced1.Text);
            // The articles are read straight from the grid's binding list; if the grid is bound to
            // another type, the cast yields null.
            ob.ConfigObjectArticles = gcConfig.DataSource as RemovableBindingList<ConfigObjectArticle>;

            if (isAsync)
                gcConfig.DataSource = null;
        }

        // An empty filter is stored as none, as the drawing gives it for a picked object (BllConfigObject.GetObjectId).
        private static string NullIfEmpty(string text)
        {
            // Example: "  A1 " is saved as "A1", and "   " is saved as null.
            return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        }

        /// <summary>
        /// Turns the placeholder caption into null; any other text, including null, passes through
        /// unchanged.
        /// </summary>
        private string GetIfNotDefault(string selectedText, string defaultValue)
        {
            if (selectedText == defaultValue)
                return null;
            return selectedText;
        }

        #endregion IForm-Object elements and validations

        #region UI

        /// <summary>
        /// A new configuration starts on the layer that is focused in the tree, which may be null
        /// if nothing is focused.
        /// </summary>
        public Task<ConfigObject> New()
        {
            var layerName = tlLayers.GetCurrentLayerName();
            return BllConfigObject.GetNew(layerName);
        }

        public Task<ConfigObject> LoadFromKey(int key)
        {
            return BllConfigObject.LoadFullObject(key);
        }

        public ConfigObject NewFromKey(int key)
        {
            return BllConfigObject.GetNewFromKey(key);
        }

        public Control GetKeyControl()
        {
            return txtName;
        }

        /// <summary>
        /// Accepts any key whose text parses as an int; null or non-numeric keys give null instead
        /// of throwing.
        /// </summary>
        public async Task<ConfigObject> LoadFromKey(object key)
        {
            int intKey;
            if (key != null && int.TryParse(key.ToString(), out intKey))
                return await LoadFromKey(intKey);
            return null;
        }

        /// <summary>
        /// The key must be a boxed int; any other type makes the cast throw.
        /// </summary>
        public ConfigObject NewFromKey(object key)
        {
            return NewFromKey((int)key);
        }

        #endregion UI

        #region Keys
        /// <summary>
        /// Saves through the business layer and then updates the viewer and the tree to match; on
        /// any failure the articles are restored and rebound to the grid before the exception is
        /// rethrown to the caller.
        /// </summary>
        public async Task<ConfigObject> SaveData(ConfigObject ob)
        {
            try
            {
                var resultOb = await BllConfigObject.Save(ob);
                _CADExploreVC.DeselectEntity();
                // Objects covered by the saved configuration are hidden in the viewer, the same
                // call the viewer gets for every successful save.
                _CADExploreVC.HideObjectsAfterSave(ob);
                // RefreshLayer reports whether the tree gained a new node; only then is the object
                // new, so _allObjects gets no duplicate on a resave.
                var isNew = tlLayers.RefreshLayer(resultOb);
                if (isNew)
                    _allObjects.Add(resultOb);
                return resultOb;
            }
            catch
            {
                // Each article undoes whatever the save changed on it, so the grid shows the
                // values from before the attempt.
                foreach (var article in ob.ConfigObjectArticles)
                    article.RestoreAfterSave();
                //Esto refresca todo el data
                gcConfig.Invoke(new MethodInvoker(() =>
                {
                    gcConfig.DataSource = ob.ConfigObjectArticles;
                }));
                throw;
            }
        }

        public Task Remove(ConfigObject ob)
        {
            return BllConfigObject.Remove(ob);
        }

        /// <summary>
        /// Always completes with an empty string; nothing here blocks a removal.
        /// </summary>
        public Task<string> CanRemove(ConfigObject ob)
        {
            return Task.FromResult(string.Empty);
        }

        /// <summary>
        /// Runs after a successful Remove: drops the node and the cached object, resets the view to
        /// a new object, and shows the removed configuration's objects again in the viewer.
        /// </summary>
        public void RemoveCompleted(object ob)
        {
            var configObject = ob as ConfigObject;
            if (configObject != null)
            {
                tlLayers.RemoveObject(configObject);
                _allObjects.Remove(configObject);
                NewDataPrivate();
                _CADExploreVC.ShowObjectsAfterDelete(configObject);
                _tsbCopyComponent.Enabled = false;
            }
        }

        #endregion Keys

        #region Control

        /// <summary>
        /// Order matters: the layer is focused before the drop-downs are filled, and the stored
        /// values are applied only in the callback, once the items they must match exist.
        /// </summary>
        public void LoadObjectToView(ConfigObject ob)
        {
            BeginLoad();
            //Fijar el layerName primero para poder cargar datos prestablecidos en la vista
            ClearEverything();
            // Also makes the layer visible in the viewer if it was hidden.
            SetLayerName(ob.LayerName);
            txtName.Text = ob.Name;
            gcConfig.DataSource = ob.ConfigObjectArticles;
            // Loads both the layer's lists (types, blocks, attributes) and the lists for the
            // stored type (colours, line types, properties) before the callback runs.
            SyncFieldsAsync(ob.LayerName,
                () =>
                {
                    // The callback runs after the outer EndLoad, so it opens its own load bracket
                    // to keep change handlers from treating these assignments as user edits.
                    BeginLoad();
                    // Copying needs a saved object; id 0 is an unsaved one.
                    _tsbCopyComponent.Enabled = ob.ConfigObjectId != 0;
                    cbType.SelectedItem = ob.Type;
                    SetSelectedItem(cbBlockName, ob.BlockName);
                    tbContents.Text = ob.Contents;
                    SetSelectedItem(cbAttribute1, ob.Attribute1Name);
                    tbAttribute1.Text = ob.Attribute1;
                    SetSelectedItem(cbAttribute2, ob.Attribute2Name);
                    tbAttribute2.Text = ob.Attribute2;
                    // Colour, line type and property lists only exist for a type, so without a
                    // type those fields are cleared.
                    if (ob.Type != null)
                    {
                        // true makes SetSelectedItem look the colour up by item value, not by
                        // text.
                        SetSelectedItem(cbColor, ob.Color, true);
                        SetSelectedItem(cbLineType, ob.LineType);
                        SetSelectedItem(cbAdvanced1, ob.Advanced1Name);
                        tbAdvanced1.Text = ob.Advanced1;
                        // SetSelectedItem has set InvalidLoadedObject by now if any stored value
                        // was missing; only a fully matched filter is counted and highlighted,
                        // otherwise old highlights are removed.
                        if (!InvalidLoadedObject)
                        {
                            ShowSearchResult();
                        }
                        else
                        {
                            ClearSelection();
                        }
                    }
                    else
                    {
                        SetSelectedItem(cbColor, null);
                        SetSelectedItem(cbLineType, null);
                        SetSelectedItem(cbAdvanced1, null);
                        tbAdvanced1.Text = string.Empty;
                    }

                    // Clearing the combos may have emptied the placeholder captions, so they are
                    // put back.
                    AddLabelsToComboBoxFields();
                    EndLoad();
                }, true, true, ob.Type);
            EndLoad();
        }

        #endregion Control

        #region Load

        /// <summary>
        /// Refills the length-variable choices offered in the grid, manual variable included;
        /// PerformRequiredLoadings returns this task for the base form to wait on.
        /// </summary>
        internal Task ReloadVariables()
        {
            return Threads.RunAsync(
                () => BllConfigVariable.GetVariablesWithManual(),
                (a) =>
                {
                    ricbLength.Items.Clear();
                    ricbLength.Items.AddRange(a.Result);
                });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds everything after the drawing file has been reloaded: the tree, a cleared view
        /// with all fields disabled, no focused node, and a reloaded viewer.
        /// </summary>
        private void HandleReloadCADFile(object s, EventArgs e)
        {
            if (IsDisposed)
            {
                // A disposed form must not touch its controls; unsubscribing here also stops the
                // singleton from calling it again.
                ServiceBusiness.Instance.ReloadedCADFile -= HandleReloadCADFile;
                return;
            }
            LoadLayers();
            // force disables every field and resets HasChanges, since the old object no longer
            // refers to the current drawing.
            ClearEverything(true);
            tlLayers.FocusedNode = null;
            _CADExploreVC.ReloadCADFile();
        }

        /// <summary>
        /// Focuses the root node of the named layer, making it visible first if needed, and keeps
        /// the focus on a configuration that already belongs to that layer.
        /// </summary>
        private void SetLayerName(string layerName)
        {
            // Nodes holds only the root (layer) level, so configurations under a layer are never
            // matched here.
            var node = tlLayers.Nodes.Where(t => t[gcLayer].ToString() == layerName).FirstOrDefault();
            if (node != null)
            {
                var isVisible = (bool?)node[tlIsVisible];
                // A null or false visibility value counts as hidden; the check box is set at once
                // and the viewer catches up asynchronously.
                if (isVisible != true)
                {
                    node[tlIsVisible] = true;
                    Threads.RunAsync(
                        () =>
                        {
                            ShowLayer(layerName);
                            return Task.FromResult(0);
                        }, (task) =>
                        {
                        }, null, null, this, false);
                }
            }
            // With an unknown layer, node is null; focus then becomes null only when nothing was
            // focused or when another layer or a configuration of another layer was focused.
            if (tlLayers.FocusedNode == null)
                tlLayers.FocusedNode = node;
            else
            {
                // Level 0 is a layer node: it is replaced when it is a different layer.
                if (tlLayers.FocusedNode.Level == 0)
                {
                    if (tlLayers.FocusedNode != node)
                        tlLayers.FocusedNode = node;
                }
                else if (tlLayers.FocusedNode.ParentNode != node)
                {
                    tlLayers.FocusedNode = node;
                }
            }
        }

        /// <summary>
        /// Resets the view to an empty filter with all item lists emptied; force also disables
        /// every field and marks the form unchanged.
        /// </summary>
        private void ClearEverything(bool force = false)
        {
            InvalidLoadedObject = false;
            // The row error marks belong to the previous object's grid.
            _invalidRowColumns.Clear();
            txtName.Text = null;
            // Items are cleared before the selections are reset, so each combo ends with no items
            // and nothing selected.
            ClearFieldsFromLayer();
            cbType.SelectedItem = null;
            SetSelectedItem(cbBlockName, null);
            SetSelectedItem(cbAttribute1, null);
            SetSelectedItem(cbAttribute2, null);
            ClearFieldsFromType();
            cbColor.SelectedItem = null;
            cbLineType.SelectedItem = null;
            SetSelectedItem(cbAdvanced1, null);
            // Drops the viewer's current entity so no leftover selection refers to the cleared
            // object.
            _CADExploreVC.DeselectEntity();
            AddLabelsToComboBoxFields();
            if (force)
            {
                EnableDisableFields(force);
                HasChanges = false;
            }
        }

        /// <summary>
        /// Clears the lists that depend only on the layer; SyncFieldsAsync with loadLayerDependents
        /// fills them again.
        /// </summary>
        private void ClearFieldsFromLayer()
        {
            cbType.Properties.Items.Clear();
            cbBlockName.Properties.Items.Clear();
            cbAttribute1.Properties.Items.Clear();
            cbAttribute2.Properties.Items.Clear();
        }

        /// <summary>
        /// Clears the lists that depend on the object type; they are refilled when a type is picked
        /// or an object is loaded.
        /// </summary>
        private void ClearFieldsFromType()
        {
            cbColor.Properties.Items.Clear();
            cbLineType.Properties.Items.Clear();
            cbAdvanced1.Properties.Items.Clear();
        }

        /// <summary>
        /// Fills the combo item lists for a layer and/or a type in parallel, then, once every
        /// started task has completed, runs runAfter and refreshes which fields are enabled, all
        /// inside one load bracket.
        /// </summary>
        private void SyncFieldsAsync(string layerName, Action runAfter = null, bool loadLayerDependents = false, bool loadTypeDependents = false, CadObjectTypeEnum? type = null)
        {
            var tasks = new List<Task>();
            if (loadLayerDependents)
            {
                // The type list comes from the enum itself and needs no drawing lookup, so it is
                // filled at once.
                cbType.Properties.Items.AddRange(System.Enum.GetValues(typeof(CadObjectTypeEnum)));
                tasks.AddRange(
                    new List<Task>
                    {
                        Threads.RunAsync(
                            () => ServiceBusiness.Instance.CADGetAllBlockNamesAsync(layerName),
                            (a) =>
                            {
                                cbBlockName.Properties.Items.AddRange(a.Result);
                            }),
                        Threads.RunAsync(
                             () => ServiceBusiness.Instance.CADGetAllAttributesAsync(layerName),
                            (a) =>
                            {
                                // Both attribute combos get the same list of attribute names found
                                // on the layer.
                                cbAttribute1.Properties.Items.AddRange(a.Result);
                                cbAttribute2.Properties.Items.AddRange(a.Result);
                            })
                    });
            }
            if (loadTypeDependents)
            {
                tasks.AddRange(new List<Task>
                {
                    Threads.RunAsync(
                        () => ServiceBusiness.Instance.CADGetAllAdvancedPropertiesAsync(type ?? default(CadObjectTypeEnum)),
                        (a) =>
                        {
                            cbAdvanced1.Properties.Items.AddRange(a.Result);
                        }),
                    Threads.RunAsync(
                        () => ServiceBusiness.Instance.CADGetAllColorsAsync(layerName, type ?? default(CadObjectTypeEnum)),
                        (a) =>
                        {
                            // Colours arrive as name/bitmap pairs and are built into image items
                            // by LoadColorsToDropDown.
                            LoadColorsToDropDown(a.Result);
                        }),
                    Threads.RunAsync(
                        () => ServiceBusiness.Instance.CADGetAllLineTypesAsync(layerName, type ?? default(CadObjectTypeEnum)),
                        (a) =>
                        {
                            cbLineType.Properties.Items.AddRange(a.Result);
                        })
                });
            }

            Threads.WaitAllAsync(tasks.ToArray(),
                () =>
                {
                    // EnableDisableFields runs after runAfter, so it sees the type that runAfter
                    // has just selected.
                    BeginLoad();
                    runAfter?.Invoke();
                    EnableDisableFields();
                    EndLoad();
                });
        }

        /// <summary>
        /// A layer node starts a new configuration on that layer (Enter key only); a configuration
        /// node loads the saved object by id.
        /// </summary>
        private void ChangeSelectedNodeTo(TreeListNode node, bool isRowClick = false)
        {
            if (node == null)
                return;
            // Mouse clicks pass isRowClick true, so clicking a layer only focuses it; the new
            // object is created synchronously by waiting on GetNew's Result.
            if (node.Tag is AutoCadLayer && !isRowClick)
                LoadObject(BllConfigObject.GetNew(node["Name"].ToString()).Result);
            else if (node.Tag is ConfigObject ob)
            {
                // A new, unsaved object in the tree cannot be copied yet.
                _tsbCopyComponent.Enabled = !ob.IsNew;
                this.ShowAndLoadFromKey(ob.ConfigObjectId);
            }
        }

        /// <summary>
        /// Enables fields by state: with force or no focused layer everything is off; otherwise
        /// name, type, colour, line type, search and property are on, and the rest follows the
        /// selected type.
        /// </summary>
        private void EnableDisableFields(bool force = false)
        {
            BeginLoad();
            // Any change of field state clears the match count, because it may no longer match the
            // filter.
            lResultsFound.Text = "";
            // Disabling the block, contents, attribute and property editors fires
            // tbGeneric_EnabledChanged, which also clears their text, so a disabled filter field
            // never keeps a value.
            if (force || string.IsNullOrEmpty(tlLayers.GetCurrentLayerName()))
            {
                txtName.Enabled = false;
                cbType.Enabled = false;
                cbColor.Enabled = false;
                cbLineType.Enabled = false;
                cbBlockName.Enabled = false;
                tbContents.Enabled = false;
                tbAttribute1.Enabled = false;
                cbAttribute1.Enabled = false;
                tbAttribute2.Enabled = false;
                cbAttribute2.Enabled = false;
                tbAdvanced1.Enabled = false;
                cbAdvanced1.Enabled = false;
                btnSearch.Enabled = false;
            }
            else
            {
                txtName.Enabled = true;
                cbType.Enabled = true;
                cbColor.Enabled = true;
                cbLineType.Enabled = true;
                btnSearch.Enabled = true;
                tbAdvanced1.Enabled = true;
                cbAdvanced1.Enabled = true;
                // Lines, arcs and polylines filter by no block, attribute or contents; a block
                // reference uses block name and attributes; text uses contents; a bold label marks
                // the field that the type makes relevant.
                switch (cbType.SelectedItem as CadObjectTypeEnum?)
                {
                    case CadObjectTypeEnum.Arc:
                    case CadObjectTypeEnum.Line:
                    case CadObjectTypeEnum.Polyline:
                        tbAttribute1.Enabled = false;
                        cbAttribute1.Enabled = false;
                        tbAttribute2.Enabled = false;
                        cbAttribute2.Enabled = false;
                        cbBlockName.Enabled = false;
                        lBlockName.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        tbContents.Enabled = false;
                        lContents.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        break;

                    case CadObjectTypeEnum.BlockReference:
                        tbAttribute1.Enabled = true;
                        cbAttribute1.Enabled = true;
                        tbAttribute2.Enabled = true;
                        cbAttribute2.Enabled = true;
                        cbBlockName.Enabled = true;
                        lBlockName.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                        tbContents.Enabled = false;
                        lContents.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        break;

                    case CadObjectTypeEnum.Text:
                        tbAttribute1.Enabled = false;
                        cbAttribute1.Enabled = false;
                        tbAttribute2.Enabled = false;
                        cbAttribute2.Enabled = false;
                        cbBlockName.Enabled = false;
                        lBlockName.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        tbContents.Enabled = true;
                        lContents.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
                        break;

                    // No type selected: nothing can be searched, so the search button and the
                    // property fields are off too.
                    default:
                        btnSearch.Enabled = false;
                        tbAdvanced1.Enabled = false;
                        cbAdvanced1.Enabled = false;
                        tbAttribute1.Enabled = false;
                        cbAttribute1.Enabled = false;
                        tbAttribute2.Enabled = false;
                        cbAttribute2.Enabled = false;
                        cbBlockName.Enabled = false;
                        lBlockName.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        tbContents.Enabled = false;
                        lContents.Font = new Font("Tahoma", 8.25F, FontStyle.Regular);
                        break;
                }
            }

            EndLoad();
        }

        /// <summary>
        /// Places the hidden search box under the grid cell being edited and opens it on the
        /// current row's value.
        /// </summary>
        private void MoveSearchBox(SearchBoxInline sb, ButtonEdit editor)
        {
            // Y adds the cell's offset in its panel, two editor heights, a 3-pixel gap and the
            // extra height of splitContainer2's top panel over its minimum; for example 20 + 100 +
            // 20 + 3 + 18 + (300 - 250) = 211.
            sb.Location = new Point(editor.Location.X + 3,
                                    editor.Location.Y + editor.Parent.Location.Y + editor.Height + 3 + editor.DisplayRectangle.Size.Height + (splitContainer2.Panel1.Height - splitContainer2.Panel1MinSize));
            sb.Size = editor.DisplayRectangle.Size;
            // The article box starts from the row's article, the structure box from the row's
            // family; with no selected row both start from null.
            if (sb == _searchControlTmpCompArticle)
                sb.ObjectContext = gvConfig.GetObjectInSelection<ConfigObjectArticle>()?.CompArticle;
            else
                sb.ObjectContext = gvConfig.GetObjectInSelection<ConfigObjectArticle>()?.ConfigFamily;
            sb.CallWindows(true);
        }

        public Task[] PerformRequiredLoadings()
        {
            // The length variables must be loaded before the grid's length combo can offer them.
            return new Task[] { ReloadVariables() };
        }

        #endregion Methods

        #region Element Validation

        /*Article control*/

        private readonly Dictionary<int, List<GridColumn>> _invalidRowColumns = new Dictionary<int, List<GridColumn>>();

        /// <summary>
        /// Records a null cell as invalid for its row handle, adding each column only once, and
        /// returns whether the cell has a value.
        /// </summary>
        private bool ValidateColumn(GridView view, int rowHandle, GridColumn column)
        {
            if (view.GetRowCellValue(rowHandle, column) == null)
            {
                List<GridColumn> invalidColumns = null;
                if (!_invalidRowColumns.ContainsKey(rowHandle))
                    _invalidRowColumns.Add(rowHandle, new List<GridColumn>());
                invalidColumns = _invalidRowColumns[rowHandle];
                if (!invalidColumns.Contains(column))
                    invalidColumns.Add(column);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only structure and article are required; quantity, length and multiplier are not checked
        /// here.
        /// </summary>
        private bool ValidateRow(GridView view, int rowHandle)
        {
            // Both columns are evaluated before they are combined, so a row missing both gets both
            // cells marked.
            var structureValid = ValidateColumn(view, rowHandle, gcStructure);
            var articleValid = ValidateColumn(view, rowHandle, gcArticle);
            if (!(structureValid && articleValid))
            {
                // Selects the failing row so that it stands out in the grid.
                view.SelectRow(rowHandle);
            }
            return structureValid && articleValid;
        }

        #endregion Element Validation

        #region Binding, Events

        #region ConfigurationSettings

        /// <summary>
        /// Called on every filter edit: outside loading the viewer's current entity is dropped, and
        /// the match count is cleared until the next search.
        /// </summary>
        private void ConfigurationSettingsChanged()
        {
            if (!Loading)
            {
                _CADExploreVC.DeselectEntity();
            }
            lResultsFound.Text = "";
        }

        #endregion ConfigurationSettings

        #region VariableArticle

        #region BasePresentation.Controls

        #region Search_Structure

        private void ribeStructure_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            MoveSearchBox(_searchControlTmpStructure, sender as ButtonEdit);
        }

        private void ribeStructure_Click(object sender, EventArgs e)
        {
            MoveSearchBox(_searchControlTmpStructure, sender as ButtonEdit);
        }

        /// <summary>
        /// Marks every key as handled, F4 or not; F4 opens the structure search.
        /// </summary>
        private void ribeStructure_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
                MoveSearchBox(_searchControlTmpStructure, sender as ButtonEdit);
            e.Handled = true;
        }

        #endregion Search_Structure

        #region Search_Article

        private void ribeArticle_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            MoveSearchBox(_searchControlTmpCompArticle, sender as ButtonEdit);
        }

        private void ribeArticle_Click(object sender, EventArgs e)
        {
            MoveSearchBox(_searchControlTmpCompArticle, sender as ButtonEdit);
        }

        /// <summary>
        /// Same key rule as the structure column: F4 opens the article search and every key is
        /// consumed.
        /// </summary>
        private void ribeArticle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
                MoveSearchBox(_searchControlTmpCompArticle, sender as ButtonEdit);
            e.Handled = true;
        }

        #endregion Search_Article

        #endregion BasePresentation.Controls

        #region Control / Form

        /// <summary>
        /// Editing a cell with no selected article (such as the new-item row) first appends a new
        /// article built for the current configuration, so the edit has a row to land in; the
        /// remove and multiplier columns do not trigger this.
        /// </summary>
        private void gvConfig_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            //Insertar un ArticuloVariable si esta vacio
            if (gvConfig.GetObjectInSelection<ConfigObjectArticle>() == null &&
                e.Column != gcRemove &&
                e.Column != gcMultiplier)
            {
                ((gcConfig.DataSource as BindingList<ConfigObjectArticle>)).Add(BllConfigObjectArticle.GetNew(DataSource));
            }
        }

        /// <summary>
        /// Deletes the first selected row; RowDeleted then marks the form as changed.
        /// </summary>
        private void ribeRemove_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (gvConfig.GetObjectInSelection<ConfigObjectArticle>() != null)
            {
                ((gcConfig.MainView as GridView)).DeleteRow(gvConfig.GetSelectedRows()[0]);
            }
        }

        #endregion

        #endregion VariableArticle

        #region gbConfiguration

        #region VentanaResultados

        /// <summary>
        /// The count is cleared when the button is pressed and recomputed when it is released.
        /// </summary>
        private void btnSearch_MouseDown(object sender, MouseEventArgs e)
        {
            lResultsFound.Text = "";
        }

        private void btnSearch_MouseUp(object sender, MouseEventArgs e)
        {
            ShowSearchResult();
        }

        #endregion VentanaResultados

        #region CheckFields

        /// <summary>
        /// Picking a type reloads the colour, line type and property lists for that type; clearing
        /// the type only refreshes which fields are enabled.
        /// </summary>
        private void cbType_SelectedValueChanged(object sender, EventArgs e)
        {
            // Runs before the Loading check, so the count and the viewer selection are reset even
            // during a load.
            ConfigurationSettingsChanged();
            if (Loading)
                return;
            var cb = sender as ComboBoxEdit;
            if (cb != null && cb.EditValue != null && !string.IsNullOrEmpty(cb.EditValue.ToString()))
            {
                ClearFieldsFromType();
                // EnableDisableFields runs at the end of SyncFieldsAsync, after the new lists
                // arrive.
                SyncFieldsAsync(tlLayers.GetCurrentLayerName(), loadTypeDependents: true, type: (CadObjectTypeEnum)cbType.SelectedItem);
            }
            else
            {
                EnableDisableFields();
            }
        }

        private void genericSelection_SelectedValueChanged(object sender, EventArgs e)
        {
            ConfigurationSettingsChanged();
        }

        private void tbContents_TextChanged(object sender, EventArgs e)
        {
            ConfigurationSettingsChanged();
        }

        private void gvConfig_RowDeleted(object sender, DevExpress.Data.RowDeletedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// A length can only be typed in for a row whose variable is manual; every other row's
        /// length is read-only.
        /// </summary>
        private void riseLengthValue_Enter(object sender, EventArgs e)
        {
            var spin = sender as SpinEdit;
            if (spin != null)
            {
                var ob = gvConfig.GetObjectInSelection<ConfigObjectArticle>();
                if (ob != null && ob.ConfigVariable != null && ob.ConfigVariable.ManualVariable)
                    spin.ReadOnly = false;
                else
                    spin.ReadOnly = true;
            }
        }

        #endregion CheckFields

        #region Gridview

        /// <summary>
        /// Draws a critical error icon over empty cells that the last validation recorded for that
        /// row, skipping the new-item row and the remove column.
        /// </summary>
        private void gvConfig_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            var cell = e.Cell as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo;
            if (e.CellValue == null && cell != null && cell.Column != gcRemove)
            {
                if (cell.RowInfo?.IsNewItemRow == false && _invalidRowColumns.ContainsKey(cell.RowHandle) && _invalidRowColumns[cell.RowHandle].Contains(e.Column))
                {
                    cell.ViewInfo.ErrorIconText = "IsNull";
                    cell.ViewInfo.ShowErrorIcon = true;
                    cell.ViewInfo.FillBackground = true;
                    cell.ViewInfo.ErrorIcon = DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider.GetErrorIconInternal(DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                    cell.ViewInfo.CalcViewInfo(e.Graphics);
                }
            }
        }

        #endregion Gridview

        #region CADViewer

        /// <summary>
        /// A picked entity that matches a saved configuration loads it; otherwise its properties
        /// become the filter of a new object.
        /// </summary>
        private void _viewControl_ObjectSelectionChanged(object sender, ObjectSelectionEventArgs e)
        {
            var id = BllConfigObject.GetObjectId(e.SelectedObject);
            if (id != null)
                this.ShowAndLoadFromKey((int)id);
            else
            {
                // While a copy made with the copy button is being edited, the picked entity
                // supplies only the filter fields; the copy keeps its name, type and articles.
                if (DataSource?.IsClone == true)
                {
                    DataSource.LayerName = e.SelectedObject.LayerName;
                    DataSource.LineType = e.SelectedObject.LineType;
                    DataSource.Color = e.SelectedObject.Color;
                    DataSource.BlockName = e.SelectedObject.BlockName;
                    DataSource.Advanced1Name = e.SelectedObject.Advanced1Name;
                    DataSource.Advanced1 = e.SelectedObject.Advanced1;
                    DataSource.Attribute1Name = e.SelectedObject.Attribute1Name;
                    DataSource.Attribute1 = e.SelectedObject.Attribute1;
                    DataSource.Attribute2Name = e.SelectedObject.Attribute2Name;
                    DataSource.Attribute2 = e.SelectedObject.Attribute2;
                    DataSource.Contents = e.SelectedObject.Contents;
                    LoadObject(DataSource);
                }
                else
                    LoadObject(e.SelectedObject);
            }
        }

        #endregion CADViewer

        #region Temp SearchControl

        /// <summary>
        /// Writes the searched family or article into the selected grid row, then closes the editor
        /// so the grid shows and commits the new value.
        /// </summary>
        private void TempSearchBoxInlineChanged(object selectedObject)
        {
            var compArticle = selectedObject as CompArticle;
            var structure = selectedObject as ConfigFamily;
            var ob = gvConfig.GetObjectInSelection<ConfigObjectArticle>();
            if (ob != null)
            {
                if (structure != null)
                    ob.ConfigFamily = structure;
                else if (compArticle != null)
                    ob.CompArticle = compArticle;
                gvConfig.CloseEditor();
            }
        }

        #endregion Temp SearchControl

        #region Generics

        /// <summary>
        /// Filling in a property name reads that property's value from the viewer into the value
        /// box; HasLoaded keeps this from running before the form is ready.
        /// </summary>
        private void cbAdvanced1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!HasLoaded)
                return;
            var cb = sender as ComboBoxEdit;
            if (cb != null && cb.EditValue != null && !string.IsNullOrEmpty(cb.EditValue.ToString()))
            {
                tbAdvanced1.Text = _CADExploreVC.GetPropertyValue(cb.EditValue.ToString());
            }
        }

        /// <summary>
        /// Same lookup for the first attribute, reading the attribute's value from the viewer.
        /// </summary>
        private void cbAttribute1_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!HasLoaded)
                return;
            var cb = sender as ComboBoxEdit;
            if (cb != null && cb.EditValue != null && !string.IsNullOrEmpty(cb.EditValue.ToString()))
            {
                tbAttribute1.Text = _CADExploreVC.GetAttributeValue(cb.EditValue.ToString());
            }
        }

        private void cbAttribute2_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!HasLoaded)
                return;
            var cb = sender as ComboBoxEdit;
            if (cb != null && cb.EditValue != null && !string.IsNullOrEmpty(cb.EditValue.ToString()))
            {
                tbAttribute2.Text = _CADExploreVC.GetAttributeValue(cb.EditValue.ToString());
            }
        }

        #endregion Generics

        #endregion gbConfiguration

        #region tsbbuttons

        /// <summary>
        /// Updates the toggle's image and tooltip the same way SetButtonStateShow does, then shows
        /// or hides the objects in the viewer, keeping the button disabled until that finishes.
        /// </summary>
        private void tsbHideShow_CheckedChanged(object sender, EventArgs e)
        {
            var btn = sender as ToolStripButton;
            if (btn != null)
            {
                btn.Enabled = false;
                if (btn.Checked == true)
                {
                    btn.Image = TelsaLor.Client.BasePresentation.Properties.Resources.Visible22;
                    btn.ToolTipText = TelsaLor.Client.BasePresentation.Properties.Resources.btnShowHideToolTip_Visible;
                }
                else
                {
                    btn.Image = TelsaLor.Client.BasePresentation.Properties.Resources.Invisible22;
                    btn.ToolTipText = TelsaLor.Client.BasePresentation.Properties.Resources.btnShowHideToolTip_Invisible;
                }
                Threads.RunAsync(() =>
                {
                    _CADExploreVC.ShowObjects(btn.Checked);
                    return Task.FromResult(0);
                }, null, () => { btn.Enabled = true; }, null, this);
            }
        }

        #endregion tsbbuttons

        #region tsStructures remove this dend

        /// <summary>
        /// A row added from the toolbar starts with the manual length variable, so its length can
        /// be typed in (see riseLengthValue_Enter).
        /// </summary>
        private void tsbAddNewRow_Click(object sender, EventArgs e)
        {
            (gcConfig.DataSource as RemovableBindingList<ConfigObjectArticle>).Add(new ConfigObjectArticle()
            {
                ConfigVariable = BllConfigVariable.GetManualVariable()
            });
        }

        /// <summary>
        /// Removes every article row at once; nothing happens when the grid is not bound to an
        /// article list.
        /// </summary>
        private void tsbClearAllRows_Click(object sender, EventArgs e)
        {
            var source = (gvConfig.DataSource as RemovableBindingList<ConfigObjectArticle>);
            if (source != null)
                source.Clear();
        }

        #endregion tsStructures remove this dend

        #region LayerOptions

        private void tlLayers_MouseClick(object sender, MouseEventArgs e)
        {
            if (Loading)
                return;

            // Only the node under the pointer counts; clicks on empty space give a null node,
            // which ChangeSelectedNodeTo ignores.
            TreeListHitInfo info = tlLayers.CalcHitInfo(new Point(e.X, e.Y));
            ChangeSelectedNodeTo(info.Node, true);
        }

        /// <summary>
        /// Picks each node's icon from tvImageCollection: 0 layer, 1 line, 2 polyline, 3 block, 4
        /// arc; text objects and objects with no type get -1, so they show no icon.
        /// </summary>
        private void tlLayers_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            if (e.Node.Tag is AutoCadLayer)
            {
                e.NodeImageIndex = 0;
                return;
            }
            var ob = e.Node.Tag as ConfigObject;
            if (ob != null)
            {
                switch (ob.Type.GetValueOrDefault())
                {
                    case CadObjectTypeEnum.Line:
                        e.NodeImageIndex = 1;
                        break;

                    case CadObjectTypeEnum.Polyline:
                        e.NodeImageIndex = 2;
                        break;

                    case CadObjectTypeEnum.BlockReference:
                        e.NodeImageIndex = 3;
                        break;

                    case CadObjectTypeEnum.Arc:
                        e.NodeImageIndex = 4;
                        break;

                    default:
                        e.NodeImageIndex = -1;
                        break;
                }
            }
        }

        /// <summary>
        /// Configuration nodes cannot be edited, so only layer nodes can have their visibility box
        /// changed.
        /// </summary>
        private void tlLayers_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (tlLayers.FocusedNode != null && tlLayers.FocusedNode.Tag is ConfigObject)
                e.Cancel = true;
        }

        private void tlLayers_CellValueChanging(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            // e.Value is the incoming value; the layer is shown or hidden in the viewer, by the
            // layer's ToString text, while the tree already shows the new state.
            if (e.Column == tlIsVisible && e.Node.Tag is AutoCadLayer)
            {
                var layer = e.Node.Tag.ToString();
                Threads.RunAsync(
                    () =>
                    {
                        if (((bool?)e.Value).GetValueOrDefault())
                        {
                            ShowLayer(layer);
                        }
                        else
                        {
                            HideLayer(layer);
                        }

                        return Task.FromResult(0);
                    }, (task) =>
                    {
                    }, null, null, this, false);
            }
        }

        private void gvConfig_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            HasChanges = true;
        }

        /// <summary>
        /// Handles the enabled change of every filter field wired to it in the designer.
        /// </summary>
        private void tbGeneric_EnabledChanged(object sender, EventArgs e)
        {
            var textBox = sender as Control;
            // Only when the field itself is disabled, not the whole window (a modal message box under Mono).
            if (!textBox.Enabled && textBox.Parent?.Enabled != false)
            {
                textBox.Text = string.Empty;
                if (textBox == cbAdvanced1 || textBox == cbAttribute1 || textBox == cbAttribute2)
                    AddLabelsToComboBoxFields();
            }
        }

        private void tlLayers_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter passes isRowClick false, so on a layer node it starts a new configuration,
            // unlike a mouse click.
            if (e.KeyCode == Keys.Enter)
                ChangeSelectedNodeTo(tlLayers.FocusedNode);
        }

        #endregion LayerOptions

        #endregion Binding, Events

        #region Other

        /// <summary>
        /// Rebuilds the tree from scratch: one root node per layer, then each saved configuration
        /// under the node of its layer; BeginUpdate here pairs with EndUpdate in the callback.
        /// </summary>
        internal void LoadLayers()
        {
            // The demo notice follows the session's license type every time the tree is rebuilt.
            pnlDemoVersion.Visible = SessionUser.LicenseType == LicenseTypeEnum.Demo;
            tlLayers.BeginUpdate();
            Threads.RunAsync(() => AutoCadLayer.GetAllLayersAsync(), a =>
            {
                tlLayers.Nodes.Clear();
                var objects = a.Result.OfType<AutoCadLayer>().ToList();
                var dictionary = new Dictionary<string, TreeListNode>();
                foreach (var ob in objects)
                {
                    var newNode = tlLayers.AppendNode(ob, null);
                    newNode[gcLayer] = ob.Name;
                    newNode[tlIsVisible] = ob.IsVisible;
                    newNode.Tag = ob;
                    // Layer names must be unique, since Dictionary.Add throws on a repeated key.
                    dictionary.Add(ob.Name, newNode);
                }
                _allObjects = BllConfigObject.GetAllConfigs();
                foreach (var ob in _allObjects)
                {
                    // Configurations whose layer is missing from the drawing stay in _allObjects
                    // but get no tree node.
                    if (dictionary.ContainsKey(ob.LayerName))
                        tlLayers.AppendConfigObject(ob, dictionary[ob.LayerName]);
                }
                tlLayers.EndUpdate();
            });
        }

        /// <summary>
        /// Builds one image per colour and points each item at it by index; the third colour, for
        /// example, uses image 2. Items are appended, so the caller clears the list first.
        /// </summary>
        private void LoadColorsToDropDown(List<Tuple<string, Bitmap>> listOfColors)
        {
            var imageCollection = new ImageCollection();
            imageCollection.ImageSize = new Size(16, 14);
            var counter = 0;
            foreach (var ob in listOfColors)
            {
                imageCollection.AddImage(ob.Item2);
                // The colour name is both the item value and its text; SetSelectedItem and
                // WriteViewToObject use the value.
                cbColor.Properties.Items.Add(new ImageComboBoxItem(ob.Item1, ob.Item1, counter));
                counter++;
            }
            cbColor.Properties.SmallImages = imageCollection;
        }

        /// <summary>
        /// Writes placeholder captions into empty combos; GetIfNotDefault turns them back into null
        /// when the view is saved.
        /// </summary>
        private void AddLabelsToComboBoxFields()
        {
            if (string.IsNullOrEmpty(cbAdvanced1.Text))
            {
                cbAdvanced1.Text = Resources.Properties;
            }
            if (string.IsNullOrEmpty(cbAttribute1.Text))
            {
                cbAttribute1.Text = Resources.Attributes;
            }
            if (string.IsNullOrEmpty(cbAttribute2.Text))
            {
                cbAttribute2.Text = Resources.Attributes;
            }
        }

        /// <summary>
        /// The toggle starts checked, and SetButtonStateShow then replaces the image set here with
        /// the visible one.
        /// </summary>
        private void AddDrawButtons()
        {
            tsbHideShow.Alignment = ToolStripItemAlignment.Right;
            tsbHideShow.Checked = true;
            tsbHideShow.CheckOnClick = true;
            tsbHideShow.CheckState = CheckState.Checked;
            tsbHideShow.Image = global::TelsaLor.Client.BasePresentation.Properties.Resources.Invisible22;
            tsbHideShow.Name = "tsbHideShow";
            tsbHideShow.Text = global::TelsaLor.Client.BasePresentation.Properties.Resources.Objects;
            tsbHideShow.Margin = new Padding(1, 1, 1, 1);
            tsbHideShow.CheckedChanged += new EventHandler(tsbHideShow_CheckedChanged);
            tbsDefault.Items.AddRange(
                new ToolStripItem[]{
                    tsbHideShow
                });
            SetButtonStateShow(tsbHideShow.Checked);
        }

        private void SetButtonStateShow(bool visible)
        {
            if (visible)
            {
                tsbHideShow.Image = TelsaLor.Client.BasePresentation.Properties.Resources.Visible22;
                tsbHideShow.ToolTipText = TelsaLor.Client.BasePresentation.Properties.Resources.btnShowHideToolTip_Visible;
            }
            else
            {
                tsbHideShow.Image = TelsaLor.Client.BasePresentation.Properties.Resources.Invisible22;
                tsbHideShow.ToolTipText = TelsaLor.Client.BasePresentation.Properties.Resources.btnShowHideToolTip_Invisible;
            }
        }

        /// <summary>
        /// Selects a stored value in a combo: text items match case-insensitively (stored
        /// "continuous" selects "Continuous"), colours match by item value; a value with no match
        /// leaves the selection unchanged and raises InvalidLoadedObject.
        /// </summary>
        private void SetSelectedItem(ComboBoxEdit cbBox, object selectedOb, bool isItemColor = false)
        {
            if (selectedOb != null && !string.IsNullOrEmpty(selectedOb.ToString()))
            {
                var color = (isItemColor ? cbColor.Properties.Items.GetItem(selectedOb) : null);
                var selectedFieldItem = cbBox.Properties.Items.OfType<string>().Where(a => string.Compare(a, selectedOb.ToString(), true) == 0).FirstOrDefault();
                // For colours the item must exist both by value and in this combo's own list.
                var comboItem = !isItemColor ? (object)selectedFieldItem : (cbBox.Properties.Items.Contains(color) ? color : null);
                if (comboItem != null)
                {
                    cbBox.SelectedItem = comboItem;
                }
                else
                {
                    InvalidLoadedObject = true;
                }
            }
            else
            {
                // Null or empty text is assigned as it is, which clears the selection without
                // raising the flag.
                cbBox.SelectedItem = selectedOb;
            }
        }

        private void ShowLayer(string layer)
        {
            _CADExploreVC.ShowLayer(layer);
        }

        private void HideLayer(string layer)
        {
            _CADExploreVC.HideLayer(layer);
        }

        /// <summary>
        /// Counts the drawing entities that match the current filter and highlights them in the
        /// viewer.
        /// </summary>
        private void ShowSearchResult()
        {
            ConfigObject searchConfig = new ConfigObject();
            // false keeps the article grid bound; only the filter fields are needed.
            WriteViewToObject(searchConfig, false);
            Threads.RunAsync(
                () => ServiceBusiness.Instance.CADCountEntitiesWithConfigAsync(searchConfig),
                (a) =>
                {
                    BeginLoad();
                    // Line, polyline and arc results are shown with the shared number format,
                    // which may include decimals; every other type is shown as a whole count.
                    switch (searchConfig.Type)
                    {
                        case CadObjectTypeEnum.Line:
                        case CadObjectTypeEnum.Polyline:
                        case CadObjectTypeEnum.Arc:
                            lResultsFound.Text = a.Result.ToString(NumbersFormExtension.GetFormat());
                            break;

                        default:
                            lResultsFound.Text = a.Result.ToString("N0");
                            break;
                    }

                    _CADExploreVC.HighlightEntitiesFromConfig(searchConfig);
                    EndLoad();
                });
        }

        /// <summary>
        /// Passing null to the highlight call is used to remove the current highlights.
        /// </summary>
        private void ClearSelection()
        {
            _CADExploreVC.HighlightEntitiesFromConfig(null);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Only a close that goes ahead resets the view and the viewer selection; a cancelled
            // close keeps the edits.
            if (!e.Cancel)
                ClearEverything();
        }

        /// <summary>
        /// Adds the copy and copy-layer buttons after the base toolbar buttons; copying loads a
        /// clone of the current object with a copy suffix on its name.
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            base.ManageToolbarButtons();
            _tsbCopyComponent = AppendToolBarButton("tsbCopyComponent", TelsaLor.Client.BasePresentation.Properties.Resources.CopyComponent, TelsaLor.Client.BasePresentation.Properties.Resources.CopyComponent32, (s, e) =>
            {
                LoadObject(BllConfigObject.Clone(DataSource, " - " + TelsaLor.Client.BasePresentation.Properties.Resources.Copy));
            });
            _tsbCopyComponentLayer = AppendToolBarButton("tsbCopyComponentLayer", TelsaLor.Client.BasePresentation.Properties.Resources.CopyComponentLayer, TelsaLor.Client.BasePresentation.Properties.Resources.CopyComponentLayers32, (s, e) =>
            {
                WindowsInstance.Forms[TelsaLor.Client.BasePresentation.Enum.FormWindowsEnum.CloneLayer].Show();
            });
            // Disabled until a saved configuration is loaded, because there is nothing to copy
            // before then.
            _tsbCopyComponent.Enabled = false;
        }

        #endregion Other
    }
}
