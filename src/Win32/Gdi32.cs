/*
 * Declares gdi32 entry points for drawing on a device context: raster modes, pens, outlines and
 * lines, object selection, palettes and device-dependent bitmaps from DIB data. The usual order is
 * to create a pen and select it into the DC while keeping the returned previous object. After
 * drawing, the previous object is selected back and the pen deleted.
 */
using System;
using System.Runtime.InteropServices;

namespace MinoTia.Imaging.Win32
{
    public class Gdi32
    {
        /// <summary>
        /// SetROP2 modes: R2_NOT inverts the screen, R2_XORPEN combines pen and screen by XOR,
        /// R2_NOTXORPEN is its inverse, and R2_BLACK paints black. Drawing a figure twice in an XOR
        /// mode restores the screen.
        /// </summary>
        public const int R2_NOT = 6;
        public const int R2_XORPEN = 7;
        public const int R2_NOTXORPEN = 10;
        public const int R2_BLACK = 1;
        /// <summary>
        /// Dotted pen style for CreatePen.
        /// </summary>
        public const int PS_DOT = 2;
        /// <summary>
        /// CBM_INIT makes CreateDIBitmap fill the bitmap from lpInit and lpInitInfo; DIB_RGB_COLORS
        /// marks the color table as literal RGB values.
        /// </summary>
        public const int CBM_INIT = 4;
        public const int DIB_RGB_COLORS = 0;

        /// <summary>
        /// Outlines with the selected pen and fills with the selected brush; the right and bottom
        /// edges are exclusive.
        /// </summary>
        [DllImport("gdi32.DLL")]
        public static extern bool Rectangle(
                                IntPtr hdc,
                                int nLeftRect,
                                int nTopRect,
                                int nRightRect,
                                int nBottomRect);

        [DllImport("gdi32.DLL")]
        public static extern int SetROP2(
                                IntPtr hDC,
                                int nDrawMode);

        /// <summary>
        /// Sets the current position that LineTo draws from.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool MoveToEx(
                                IntPtr hDC,
                                int x,
                                int y,
                                POINTAPI lpPoint);
        [DllImport("gdi32.dll")]
        public static extern bool LineTo(
                                IntPtr hDC,
                                int x,
                                int y);
        /// <summary>
        /// crColor is a COLORREF laid out as 0x00BBGGRR.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreatePen(
                                int nPenStyle,
                                int nWidth,
                                int crColor);

        /// <summary>
        /// Returns the previously selected object, which must be selected back before the new one
        /// is deleted.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(
                                IntPtr hDC,
                                IntPtr hObject);
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(
                                IntPtr hObject);

        /// <summary>
        /// SelectPalette followed by RealizePalette maps a logical palette into the system palette
        /// for that DC.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectPalette(
	                            IntPtr hDC,  
	                            IntPtr hpal, 
	                            bool bForceBackground
	                            );

        [DllImport("gdi32.dll")]
        public static extern int RealizePalette(
	                            IntPtr hDC  
	                            );

        /// <summary>
        /// Returns the bitmap handle, or Zero on failure.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateDIBitmap(
               IntPtr hDC,
               IntPtr lpInfoHeader,
               int dwUsage,
               IntPtr lpInit,
               IntPtr lpInitInfo,
               int wUsage           
               );
    }
}
