// Stand-in for the DevExpress WinForms suite (not served here): the shared small types of
// DevExpress.Data, DevExpress.LookAndFeel, DevExpress.Utils and DevExpress.XtraBars(.Ribbon)
// that the program's forms use, on Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Data
{
    /// <summary>
    /// Enums, event types and small holders of the DevExpress shared namespaces, most of them plain
    /// properties. The look and feel keeps no skin, and super tips and image streams keep no
    /// designer data. Appearances and format info also carry helpers that the editors call to put
    /// colours, font and formatted text on Windows Forms controls.
    /// </summary>
    public enum ColumnSortOrder { None, Ascending, Descending }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public class RowDeletedEventArgs : EventArgs
    {
    }

    public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        // The look of the whole program, where its skin is registered.
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        /// <summary>
        /// A plain stored name: setting it restyles nothing, while in DevExpress setting the
        /// default look's skin name reskins the program's skinned controls.
        /// </summary>
        public string SkinName { get; set; }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HKeyPrefix { Default, None, Show, Hide }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    public enum WordWrap { Default, Wrap, NoWrap }

    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;
        public FormatType FormatType { get; set; }
        public IFormatProvider Format { get; set; }

        internal bool IsSet => FormatType != FormatType.None || Format != null;

        // The text of a value in this format ("N2" or "{0:N2}", through Format when given).
        internal string Apply(object value)
        {
            if (value == null)
                return string.Empty;
            if (!IsSet)
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            var pattern = string.IsNullOrEmpty(FormatString) ? "{0}" : FormatString.Contains("{0") ? FormatString : "{0:" + FormatString + "}";
            try
            {
                return string.Format(Format ?? CultureInfo.CurrentCulture, pattern, value);
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    public class TextOptions
    {
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
        public VertAlignment VAlignment { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }
    }

    // Colours and font are applied wherever they are set (setting one turns its Use flag on).
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>
        /// Applies colours and font whatever the Options flags say, and assigning a colour does not
        /// turn its Use flag on as it does in DevExpress; a colour with alpha below 255,
        /// Color.Empty among them, is left off the control.
        /// </summary>
        internal void ApplyTo(Control control)
        {
            if (BackColor.A == 255)
                control.BackColor = BackColor;
            if (!ForeColor.IsEmpty)
                control.ForeColor = ForeColor;
            if (Font != null)
                control.Font = Font;
        }

        internal void ApplyTo(DataGridViewCellStyle style)
        {
            if (BackColor.A == 255)
                style.BackColor = BackColor;
            if (!ForeColor.IsEmpty)
                style.ForeColor = ForeColor;
            if (Font != null)
                style.Font = Font;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class ImageCollectionImages : List<Image>
    {
        private readonly Dictionary<int, string> _keys = new Dictionary<int, string>();

        public void SetKeyName(int index, string name) => _keys[index] = name;
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public ImageCollectionImages Images { get; } = new ImageCollectionImages();
        public Size ImageSize { get; set; } = new Size(16, 16);

        // The designer's image stream: the resources carry no image data, so it leaves the collection empty.
        public ImageCollectionStreamer ImageStream { set => Images.Clear(); }

        public void AddImage(Image image) => Images.Add(image);

        internal Image Get(int index) => index >= 0 && index < Images.Count ? Images[index] : null;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    // Gives an empty instance from a resource's text (the designer's binary data is not carried).
    internal sealed class EmptyInstanceConverter<T> : TypeConverter where T : new()
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => value is string ? new T() : base.ConvertFrom(context, culture, value);
    }

    [TypeConverter(typeof(EmptyInstanceConverter<ImageCollectionStreamer>))]
    public class ImageCollectionStreamer
    {
    }

    /// <summary>
    /// Holds no title or content items, unlike a DevExpress super tip; a tip read from a resource
    /// comes out empty.
    /// </summary>
    [TypeConverter(typeof(EmptyInstanceConverter<SuperToolTip>))]
    public class SuperToolTip
    {
    }

    public class KeyShortcut
    {
        // Editor buttons take no keyboard shortcut in this stand-in.
        public KeyShortcut(Keys key)
        {
        }
    }

    public class ToolTipController : Component
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private object _shown;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        // Asks for the tip of the object under the mouse as it moves over the control.
        internal void Attach(Control control)
        {
            control.MouseMove += (s, e) =>
            {
                var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, e.Location);
                GetActiveObjectInfo?.Invoke(this, args);
                if (args.Info?.Object == _shown)
                    return;
                _shown = args.Info?.Object;
                if (_shown == null)
                    _toolTip.Hide(control);
                else
                    _toolTip.Show(args.Info.Text, control, e.X + 12, e.Y + 18, 5000);
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        internal ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position)
        {
            SelectedControl = control;
            ControlMousePosition = position;
        }

        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        internal object Object { get; }
        internal string Text { get; }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta)
            : base(buttons, clicks, x, y, delta)
        {
        }
    }
}

namespace DevExpress.XtraBars
{
    using DevExpress.XtraBars.Ribbon;

    public class BarButtonItem : Component
    {
        public Guid CategoryGuid { get; set; }
        public Image Glyph { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonItemStyles { Default, Large, SmallWithText, SmallWithoutText, All }

    public class RibbonPage : Component
    {
        public string Name { get; set; }
    }
}
