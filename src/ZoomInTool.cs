/*
 * Zooms the surface in. A click raises Zoom by a fixed step and rescrolls by how far the clicked
 * point's GocToGsc result moved. A dragged rectangle sets Zoom so its longer side fills the client
 * area, then scrolls to its corner. Exceptions in either path are written to debug output and
 * ignored. The step is held in _zfactor so a subclass can change its sign.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
    public class ZoomInTool : RectangularTool
	{
        protected const float _zconst = 0.2f;        
        protected float _zfactor = _zconst;

        public ZoomInTool(IGraphicSurface gs) : base (gs )
		{
        }

        protected override void EndSelection(Point pCurrent)
        {
            // Equal press and last points mean a click, not a drag.
            if(_ptOriginal == _ptLast)
                ZoomPoint(pCurrent);
            else
                ZoomRectangle(_rect);
            _rect = Rectangle.Empty;
        }

        protected virtual void ZoomPoint(Point p)
        {
            try
            {
                Point pos0 = _gs.GocToGsc(p);
                _gs.Zoom += _zfactor;
                Point pos1 = _gs.GocToGsc(p);
                // Example: scroll 100 and GocToGsc 300 before and 360 after zooming give 100 + 360
                // - 300 = 160.
                int x = Math.Abs(_gs.AutoScrollPosition.X) + pos1.X - pos0.X;
                int y = Math.Abs(_gs.AutoScrollPosition.Y) + pos1.Y - pos0.Y;
                _gs.AutoScrollPosition = new Point(x, y);
            }
            catch(System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("ZoomTool :ZoomPoint " + e.Message);
            }
        }

        protected virtual void ZoomRectangle(Rectangle rect)
        {
            try
            {
                float z;
                Rectangle rectClient = _gs.ClientRectangle;
                Size szClient = new Size(rectClient.Width, rectClient.Height);

                // Example: client 800x600 and rectangle 200x100 give 800 / 200 = 4; a 100x300
                // rectangle gives 600 / 300 = 2.
                if(rect.Width > rect.Height)
                    z = (float)szClient.Width / (float)rect.Width;
                else
                    z = (float)szClient.Height / (float)rect.Height;
                _gs.Zoom = z;
                _gs.AutoScrollPosition = new Point(0, 0);
                Point pt = new Point(rect.X, rect.Y);
                pt = _gs.GocToGsc(pt);
                _gs.AutoScrollPosition = pt;
            }
            catch(System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine("ZoomTool :ZoomRectangle " + e.Message);
            }
        }

        protected override Cursor Cursor
        {
            // Each read builds a new Cursor from the resource bytes.
            get { return new Cursor(new System.IO.MemoryStream(MinoTia.Imaging.Properties.Resources.Zoomin)); }
        }
	}
}
