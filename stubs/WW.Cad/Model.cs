// Stand-in for the WW.Cad CAD library (not served here): the drawing model and its geometry types.
using System;
using System.Collections.Generic;
using System.Drawing;

using WW.Cad.Model.Entities;

namespace WW.Cad.Model
{
    public class DxfModel
    {
        private readonly Dictionary<string, DxfLayer> _layersByName = new Dictionary<string, DxfLayer>(StringComparer.OrdinalIgnoreCase);

        // $INSUNITS of the header (0 = unitless or absent, 4 = mm, 5 = cm, 6 = m, ...)
        public int Units { get; internal set; }

        public List<DxfLayer> Layers { get; } = new List<DxfLayer>();

        public List<string> LineTypes { get; } = new List<string>();

        public Dictionary<string, DxfBlock> Blocks { get; } = new Dictionary<string, DxfBlock>(StringComparer.OrdinalIgnoreCase);

        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();

        public DxfLayer GetLayer(string name)
        {
            DxfLayer layer;
            return _layersByName.TryGetValue(name ?? "0", out layer) ? layer : null;
        }

        // Adds a TEXT to model space, on the layer (made when missing), with an absolute ACI colour.
        public void AddText(string layerName, string text, Point3D position, double height, short colorIndex)
        {
            var layer = GetOrAddLayer(layerName);
            Entities.Add(new DxfText { Text = text, Position = position, Height = height, Layer = layer, RawColor = colorIndex, ColorIndex = colorIndex, LineType = layer.LineType });
        }

        internal DxfLayer GetOrAddLayer(string name)
        {
            var layer = GetLayer(name);
            if (layer == null)
            {
                layer = new DxfLayer { Name = string.IsNullOrEmpty(name) ? "0" : name, ColorIndex = 7, LineType = "CONTINUOUS", Visible = true };
                Layers.Add(layer);
                _layersByName[layer.Name] = layer;
            }
            return layer;
        }
    }

    public class DxfLayer
    {
        public string Name { get; internal set; }

        // Absolute ACI colour; the file marks a layer that is off with a negative colour.
        public short ColorIndex { get; internal set; }

        public Color Color => AciColor.ToColor(ColorIndex);

        public string LineType { get; internal set; }

        // Initially: on and not frozen in the file. The view may change it.
        public bool Visible { get; set; }
    }

    public class DxfBlock
    {
        public string Name { get; internal set; }

        public Point3D BasePoint { get; internal set; }

        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();
    }

    public struct Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }

    public class Bounds2D
    {
        public double MinX { get; private set; } = double.MaxValue;

        public double MinY { get; private set; } = double.MaxValue;

        public double MaxX { get; private set; } = double.MinValue;

        public double MaxY { get; private set; } = double.MinValue;

        public bool IsEmpty => MinX > MaxX;

        public void Add(double x, double y)
        {
            MinX = Math.Min(MinX, x);
            MinY = Math.Min(MinY, y);
            MaxX = Math.Max(MaxX, x);
            MaxY = Math.Max(MaxY, y);
        }

        public void Add(Bounds2D other)
        {
            if (!other.IsEmpty)
            {
                Add(other.MinX, other.MinY);
                Add(other.MaxX, other.MaxY);
            }
        }
    }

    // 2D affine transform: x' = A x + B y + C, y' = D x + E y + F.
    internal struct Affine
    {
        public double A, B, C, D, E, F;

        // Insert transform: block base point to the origin, scale, rotate (degrees), move to the position.
        public static Affine Placement(Point3D basePoint, double sx, double sy, double rotation, Point3D position)
        {
            double r = rotation * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
            var m = new Affine { A = cos * sx, B = -sin * sy, D = sin * sx, E = cos * sy };
            m.C = position.X - m.A * basePoint.X - m.B * basePoint.Y;
            m.F = position.Y - m.D * basePoint.X - m.E * basePoint.Y;
            return m;
        }

        public double[] Apply(double[] points)
        {
            var result = new double[points.Length];
            for (int i = 0; i < points.Length; i += 2)
            {
                result[i] = A * points[i] + B * points[i + 1] + C;
                result[i + 1] = D * points[i] + E * points[i + 1] + F;
            }
            return result;
        }
    }

    // AutoCAD Color Index: 1-9 fixed colours, 10-249 rows of 24 hues 15 degrees apart, 250-255 greys.
    internal static class AciColor
    {
        private static readonly int[] _fixed = { 0, 0xFF0000, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x0000FF, 0xFF00FF, 0xFFFFFF, 0x808080, 0xC0C0C0 };
        private static readonly int[] _greys = { 51, 80, 105, 130, 190, 255 };
        private static readonly double[] _values = { 1.0, 0.74, 0.5, 0.41, 0.31 };

        public static Color ToColor(short index)
        {
            index = Math.Abs(index);
            if (index < 10 || index > 255)
            {
                return Color.FromArgb(255, Color.FromArgb(_fixed[index < 10 ? index : 7]));
            }
            if (index >= 250)
            {
                return Color.FromArgb(_greys[index - 250], _greys[index - 250], _greys[index - 250]);
            }
            // HSV: hue (in sixths) from the row, value from the pair in the row, odd indexes pale (saturation 1/3).
            double h = (index / 10 - 1) / 4.0, v = _values[index % 10 / 2], s = index % 2 == 1 ? 1 / 3.0 : 1;
            Func<int, int> channel = n => (int)Math.Round(255 * v * (1 - s * Math.Max(0, Math.Min(1, Math.Min((n + h) % 6, 4 - (n + h) % 6)))));
            return Color.FromArgb(channel(5), channel(3), channel(1));
        }
    }
}
