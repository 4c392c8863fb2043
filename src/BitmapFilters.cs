using System.Drawing;
using System.Drawing.Imaging;

namespace MinoTia.Imaging
{
	/// <summary>
	/// This class is used to apply different filters to the currently 
	/// prepared image.
	/// </summary>
	public class BitmapFilters
	{
        /// <summary>
        /// Gray scales the image
        /// </summary>
        /// <param name="bm"></param>
        public static void Grayscale(ref Bitmap bm)
		{
			for(int y = 0; y < bm.Height; y++)
			{
				for(int x = 0; x < bm.Width; x++)
				{
					// GetPixel and SetPixel run once per pixel; the bitmap is changed in place.
					Color c = bm.GetPixel(x, y);

					//Calc. gray-value
					int v = (int)(c.R * 0.3 + c.G * 0.59 + c.B * 0.11);

					bm.SetPixel(x, y, Color.FromArgb(v, v, v));
				}
			}
		}

        /// <summary>
        /// Applies a negative filter
        /// </summary>
        /// <param name="bm"></param>
        public static Bitmap Negative(ref Bitmap bm)
		{
			// The source is left untouched; the caller owns the returned bitmap.
			Bitmap res = new Bitmap(bm.Width, bm.Height);

			ImageAttributes ia = new ImageAttributes();

			ColorMatrix cm = new ColorMatrix();
			// Each channel becomes 1 - c: scaled by -1, then offset by the translation row.
			cm.Matrix00 = cm.Matrix11 = cm.Matrix22 = -1;
			cm.Matrix40 = cm.Matrix41 = cm.Matrix42 = 1;
		
			ia.SetColorMatrix(cm);

			Graphics g = Graphics.FromImage(res);
			g.DrawImage(bm, new Rectangle(0, 0, bm.Width, bm.Height), 
				0, 0, bm.Width, bm.Height, GraphicsUnit.Pixel, ia);
			g.Dispose();

			return res;
		}

        /// <summary>
        /// Gives you a monocrome image
        /// </summary>
        /// <param name="bm"></param>
        /// <returns></returns>
        public static Bitmap Monochrome(ref Bitmap bm)
        {
            // A new 1bpp bitmap starts with every bit 0, so only bright pixels are written.
            Bitmap res = new Bitmap(bm.Width, bm.Height, PixelFormat.Format1bppIndexed);
            // Lock the new bitmap.
            BitmapData resData = res.LockBits(new Rectangle(0, 0, res.Width, res.Height),
                                                  ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

            for (int y = 0; y < bm.Height; y++)
            {
                for (int x = 0; x < bm.Width; x++)
                {
                    Color c = bm.GetPixel(x, y);
                    // GetBrightness is HSL lightness in 0..1; pixels above 0.5 get bit 1.
                    if (c.GetBrightness() > 0.5)
                    {
                        SetIndexedPixel(x, y, resData, true);
                    }
                }
            }

            res.UnlockBits(resData);

            return res;
        }

        /// <summary>
        /// helper function
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="bmd"></param>
        /// <param name="pixel"></param>
        private static unsafe void SetIndexedPixel(int x, int y, BitmapData bmd, bool pixel)
        {
            byte* pByte = (byte*)bmd.Scan0.ToPointer();
            // Rows are Stride bytes apart, and bit 7 is the leftmost pixel. For example, x = 10
            // lands in byte 1 with mask 0x20.
            int index = y * bmd.Stride + (x >> 3);
            byte mask = (byte)(0x80 >> (x & 0x7));
            if (pixel) pByte[index] |= mask;
            else pByte[index] &= (byte)(mask ^ 0xff);
        }
	}
}
