/*
 * An indexer with no stored state maps each PrintStatus to a fixed RGB colour through one switch,
 * creating the Color value fresh on every read.
 */
using QUARORIO.CPTypes;
using System.Drawing;

namespace QUARORIO.CP.Definitions
{
	/// <summary>
	/// Maps a print job status to its display colour; any status not listed falls back to white.
	/// </summary>
	public class PrintStatus2Color
	{
		/// <summary>
		/// This is a read-only indexer, so callers write instance[status], and every instance
		/// returns the same colours.
		/// </summary>
		public Color this[PrintStatus status]
		{
			get
			{
				Color retColor;

				switch (status)
				{
					case PrintStatus.PrinterNotCalibrated:
						retColor = Color.FromArgb(255, 0, 0);
						break;

					// These five statuses share one colour.
					case PrintStatus.Processed:
					case PrintStatus.Printing:
					case PrintStatus.Calibrated:
					case PrintStatus.Ready:
					case PrintStatus.ReadyToPrintRequeuedFromHotFolder:
						retColor = Color.FromArgb(147, 254, 1);
						break;

					// Both pre-processing states share one colour.
					case PrintStatus.PreProcessed:
					case PrintStatus.PreProcess:
						retColor = Color.FromArgb(98, 142, 157);
						break;

					case PrintStatus.TestPageStrip:
						retColor = Color.FromArgb(221, 233, 1);
						break;

					case PrintStatus.Pause:
						retColor = Color.FromArgb(91, 195, 243);
						break;

					case PrintStatus.ManualIntervention:
						retColor = Color.FromArgb(255, 128, 0);
						break;

					// Aborted and Printed share the same green.
					case PrintStatus.Aborted:
						retColor = Color.FromArgb(40, 172, 23);
						break;

					case PrintStatus.Printed:
						retColor = Color.FromArgb(40, 172, 23);
						break;

					// This also catches integer values cast to PrintStatus that name no enum
					// member.
					default:
						retColor = Color.White;
						break;
				}

				return retColor;
			}
		}
	}
}
