// Stand-in for the WW.Cad CAD library (not served here): draws a DxfModel zoomed to extents, and hit-tests it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

using WW.Cad.Model;
using WW.Cad.Model.Entities;

namespace WW.Cad.Drawing
{
    /// <summary>
    /// Paint clears the outlines kept from the previous call, fills the target with BackColor, then
    /// fits the extents of the visible entities on visible layers into the target less a 10-pixel
    /// margin on each side, with Y flipped, and draws each entity through Draw. Draw descends into
    /// block references up to 16 levels deep, hands the insert's colour down to BYBLOCK children,
    /// and records every screen outline under its top-level entity. HitTest reads only those
    /// recorded outlines, so it answers for the last Paint: when the extents are empty or the
    /// target is too small, it finds nothing. It returns the entity whose outline lies nearest,
    /// within the tolerance, and counts a point inside a text or insert as distance 0. A colour
    /// equal to BackColor is drawn inverted, a highlighted entity in HighlightColor with a 2-pixel
    /// pen, and a text is squeezed sideways to the box the entity model assumes.
    /// </summary>
    public class DxfPainter
    {
        private readonly DxfModel _model;

        // Screen outlines of each top-level entity of the last Paint, for HitTest.
        private readonly List<Tuple<DxfEntity, List<PointF[]>>> _drawn = new List<Tuple<DxfEntity, List<PointF[]>>>();

        public DxfPainter(DxfModel model)
        {
            _model = model;
        }

        public HashSet<DxfEntity> Highlighted { get; } = new HashSet<DxfEntity>();

        public Color HighlightColor { get; set; } = Color.DarkOrange;

        public Color BackColor { get; set; } = Color.White;

        // Draws the visible entities on visible layers, fitted into target.
        public void Paint(Graphics graphics, Rectangle target)
        {
            _drawn.Clear();
            using (var back = new SolidBrush(BackColor))
            {
                graphics.FillRectangle(back, target);
            }
            var shown = _model.Entities.Where(e => e.Visible && e.Layer.Visible).ToList();
            var extents = new Bounds2D();
            shown.ForEach(e => extents.Add(e.Bounds));
            const double margin = 10;
            if (extents.IsEmpty || target.Width <= 2 * margin || target.Height <= 2 * margin)
            {
                return;
            }
            double scale = Math.Min((target.Width - 2 * margin) / Math.Max(extents.MaxX - extents.MinX, 1e-9), (target.Height - 2 * margin) / Math.Max(extents.MaxY - extents.MinY, 1e-9));
            var toScreen = new Affine
            {
                A = scale,
                E = -scale,
                C = target.X + target.Width / 2.0 - scale * (extents.MinX + extents.MaxX) / 2,
                F = target.Y + target.Height / 2.0 + scale * (extents.MinY + extents.MaxY) / 2
            };
            var state = graphics.Save();
            graphics.SetClip(target);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var entity in shown)
            {
                var shapes = new List<PointF[]>();
                Draw(graphics, entity, toScreen.Apply, Highlighted.Contains(entity) ? HighlightColor : Color.Empty, Color.Empty, shapes, 0);
                _drawn.Add(Tuple.Create(entity, shapes));
            }
            graphics.Restore(state);
        }

        // The top-level entity nearest to point (pixels of the last Paint); inside a text or insert is a hit.
        public DxfEntity HitTest(Point point, float tolerance)
        {
            DxfEntity nearest = null;
            double best = tolerance;
            foreach (var drawn in _drawn)
            {
                bool area = drawn.Item1 is DxfText || drawn.Item1 is DxfInsert;
                foreach (var shape in drawn.Item2)
                {
                    double distance = Distance(point, shape, area);
                    if (distance <= best)
                    {
                        best = distance;
                        nearest = drawn.Item1;
                    }
                }
            }
            return nearest;
        }

        // byBlock: the colour a BYBLOCK child (or a BYLAYER child on layer 0) of a block reference takes.
        private void Draw(Graphics graphics, DxfEntity entity, Func<double[], double[]> toScreen, Color highlight, Color byBlock, List<PointF[]> shapes, int depth)
        {
            Color color = byBlock != Color.Empty && (entity.RawColor == 0 || entity.RawColor >= 256 && entity.LayerName == "0") ? byBlock : entity.Color;
            var insert = entity as DxfInsert;
            if (insert != null)
            {
                if (insert.Block != null && depth < 16)
                {
                    var placement = insert.Placement;
                    foreach (var child in insert.Block.Entities.Where(c => c.Visible && (c.Layer.Visible || c.LayerName == "0")))
                    {
                        Draw(graphics, child, p => toScreen(placement.Apply(p)), highlight, color, shapes, depth + 1);
                    }
                }
                foreach (var attribute in insert.Attributes.Where(a => a.Visible && !a.Invisible))
                {
                    Draw(graphics, attribute, toScreen, highlight, color, shapes, depth + 1);
                }
                return;
            }
            if (highlight != Color.Empty)
            {
                color = highlight;
            }
            else if (color.ToArgb() == BackColor.ToArgb())
            {
                color = Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
            }
            foreach (var outline in entity.Outline().Select(toScreen))
            {
                var points = new PointF[outline.Length / 2];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = new PointF((float)outline[2 * i], (float)outline[2 * i + 1]);
                }
                shapes.Add(points);
                if (!(entity is DxfText) && points.Length >= 2)
                {
                    using (var pen = new Pen(color, highlight != Color.Empty ? 2 : 1))
                    {
                        if (!string.IsNullOrEmpty(entity.LineType) && !entity.LineType.Equals("CONTINUOUS", StringComparison.OrdinalIgnoreCase))
                        {
                            pen.DashStyle = DashStyle.Dash;
                        }
                        graphics.DrawLines(pen, points);
                    }
                }
            }
            var text = entity as DxfText;
            if (text != null)
            {
                DrawText(graphics, text, toScreen, color);
            }
        }

        private static void DrawText(Graphics graphics, DxfText text, Func<double[], double[]> toScreen, Color color)
        {
            double r = text.Rotation * Math.PI / 180, x = text.Position.X, y = text.Position.Y;
            double[] p = toScreen(new[] { x, y, x + Math.Cos(r), y + Math.Sin(r), x - Math.Sin(r) * text.Height, y + Math.Cos(r) * text.Height });
            float height = (float)Math.Sqrt(Math.Pow(p[4] - p[0], 2) + Math.Pow(p[5] - p[1], 2));
            if (height < 2 || height > 2000)
            {
                return;
            }
            var state = graphics.Save();
            graphics.TranslateTransform((float)p[0], (float)p[1]);
            graphics.RotateTransform((float)(Math.Atan2(p[3] - p[1], p[2] - p[0]) * 180 / Math.PI));
            var family = FontFamily.GenericSansSerif;
            using (var font = new Font(family, height / 0.72f, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
            {
                float ascent = font.Size * family.GetCellAscent(FontStyle.Regular) / family.GetEmHeight(FontStyle.Regular);
                string[] lines = text.Lines;
                for (int i = 0; i < lines.Length; i++)
                {
                    // Squeezed into the box that bounds and hit tests assume.
                    float baseline = (float)((i * text.LineSpacing - text.FirstBaseline) * height);
                    float measured = graphics.MeasureString(lines[i], font, PointF.Empty, StringFormat.GenericTypographic).Width;
                    float squeeze = measured <= 0 ? 1 : Math.Min(1, (float)(DxfText.CharWidth * height * lines[i].Length) / measured);
                    var line = graphics.Save();
                    graphics.ScaleTransform(squeeze, 1);
                    graphics.DrawString(lines[i], font, brush, 0, baseline - ascent, StringFormat.GenericTypographic);
                    graphics.Restore(line);
                }
            }
            graphics.Restore(state);
        }

        // Distance to the shape's lines; 0 inside it (as a closed polygon) when area.
        private static double Distance(Point point, PointF[] shape, bool area)
        {
            double best = double.MaxValue;
            bool inside = false;
            for (int i = 0; i < shape.Length; i++)
            {
                PointF a = shape[i], b = shape[Math.Min(i + 1, shape.Length - 1)], c = shape[(i + 1) % shape.Length];
                double dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = dx * dx + dy * dy;
                double t = lengthSquared == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / lengthSquared));
                best = Math.Min(best, Math.Sqrt(Math.Pow(a.X + t * dx - point.X, 2) + Math.Pow(a.Y + t * dy - point.Y, 2)));
                inside ^= (a.Y > point.Y) != (c.Y > point.Y) && point.X < a.X + (point.Y - a.Y) / (c.Y - a.Y) * (c.X - a.X);
            }
            return area && inside ? 0 : best;
        }
    }
}
