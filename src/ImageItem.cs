using System.Drawing;

namespace MinoTia.Imaging
{
	/// <summary>
	/// One page of the ListImageView.
	/// </summary>
	public class ImageItem
	{
		public ImageItem(Image image)
		{
			Image = image;
		}

		public string Name { get; set; }

		public Image Image { get; set; }

		public bool Selected { get; set; }
	}
}
