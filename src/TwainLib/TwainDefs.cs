/*
 * Identifiers Twain passes to DSM_Entry as data group, data argument type and message, the return
 * codes it tests, and the capability and container values it writes. The structures mirror TWAIN's
 * C structures; two-byte packing keeps their field offsets as the source manager expects. Value
 * types travel through Twain.Call, while TwIdentity, a class, is passed directly.
 */
using System;
using System.Runtime.InteropServices;

namespace MinoTia.Imaging.TwainLib
{
	/// <summary>
	/// TWAIN 1.x constants and structures (two-byte packing, as the specification lays them out).
	/// </summary>
	internal static class TwDef
	{
		/// <summary>
		/// Data groups are int because DSM_Entry takes a 32-bit group.
		/// </summary>
		public const int DG_CONTROL = 0x0001;
		public const int DG_IMAGE = 0x0002;

		public const short DAT_CAPABILITY = 0x0001;
		public const short DAT_EVENT = 0x0002;
		public const short DAT_IDENTITY = 0x0003;
		public const short DAT_PARENT = 0x0004;
		public const short DAT_PENDINGXFERS = 0x0005;
		public const short DAT_SETUPMEMXFER = 0x0006;
		public const short DAT_SETUPFILEXFER = 0x0007;
		public const short DAT_USERINTERFACE = 0x0009;
		/// <summary>
		/// Identifiers from 0x0100 up belong to the image data group.
		/// </summary>
		public const short DAT_IMAGEINFO = 0x0101;
		public const short DAT_IMAGEMEMXFER = 0x0103;
		public const short DAT_IMAGENATIVEXFER = 0x0104;
		public const short DAT_IMAGEFILEXFER = 0x0105;

		public const short MSG_GET = 0x0001;
		public const short MSG_GETDEFAULT = 0x0003;
		public const short MSG_SET = 0x0006;
		public const short MSG_RESET = 0x0007;
		public const short MSG_XFERREADY = 0x0101;
		public const short MSG_CLOSEDSREQ = 0x0102;
		public const short MSG_CLOSEDSOK = 0x0103;
		public const short MSG_DEVICEEVENT = 0x0104;
		public const short MSG_OPENDSM = 0x0301;
		public const short MSG_CLOSEDSM = 0x0302;
		public const short MSG_OPENDS = 0x0401;
		public const short MSG_CLOSEDS = 0x0402;
		public const short MSG_USERSELECT = 0x0403;
		public const short MSG_DISABLEDS = 0x0501;
		public const short MSG_ENABLEDS = 0x0502;
		public const short MSG_PROCESSEVENT = 0x0601;
		public const short MSG_ENDXFER = 0x0701;

		/// <summary>
		/// Codes not listed here count as failure where Twain compares them.
		/// </summary>
		public const short TWRC_SUCCESS = 0;
		public const short TWRC_CANCEL = 3;
		public const short TWRC_NOTDSEVENT = 5;
		public const short TWRC_XFERDONE = 6;

		public const short CAP_XFERCOUNT = 0x0001;
		public const short ICAP_XFERMECH = 0x0103;
		public const short CAP_FEEDERENABLED = 0x1002;

		/// <summary>
		/// SetCapability writes one of these item types into a one-value container.
		/// </summary>
		public const short TWON_ONEVALUE = 5;
		public const short TWTY_INT16 = 1;
		public const short TWTY_UINT16 = 4;
		public const short TWTY_BOOL = 6;
		public const short TWFF_BMP = 2;
		/// <summary>
		/// Together these say the application owns the strip buffer and TheMem is a plain pointer.
		/// </summary>
		public const int TWMF_APPOWNS = 0x0001;
		public const int TWMF_POINTER = 0x0008;
		public const short TWLG_ENGLISH = 2;
		public const short TWCY_USA = 1;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	internal struct TwVersion
	{
		public short MajorNum;
		public short MinorNum;
		public short Language;
		public short Country;
		/// <summary>
		/// Fixed 34-byte strings hold at most 33 characters plus the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string Info;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	internal class TwIdentity
	{
		/// <summary>
		/// Written by the source manager when it opens or reports an identity.
		/// </summary>
		public int Id;
		public TwVersion Version;
		public short ProtocolMajor;
		public short ProtocolMinor;
		public int SupportedGroups;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string Manufacturer;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
		public string ProductName;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwUserInterface
	{
		/// <summary>
		/// Short-sized TWAIN booleans: 1 for true, 0 for false.
		/// </summary>
		public short ShowUI;
		public short ModalUI;
		public IntPtr ParentHand;
	}

	/// <summary>
	/// The window message handed to the source: Windows' MSG.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct TwMsg
	{
		public IntPtr hwnd;
		public int message;
		public IntPtr wParam;
		public IntPtr lParam;
		public int time;
		public int x;
		public int y;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwEvent
	{
		public IntPtr EventPtr;
		/// <summary>
		/// Filled by the source with one of the MSG_ codes that PassMessage maps.
		/// </summary>
		public short Message;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwPendingXfers
	{
		/// <summary>
		/// 0 means no page is left; -1 means the source does not know how many remain.
		/// </summary>
		public short Count;
		public int EOJ;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwImageInfo
	{
		public int XResolution;
		public int YResolution;
		public int ImageWidth;
		public int ImageLength;
		public short SamplesPerPixel;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public short[] BitsPerSample;
		public short BitsPerPixel;
		public short Planar;
		/// <summary>
		/// Handed to Dib.FlipBitMap in the memory transfer.
		/// </summary>
		public short PixelType;
		public short Compression;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwCapability
	{
		public short Cap;
		public short ConType;
		/// <summary>
		/// Global memory holding the one-value container built by SetCapability.
		/// </summary>
		public IntPtr Handle;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwSetupMemXfer
	{
		public int MinBufSize;
		public int MaxBufSize;
		/// <summary>
		/// The only size Twain uses, for its strip buffer.
		/// </summary>
		public int Preferred;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	internal struct TwImageMemXfer
	{
		public short Compression;
		/// <summary>
		/// Written by the source per strip; MemoryPage uses BytesPerRow, Rows and YOffset.
		/// </summary>
		public int BytesPerRow;
		public int Columns;
		public int Rows;
		public int XOffset;
		public int YOffset;
		public int BytesWritten;
		/// <summary>
		/// Flags, Length and TheMem describe the buffer the application supplies.
		/// </summary>
		public int Flags;
		public int Length;
		public IntPtr TheMem;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	internal struct TwSetupFileXfer
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string FileName;
		public short Format;
		public short VRefNum;
	}
}
