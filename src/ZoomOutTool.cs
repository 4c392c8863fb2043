/*
 * Zooms out by reusing ZoomInTool's click zoom with a negated step, so every release zooms around
 * the release point, drag or not. Draw is left empty so no selection rectangle is painted.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
    public class ZoomOutTool : ZoomInTool
	{
		public ZoomOutTool(IGraphicSurface gs) : base (gs)
		{
            _zfactor = -_zconst;
        }

        protected override void EndSelection(Point pCurrent)
        {
            _rect = Rectangle.Empty;
            ZoomPoint(pCurrent);
        }

        public override void Draw(Graphics g)
        {
        }

        protected override Cursor Cursor
        {
            get { return new Cursor(new System.IO.MemoryStream(MinoTia.Imaging.Properties.Resources.Zoomout));}
        }
    }
}
