// Stand-in for the DevExpress grid (DevExpress.XtraGrid and its Columns and Views namespaces,
// not served here): GridControl is a DataGridView in virtual mode whose main GridView gives the
// rows (the data source's records, sorted), their cells' text and the in-place editors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class ViewRepositoryCollection : List<BaseView>
    {
    }

    public class GridControl : DataGridView
    {
        private object _dataSource;
        private BaseView _mainView;
        private int _lock;

        public GridControl()
        {
            Cells.Setup(this);
        }

        public new object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                View?.Bind();
            }
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                View?.Attach(this);
            }
        }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public event EventHandler Load;

        internal GridView View => _mainView as GridView;

        public void BeginUpdate() => _lock++;

        public void EndUpdate()
        {
            if (_lock > 0 && --_lock == 0)
                RefreshDataSource();
        }

        public void RefreshDataSource()
        {
            if (_lock == 0)
                View?.RefreshRows();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            RefreshDataSource();
            Load?.Invoke(this, EventArgs.Empty);
        }

        // Enter goes to the editor when one is open, else to KeyDown (it does not move the row).
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (View?.Editing.ProcessKey(keyData) == true)
                return true;
            if ((keyData & Keys.KeyCode) != Keys.Enter)
                return base.ProcessDialogKey(keyData);
            OnKeyDown(new KeyEventArgs(keyData));
            return true;
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e) => e.KeyCode == Keys.Enter || base.ProcessDataGridViewKey(e);
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith, EndsWith }

    public class OptionsColumnFilter
    {
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    // Shown unless Visible is false (or VisibleIndex -1); ordered by VisibleIndex, then as added.
    public class GridColumn : Component
    {
        private bool _visible = true;
        private int _visibleIndex = -1;

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public string Caption { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }

        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                View?.GridControl?.RefreshDataSource();
            }
        }

        public int VisibleIndex
        {
            get => _visible ? _visibleIndex : -1;
            set
            {
                _visibleIndex = value;
                Visible = value >= 0;
            }
        }

        internal GridView View { get; set; }
        internal int Order => _visibleIndex;
    }

    public class GridColumnCollection : List<GridColumn>
    {
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        internal GridColumn Column { get; }
        internal ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : List<GridColumnSortInfo>
    {
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public class BaseView : Component, ISupportInitialize
    {
        /// <summary>
        /// Both are empty in this stub, unlike DevExpress, where BeginInit holds back the view's
        /// updates until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// Carries nothing in this stub, unlike DevExpress, whose arguments give the changed cell's
    /// RowHandle, Column and Value.
    /// </summary>
    public class CellValueChangedEventArgs : EventArgs
    {
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(GridColumn column, object row1, object row2)
        {
            Column = column;
            RowObject1 = row1;
            RowObject2 = row2;
        }

        public GridColumn Column { get; }
        public object RowObject1 { get; }
        public object RowObject2 { get; }
        public bool Handled { get; set; }
        public int Result { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    /// <summary>
    /// Unlike DevExpress, these arguments have no Handled, Bounds, Appearance or DisplayText, so a
    /// handler cannot take over the drawing; only the error icon values set on the cell's ViewInfo
    /// change what is painted.
    /// </summary>
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(Graphics graphics, GridCellInfo cell, object cellValue)
        {
            Graphics = graphics;
            Cell = cell;
            CellValue = cellValue;
        }

        public Graphics Graphics { get; }
        public object Cell { get; }
        public object CellValue { get; }
        public GridColumn Column => ((GridCellInfo)Cell).Column;
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>
    /// Carries nothing in this stub, unlike DevExpress, whose arguments give the row's RowHandle
    /// and Row.
    /// </summary>
    public class RowObjectEventArgs : EventArgs
    {
    }

    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public FilterEditorViewMode DefaultFilterEditorView { get; set; }
        public bool ShowAllTableValuesInFilterPopup { get; set; }
        public bool UseNewCustomFilterDialog { get; set; }
    }

    public class GridOptionsFind
    {
        public bool SearchInPreview { get; set; }
    }

    public class GridOptionsView
    {
        /// <summary>
        /// Stored but never read in this stub, so no filter row appears, unlike DevExpress, where
        /// true shows the auto filter row above the records.
        /// </summary>
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
    }

    // Row handles are the rows' places in the grid (0 on); with AllowAddRows an empty row
    // follows the records, and editing it adds one (CustomRowCellEditForEditing).
    public class GridView : BaseView, IEditHost
    {
        private readonly List<GridColumn> _shown = new List<GridColumn>();
        private List<object> _rows = new List<object>();
        private IBindingList _bound;
        private BorderStyles _borderStyle;

        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int DetailHeight { get; set; }
        public int LevelIndent { get; set; }
        public int PreviewIndent { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public object DataSource => GridControl?.DataSource;

        // The grid has no filter row here, so no filter is ever active.
        public string ActiveFilterString => string.Empty;

        public BorderStyles BorderStyle
        {
            get => _borderStyle;
            set
            {
                _borderStyle = value;
                if (GridControl != null)
                    GridControl.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        /// <summary>
        /// Gives -1 when no cell is current, unlike DevExpress, which gives
        /// GridControl.InvalidRowHandle when there is no focused row.
        /// </summary>
        public int FocusedRowHandle
        {
            get => GridControl?.CurrentCell?.RowIndex ?? -1;
            set
            {
                if (GridControl != null && value >= 0 && value < GridControl.RowCount)
                    GridControl.CurrentCell = GridControl.Rows[value].Cells[Math.Max(0, GridControl.CurrentCell?.ColumnIndex ?? 0)];
            }
        }

        public int DataRowCount => _rows.Count;
        public int SelectedRowsCount => GetSelectedRows().Length;

        public event RowClickEventHandler RowClick;
        public event KeyEventHandler KeyDown;
        public event MouseEventHandler MouseWheel;
        public event EventHandler DoubleClick;
        public event Views.Base.CellValueChangedEventHandler CellValueChanged;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event RowDeletedEventHandler RowDeleted;
        public event RowObjectEventHandler RowUpdated;

        internal EditorHost Editing { get; private set; }

        /// <summary>
        /// The empty row for adding a record sits at handle DataRowCount in this stub, and GetRow
        /// gives null for it, unlike DevExpress, which gives the new item row the negative handle
        /// GridControl.NewItemRowHandle.
        /// </summary>
        private bool NewItemRow => OptionsBehavior.Editable && OptionsBehavior.AllowAddRows == DefaultBoolean.True && DataSource is IBindingList;

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var hit = GridControl.HitTest(pt.X, pt.Y);
            return new GridHitInfo(hit.RowIndex >= 0 && hit.RowIndex < _rows.Count, hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex < _rows.Count);
        }

        // No filter is ever set (see ActiveFilterString).
        public void ClearColumnsFilter()
        {
        }

        public void CloseEditor() => Editing?.Close(true);

        public int FindRow(object row) => _rows.IndexOf(row);

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;

        public object GetRowCellValue(int rowHandle, GridColumn column) => Cells.Get(GetRow(rowHandle), column.FieldName);

        public int[] GetSelectedRows() => GridControl == null ? new int[0] : GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(i => i < _rows.Count).OrderBy(i => i).ToArray();

        public void SelectRow(int rowHandle)
        {
            if (GetRow(rowHandle) != null)
                GridControl.Rows[rowHandle].Selected = true;
        }

        public void UnselectRow(int rowHandle)
        {
            if (GetRow(rowHandle) != null)
                GridControl.Rows[rowHandle].Selected = false;
        }

        public void DeleteRow(int rowHandle)
        {
            if (!(GetRow(rowHandle) is object row) || !(DataSource is IList list))
                return;
            list.Remove(row);
            RowDeleted?.Invoke(this, new RowDeletedEventArgs());
            if (_bound == null)
                GridControl.RefreshDataSource();
        }

        internal void Attach(GridControl grid)
        {
            GridControl = grid;
            if (Editing != null)
                return;
            Editing = new EditorHost(this);
            BorderStyle = _borderStyle;
            grid.CellValueNeeded += (s, e) => e.Value = e.RowIndex < _rows.Count && e.ColumnIndex < _shown.Count ? Text(_rows[e.RowIndex], _shown[e.ColumnIndex]) : null;
            grid.CellPainting += PaintCell;
            grid.MouseClick += (s, e) =>
            {
                var row = grid.HitTest(e.X, e.Y).RowIndex;
                if (row >= 0 && row < _rows.Count)
                    RowClick?.Invoke(this, new RowClickEventArgs(e, row));
            };
            grid.MouseDoubleClick += (s, e) => DoubleClick?.Invoke(this, new DXMouseEventArgs(e.Button, 2, e.X, e.Y, e.Delta));
            grid.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            grid.MouseWheel += (s, e) => MouseWheel?.Invoke(this, e);
        }

        // Follows the data source: a binding list tells of its changes, other lists are read again on RefreshDataSource.
        internal void Bind()
        {
            if (_bound != null)
                _bound.ListChanged -= ListChanged;
            _bound = DataSource as IBindingList;
            if (_bound != null)
                _bound.ListChanged += ListChanged;
            GridControl?.RefreshDataSource();
        }

        internal void RefreshRows()
        {
            var grid = GridControl;
            if (grid == null)
                return;
            Editing.Close(false);
            foreach (var column in Columns)
                column.View = this;
            Cells.Columns(grid, _shown, Columns.Where(c => c.Visible).OrderBy(c => c.Order < 0 ? 1000 + Columns.IndexOf(c) : c.Order), c => c.Caption ?? c.FieldName, c => new[] { c.Width, c.MinWidth, c.MaxWidth });
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            var rows = (DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            _rows = SortInfo.Count == 0 ? rows.ToList() : rows.OrderBy(r => r, Comparer<object>.Create(Compare)).ToList();
            grid.RowCount = _shown.Count == 0 ? 0 : _rows.Count + (NewItemRow ? 1 : 0);
            grid.Invalidate();
        }

        private void ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
                GridControl?.Invalidate();
            else
                GridControl?.RefreshDataSource();
        }

        private static string Text(object row, GridColumn column) => Cells.Text(Cells.Get(row, column.FieldName), column.DisplayFormat, column.ColumnEdit);

        private int Compare(object a, object b)
        {
            foreach (var info in SortInfo)
            {
                var args = new CustomColumnSortEventArgs(info.Column, a, b);
                if (info.Column.SortMode == ColumnSortMode.Custom)
                    CustomColumnSort?.Invoke(this, args);
                var x = Cells.Get(a, info.Column.FieldName);
                var y = Cells.Get(b, info.Column.FieldName);
                var result = args.Handled ? args.Result
                    : x == null || y == null ? (x == null ? 0 : 1) - (y == null ? 0 : 1)
                    : x is IComparable comparable && x.GetType() == y.GetType() ? comparable.CompareTo(y)
                    : string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
                if (result != 0)
                    return info.SortOrder == ColumnSortOrder.Descending ? -result : result;
            }
            return 0;
        }

        private void PaintCell(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.ColumnIndex >= _shown.Count)
                return;
            var column = _shown[e.ColumnIndex];
            var row = GetRow(e.RowIndex);
            var value = Cells.Get(row, column.FieldName);
            var cell = new GridCellInfo(column, e.RowIndex, new GridRowInfo(row == null));
            CustomDrawCell?.Invoke(this, new RowCellCustomDrawEventArgs(e.Graphics, cell, value));
            if (cell.ViewInfo.ShowErrorIcon && cell.ViewInfo.ErrorIcon != null)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                e.Graphics.DrawImage(cell.ViewInfo.ErrorIcon, new Rectangle(e.CellBounds.Right - 18, e.CellBounds.Y + (e.CellBounds.Height - 16) / 2, 16, 16));
                e.Handled = true;
                return;
            }
            Cells.Paint(e, column.ColumnEdit, value, row != null && column.ShowButtonMode != ShowButtonModeEnum.ShowOnlyInEditor);
        }

        DataGridView IEditHost.Grid => GridControl;

        RepositoryItem IEditHost.ItemAt(int column) => _shown[column].ColumnEdit;

        bool IEditHost.CanEdit(int row, int column)
        {
            if (!OptionsBehavior.Editable || !_shown[column].OptionsColumn.AllowEdit)
                return false;
            CustomRowCellEditForEditing?.Invoke(this, new CustomRowCellEditEventArgs(_shown[column]));
            return GetRow(row) != null;
        }

        object IEditHost.GetValue(int row, int column) => Cells.Get(GetRow(row), _shown[column].FieldName);

        Rectangle IEditHost.GetEditBounds(int row, int column) => GridControl.GetCellDisplayRectangle(column, row, false);

        bool IEditHost.Post(int row, int column, object value)
        {
            if (!Cells.Set(GetRow(row), _shown[column].FieldName, value))
                return false;
            CellValueChanged?.Invoke(this, new Views.Base.CellValueChangedEventArgs());
            RowUpdated?.Invoke(this, new RowObjectEventArgs());
            GridControl.InvalidateRow(row);
            return true;
        }
    }

    public class RowClickEventArgs : DXMouseEventArgs
    {
        internal RowClickEventArgs(MouseEventArgs e, int rowHandle)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    /// <summary>
    /// Holds only the column, unlike DevExpress, whose arguments also give RowHandle and CellValue
    /// and a RepositoryItem the handler can set to choose the editor; here a handler cannot change
    /// the editor.
    /// </summary>
    public class CustomRowCellEditEventArgs : EventArgs
    {
        internal CustomRowCellEditEventArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridRowInfo
    {
        internal GridRowInfo(bool isNewItemRow)
        {
            IsNewItemRow = isNewItemRow;
        }

        public bool IsNewItemRow { get; }
    }

    // What a custom draw handler sets to have an error icon drawn in the cell.
    public class BaseEditViewInfo
    {
        public string ErrorIconText { get; set; }
        public bool ShowErrorIcon { get; set; }
        public bool FillBackground { get; set; }
        public Image ErrorIcon { get; set; }

        // Nothing to lay out: the grid draws the icon from the values above.
        public void CalcViewInfo(Graphics g)
        {
        }
    }

    public class GridCellInfo
    {
        internal GridCellInfo(GridColumn column, int rowHandle, GridRowInfo rowInfo)
        {
            Column = column;
            RowHandle = rowHandle;
            RowInfo = rowInfo;
        }

        public GridColumn Column { get; }
        public int RowHandle { get; }
        public GridRowInfo RowInfo { get; }
        public BaseEditViewInfo ViewInfo { get; } = new BaseEditViewInfo();
    }

    public class GridHitInfo
    {
        internal GridHitInfo(bool inRow, bool inRowCell)
        {
            InRow = inRow;
            InRowCell = inRowCell;
        }

        public bool InRow { get; }
        public bool InRowCell { get; }
    }
}
