/*
 * Drives a TWAIN 1.x session through three flags: Init opens the source manager for a window,
 * Acquire opens and enables the source, and the host must then hand every window message to
 * PassMessage. When it reports TransferReady, the host calls the Do*Transfer method matching
 * TransferType, which fetches all pending pages and reports the outcome through TwainEvent.
 * CloseSrc and Finish undo those steps and check the flags first, so calling them twice is
 * harmless.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MinoTia.Imaging.Win32;

namespace MinoTia.Imaging.TwainLib
{
	/// <summary>
	/// What a window message meant to the source; Not when it was not the source's.
	/// </summary>
	public enum TwainCommand
	{
		/// <summary>
		/// The message was not for the source and should be handled as usual.
		/// </summary>
		Not,
		/// <summary>
		/// The source took the message but had nothing to report.
		/// </summary>
		Null,
		TransferReady,
		CloseRequest,
		CloseOk,
		DeviceEvent
	}

	public enum TwainError
	{
		OpenDS,
		/// <summary>
		/// All pending pages were transferred; this is not an error.
		/// </summary>
		Finish,
		Cancel,
		Failure
	}

	/// <summary>
	/// The values are TWAIN's ICAP_XFERMECH values (TWSX_NATIVE, TWSX_FILE, TWSX_MEMORY).
	/// </summary>
	public enum TwainTransferType
	{
		Native = 0,
		File = 1,
		Memory = 2
	}

	public class TwainEventArgs : EventArgs
	{
		public TwainEventArgs(TwainError err)
		{
			Err = err;
		}

		public TwainError Err { get; private set; }
	}

	public delegate void TwainEventHandler(object sender, TwainEventArgs args);

	/// <summary>
	/// A TWAIN 1.x application: talks to the source manager's DSM_Entry in twain_32.dll.
	/// </summary>
	public class Twain : IDisposable
	{
		/// <summary>
		/// Three overloads of one entry point differ in how the data argument is passed: a raw
		/// pointer, an identity, or a pointer by reference for handles.
		/// </summary>
		[DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
		private static extern short DSM_Entry([In, Out] TwIdentity origin, [In, Out] TwIdentity dest,
			int dg, short dat, short msg, IntPtr data);

		[DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
		private static extern short DSM_Entry([In, Out] TwIdentity origin, [In, Out] TwIdentity dest,
			int dg, short dat, short msg, [In, Out] TwIdentity data);

		[DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
		private static extern short DSM_Entry([In, Out] TwIdentity origin, [In, Out] TwIdentity dest,
			int dg, short dat, short msg, ref IntPtr data);

		/// <summary>
		/// Returns a TWAIN return code; image is set only when it is TWRC_XFERDONE.
		/// </summary>
		private delegate short PageTransfer(TwImageInfo info, out Image image);

		/// <summary>
		/// TwIdentity is a class, so the [In, Out] identity arguments let the source manager write
		/// back into it.
		/// </summary>
		private readonly TwIdentity _appId = new TwIdentity();
		private readonly TwIdentity _srcId = new TwIdentity();
		/// <summary>
		/// The parent window, passed both when opening and when closing the source manager.
		/// </summary>
		private IntPtr _hwnd = IntPtr.Zero;
		private bool _dsmOpen = false;
		private bool _srcOpen = false;
		private bool _srcEnabled = false;

		public event TwainEventHandler TwainEvent;

		public Twain()
		{
			_appId.Version.MajorNum = 1;
			_appId.Version.Language = TwDef.TWLG_ENGLISH;
			_appId.Version.Country = TwDef.TWCY_USA;
			_appId.Version.Info = "MinoTia.Imaging";
			_appId.ProtocolMajor = 1;
			_appId.ProtocolMinor = 9;
			_appId.SupportedGroups = TwDef.DG_IMAGE | TwDef.DG_CONTROL;
			_appId.Manufacturer = "MinoTia";
			_appId.ProductFamily = "Imaging";
			_appId.ProductName = "ScanDialog";
		}

		public bool ShowUI { get; set; }

		public bool ADF { get; set; }

		public TwainTransferType TransferType { get; set; }

		/// <summary>
		/// Opens the source manager for the window and takes its default source.
		/// </summary>
		public void Init(IntPtr hwnd)
		{
			Finish();
			_hwnd = hwnd;
			// On failure _dsmOpen stays false, so Select returns false; Acquire does not check the
			// flag.
			if (DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_PARENT, TwDef.MSG_OPENDSM, ref _hwnd) != TwDef.TWRC_SUCCESS)
				return;
			_dsmOpen = true;
			// The return code is ignored; _srcId is whatever the source manager wrote.
			DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_IDENTITY, TwDef.MSG_GETDEFAULT, _srcId);
		}

		/// <summary>
		/// Lets the user choose the source; true when one was chosen.
		/// </summary>
		public bool Select()
		{
			// Any open source is closed before the selection dialog.
			CloseSrc();
			if (!_dsmOpen)
				return false;
			// Anything but success, including a cancelled choice, gives false.
			return DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_IDENTITY, TwDef.MSG_USERSELECT, _srcId) == TwDef.TWRC_SUCCESS;
		}

		/// <summary>
		/// Opens and enables the source; the pages follow once a message brings TransferReady.
		/// </summary>
		public void Acquire()
		{
			// Closing first lets Acquire be called again on the same object.
			CloseSrc();
			if (DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_IDENTITY, TwDef.MSG_OPENDS, _srcId) != TwDef.TWRC_SUCCESS)
			{
				Raise(TwainError.OpenDS);
				return;
			}
			_srcOpen = true;
			// A source without the capability refuses it; the scan goes on with its default.
			SetCapability(TwDef.ICAP_XFERMECH, TwDef.TWTY_UINT16, (int)TransferType);
			SetCapability(TwDef.CAP_FEEDERENABLED, TwDef.TWTY_BOOL, ADF ? 1 : 0);
			// A transfer count of -1 asks for every page the feeder holds, 1 for a single page.
			SetCapability(TwDef.CAP_XFERCOUNT, TwDef.TWTY_INT16, ADF ? -1 : 1);

			TwUserInterface ui = new TwUserInterface();
			ui.ShowUI = (short)(ShowUI ? 1 : 0);
			ui.ModalUI = 1;
			ui.ParentHand = _hwnd;
			// If enabling fails the source is closed again, so _srcOpen does not stay set.
			if (Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_USERINTERFACE, TwDef.MSG_ENABLEDS, ref ui) != TwDef.TWRC_SUCCESS)
			{
				CloseSrc();
				Raise(TwainError.Failure);
				return;
			}
			_srcEnabled = true;
		}

		/// <summary>
		/// Hands a window message to the enabled source and says what it meant.
		/// </summary>
		public TwainCommand PassMessage(ref Message m)
		{
			if (!_srcEnabled)
				return TwainCommand.Not;
			// GetMessagePos packs x in the low and y in the high 16 bits; the short casts keep
			// negative coordinates, so 0xFFFF0010 gives x 16, y -1.
			int pos = User32.GetMessagePos();
			TwMsg msg = new TwMsg();
			msg.hwnd = m.HWnd;
			msg.message = m.Msg;
			msg.wParam = m.WParam;
			msg.lParam = m.LParam;
			msg.time = User32.GetMessageTime();
			msg.x = (short)(pos & 0xffff);
			msg.y = (short)(pos >> 16);

			TwEvent evt = new TwEvent();
			// The source takes the message through a pointer, so it is copied into unmanaged
			// memory for the call. The memory is freed before evt.Message is read, which is safe
			// because Call has already copied the struct back.
			evt.EventPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TwMsg)));
			try
			{
				Marshal.StructureToPtr(msg, evt.EventPtr, false);
				if (Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_EVENT, TwDef.MSG_PROCESSEVENT, ref evt) == TwDef.TWRC_NOTDSEVENT)
					return TwainCommand.Not;
			}
			finally
			{
				Marshal.FreeHGlobal(evt.EventPtr);
			}
			switch (evt.Message)
			{
				case TwDef.MSG_XFERREADY:
					return TwainCommand.TransferReady;
				case TwDef.MSG_CLOSEDSREQ:
					return TwainCommand.CloseRequest;
				case TwDef.MSG_CLOSEDSOK:
					return TwainCommand.CloseOk;
				case TwDef.MSG_DEVICEEVENT:
					return TwainCommand.DeviceEvent;
			}
			return TwainCommand.Null;
		}

		/// <summary>
		/// Call after TransferReady the method matching TransferType set before Acquire.
		/// </summary>
		public List<Image> DoNativeTransfer()
		{
			return TransferPages(new PageTransfer(NativePage));
		}

		public List<Image> DoMemTransfer()
		{
			return TransferPages(new PageTransfer(MemoryPage));
		}

		public List<Image> DoFileTransfer()
		{
			return TransferPages(new PageTransfer(FilePage));
		}

		/// <summary>
		/// Disables and closes the source, if open.
		/// </summary>
		public void CloseSrc()
		{
			// The source is disabled before it is closed; flags are cleared even if the calls
			// fail.
			if (_srcEnabled)
			{
				TwUserInterface ui = new TwUserInterface();
				Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_USERINTERFACE, TwDef.MSG_DISABLEDS, ref ui);
				_srcEnabled = false;
			}
			if (_srcOpen)
			{
				DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_IDENTITY, TwDef.MSG_CLOSEDS, _srcId);
				_srcOpen = false;
			}
		}

		/// <summary>
		/// Closes the source and the source manager.
		/// </summary>
		public void Finish()
		{
			CloseSrc();
			if (_dsmOpen)
			{
				DSM_Entry(_appId, null, TwDef.DG_CONTROL, TwDef.DAT_PARENT, TwDef.MSG_CLOSEDSM, ref _hwnd);
				_dsmOpen = false;
			}
		}

		public void Dispose()
		{
			Finish();
		}

		private void Raise(TwainError err)
		{
			if (TwainEvent != null)
				TwainEvent(this, new TwainEventArgs(err));
		}

		/// <summary>
		/// Copies data into unmanaged memory, calls the source, then copies it back so fields the
		/// source filled reach the caller; the memory is freed even if marshalling throws.
		/// </summary>
		private short Call<T>(TwIdentity dest, int dg, short dat, short msg, ref T data) where T : struct
		{
			IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
			try
			{
				Marshal.StructureToPtr(data, p, false);
				short rc = DSM_Entry(_appId, dest, dg, dat, msg, p);
				data = (T)Marshal.PtrToStructure(p, typeof(T));
				return rc;
			}
			finally
			{
				Marshal.FreeHGlobal(p);
			}
		}

		/// <summary>
		/// Sets a capability to one value, in a container held in global memory.
		/// </summary>
		private short SetCapability(short cap, short type, int value)
		{
			TwCapability capability = new TwCapability();
			capability.Cap = cap;
			capability.ConType = TwDef.TWON_ONEVALUE;
			// Six zeroed bytes of global memory for one value: a 2-byte item type at offset 0,
			// then a 4-byte item at offset 2.
			capability.Handle = Kernel32.GlobalAlloc(Kernel32.GHND, 6);
			IntPtr p = Kernel32.GlobalLock(capability.Handle);
			Marshal.WriteInt16(p, type);
			Marshal.WriteInt32(p, 2, value);
			Kernel32.GlobalUnlock(capability.Handle);
			short rc = Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_CAPABILITY, TwDef.MSG_SET, ref capability);
			// The container is freed right after the call, and callers ignore the return code.
			Kernel32.GlobalFree(capability.Handle);
			return rc;
		}

		/// <summary>
		/// Transfers every pending page. A cancelled or failed page drops the pages still pending.
		/// </summary>
		private List<Image> TransferPages(PageTransfer transfer)
		{
			List<Image> pics = new List<Image>();
			TwPendingXfers pending = new TwPendingXfers();
			do
			{
				TwImageInfo info = new TwImageInfo();
				Image image = null;
				short rc = Call(_srcId, TwDef.DG_IMAGE, TwDef.DAT_IMAGEINFO, TwDef.MSG_GET, ref info);
				if (rc == TwDef.TWRC_SUCCESS)
					rc = transfer(info, out image);
				// On cancel or failure, MSG_ENDXFER then MSG_RESET drop the pages still pending;
				// pages already received are still returned.
				if (rc != TwDef.TWRC_XFERDONE)
				{
					Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_PENDINGXFERS, TwDef.MSG_ENDXFER, ref pending);
					Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_PENDINGXFERS, TwDef.MSG_RESET, ref pending);
					Raise(rc == TwDef.TWRC_CANCEL ? TwainError.Cancel : TwainError.Failure);
					return pics;
				}
				pics.Add(image);
				// MSG_ENDXFER updates pending.Count; the loop goes on for any non-zero count,
				// including -1 for an unknown number.
				if (Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_PENDINGXFERS, TwDef.MSG_ENDXFER, ref pending) != TwDef.TWRC_SUCCESS)
				{
					Raise(TwainError.Failure);
					return pics;
				}
			} while (pending.Count != 0);
			// Finish is raised only when no page is left pending.
			Raise(TwainError.Finish);
			return pics;
		}

		private short NativePage(TwImageInfo info, out Image image)
		{
			image = null;
			IntPtr hdib = IntPtr.Zero;
			// The source returns the page as a DIB in global memory, which is freed here once it
			// has been converted.
			short rc = DSM_Entry(_appId, _srcId, TwDef.DG_IMAGE, TwDef.DAT_IMAGENATIVEXFER, TwDef.MSG_GET, ref hdib);
			if (rc == TwDef.TWRC_XFERDONE)
			{
				image = ImageFromDib(hdib);
				Kernel32.GlobalFree(hdib);
			}
			return rc;
		}

		/// <summary>
		/// Copies the strips (top-down) into a DIB in global memory, which FlipBitMap turns
		/// bottom-up.
		/// </summary>
		private short MemoryPage(TwImageInfo info, out Image image)
		{
			image = null;
			TwSetupMemXfer setup = new TwSetupMemXfer();
			short rc = Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_SETUPMEMXFER, TwDef.MSG_GET, ref setup);
			if (rc != TwDef.TWRC_SUCCESS)
				return rc;

			BITMAPINFOHEADER bih = new BITMAPINFOHEADER();
			bih.biSize = Marshal.SizeOf(typeof(BITMAPINFOHEADER));
			bih.biWidth = info.ImageWidth;
			bih.biHeight = info.ImageLength;
			bih.biPlanes = 1;
			bih.biBitCount = info.BitsPerPixel;
			// Rows are padded to 4 bytes: width 101 at 24 bits gives (2424 + 31) / 32 * 4 = 304.
			int stride = (bih.biWidth * bih.biBitCount + 31) / 32 * 4;
			bih.biSizeImage = stride * bih.biHeight;
			// A page of 8 bits or fewer gets its implied color table: a gray ramp from black.
			int palette = Dib.PaletteSize(IntPtr.Zero, bih);
			IntPtr hdib = Kernel32.GlobalAlloc(Kernel32.GHND, bih.biSize + palette + bih.biSizeImage);
			IntPtr dib = Kernel32.GlobalLock(hdib);
			Marshal.StructureToPtr(bih, dib, false);
			// Each of the palette / 4 entries holds the same byte in blue, green and red: with 256
			// entries, i = 128 gives 128 * 0x10101 = 0x808080.
			for (int i = 0; i < palette / 4; i++)
				Marshal.WriteInt32(dib, bih.biSize + i * 4, i * 255 / (palette / 4 - 1) * 0x10101);

			TwImageMemXfer xfer = new TwImageMemXfer();
			// One app-owned buffer of the preferred size is reused for every strip.
			IntPtr buffer = Marshal.AllocHGlobal(setup.Preferred);
			do
			{
				// Set before every call because the struct comes back from the source filled with
				// its strip data.
				xfer.Flags = TwDef.TWMF_APPOWNS | TwDef.TWMF_POINTER;
				xfer.Length = setup.Preferred;
				xfer.TheMem = buffer;
				rc = Call(_srcId, TwDef.DG_IMAGE, TwDef.DAT_IMAGEMEMXFER, TwDef.MSG_GET, ref xfer);
				// Success means more strips follow and XFERDONE marks the last; anything else ends
				// the page with that code.
				if (rc != TwDef.TWRC_SUCCESS && rc != TwDef.TWRC_XFERDONE)
					break;
				for (int row = 0; row < xfer.Rows; row++)
				{
					// 64-bit arithmetic keeps large pages from overflowing; e.g. stride 304,
					// YOffset 10, row 2 lands 12 * 304 = 3648 bytes into the pixels.
					IntPtr dest = new IntPtr((long)dib + bih.biSize + palette + (long)(xfer.YOffset + row) * stride);
					// At most one DIB row is copied; any shortfall stays zero because GHND memory
					// is zeroed.
					Kernel32.CopyMemory(dest, new IntPtr((long)buffer + (long)row * xfer.BytesPerRow),
						Math.Min(xfer.BytesPerRow, stride));
				}
			} while (rc == TwDef.TWRC_SUCCESS);
			Marshal.FreeHGlobal(buffer);
			Kernel32.GlobalUnlock(hdib);

			// Only a complete page becomes an image; the DIB is freed in every case.
			if (rc == TwDef.TWRC_XFERDONE)
			{
				Dib.FlipBitMap(hdib, info.PixelType);
				image = ImageFromDib(hdib);
			}
			Kernel32.GlobalFree(hdib);
			return rc;
		}

		/// <summary>
		/// The source writes the page to a BMP file, which is read and removed.
		/// </summary>
		private short FilePage(TwImageInfo info, out Image image)
		{
			image = null;
			TwSetupFileXfer setup = new TwSetupFileXfer();
			setup.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
			setup.Format = TwDef.TWFF_BMP;
			short rc = Call(_srcId, TwDef.DG_CONTROL, TwDef.DAT_SETUPFILEXFER, TwDef.MSG_SET, ref setup);
			if (rc != TwDef.TWRC_SUCCESS)
				return rc;
			// The data argument is unused; the page goes to the file named in setup.
			rc = DSM_Entry(_appId, _srcId, TwDef.DG_IMAGE, TwDef.DAT_IMAGEFILEXFER, TwDef.MSG_GET, IntPtr.Zero);
			if (rc == TwDef.TWRC_XFERDONE)
			{
				// The page is copied and the file image disposed, so the file is no longer locked
				// when it is deleted.
				using (Image file = Image.FromFile(setup.FileName))
				{
					image = new Bitmap(file);
				}
			}
			// The file is removed whether or not the transfer succeeded.
			if (File.Exists(setup.FileName))
				File.Delete(setup.FileName);
			return rc;
		}

		private static Image ImageFromDib(IntPtr hdib)
		{
			IntPtr hbitmap = Dib.BitmapFromDib(hdib);
			Image image = Image.FromHbitmap(hbitmap);
			// The GDI bitmap handle is deleted once FromHbitmap has made the Image.
			Gdi32.DeleteObject(hbitmap);
			return image;
		}
	}
}
