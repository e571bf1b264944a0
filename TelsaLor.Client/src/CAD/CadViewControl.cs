/*
 * The drawing view: paints the drawing of the CAD service fitted to the control, zooms with the
 * mouse wheel, pans by dragging, and picks the entity under a click: it highlights it and reports
 * the configuration made from it. The last picked entity answers GetPropertyValue and
 * GetAttributeValue until the next pick, even once its highlight is cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TelsaLor.Client.BusinessLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;

using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;

namespace TelsaLor.Client.CAD
{
    /// <summary>
    /// Keeps three pieces of view state: a zoom from 1 to 200, a pixel offset, and the picked
    /// entity. The zoom and offset together give the rectangle the painter fits the drawing into.
    /// The Painter property compares the service's current model with the last one painted, and
    /// whenever it differs it builds a new painter and drops the pick. Mouse down, move and up
    /// share the last point and a drag flag, which tell a pan from a click.
    /// </summary>
    public class CadViewControl : Control, ICADViewer
    {
        private const float PICK_TOLERANCE = 5;
        private const float MAX_ZOOM = 200;

        private readonly CadService _service;
        private DxfModel _paintedModel;
        private DxfPainter _painter;
        private DxfEntity _picked;
        private float _zoom = 1;
        private PointF _offset;
        private Point _last;
        private bool _dragged;

        public event CADObjectSelectedEventHandler ObjectSelectionChanged;

        public CadViewControl(CadService service)
        {
            _service = service;
            // Double buffering keeps pans and zooms from flickering, and ResizeRedraw repaints on
            // resize so the drawing is refitted to the new client size.
            DoubleBuffered = true;
            ResizeRedraw = true;
            Dock = DockStyle.Fill;
            BackColor = Color.White;
        }

        // The painter of the service's current drawing.
        private DxfPainter Painter
        {
            get
            {
                // This is a reference comparison. A new model from the service, or the null set by
                // ReloadCADFile, forces a new painter, and the old highlights and pick are dropped
                // with the old one.
                if (_paintedModel != _service.Model)
                {
                    _paintedModel = _service.Model;
                    _painter = new DxfPainter(_paintedModel) { BackColor = BackColor };
                    _picked = null;
                }
                return _painter;
            }
        }

        public void ShowLayer(string layer)
        {
            SetLayerVisible(layer, true);
        }

        public void HideLayer(string layer)
        {
            SetLayerVisible(layer, false);
        }

        public void DeselectEntity()
        {
            Painter.Highlighted.Clear();
            Redraw();
        }

        public void ResetBounds()
        {
            _zoom = 1;
            _offset = PointF.Empty;
            Redraw();
        }

        // Shows or hides every entity that a stored configuration covers.
        public void ShowObjects(bool show)
        {
            foreach (var entities in _service.CADGetConfiguredEntities().Values)
            {
                SetVisible(entities, show);
            }
        }

        public void HighlightEntitiesFromConfig(ConfigObject config)
        {
            Painter.Highlighted.Clear();
            Painter.Highlighted.UnionWith(_service.CADGetEntitiesWithConfig(config));
            Redraw();
        }

        public string GetPropertyValue(string propertyName)
        {
            return _picked == null ? string.Empty : CadService.PropertyValue(_picked, propertyName) ?? string.Empty;
        }

        public string GetAttributeValue(string attributeName)
        {
            return CadService.AttributeValue(_picked, attributeName) ?? string.Empty;
        }

        public void HideObjectsAfterSave(ConfigObject savedObject)
        {
            SetVisible(_service.CADGetEntitiesWithConfig(savedObject), false);
        }

        public void ShowObjectsAfterDelete(ConfigObject ob)
        {
            SetVisible(_service.CADGetEntitiesWithConfig(ob), true);
        }

        public void ReloadCADFile()
        {
            // Clearing the painted model makes the next Painter access build a fresh painter, even
            // when the service still returns the same model object.
            _paintedModel = null;
            ResetBounds();
        }

        // Invalidates from any thread.
        internal void Redraw()
        {
            // Off the UI thread the invalidate is posted to the control's thread. Before the
            // window handle exists there is nothing to draw yet, so the call is dropped.
            if (!InvokeRequired)
            {
                Invalidate();
            }
            else if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The drawing fills a rectangle the size of the client area times the zoom, shifted by
            // the pan offset. At zoom 1 with no offset it exactly fits the control.
            Painter.Paint(e.Graphics, new Rectangle((int)_offset.X, (int)_offset.Y, (int)(ClientSize.Width * _zoom), (int)(ClientSize.Height * _zoom)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            _last = e.Location;
            _dragged = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A move with a button held becomes a drag once dx + dy from the press point exceeds 3
            // pixels. From then on, each move pans by its own step.
            if (e.Button != MouseButtons.None && (_dragged || Math.Abs(e.X - _last.X) + Math.Abs(e.Y - _last.Y) > 3))
            {
                _dragged = true;
                _offset = new PointF(_offset.X + e.X - _last.X, _offset.Y + e.Y - _last.Y);
                _last = e.Location;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release after a drag only ends the pan, and only a left click without a drag
            // picks.
            if (!_dragged && e.Button == MouseButtons.Left)
            {
                Pick(e.Location);
            }
        }

        // Zooms about the mouse.
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Each notch scales by 1.25 or 0.8, clamped to 1..200, and factor is the change
            // actually applied. For example, at zoom 1 with offset 0, a wheel up with the mouse at
            // X 100 gives zoom 1.25 and offset 100 - 100 * 1.25 = -25, so the point under the
            // mouse stays put. At zoom 1 a wheel down clamps back to 1, giving factor 1 and no
            // movement.
            float zoom = Math.Max(1, Math.Min(MAX_ZOOM, _zoom * (e.Delta > 0 ? 1.25f : 0.8f))), factor = zoom / _zoom;
            _offset = new PointF(e.X - (e.X - _offset.X) * factor, e.Y - (e.Y - _offset.Y) * factor);
            _zoom = zoom;
            Invalidate();
        }

        private void Pick(Point point)
        {
            var entity = Painter.HitTest(point, PICK_TOLERANCE);
            // Highlights are cleared on every click, but a miss keeps the previous pick for
            // GetPropertyValue and GetAttributeValue.
            Painter.Highlighted.Clear();
            Invalidate();
            if (entity == null)
            {
                return;
            }
            _picked = entity;
            Painter.Highlighted.Add(entity);
            // Blocks until the configuration built from the entity is ready, then reports it.
            ObjectSelectionChanged?.Invoke(this, new ObjectSelectionEventArgs(_service.CADSetConfigFromEntity(entity).Result));
        }

        private void SetLayerVisible(string name, bool visible)
        {
            // An unknown layer name changes nothing and skips the repaint.
            var layer = _service.Model.GetLayer(name);
            if (layer != null)
            {
                layer.Visible = visible;
                Redraw();
            }
        }

        private void SetVisible(IEnumerable<DxfEntity> entities, bool visible)
        {
            foreach (var entity in entities)
            {
                entity.Visible = visible;
            }
            Redraw();
        }
    }
}
