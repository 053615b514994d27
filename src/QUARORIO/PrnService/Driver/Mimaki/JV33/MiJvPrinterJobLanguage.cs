/*
 * Builds the JV33 page header as a byte array of Mimaki commands written into memory. When the
 * page settings are not Mimaki-specific, a default Mimaki settings object is used, with only the
 * roll flag copied. The heater command is written only when the paper has its heater on, and feed
 * settings only when they are enabled. The other commands are always written, in a fixed order.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using System.IO;

	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Mimaki.JV33;
	using QUARORIO.PrnShared.Mimaki.JV33.CpAction;
	using QUARORIO.PrnService.Driver.Common;

	public class MiJvPrinterJobLanguage : MiPrinterJobLanguageBase
	{
		private MiCpPrintJobPageHwSettings _hwPage;

		public override void StartPage(string jobName, IcpPage page, IImageInfo imageInfo, IRasterObj rasterObj, ref byte[] outData)
		{
			base.StartPage(jobName, page, imageInfo, rasterObj, ref outData);

			this._hwPage = page.HwPageSettings as MiCpPrintJobPageHwSettings;
			if (this._hwPage == null)
			{
				this._hwPage = new MiCpPrintJobPageHwSettings();
				((QUARORIO.PrnShared.Common.CpAction.CpPrintJobPageHwSettings)this._hwPage).IsRoll = page.HwPageSettings.IsRoll;
			}

			// Both casts give null when the calibration settings are not JV types, and the
			// commands below then fail with a null reference.
			MiJvPrintMode printMode = page.HwPageSettings.HwCalisetSettings.Printmode as MiJvPrintMode;
			MiJvPaper paper = page.HwPageSettings.HwCalisetSettings.Paper as MiJvPaper;

			// page size in millimeters including margins
			int pageHeight = (int)((page.Size.height + this._margins.Top + this._margins.Bottom) * 25.4);
			// Inch sizes are scaled by 25.4 and truncated. For example, a 10 in width with 0.5 in
			// left and right margins gives 11 × 25.4 = 279.4, which becomes 279.
			int pageWidth = (int)((page.Size.width + this._margins.Left + this._margins.Right) * 25.4);

			MemoryStream memoryStream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(memoryStream))
			{
				if (paper.HeaterOn)
				{
					MiCommands.HeaterTemperature(writer, paper.PreHeater, paper.PrintHeater, paper.PostHeater, 0, paper.StandByTime, 0, paper.OffTime);
				}

				MiCommands.Init(writer);
				// Resolutions are read through the shared PrintMode type and narrowed to short for
				// the command.
				MiCommands.PlotMethod(writer, printMode.DotSize, (short)((QUARORIO.PrnShared.Printer.PrintMode)printMode).VerticalResolution, (short)((QUARORIO.PrnShared.Printer.PrintMode)printMode).HorizontalResolution, printMode.BandDivision, printMode.HighSpeed, printMode.BiDirectionalPrinting, printMode.OverPaint, printMode.LogicalSeek, printMode.WaveShape);
				MiCommands.PlotConditions(writer, printMode.RefreshLevel, this._hwPage.AutoCut, this._hwPage.DryingPerScan, this._hwPage.DryingPerFile, printMode.AdditionalColorPatern, paper.AbsorptionFan, this._margins);
				MiCommands.MediaFeedAmountAdjust(writer, printMode.MediaAjustDirection, printMode.MediaAjustLevel);
				MiCommands.HighSpeedProcessing(writer, printMode.HighSpeed);

				if (paper.FeedSettingsOn)
				{
					MiCommands.MediaFeedSettings(writer, this._hwPage.PreFeed, this._hwPage.MediaFeedMethod, paper.MediaFeedSpeed);
				}

				MiCommands.HeadUnit(writer, printMode.HeadUnit);
				MiCommands.PageSize(writer, pageHeight, pageWidth);
				MiCommands.HighSpeedProcessing(writer, printMode.HighSpeed);
				writer.Flush();
			}

			memoryStream.Flush();
			// ToArray still returns the buffer after the writer has closed the stream.
			outData = memoryStream.ToArray();
		}

		public override void EndPage(ref byte[] outData)
		{
			base.EndPage(ref outData);
		}
	}
}
