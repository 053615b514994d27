/*
 * Turns one page's job, paper, print mode and image settings into an HTM parameter XML document,
 * logs it and creates the native Epson print interface over the job stream. The constructor first
 * requires an HTMSally print mode and paper and the Color mode. The four job and page methods then
 * pass straight through to that interface, and Dispose releases it. Callers run StartJob,
 * StartPage, EndPage and EndJob in that order.
 */
using System;
using System.Xml;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Epson.HTM2;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.Tools.XML;
using BasicTools.Logging;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Epson.SCP20500.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Epson;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
	#region HtmPrintSally
	internal class EpHtmSally : IEpPrintInterface, IDisposable
	{
		/// <summary>
		/// Set once at the end of the constructor; Dispose sets it back to null.
		/// </summary>
		protected IEpsonPrintInterface _epPrint;

		/// <summary>
		/// Checks come before any XML is written. A wrong print mode or paper type throws
		/// ArgumentException, and any color mode other than Color throws a plain Exception.
		/// </summary>
		public EpHtmSally (IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, byte[] hid)
		{
			var s = page.HwPageSettings.HwCalisetSettings;	
			if (! (s.Printmode is IEpHtmSallyPrintMode)) {
				throw new ArgumentException ("No Epson HTMSally PrintMode");
			}
			var emx = (s.Printmode as IEpHtmSallyPrintMode);

			if (! (s.Paper is IEpHtmSallyPaper)) {
				throw new ArgumentException ("No Epson HTMSally Paper");
			}
			var paper = (s.Paper as IEpHtmSallyPaper);

			if (emx.ColorMode != EpColorModeEnum.Color)
				throw new Exception ("The Color Mode is not supported yet.");

			// The print mode's PhotoBlack flag picks the paper's HtmIdPb or HtmIdMb. A zero id
			// falls back to the paper's BaseMedia number, so PhotoBlack with HtmIdPb = 0 writes
			// (int)BaseMedia as MediaId.
			int mediaId = 0;
			if (emx.PhotoBlack) {
				mediaId = paper.HtmIdPb;
			}
			else {
				mediaId = paper.HtmIdMb;
			}
			if (mediaId == 0)
				mediaId = (int) paper.BaseMedia;


			var xml = new XmlTextWriterString();
			xml.WriteStartDocument();
			xml.WriteStartElement("HTM");

			// InstalledPrinterInfo must be the first.
			xml.WriteStartElement ("PrinterInformation");
			{
				// The cast requires the page settings to be CpPrintJobPageHwSettings; any other
				// type throws InvalidCastException.
				var printerName = ((CpPrintJobPageHwSettings) page.HwPageSettings).PrinterName;
				xml.WriteElementString ("InstalledPrinterType",	printerName);
			}
			xml.WriteEndElement ();

			// Job Information
			xml.WriteStartElement ("JobInformation");
			{
				xml.WriteElementString ("JobName",			job.JobName);
				xml.WriteElementString ("UserName", 		Environment.UserName);
				xml.WriteElementString ("HostName", 		Environment.MachineName);
				xml.WriteElementString ("Vendor",			"ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr);
				// The OS value is "WinNT" plus the first three characters of the OS version, so
				// version 6.2.9200 gives "WinNT6.2".
				xml.WriteElementString ("OS",				"WinNT" + Environment.OSVersion.Version.ToString().Substring(0,3));

				xml.WriteElementString ("MediaInfo",		page.HwPageSettings.HwCalisetSettings.Paper.Name);

				// Written as "1" only when BiDir is ON and "0" otherwise, unlike the booleans
				// below, which are written as "True" or "False".
				xml.WriteElementString ("BiDir",			emx.BiDir == BiDirection.ON ? "1" : "0");
				// The bit depth is fixed at 2 whatever the print mode.
				int bitPerPixel = 2;
				xml.WriteElementString ("BitPerPixel",		bitPerPixel.ToString());
				xml.WriteElementString ("InputResolutionH",	emx.HorizontalResolution.ToString());
				xml.WriteElementString ("InputResolutionV",	emx.VerticalResolution.ToString());
				xml.WriteElementString ("ResolutionH",		emx.HtResolutionH.ToString());
				xml.WriteElementString ("ResolutionV",		emx.HtResolutionV.ToString());
				// XmlConvert writes numbers culture-invariantly, so sizes always use '.' as the
				// decimal separator whatever the machine's locale.
				xml.WriteElementString ("PaperSizeX",		XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
				xml.WriteElementString ("PaperSizeY",		XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));
				xml.WriteElementString ("PaperPath",		job.PaperPath);
				xml.WriteElementString ("HorizontalBorderless",	job.HorizontalBorderless.ToString());
				xml.WriteElementString ("VerticalBorderless",	job.VerticalBorderless.ToString());
				xml.WriteElementString ("JobSizeX",			XmlConvert.ToString(page.JobSize.width));
				xml.WriteElementString ("JobSizeY",			XmlConvert.ToString(page.JobSize.height));

				// Output
				xml.WriteElementString ("OutputChannels",		emx.OutputChannels.ToString());
				xml.WriteElementString ("PixelWidth",			imageInfo.Width.ToString());
				xml.WriteElementString ("PixelHeight",			imageInfo.Height.ToString());
			}
			xml.WriteEndElement ();


			// Printmode
			xml.WriteStartElement ("PrintModeConfig");
			{
				xml.WriteElementString ("QuarorioPrintMode",			emx.QuarorioPrintMode.ToString());
				// True only when the page's proof style is DotProof.
				bool dotProof = page.ProofStyle == ProofType.DotProof;
				xml.WriteElementString ("DotProof",				dotProof.ToString());

				xml.WriteElementString ("MediaId",				mediaId.ToString());

				xml.WriteElementString ("MicroWeave",			emx.GetMicroWeave().ToString());
			}
			xml.WriteEndElement ();


			// Printer Media Settings
			xml.WriteStartElement ("PrinterMediaSettings");

			// The advanced paper must implement IEpCpAdvancedPaper. Unlike print mode and paper,
			// this is not checked up front, so another type fails on the first property read
			// below.
			var advancedPaperSettings = page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;
			{
				xml.WriteElementString ("DryingScan",			advancedPaperSettings.DryingScan.ToString());
				xml.WriteElementString ("PlatenGap",			advancedPaperSettings.PlatenGapInt.ToString());
				xml.WriteElementString ("PaperFeed",			advancedPaperSettings.FeedingAdjustmentOffset.ToString());
				xml.WriteElementString ("PaperFeedAdjust",		advancedPaperSettings.FeedingAdjustment.ToString());
				// The enum is written as its numeric value, not its name.
				xml.WriteElementString ("PaperFeedAdjustmentMode",	((int)advancedPaperSettings.PaperFeedAdjustmentMode).ToString());
				xml.WriteElementString ("PaperThickness",		XmlConvert.ToString(advancedPaperSettings.PaperThickness));
				xml.WriteElementString ("RollTension",			advancedPaperSettings.RollTensionInt.ToString());
                xml.WriteElementString("Vacuum", advancedPaperSettings.Vacuum.ToString());
			}
			xml.WriteEndElement ();

			
			xml.WriteEndElement();
			xml.WriteEndDocument();

			xml.Close();
			string	xmlString = xml.GetXml();
			// The parameters are logged under "HTM2Parameters" before the interface is created, so
			// they are on record even if creation fails.
			Logging.Log(xmlString, ColorProofProductThread.EpsonDriver, "HTM2Parameters");

			_epPrint = EpsonHtHtmManaged.CreateHtm (stream, xmlString, false);
		}

		#region Implementation of IEpPrintInterface
		/// <summary>
		/// Each method here returns the native interface's result unchanged; EpHwLayerJob turns a
		/// false result into a ProcessingException.
		/// </summary>
		public bool StartJob()
		{
			return _epPrint.StartJob();
		}

		public bool StartPage()
		{
			return _epPrint.StartPage();
		}

		public bool EndPage(bool normal)
		{
			return _epPrint.EndPage(normal);
		}

		public bool EndJob()
		{
			return _epPrint.EndJob();
		}
		#endregion

		#region Implementation of IEpPrintInterface
		/// <summary>
		/// EpHwLayerJob hands this to the raster front end through SetPrintInterface, so raster
		/// output goes to the same native job.
		/// </summary>
		public IEpsonPrintInterface EpPrint { get { return _epPrint; } }
		#endregion

		/// <summary>
		/// The field is nulled after the first call, so a second Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			if (_epPrint != null) {
				((IDisposable)_epPrint).Dispose();		_epPrint = null;
			}
		}
	}
	#endregion
}
