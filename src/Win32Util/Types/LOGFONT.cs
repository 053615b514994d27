/*
 * Mirrors the Win32 LOGFONT structure field for field, in sequence, so it can be marshalled to
 * native font calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Win32Util.Types
{
	/// <summary>
	/// Win32 LOGFONT, as Font.ToLogFont fills it and Font.FromLogFont reads it.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class LOGFONT
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public int lfWeight;
		public byte lfItalic;
		public byte lfUnderline;
		public byte lfStrikeOut;
		public byte lfCharSet;
		public byte lfOutPrecision;
		public byte lfClipPrecision;
		public byte lfQuality;
		public byte lfPitchAndFamily;
		/// <summary>
		/// The face name is a fixed 32-character buffer that includes its terminator, so longer
		/// names are cut to 31 characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName = string.Empty;
	}
}
