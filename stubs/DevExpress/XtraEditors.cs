// Stand-in for the DevExpress WinForms editors (DevExpress.XtraEditors with its Controls and
// DXErrorProvider namespaces, not served here). Each editor is a host control around a Windows
// Forms one (TextBox, ComboBox, DateTimePicker, NumericUpDown) and carries its Properties, the
// repository item whose events it raises; grids put the same editors over a cell to edit it.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Editors built around Windows Forms controls in place of DevExpress's own drawn editors. Each
    /// TextEdit subclass creates its repository item and inner control, forwards the inner
    /// control's events to the item, and syncs input limits and look from the item whenever it
    /// changes. The combo, date and spin editors map EditValue onto the inner control's selection,
    /// date or number.
    /// </summary>
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LineLocation { Default, Left, Right, Top, Bottom, Center }

    public enum LabelLineOrientation { Default, Horizontal, Vertical }

    public enum FilterEditorViewMode { Visual, Text, VisualAndText, TextAndVisual }

    public class XtraForm : Form
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class TextEdit : Control
    {
        private object _editValue;
        private string _shownText;

        public TextEdit()
            : this(null)
        {
        }

        internal TextEdit(RepositoryItem item)
        {
            Item = item ?? CreateItem();
            Inner = CreateInner();
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Size = new Size(100, 20);
            Inner.TextChanged += (s, e) => OnTextChanged(e);
            Inner.Click += (s, e) => { OnClick(e); Item.OnClick(this, e); };
            Inner.KeyDown += (s, e) => { OnKeyDown(e); Item.OnKeyDown(this, e); };
            // The item is asked only about typed characters that are not control characters, so
            // Backspace, Delete and pasting change the text without that check, while DevExpress
            // raises its changing event before every change of the value.
            Inner.KeyPress += (s, e) => e.Handled = !char.IsControl(e.KeyChar) && !Item.OnChanging(this, NewText(e.KeyChar));
            Inner.Enter += (s, e) => Item.OnEnter(this, e);
            Inner.LostFocus += (s, e) => OnLostFocus(e);
            Inner.Validating += (s, e) => Item.OnValidating(this, e);
            Item.Changed += Sync;
        }

        public RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)Item;

        public override string Text
        {
            get => Inner.Text;
            set => Inner.Text = value;
        }

        // The value given, as long as its text is not edited; the text once it is.
        public virtual object EditValue
        {
            get => Inner.Text == _shownText ? _editValue : Inner.Text;
            set
            {
                _editValue = value;
                Inner.Text = _shownText = Item.EditFormat.Apply(value);
            }
        }

        internal RepositoryItem Item { get; }
        internal Control Inner { get; }

        public void SelectAll() => (Inner as TextBox)?.SelectAll();

        internal virtual RepositoryItem CreateItem() => new RepositoryItemTextEdit();

        internal virtual Control CreateInner() => new TextBox { BorderStyle = BorderStyle.FixedSingle };

        // Puts what the Properties say about input and look on the inner control.
        internal virtual void Sync()
        {
            if (Inner is TextBox box)
            {
                var align = Item.Appearance.TextOptions.HAlignment;
                box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
                box.ReadOnly = Item.ReadOnly || (Item as RepositoryItemButtonEdit)?.TextEditStyle > TextEditStyles.Standard;
                box.TextAlign = align == HorzAlignment.Far ? HorizontalAlignment.Right : align == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                box.BorderStyle = Item.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.FixedSingle;
            }
            Item.Appearance.ApplyTo(Inner);
        }

        private string NewText(char c) => Inner is TextBox box ? box.Text.Remove(box.SelectionStart, box.SelectionLength).Insert(box.SelectionStart, c.ToString()) : Text + c;

        protected override void OnCreateControl()
        {
            Sync();
            base.OnCreateControl();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Inner.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Item.Changed -= Sync;
            base.Dispose(disposing);
        }
    }

    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
            : this(null)
        {
        }

        internal ButtonEdit(RepositoryItem item)
            : base(item)
        {
        }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)Item;

        public event ButtonPressedEventHandler ButtonClick
        {
            add => Properties.ButtonClick += value;
            remove => Properties.ButtonClick -= value;
        }

        internal override RepositoryItem CreateItem() => new RepositoryItemButtonEdit();

        // Clicks the button under a screen point, if any.
        internal void ClickButtonAt(Point screen)
        {
            var label = Controls.OfType<Label>().FirstOrDefault(l => l.RectangleToScreen(l.ClientRectangle).Contains(screen));
            if (label != null && label.Enabled)
                Properties.OnButtonClick(this);
        }

        protected override void OnCreateControl()
        {
            // A plain button edit shows its buttons (labels: they take no focus from the text);
            // the list, date and spin editors have buttons of their own.
            if (GetType() == typeof(ButtonEdit))
            {
                // The labels are made once, when the control is created, so buttons that are
                // added, hidden or disabled later leave them as they were, while DevExpress
                // redraws the editor on any change to its Buttons.
                foreach (var button in Properties.Buttons.Where(b => b.Visible))
                {
                    var label = new Label
                    {
                        Dock = DockStyle.Right,
                        Width = button.Width > 0 ? button.Width : 20,
                        BorderStyle = BorderStyle.FixedSingle,
                        TextAlign = ContentAlignment.MiddleCenter,
                        Image = button.Image,
                        Text = button.Image != null ? string.Empty : !string.IsNullOrEmpty(button.Caption) ? button.Caption : button.Kind == ButtonPredefines.Delete || button.Kind == ButtonPredefines.Close ? "X" : "...",
                        Enabled = button.Enabled,
                        Cursor = Cursors.Hand
                    };
                    label.Click += (s, e) => Properties.OnButtonClick(this);
                    Controls.Add(label);
                }
            }
            base.OnCreateControl();
        }
    }

    public class ComboBoxEdit : ButtonEdit
    {
        private object _value;
        private bool _showing;

        public ComboBoxEdit()
            : this(null)
        {
        }

        internal ComboBoxEdit(RepositoryItem item)
            : base(item)
        {
            Box.SelectedIndexChanged += (s, e) =>
            {
                if (!_showing && Box.SelectedIndex >= 0)
                    SetValue(Box.SelectedItem);
            };
            Box.Leave += (s, e) =>
            {
                if (Box.SelectedIndex < 0 && Box.Text != Convert.ToString(_value, CultureInfo.CurrentCulture))
                    SetValue(Box.Text);
            };
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)Item;

        public object SelectedItem
        {
            get => _value;
            set => SetValue(value);
        }

        public override object EditValue
        {
            get => _value;
            set => SetValue(value);
        }

        public override string Text
        {
            get => Box.Text;
            set => SetValue(value);
        }

        public event EventHandler SelectedValueChanged;
        public event EventHandler SelectedIndexChanged;

        private ComboBox Box => (ComboBox)Inner;

        internal override RepositoryItem CreateItem() => new RepositoryItemComboBox();

        internal override Control CreateInner() => new ComboBox();

        // The list's own item for a value (an image combo's item for the value it holds).
        internal virtual object ToItem(object value) => value;

        internal override void Sync()
        {
            base.Sync();
            var style = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            if (Box.DropDownStyle != style)
                Box.DropDownStyle = style;
            Box.Sorted = Properties.Sorted;
            Box.MaxDropDownItems = Math.Max(1, Math.Min(Properties.DropDownRows, 100));
            _showing = true;
            Box.BeginUpdate();
            Box.Items.Clear();
            Box.Items.AddRange(Properties.Items.Where(i => i != null).ToArray());
            Box.EndUpdate();
            _showing = false;
            ShowValue();
        }

        private void SetValue(object value)
        {
            value = ToItem(value as string == string.Empty ? null : value);
            var changed = !Equals(value, _value);
            _value = value;
            ShowValue();
            if (changed)
            {
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                SelectedValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // Shows the value as the selected item, or as text when it is none of the items.
        private void ShowValue()
        {
            _showing = true;
            Box.SelectedIndex = _value == null ? -1 : Box.Items.IndexOf(_value);
            if (Box.SelectedIndex < 0 && Box.DropDownStyle == ComboBoxStyle.DropDown)
                Box.Text = Convert.ToString(_value, CultureInfo.CurrentCulture);
            _showing = false;
        }
    }

    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit()
            : this(null)
        {
        }

        internal ImageComboBoxEdit(RepositoryItem item)
            : base(item)
        {
            var box = (ComboBox)Inner;
            box.DrawMode = DrawMode.OwnerDrawFixed;
            box.DrawItem += (s, e) =>
            {
                e.DrawBackground();
                if (e.Index >= 0 && box.Items[e.Index] is ImageComboBoxItem entry)
                {
                    var images = Properties.SmallImages as ImageCollection;
                    var size = images?.ImageSize ?? Size.Empty;
                    var image = images?.Get(entry.ImageIndex);
                    if (image != null)
                        e.Graphics.DrawImage(image, e.Bounds.X + 2, e.Bounds.Y + (e.Bounds.Height - size.Height) / 2, size.Width, size.Height);
                    var text = new Rectangle(e.Bounds.X + size.Width + 4, e.Bounds.Y, e.Bounds.Width - size.Width - 4, e.Bounds.Height);
                    TextRenderer.DrawText(e.Graphics, entry.Description, e.Font, text, e.ForeColor, TextFormatFlags.VerticalCenter);
                }
            };
        }

        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)Item;

        public override object EditValue
        {
            get => (base.EditValue as ImageComboBoxItem)?.Value ?? base.EditValue;
            set => base.EditValue = value;
        }

        internal override RepositoryItem CreateItem() => new RepositoryItemImageComboBox();

        internal override object ToItem(object value) => value == null || value is ImageComboBoxItem ? value : Properties.Items.GetItem(value) ?? value;
    }

    public class DateEdit : ButtonEdit
    {
        public DateEdit()
            : this(null)
        {
        }

        internal DateEdit(RepositoryItem item)
            : base(item)
        {
        }

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)Item;

        // A date the picker cannot show (an unset one) shows as today.
        public DateTime DateTime
        {
            get => Picker.Value;
            set => Picker.Value = value < DateTimePicker.MinimumDateTime || value > DateTimePicker.MaximumDateTime ? DateTime.Today : value;
        }

        /// <summary>
        /// Never null: a null or non-date value shows as today, whereas a DevExpress date editor
        /// can hold null and show an empty box.
        /// </summary>
        public override object EditValue
        {
            get => DateTime;
            set => DateTime = value as DateTime? ?? DateTime.Today;
        }

        private DateTimePicker Picker => (DateTimePicker)Inner;

        internal override RepositoryItem CreateItem() => new RepositoryItemDateEdit();

        internal override Control CreateInner() => new DateTimePicker { Format = DateTimePickerFormat.Short };
    }

    public class SpinEdit : ButtonEdit
    {
        public SpinEdit()
            : this(null)
        {
        }

        internal SpinEdit(RepositoryItem item)
            : base(item)
        {
        }

        public bool ReadOnly
        {
            get => Spin.ReadOnly;
            set => Spin.ReadOnly = value;
        }

        // Kept within the limits, shown with the decimals of the edit format (and of the value).
        public override object EditValue
        {
            get => Spin.Value;
            set
            {
                var number = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                Spin.DecimalPlaces = Math.Min(10, Math.Max(Spin.DecimalPlaces, (decimal.GetBits(number)[3] >> 16) & 0xFF));
                Spin.Value = Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, number));
            }
        }

        private NumericUpDown Spin => (NumericUpDown)Inner;

        internal override RepositoryItem CreateItem() => new RepositoryItemSpinEdit();

        internal override Control CreateInner() => new NumericUpDown();

        internal override void Sync()
        {
            base.Sync();
            var item = (RepositoryItemSpinEdit)Item;
            var unlimited = item.MinValue == 0 && item.MaxValue == 0;
            var format = Item.EditFormat.FormatString ?? string.Empty;
            var dot = format.LastIndexOf('.');
            Spin.Minimum = unlimited ? decimal.MinValue : item.MinValue;
            Spin.Maximum = unlimited ? decimal.MaxValue : item.MaxValue;
            // Only the number of decimals is taken from the format's text, not the format itself:
            // "0.000" has its dot at 1 in a length of 5, giving 5 - 1 - 1 = 3; "N4" gives 4 from
            // its second character; an empty or one-letter format gives 2. DevExpress instead
            // shows the number through the format.
            Spin.DecimalPlaces = dot >= 0 ? Math.Min(10, format.Length - dot - 1) : format.Length > 1 && char.IsDigit(format[1]) ? format[1] - '0' : 2;
            Spin.ReadOnly = Item.ReadOnly;
        }
    }

    public class SimpleButton : Button
    {
        private BorderStyles _buttonStyle;

        public DefaultBoolean AllowGlyphSkinning { get; set; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public ImageLocation ImageLocation { get; set; }

        public BorderStyles ButtonStyle
        {
            get => _buttonStyle;
            set
            {
                _buttonStyle = value;
                FlatStyle = value == BorderStyles.Default ? FlatStyle.Standard : FlatStyle.Flat;
                FlatAppearance.BorderSize = value == BorderStyles.NoBorder ? 0 : 1;
            }
        }
    }

    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public LineLocation LineLocation { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }

        protected override void OnCreateControl()
        {
            Appearance.ApplyTo(this);
            base.OnCreateControl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only a bottom line is drawn; every other LineLocation and any LineOrientation draw
            // nothing here, while DevExpress draws the line at each of those locations.
            if (LineVisible && LineLocation == LineLocation.Bottom)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }

    public abstract class FormatConditionRuleBase
    {
    }

    public class FormatConditionRuleExpression : FormatConditionRuleBase
    {
        private string[] _tokens;
        private string _parsed;

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Expression { get; set; }
        public string PredefinedName { get; set; }

        // Evaluates the expression over a row's fields: IsNull([Field]), Not, And, Or and brackets.
        internal bool Fits(Func<string, object> field)
        {
            if (_parsed != Expression)
            {
                _parsed = Expression;
                _tokens = Regex.Matches(Expression ?? string.Empty, @"\[[^\]]*\]|\w+|[()]").Cast<Match>().Select(m => m.Value).ToArray();
            }
            var at = 0;
            bool Eat(string token) => at < _tokens.Length && string.Equals(_tokens[at], token, StringComparison.OrdinalIgnoreCase) && ++at > 0;
            bool Or()
            {
                var value = And();
                while (Eat("Or"))
                    value |= And();
                return value;
            }
            bool And()
            {
                var value = Unary();
                while (Eat("And"))
                    value &= Unary();
                return value;
            }
            bool Unary()
            {
                if (Eat("Not"))
                    return !Unary();
                if (Eat("IsNull") && Eat("(") && at < _tokens.Length)
                {
                    var name = _tokens[at++].Trim('[', ']');
                    Eat(")");
                    return field(name) == null;
                }
                // Any other term, such as a comparison, another function or a field's value,
                // throws here and the whole rule counts as false, while DevExpress evaluates its
                // full criteria language.
                if (!Eat("("))
                    throw new FormatException(Expression);
                var inner = Or();
                Eat(")");
                return inner;
            }
            try
            {
                return _tokens.Length > 0 && Or();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum ButtonPredefines { Glyph, Down, Up, Left, Right, Ellipsis, Delete, OK, Plus, Minus, Redo, Undo, Combo, SpinUp, SpinDown, SpinLeft, SpinRight, Close, DropDown, Separator, Clear, Search }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum CheckStyles { Standard, Radio, UserDefined, Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, Style9, Style10, Style11, Style12, Style13, Style14, Style15, Style16 }

    public class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        /// <summary>
        /// Only kind, caption, width, enabled, visible and image are kept; side, image location,
        /// shortcut, appearance, tool tip, tag, super tip and transparency are dropped, where
        /// DevExpress keeps each of them on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
            : this(kind)
        {
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Visible = visible;
            Image = image;
        }

        internal ButtonPredefines Kind { get; }
        internal string Caption { get; }
        internal int Width { get; }
        internal bool Enabled { get; } = true;
        internal bool Visible { get; } = true;
        internal Image Image { get; }
    }

    public class EditorButtonCollection : System.Collections.Generic.List<EditorButton>
    {
    }

    /// <summary>
    /// Carries no Button, unlike DevExpress's arguments, which name the button that was pressed, so
    /// a handler here cannot tell one button from another.
    /// </summary>
    public class ButtonPressedEventArgs : EventArgs
    {
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ChangingEventArgs : CancelEventArgs
    {
        internal ChangingEventArgs(object newValue)
        {
            NewValue = newValue;
        }

        public object NewValue { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        internal BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public object Value { get; }
        internal string Description { get; }
        internal int ImageIndex { get; }

        public override string ToString() => Description;
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        internal event Action Changed;

        public void AddRange(ICollection items)
        {
            foreach (var item in items)
                Items.Add(item);
            Changed?.Invoke();
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            Changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke();
        }
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public ImageComboBoxItem GetItem(object value) => this.OfType<ImageComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical }

    public class DXErrorProvider : Component, ISupportInitialize
    {
        private static Image _critical, _warning, _information;
        private readonly ErrorProvider _provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public ContainerControl ContainerControl
        {
            get => _provider.ContainerControl;
            set => _provider.ContainerControl = value;
        }

        public static Image GetErrorIconInternal(ErrorType type) =>
            type == ErrorType.Critical ? _critical ?? (_critical = SystemIcons.Error.ToBitmap())
            : type == ErrorType.Warning ? _warning ?? (_warning = SystemIcons.Warning.ToBitmap())
            : _information ?? (_information = SystemIcons.Information.ToBitmap());

        public void BeginInit() { }
        public void EndInit() { }

        public void ClearErrors() => _provider.Clear();

        public void SetError(Control control, string errorText) => _provider.SetError(control, errorText);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _provider.Dispose();
            base.Dispose(disposing);
        }
    }
}
