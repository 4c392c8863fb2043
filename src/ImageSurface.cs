/*
 * Keeps the zoomed image size in AutoScrollMinSize, so ScrollableControl supplies the scroll bars
 * and AutoScrollPosition, which is zero or negative once scrolled. GscToGoc and GocToGsc convert
 * through that offset and the zoom; shapes and tools store image coordinates and convert back when
 * they draw. Any change to image, zoom or shapes invalidates, and painting layers image, shapes,
 * then the tool.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MinoTia.Imaging
{
	/// <summary>
	/// The ImageEditor's drawing surface: the image scaled by Zoom at the scroll offset, then the
	/// shapes, then the active tool. The image starts at the surface's (0, 0).
	/// </summary>
	internal class ImageSurface : ScrollableControl, IGraphicSurface
	{
		/// <summary>
		/// Smaller zoom values are raised to this.
		/// </summary>
		private const float MinZoom = 0.1f;
		private Image _image = null;
		private float _zoom = 1;
		private readonly ShapeCollection _shapes = new ShapeCollection();

		public ImageSurface()
		{
			// Double-buffered user painting avoids flicker; ResizeRedraw repaints the whole
			// surface on resize.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			this.AutoScroll = true;
			this.BackColor = SystemColors.AppWorkspace;
			_shapes.ShapeCollectionChanged += new EventHandler(_shapes_ShapeCollectionChanged);
		}

		public IGraphicTool Tool { get; set; }

		public Image Image
		{
			get { return _image; }
			set
			{
				_image = value;
				UpdateScrollSize();
			}
		}

		public float Zoom
		{
			get { return _zoom; }
			set
			{
				// Setting 0 gives 0.1, which also keeps GscToGoc from dividing by zero.
				_zoom = Math.Max(value, MinZoom);
				UpdateScrollSize();
			}
		}

		public ShapeCollection Shapes
		{
			get { return _shapes; }
		}

		/// <summary>
		/// The part of the surface where the image shows; empty without an image.
		/// </summary>
		public Rectangle ScreenClipRectangle
		{
			get
			{
				if (_image == null)
					return Rectangle.Empty;
				Size zoomed = ZoomedSize;
				// Example: a 200 x 100 image at zoom 2 is 400 x 200; in a 300-wide client scrolled
				// 150 right (X = -150) the width is min(300, 400 - 150) = 250.
				return new Rectangle(0, 0, Math.Min(ClientSize.Width, zoomed.Width + AutoScrollPosition.X),
					Math.Min(ClientSize.Height, zoomed.Height + AutoScrollPosition.Y));
			}
		}

		public Point GscToGoc(Point p)
		{
			// Example: at zoom 2 scrolled to X = -150, screen x 50 gives (50 + 150) / 2 = 100; the
			// int cast truncates toward zero.
			return new Point((int)((p.X - AutoScrollPosition.X) / _zoom), (int)((p.Y - AutoScrollPosition.Y) / _zoom));
		}

		public Point GocToGsc(Point p)
		{
			// The inverse: image x 100 gives 100 * 2 - 150 = 50.
			return new Point((int)(p.X * _zoom) + AutoScrollPosition.X, (int)(p.Y * _zoom) + AutoScrollPosition.Y);
		}

		private Size ZoomedSize
		{
			get { return new Size((int)(_image.Width * _zoom), (int)(_image.Height * _zoom)); }
		}

		private void UpdateScrollSize()
		{
			this.AutoScrollMinSize = _image == null ? Size.Empty : ZoomedSize;
			this.Invalidate();
		}

		private void _shapes_ShapeCollectionChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_image != null)
			{
				// Nearest-neighbour shows zoomed pixels as sharp blocks.
				e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				// Drawing at the negative scroll offset is what moves the image when scrolling.
				e.Graphics.DrawImage(_image, new Rectangle(AutoScrollPosition, ZoomedSize));
			}
			_shapes.Draw(e.Graphics);
			if (Tool != null)
				Tool.Draw(e.Graphics);
		}
	}
}
