/*
 * Checks three pixel filters on tiny bitmaps by comparing exact ARGB values. Grayscale is read
 * back through its ref argument, while Monochrome and Negative are read from the bitmap they
 * return.
 */
using System.Drawing;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class BitmapFiltersTests
    {
        [Fact]
        public void Grayscale_WeighsTheChannels()
        {
            Bitmap bm = new Bitmap(2, 1);
            bm.SetPixel(0, 0, Color.FromArgb(255, 0, 0));
            bm.SetPixel(1, 0, Color.FromArgb(0, 0, 255));

            // The expected 76 and 28 match 255 times 0.3 and 255 times 0.11 with the fraction
            // dropped (76.5 and 28.05), so both the weight given to each channel and the rounding
            // are fixed by this check.
            BitmapFilters.Grayscale(ref bm);

            Assert.Equal(Color.FromArgb(76, 76, 76).ToArgb(), bm.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(28, 28, 28).ToArgb(), bm.GetPixel(1, 0).ToArgb());
        }

        [Fact]
        public void Monochrome_SetsOnlyPixelsBrighterThanHalf()
        {
            Bitmap bm = new Bitmap(10, 2);
            for (int x = 0; x < 10; x++)
            {
                bm.SetPixel(x, 0, Color.FromArgb(200, 200, 200));
                bm.SetPixel(x, 1, Color.FromArgb(100, 100, 100));
            }
            // Gray 200 lies above half of 255 and gray 100 below it; the single white pixel in the
            // lower row shows the threshold is applied per pixel, not per row.
            bm.SetPixel(9, 1, Color.White);

            Bitmap res = BitmapFilters.Monochrome(ref bm);

            for (int x = 0; x < 9; x++)
            {
                Assert.Equal(Color.White.ToArgb(), res.GetPixel(x, 0).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), res.GetPixel(x, 1).ToArgb());
            }
            Assert.Equal(Color.White.ToArgb(), res.GetPixel(9, 1).ToArgb());
        }

        [Fact]
        public void Negative_GivesEachChannel255MinusItself()
        {
            Bitmap bm = new Bitmap(3, 1);
            bm.SetPixel(0, 0, Color.White);
            bm.SetPixel(1, 0, Color.Black);
            bm.SetPixel(2, 0, Color.FromArgb(10, 100, 250));

            // Each channel becomes 255 minus itself: 10, 100 and 250 give 245, 155 and 5, and
            // white and black trade places.
            Bitmap res = BitmapFilters.Negative(ref bm);

            Assert.Equal(Color.Black.ToArgb(), res.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), res.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(245, 155, 5).ToArgb(), res.GetPixel(2, 0).ToArgb());
        }
    }
}
