/*
 * Win32 layouts for marshalling: bitmap headers and color entries, plus point, rectangle and tab
 * hit-test structures. Sequential layout with default packing gives the Windows field order and
 * offsets; the class types are reference types, so Marshal.StructureToPtr takes them directly, as
 * Twain.MemoryPage does with BITMAPINFOHEADER.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace MinoTia.Imaging.Win32
{
    /// <summary>
    /// Header of a device-independent bitmap (Windows 3.0 and later).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BITMAPINFOHEADER
    {
        /// <summary>
        /// Byte size of this header, set by callers before writing it.
        /// </summary>
        public int biSize;
        public int biWidth;
        /// <summary>
        /// A positive height means rows are stored bottom-up.
        /// </summary>
        public int biHeight;
        public short biPlanes;
        public short biBitCount;
        public int biCompression;
        /// <summary>
        /// Bytes of pixel data, including row padding.
        /// </summary>
        public int biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public int biClrUsed;
        public int biClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class BITMAPINFO
    {
        /// <summary>
        /// Only the header is mapped; any color table follows in unmanaged memory.
        /// </summary>
        public BITMAPINFOHEADER bmiHeader = new BITMAPINFOHEADER();
    }

    /// <summary>
    /// Header of an OS/2 1.x style bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class BITMAPCOREHEADER
    {
        public int bcSize;
        public short bcWidth;
        public short bcHeight;
        public short bcPlanes;
        public short bcBitCount;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RGBQUAD
    {
        /// <summary>
        /// Blue comes first, so a little-endian int 0x00RRGGBB fills one entry.
        /// </summary>
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RGBTRIPLE
    {
        public byte rgbtBlue;
        public byte rgbtGreen;
        public byte rgbtRed;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class POINTAPI
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class TCHITTESTINFO
    {
        /// <summary>
        /// System.Drawing.Point is two ints, matching the Windows POINT layout.
        /// </summary>
        public Point pt;
        public int flags;
    }
}
