// Stand-in for the DevExpress tree list (DevExpress.XtraTreeList and its namespaces, not served
// here): a DataGridView in virtual mode whose rows are the expanded nodes, the first column
// drawn with the indent, the expand box and the state image. Nodes come from AppendNode
// (values kept per field name) or from a data source by KeyFieldName and ParentFieldName.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.StyleFormatConditions;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Keeps a tree of nodes and mirrors its expanded part as the grid's rows. Each insert, removal
    /// or clear in an attached node collection makes the tree lay out again, rebuilding the visible
    /// list and the row count. While BeginUpdate has raised the lock counter, that work waits for
    /// the EndUpdate that brings it back to zero. The focused node and the grid's current cell
    /// follow each other both ways, and a flag keeps the tree's own cell moves from being taken as
    /// user moves. Cell values go through the node indexer, to the bound record's field or to a
    /// per-node store, and the editor host reads and posts them through the IEditHost members.
    /// </summary>
    public enum FilterMode { Default, Standard, Extended, Smart }

    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public enum HitInfoType { None, Empty, Cell, Button, StateImage, Column }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    }

    public class TreeListPrintAppearanceCollection
    {
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Lines { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool EnableFiltering { get; set; }
        public bool PopulateServiceColumns { get; set; }
        public bool ShowEditorOnMouseUp { get; set; }
    }

    public class TreeListOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
    }

    public class TreeListOptionsFilter
    {
        public FilterMode FilterMode { get; set; }
    }

    public class TreeListOptionsLayout
    {
        public bool AddNewColumns { get; set; } = true;
    }

    public class TreeListOptionsPrint
    {
        public bool PrintFilledTreeIndent { get; set; }
        public bool PrintHorzLines { get; set; } = true;
        public bool PrintImages { get; set; } = true;
        public bool PrintTreeButtons { get; set; } = true;
        public bool PrintVertLines { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowIndentAsRowStyle { get; set; }
    }

    // One node is selected at a time: the focused one.
    public class TreeListMultiSelection
    {
        private readonly TreeList _tree;

        internal TreeListMultiSelection(TreeList tree)
        {
            _tree = tree;
        }

        public int Count => _tree.FocusedNode == null ? 0 : 1;

        public TreeListNode this[int index] => index == 0 && _tree.FocusedNode != null ? _tree.FocusedNode : throw new ArgumentOutOfRangeException(nameof(index));
    }

    // Visits every node, collapsed ones too, parents before their children.
    public class TreeListNodesIterator
    {
        private readonly TreeList _tree;

        internal TreeListNodesIterator(TreeList tree)
        {
            _tree = tree;
        }

        public void DoOperation(TreeListOperation operation) => DoOperation(operation.Execute);

        public void DoOperation(Action<TreeListNode> operation)
        {
            foreach (var node in TreeList.All(_tree.Nodes).ToList())
                operation(node);
        }
    }

    public class TreeListFormatRuleCollection : List<TreeListFormatRule>
    {
    }

    public class TreeList : DataGridView, IEditHost
    {
        private const int Step = 16;
        private readonly List<TreeListColumn> _shown = new List<TreeListColumn>();
        private readonly List<TreeListNode> _visible = new List<TreeListNode>();
        private readonly EditorHost _editing;
        private object _dataSource;
        private TreeListNode _focused;
        private ToolTipController _toolTipController;
        private int _lock;
        /// <summary>
        /// The counter is raised before use, so the first node gets Id 1 here, while DevExpress
        /// numbers nodes from 0, so code that appends children under parent Id 0 finds no parent in
        /// this stub and adds them at the root.
        /// </summary>
        private int _lastId;
        private bool _selecting;

        public TreeList()
        {
            Cells.Setup(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            _editing = new EditorHost(this);
        }

        public new object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                RefreshDataSource();
            }
        }

        /// <summary>
        /// Both names default to empty here, so a bound list stays flat until they are set, while
        /// DevExpress starts them as ID and ParentID.
        /// </summary>
        public string KeyFieldName { get; set; } = string.Empty;
        public string ParentFieldName { get; set; } = string.Empty;
        public new TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListPrintAppearanceCollection AppearancePrint { get; } = new TreeListPrintAppearanceCollection();
        public TreeListFormatRuleCollection FormatRules { get; } = new TreeListFormatRuleCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsLayout OptionsLayout { get; } = new TreeListOptionsLayout();
        public TreeListOptionsPrint OptionsPrint { get; } = new TreeListOptionsPrint();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object StateImageList { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }

        public ToolTipController ToolTipController
        {
            get => _toolTipController;
            set
            {
                _toolTipController = value;
                value?.Attach(this);
            }
        }

        public TreeListNode FocusedNode
        {
            get => _focused;
            set => SetFocusedNode(value);
        }

        /// <summary>
        /// Read-only in this stub, while DevExpress also lets FocusedColumn be set to move the
        /// focus to another column.
        /// </summary>
        public TreeListColumn FocusedColumn => CurrentCell != null && CurrentCell.ColumnIndex < _shown.Count ? _shown[CurrentCell.ColumnIndex] : null;

        public new event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event GetStateImageEventHandler GetStateImage;
        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        private int FirstColumn => base.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault()?.Index ?? -1;

        public TreeListNode AppendNode(object nodeData, int parentNodeId) => AppendNode(nodeData, All(Nodes).FirstOrDefault(n => n.Id == parentNodeId));

        // Values given as an array go to the columns in order; other node data carries none.
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode(++_lastId);
            if (nodeData is object[] values)
            {
                for (var i = 0; i < values.Length && i < Columns.Count; i++)
                    node[Columns[i]] = values[i];
            }
            (parentNode?.Nodes ?? Nodes).Add(node);
            return node;
        }

        public void BeginUnboundLoad() => BeginUpdate();

        public void EndUnboundLoad() => EndUpdate();

        public void BeginUpdate() => _lock++;

        public void EndUpdate()
        {
            if (_lock > 0 && --_lock == 0)
                LayoutNodes();
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            var hit = HitTest(pt.X, pt.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                return new TreeListHitInfo(null, HitInfoType.Column);
            if (hit.RowIndex < 0 || hit.RowIndex >= _visible.Count || hit.ColumnIndex < 0)
                return new TreeListHitInfo(null, HitInfoType.Empty);
            var node = _visible[hit.RowIndex];
            var x = pt.X - GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false).X;
            var indent = Indent(node);
            var type = hit.ColumnIndex != FirstColumn || x >= indent ? HitInfoType.Cell
                : StateImageList != null && x >= indent - Step - 2 ? HitInfoType.StateImage
                : node.HasChildren && x >= node.Level * Step ? HitInfoType.Button
                : HitInfoType.Cell;
            return new TreeListHitInfo(node, type);
        }

        public void ClearNodes() => Nodes.Clear();

        public void CloseEditor() => _editing.Close(true);

        public void EndCurrentEdit() => CloseEditor();

        public void ExpandAll() => ExpandToLevel(int.MaxValue);

        public void ExpandToLevel(int level)
        {
            foreach (var node in All(Nodes).Where(n => n.Level <= level))
                node.Expanded = true;
            LayoutNodes();
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.Record;

        // Builds the nodes anew from the data source, keeping which records were expanded and focused.
        public void RefreshDataSource()
        {
            if (!(_dataSource is IEnumerable records))
                return;
            var expanded = new HashSet<object>(All(Nodes).Where(n => n.Expanded).Select(n => n.Record).Where(r => r != null));
            var focused = _focused?.Record;
            var nodes = records.Cast<object>().Select(r => new TreeListNode(++_lastId) { Record = r, Expanded = expanded.Contains(r) }).ToList();
            var byKey = new Dictionary<object, TreeListNode>();
            foreach (var node in nodes)
            {
                if (Cells.Get(node.Record, KeyFieldName) is object key)
                    byKey[key] = node;
            }
            BeginUpdate();
            Nodes.Clear();
            foreach (var node in nodes)
            {
                var parent = Cells.Get(node.Record, ParentFieldName) is object key && byKey.TryGetValue(key, out var found) && found != node ? found : null;
                (parent?.Nodes ?? Nodes).Add(node);
            }
            // The record's new node keeps the focus; with the record gone, LayoutNodes moves it on.
            _focused = nodes.FirstOrDefault(n => n.Record == focused && focused != null) ?? _focused;
            EndUpdate();
        }

        public void SetFocusedNode(TreeListNode node)
        {
            var hidden = false;
            for (var parent = node?.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (!parent.Expanded)
                    hidden = parent.Expanded = true;
            }
            if (hidden)
                LayoutNodes();
            Select(node);
        }

        public void SetNodeIndex(TreeListNode node, int index)
        {
            var owner = node.Owner;
            if (owner == null)
                return;
            BeginUpdate();
            owner.Remove(node);
            owner.Insert(Math.Max(0, Math.Min(index, owner.Count)), node);
            EndUpdate();
        }

        // Nodes carry no check state in this stand-in: there is nothing to uncheck.
        public void UncheckAll()
        {
        }

        internal static IEnumerable<TreeListNode> All(TreeListNodes nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        // Lays the expanded nodes out as the grid's rows; a focused node that was removed hands
        // the focus to the node now in its row.
        internal void LayoutNodes()
        {
            if (_lock > 0)
                return;
            _editing.Close(false);
            Cells.Columns(this, _shown, Columns.Where(c => c.Visible).OrderBy(c => c.Order < 0 ? 1000 + Columns.IndexOf(c) : c.Order), c => c.Caption ?? c.FieldName, c => new[] { c.Width, c.MinWidth, 0 });
            AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            var row = CurrentCell?.RowIndex ?? -1;
            _visible.Clear();
            AddVisible(Nodes);
            _selecting = true;
            RowCount = _shown.Count == 0 ? 0 : _visible.Count;
            _selecting = false;
            Select(_focused?.TreeList == this ? _focused : _focused != null && row >= 0 && row < _visible.Count ? _visible[row] : null);
            Invalidate();
        }

        internal void InvalidateNode(TreeListNode node)
        {
            if (_lock == 0 && IsHandleCreated && !InvokeRequired && _visible.IndexOf(node) is int row && row >= 0)
                InvalidateRow(row);
        }

        private void AddVisible(TreeListNodes nodes)
        {
            foreach (var node in nodes)
            {
                _visible.Add(node);
                if (node.Expanded)
                    AddVisible(node.Nodes);
            }
        }

        // Makes the node's row the grid's current row and the node the focused one.
        private void Select(TreeListNode node)
        {
            var row = node == null ? -1 : _visible.IndexOf(node);
            _selecting = true;
            try
            {
                CurrentCell = row >= 0 && _shown.Count > 0 ? Rows[row].Cells[Math.Min(_shown.Count - 1, Math.Max(0, CurrentCell?.ColumnIndex ?? 0))] : null;
            }
            finally
            {
                _selecting = false;
            }
            SetFocused(node);
        }

        private void SetFocused(TreeListNode node)
        {
            if (node == _focused)
                return;
            _focused = node;
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
        }

        // Where a node's text starts in the first column: its level, the expand box, the state image.
        private int Indent(TreeListNode node) => (node.Level + 1) * Step + (StateImageList != null ? Step + 2 : 0);

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            LayoutNodes();
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            var row = CurrentCell?.RowIndex ?? -1;
            if (!_selecting)
                SetFocused(row >= 0 && row < _visible.Count ? _visible[row] : null);
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            var hit = CalcHitInfo(PointToClient(MousePosition));
            if (e.Button == MouseButtons.Left && hit.HitInfoType == HitInfoType.Button)
            {
                hit.Node.Expanded = !hit.Node.Expanded;
                BeginInvoke(new Action(LayoutNodes));
                return;
            }
            base.OnCellMouseDown(e);
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (e.RowIndex < _visible.Count && e.ColumnIndex < _shown.Count)
                e.Value = _visible[e.RowIndex].GetDisplayText(_shown[e.ColumnIndex]);
        }

        // The format rules whose expression fits the node restyle its row, or the column they name.
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.RowIndex >= _visible.Count || e.ColumnIndex < 0 || e.ColumnIndex >= _shown.Count)
                return;
            var node = _visible[e.RowIndex];
            foreach (var rule in FormatRules)
            {
                // Only expression rules take effect here. Other rule kinds, which DevExpress also
                // applies, are passed over.
                if ((rule.ApplyToRow || (rule.ColumnApplyTo ?? rule.Column) == _shown[e.ColumnIndex]) && rule.Rule is FormatConditionRuleExpression expression && expression.Fits(f => node[f]))
                    expression.Appearance.ApplyTo(e.CellStyle);
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.Handled || e.RowIndex < 0 || e.RowIndex >= _visible.Count || e.ColumnIndex < 0 || e.ColumnIndex >= _shown.Count)
                return;
            var node = _visible[e.RowIndex];
            var column = _shown[e.ColumnIndex];
            if (e.ColumnIndex != FirstColumn)
            {
                Cells.Paint(e, column.ColumnEdit, node[column], column.ShowButtonMode != ShowButtonModeEnum.ShowOnlyInEditor);
                return;
            }
            var selected = (e.State & DataGridViewElementStates.Selected) != 0;
            var bounds = e.CellBounds;
            var x = bounds.X + node.Level * Step;
            e.Paint(bounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            if (node.HasChildren)
            {
                var box = new Rectangle(x + 3, bounds.Y + (bounds.Height - 9) / 2, 8, 8);
                e.Graphics.FillRectangle(Brushes.White, box);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                e.Graphics.DrawLine(Pens.Black, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                if (!node.Expanded)
                    e.Graphics.DrawLine(Pens.Black, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            x += Step;
            if (StateImageList != null)
            {
                var args = new GetStateImageEventArgs(node) { NodeImageIndex = node.StateImageIndex };
                GetStateImage?.Invoke(this, args);
                // Only an ImageCollection yields images in this stub, while DevExpress also
                // accepts a WinForms ImageList as StateImageList.
                var image = (StateImageList as ImageCollection)?.Get(args.NodeImageIndex);
                if (image != null)
                    e.Graphics.DrawImage(image, x, bounds.Y + (bounds.Height - Step) / 2, Step, Step);
                x += Step + 2;
            }
            var text = new Rectangle(x, bounds.Y, Math.Max(0, bounds.Right - x), bounds.Height);
            TextRenderer.DrawText(e.Graphics, e.FormattedValue as string, e.CellStyle.Font, text, selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            e.Handled = true;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (_editing.ProcessKey(keyData))
                return true;
            if ((keyData & Keys.KeyCode) != Keys.Enter)
                return base.ProcessDialogKey(keyData);
            OnKeyDown(new KeyEventArgs(keyData));
            return true;
        }

        protected override bool ProcessDataGridViewKey(KeyEventArgs e) => e.KeyCode == Keys.Enter || base.ProcessDataGridViewKey(e);

        DataGridView IEditHost.Grid => this;

        RepositoryItem IEditHost.ItemAt(int column) => _shown[column].ColumnEdit;

        bool IEditHost.CanEdit(int row, int column)
        {
            var options = _shown[column].OptionsColumn;
            if (!OptionsBehavior.Editable || !options.AllowEdit || options.ReadOnly || row >= _visible.Count)
                return false;
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        object IEditHost.GetValue(int row, int column) => _visible[row][_shown[column]];

        Rectangle IEditHost.GetEditBounds(int row, int column)
        {
            var bounds = GetCellDisplayRectangle(column, row, false);
            if (column == FirstColumn)
            {
                var indent = Math.Min(Indent(_visible[row]), bounds.Width - 20);
                bounds.X += indent;
                bounds.Width -= indent;
            }
            return bounds;
        }

        bool IEditHost.Post(int row, int column, object value)
        {
            var node = _visible[row];
            var target = _shown[column];
            var check = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, check);
            // Raised once, just before the value is stored, while DevExpress raises
            // CellValueChanging as the value in the open editor changes.
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(node, target, check.Value));
            if (!node.TrySet(target, check.Value))
                return false;
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, target, node[target]));
            return true;
        }
    }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node, HitInfoType hitInfoType)
        {
            Node = node;
            HitInfoType = hitInfoType;
        }

        public TreeListNode Node { get; }
        public HitInfoType HitInfoType { get; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        internal CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value)
        {
            Node = node;
            Column = column;
            Value = value;
        }

        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetStateImageEventArgs : EventArgs
    {
        internal GetStateImageEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
        public int NodeImageIndex { get; set; }
    }

    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    // Shown unless Visible is false (or VisibleIndex -1); ordered by VisibleIndex, then as added.
    public class TreeListColumn : Component
    {
        /// <summary>
        /// A new column is shown here unless hidden, while a DevExpress column created in code
        /// stays hidden until Visible is set or a VisibleIndex is given.
        /// </summary>
        private bool _visible = true;
        private int _visibleIndex = -1;

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        public string Caption { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ShowUnboundExpressionMenu { get; set; }
        public UnboundColumnType UnboundType { get; set; }

        public bool Visible
        {
            get => _visible;
            set => _visible = value;
        }

        public int VisibleIndex
        {
            get => _visible ? _visibleIndex : -1;
            set
            {
                _visibleIndex = value;
                _visible = value >= 0;
            }
        }

        internal int Order => _visibleIndex;

        // The type an unbound node keeps this column's values in.
        internal Type ValueType =>
            UnboundType == UnboundColumnType.Decimal ? typeof(decimal?)
            : UnboundType == UnboundColumnType.Integer ? typeof(int?)
            : UnboundType == UnboundColumnType.Boolean ? typeof(bool?)
            : UnboundType == UnboundColumnType.DateTime ? typeof(DateTime?)
            : UnboundType == UnboundColumnType.String ? typeof(string)
            : typeof(object);
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
    }
}

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal TreeListNode(int id)
        {
            Id = id;
            Nodes = new TreeListNodes(null, this);
        }

        public int Id { get; }
        public object Tag { get; set; }
        public TreeListNode ParentNode { get; internal set; }
        public TreeListNodes Nodes { get; }
        public TreeList TreeList { get; internal set; }
        public bool HasChildren => Nodes.Count > 0;
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public int StateImageIndex { get; set; } = -1;

        public bool Selected
        {
            get => TreeList?.FocusedNode == this;
            set
            {
                // Setting false does nothing here, while in DevExpress it takes the node out of
                // the selection.
                if (value && TreeList != null)
                    TreeList.FocusedNode = this;
            }
        }

        internal TreeListNodes Owner { get; set; }
        internal object Record { get; set; }
        /// <summary>
        /// Internal here, and setting it does not redraw: the caller must lay the tree out.
        /// DevExpress exposes Expanded publicly, and setting it expands or collapses the node on
        /// screen.
        /// </summary>
        internal bool Expanded { get; set; }

        // A column, its field name or its index: the record's field, or the value the node keeps.
        public object this[object columnId]
        {
            get => Record != null ? Cells.Get(Record, Field(columnId)) : _values.TryGetValue(Field(columnId), out var value) ? value : null;
            set
            {
                if (Record != null)
                    Cells.Set(Record, Field(columnId), value);
                else
                    _values[Field(columnId)] = value;
                TreeList?.InvalidateNode(this);
            }
        }

        public string GetDisplayText(TreeListColumn column) => Cells.Text(this[column], column.Format, column.ColumnEdit);

        internal bool TrySet(TreeListColumn column, object value)
        {
            if (Record != null)
                return Cells.Set(Record, column.FieldName, value);
            if (!Cells.TryConvert(value, column.ValueType, out var converted))
                return false;
            this[column] = converted;
            return true;
        }

        private string Field(object columnId) => columnId is TreeListColumn column ? column.FieldName : columnId is int index ? TreeList?.Columns[index].FieldName : Convert.ToString(columnId);
    }

    // Adding, removing or clearing nodes lays the tree out again; Remove takes a node out of
    // whichever collection holds it.
    public class TreeListNodes : Collection<TreeListNode>
    {
        private readonly TreeList _tree;
        private readonly TreeListNode _parent;

        internal TreeListNodes(TreeList tree, TreeListNode parent)
        {
            _tree = tree;
            _parent = parent;
        }

        private TreeList Tree => _tree ?? _parent?.TreeList;

        public new void Remove(TreeListNode node)
        {
            var owner = node?.Owner;
            owner?.RemoveItem(owner.IndexOf(node));
        }

        protected override void InsertItem(int index, TreeListNode item)
        {
            base.InsertItem(index, item);
            item.Owner = this;
            item.ParentNode = _parent;
            Attach(item, Tree);
            Tree?.LayoutNodes();
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Detach(item);
            Tree?.LayoutNodes();
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                Detach(item);
            base.ClearItems();
            Tree?.LayoutNodes();
        }

        private static void Detach(TreeListNode node)
        {
            node.Owner = null;
            node.ParentNode = null;
            Attach(node, null);
        }

        private static void Attach(TreeListNode node, TreeList tree)
        {
            node.TreeList = tree;
            foreach (var child in node.Nodes)
                Attach(child, tree);
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }
}

namespace DevExpress.XtraTreeList.StyleFormatConditions
{
    public class TreeListFormatRule
    {
        public bool ApplyToRow { get; set; }
        public TreeListColumn Column { get; set; }
        public TreeListColumn ColumnApplyTo { get; set; }
        public string Name { get; set; }
        public FormatConditionRuleBase Rule { get; set; }
    }
}
