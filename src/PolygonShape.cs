using System.Collections.Generic;
using System.Drawing;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Joined line through points held in image coordinates, drawn on screen through the surface.
	/// </summary>
	public class PolygonShape : Shape
	{
		private readonly IGraphicSurface _gs;
		private readonly List<Point> _points = new List<Point>();

		public PolygonShape(IGraphicSurface gs)
		{
			_gs = gs;
			PenWidth = 1;
			Color = Color.Black;
		}

		public int PenWidth { get; set; }

		public Color Color { get; set; }

		public void AddPoint(Point p)
		{
			_points.Add(p);
		}

		public override void Draw(Graphics g)
		{
			if (_points.Count < 2)
				return;
			Point[] screen = _points.ConvertAll(new System.Converter<Point, Point>(_gs.GocToGsc)).ToArray();
			using (Pen pen = new Pen(Color, PenWidth))
			{
				g.DrawLines(pen, screen);
			}
		}
	}
}
