namespace TelsaLor.Client.BasePresentation.View.List
{
    partial class FormListConfigComponents
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListConfigComponents));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pnlInvalidConfiguration = new System.Windows.Forms.Panel();
            this.lblConfigError = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pSearchObjects = new System.Windows.Forms.Panel();
            this.cbBlockName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lResultsFound = new System.Windows.Forms.Label();
            this.lResultsTitle = new DevExpress.XtraEditors.LabelControl();
            this.lEqual3 = new DevExpress.XtraEditors.LabelControl();
            this.lEqual2 = new DevExpress.XtraEditors.LabelControl();
            this.lEqual1 = new DevExpress.XtraEditors.LabelControl();
            this.cbAttribute1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tbAttribute1 = new DevExpress.XtraEditors.TextEdit();
            this.lConfigurationTitle = new DevExpress.XtraEditors.LabelControl();
            this.cbAttribute2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbAdvanced1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tbAttribute2 = new DevExpress.XtraEditors.TextEdit();
            this.btnSearch = new DevExpress.XtraEditors.SimpleButton();
            this.tbAdvanced1 = new DevExpress.XtraEditors.TextEdit();
            this.lName = new DevExpress.XtraEditors.LabelControl();
            this.cbLineType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lType = new DevExpress.XtraEditors.LabelControl();
            this.lColor = new DevExpress.XtraEditors.LabelControl();
            this.cbType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lLineType = new DevExpress.XtraEditors.LabelControl();
            this.lContents = new DevExpress.XtraEditors.LabelControl();
            this.tbContents = new DevExpress.XtraEditors.TextEdit();
            this.lBlockName = new DevExpress.XtraEditors.LabelControl();
            this.cbColor = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.pViewControl = new System.Windows.Forms.Panel();
            this.pnlDemoVersion = new System.Windows.Forms.Panel();
            this.lblDemoWarning = new System.Windows.Forms.Label();
            this.pbox = new System.Windows.Forms.PictureBox();
            this.pHorizontalBar = new System.Windows.Forms.Panel();
            this.gcConfig = new DevExpress.XtraGrid.GridControl();
            this.gvConfig = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcStructure = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ribeStructure = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcArticle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ribeArticle = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gcQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riseQuantity = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcLengthVariable = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ricbLength = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcLengthValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riseLengthValue = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcMultiplier = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riteMultiplier = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gcRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ribeRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tsArticles = new System.Windows.Forms.ToolStrip();
            this.tstripComposition = new System.Windows.Forms.ToolStripLabel();
            this.tsbClearAllRows = new System.Windows.Forms.ToolStripButton();
            this.tsbAdArticle = new System.Windows.Forms.ToolStripButton();
            this.rIButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.tlLayers = new DevExpress.XtraTreeList.TreeList();
            this.gcLayer = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlIsVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.reiCheckboxImage = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tvImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.pnlInvalidConfiguration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pSearchObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBlockName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAttribute1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAttribute1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAttribute2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdvanced1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAttribute2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAdvanced1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLineType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContents.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbColor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            this.pnlDemoVersion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeStructure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeArticle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseQuantity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricbLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseLengthValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riteMultiplier)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.tsArticles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rIButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reiCheckboxImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.pnlInvalidConfiguration);
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer1);
            this.splitContainer2.Panel1.Controls.Add(this.pnlDemoVersion);
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.Controls.Add(this.pHorizontalBar);
            this.splitContainer2.Panel2.Controls.Add(this.gcConfig);
            this.splitContainer2.Panel2.Controls.Add(this.tsArticles);
            // 
            // pnlInvalidConfiguration
            // 
            this.pnlInvalidConfiguration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.pnlInvalidConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlInvalidConfiguration.CausesValidation = false;
            this.pnlInvalidConfiguration.Controls.Add(this.lblConfigError);
            this.pnlInvalidConfiguration.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.pnlInvalidConfiguration, "pnlInvalidConfiguration");
            this.pnlInvalidConfiguration.Name = "pnlInvalidConfiguration";
            // 
            // lblConfigError
            // 
            resources.ApplyResources(this.lblConfigError, "lblConfigError");
            this.lblConfigError.Name = "lblConfigError";
            // 
            // pictureBox1
            // 
            this.pictureBox1.ErrorImage = global::TelsaLor.Client.BasePresentation.Properties.Resources.Error1;
            this.pictureBox1.Image = global::TelsaLor.Client.BasePresentation.Properties.Resources.Error1;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.InitialImage = global::TelsaLor.Client.BasePresentation.Properties.Resources.Error1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pSearchObjects);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pViewControl);
            // 
            // pSearchObjects
            // 
            this.pSearchObjects.BackColor = System.Drawing.Color.White;
            this.pSearchObjects.Controls.Add(this.cbBlockName);
            this.pSearchObjects.Controls.Add(this.lResultsFound);
            this.pSearchObjects.Controls.Add(this.lResultsTitle);
            this.pSearchObjects.Controls.Add(this.lEqual3);
            this.pSearchObjects.Controls.Add(this.lEqual2);
            this.pSearchObjects.Controls.Add(this.lEqual1);
            this.pSearchObjects.Controls.Add(this.cbAttribute1);
            this.pSearchObjects.Controls.Add(this.tbAttribute1);
            this.pSearchObjects.Controls.Add(this.lConfigurationTitle);
            this.pSearchObjects.Controls.Add(this.cbAttribute2);
            this.pSearchObjects.Controls.Add(this.cbAdvanced1);
            this.pSearchObjects.Controls.Add(this.tbAttribute2);
            this.pSearchObjects.Controls.Add(this.btnSearch);
            this.pSearchObjects.Controls.Add(this.tbAdvanced1);
            this.pSearchObjects.Controls.Add(this.lName);
            this.pSearchObjects.Controls.Add(this.cbLineType);
            this.pSearchObjects.Controls.Add(this.lType);
            this.pSearchObjects.Controls.Add(this.lColor);
            this.pSearchObjects.Controls.Add(this.cbType);
            this.pSearchObjects.Controls.Add(this.lLineType);
            this.pSearchObjects.Controls.Add(this.lContents);
            this.pSearchObjects.Controls.Add(this.tbContents);
            this.pSearchObjects.Controls.Add(this.lBlockName);
            this.pSearchObjects.Controls.Add(this.cbColor);
            this.pSearchObjects.Controls.Add(this.txtName);
            resources.ApplyResources(this.pSearchObjects, "pSearchObjects");
            this.pSearchObjects.Name = "pSearchObjects";
            // 
            // cbBlockName
            // 
            resources.ApplyResources(this.cbBlockName, "cbBlockName");
            this.cbBlockName.Name = "cbBlockName";
            this.cbBlockName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbBlockName.Properties.Buttons"))))});
            this.cbBlockName.Properties.DropDownRows = 10;
            this.cbBlockName.SelectedValueChanged += new System.EventHandler(this.genericSelection_SelectedValueChanged);
            this.cbBlockName.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // lResultsFound
            // 
            resources.ApplyResources(this.lResultsFound, "lResultsFound");
            this.lResultsFound.BackColor = System.Drawing.Color.Transparent;
            this.lResultsFound.Name = "lResultsFound";
            // 
            // lResultsTitle
            // 
            resources.ApplyResources(this.lResultsTitle, "lResultsTitle");
            this.lResultsTitle.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lResultsTitle.Appearance.Font")));
            this.lResultsTitle.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.lResultsTitle.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.lResultsTitle.LineVisible = true;
            this.lResultsTitle.Name = "lResultsTitle";
            // 
            // lEqual3
            // 
            resources.ApplyResources(this.lEqual3, "lEqual3");
            this.lEqual3.Name = "lEqual3";
            // 
            // lEqual2
            // 
            resources.ApplyResources(this.lEqual2, "lEqual2");
            this.lEqual2.Name = "lEqual2";
            // 
            // lEqual1
            // 
            resources.ApplyResources(this.lEqual1, "lEqual1");
            this.lEqual1.Name = "lEqual1";
            // 
            // cbAttribute1
            // 
            resources.ApplyResources(this.cbAttribute1, "cbAttribute1");
            this.cbAttribute1.Name = "cbAttribute1";
            this.cbAttribute1.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cbAttribute1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbAttribute1.Properties.Buttons"))))});
            this.cbAttribute1.Properties.DropDownRows = 10;
            this.cbAttribute1.SelectedValueChanged += new System.EventHandler(this.cbAttribute1_SelectedValueChanged);
            this.cbAttribute1.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // tbAttribute1
            // 
            resources.ApplyResources(this.tbAttribute1, "tbAttribute1");
            this.tbAttribute1.Name = "tbAttribute1";
            this.tbAttribute1.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // lConfigurationTitle
            // 
            resources.ApplyResources(this.lConfigurationTitle, "lConfigurationTitle");
            this.lConfigurationTitle.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lConfigurationTitle.Appearance.Font")));
            this.lConfigurationTitle.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            this.lConfigurationTitle.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.lConfigurationTitle.LineVisible = true;
            this.lConfigurationTitle.Name = "lConfigurationTitle";
            // 
            // cbAttribute2
            // 
            resources.ApplyResources(this.cbAttribute2, "cbAttribute2");
            this.cbAttribute2.Name = "cbAttribute2";
            this.cbAttribute2.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cbAttribute2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbAttribute2.Properties.Buttons"))))});
            this.cbAttribute2.Properties.DropDownRows = 10;
            this.cbAttribute2.SelectedValueChanged += new System.EventHandler(this.cbAttribute2_SelectedValueChanged);
            this.cbAttribute2.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // cbAdvanced1
            // 
            resources.ApplyResources(this.cbAdvanced1, "cbAdvanced1");
            this.cbAdvanced1.Name = "cbAdvanced1";
            this.cbAdvanced1.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.cbAdvanced1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbAdvanced1.Properties.Buttons"))))});
            this.cbAdvanced1.Properties.DropDownRows = 10;
            this.cbAdvanced1.SelectedValueChanged += new System.EventHandler(this.cbAdvanced1_SelectedValueChanged);
            this.cbAdvanced1.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // tbAttribute2
            // 
            resources.ApplyResources(this.tbAttribute2, "tbAttribute2");
            this.tbAttribute2.Name = "tbAttribute2";
            this.tbAttribute2.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this.btnSearch.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSearch_MouseDown);
            this.btnSearch.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSearch_MouseUp);
            // 
            // tbAdvanced1
            // 
            resources.ApplyResources(this.tbAdvanced1, "tbAdvanced1");
            this.tbAdvanced1.Name = "tbAdvanced1";
            this.tbAdvanced1.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            // 
            // lName
            // 
            this.lName.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lName.Appearance.Font")));
            resources.ApplyResources(this.lName, "lName");
            this.lName.Name = "lName";
            // 
            // cbLineType
            // 
            resources.ApplyResources(this.cbLineType, "cbLineType");
            this.cbLineType.Name = "cbLineType";
            this.cbLineType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbLineType.Properties.Buttons"))))});
            this.cbLineType.Properties.DropDownRows = 10;
            this.cbLineType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbLineType.SelectedValueChanged += new System.EventHandler(this.genericSelection_SelectedValueChanged);
            // 
            // lType
            // 
            this.lType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lType.Appearance.Font")));
            resources.ApplyResources(this.lType, "lType");
            this.lType.Name = "lType";
            // 
            // lColor
            // 
            this.lColor.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lColor.Appearance.Font")));
            resources.ApplyResources(this.lColor, "lColor");
            this.lColor.Name = "lColor";
            // 
            // cbType
            // 
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbType.Properties.Buttons"))))});
            this.cbType.Properties.DropDownRows = 10;
            this.cbType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbType.SelectedValueChanged += new System.EventHandler(this.cbType_SelectedValueChanged);
            // 
            // lLineType
            // 
            this.lLineType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("lLineType.Appearance.Font")));
            resources.ApplyResources(this.lLineType, "lLineType");
            this.lLineType.Name = "lLineType";
            // 
            // lContents
            // 
            resources.ApplyResources(this.lContents, "lContents");
            this.lContents.Name = "lContents";
            // 
            // tbContents
            // 
            resources.ApplyResources(this.tbContents, "tbContents");
            this.tbContents.Name = "tbContents";
            this.tbContents.EnabledChanged += new System.EventHandler(this.tbGeneric_EnabledChanged);
            this.tbContents.TextChanged += new System.EventHandler(this.tbContents_TextChanged);
            // 
            // lBlockName
            // 
            resources.ApplyResources(this.lBlockName, "lBlockName");
            this.lBlockName.Name = "lBlockName";
            // 
            // cbColor
            // 
            resources.ApplyResources(this.cbColor, "cbColor");
            this.cbColor.Name = "cbColor";
            this.cbColor.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("cbColor.Properties.Appearance.BorderColor")));
            this.cbColor.Properties.Appearance.Options.UseBorderColor = true;
            this.cbColor.Properties.AppearanceDisabled.BorderColor = ((System.Drawing.Color)(resources.GetObject("cbColor.Properties.AppearanceDisabled.BorderColor")));
            this.cbColor.Properties.AppearanceDisabled.Options.UseBorderColor = true;
            this.cbColor.Properties.AppearanceDropDown.BorderColor = ((System.Drawing.Color)(resources.GetObject("cbColor.Properties.AppearanceDropDown.BorderColor")));
            this.cbColor.Properties.AppearanceDropDown.Options.UseBorderColor = true;
            this.cbColor.Properties.AppearanceFocused.BorderColor = ((System.Drawing.Color)(resources.GetObject("cbColor.Properties.AppearanceFocused.BorderColor")));
            this.cbColor.Properties.AppearanceFocused.Options.UseBorderColor = true;
            this.cbColor.Properties.AppearanceReadOnly.BorderColor = ((System.Drawing.Color)(resources.GetObject("cbColor.Properties.AppearanceReadOnly.BorderColor")));
            this.cbColor.Properties.AppearanceReadOnly.Options.UseBorderColor = true;
            this.cbColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbColor.Properties.Buttons"))))});
            this.cbColor.Properties.DropDownRows = 10;
            this.cbColor.SelectedValueChanged += new System.EventHandler(this.genericSelection_SelectedValueChanged);
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // pViewControl
            // 
            this.pViewControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pViewControl, "pViewControl");
            this.pViewControl.Name = "pViewControl";
            // 
            // pnlDemoVersion
            // 
            this.pnlDemoVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.pnlDemoVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDemoVersion.CausesValidation = false;
            this.pnlDemoVersion.Controls.Add(this.lblDemoWarning);
            this.pnlDemoVersion.Controls.Add(this.pbox);
            resources.ApplyResources(this.pnlDemoVersion, "pnlDemoVersion");
            this.pnlDemoVersion.Name = "pnlDemoVersion";
            // 
            // lblDemoWarning
            // 
            resources.ApplyResources(this.lblDemoWarning, "lblDemoWarning");
            this.lblDemoWarning.Name = "lblDemoWarning";
            // 
            // pbox
            // 
            this.pbox.ErrorImage = global::TelsaLor.Client.BasePresentation.Properties.Resources.info_16x16;
            this.pbox.Image = global::TelsaLor.Client.BasePresentation.Properties.Resources.info_16x16;
            this.pbox.InitialImage = global::TelsaLor.Client.BasePresentation.Properties.Resources.info_16x16;
            resources.ApplyResources(this.pbox, "pbox");
            this.pbox.Name = "pbox";
            this.pbox.TabStop = false;
            // 
            // pHorizontalBar
            // 
            this.pHorizontalBar.BackColor = System.Drawing.Color.DimGray;
            resources.ApplyResources(this.pHorizontalBar, "pHorizontalBar");
            this.pHorizontalBar.Name = "pHorizontalBar";
            // 
            // gcConfig
            // 
            resources.ApplyResources(this.gcConfig, "gcConfig");
            this.gcConfig.MainView = this.gvConfig;
            this.gcConfig.Name = "gcConfig";
            this.gcConfig.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riseQuantity,
            this.ricbLength,
            this.ribeStructure,
            this.ribeArticle,
            this.riteMultiplier,
            this.riseLengthValue,
            this.ribeRemove});
            this.gcConfig.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvConfig,
            this.gridView1});
            // 
            // gvConfig
            // 
            this.gvConfig.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcStructure,
            this.gcArticle,
            this.gcQuantity,
            this.gcLengthVariable,
            this.gcLengthValue,
            this.gcMultiplier,
            this.gcRemove});
            this.gvConfig.DetailHeight = 100;
            this.gvConfig.GridControl = this.gcConfig;
            this.gvConfig.Name = "gvConfig";
            this.gvConfig.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvConfig.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvConfig.OptionsCustomization.AllowFilter = false;
            this.gvConfig.OptionsCustomization.AllowGroup = false;
            this.gvConfig.OptionsCustomization.AllowSort = false;
            this.gvConfig.OptionsDetail.EnableMasterViewMode = false;
            this.gvConfig.OptionsView.ShowGroupPanel = false;
            this.gvConfig.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gvConfig_CustomDrawCell);
            this.gvConfig.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gvConfig_CustomRowCellEditForEditing);
            this.gvConfig.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvConfig_CellValueChanged);
            this.gvConfig.RowDeleted += new DevExpress.Data.RowDeletedEventHandler(this.gvConfig_RowDeleted);
            // 
            // gcStructure
            // 
            resources.ApplyResources(this.gcStructure, "gcStructure");
            this.gcStructure.ColumnEdit = this.ribeStructure;
            this.gcStructure.FieldName = "ConfigFamily";
            this.gcStructure.Name = "gcStructure";
            // 
            // ribeStructure
            // 
            this.ribeStructure.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.ribeStructure, "ribeStructure");
            this.ribeStructure.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ribeStructure.Buttons"))), resources.GetString("ribeStructure.Buttons1"), ((int)(resources.GetObject("ribeStructure.Buttons2"))), ((bool)(resources.GetObject("ribeStructure.Buttons3"))), ((bool)(resources.GetObject("ribeStructure.Buttons4"))), ((bool)(resources.GetObject("ribeStructure.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("ribeStructure.Buttons6"))), global::TelsaLor.Client.BasePresentation.Properties.Resources.Search, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("ribeStructure.Buttons7"), resources.GetObject("ribeStructure.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ribeStructure.Buttons9"))), ((bool)(resources.GetObject("ribeStructure.Buttons10"))))});
            this.ribeStructure.Name = "ribeStructure";
            this.ribeStructure.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeStructure.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeStructure_ButtonClick);
            this.ribeStructure.Click += new System.EventHandler(this.ribeStructure_Click);
            this.ribeStructure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ribeStructure_KeyDown);
            // 
            // gcArticle
            // 
            resources.ApplyResources(this.gcArticle, "gcArticle");
            this.gcArticle.ColumnEdit = this.ribeArticle;
            this.gcArticle.FieldName = "CompArticle";
            this.gcArticle.Name = "gcArticle";
            // 
            // ribeArticle
            // 
            this.ribeArticle.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.ribeArticle, "ribeArticle");
            this.ribeArticle.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ribeArticle.Buttons"))), resources.GetString("ribeArticle.Buttons1"), ((int)(resources.GetObject("ribeArticle.Buttons2"))), ((bool)(resources.GetObject("ribeArticle.Buttons3"))), ((bool)(resources.GetObject("ribeArticle.Buttons4"))), ((bool)(resources.GetObject("ribeArticle.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("ribeArticle.Buttons6"))), global::TelsaLor.Client.BasePresentation.Properties.Resources.Search, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("ribeArticle.Buttons7"), resources.GetObject("ribeArticle.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ribeArticle.Buttons9"))), ((bool)(resources.GetObject("ribeArticle.Buttons10"))))});
            this.ribeArticle.Name = "ribeArticle";
            this.ribeArticle.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeArticle.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeArticle_ButtonClick);
            this.ribeArticle.Click += new System.EventHandler(this.ribeArticle_Click);
            this.ribeArticle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ribeArticle_KeyDown);
            // 
            // gcQuantity
            // 
            resources.ApplyResources(this.gcQuantity, "gcQuantity");
            this.gcQuantity.ColumnEdit = this.riseQuantity;
            this.gcQuantity.DisplayFormat.FormatString = "N2";
            this.gcQuantity.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcQuantity.FieldName = "Quantity";
            this.gcQuantity.Name = "gcQuantity";
            // 
            // riseQuantity
            // 
            this.riseQuantity.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            resources.ApplyResources(this.riseQuantity, "riseQuantity");
            this.riseQuantity.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riseQuantity.Buttons"))))});
            this.riseQuantity.DisplayFormat.FormatString = "N2";
            this.riseQuantity.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riseQuantity.EditFormat.FormatString = "N2";
            this.riseQuantity.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riseQuantity.MaxValue = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.riseQuantity.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.riseQuantity.Name = "riseQuantity";
            // 
            // gcLengthVariable
            // 
            resources.ApplyResources(this.gcLengthVariable, "gcLengthVariable");
            this.gcLengthVariable.ColumnEdit = this.ricbLength;
            this.gcLengthVariable.FieldName = "ConfigVariable";
            this.gcLengthVariable.Name = "gcLengthVariable";
            // 
            // ricbLength
            // 
            resources.ApplyResources(this.ricbLength, "ricbLength");
            this.ricbLength.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ricbLength.Buttons"))))});
            this.ricbLength.Name = "ricbLength";
            this.ricbLength.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcLengthValue
            // 
            resources.ApplyResources(this.gcLengthValue, "gcLengthValue");
            this.gcLengthValue.ColumnEdit = this.riseLengthValue;
            this.gcLengthValue.DisplayFormat.FormatString = "N2";
            this.gcLengthValue.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcLengthValue.FieldName = "Length";
            this.gcLengthValue.Name = "gcLengthValue";
            // 
            // riseLengthValue
            // 
            resources.ApplyResources(this.riseLengthValue, "riseLengthValue");
            this.riseLengthValue.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("riseLengthValue.Buttons"))))});
            this.riseLengthValue.EditFormat.FormatString = "N2";
            this.riseLengthValue.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riseLengthValue.Name = "riseLengthValue";
            this.riseLengthValue.Enter += new System.EventHandler(this.riseLengthValue_Enter);
            // 
            // gcMultiplier
            // 
            resources.ApplyResources(this.gcMultiplier, "gcMultiplier");
            this.gcMultiplier.ColumnEdit = this.riteMultiplier;
            this.gcMultiplier.DisplayFormat.FormatString = "N2";
            this.gcMultiplier.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcMultiplier.FieldName = "Multiplier";
            this.gcMultiplier.Name = "gcMultiplier";
            // 
            // riteMultiplier
            // 
            resources.ApplyResources(this.riteMultiplier, "riteMultiplier");
            this.riteMultiplier.EditFormat.FormatString = "N2";
            this.riteMultiplier.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.riteMultiplier.Name = "riteMultiplier";
            this.riteMultiplier.ReadOnly = true;
            // 
            // gcRemove
            // 
            this.gcRemove.ColumnEdit = this.ribeRemove;
            this.gcRemove.MaxWidth = 31;
            this.gcRemove.MinWidth = 31;
            this.gcRemove.Name = "gcRemove";
            resources.ApplyResources(this.gcRemove, "gcRemove");
            // 
            // ribeRemove
            // 
            resources.ApplyResources(this.ribeRemove, "ribeRemove");
            this.ribeRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("ribeRemove.Buttons"))), resources.GetString("ribeRemove.Buttons1"), ((int)(resources.GetObject("ribeRemove.Buttons2"))), ((bool)(resources.GetObject("ribeRemove.Buttons3"))), ((bool)(resources.GetObject("ribeRemove.Buttons4"))), ((bool)(resources.GetObject("ribeRemove.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("ribeRemove.Buttons6"))), global::TelsaLor.Client.BasePresentation.Properties.Resources.Remove16, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("ribeRemove.Buttons7"), resources.GetObject("ribeRemove.Buttons8"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ribeRemove.Buttons9"))), ((bool)(resources.GetObject("ribeRemove.Buttons10"))))});
            this.ribeRemove.Name = "ribeRemove";
            this.ribeRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.ribeRemove.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeRemove_ButtonClick);
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gcConfig;
            this.gridView1.Name = "gridView1";
            // 
            // tsArticles
            // 
            this.tsArticles.BackColor = System.Drawing.Color.White;
            this.tsArticles.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsArticles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tstripComposition,
            this.tsbClearAllRows,
            this.tsbAdArticle});
            resources.ApplyResources(this.tsArticles, "tsArticles");
            this.tsArticles.Name = "tsArticles";
            // 
            // tstripComposition
            // 
            this.tstripComposition.Name = "tstripComposition";
            resources.ApplyResources(this.tstripComposition, "tstripComposition");
            // 
            // tsbClearAllRows
            // 
            this.tsbClearAllRows.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClearAllRows.Image = global::TelsaLor.Client.BasePresentation.Properties.Resources.Remove32;
            resources.ApplyResources(this.tsbClearAllRows, "tsbClearAllRows");
            this.tsbClearAllRows.Name = "tsbClearAllRows";
            this.tsbClearAllRows.Click += new System.EventHandler(this.tsbClearAllRows_Click);
            // 
            // tsbAdArticle
            // 
            this.tsbAdArticle.ForeColor = System.Drawing.Color.Black;
            this.tsbAdArticle.Image = global::TelsaLor.Client.BasePresentation.Properties.Resources.Articles32;
            resources.ApplyResources(this.tsbAdArticle, "tsbAdArticle");
            this.tsbAdArticle.Name = "tsbAdArticle";
            this.tsbAdArticle.Click += new System.EventHandler(this.tsbAddNewRow_Click);
            // 
            // rIButton
            // 
            this.rIButton.Name = "rIButton";
            // 
            // repositoryItemImageEdit1
            // 
            this.repositoryItemImageEdit1.Appearance.Options.UseImage = true;
            resources.ApplyResources(this.repositoryItemImageEdit1, "repositoryItemImageEdit1");
            this.repositoryItemImageEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            serializableAppearanceObject4.Options.UseImage = true;
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageEdit1.Buttons"))), resources.GetString("repositoryItemImageEdit1.Buttons1"), ((int)(resources.GetObject("repositoryItemImageEdit1.Buttons2"))), ((bool)(resources.GetObject("repositoryItemImageEdit1.Buttons3"))), ((bool)(resources.GetObject("repositoryItemImageEdit1.Buttons4"))), ((bool)(resources.GetObject("repositoryItemImageEdit1.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemImageEdit1.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("repositoryItemImageEdit1.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemImageEdit1.Buttons8"), resources.GetObject("repositoryItemImageEdit1.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemImageEdit1.Buttons10"))), ((bool)(resources.GetObject("repositoryItemImageEdit1.Buttons11"))))});
            this.repositoryItemImageEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.tlLayers);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer2);
            // 
            // tlLayers
            // 
            this.tlLayers.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.gcLayer,
            this.tlIsVisible});
            resources.ApplyResources(this.tlLayers, "tlLayers");
            this.tlLayers.KeyFieldName = "CADName";
            this.tlLayers.Name = "tlLayers";
            this.tlLayers.OptionsBehavior.EnableFiltering = true;
            this.tlLayers.OptionsBehavior.PopulateServiceColumns = true;
            this.tlLayers.OptionsLayout.AddNewColumns = false;
            this.tlLayers.OptionsView.ShowAutoFilterRow = true;
            this.tlLayers.ParentFieldName = "LayerName";
            this.tlLayers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.reiCheckboxImage});
            this.tlLayers.StateImageList = this.tvImageCollection;
            this.tlLayers.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.tlLayers_GetStateImage);
            this.tlLayers.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tlLayers_CellValueChanging);
            this.tlLayers.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tlLayers_ShowingEditor);
            this.tlLayers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tlLayers_KeyDown);
            this.tlLayers.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tlLayers_MouseClick);
            // 
            // gcLayer
            // 
            resources.ApplyResources(this.gcLayer, "gcLayer");
            this.gcLayer.FieldName = "Name";
            this.gcLayer.Name = "gcLayer";
            this.gcLayer.OptionsColumn.AllowEdit = false;
            this.gcLayer.OptionsColumn.AllowMove = false;
            this.gcLayer.OptionsColumn.ReadOnly = true;
            // 
            // tlIsVisible
            // 
            this.tlIsVisible.AppearanceCell.Options.UseImage = true;
            resources.ApplyResources(this.tlIsVisible, "tlIsVisible");
            this.tlIsVisible.ColumnEdit = this.reiCheckboxImage;
            this.tlIsVisible.FieldName = "IsVisible";
            this.tlIsVisible.Name = "tlIsVisible";
            this.tlIsVisible.OptionsColumn.AllowMove = false;
            // 
            // reiCheckboxImage
            // 
            resources.ApplyResources(this.reiCheckboxImage, "reiCheckboxImage");
            this.reiCheckboxImage.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style16;
            this.reiCheckboxImage.ImageIndexChecked = 5;
            this.reiCheckboxImage.ImageIndexGrayed = 7;
            this.reiCheckboxImage.ImageIndexUnchecked = 6;
            this.reiCheckboxImage.Images = this.tvImageCollection;
            this.reiCheckboxImage.Name = "reiCheckboxImage";
            // 
            // tvImageCollection
            // 
            this.tvImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("tvImageCollection.ImageStream")));
            this.tvImageCollection.Images.SetKeyName(0, "Layer16.png");
            this.tvImageCollection.Images.SetKeyName(1, "Line16.png");
            this.tvImageCollection.Images.SetKeyName(2, "Poly16.png");
            this.tvImageCollection.Images.SetKeyName(3, "Block16.png");
            this.tvImageCollection.Images.SetKeyName(4, "Arc16.png");
            this.tvImageCollection.Images.SetKeyName(5, "LightBulbOn16.png");
            this.tvImageCollection.Images.SetKeyName(6, "LightBulbOff16.png");
            this.tvImageCollection.Images.SetKeyName(7, "LightBulbEmpty16.png");
            // 
            // FormListConfigComponents
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "FormListConfigComponents";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.splitContainer3, 0);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.pnlInvalidConfiguration.ResumeLayout(false);
            this.pnlInvalidConfiguration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pSearchObjects.ResumeLayout(false);
            this.pSearchObjects.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbBlockName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAttribute1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAttribute1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAttribute2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAdvanced1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAttribute2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAdvanced1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLineType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContents.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbColor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            this.pnlDemoVersion.ResumeLayout(false);
            this.pnlDemoVersion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeStructure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeArticle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseQuantity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ricbLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riseLengthValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riteMultiplier)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.tsArticles.ResumeLayout(false);
            this.tsArticles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rIButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reiCheckboxImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tvImageCollection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rIButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevExpress.XtraGrid.GridControl gcConfig;
        private DevExpress.XtraGrid.Views.Grid.GridView gvConfig;
        private DevExpress.XtraGrid.Columns.GridColumn gcStructure;
        private DevExpress.XtraGrid.Columns.GridColumn gcArticle;
        private DevExpress.XtraGrid.Columns.GridColumn gcQuantity;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseQuantity;
        private DevExpress.XtraGrid.Columns.GridColumn gcLengthVariable;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox ricbLength;
        private DevExpress.XtraGrid.Columns.GridColumn gcMultiplier;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeStructure;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeArticle;
        private DevExpress.XtraGrid.Columns.GridColumn gcLengthValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit riteMultiplier;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit riseLengthValue;
        private DevExpress.XtraGrid.Columns.GridColumn gcRemove;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeRemove;
        private System.Windows.Forms.Panel pViewControl;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ToolStrip tsArticles;
        private System.Windows.Forms.ToolStripButton tsbClearAllRows;
        private System.Windows.Forms.Panel pSearchObjects;
        private DevExpress.XtraEditors.ComboBoxEdit cbBlockName;
        private System.Windows.Forms.Label lResultsFound;
        private DevExpress.XtraEditors.LabelControl lResultsTitle;
        private DevExpress.XtraEditors.LabelControl lEqual3;
        private DevExpress.XtraEditors.LabelControl lEqual2;
        private DevExpress.XtraEditors.LabelControl lEqual1;
        private DevExpress.XtraEditors.ComboBoxEdit cbAttribute1;
        private DevExpress.XtraEditors.TextEdit tbAttribute1;
        private DevExpress.XtraEditors.LabelControl lConfigurationTitle;
        private DevExpress.XtraEditors.ComboBoxEdit cbAttribute2;
        private DevExpress.XtraEditors.ComboBoxEdit cbAdvanced1;
        private DevExpress.XtraEditors.TextEdit tbAttribute2;
        private DevExpress.XtraEditors.SimpleButton btnSearch;
        private DevExpress.XtraEditors.TextEdit tbAdvanced1;
        private DevExpress.XtraEditors.LabelControl lName;
        private DevExpress.XtraEditors.ComboBoxEdit cbLineType;
        private DevExpress.XtraEditors.LabelControl lType;
        private DevExpress.XtraEditors.LabelControl lColor;
        private DevExpress.XtraEditors.ComboBoxEdit cbType;
        private DevExpress.XtraEditors.LabelControl lLineType;
        private DevExpress.XtraEditors.LabelControl lContents;
        private DevExpress.XtraEditors.TextEdit tbContents;
        private DevExpress.XtraEditors.LabelControl lBlockName;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbColor;
        private System.Windows.Forms.Panel pHorizontalBar;
        private System.Windows.Forms.Panel pnlDemoVersion;
        private System.Windows.Forms.Label lblDemoWarning;
        private System.Windows.Forms.PictureBox pbox;
        private System.Windows.Forms.ToolStripLabel tstripComposition;
        private System.Windows.Forms.ToolStripButton tsbAdArticle;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private DevExpress.XtraTreeList.TreeList tlLayers;
        private DevExpress.XtraTreeList.Columns.TreeListColumn gcLayer;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlIsVisible;
        private DevExpress.Utils.ImageCollection tvImageCollection;
        private DevExpress.XtraEditors.TextEdit txtName;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit reiCheckboxImage;
        private System.Windows.Forms.Panel pnlInvalidConfiguration;
        private System.Windows.Forms.Label lblConfigError;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
