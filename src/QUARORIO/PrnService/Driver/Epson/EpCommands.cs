/*
 * Holds fixed printer byte sequences and assembles them into command streams. Each builder writes
 * through a BinaryWriter into a MemoryStream and returns ToArray, so every call yields a new
 * array. MakeEpCmd frames a payload as command bytes, then a little-endian length, then the
 * payload. GetResetSequence and GetCmdBytes wrap commands in packet-exit, initialise and
 * remote-mode blocks, with LoadDefaultValues placed between StartRemoteMode and
 * TerminateRemoteMode.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Epson
{
	/// <summary>
	/// Fields are shared static arrays. readonly fixes only the reference, so changing an element
	/// alters every sequence built afterwards.
	/// </summary>
	public class EpCommands
	{
		public static readonly int DC1BlockSize = 16 * 1024;

		public static readonly byte DC1 = 0x11;
		/// <summary>
		/// $00$00$00$1B$01@EJL 1284.4
		/// @EJL
		/// </summary>
		public static readonly byte[] ExitPacketMode = { 0x00, 0x00, 0x00, 0x1b, 0x01, 0x40, 0x45, 0x4a, 0x4c, 0x20, 0x31, 0x32, 0x38, 0x34, 0x2e,
															0x34, 0x0a, 0x40, 0x45, 0x4a, 0x4c, 0x20, 0x20, 0x20, 0x20, 0x20, 0x0a };
		public static readonly byte[] CRLF = new byte[] { 0x0D, 0x0A };
		public static readonly byte[] FF = new byte[] { 0x0C };

		//---- Command Sequences
		public static readonly byte[] Initialize = new byte[] { 0x1B, 0x40 };
		/// <summary>
		/// This has the same layout as MakeEpCmd output: a prefix, length 8 (08 00), then eight
		/// payload bytes. The three fields after TerminateRemoteMode use the same layout with
		/// lengths 1, 2 and 1.
		/// </summary>
		public static readonly byte[] StartRemoteMode = new byte[] { 0x1B, 0x28, 0x52, 0x08, 0x00, 0x00, 0x52, 0x45, 0x4D, 0x4F, 0x54, 0x45, 0x31 };
		public static readonly byte[] TerminateRemoteMode = new byte[] { 0x1B, 0x00, 0x00, 0x00 };
		public static readonly byte[] Switch2GraphicsMode = new byte[] { 0x1B, 0x28, 0x47, 0x01, 0x00, 0x01 };
		public static readonly byte[] SetColorMode = new byte[] { 0x1B, 0x28, 0x4B, 0x02, 0x00, 0x00, 0x02 };
		public static readonly byte[] SetMicroWeave = new byte[] { 0x1B, 0x28, 0x69, 0x01, 0x00, 0x01 };

		#region Dummy Job Definitions

		/// <summary>
		/// This is a two-byte header, length 4 (04 00) and four zero bytes. JobEnd carries a
		/// one-byte payload, and LoadDefaultValues has a zero length.
		/// </summary>
		public static readonly byte[] JobStartEmptyName = new byte[] {0x4A, 0x53, 04, 00, 00, 00, 00, 00 };


		public static readonly byte[] JobEnd = new byte[] { 0x4A, 0x45, 0x01,0x00,0x00 };

		public static readonly byte[] LoadDefaultValues = new byte[] { 0x4C, 0x44, 0x00, 0x00 };

		#endregion


		//---- Job Command Headers
		public static readonly byte[] JsHeader = new byte[] { 0x4A, 0x53 };
		public static readonly byte[] JhHeader = new byte[] { 0x4A, 0x48 };
		public static readonly byte[] JuHeader = new byte[] { 0x4A, 0x55 };

		public static readonly byte[] HdHeader = new byte[] { 0x48, 0x44 };


		public static readonly byte[] SetAutoCut = new byte[] { 0x41, 0x43, 0x02, 0x00, 0x00, 0x01 }; //Imprinting Setting 1-1
		public static readonly byte[] ResetAutoCut = new byte[] { 0x41, 0x43, 0x02, 0x00, 0x00, 0x00 };
		public static readonly byte[] SetACPaperSaving = new byte[] { 0x41, 0x43, 0x02, 0x00, 0x00, 0x41 };
		public static readonly byte[] SetACNoPaperSaving = new byte[] { 0x41, 0x43, 0x02, 0x00, 0x00, 0x40 }; //Imprinting Setting 1-2



		/// <summary>
		/// Unlike GetCmdBytes, the remote-mode block here only loads default values; no job is
		/// started or ended.
		/// </summary>
		public static byte[] GetResetSequence()
		{
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					writer.Write(EpCommands.ExitPacketMode);
					writer.Write(EpCommands.Initialize);
					writer.Write(EpCommands.StartRemoteMode);
					writer.Write(EpCommands.LoadDefaultValues);
					writer.Write(EpCommands.TerminateRemoteMode);

					return ms.ToArray();
				}
			}
		}


		public static byte[] MakeEpCmd(byte[] command)
		{
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					writer.Write(command);
					return ms.ToArray();
				}
			}
		}

		/// <summary>
		/// For a 4-byte value and lengthSize 2, the output is command, then 04 00, then the four
		/// bytes. Only the low lengthSize bytes of the length are written, so the payload must fit
		/// in them (at most 65535 bytes for 2).
		/// </summary>
		public static byte[] MakeEpCmd(byte[] command, byte[] value, int lengthSize = 2)
		{
			// An int has four bytes, so only sizes 1 to 4 are accepted; any other size throws a
			// plain Exception before any output is written.
			if (lengthSize <= 0 || lengthSize > 4)
			{
				throw new Exception();
			}
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					writer.Write(command);

					byte[] length = BitConverter.GetBytes(value.Length);
					if (!BitConverter.IsLittleEndian)
					{
						// length is written little endian
						Array.Reverse(length);
					}
					// The low byte comes first, so the first lengthSize bytes are the least
					// significant ones.
					for (var i = 0; i < lengthSize; i++)
					{
						writer.Write(length[i]);
					}

					writer.Write(value);
					return ms.ToArray();
				}
			}
		}

		public static byte[] MakeEpCmd(string command, byte[] value, int lengthSize = 2)
		{
			return MakeEpCmd(Encoding.ASCII.GetBytes(command), value, lengthSize);
		}

		public static byte[] MakeEpCmd(byte[] command, List<byte[]> values, int lengthSize = 2)
		{
			// Values are joined in list order and framed once, so the length covers all of them;
			// an empty list gives length 0.
			int length = 0;
			for (int i = 0; i < values.Count; i++)
			{
				length += values[i].Length;
			}

			byte[] combinedBytes = new byte[length];
			int offset = 0;
			for (int i = 0; i < values.Count; i++)
			{
				Buffer.BlockCopy(values[i], 0, combinedBytes, offset, values[i].Length);
				offset += values[i].Length;
			}
			return MakeEpCmd(command, combinedBytes, lengthSize);
		}

		public static byte[] MakeEpCmd(string command, List<byte[]> values, int lengthSize = 2)
		{
			return MakeEpCmd(Encoding.ASCII.GetBytes(command), values, lengthSize);
		}


		/// <summary>
		/// The standard command wrapped in standard escape sequence (used by HS)
		/// </summary>
		/// <param name="command"></param>
		/// <returns></returns>
		public static byte[] GetCmdBytes(byte[] command, bool cut = true)
		{
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					// Packet exit and initialise come first. The command then runs inside remote
					// mode and an open job, and with cut false the two auto-cut settings are sent
					// before it.
					writer.Write(EpCommands.ExitPacketMode);
					writer.Write(EpCommands.Initialize);
					writer.Write(EpCommands.Initialize);

					writer.Write(EpCommands.StartRemoteMode);

					writer.Write(EpCommands.JobStartEmptyName);

					if(!cut)
					{
						writer.Write(EpCommands.ResetAutoCut);
						writer.Write(EpCommands.SetACPaperSaving);
					}

					writer.Write(command);

					// Remote mode closes before FF and reopens only to load defaults and end the
					// job, so JobEnd follows the form feed.
					writer.Write(EpCommands.TerminateRemoteMode);

					writer.Write(EpCommands.Initialize);
					writer.Write(EpCommands.FF);

					writer.Write(EpCommands.StartRemoteMode);
					writer.Write(EpCommands.LoadDefaultValues);
					writer.Write(EpCommands.JobEnd);
					writer.Write(EpCommands.TerminateRemoteMode);
					writer.Write(EpCommands.Initialize);


					return ms.ToArray();
				}
			}
		}
	}
}
