/*
 * Draws freehand polygons. Pressing creates a PolygonShape with the tool's pen width and color and
 * the press point. Each update appends the pointer as a vertex, and releasing hands the shape to
 * the surface's Shapes and drops the reference. Draw paints only the shape still in progress.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
    public class PolygonTool : GraphicTool
    {
        PolygonShape _poly = null;

        public PolygonTool(IGraphicSurface gs) : base(gs)
        {
        }

        protected override void StartSelection(Point p)
        {
            base.StartSelection(p);
            _poly = new PolygonShape(_gs);
            _poly.PenWidth = _penWidth;
            _poly.Color = _color;
            _poly.AddPoint(p);
        }

        protected override void UpdateSelection(Point pCurrent)
        {
            base.UpdateSelection(pCurrent);
            // Requires StartSelection to have run first, since _poly is null until then.
            _poly.AddPoint(pCurrent);
        }

        protected override void EndSelection(Point pCurrent)
        {
            base.EndSelection(pCurrent);
            if (_poly != null)
            {
                _gs.Shapes.Add(_poly);
                // Once cleared, Draw no longer paints this shape as the in-progress one.
                _poly = null;
            }
        }

        public override void Draw(Graphics g)
        {
            if (_poly != null)
            {
                _poly.Draw(g);
            }
        }

        protected override Cursor Cursor
        {
            get { return Cursors.Cross; }
        }
    }
}
