/*
 * Pans a graphic surface by dragging, showing the hand cursor. On each selection update the
 * surface scroll position is shifted by the gap between _ptOriginal and _ptLast. The start, end
 * and start-selection overrides only defer to the base tool.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
    public sealed class PanTool : GraphicTool
	{
		public PanTool(IGraphicSurface gs) : base (gs)
		{
		}

        public override void StartTool()
        {
            base.StartTool();
        }

        public override void EndTool()
        {
            base.EndTool();
        }

        protected override void StartSelection(Point p)
        {
            base.StartSelection(p);
        }

        protected override void UpdateSelection(Point pCurrent)
        {
            base.UpdateSelection(pCurrent);
            // Example: scroll X 100, _ptOriginal.X 50 and _ptLast.X 30 give 100 + 50 - 30 = 120.
            int x = Math.Abs(_gs.AutoScrollPosition.X) + _ptOriginal.X-_ptLast.X;
            int y = Math.Abs(_gs.AutoScrollPosition.Y) + _ptOriginal.Y-_ptLast.Y;
            _gs.AutoScrollPosition = new Point(x, y);
        }

        protected override Cursor Cursor
        {
            get { return Cursors.Hand; }
        }
	}
}
