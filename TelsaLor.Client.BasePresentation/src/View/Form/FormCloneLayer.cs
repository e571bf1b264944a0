/*
 * A dialog that copies configuration objects from a layer of a chosen CAD file into a layer of the
 * working drawing. When the form is shown, LoadData sets the source path to the working file and
 * loads the source layers through ResetSource and the destination layers from AutoCadLayer.
 * Picking a source layer loads that layer's objects in the background into the left tree. The user
 * then moves objects into the right tree, where duplicates by ConfigObjectId are skipped and names
 * can be edited. Save loads each full object, applies its edited name, imports the list into the
 * destination layer, then clears the right side and refreshes the component list window.
 */
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.View.List;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormCloneLayer : BaseForm

    {
       #region <<Private Variables>>

        private ToolStripButton _tsbSave;
        /// <summary>
        /// Path of the source file, or null when it is the working file; written only through
        /// LayerSource.
        /// </summary>
        private string _layerSource;

        private System.ComponentModel.IContainer components;
        private Label labInformation;
        private DevExpress.XtraBars.Ribbon.RibbonPage ElectricQuote;
        private DevExpress.XtraTreeList.TreeList tlComponentOrigin;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlOrigName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit reiCheckboxImage;
        private DevExpress.XtraTreeList.TreeList tlComponentDest;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlDestName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.ComboBoxEdit cbxLayerOrigin;
        private DevExpress.Utils.ImageCollection tvImageCollection;
        private DevExpress.XtraEditors.ComboBoxEdit cbxLayerDest;
        private Panel panel1;
        private Label lblSourceName;
        private Label lblSource;
        private SplitContainer spContainer;
        private Splitter splitter1;
        private Button btnRemove;
        private Button btnRemoveAll;
        private Button btnAddAll;
        private Button btnAdd;
        private Label lblTopOrigin;
        private Label lblDest;
        private DevExpress.XtraEditors.ButtonEdit txtSourceName;

       #endregion

        #region  <<Protected Variables>>
       protected string LayerSource
       {
           get
           {
               return _layerSource;
           }
           // Stores null instead of the path when the value equals the working file path, so every
           // business call that takes LayerSource receives null for the working drawing itself.
           set
           {
               if (value != ServiceBusiness.WorkingFile.CADFileFullPath)
               {
                   _layerSource = value;
               }
               else
               {
                   _layerSource = null;
               }
           }
       }

       #endregion

        #region <<Constructor>>
        internal FormCloneLayer()
        {
            InitializeComponent();
        }

        #endregion

        #region <<Controls Events>>

        private void txtSourceName_TextChanged(object sender, EventArgs e)
        {
            // Runs both for typing and for the browse button. Only the browse button and LoadData
            // follow it with ResetSource, so hand-typed text updates LayerSource and clears both
            // trees without reloading the source layers.
            LayerSource = txtSourceName.Text;
            // The rows of the previous source have no meaning in the new one.
            tlComponentOrigin.Nodes.Clear();
            ClearTlComponentsDest();
        }

        private void cbxLayerDest_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the destination layer drops the pending selection; the left tree is not
            // reloaded here.
            ClearTlComponentsDest();
        }

        private void cbxLayerOrigin_SelectedIndexChanged(object sender, EventArgs e)
        {
            SyncAvailableComponent();
        }

        /// <summary>
        /// Does nothing when no source layer is selected. The destination name may be null and is
        /// passed to Evaluate as it is.
        /// </summary>
        private void SyncAvailableComponent()
        {
            var sourceLayer = (cbxLayerOrigin?.SelectedItem as AutoCadLayer)?.Name;
            var destLayerName = (cbxLayerDest?.SelectedItem as AutoCadLayer)?.Name;

            if (!string.IsNullOrEmpty(sourceLayer))
            {
                Threads.RunAsync(
                    async () =>
                    {
                        var list = await BllConfigObject.GetConfigObjectListSimpleForLayerAsync(sourceLayer, LayerSource);

                        return await BllConfigObject.Evaluate(list, destLayerName);


                    },
                    (res) =>
                    {
                        // Runs after the background work finishes. The left tree is rebuilt from
                        // the keys of the evaluated result, inside a single Begin/EndUpdate.
                        tlComponentOrigin.BeginUpdate();
                        tlComponentOrigin.Nodes.Clear();
                        foreach (var o in res.Result.Keys )
                        {
                            TreeListComponents.AppendConfigObject(tlComponentOrigin, o  );
                        }

                        // With no focused node, Add does nothing until the user picks a row.
                        tlComponentOrigin.FocusedNode = null;
                        tlComponentOrigin.EndUpdate();
                    }
                    );
            }
        }


        private void tlComponentOrigin_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var treeList = sender as DevExpress.XtraTreeList.TreeList;
            // Ignored while the form is loading; a double-click on empty space yields no node and
            // adds nothing.
            if (Loading) return;
            var hitInfo = treeList.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

            if (hitInfo.Node != null)
            {
                AddConfigToDest(hitInfo.Node.Tag as ConfigObject  );
            }
        }

        /// <summary>
        /// Shared by both trees. The indexes match the first five entries of tvImageCollection, and
        /// -1 shows no image. A null Type is treated as the enum's default value.
        /// </summary>
        private void tlComponents_GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
        {
            if (e.Node.Tag is AutoCadLayer)
            {
                e.NodeImageIndex = 0;
            }


            if (e.Node.Tag is ConfigObject)
            {
                var cadObject = e.Node.Tag as ConfigObject;
                switch (cadObject.Type.GetValueOrDefault())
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

        private void txtSourceName_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var fileName = FileDialogs.UseOpenDialogGetFileName(this,
                FileDialogs.TelsaLorFilesDirectoryEnum.LastDirectory);

            // An empty or whitespace name means the dialog was cancelled, and nothing changes.
            if (!String.IsNullOrWhiteSpace(fileName))
            {
                // Setting Text raises TextChanged first, so LayerSource is already updated when
                // ResetSource reads it.
                txtSourceName.Text = fileName;
                ResetSource();
            }
        }

        private void btnAddAll_Click(object sender, EventArgs e)
        {
            // One Begin/EndUpdate wraps the whole loop, and multipleUpdates=true stops
            // AddConfigToDest from nesting its own pair. Nodes whose Tag is not a ConfigObject
            // become null and are skipped.
            tlComponentDest.BeginUpdate();
            foreach (var configObject in tlComponentOrigin.Nodes.Select(t => t.Tag as ConfigObject)  )
            {
                AddConfigToDest(configObject,true );
            }
            tlComponentDest.EndUpdate();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddConfigToDest(tlComponentOrigin.FocusedNode?.Tag as ConfigObject  );
        }

        private Task ImportToDestLayer()
        {
            // The destination name is null when no destination layer is selected.
            return BllConfigObject.ImportToLayer((cbxLayerDest.SelectedItem as AutoCadLayer)?.Name
                ,tlComponentDest.Nodes.Select(t =>
                {
                    // Each full object is fetched by blocking on .Result, one node at a time. This
                    // method runs inside Threads.RunAsync from the Save button.
                    var result = BllConfigObject
                        .LoadFullObject((t.Tag as ConfigObject).ConfigObjectId, LayerSource).Result;
                    // The name comes from the editable cell of the right tree, so a rename made
                    // there replaces the loaded name.
                    result.Name = t[tlDestName].ToString();
                    return result;
                } ).ToList() );


        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (tlComponentDest.FocusedNode != null)
            {
                tlComponentDest.Nodes.Remove(tlComponentDest.FocusedNode);
            }

        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            ClearTlComponentsDest();
        }

        private TreeListNode AddConfigToDest(ConfigObject configObject,bool multipleUpdates = false)
        {
            if (configObject == null) return null;
            // A duplicate returns null. For example, adding the object with id 7 a second time
            // leaves the tree unchanged.
            if (tlComponentDest.Nodes.Any(t => (t.Tag as ConfigObject)?.ConfigObjectId == configObject.ConfigObjectId)) return null;

            if (!multipleUpdates)
            {
                tlComponentDest.BeginUpdate();
            }
            var n =TreeListComponents.AppendConfigObject(tlComponentDest, configObject);
            if (!multipleUpdates)
            {
                tlComponentDest.EndUpdate();
            }

            return n;
        }

        private void ClearTlComponentsDest()
        {
            tlComponentDest.Nodes.Clear();

        }

        #endregion

        #region <<Private  and protected -  Methods>>

        private void ResetSource()
        {
            // The source layer list is reloaded from LayerSource, which is null for the working
            // file.
            Threads.RunAsync(() => BllLayer.GetAllLayersAsync(LayerSource),
                    result => { Populate(cbxLayerOrigin, result.Result); });
        }

        private void LoadData()
        {
            //Load origen
            txtSourceName.Text = ServiceBusiness.WorkingFile.CADFileFullPath;
            ResetSource();

            //Load destino
            Threads.RunAsync(() => AutoCadLayer.GetAllLayersAsync(),
                    result => { Populate(cbxLayerDest, result.Result); });

        }

        private void Populate(DevExpress.XtraEditors.ComboBoxEdit cbx, IEnumerable<AutoCadLayer> result)
        {
            // All existing items are replaced. cbxLayerOrigin sorts its items itself.
            cbx.Properties.BeginUpdate();
            cbx.Properties.Items.Clear();
            foreach (var item in result)
                cbx.Properties.Items.Add(item);
            cbx.Properties.EndUpdate();
        }

        protected override void ManageToolbarButtons()
        {
            //Save
            _tsbSave =
                AppendToolBarButton("tsbSave", Resources.Save, Resources.Save32,
                                    (s, e) =>
                                    {
                                        // The import runs in the background. The callback resets
                                        // the right side and asks the component list window to
                                        // reload its layers.
                                        Helpers.Threads.RunAsync(() => ImportToDestLayer(), 
                                            (ret) =>
                                            {
                                                tlComponentDest.ClearNodes();
                                                // Clearing the selection also raises
                                                // cbxLayerDest_SelectedIndexChanged.
                                                cbxLayerDest.SelectedItem = null;
                                                (WindowsInstance.Lists[
                                                        ListWindowsEnum.ConfigComponents] as FormListConfigComponents).LoadLayers();
                                            },null,null,this )
                                            ;
                                    }
                                   );


        }

        #endregion

        protected override void OnShown(EventArgs e)
        {
            // Loading starts before the base class raises Shown to its handlers.
            LoadData();
            base.OnShown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both trees key nodes by CADName and parent them by LayerName. Only the left tree handles
        /// double-clicks, and only the right tree's Name column can be edited. Image indexes 0 to 4
        /// serve GetStateImage, and 5 to 7 serve the check editors.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCloneLayer));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            ElectricQuote = new DevExpress.XtraBars.Ribbon.RibbonPage();
            labInformation = new Label();
            tlComponentOrigin = new DevExpress.XtraTreeList.TreeList();
            tlOrigName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            reiCheckboxImage = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            tvImageCollection = new DevExpress.Utils.ImageCollection(components);
            cbxLayerOrigin = new DevExpress.XtraEditors.ComboBoxEdit();
            tlComponentDest = new DevExpress.XtraTreeList.TreeList();
            tlDestName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            cbxLayerDest = new DevExpress.XtraEditors.ComboBoxEdit();
            panel1 = new Panel();
            lblSource = new Label();
            lblSourceName = new Label();
            txtSourceName = new DevExpress.XtraEditors.ButtonEdit();
            spContainer = new SplitContainer();
            lblTopOrigin = new Label();
            lblDest = new Label();
            btnRemove = new Button();
            btnRemoveAll = new Button();
            btnAddAll = new Button();
            btnAdd = new Button();
            splitter1 = new Splitter();
            ((System.ComponentModel.ISupportInitialize)(tlComponentOrigin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(reiCheckboxImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tvImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbxLayerOrigin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(tlComponentDest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cbxLayerDest.Properties)).BeginInit();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(txtSourceName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spContainer)).BeginInit();
            spContainer.Panel1.SuspendLayout();
            spContainer.Panel2.SuspendLayout();
            spContainer.SuspendLayout();
            SuspendLayout();
            // 
            // ElectricQuote
            // 
            ElectricQuote.Name = "ElectricQuote";
            // 
            // labInformation
            // 
            resources.ApplyResources(labInformation, "labInformation");
            labInformation.Name = "labInformation";
            // 
            // tlComponentOrigin
            // 
            tlComponentOrigin.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            tlOrigName});
            resources.ApplyResources(tlComponentOrigin, "tlComponentOrigin");
            tlComponentOrigin.KeyFieldName = "CADName";
            tlComponentOrigin.Name = "tlComponentOrigin";
            tlComponentOrigin.OptionsBehavior.EnableFiltering = true;
            tlComponentOrigin.OptionsBehavior.PopulateServiceColumns = true;
            tlComponentOrigin.OptionsLayout.AddNewColumns = false;
            tlComponentOrigin.OptionsView.ShowAutoFilterRow = true;
            tlComponentOrigin.ParentFieldName = "LayerName";
            tlComponentOrigin.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            reiCheckboxImage});
            tlComponentOrigin.StateImageList = tvImageCollection;
            tlComponentOrigin.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(tlComponents_GetStateImage);
            tlComponentOrigin.MouseDoubleClick += new MouseEventHandler(tlComponentOrigin_MouseDoubleClick);
            // 
            // tlOrigName
            // 
            resources.ApplyResources(tlOrigName, "tlOrigName");
            tlOrigName.FieldName = "Name";
            tlOrigName.Name = "tlOrigName";
            tlOrigName.OptionsColumn.AllowEdit = false;
            tlOrigName.OptionsColumn.AllowMove = false;
            tlOrigName.OptionsColumn.ReadOnly = true;
            // 
            // reiCheckboxImage
            // 
            resources.ApplyResources(reiCheckboxImage, "reiCheckboxImage");
            reiCheckboxImage.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            reiCheckboxImage.ImageIndexChecked = 5;
            reiCheckboxImage.ImageIndexGrayed = 7;
            reiCheckboxImage.ImageIndexUnchecked = 6;
            reiCheckboxImage.Name = "reiCheckboxImage";
            // 
            // tvImageCollection
            // 
            tvImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("tvImageCollection.ImageStream")));
            tvImageCollection.Images.SetKeyName(0, "Layer16.png");
            tvImageCollection.Images.SetKeyName(1, "Line16.png");
            tvImageCollection.Images.SetKeyName(2, "Poly16.png");
            tvImageCollection.Images.SetKeyName(3, "Block16.png");
            tvImageCollection.Images.SetKeyName(4, "Arc16.png");
            tvImageCollection.Images.SetKeyName(5, "LightBulbOn16.png");
            tvImageCollection.Images.SetKeyName(6, "LightBulbOff16.png");
            tvImageCollection.Images.SetKeyName(7, "LightBulbEmpty16.png");
            // 
            // cbxLayerOrigin
            // 
            resources.ApplyResources(cbxLayerOrigin, "cbxLayerOrigin");
            cbxLayerOrigin.Name = "cbxLayerOrigin";
            cbxLayerOrigin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbxLayerOrigin.Properties.Buttons"))), resources.GetString("cbxLayerOrigin.Properties.Buttons1"), ((int)(resources.GetObject("cbxLayerOrigin.Properties.Buttons2"))), ((bool)(resources.GetObject("cbxLayerOrigin.Properties.Buttons3"))), ((bool)(resources.GetObject("cbxLayerOrigin.Properties.Buttons4"))), ((bool)(resources.GetObject("cbxLayerOrigin.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("cbxLayerOrigin.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("cbxLayerOrigin.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, resources.GetString("cbxLayerOrigin.Properties.Buttons8"), resources.GetObject("cbxLayerOrigin.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("cbxLayerOrigin.Properties.Buttons10"))), ((bool)(resources.GetObject("cbxLayerOrigin.Properties.Buttons11"))))});
            cbxLayerOrigin.Properties.Sorted = true;
            cbxLayerOrigin.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            cbxLayerOrigin.SelectedIndexChanged += new EventHandler(cbxLayerOrigin_SelectedIndexChanged);
            // 
            // tlComponentDest
            // 
            tlComponentDest.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            tlDestName});
            resources.ApplyResources(tlComponentDest, "tlComponentDest");
            tlComponentDest.KeyFieldName = "CADName";
            tlComponentDest.Name = "tlComponentDest";
            tlComponentDest.OptionsBehavior.EnableFiltering = true;
            tlComponentDest.OptionsBehavior.PopulateServiceColumns = true;
            tlComponentDest.OptionsLayout.AddNewColumns = false;
            tlComponentDest.OptionsView.ShowAutoFilterRow = true;
            tlComponentDest.ParentFieldName = "LayerName";
            tlComponentDest.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemCheckEdit1});
            tlComponentDest.StateImageList = tvImageCollection;
            tlComponentDest.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(tlComponents_GetStateImage);
            // 
            // tlDestName
            // 
            resources.ApplyResources(tlDestName, "tlDestName");
            tlDestName.FieldName = "Name";
            tlDestName.Name = "tlDestName";
            tlDestName.OptionsColumn.AllowMove = false;
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            repositoryItemCheckEdit1.ImageIndexChecked = 5;
            repositoryItemCheckEdit1.ImageIndexGrayed = 7;
            repositoryItemCheckEdit1.ImageIndexUnchecked = 6;
            repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // cbxLayerDest
            // 
            resources.ApplyResources(cbxLayerDest, "cbxLayerDest");
            cbxLayerDest.Name = "cbxLayerDest";
            cbxLayerDest.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            cbxLayerDest.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            cbxLayerDest.SelectedIndexChanged += new EventHandler(cbxLayerDest_SelectedIndexChanged);
            // 
            // panel1
            // 
            panel1.Controls.Add(lblSource);
            panel1.Controls.Add(lblSourceName);
            panel1.Controls.Add(txtSourceName);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // lblSource
            // 
            resources.ApplyResources(lblSource, "lblSource");
            lblSource.Name = "lblSource";
            // 
            // lblSourceName
            // 
            resources.ApplyResources(lblSourceName, "lblSourceName");
            lblSourceName.Name = "lblSourceName";
            // 
            // txtSourceName
            // 
            resources.ApplyResources(txtSourceName, "txtSourceName");
            txtSourceName.Name = "txtSourceName";
            txtSourceName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            txtSourceName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(txtSourceName_ButtonClick);
            txtSourceName.TextChanged += new EventHandler(txtSourceName_TextChanged);
            // 
            // spContainer
            // 
            resources.ApplyResources(spContainer, "spContainer");
            spContainer.Name = "spContainer";
            // 
            // spContainer.Panel1
            // 
            spContainer.Panel1.Controls.Add(tlComponentOrigin);
            spContainer.Panel1.Controls.Add(cbxLayerOrigin);
            spContainer.Panel1.Controls.Add(lblTopOrigin);
            // 
            // spContainer.Panel2
            // 
            spContainer.Panel2.Controls.Add(tlComponentDest);
            spContainer.Panel2.Controls.Add(cbxLayerDest);
            spContainer.Panel2.Controls.Add(lblDest);
            spContainer.Panel2.Controls.Add(btnRemove);
            spContainer.Panel2.Controls.Add(btnRemoveAll);
            spContainer.Panel2.Controls.Add(btnAddAll);
            spContainer.Panel2.Controls.Add(btnAdd);
            spContainer.Panel2.Controls.Add(splitter1);
            // 
            // lblTopOrigin
            // 
            resources.ApplyResources(lblTopOrigin, "lblTopOrigin");
            lblTopOrigin.Name = "lblTopOrigin";
            // 
            // lblDest
            // 
            resources.ApplyResources(lblDest, "lblDest");
            lblDest.Name = "lblDest";
            // 
            // btnRemove
            // 
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += new EventHandler(btnRemove_Click);
            // 
            // btnRemoveAll
            // 
            resources.ApplyResources(btnRemoveAll, "btnRemoveAll");
            btnRemoveAll.Name = "btnRemoveAll";
            btnRemoveAll.UseVisualStyleBackColor = true;
            btnRemoveAll.Click += new EventHandler(btnRemoveAll_Click);
            // 
            // btnAddAll
            // 
            resources.ApplyResources(btnAddAll, "btnAddAll");
            btnAddAll.Name = "btnAddAll";
            btnAddAll.UseVisualStyleBackColor = true;
            btnAddAll.Click += new EventHandler(btnAddAll_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // splitter1
            // 
            splitter1.Cursor = Cursors.Default;
            resources.ApplyResources(splitter1, "splitter1");
            splitter1.Name = "splitter1";
            splitter1.TabStop = false;
            // 
            // FormCloneLayer
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(labInformation);
            Controls.Add(spContainer);
            Controls.Add(panel1);
            Name = "FormCloneLayer";
            Controls.SetChildIndex(panel1, 0);
            Controls.SetChildIndex(spContainer, 0);
            Controls.SetChildIndex(labInformation, 0);
            ((System.ComponentModel.ISupportInitialize)(tlComponentOrigin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(reiCheckboxImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tvImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbxLayerOrigin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(tlComponentDest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cbxLayerDest.Properties)).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(txtSourceName.Properties)).EndInit();
            spContainer.Panel1.ResumeLayout(false);
            spContainer.Panel1.PerformLayout();
            spContainer.Panel2.ResumeLayout(false);
            spContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(spContainer)).EndInit();
            spContainer.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
