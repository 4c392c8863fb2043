/*
 * Base behaviour for mouse-driven tools on an IGraphicSurface. StartTool hooks the surface's mouse
 * events and sets the cursor, and EndTool unhooks them. A press inside the screen clip rectangle
 * starts a drag. Moves and the release clamp the point to that rectangle, convert it with
 * GscToGoc, pass it to the selection methods and invalidate the surface. Apply, Draw and
 * SelectionBounds do nothing here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
	public class GraphicTool : IGraphicTool
	{
		protected IGraphicSurface _gs = null;
		protected Point _ptOriginal = Point.Empty;
		protected Point _ptLast = Point.Empty;
		protected int _penWidth = 1;
		protected Color _color = Color.Black;
		/// <summary>
		/// Set only by a press inside the clip rectangle, and cleared on release; while false,
		/// moves and releases are ignored.
		/// </summary>
		protected bool _dragging = false;

		public GraphicTool(IGraphicSurface gs)
		{
			_gs = gs;
		}

		public int PenWidth
		{
			set { _penWidth = value; }
			get { return _penWidth; }
		}

		public Color Color
		{
			set { _color = value; }
			get { return _color; }
		}
		#region Selection methods
		protected virtual void StartSelection(Point p)
		{
			_ptOriginal.X = p.X;
			_ptOriginal.Y = p.Y;
			// A press with no move leaves both points equal.
			_ptLast = _ptOriginal;
		}
		protected virtual void UpdateSelection(Point pCurrent)
		{
			_ptLast = pCurrent;
		}
		protected virtual void EndSelection(Point pCurrent)
		{
			_ptLast = pCurrent;
		}
		#endregion
		#region IGraphicTool Members
		public virtual void Apply(CommandProcessor cp)
		{
		}
		public virtual void Draw(Graphics g)
		{
		}
		public virtual void StartTool()
		{
			_gs.MouseDown += new MouseEventHandler(OnMouseDown);
			_gs.MouseUp += new MouseEventHandler(OnMouseUp);
			_gs.MouseMove += new MouseEventHandler(OnMouseMove);
			// Uses the overridable Cursor property, so each subclass picks its own pointer.
			_gs.Cursor = Cursor;
		}
		public virtual void EndTool()
		{
			// Any exception while unhooking is swallowed, so ending a tool never throws.
			try
			{
				_gs.Cursor = Cursors.Default;
				// A new delegate still removes the handler because delegates compare by target and
				// method.
				_gs.MouseDown -= new MouseEventHandler(OnMouseDown);
				_gs.MouseUp -= new MouseEventHandler(OnMouseUp);
				_gs.MouseMove -= new MouseEventHandler(OnMouseMove);
			}
			catch
			{
			}
		}
		public virtual Rectangle SelectionBounds
		{
			get { return Rectangle.Empty; }
		}
		#endregion
		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			// Presses outside the clip rectangle start no drag.
			if (!_gs.ScreenClipRectangle.Contains(p))					
				return;
			_dragging = true;
			StartSelection(_gs.GscToGoc(p));
		}
		protected virtual void OnMouseUp(object sender, MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			if (_dragging)
			{
				_dragging = false;					
				// Clamped so a drag that leaves the surface ends on its edge: with clip
				// (10,10,100,50), point (200,5) becomes (110,10).
				NormalizeScPoint(ref p);
				EndSelection(_gs.GscToGoc(p));
				_gs.Invalidate();
			}
		}
		protected virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_dragging)
			{
				Point p = new Point(e.X, e.Y);
				NormalizeScPoint(ref p);
				UpdateSelection(_gs.GscToGoc(p));
				_gs.Invalidate();
			}
		}
		/// <summary>
		/// Clamps the point in screen coordinates: below the clip rectangle's X or Y it is raised
		/// to them, and above its Right or Bottom it is lowered to them.
		/// </summary>
		protected virtual void NormalizeScPoint(ref Point p)
		{
			Rectangle rectClip = _gs.ScreenClipRectangle;
			Point ptFar = new Point(rectClip.Right, rectClip.Bottom);
			if (p.X < rectClip.X)
				p.X = rectClip.X;
			if (p.Y < rectClip.Y)
				p.Y = rectClip.Y;
			if (p.X > ptFar.X)
				p.X = ptFar.X;
			if (p.Y > ptFar.Y)
				p.Y = ptFar.Y;
		}		
		protected virtual Cursor Cursor
		{
			get { return Cursors.Default; }
		}
	}
}
