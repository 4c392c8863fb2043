using System;
using System.Runtime.InteropServices;
using MinoTia.Imaging.Win32;

namespace MinoTia.Imaging
{
	/// <summary>
	/// This class is for reading a Bmp from clipboard
	/// </summary>
	public class Dib
	{
		/// <summary>
		/// Turns a packed DIB held in global memory into a GDI bitmap handle. Returns Zero for a
		/// null handle or when the lock fails; the caller owns the returned bitmap.
		/// </summary>
		public static IntPtr BitmapFromDib(IntPtr hdib)
		{
			//If the handle is null, return null
			if (hdib == System.IntPtr.Zero)
				return System.IntPtr.Zero;

			//Lock the DIB
			IntPtr lpbi = Kernel32.GlobalLock(hdib);
 
			if (lpbi == System.IntPtr.Zero)
				return System.IntPtr.Zero;   // invalid DIB

			BITMAPINFOHEADER bih = new BITMAPINFOHEADER();
			Marshal.PtrToStructure(lpbi, bih);

			IntPtr hdc = new IntPtr( User32.GetDC(IntPtr.Zero) );
 
			// The pixel bits follow the header and the color table. For example, a 40-byte header
			// with 256 RGBQUAD entries puts them 40 + 1024 = 1064 bytes in.
			short paletteSize = PaletteSize(lpbi, bih);
			// the bitmap is allways at the end of the image
			IntPtr bmptr = new System.IntPtr( (long)lpbi + bih.biSize + paletteSize );

			IntPtr hBmp = Gdi32.CreateDIBitmap(hdc, lpbi,
				Gdi32.CBM_INIT, bmptr, lpbi, Gdi32.DIB_RGB_COLORS);

			// give it back to windows
			User32.ReleaseDC(IntPtr.Zero, hdc);

			// bmptr points into the locked block, so it is unlocked only after CreateDIBitmap has
			// copied the bits.
			Kernel32.GlobalUnlock(hdib);
			return hBmp;
		}

		/// <summary>
		/// Reverses the row order of a packed DIB in place through a temporary buffer of
		/// biSizeImage bytes. When PixType is 2, it also swaps the first and third byte of each
		/// 3-byte pixel.
		/// </summary>
		public static void FlipBitMap(IntPtr hBM, Int16 PixType)
		{

			IntPtr hBMPtr = System.IntPtr.Zero;
			IntPtr lpbiPtr = System.IntPtr.Zero;
			IntPtr h = System.IntPtr.Zero;
			int wBytes = 0;

			Int16 APixel = 0;
			byte R ,B;
			R = B = 0;


			
			IntPtr lpbi = Kernel32.GlobalLock(hBM);
			IntPtr lpBits = lpbi;
			
			BITMAPINFO b = new BITMAPINFO();
			Marshal.PtrToStructure(lpbi, b);
			
			int biWidth, biHeight, biSizeImage, biBitCount;
			biWidth = b.bmiHeader.biWidth;
			biHeight = b.bmiHeader.biHeight;
			biSizeImage = b.bmiHeader.biSizeImage;
			biBitCount = b.bmiHeader.biBitCount;

			IntPtr hTempDIB = Kernel32.GlobalAlloc(Kernel32.GHND, biSizeImage);	  

			// check the transform functions is verifying is the pointers are good
			if (hTempDIB != System.IntPtr.Zero) 
			{

				hBMPtr = Kernel32.GlobalLock(hTempDIB);
				h = hBMPtr;
				
				int biTotalLength = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
				biTotalLength += PaletteSize(lpBits, b.bmiHeader);
				// Rows are padded to a 4-byte boundary, so width 10 at 24 bits gives (240 + 31) /
				// 32 * 4 = 28 bytes.
				wBytes = (biWidth*biBitCount+31)/32 * 4;
				biTotalLength += wBytes*biHeight;
				lpbi = new IntPtr((long)lpbi + biTotalLength - wBytes);

				int lineCounter;
				// The source walks backwards from the last row one stride per pass while the
				// destination advances, copying all biHeight rows.
				for (lineCounter = 0; lineCounter < biHeight; lineCounter++)
				{
					Kernel32.CopyMemory(hBMPtr, lpbi, wBytes);
					lpbi = new IntPtr((long)lpbi - wBytes);

					hBMPtr = new IntPtr((long)hBMPtr + wBytes);
				}

				lpbiPtr = new IntPtr((long)(lpBits) + Marshal.SizeOf(typeof(BITMAPINFOHEADER)) + 
					PaletteSize(lpBits, b.bmiHeader));
				// The reordered rows go back over the pixel area that starts right after the color
				// table.
				Kernel32.CopyMemory(lpbiPtr, h, biSizeImage);

				if (PixType == 2)
				{

					lpbiPtr = new IntPtr((long)(lpBits) + Marshal.SizeOf(typeof(BITMAPINFOHEADER)) + 
						PaletteSize(lpBits, b.bmiHeader));
					APixel = (short)b.bmiHeader.biWidth;

					int i;
					for(i=0;i<biHeight;i++)
					{
						h = lpbiPtr;

						int j;
						for(j=0;j<APixel;j++)
						{
							R = Marshal.ReadByte(h);
							IntPtr temp = new IntPtr((long)h + 2 * Marshal.SizeOf(typeof(byte)));
							
							B = Marshal.ReadByte(temp);

							Marshal.WriteByte(h, B);
							Marshal.WriteByte(temp, R);

							h = new IntPtr((long)h + 3 * Marshal.SizeOf(typeof(byte)));
						}

						// Each row starts a full stride on, which skips the padding bytes after
						// the last pixel.
						lpbiPtr = new IntPtr((long)lpbiPtr + wBytes);
					}

				}
	
				Kernel32.GlobalUnlock(hBM);
				Kernel32.GlobalUnlock(hTempDIB);
				Kernel32.GlobalFree(hTempDIB);

			}
			else
			{
				Kernel32.GlobalUnlock(hBM);
			}
		}

		/// <summary>
		/// For example, 16 colors take 64 bytes as RGBQUADs or 48 bytes with a core header.
		/// </summary>
		public static Int16 PaletteSize(IntPtr bmptr, BITMAPINFOHEADER lpbi)
		{
			int numColors = DibNumColors(bmptr, lpbi);

			int corehd = Marshal.SizeOf(typeof (BITMAPCOREHEADER));
			/* Calculate the size of the DIB's color table.  This size      *
			 * depends on whether the DIB is a Microsoft Windows version 3.0 *
			 * (or later) DIB or an other style DIB (such as an OS/2 1.x     *
			 * DIB), and the value of the DIB's biClrUsed field.  If         *
			 * biClrUsed is nonzero, we simply multiply it by the size of an *
			 * RGBQUAD; otherwise, we multiply the number of entries in the  *
			 * table by the size of an RGBQUAD or RGBTRIPLE as

appropriate.   */
			if (lpbi.biSize == Marshal.SizeOf(typeof(BITMAPCOREHEADER)))
				return (Int16)(numColors * Marshal.SizeOf(typeof(RGBTRIPLE)));
			else
				return (Int16)(numColors * Marshal.SizeOf(typeof(RGBQUAD)));
		}

		/// <summary>
		/// Returns 0 for any bit count other than 1, 4 or 8 when biClrUsed is zero.
		/// </summary>
		public static int DibNumColors(IntPtr bmpptr, BITMAPINFOHEADER lpbi)
		{
			int bits = 0;

			/* With the BITMAPINFO format headers, the size of the palette *
			 * is in biClrUsed, whereas in the BITMAPCORE - style headers, *
			 * it is dependent on the bits-per-pixel ( = 2 raised to the   *
			 * power of bits/pixel).                                       */

			if (lpbi.biSize != Marshal.SizeOf(typeof(BITMAPCOREHEADER)))
			{
				if (lpbi.biClrUsed != 0)
					return (Int16)lpbi.biClrUsed;

				bits = lpbi.biBitCount;
			}
			else
			{
				BITMAPCOREHEADER bmc = new BITMAPCOREHEADER();
                // The core header is read again from memory because its bit count sits at a
                // different offset than biBitCount.
                Marshal.PtrToStructure(bmpptr, bmc);
				bits = bmc.bcBitCount;
			}

			switch (bits)
			{
				case 1: 
					return 2;
				case 4:
					return 16;
				case 8:
					return 256;
				default:
					/* A 24 bitcount DIB has no color table */
					return 0;
			}
		}
	}
}
