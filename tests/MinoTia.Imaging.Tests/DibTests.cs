/*
 * Builds packed DIBs by hand in global memory and checks how Dib turns them into a GDI bitmap and
 * flips them in place. MakeDib writes a 40-byte BITMAPINFOHEADER, an optional gray color table and
 * padded rows, and each test frees the memory it allocated.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using MinoTia.Imaging.Win32;
using Xunit;

namespace MinoTia.Imaging.Tests
{
    public class DibTests
    {
        private const int Header = 40;

        /// <summary>
        /// A packed DIB in global memory whose rows hold the given bytes, row 0 first. An 8-bit DIB
        /// leaves biClrUsed zero and gets the implied 256-entry gray color table.
        /// </summary>
        private static IntPtr MakeDib(int width, byte[][] rows, short bitCount = 24)
        {
            // Rows are padded to whole 32-bit words: width 2 at 24 bits gives (48 + 31) / 32 * 4 =
            // 8 bytes, width 1 gives 4, and width 4 at 8 bits gives 4.
            int stride = (width * bitCount + 31) / 32 * 4;
            // 256 color entries of four bytes each.
            int palette = bitCount == 8 ? 1024 : 0;
            // The unset fields stay zero, so compression is BI_RGB; the positive biHeight makes
            // the DIB bottom-up.
            BITMAPINFOHEADER bih = new BITMAPINFOHEADER();
            bih.biSize = Header;
            bih.biWidth = width;
            bih.biHeight = rows.Length;
            bih.biPlanes = 1;
            bih.biBitCount = bitCount;
            bih.biSizeImage = stride * rows.Length;
            // GHND asks for zero-filled memory, so padding and any byte not written read as zero,
            // which the flip tests expect.
            IntPtr hdib = Kernel32.GlobalAlloc(Kernel32.GHND, Header + palette + bih.biSizeImage);
            IntPtr p = Kernel32.GlobalLock(hdib);
            Marshal.StructureToPtr(bih, p, false);
            for (int i = 0; i < palette / 4; i++)
                Marshal.WriteInt32(p, Header + i * 4, i * 0x10101);
            for (int y = 0; y < rows.Length; y++)
                Marshal.Copy(rows[y], 0, new IntPtr((long)p + Header + palette + y * stride), rows[y].Length);
            Kernel32.GlobalUnlock(hdib);
            return hdib;
        }

        [Fact]
        public void BitmapFromDib_GivesTheBitmapBottomUp()
        {
            // Two pixels a row: the first row in memory is the bottom of the picture.
            IntPtr hdib = MakeDib(2, new[] {
                new byte[] { 0, 0, 255, 255, 0, 0 },
                new byte[] { 0, 255, 0, 255, 255, 255 } });

            IntPtr hbitmap = Dib.BitmapFromDib(hdib);
            // FromHbitmap makes its own copy, which is why the handle and the DIB can be released
            // before the asserts.
            Bitmap bm = Image.FromHbitmap(hbitmap);
            Gdi32.DeleteObject(hbitmap);
            Kernel32.GlobalFree(hdib);

            // Pixels are stored blue, green, red, so row 0 holds red then blue and row 1 lime then
            // white; row 1 is expected at the top.
            Assert.Equal(new Size(2, 2), bm.Size);
            Assert.Equal(Color.Lime.ToArgb(), bm.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bm.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), bm.GetPixel(0, 1).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bm.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void BitmapFromDib_ZeroHandle_GivesZero()
        {
            Assert.Equal(IntPtr.Zero, Dib.BitmapFromDib(IntPtr.Zero));
        }

        [Fact]
        public void FlipBitMap_ReversesEveryRowAndSwapsRedAndBlueForRgb()
        {
            IntPtr hdib = MakeDib(1, new[] {
                new byte[] { 1, 2, 3 }, new byte[] { 4, 5, 6 }, new byte[] { 7, 8, 9 } });

            // With one pixel per row the 4-byte rows are {1,2,3,0}, {4,5,6,0} and {7,8,9,0}; the
            // expected bytes show the row order reversed and the three color bytes of each pixel
            // reversed, with the padding byte left at the end.
            Dib.FlipBitMap(hdib, 2);

            byte[] bits = new byte[12];
            // The bits start right after the header because a 24-bit DIB here has no color table.
            Marshal.Copy(new IntPtr((long)Kernel32.GlobalLock(hdib) + Header), bits, 0, 12);
            Kernel32.GlobalFree(hdib);
            Assert.Equal(new byte[] { 9, 8, 7, 0, 6, 5, 4, 0, 3, 2, 1, 0 }, bits);
        }

        [Fact]
        public void FlipBitMap_KeepsTheImpliedColorTableOfAn8BitDib()
        {
            IntPtr hdib = MakeDib(4, new[] { new byte[] { 1, 2, 3, 4 }, new byte[] { 5, 6, 7, 8 } }, 8);

            Dib.FlipBitMap(hdib, 1);

            byte[] dib = new byte[Header + 1024 + 8];
            Marshal.Copy(Kernel32.GlobalLock(hdib), dib, 0, dib.Length);
            Kernel32.GlobalFree(hdib);
            // The first two gray entries are unchanged and the two rows are swapped with their
            // bytes in order, showing the flip skips the 1024-byte table implied by 8 bits with
            // biClrUsed zero.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 1, 1, 1, 0 }, new ArraySegment<byte>(dib, Header, 8));
            Assert.Equal(new byte[] { 5, 6, 7, 8, 1, 2, 3, 4 }, new ArraySegment<byte>(dib, Header + 1024, 8));
        }
    }
}
