/*
 * Holds remote-mode command arrays and builds a complete dummy job as one byte array.
 * GetDummyJobSequence writes the remote-mode job setup, then switches to graphics mode for a run
 * of raster setting commands. It then feeds the page and reopens remote mode to load defaults and
 * end the job. With nestedJob true, the leading packet exit and initialise are left out.
 */
using System.IO;

namespace QUARORIO.PrnService.Driver.Epson
{
	public class EpScpCommands
	{
		public static readonly byte[] JxCmdBegin = new byte[] { 0x4A, 0x58 };

		/// <summary>
		/// These are the same bytes as EpScsCommands.NozzlePattern.
		/// </summary>
		public static readonly byte[] NozzlePattern = new byte[] { 0x4E, 0x43,
																   0x02, 0x00,
																   0x00, 0x00 };

		//print normal cleaning
		public static readonly byte[] NormalClean = new byte[] { 0x43, 0x48, //command
																 0x04, 0x00, //length
																 0x00, 0xF0, //parameter0  0xf0 means normal cleaning, 0x10 means medium cleaning
																 0x00, 0x00  //parameter1
															   };

		/// <summary>
		/// Dummy job
		/// </summary>
		/// <param name="nestedJob"></param>
        /// <param name="cut"></param>
        /// <returns></returns>
        public static byte[] GetDummyJobSequence(bool nestedJob, bool cut)
		{
			using (var ms = new MemoryStream())
			{
				using (var writer = new BinaryWriter(ms))
				{
					if (!nestedJob)
					{
						writer.Write(EpCommands.ExitPacketMode);
						writer.Write(EpCommands.Initialize);
					}

					//Start Remote
					writer.Write(EpCommands.StartRemoteMode);

					//Start Job
					writer.Write(EpCommands.JobStartEmptyName);

					//MI
                    writer.Write(EpCommands.MakeEpCmd("MI", new byte[] { 0x00, 0x01, 0x8E, 0x63 }));

					//EX
					writer.Write(EpCommands.MakeEpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x05, 0x00 }));
					// Each MakeEpCmd call here uses the default two-byte length; for example, the
					// six-byte EX payload gets length bytes 06 00.
					writer.Write(EpCommands.MakeEpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x14, 0x00 }));

					//AC
					writer.Write(EpCommands.MakeEpCmd("AC", new byte[] { 0x00, (byte)(cut ? 0x01 : 0x00) }));
					// With the preceding AC call, this yields the SetAutoCut or ResetAutoCut bytes
					// (depending on cut), followed by the SetACNoPaperSaving bytes.
					writer.Write(EpCommands.MakeEpCmd("AC", new byte[] { 0x00, 0x40 }));

					//PP
					writer.Write(EpCommands.MakeEpCmd("PP", new byte[] { 0x00, 0x03, 0x00 }));

					//FM
					writer.Write(EpCommands.MakeEpCmd("FM", new byte[] { 0x00, 0x00 }));

					// The raster commands below are written outside remote mode, directly after
					// TerminateRemoteMode.
					writer.Write(EpCommands.TerminateRemoteMode);
					writer.Write(EpCommands.Switch2GraphicsMode);

					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x55 }, new byte[] { 0x02, 0x02, 0x02, 0x60, 0x09 }));
					writer.Write(new byte[] { 0x1B, 0x55, 0x00 });
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x43 }, new byte[] { 0x0F, 0x00, 0x00, 0x00 })); //C
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x63 }, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }));
					// This call and the next produce the same bytes as EpCommands.SetColorMode and
					// SetMicroWeave.
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x4B }, new byte[] { 0x00, 0x02 }));
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x69 }, new byte[] { 0x01 }));
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x6D }, new byte[] { 0x70, 0x00, 0x00, 0x00 }));
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x65 }, new byte[] { 0x00, 0x15 }));
					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x44 }, new byte[] { 0x60, 0x09, 0x02, 0x02 }));

					writer.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x53 }, new byte[] { 0x0F, 0x00, 0x00, 0x00, 0x0F, 0x00, 0x00, 0x00 }));

					// This is written as raw bytes with the length already included: 04 00 and a
					// four-byte payload, as is the next line.
					writer.Write(new byte[] { 0x1B, 0x28, 0x76, 0x04, 0x00, 0x01, 0x00, 0x00, 0x00 });
					writer.Write(new byte[] { 0x1B, 0x28, 0x24, 0x04, 0x00, 0x00, 0x00, 0x00, 0x00 });
					writer.Write(new byte[] { 0x1B, 0x69, 0x00, 0x01, 0x02, 0x03, 0x00, 0x01, 0x00, 0xFE, 0x00, 0x0D });
					// FF ends the graphics page before Initialize and the second remote-mode
					// block.
					writer.Write(EpCommands.FF);
					writer.Write(EpCommands.Initialize);

					//Start Remote
					writer.Write(EpCommands.StartRemoteMode);

					//End Job
					writer.Write(EpCommands.LoadDefaultValues);
					// LoadDefaultValues comes before JobEnd inside the same remote block, in the
					// same order as GetCmdBytes.
					writer.Write(EpCommands.JobEnd);

					writer.Write(EpCommands.TerminateRemoteMode);
					writer.Write(EpCommands.Initialize);

					return ms.ToArray();
				}
			}
		}
	}
}
