/*
 * A GraphicTool that turns the drag points kept by its base into a normalised rectangle in image
 * coordinates, draws it dotted in screen coordinates and exposes it as SelectionBounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Tool that drags out a rectangle, kept normalised in image coordinates.
	/// </summary>
	public class RectangularTool : GraphicTool
	{
		protected Rectangle _rect = Rectangle.Empty;

		public RectangularTool(IGraphicSurface gs) : base(gs)
		{
		}

		protected override void StartSelection(Point p)
		{
			base.StartSelection(p);
			_rect = Rectangle.Empty;
		}

		protected override void UpdateSelection(Point pCurrent)
		{
			base.UpdateSelection(pCurrent);
			// Min and Max make dragging in any direction work: from (50, 40) to (10, 20) gives
			// left 10, top 20, right 50, bottom 40.
			_rect = Rectangle.FromLTRB(Math.Min(_ptOriginal.X, _ptLast.X), Math.Min(_ptOriginal.Y, _ptLast.Y),
				Math.Max(_ptOriginal.X, _ptLast.X), Math.Max(_ptOriginal.Y, _ptLast.Y));
		}

		public override void Draw(Graphics g)
		{
			// Rectangle.IsEmpty is true only when position and size are all zero, as after
			// StartSelection.
			if (_rect.IsEmpty)
				return;
			// Both corners are converted so zoom and scroll apply.
			Point tl = _gs.GocToGsc(_rect.Location);
			Point br = _gs.GocToGsc(new Point(_rect.Right, _rect.Bottom));
			using (Pen pen = new Pen(Color.Black))
			{
				pen.DashStyle = DashStyle.Dot;
				g.DrawRectangle(pen, Rectangle.FromLTRB(tl.X, tl.Y, br.X, br.Y));
			}
		}

		public override Rectangle SelectionBounds
		{
			get { return _rect; }
		}
	}
}
