using System.Drawing;

namespace MinoTia.Imaging
{
	/// <summary>
	/// Something drawn over the image by a tool and kept in the surface's ShapeCollection.
	/// </summary>
	public abstract class Shape
	{
		public abstract void Draw(Graphics g);
	}
}
