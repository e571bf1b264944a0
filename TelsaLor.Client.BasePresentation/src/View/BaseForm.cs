/*
 * Provides a DevExpress base form that restores and saves its position per user and window code,
 * can pop up as a borderless selection dialog for a SearchBoxInline, and hides instead of closing
 * for IAlwaysOpen forms. OnLoad first waits for any IFormAsyncRequirements loadings, then raises
 * Load and runs the actions queued with AppendToLoading. BaseEditForm<T> builds an edit cycle on
 * top of this: Save/New/Remove toolbar buttons, change detection hooked onto child controls that
 * adds " *" to the title, and loading, saving, creating and removing objects through optional
 * interfaces it finds by casting this. The BeginLoad/EndLoad counter stops view filling from
 * marking the form dirty. After a save or remove, the caller list and the selection target are
 * notified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Interfaces.Control;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Interfaces.Generic;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BusinessLayer.BusinessConfiguration;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Configuration.Model;
using TelsaLor.Client.Model;
using DevExpress.XtraEditors;

namespace TelsaLor.Client.BasePresentation.View
{
    public abstract partial class BaseForm : XtraForm
    {
        /// <summary>
        /// Search box that receives the selected object and whose parent form is shown again when
        /// this form returns from a temp dialog; NotifySelection clears it after delivering.
        /// </summary>
        protected SearchBoxInline _returnSearchBoxInline;
        /// <summary>
        /// Last window state other than Minimized, recorded in OnClientSizeChanged; Show restores
        /// it when the form is minimized.
        /// </summary>
        protected FormWindowState _notMinimizedState;
        protected IContainer _baseComponents;
        protected ToolStrip tbsDefault;
        /// <summary>
        /// Set by ShowAsTempDialog; while true, Show skips the saved position and NotifySelection
        /// hides the form and returns to the search box.
        /// </summary>
        protected bool _isTemp;
        /// <summary>
        /// Kept so the Deactivate handler is attached only once, however often the form is reused
        /// as a temp dialog.
        /// </summary>
        private EventHandler _tempDeactivate;
        /// <summary>
        /// Set on the first non-temp Show after the saved position is applied; the save timer
        /// checks it, so size changes during construction are never saved.
        /// </summary>
        protected bool _initialized;
        public const int ALL_PADDING = 0;
        /// <summary>
        /// When true, NotifySelection closes the form after delivering the object; UpdateCaller
        /// also uses it to deliver a saved object.
        /// </summary>
        protected bool _closeOnSelection;
        /// <summary>
        /// Set only by Destroy, so OnFormClosing lets an IAlwaysOpen form really close.
        /// </summary>
        private bool ForceClose { get; set; }

        /// <summary>
        /// Becomes true in FinishLoading; LoadObject queues itself until then.
        /// </summary>
        public bool HasLoaded { get; private set; }

        /// <summary>
        /// Key of the saved position; while it is null the position is neither restored nor saved.
        /// </summary>
        private int? _windowCode;
        public int? WindowCode { get => _windowCode; internal set => _windowCode = value; }

        public bool IsTemp => _isTemp;

        /// <summary>
        /// Null unless the derived form implements IFormAsyncRequirements, in which case OnLoad
        /// waits for its loadings.
        /// </summary>
        public IFormAsyncRequirements FormAsLoadingRequirements => this as IFormAsyncRequirements;

        /// <summary>
        /// Debounce timer: each move or resize restarts it, so a position is saved one second after
        /// the last change.
        /// </summary>
        private readonly Timer _saveWindowPositionTimer = new Timer() { Interval = 1000, Enabled = false };

        public BaseForm()
        {
            InitializeComponent();
            // The toolbar is built on Load, after the derived form's own controls exist.
            Load += (s, e) => ManageToolbarButtons();
            _saveWindowPositionTimer.Tick += (s, e) =>
            {
                // Stopping first makes each burst of moves produce one save.
                _saveWindowPositionTimer.Stop();
                // Location and Size are read at tick time; the save is waited for synchronously on
                // the thread where the timer ticks.
                if (_initialized && _windowCode.HasValue)
                    BllConfigurationWindowPosition.SaveWindowPosition(new WindowPosition
                    {
                        Email = SessionUser.Email,
                        WindowCode = _windowCode.Value,
                        LocationX = Location.X,
                        LocationY = Location.Y,
                        SizeWidth = Size.Width,
                        SizeHeight = Size.Height
                    }).Wait();
            };
        }

        /// <summary>
        /// Creates the shared toolbar that AppendToolBarButton fills; the base ManageToolbarButtons
        /// hides it, so it stays visible only in forms that override that method.
        /// </summary>
        private void InitializeComponent()
        {
            tbsDefault = new ToolStrip();
            SuspendLayout();
            // 
            // tbsDefault
            // 
            tbsDefault.Location = new Point(0, 0);
            tbsDefault.Name = "tbsDefault";
            tbsDefault.Size = new Size(800, 25);
            tbsDefault.TabIndex = 0;
            
            // 
            // BaseForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 500);
            Controls.Add(tbsDefault);
            Icon = Resources.AppLogoIcon;
            MaximizeBox = false;
            Name = "BaseForm";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// A stored width or height of zero counts as no saved position; StartPosition is set to
        /// Manual so the restored Location is not replaced when the form is shown.
        /// </summary>
        private void ApplyWindowPosition()
        {
            if (_windowCode.HasValue)
            {
                // Show calls this before the form is first shown.
                var window = BllConfigurationWindowPosition.GetWindowPosition(SessionUser.Email, _windowCode.Value);
                if (window != null && window.SizeWidth != 0 && window.SizeHeight != 0)
                {
                    Location = new Point(window.LocationX, window.LocationY);
                    Size = new Size(window.SizeWidth, window.SizeHeight);
                    StartPosition = FormStartPosition.Manual;
                }
            }
        }

        private void UpdateWindowPosition()
        {
            // Restarting the timer postpones the pending save; a drag that fires many
            // LocationChanged events gives one save.
            _saveWindowPositionTimer.Stop();
            _saveWindowPositionTimer.Start();
        }
        /// <summary>
        /// Shows the search box's parent form again with focus on the search box, then hides this
        /// form so it can be reused.
        /// </summary>
        private void ReturnFromTempDialog()
        {
            _returnSearchBoxInline?.ParentBaseForm?.Show(_returnSearchBoxInline);
            Hide();
        }
        /// <summary>
        /// Actions queued before HasLoaded; FinishLoading runs them in order, skipping nulls, then
        /// clears the list.
        /// </summary>
        private List<Action> _runAfterLoading = new List<Action>();
        private void FinishLoading()
        {
            HasLoaded = true;
            foreach (var a in _runAfterLoading)
                a?.Invoke();

            _runAfterLoading.Clear();
        }

        #region Loadings

        /// <summary>
        /// A counter, not a flag, so nested BeginLoad/EndLoad pairs work; each BeginLoad needs a
        /// matching EndLoad.
        /// </summary>
        private int _activeLoadings;
        public bool Loading => _activeLoadings > 0;

        protected void BeginLoad()
            => _activeLoadings++;

        protected void EndLoad()
            => _activeLoadings--;

        #endregion

        #region Toolbar management
        /// <summary>
        /// Default hides the toolbar; BaseEditForm&lt;T&gt; adds its buttons instead.
        /// </summary>
        protected virtual void ManageToolbarButtons()
            => tbsDefault.Visible = false;
        #endregion

        #region Messages
        /// <summary>
        /// The icon only picks the title: Hand gives Resources.Error, anything else
        /// Resources.Warning, and no icon is passed on, so the box shows none.
        /// </summary>
        protected DialogResult ShowMessage(string text, MessageBoxIcon icon = MessageBoxIcon.Asterisk)
            => ShowMessageStatic(this, text, icon == MessageBoxIcon.Hand ? Resources.Error : Resources.Warning);

        protected DialogResult ShowMessage(string message, string title, MessageBoxButtons buttons = MessageBoxButtons.OK)
            => ShowMessageStatic(this, message, title, buttons);
        #endregion

        #region Toolbar
        /// <summary>
        /// DisplayStyle is Image, so the text appears only as the tooltip when no tooltip is given;
        /// buttons are added in call order.
        /// </summary>
        protected ToolStripButton AppendToolBarButton(string name, string text, Image img, EventHandler onClick, string toolTipText = null)
        {
            var button = new ToolStripButton
            {
                Image = img,
                ImageAlign = System.Drawing.ContentAlignment.TopCenter,
                TextAlign = System.Drawing.ContentAlignment.BottomCenter,
                TextImageRelation = TextImageRelation.ImageAboveText,
                ImageScaling = ToolStripItemImageScaling.None,
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                ToolTipText = toolTipText ?? text,
                Text = text,
                Name = name
            };
            button.Click += onClick;

            tbsDefault.Items.Add(button);

            return button;
        }
        #endregion

        #region Window Show

        /// <summary>
        /// Shows the form modeless through ServiceBusiness, restoring the saved position once on
        /// the first non-temp show, then un-minimizes it and focuses the given control or the form.
        /// </summary>
        public void Show(Control focus = null)
        {
            if (!_initialized && !_isTemp)
            {
                ApplyWindowPosition();
                _initialized = true;
            }
            ServiceBusiness.Instance.ShowModelessDialog(this);
            if (WindowState == FormWindowState.Minimized)
                WindowState = _notMinimizedState;

            if (focus == null)
                Focus();
            else
                focus.Focus();
        }
        #endregion

        #region Temp Show
        /// <summary>
        /// Registers the selection target without making the form a temp dialog.
        /// </summary>
        public void SetSelectionTarget(SearchBoxInline searchBoxInline, bool closeOnSelection = false)
        {
            _returnSearchBoxInline = searchBoxInline;
            _closeOnSelection = closeOnSelection;
        }

        /// <summary>
        /// Shows the given object as selected in a window opened as a temporary dialog.
        /// </summary>
        protected virtual void SetSelectedObjectTmp(object selectedObject)
        {
        }

        /// <summary>
        /// Shows the form as a borderless popup anchored to the search box; since _isTemp is set,
        /// Show applies no saved position and losing activation sends the user back to the search
        /// box.
        /// </summary>
        public virtual void ShowAsTempDialog(SearchBoxInline returnSearchBoxInline, bool insideContainer = false, object selectedObject = null)
        {
            _isTemp = true;
            _returnSearchBoxInline = returnSearchBoxInline;

            var formHeight = 300;
            // Width is the larger of the box width and 800; a 600-wide box gives 800, a 950-wide
            // box gives 950.
            var formWidth = returnSearchBoxInline.Width > 800 ? returnSearchBoxInline.Width : 800;
            var absoluteLocation = returnSearchBoxInline.AbsoluteLocation();

            var padX = 0;
            var padY = returnSearchBoxInline.Height;

            var minHeightForShowBelow = 90;
            var padShowOnTop = 30;

            MinimumSize = new Size(formWidth, formHeight);
            FormBorderStyle = FormBorderStyle.None;

            Width = formWidth;
            Height = formHeight;

            // Walks up to the top-level ancestor so the fit test uses the full window height.
            var container = returnSearchBoxInline.Parent;
            if (container != null)
                for (; container.Parent != null; container = container.Parent) ;

            StartPosition = FormStartPosition.Manual;
            // With container height 700, box at Y=500 and 20 high: 500+300 >= 700-90, so the popup
            // goes above at Y = 500+20-30-300 = 190; otherwise its top sits at the box's Y.
            // Without a container it always takes the second branch.
            if (container != null &&
                absoluteLocation.Y + Height >= container.ClientSize.Height - minHeightForShowBelow)
                Location = new Point(absoluteLocation.X + padX, absoluteLocation.Y + padY - padShowOnTop - Height);
            else
                Location = new Point(absoluteLocation.X + padX, absoluteLocation.Y);

            // Once per form: a cached list window is shown as a temp dialog again and again.
            if (_tempDeactivate == null)
                Deactivate += _tempDeactivate = (sender, e) =>
                {
                    // Deactivate can still fire after disposal; ReturnFromTempDialog calls Hide,
                    // so it is skipped then.
                    if (!IsDisposed)
                    {
                        ReturnFromTempDialog();
                    }
                };

            // Lets derived forms highlight the preselected object before the form appears.
            SetSelectedObjectTmp(selectedObject);

            Show();
        }
        #endregion
        #region Destroy
        /// <summary>
        /// Unregisters the form from WindowsInstance, then sets ForceClose so an IAlwaysOpen form
        /// closes instead of hiding.
        /// </summary>
        public void Destroy()
        {
            WindowsInstance.Destroy(this);
            ForceClose = true;
            Close();
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            // Guards against a second dispose call.
            if (IsDisposed)
                return;
            if (disposing && _baseComponents != null)
            {
                _baseComponents.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// When a handler already cancelled, base is not called, so the FormClosing event is not
        /// raised. IAlwaysOpen forms closed by the user are only hidden; other close reasons go
        /// through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!e.Cancel)
            {
                if (!ForceClose && this is IAlwaysOpen && e.CloseReason == CloseReason.UserClosing)
                {
                    Hide();
                    e.Cancel = true;
                }
                else
                    base.OnFormClosing(e);
            }
        }
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // Moves, resize ends and client size changes all restart the save timer.
            UpdateWindowPosition();
        }
        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            UpdateWindowPosition();
        }
        /// <summary>
        /// Passes the object to the search box, reshows its parent and clears the target so later
        /// selections go nowhere. For a temp form the following ReturnFromTempDialog finds the
        /// target already null and only hides the form.
        /// </summary>
        protected void NotifySelection(object selectedObject)
        {
            if (_returnSearchBoxInline != null)
            {
                _returnSearchBoxInline.SetContext(selectedObject);
                _returnSearchBoxInline.ParentBaseForm?.Show(_returnSearchBoxInline);
                _returnSearchBoxInline = null;
            }
            if (_isTemp)
                ReturnFromTempDialog();
            if(_closeOnSelection)
                Close();
        }
        protected override void OnClientSizeChanged(EventArgs e)
        {
            // Recorded before base runs; going Normal to Maximized stores Maximized, and a later
            // minimize leaves it unchanged, so Show restores Maximized.
            if (WindowState != _notMinimizedState && WindowState != FormWindowState.Minimized)
                _notMinimizedState = WindowState;
            base.OnClientSizeChanged(e);
            UpdateWindowPosition();
        }
        #endregion

        #region OnLoad WaitForFinish
        /// <summary>
        /// Queued actions run only if added before FinishLoading; LoadObject checks HasLoaded
        /// before queuing.
        /// </summary>
        protected void AppendToLoading(Action runAction)
        {
            _runAfterLoading.Add(runAction);
        }
        /// <summary>
        /// With async requirements, base.OnLoad, and so every Load handler, runs only after the
        /// required loadings finish, followed by FinishLoading.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (FormAsLoadingRequirements != null)
                Threads.WaitAllAsync(FormAsLoadingRequirements.PerformRequiredLoadings(), () =>
                     {
                         base.OnLoad(e);
                         FinishLoading();
                     });
            else
            {
                base.OnLoad(e);
                FinishLoading();
            }
        }
        #endregion
        /// <summary>
        /// Reloads the variables of the cached config components list, if present as that type, and
        /// clears SearchBoxInline's cached views so lists pick up new data.
        /// </summary>
        protected void ResetChacedData()
        {
            if (WindowsInstance.Lists[ListWindowsEnum.ConfigComponents] is FormListConfigComponents variablesConfigList)
            {
                variablesConfigList.ReloadVariables();
            }

            SearchBoxInline.ResetCachedViews();
        }

        public static DialogResult ShowMessageStatic(IWin32Window owner, string message, string title = null, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon? icon = null)
        {
            // Called from another thread with a BaseForm owner, it re-invokes itself on the form's
            // thread and returns that result.
            if (owner is BaseForm baseForm && baseForm.InvokeRequired)
                return (DialogResult)baseForm.Invoke(new Func<DialogResult>(() =>
                {
                    return ShowMessageStatic(owner, message, title, buttons, icon);
                }));
            // Without an icon the overload that shows none is used.
            return icon == null ?
                MessageBox.Show(owner, message, title, buttons) :
                     MessageBox.Show(owner, message, title, buttons, icon.Value);
        }
    }

    /// <summary>
    /// Non-generic edit base so code can start a new record without knowing T.
    /// </summary>
    public abstract class BaseEditForm : BaseForm
    {
        protected abstract void NewDataPrivate();
        /// <summary>
        /// Shows first, then starts a new record; the async load waits in LoadObject until the form
        /// has loaded.
        /// </summary>
        public void ShowAndLoadNew()
        {
            Show(null);
            NewDataPrivate();
        }

        /// <summary>
        /// Puts a field on a row of the panel: its label, then its editor, which is stretched
        /// when no width is given (the space on the right keeps room for the error icon).
        /// </summary>
        protected static void AddRow(Panel panel, int row, Label label, Control editor, int width = 0)
        {
            label.AutoSize = true;
            // Rows are 28 pixels apart and labels sit 3 pixels lower than editors; row 2 gives
            // label Y 71 and editor Y 68.
            label.Location = new Point(12, 15 + row * 28);
            editor.Location = new Point(100, 12 + row * 28);
            // Width 0 gives panel width minus 132, that is the 100-pixel left offset plus 32 on
            // the right; only then is the editor anchored right so it stretches.
            editor.Width = width > 0 ? width : panel.Width - 132;
            editor.Anchor = width > 0 ? AnchorStyles.Top | AnchorStyles.Left : AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            editor.TabIndex = row;
            panel.Controls.Add(label);
            panel.Controls.Add(editor);
        }
    }

    /// <summary>
    /// Generic edit form; T exposes IsNew, which decides whether Remove is enabled.
    /// </summary>
    public abstract class BaseEditForm<T> : BaseEditForm where T : TelsaLor.Client.DataLayer.Interfaces.IHasStatusNew
    {
        /// <summary>
        /// Shows required-field errors next to controls of this form.
        /// </summary>
        private readonly DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider _dxError = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider();

        protected ToolStripButton tsbSave;
        protected ToolStripButton tsbSaveNew;
        protected ToolStripButton tsbNew;
        protected ToolStripButton tsbRemove;

        /// <summary>
        /// One delegate instance, created in the constructor, that reflection attaches to each
        /// detected control event.
        /// </summary>
        private readonly EventHandler _setHasChanges;

        /// <summary>
        /// List form refreshed after each save or remove.
        /// </summary>
        private BaseListForm<T> _caller;

        /// <summary>
        /// Capability casts; each is null unless the derived form implements the interface.
        /// FormAsForm is used without a null check, so every edit form needs IForm&lt;T&gt;.
        /// </summary>
        internal IForm<T> FormAsForm => this as IForm<T>;

        internal IFormRemove<T> FormAsFormRemove => this as IFormRemove<T>;

        internal IFormSaveAndNew<T> FormAsFormSaveAndNew => this as IFormSaveAndNew<T>;

        internal IFormKeyControlChanceForceLoading<T> FormAsChangeDataSource => this as IFormKeyControlChanceForceLoading<T>;

        internal IFormKeyControlChanceForceLoading FormAsKeyControlChanceForceLoading => this as IFormKeyControlChanceForceLoading;


        private bool _hasChanges;
        /// <summary>
        /// Acts only on a real change, so the " *" suffix is added once and removed once.
        /// </summary>
        public virtual bool HasChanges
        {
            get => _hasChanges;
            set
            {
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    ApplyLayoutOnChanges(_hasChanges);
                }
            }
        }

        /// <summary>
        /// Title captured when changes begin, restored when they end.
        /// </summary>
        private string _defaultTitle = string.Empty;
        private T _dataSource;
        /// <summary>
        /// OnDataSourceChanged runs before the field is assigned, so overrides still see the old
        /// object in DataSource; only LoadObject sets it.
        /// </summary>
        public T DataSource
        {
            get => _dataSource;
            private set
            {
                OnDataSourceChanged(_dataSource, value);
                _dataSource = value;
            }
        }

        /// <summary>
        /// Set when the user edits the key control outside a load; consumed by RequestLoading on
        /// lost focus or before a save.
        /// </summary>
        private bool _requestLoading = false;

        public BaseEditForm()
        {
            _dxError.BeginInit();
            SuspendLayout();

            _dxError.ContainerControl = this;

            _setHasChanges = SetHasChanges;

            Load += (s, e) =>
            {
                // Change detection is attached on Load, when the derived form's controls exist;
                // the key control only triggers loading by its text.
                ApplyChangesDetectionRecursive(Controls);
                FormAsForm?.ApplyLengthRestrictions();
                if (FormAsChangeDataSource != null)
                {
                    var key = FormAsChangeDataSource.GetKeyControl();
                    if (key != null)
                    {
                        // Leaving the key control after typing loads the object matching the typed
                        // key.
                        key.LostFocus += (send, ev) => RequestLoading(send as Control);
                        key.TextChanged += (send, ev) =>
                        {
                            if (!Loading)
                                _requestLoading = true;
                        };
                    }
                }
            };

            _dxError.EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Adds Save, New and, for IFormRemove&lt;T&gt; forms, Remove; all stay disabled until
        /// LoadObject enables them.
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            tsbSave = AppendToolBarButton("tsbSave", Resources.Save, Resources.Save32, (s, e) => SaveDataPrivate());

            tsbNew = AppendToolBarButton("tsbNew", Resources.New, Resources.New32, (s, e) =>
            {
                NewDataPrivate();
                // A new object cannot be removed yet, so Remove is disabled at once.
                if (FormAsFormRemove != null)
                    tsbRemove.Enabled = false;
            });

            if (FormAsFormRemove != null)
                tsbRemove = AppendToolBarButton("tsbRemove", Resources.Remove, Resources.Remove32, (s, e) => RemoveDataPrivate());

            EnableControls(false);
        }

        /// <summary>
        /// Remove is enabled only for an object that is not new; a null DataSource counts as not
        /// new, so it is enabled too.
        /// </summary>
        protected void EnableControls(bool enable = true)
        {
            if (FormAsFormRemove != null && tsbRemove != null)
            {
                tsbRemove.Enabled = enable && !(DataSource?.IsNew ?? false);
            }
            if (tsbSave != null)
                tsbSave.Enabled = enable;
            if (tsbNew != null)
                tsbNew.Enabled = enable;
        }

        /// <summary>
        /// Yes means discard; isClosing picks between the closing and the object-switch message.
        /// </summary>
        private bool DiscardChanges(bool isClosing = true)
            => ShowMessage(

                isClosing ?
                Resources.DiscardChanges :
                Resources.DiscardChangesObject,

                Resources.YouHaveChanges,

                MessageBoxButtons.YesNo) == DialogResult.Yes;

        /// <summary>
        /// Clears the field directly, without the title update, so a close triggered by
        /// NotifySelection does not ask to discard changes; a null object only refreshes the
        /// caller.
        /// </summary>
        private void UpdateCaller(object newObject)
        {
            if (_closeOnSelection && _returnSearchBoxInline != null && newObject != null)
            {
                _hasChanges = false;
                NotifySelection(newObject);
            }
            if (_caller != null && !_caller.IsDisposed)
                _caller.UpdateSource();
        }

        #region Checking Changes

        private void SetHasChanges(object ob, EventArgs e) => SetChanged();
        private void SetChanged()
        {
            // Writes made while filling the view between BeginLoad and EndLoad do not mark the
            // form dirty.
            if (!Loading)
                HasChanges = true;
        }

        private void ApplyLayoutOnChanges(bool hasChanges)
        {
            if (hasChanges)
            {
                // "Customer" becomes "Customer *" and returns to "Customer" when changes are
                // cleared.
                _defaultTitle = Text;
                Text += " *";
            }
            else
                Text = _defaultTitle;
        }
        private void AppendChangedEvent(string eventText, object item)
        {
            // The event is found by name; a control without it is skipped.
            item.GetType().GetEvent(eventText)?.AddEventHandler(item, _setHasChanges);
        }
        /// <summary>
        /// Grids use row deleted/updated events, ComboBoxEdit uses SelectedValueChanged, Panel,
        /// SplitContainer and GroupBox are searched recursively, and any other control gets
        /// TextChanged. A grid whose main view is not a GridView is skipped.
        /// </summary>
        private void ApplyChangesDetectionRecursive(Control.ControlCollection c)
        {
            foreach (var item in c.OfType<Control>())
            {
                if (item is DevExpress.XtraGrid.GridControl grid)
                {
                    var view = grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
                    if (view == null) continue;
                    view.RowDeleted += (object s, DevExpress.Data.RowDeletedEventArgs e) => SetChanged();
                    view.RowUpdated += (object s, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e) => SetChanged();
                }
                else if (item is DevExpress.XtraEditors.ComboBoxEdit)
                    AppendChangedEvent("SelectedValueChanged", item);
                else if (item is Panel || item is SplitContainer || item is GroupBox)
                    ApplyChangesDetectionRecursive(item.Controls);
                else
                    AppendChangedEvent("TextChanged", item);
            }
        }

        #endregion
        #region Object Load Savinf

        private void LoadDataFromKey<KEY>(KEY key)
        {
            // Loads asynchronously through IFormKeyLoad<KEY, T> and passes the result to
            // LoadObject.
            Threads.RunAsync(() => (this as IFormKeyLoad<KEY, T>)?.LoadFromKey(key), a =>
                LoadObject(a.Result));
        }
        /// <summary>
        /// The flag is cleared before the lookup so a second lost focus does not repeat it. A found
        /// object is loaded; otherwise the fallback runs, which for a save retries SaveDataPrivate
        /// with the flag now false.
        /// </summary>
        private void RequestLoading(Control sender, Action incaseOfNullExecute = null)
        {
            if (_requestLoading)
            {
                _requestLoading = false;
                if (sender != null)
                {
                    Threads.RunAsync(() => FormAsChangeDataSource.LoadFromKey(sender.Text), a =>
                     {
                         if (a.Result != null)
                         {
                             LoadObject(a.Result);
                             _requestLoading = false;
                             return;
                         }
                         incaseOfNullExecute?.Invoke();
                     });
                }
            }
        }
        /// <summary>
        /// Before HasLoaded the call is queued and replayed by FinishLoading. When the user keeps
        /// pending changes, the current object stays untouched.
        /// </summary>
        protected virtual void LoadObject(T ob)
        {
            if (!HasLoaded)
            {
                AppendToLoading(() => LoadObject(ob));
                return;
            }
            if (HasChanges)
                if (!DiscardChanges(false))
                    return;

            HasChanges = false;

            // Everything until EndLoad fills the view without marking changes.
            BeginLoad();

            // Errors of the previous object would otherwise stay on its controls.
            _dxError.ClearErrors();
            DataSource = ob;
            FormAsForm.LoadObjectToView(_dataSource);
            if (FormAsKeyControlChanceForceLoading != null)
            {
                var keyControl = FormAsKeyControlChanceForceLoading.GetKeyControl();

                if (keyControl != null)
                {
                    // Focuses the key control and selects its text so the next key can be typed
                    // over it.
                    keyControl.Focus();
                    (keyControl as TextEdit)?.SelectAll();
                    (keyControl as TextBox)?.SelectAll();
                }
            }


            EnableControls(true);

            EndLoad();
        }

        protected void SaveDataPrivate()
        {
            // A pending key edit is resolved first: if the key matches an existing object, that
            // object is loaded and the save is dropped; if not, the save is retried.
            _dxError.ClearErrors();

            if (_requestLoading && FormAsChangeDataSource != null)
            {
                RequestLoading(FormAsChangeDataSource.GetKeyControl(), () => SaveDataPrivate());
                return;
            }

            if (FormAsForm.ValidateView())
            {
                // Save stays disabled while the save runs; the last callback passed to RunAsync
                // re-enables it.
                tsbSave.Enabled = false;
                FormAsForm.WriteViewToObject(_dataSource);
                Threads.RunAsync(
                    () => FormAsForm.SaveData(_dataSource),
                    a =>
                    {
                        // Marked clean before UpdateCaller so a close on selection does not
                        // prompt.
                        HasChanges = false;
                        UpdateCaller(a.Result);

                        // IFormSaveAndKeep is checked first, so it wins over IFormSaveAndNew; the
                        // default reloads the saved result.
                        if (this is IFormSaveAndKeep)
                            LoadObject(a.Result);
                        else if (FormAsFormSaveAndNew != null)
                        {
                            NewDataPrivate();
                            if (FormAsFormRemove != null)
                                tsbRemove.Enabled = false;
                        }
                        else
                        {
                            LoadObject(a.Result);
                        }

                        OnSaveComplete(a.Result);
                        if (this is IFormResetListsOnNewObject)
                        {
                            // Runs after every save of an IFormResetListsOnNewObject form, not
                            // only new objects.
                            ResetChacedData();
                        }
                    },
                    () => tsbSave.Enabled = true);
            }
        }

        protected override void NewDataPrivate()
        {
            // LoadObject may ask to discard pending changes before showing the new object.
            Threads.RunAsync(() => FormAsForm.New(), a => LoadObject(a.Result));
        }
        /// <summary>
        /// An empty or null CanRemove answer means removal is allowed; any other text is shown as
        /// the reason. The result is true only when the user confirmed and Remove finished.
        /// </summary>
        private void RemoveDataPrivate()
        {
            Threads.RunAsync(async () =>
            {
                var response = await FormAsFormRemove.CanRemove(_dataSource);

                if (string.IsNullOrEmpty(response))
                {
                    // This runs in the async task; ShowMessageStatic invokes onto the form's
                    // thread when needed.
                    if (ShowMessage(Resources.RemoveConfirmation, Resources.Remove,
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        await FormAsFormRemove.Remove(_dataSource);
                        return true;
                    }
                }
                else
                    ShowMessage(Resources.CantRemoveBecause + Environment.NewLine + response, Resources.CantRemove);
                return false;
            }, a =>
            {
                // Nothing happens after an exception or a refused removal.
                if (a.Exception == null && a.Result)
                {
                    UpdateCaller(null);
                    // Cleared so the Close below does not ask to discard changes.
                    _hasChanges = false;
                    if (this is IFormDontCloseAtRemove f)
                        f.RemoveCompleted(_dataSource);
                    else
                        Close();
                }
            });
        }
        #endregion

        #region Error manage

        protected void AddMissing(Control missingControl, Control labelControl) => AddMissing(missingControl, labelControl.Text);
        /// <summary>
        /// Focuses the control and shows the required-field error on it, or on its inner control
        /// for IInnerErrorControlHandler.
        /// </summary>
        protected void AddMissing(Control missingControl, string fieldMissing)
        {
            missingControl.Focus();
            if (missingControl is IInnerErrorControlHandler i)
                _dxError.SetError(i.GetErrorManagerControl(), string.Format(Resources.RequiredFieldMessage, fieldMissing));
            else
                _dxError.SetError(missingControl, string.Format(Resources.RequiredFieldMessage, fieldMissing));
        }

        protected void AddInvalidValue(Control invalidControl, Label labelControl) => AddInvalidValue(invalidControl, labelControl.Text);
        /// <summary>
        /// Unlike AddMissing, shows a message box instead of an error icon.
        /// </summary>
        protected void AddInvalidValue(Control invalidControl, string fieldInvalid)
        {
            invalidControl.Focus();
            ShowMessage(
                string.Format(Resources.InvalidValueMessage, fieldInvalid),
                Resources.InvalidValue,
                MessageBoxButtons.OK);
        }
        #endregion

        #region Overrides
        protected override void OnClosing(CancelEventArgs e)
        {
            // Answering No cancels the close and keeps the edits.
            if (_hasChanges)
                e.Cancel = !DiscardChanges(true);

            base.OnClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // The error provider is disposed after base, and only for explicit disposal.
            base.Dispose(disposing);
            if (disposing)
            {
                _dxError?.Dispose();
            }
        }
        #endregion
        #region Overridables

        /// <summary>
        /// Called with the old and new object before the new one is stored.
        /// </summary>
        protected virtual void OnDataSourceChanged(T oldValue, T newValue)
        {
        }
        /// <summary>
        /// Called after the save handling and before caches are reset.
        /// </summary>
        protected virtual void OnSaveComplete(T ob)
        {
        }

        #endregion
        #region Public Methods
        /// <summary>
        /// isNew marks the form dirty, so the title gets " *" and closing asks to discard even
        /// without edits.
        /// </summary>
        public void ShowAndLoad(T ob, bool isNew = false)
        {
            Show();
            LoadObject(ob);
            if (isNew)
                HasChanges = true;
        }
        /// <summary>
        /// Shows first, then loads asynchronously by key.
        /// </summary>
        public void ShowAndLoadFromKey<KEY>(KEY key)
        {
            Show();
            LoadDataFromKey(key);
        }
        /// <summary>
        /// The list given here is refreshed after each save or remove while it is not disposed.
        /// </summary>
        public void SetCaller(BaseListForm<T> caller)
        {
            _caller = caller;
        }

        #endregion
    }
}
