// Stand-in for the DevExpress repository items (DevExpress.XtraEditors.Repository, not served
// here): the settings and events an editor shares, standalone or in a grid's cells, and the
// in-place editing that GridView and TreeList share on top of a DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private int _lock;
        private bool _readOnly;

        public string Name { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DefaultBoolean AllowNullInput { get; set; }
        public BorderStyles BorderStyle { get; set; }

        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly = value;
                Change();
            }
        }

        public event EventHandler Click;
        public event EventHandler Enter;
        public event KeyEventHandler KeyDown;
        public event CancelEventHandler Validating;
        public event ChangingEventHandler EditValueChanging;

        // Editors showing this item follow its changes (held back between BeginUpdate and EndUpdate).
        internal event Action Changed;

        public void BeginUpdate() => _lock++;

        public void EndUpdate()
        {
            if (_lock > 0 && --_lock == 0)
                Change();
        }

        internal void Change()
        {
            if (_lock == 0)
                Changed?.Invoke();
        }

        internal virtual TextEdit CreateEditor() => null;

        internal virtual string GetDisplayText(object value) => DisplayFormat.Apply(value);

        internal void OnClick(object sender, EventArgs e) => Click?.Invoke(sender, e);

        internal void OnEnter(object sender, EventArgs e) => Enter?.Invoke(sender, e);

        internal void OnKeyDown(object sender, KeyEventArgs e) => KeyDown?.Invoke(sender, e);

        internal void OnValidating(object sender, CancelEventArgs e) => Validating?.Invoke(sender, e);

        internal bool OnChanging(object sender, object newValue)
        {
            var e = new ChangingEventArgs(newValue);
            EditValueChanging?.Invoke(sender, e);
            return !e.Cancel;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;

        public int MaxLength
        {
            get => _maxLength;
            set
            {
                _maxLength = value;
                Change();
            }
        }

        internal override TextEdit CreateEditor() => new TextEdit(this);
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _textEditStyle;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get => _textEditStyle;
            set
            {
                _textEditStyle = value;
                Change();
            }
        }

        public event ButtonPressedEventHandler ButtonClick;

        internal void OnButtonClick(object sender) => ButtonClick?.Invoke(sender, new ButtonPressedEventArgs());

        internal override TextEdit CreateEditor() => new ButtonEdit(this);
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items = CreateItems();
            Items.Changed += Change;
        }

        public ComboBoxItemCollection Items { get; }
        public int DropDownRows { get; set; } = 7;
        public bool Sorted { get; set; }

        internal virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();

        internal override TextEdit CreateEditor() => new ComboBoxEdit(this);
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
        public object SmallImages { get; set; }
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();

        internal override ComboBoxItemCollection CreateItems() => new ImageComboBoxItemCollection();

        internal override TextEdit CreateEditor() => new ImageComboBoxEdit(this);

        internal override string GetDisplayText(object value) => Items.GetItem(value)?.Description ?? base.GetDisplayText(value);
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();

        internal override TextEdit CreateEditor() => new DateEdit(this);
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public decimal MaxValue { get; set; }
        public decimal MinValue { get; set; }

        internal override TextEdit CreateEditor() => new SpinEdit(this);
    }

    public class RepositoryItemImageEdit : RepositoryItemButtonEdit
    {
        public BorderStyles ButtonsStyle { get; set; }
    }

    // Shown as a check box in its cells; a click on one turns the value over.
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public CheckStyles CheckStyle { get; set; }
        public int ImageIndexChecked { get; set; }
        public int ImageIndexGrayed { get; set; }
        public int ImageIndexUnchecked { get; set; }
        public object Images { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class RepositoryItemTreeListLookUpEdit : RepositoryItemButtonEdit
    {
        public TreeList TreeList { get; set; }
    }

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }

    // Reading, writing and showing the cell values of a grid's records.
    internal static class Cells
    {
        // The value at a field path ("Name", "CadFile.Name") of a record; null where any step is missing.
        internal static object Get(object record, string path)
        {
            foreach (var name in (path ?? string.Empty).Split('.'))
                record = record == null || name.Length == 0 ? null : TypeDescriptor.GetProperties(record).Find(name, false)?.GetValue(record);
            return record;
        }

        // Writes a value to a record's field, converted to the field's type; false when it does not fit.
        internal static bool Set(object record, string path, object value)
        {
            var dot = (path ?? string.Empty).LastIndexOf('.');
            if (dot >= 0)
                record = Get(record, path.Substring(0, dot));
            var property = record == null ? null : TypeDescriptor.GetProperties(record).Find(path.Substring(dot + 1), false);
            if (property == null || property.IsReadOnly || !TryConvert(value, property.PropertyType, out var converted))
                return false;
            property.SetValue(record, converted);
            return true;
        }

        // Converts an editor's value (often text in the current culture) to a type; empty text is null.
        internal static bool TryConvert(object value, Type type, out object result)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            result = value as string == string.Empty && target != typeof(string) ? null : value;
            if (result == null)
                return !type.IsValueType || target != type;
            if (target.IsInstanceOfType(result))
                return true;
            try
            {
                var code = Type.GetTypeCode(target);
                if (result is string text && code >= TypeCode.SByte && code <= TypeCode.Decimal)
                    result = decimal.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
                result = target.IsEnum ? Enum.Parse(target, result.ToString()) : Convert.ChangeType(result, target, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
        }

        // A cell's text: in the column's format when it has one, else as its editor shows it.
        internal static string Text(object value, FormatInfo format, RepositoryItem item) =>
            format != null && format.IsSet ? format.Apply(value) : item != null ? item.GetDisplayText(value) : Convert.ToString(value, CultureInfo.CurrentCulture);

        // A grid that shows what its view gives it row by row and edits through EditorHost only.
        internal static void Setup(DataGridView grid)
        {
            grid.VirtualMode = true;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.RowHeadersVisible = false;
            grid.ShowCellToolTips = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.BackgroundColor = SystemColors.Window;
        }

        // Makes the grid's columns those given (caption, width, min and max width), unless they are already.
        internal static void Columns<T>(DataGridView grid, List<T> shown, IEnumerable<T> wanted, Func<T, string> caption, Func<T, int[]> widths)
        {
            var columns = wanted.ToList();
            if (!columns.SequenceEqual(shown) || grid.Columns.Count != shown.Count)
            {
                shown.Clear();
                shown.AddRange(columns);
                grid.RowCount = 0;
                grid.Columns.Clear();
                foreach (var column in columns)
                {
                    var size = widths(column);
                    var added = new DataGridViewTextBoxColumn { SortMode = DataGridViewColumnSortMode.NotSortable, MinimumWidth = Math.Max(size[1], 2), FillWeight = Math.Max(size[0], 10) };
                    if (size[2] > 0)
                    {
                        added.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        added.Width = size[2];
                        added.Resizable = DataGridViewTriState.False;
                    }
                    grid.Columns.Add(added);
                }
            }
            for (var i = 0; i < shown.Count; i++)
                grid.Columns[i].HeaderText = caption(shown[i]);
        }

        // Draws check boxes, and the image of a plain button edit's first button beside the text.
        internal static void Paint(DataGridViewCellPaintingEventArgs e, RepositoryItem item, object value, bool buttons)
        {
            if (item is RepositoryItemCheckEdit)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                var box = new Rectangle(e.CellBounds.X + (e.CellBounds.Width - 13) / 2, e.CellBounds.Y + (e.CellBounds.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(e.Graphics, box, value as bool? == true ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                e.Handled = true;
            }
            else if (buttons && item?.GetType() == typeof(RepositoryItemButtonEdit) && ((RepositoryItemButtonEdit)item).Buttons.FirstOrDefault(b => b.Visible)?.Image is Image image)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                e.Graphics.DrawImage(image, new Rectangle(e.CellBounds.Right - 18, e.CellBounds.Y + (e.CellBounds.Height - 16) / 2, 16, 16));
                e.Handled = true;
            }
        }
    }

    // What a grid that edits its cells in place (GridView, TreeList) tells the editor host.
    internal interface IEditHost
    {
        DataGridView Grid { get; }

        RepositoryItem ItemAt(int column);

        // Whether the cell may be edited now (raises the view's events that can refuse it).
        bool CanEdit(int row, int column);

        object GetValue(int row, int column);

        Rectangle GetEditBounds(int row, int column);

        // Validates, converts and stores a new value; false when it was refused.
        bool Post(int row, int column, object value);
    }

    // Shows a cell's editor over the cell (on a click on the current cell, or F2) and hands its
    // value back when it closes; a check box cell turns over on a click.
    internal sealed class EditorHost
    {
        private static readonly RepositoryItemTextEdit DefaultItem = new RepositoryItemTextEdit();
        private readonly IEditHost _host;
        private TextEdit _editor;
        private object _initial;
        private int _row, _column;
        private Point _clicked = new Point(-1, -1);

        internal EditorHost(IEditHost host)
        {
            _host = host;
            var grid = host.Grid;
            grid.Scroll += (s, e) => Close(true);
            grid.ColumnWidthChanged += (s, e) => Close(true);
            grid.CellMouseClick += (s, e) => Clicked(e, _clicked == new Point(e.ColumnIndex, e.RowIndex));
            grid.CellMouseDoubleClick += (s, e) =>
            {
                if (e.ColumnIndex >= 0 && !(host.ItemAt(e.ColumnIndex) is RepositoryItemCheckEdit))
                    Clicked(e, true);
            };
            grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F2 && grid.CurrentCell != null)
                    Show(grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex, null);
            };
        }

        // A click on the cell that was clicked last (or a double click) edits it; a click on a check box,
        // or on the button drawn in a button edit's cell, acts at once.
        private void Clicked(DataGridViewCellMouseEventArgs e, bool current)
        {
            _clicked = new Point(e.ColumnIndex, e.RowIndex);
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            var item = _host.ItemAt(e.ColumnIndex);
            if (current || item is RepositoryItemCheckEdit || (item?.GetType() == typeof(RepositoryItemButtonEdit) && e.X >= _host.Grid.Columns[e.ColumnIndex].Width - 20))
                Show(e.RowIndex, e.ColumnIndex, Cursor.Position);
        }

        internal void Show(int row, int column, Point? click)
        {
            if (!Close(true, true) || !_host.CanEdit(row, column))
                return;
            var item = _host.ItemAt(column) ?? DefaultItem;
            var value = _host.GetValue(row, column);
            if (item is RepositoryItemCheckEdit)
            {
                _host.Post(row, column, value as bool? != true);
                return;
            }
            var editor = item.CreateEditor();
            if (editor == null)
                return;
            var grid = _host.Grid;
            _editor = editor;
            _row = row;
            _column = column;
            grid.Controls.Add(editor);
            editor.Bounds = _host.GetEditBounds(row, column);
            editor.EditValue = value;
            _initial = editor.EditValue;
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    Close(true, true);
                else if (e.KeyCode == Keys.Escape)
                    Close(false);
            };
            editor.Inner.Leave += (s, e) => Close(true);
            editor.Inner.Focus();
            if (click.HasValue)
                (editor as ButtonEdit)?.ClickButtonAt(click.Value);
        }

        // Keys the grid gets while its editor is open: Enter and Tab close it with its value, Escape without.
        internal bool ProcessKey(Keys keys)
        {
            var key = keys & Keys.KeyCode;
            if (_editor == null || (key != Keys.Enter && key != Keys.Tab && key != Keys.Escape))
                return false;
            Close(key != Keys.Escape, key == Keys.Enter);
            return true;
        }

        // Closes the editor, handing its value back first when asked (when it changed);
        // false when that value was refused and the editor stays open, as keepOnRefusal asks.
        internal bool Close(bool post, bool keepOnRefusal = false)
        {
            var editor = _editor;
            if (editor == null)
                return true;
            _editor = null;
            var value = editor.EditValue;
            if (post && !Equals(value, _initial) && !_host.Post(_row, _column, value) && keepOnRefusal)
            {
                _editor = editor;
                return false;
            }
            var focused = editor.ContainsFocus;
            _host.Grid.Controls.Remove(editor);
            editor.Dispose();
            if (focused)
                _host.Grid.Focus();
            return true;
        }
    }
}
