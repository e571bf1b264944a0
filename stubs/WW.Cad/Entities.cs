// Stand-in for the WW.Cad CAD library (not served here): the entities of a DXF drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace WW.Cad.Model.Entities
{
    public abstract class DxfEntity
    {
        // As written in the file: colour 256 = BYLAYER, 0 = BYBLOCK; line type null = BYLAYER.
        internal short RawColor = 256;
        internal string RawLineType;

        public ulong Handle { get; internal set; }

        public DxfLayer Layer { get; internal set; }

        public string LayerName => Layer.Name;

        // Resolved ACI colour (BYLAYER and BYBLOCK give the layer's).
        public short ColorIndex { get; internal set; }

        public Color Color => AciColor.ToColor(ColorIndex);

        // Resolved line type name (BYLAYER and BYBLOCK give the layer's).
        public string LineType { get; internal set; }

        public bool HasNonZeroZ { get; internal set; }

        // The view hides single entities with this; hidden layers are DxfLayer.Visible.
        public bool Visible { get; set; } = true;

        // Length in drawing units of lines, polylines, arcs and circles; 0 for the others.
        public virtual double GetLength(bool ignoreZ)
        {
            return 0;
        }

        public Bounds2D Bounds
        {
            get
            {
                var bounds = new Bounds2D();
                foreach (var shape in Outline())
                {
                    for (int i = 0; i < shape.Length; i += 2)
                    {
                        bounds.Add(shape[i], shape[i + 1]);
                    }
                }
                return bounds;
            }
        }

        // The outline in drawing coordinates, as point lists (x0, y0, x1, y1, ...).
        internal abstract List<double[]> Outline();

        // Points of an arc, angles in radians, counter-clockwise if the sweep is positive.
        internal static double[] ArcPoints(double cx, double cy, double r, double start, double sweep)
        {
            int n = Math.Max(4, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 36)));
            var points = new double[2 * n + 2];
            for (int i = 0; i <= n; i++)
            {
                points[2 * i] = cx + r * Math.Cos(start + sweep * i / n);
                points[2 * i + 1] = cy + r * Math.Sin(start + sweep * i / n);
            }
            return points;
        }
    }

    public class DxfLine : DxfEntity
    {
        public Point3D Start { get; internal set; }

        public Point3D End { get; internal set; }

        public override double GetLength(bool ignoreZ)
        {
            double dx = End.X - Start.X, dy = End.Y - Start.Y, dz = ignoreZ ? 0 : End.Z - Start.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        internal override List<double[]> Outline() => new List<double[]> { new[] { Start.X, Start.Y, End.X, End.Y } };
    }

    public class DxfVertex
    {
        public double X { get; internal set; }

        public double Y { get; internal set; }

        public double Z { get; internal set; }

        // Tangent of a quarter of the arc angle to the next vertex; 0 = straight, positive = counter-clockwise.
        public double Bulge { get; internal set; }
    }

    // LWPOLYLINE, and POLYLINE with its VERTEX records (2D and 3D).
    public class DxfPolyline : DxfEntity
    {
        public List<DxfVertex> Vertices { get; } = new List<DxfVertex>();

        public bool Closed { get; internal set; }

        private int SegmentCount => Closed ? Vertices.Count : Vertices.Count - 1;

        public override double GetLength(bool ignoreZ)
        {
            double length = 0;
            for (int i = 0; i < SegmentCount; i++)
            {
                DxfVertex a = Vertices[i], b = Vertices[(i + 1) % Vertices.Count];
                double[] arc = Arc(a, b);
                double dx = b.X - a.X, dy = b.Y - a.Y, dz = ignoreZ ? 0 : b.Z - a.Z;
                length += arc != null ? arc[2] * Math.Abs(arc[4]) : Math.Sqrt(dx * dx + dy * dy + dz * dz);
            }
            return length;
        }

        internal override List<double[]> Outline()
        {
            var points = new List<double>();
            if (Vertices.Count > 0)
            {
                points.AddRange(new[] { Vertices[0].X, Vertices[0].Y });
            }
            for (int i = 0; i < SegmentCount; i++)
            {
                DxfVertex a = Vertices[i], b = Vertices[(i + 1) % Vertices.Count];
                double[] arc = Arc(a, b);
                points.AddRange(arc != null ? ArcPoints(arc[0], arc[1], arc[2], arc[3], arc[4]).Skip(2) : new[] { b.X, b.Y });
            }
            return new List<double[]> { points.ToArray() };
        }

        // Bulged segment a-b as { centre x, centre y, radius, start, sweep (radians) }, null if straight.
        // Sagitta s = bulge * chord / 2, signed radius r = chord (1 + bulge²) / (4 bulge).
        private static double[] Arc(DxfVertex a, DxfVertex b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, chord = Math.Sqrt(dx * dx + dy * dy);
            if (a.Bulge == 0 || chord == 0)
            {
                return null;
            }
            double s = a.Bulge * chord / 2, r = chord * (1 + a.Bulge * a.Bulge) / (4 * a.Bulge), k = (s - r) / chord;
            double cx = (a.X + b.X) / 2 + dy * k, cy = (a.Y + b.Y) / 2 - dx * k;
            return new[] { cx, cy, Math.Abs(r), Math.Atan2(a.Y - cy, a.X - cx), 4 * Math.Atan(a.Bulge) };
        }
    }

    public class DxfCircle : DxfEntity
    {
        public Point3D Center { get; internal set; }

        public double Radius { get; internal set; }

        public override double GetLength(bool ignoreZ)
        {
            return 2 * Math.PI * Radius;
        }

        internal override List<double[]> Outline() => new List<double[]> { ArcPoints(Center.X, Center.Y, Radius, 0, 2 * Math.PI) };
    }

    public class DxfArc : DxfEntity
    {
        public Point3D Center { get; internal set; }

        public double Radius { get; internal set; }

        // Degrees, counter-clockwise from the start angle to the end angle.
        public double StartAngle { get; internal set; }

        public double EndAngle { get; internal set; }

        private double Sweep
        {
            get
            {
                double sweep = (EndAngle - StartAngle) % 360;
                return (sweep <= 0 ? sweep + 360 : sweep) * Math.PI / 180;
            }
        }

        public override double GetLength(bool ignoreZ)
        {
            return Radius * Sweep;
        }

        internal override List<double[]> Outline() => new List<double[]> { ArcPoints(Center.X, Center.Y, Radius, StartAngle * Math.PI / 180, Sweep) };
    }

    // TEXT; its outline is a box estimated from the height and the characters.
    public class DxfText : DxfEntity
    {
        public string Text { get; internal set; }

        public Point3D Position { get; internal set; }

        public double Height { get; internal set; }

        // Degrees.
        public double Rotation { get; internal set; }

        // Width of a character, in heights, for the box.
        internal const double CharWidth = 0.8;

        internal string[] Lines => (Text ?? string.Empty).Split('\n');

        // Distance between baselines, in heights.
        internal virtual double LineSpacing => 1;

        // Offset of the first baseline above the position, in heights (0: the position is on it).
        internal virtual double FirstBaseline => 0;

        internal override List<double[]> Outline()
        {
            double width = CharWidth * Height * Math.Max(1, Lines.Max(l => l.Length));
            double top = (FirstBaseline + 1) * Height, bottom = top - Height - (Lines.Length - 1) * LineSpacing * Height - Height * 0.2;
            var box = Affine.Placement(new Point3D(), 1, 1, Rotation, Position);
            return new List<double[]> { box.Apply(new[] { 0, bottom, width, bottom, width, top, 0, top, 0, bottom }) };
        }
    }

    // MTEXT: the position is the top left corner; formatting codes are removed, paragraphs are lines.
    public class DxfMText : DxfText
    {
        internal override double LineSpacing => 5 / 3.0;

        internal override double FirstBaseline => -1;
    }

    // ATTRIB of an INSERT: a text with a tag.
    public class DxfAttribute : DxfText
    {
        public string Tag { get; internal set; }

        public bool Invisible { get; internal set; }
    }

    public class DxfInsert : DxfEntity
    {
        [ThreadStatic]
        private static int _depth;

        public string BlockName { get; internal set; }

        // Null when the file has no block of that name.
        public DxfBlock Block { get; internal set; }

        public Point3D Position { get; internal set; }

        public double ScaleX { get; internal set; } = 1;

        public double ScaleY { get; internal set; } = 1;

        // Degrees.
        public double Rotation { get; internal set; }

        public List<DxfAttribute> Attributes { get; } = new List<DxfAttribute>();

        // Block coordinates to the coordinates of the space holding the insert.
        internal Affine Placement => Affine.Placement(Block.BasePoint, ScaleX, ScaleY, Rotation, Position);

        internal override List<double[]> Outline()
        {
            var shapes = new List<double[]>();
            if (Block != null && _depth < 16)
            {
                _depth++;
                try
                {
                    var placement = Placement;
                    shapes.AddRange(Block.Entities.SelectMany(e => e.Outline()).Select(placement.Apply));
                }
                finally
                {
                    _depth--;
                }
            }
            shapes.AddRange(Attributes.Where(a => !a.Invisible).SelectMany(a => a.Outline()));
            return shapes;
        }
    }
}
