/*
 * Declares Windows kernel functions for allocating, locking, unlocking, freeing and copying global
 * memory blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace MinoTia.Imaging.Win32 {
   public class Kernel32 {
      /// <summary>
      /// GMEM_MOVEABLE | GMEM_ZEROINIT.
      /// </summary>
      public const int GHND = 0x0042;
      /// <summary>
      /// Flags such as GHND give a movable block, so the returned handle must be locked to get a
      /// usable pointer.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint="GlobalAlloc", ExactSpelling=true)]
      public static extern IntPtr GlobalAlloc(int flags, int size);
      /// <summary>
      /// Each GlobalLock should be matched by GlobalUnlock before GlobalFree.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint="GlobalLock", ExactSpelling=true)]
      public static extern IntPtr GlobalLock(IntPtr handle);
      [DllImport("kernel32.dll", EntryPoint="GlobalUnlock", ExactSpelling=true)]
      public static extern bool GlobalUnlock(IntPtr handle);
      [DllImport("kernel32.dll", EntryPoint="GlobalFree", ExactSpelling=true)]
      public static extern IntPtr GlobalFree(IntPtr handle);
      /// <summary>
      /// Bound to RtlMoveMemory, which copies correctly even when the source and destination ranges
      /// overlap.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint="RtlMoveMemory")]
      public static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);
   }
}
