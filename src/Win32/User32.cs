/*
 * Declares user32 entry points for getting and releasing a window DC, reading the last message's
 * position and time, and sending messages.
 */
using System;
using System.Runtime.InteropServices;

namespace MinoTia.Imaging.Win32
{
    public class User32
    {
        /// <summary>
        /// Each DC from GetDC must be returned through ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// The result packs x in the low word and y in the high word.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetMessagePos();

        [DllImport("user32.dll")]
        public static extern int GetMessageTime();

        [DllImport("user32.dll")]
        public static extern int SendMessage(
           int hWnd, // handle to destination window 
           int Msg, // message 
           int wParam, // first message parameter 
           out RECT lParam); // second message parameter 
       
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hwnd, int msg, int wparam, TCHITTESTINFO lparam);
    }
}
