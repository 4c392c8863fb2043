using System.Drawing;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
	/// <summary>
	/// The view the tools draw on. Gsc are surface (screen) coordinates, Goc image coordinates.
	/// </summary>
	public interface IGraphicSurface
	{
		event MouseEventHandler MouseDown;
		event MouseEventHandler MouseUp;
		event MouseEventHandler MouseMove;
		Cursor Cursor { get; set; }
		void Invalidate();
		Rectangle ClientRectangle { get; }
		Point AutoScrollPosition { get; set; }
		float Zoom { get; set; }
		Rectangle ScreenClipRectangle { get; }
		Point GscToGoc(Point p);
		Point GocToGsc(Point p);
		ShapeCollection Shapes { get; }
	}
}
