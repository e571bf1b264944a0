/*
 * The CAD service of the program: it reads the drawing beside the project (ASCII DXF), answers what
 * the configuration windows ask about its layers, colours, line types, blocks and attributes,
 * counts or measures the entities that a configuration matches, and owns the drawing view.
 * A ConfigObject matches an entity when each of its filled fields equals the entity's; circles are
 * taken as arcs (whole ones), blocks and texts are counted, lines, polylines and arcs measured.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.DTO;

using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;

namespace TelsaLor.Client.CAD
{
    public class CadService : IService
    {
        /// <summary>
        /// CreateDebugLayer deletes every entity on this layer before adding new labels, so running
        /// it again replaces the labels instead of stacking them, and anything on a drawing layer
        /// of this name is lost.
        /// </summary>
        private const string DEBUG_LAYER_NAME = "DEBUG_QUANTITIES";
        private const short DEBUG_COLOR = 30;
        private const int UNITS_METRES = 6;

        // What a configuration can filter on per type; PropertyValue gives the values.
        private static readonly Dictionary<CadObjectTypeEnum, string[]> _properties = new Dictionary<CadObjectTypeEnum, string[]>
        {
            { CadObjectTypeEnum.Line, new[] { "Length", "Angle" } },
            { CadObjectTypeEnum.Polyline, new[] { "Length", "Closed" } },
            { CadObjectTypeEnum.BlockReference, new[] { "Rotation", "Scale" } },
            { CadObjectTypeEnum.Arc, new[] { "Length", "Radius" } },
            { CadObjectTypeEnum.Text, new[] { "Height", "Rotation" } }
        };

        /// <summary>
        /// Created on first request by CADGetViewControl and created again after it is disposed;
        /// the methods below call it with ?. so they only skip redrawing before a view exists.
        /// </summary>
        private CadViewControl _view;

        /// <summary>
        /// Raised at the end of each LoadFile that does not throw, including an empty file name,
        /// which leaves an empty drawing.
        /// </summary>
        public event EventHandler ReloadedCADFile;

        // The loaded drawing; empty when there is none.
        internal DxfModel Model { get; private set; } = new DxfModel();

        // Metres, or units not given.
        public bool IsScaleValid => Model.Units == 0 || Model.Units == UNITS_METRES;

        // True when every entity lies in the plane Z = 0.
        public bool IsZAxisValid => !Model.Entities.Any(e => e.HasNonZeroZ);

        /// <summary>
        /// The warning shows only when an entity leaves the plane Z = 0 and the project setting
        /// does not ignore Z.
        /// </summary>
        public bool ShowZAxisWarning => !IsZAxisValid && !AppSettings.IgnoreZAxis;

        public void LoadFile(string fileName)
        {
            // The drawing is reset first, so a failed read leaves an empty model rather than the
            // previous drawing; the throw then skips the reload event.
            Model = new DxfModel();
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    Model = DxfReader.Read(fileName);
                }
                catch (Exception)
                {
                    // Any reading error becomes this exception carrying only the extension, for
                    // example ".dwg"; the inner exception is not kept.
                    throw new FileNotSupportedException(Path.GetExtension(fileName));
                }
            }
            ReloadedCADFile?.Invoke(this, EventArgs.Empty);
        }

        public Task<List<AutoCadLayer>> CADGetAllLayersAsync()
        {
            // Layers are sorted by name ignoring case, and each keeps its current visibility.
            return Task.FromResult(Model.Layers.OrderBy(l => l.Name, StringComparer.OrdinalIgnoreCase).Select(l => new AutoCadLayer { Name = l.Name, IsVisible = l.Visible }).ToList());
        }

        public Task<List<Tuple<string, Bitmap>>> CADGetAllColorsAsync(string layerName, CadObjectTypeEnum? type)
        {
            // One entry per colour index used by the filtered entities, in ascending order, for
            // example indices 7, 1, 7 give "1" and "7"; the swatch is painted from the first
            // entity's Color in each group.
            return Task.FromResult(Filter(layerName, type).GroupBy(e => e.ColorIndex).OrderBy(g => g.Key).Select(g => Tuple.Create(ColorName(g.First()), Swatch(g.First().Color))).ToList());
        }

        public Task<List<string>> CADGetAllLineTypesAsync(string layerName, CadObjectTypeEnum? type)
        {
            return Task.FromResult(Names(Filter(layerName, type).Select(e => e.LineType)));
        }

        public Task<List<string>> CADGetAllBlockNamesAsync(string layerName)
        {
            // The cast holds because Filter with BlockReference only yields entities that TypeOf
            // maps to that type, which are DxfInsert.
            return Task.FromResult(Names(Filter(layerName, CadObjectTypeEnum.BlockReference).Select(e => ((DxfInsert)e).BlockName)));
        }

        public Task<List<string>> CADGetAllAttributesAsync(string layerName)
        {
            // Tags of all matching inserts are merged, so a tag used by several blocks appears
            // once.
            return Task.FromResult(Names(Filter(layerName, CadObjectTypeEnum.BlockReference).SelectMany(e => ((DxfInsert)e).Attributes.Select(a => a.Tag))));
        }

        public Task<List<string>> CADGetAllAdvancedPropertiesAsync(CadObjectTypeEnum type)
        {
            // The indexer throws for a type that has no entry in _properties.
            return Task.FromResult(_properties[type].ToList());
        }

        public Task<decimal> CADCountEntitiesWithConfigAsync(ConfigObject config)
        {
            // Despite the name this is the summed measure: lines, polylines and arcs add their
            // length, blocks and texts 1 each, so two lines of 2.5 and one block give 6.
            return Task.FromResult(Quantity(config));
        }

        public Task<bool> CADAnyEntitiesWithConfigAsync(ConfigObject config)
        {
            return Task.FromResult(CADGetEntitiesWithConfig(config).Any());
        }

        public Task<ConfigObject> CADSetConfigFromEntity(DxfEntity entity)
        {
            // The new configuration copies the fields Matches compares, so it is meant to select
            // entities like this one; attributes and the advanced property stay empty, which Has
            // treats as no filter.
            return Task.FromResult(entity == null ? null : new ConfigObject
            {
                IsNew = true,
                LayerName = entity.LayerName,
                Type = TypeOf(entity),
                Color = ColorName(entity),
                LineType = entity.LineType,
                BlockName = (entity as DxfInsert)?.BlockName,
                Contents = (entity as DxfText)?.Text.Trim()
            });
        }

        public IEnumerable<DxfEntity> CADGetEntitiesWithConfig(ConfigObject config)
        {
            // The list is built at once, so callers that enumerate it several times do not scan
            // the drawing again.
            return config == null ? new List<DxfEntity>() : Model.Entities.Where(e => Matches(e, config)).ToList();
        }

        // Keyed by ConfigObjectId.
        public IDictionary<string, IList<DxfEntity>> CADGetConfiguredEntities()
        {
            // Every stored configuration gets an entry, an empty list when nothing in the drawing
            // matches it.
            return BllConfigObject.GetAllConfigs().ToDictionary(c => c.ConfigObjectId.ToString(CultureInfo.InvariantCulture), c => (IList<DxfEntity>)CADGetEntitiesWithConfig(c).ToList());
        }

        public ICADViewer CADGetViewControl()
        {
            // A disposed view, for example after its window was closed, is replaced rather than
            // returned.
            if (_view == null || _view.IsDisposed)
            {
                _view = new CadViewControl(this);
            }
            return _view;
        }

        public List<DxfEntity> ShowLayers(IEnumerable<string> layers)
        {
            var names = new HashSet<string>(layers, StringComparer.OrdinalIgnoreCase);
            // Only turns the named layers on; layers not named keep their visibility.
            Model.Layers.Where(l => names.Contains(l.Name)).ToList().ForEach(l => l.Visible = true);
            _view?.Redraw();
            // Returns the entities of the named layers, matched ignoring case like the layers
            // themselves.
            return Model.Entities.Where(e => names.Contains(e.LayerName)).ToList();
        }

        // Highlights them in the view; shape is not a property of the drawing's entities.
        public void SelectObjects(string nameLayer, CadObjectTypeEnum objType, string objColor, string nameObject, string shape)
        {
            // A throwaway configuration lets the view highlight with the same rules as Matches;
            // nameObject filters block names for blocks and text contents for texts and is ignored
            // for other types.
            _view?.HighlightEntitiesFromConfig(new ConfigObject
            {
                LayerName = nameLayer,
                Type = objType,
                Color = objColor,
                BlockName = objType == CadObjectTypeEnum.BlockReference ? nameObject : null,
                Contents = objType == CadObjectTypeEnum.Text ? nameObject : null
            });
        }

        public void ShowModelessDialog(Form window)
        {
            // The first open MDI container other than the window itself; with none the window is
            // shown top-level.
            var main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsMdiContainer && f != window);
            if (main != null && window.MdiParent != main)
            {
                window.MdiParent = main;
            }
            window.Show();
            // Under Mono a hidden MDI child shown again comes first among its siblings but stays
            // under them on the screen, so that BringToFront alone leaves it there.
            window.SendToBack();
            window.BringToFront();
        }

        // Labels every entity that a generated object counts with its configuration and quantity.
        public void CreateDebugLayer(IEnumerable<DTOGenerateBudget> objects)
        {
            var model = Model;
            // Old labels are removed before the extents are measured, so they do not widen the
            // drawing used to size the new ones.
            model.Entities.RemoveAll(e => e.LayerName == DEBUG_LAYER_NAME);
            var extents = new Bounds2D();
            model.Entities.ForEach(e => extents.Add(e.Bounds));
            // Label height is one eightieth of the larger side of the drawing: 800 wide and 400
            // tall gives 10; an empty drawing gives 1.
            double height = extents.IsEmpty ? 1 : Math.Max(extents.MaxX - extents.MinX, extents.MaxY - extents.MinY) / 80;
            // Objects whose configuration could not be found map to null and get no labels.
            foreach (var config in Configurations(objects).Values.Where(c => c != null))
            {
                foreach (var entity in CADGetEntitiesWithConfig(config))
                {
                    var bounds = entity.Bounds;
                    var centre = new Point3D((bounds.MinX + bounds.MaxX) / 2, (bounds.MinY + bounds.MaxY) / 2, 0);
                    // Each label sits at the centre of the entity's bounding box at Z = 0, for
                    // example "Wall: 12.35" for a length of 12.3456 with two decimal places.
                    model.AddText(DEBUG_LAYER_NAME, config.Name + ": " + Number(Measure(entity)), centre, height, DEBUG_COLOR);
                }
            }
            // The layer is made visible only when the model has it.
            var layer = model.GetLayer(DEBUG_LAYER_NAME);
            if (layer != null)
            {
                layer.Visible = true;
            }
            _view?.Redraw();
        }

        // Keyed by CadObjectId, the id of the generated object's configuration.
        public Dictionary<int, decimal> GetObjectQuantity(IEnumerable<DTOGenerateBudget> objects)
        {
            // An object with no configuration found gets 0, since Quantity of null matches no
            // entities.
            return Configurations(objects).ToDictionary(p => p.Key, p => Quantity(p.Value));
        }

        /// <summary>
        /// Entity types not listed give null, so a configuration with a Type never matches them,
        /// while Measure still measures them by length.
        /// </summary>
        internal static CadObjectTypeEnum? TypeOf(DxfEntity entity)
        {
            switch (entity)
            {
                case DxfLine _: return CadObjectTypeEnum.Line;
                case DxfPolyline _: return CadObjectTypeEnum.Polyline;
                case DxfInsert _: return CadObjectTypeEnum.BlockReference;
                // Arcs and circles share the Arc type, so circles are filtered and measured as
                // whole arcs.
                case DxfArc _:
                case DxfCircle _: return CadObjectTypeEnum.Arc;
                case DxfText _: return CadObjectTypeEnum.Text;
                default: return null;
            }
        }

        // The value of one of the type's properties (CADGetAllAdvancedPropertiesAsync); null if it has none of that name.
        internal static string PropertyValue(DxfEntity entity, string name)
        {
            var type = TypeOf(entity);
            // Null is returned for an unknown entity type, a null name or a name not in the type's
            // list, compared ignoring case.
            if (type == null || name == null || !_properties[type.Value].Contains(name, StringComparer.OrdinalIgnoreCase))
            {
                return null;
            }
            // The check above limits each name to its type, so each cast below meets the right
            // entity, and the default case is Rotation, reached only for blocks and texts.
            switch (name.ToUpperInvariant())
            {
                case "LENGTH": return Number(Measure(entity));
                case "ANGLE":
                    var line = (DxfLine)entity;
                    // Direction from start to end in degrees, moved into 0 to 360: a line from
                    // (0,0) to (0,-1) gives -90, then (-90 + 360) % 360 = 270.
                    return Number((Math.Atan2(line.End.Y - line.Start.Y, line.End.X - line.Start.X) * 180 / Math.PI + 360) % 360);
                case "CLOSED": return ((DxfPolyline)entity).Closed.ToString();
                case "RADIUS": return Number((entity as DxfArc)?.Radius ?? ((DxfCircle)entity).Radius);
                // Only the X scale is reported.
                case "SCALE": return Number(((DxfInsert)entity).ScaleX);
                case "HEIGHT": return Number(((DxfText)entity).Height);
                default: return Number((entity as DxfInsert)?.Rotation ?? ((DxfText)entity).Rotation);
            }
        }

        internal static string AttributeValue(DxfEntity entity, string tag)
        {
            // The first attribute whose tag matches ignoring case; null for other entities or a
            // missing tag, which Has treats as not found.
            return (entity as DxfInsert)?.Attributes.FirstOrDefault(a => string.Equals(a.Tag, tag, StringComparison.OrdinalIgnoreCase))?.Text;
        }

        internal static bool Matches(DxfEntity entity, ConfigObject config)
        {
            // Every criterion must hold, and an empty one passes, so a configuration with only
            // LayerName matches every entity of that layer.
            return Is(config.LayerName, entity.LayerName)
                && (config.Type == null || TypeOf(entity) == config.Type)
                && Is(config.Color, ColorName(entity))
                && Is(config.LineType, entity.LineType)
                && Is(config.BlockName, (entity as DxfInsert)?.BlockName)
                && Is(config.Contents, (entity as DxfText)?.Text.Trim())
                && Has(config.Attribute1Name, AttributeValue(entity, config.Attribute1Name), config.Attribute1)
                && Has(config.Attribute2Name, AttributeValue(entity, config.Attribute2Name), config.Attribute2)
                && Has(config.Advanced1Name, PropertyValue(entity, config.Advanced1Name), config.Advanced1);
        }

        // Entities of the layer and type; an empty layer or no type is any.
        private IEnumerable<DxfEntity> Filter(string layerName, CadObjectTypeEnum? type)
        {
            // Uses the same Is as Matches, so the wanted layer is trimmed and compared ignoring
            // case.
            return Model.Entities.Where(e => Is(layerName, e.LayerName) && (type == null || TypeOf(e) == type));
        }

        private decimal Quantity(ConfigObject config)
        {
            return (decimal)CADGetEntitiesWithConfig(config).Sum(e => Measure(e));
        }

        // Drawing units for lines, polylines and arcs; 1 for the others.
        private static double Measure(DxfEntity entity)
        {
            var type = TypeOf(entity);
            // Whether Z is left out of lengths comes from the project settings at the time of the
            // call.
            return type == CadObjectTypeEnum.BlockReference || type == CadObjectTypeEnum.Text ? 1 : entity.GetLength(AppSettings.IgnoreZAxis);
        }

        // The configuration of each generated object by its CadObjectId; stored ones where the object carries none.
        private static Dictionary<int, ConfigObject> Configurations(IEnumerable<DTOGenerateBudget> objects)
        {
            var result = new Dictionary<int, ConfigObject>();
            List<ConfigObject> stored = null;
            // The Where runs lazily while result fills, so only the first object for each
            // CadObjectId is used and later duplicates are skipped.
            foreach (var ob in objects.Where(o => !result.ContainsKey(o.CadObjectId)))
            {
                // Stored configurations are read at most once, and only when an object carries
                // none; an id with no stored match gives null.
                result[ob.CadObjectId] = ob.Configuration ?? (stored = stored ?? BllConfigObject.GetAllConfigs()).FirstOrDefault(c => c.ConfigObjectId == ob.CadObjectId);
            }
            return result;
        }

        // The ACI number: the text of the colour list and of ConfigObject.Color.
        private static string ColorName(DxfEntity entity) => entity.ColorIndex.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Rounded to the project's decimal places with Math.Round's default to-even midpoint rule
        /// and written with a dot, independent of the user's culture.
        /// </summary>
        private static string Number(double value) => Math.Round(value, AppSettings.DecimalPlaces).ToString(CultureInfo.InvariantCulture);

        private static List<string> Names(IEnumerable<string> names)
        {
            // Empty names are dropped and duplicates differing only in case are merged, keeping
            // the first spelling.
            return names.Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(n => n, StringComparer.OrdinalIgnoreCase).ToList();
        }

        // No filter when wanted is empty.
        private static bool Is(string wanted, string actual)
        {
            // Only the wanted value is trimmed, and a null actual value fails unless nothing is
            // wanted.
            return string.IsNullOrEmpty(wanted) || string.Equals(wanted.Trim(), actual, StringComparison.OrdinalIgnoreCase);
        }

        // A named attribute or property must exist; its value must equal the wanted one if given (numbers to the decimal places).
        private static bool Has(string name, string actual, string wanted)
        {
            double x, y;
            // && binds before ||: passes when no name is given, or when the attribute or property
            // exists and no value is wanted.
            if (string.IsNullOrEmpty(name) || actual != null && string.IsNullOrEmpty(wanted))
            {
                return true;
            }
            // Two numbers match within half a unit of the last decimal place: with 2 places
            // "3.004" matches "3" and "3.006" does not; other values are compared as trimmed text
            // ignoring case, and a missing value fails.
            return actual != null && (TryNumber(actual, out x) && TryNumber(wanted, out y) ? Math.Abs(x - y) <= 0.5 * Math.Pow(10, -AppSettings.DecimalPlaces) + 1e-9 : Is(wanted, actual.Trim()));
        }

        private static bool TryNumber(string text, out double value)
        {
            // A comma is read as the decimal point, so "2,5" parses as 2.5.
            return double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static Bitmap Swatch(Color color)
        {
            var bitmap = new Bitmap(16, 14);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, 0, 0, 16, 14);
                // DrawRectangle covers its right and bottom edges, so 15 by 13 keeps the border
                // inside the 16 by 14 bitmap, which the caller then owns.
                graphics.DrawRectangle(Pens.Gray, 0, 0, 15, 13);
            }
            return bitmap;
        }
    }
}
