/*
 * Builds the printer-side setup for one print job on this Epson printer family and supplies the
 * device class that creates its job objects. It offers two adapters over the native wrapper
 * returned by EpsonHtHtmManaged. EpHt describes the job in a small HT XML document and surrounds
 * each page with raw command bytes it builds itself. EpHtm describes the job, print mode and media
 * in a fuller HTM XML document and passes page calls straight through to the wrapper. Both map
 * StartJob, StartPage, EndPage and EndJob onto the wrapper and release it in Dispose. EpHwDevice
 * overrides factory hooks and copies queue operations onto the measurement queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using QUARORIO.PrnService.Driver.Epson.SCPx300;
using QUARORIO.PrnService.Driver.Epson.SCPxBase;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Epson.SCPx300.Api;
using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
	/// <summary>
	/// Adapter for the HT path: the constructor creates the native wrapper from an XML description,
	/// and StartPage/EndPage add start and end command sequences around the wrapper's own page
	/// calls.
	/// </summary>
	internal class EpHt : IEpPrintInterface, IDisposable
	{
		/// <summary>
		/// When true, the start and end sequences leave out the packet-mode exit, the initialize
		/// commands, the JX job-information block and the load-defaults command, but still enter
		/// and leave remote mode.
		/// </summary>
		protected bool _isMeasurementJob;
		protected IEpsonPrintInterface _epPrint;
		protected IcpPrintJob _job;        
		protected IcpPage _page;
		protected IImageInfo _imageInfo;
		protected IDualStream _stream;
		protected  bool _autoCut;
		/// <summary>
		/// Label offset in millimetres, subtracted from the job height when page length and image
		/// height are computed.
		/// </summary>
		protected double _labeOffsetY;
		/// <summary>
		/// Directory of this assembly, set once by the static constructor; GetStartSequence reads
		/// the binary EX payload file from here.
		/// </summary>
		private static string s_dllDirectory;

		/// <summary>
		/// Base resolution the HT driver uses when preparing the data sent to print.
		/// </summary>
		private const ushort _epPrintResolution = 2400;

		/// <summary>
		/// Runs before the first EpHt is used. It throws if the assembly reports no location, which
		/// is the case for an assembly loaded from a byte array, because the payload file could not
		/// be found without it.
		/// </summary>
		static EpHt()
		{
			string  epsonDriverDll = System.Reflection.Assembly.GetExecutingAssembly().Location;
			if (string.IsNullOrEmpty(epsonDriverDll))
			{
				throw new ApplicationException("unknown executing assembly name EpHt::EpHt()");
			}
			s_dllDirectory = Path.GetDirectoryName(epsonDriverDll);	
		}		

		/// <summary>
		/// Stores the page context for the later start sequence, writes the HT XML and creates the
		/// wrapper. The print mode must be an EpPrintMode, otherwise printMode is null and the
		/// property reads below throw.
		/// </summary>
		public EpHt( IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, bool labelJob, 
			double labeOffsetY, bool autoCut, bool usingMeasurementProtocol, bool isPaperFeedAdjustment, string installedPrinterType)
		{
			var printMode = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
			Debug.Assert(printMode != null, "printMode != null");

			_job = job;
			_page = page;
			_imageInfo = imageInfo;
			_stream = stream;
			_autoCut = autoCut;
			_labeOffsetY = labeOffsetY;
			XmlTextWriterString writer = new XmlTextWriterString();
			writer.WriteStartDocument();
			writer.WriteStartElement("HT");
			writer.WriteElementString("JobName", job.JobName);
			writer.WriteElementString("InstalledPrinter", installedPrinterType);
			writer.WriteElementString("IsPaperFeedAdjustment", isPaperFeedAdjustment.ToString());
			if (isPaperFeedAdjustment)
			{
				// Integer ratio of HT vertical resolution to input vertical resolution, e.g. 1440
				// / 720 = 2. It is written only for paper-feed adjustment jobs.
				int verticalScale = printMode.HtResolutionV/printMode.VerticalResolution;
				writer.WriteElementString("VerticalScale", verticalScale.ToString());
			}
			writer.WriteElementString("IsLabelJob", labelJob.ToString());
			writer.WriteElementString("OutputChannels", printMode.ChannelCount.OutputChannels.ToString());
			writer.WriteElementString("OutputBitDepth", printMode.OutputBitDepth.ToString());
			writer.WriteElementString("PhotoBlack", printMode.PhotoBlack.ToString());
			writer.WriteElementString("PaperPath", job.PaperPath);
			writer.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
			writer.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Close();
			var xml = writer.GetXml();
			_isMeasurementJob = usingMeasurementProtocol;
			// The wrapper writes to the same stream that the raw start and end sequences are sent
			// through, so the command bytes and page data end up in one output.
			_epPrint = EpsonHtHtmManaged.CreateHt(stream, xml);
		}

		public bool StartJob()
		{
			return _epPrint.StartJob();
		}

		public bool StartPage()
		{
			// The start sequence has to reach the printer before the wrapper starts the page.
			// Because of &&, the wrapper's StartPage is skipped when sending fails.
			var startSeq = GetStartSequence();
			return _epPrint.SendBytes(startSeq) && _epPrint.StartPage();
		}

		/// <summary>
		/// The wrapper finishes the page first and the end sequence follows it. If the wrapper
		/// reports failure, the end sequence is not sent and false is returned.
		/// </summary>
		public bool EndPage(bool normal)
		{
			if (!_epPrint.EndPage(normal))
			{
				return false;
			}
			byte[] endSeq = GetEndSequence(normal);
			return _epPrint.SendBytes(endSeq);
		}

		public bool EndJob() 
        {
            return _epPrint.EndJob();
        }

		public IEpsonPrintInterface EpPrint
		{
			get { return _epPrint; }
		}

		/// <summary>
		/// Clearing the field after disposal makes a second Dispose call do nothing.
		/// </summary>
		public void Dispose()
		{
			_epPrint?.Dispose();
			_epPrint = null;
		}
		/// <summary>
		/// Cuts the string to at most maxLength characters and encodes it as ASCII, so characters
		/// outside ASCII become '?'. A null value gives an empty array.
		/// </summary>
		static byte[] LimitLenEncode(string value, int maxLength)
		{
			var trunc = value?.Substring(0, Math.Min(value.Length, maxLength));
			return Encoding.ASCII.GetBytes(trunc ?? string.Empty);
		}

		/// <summary>
		/// Builds one page's start sequence in memory. In order it sends the job header, then the
		/// media and feed settings in remote mode, then the graphics-mode setup with resolution,
		/// page length, margins, print mode and image size. Every value in millimetres is converted
		/// to dots as mm / 25.4 * dpi and truncated.
		/// </summary>
		protected virtual byte[] GetStartSequence()
		{
			var paper = _page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;			
			var printMode = _page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;			
			var advPaper = _page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;
			byte[] startSeq = null;
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter data = new BinaryWriter(stream))
				{
					// Measurement jobs start directly with remote mode; all other jobs first send
					// the DC1 block, leave packet mode and initialize twice.
					if (!_isMeasurementJob)
					{
						data.Write(Enumerable.Repeat(EpCommands.DC1, EpCommands.DC1BlockSize).ToArray());
						data.Write(EpCommands.ExitPacketMode);
						data.Write(EpCommands.Initialize);
						data.Write(EpCommands.Initialize);
					}
					data.Write(EpCommands.StartRemoteMode);

					if (!_isMeasurementJob)
					{
						// Two zero bytes placed before the sub-commands of the JX block. Each
						// sub-command is built with a one-byte length, and the whole JX command
						// with a two-byte length.
						var codeValues = new byte[2];
						var lenCode = EpCommands.MakeEpCmd(new byte[] { 0x01 }, new byte[] { 0x01 }, 1);
						var lenCG = EpCommands.MakeEpCmd(new byte[] { 0x02 }, new byte[] { 0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00 }, 1);
						var lenPI = EpCommands.MakeEpCmd(new byte[] { 0x08 }, EpsonJobIdManaged.ConvertJobName(_job.JobName), 1);
						var idCommand = EpCommands.MakeEpCmd(new byte[] { 0x20 }, new List<byte[]> { new byte[]{EpsonJobIdManaged.JobIdType},
							BitConverter.GetBytes(EpsonJobIdManaged.JobIdDword), EpsonJobIdManaged.ConvertJobName(_job.JobName) }, 1);
						var lenUM = EpCommands.MakeEpCmd(new byte[] { 0x0c }, LimitLenEncode(Environment.UserName, EpsonBaseManaged.OwnerNameLen), 1);
						var lenHM = EpCommands.MakeEpCmd(new byte[] { 0x0d }, LimitLenEncode(Environment.MachineName, EpsonBaseManaged.HostNameLen), 1);
						var lenPG = EpCommands.MakeEpCmd(new byte[] { 0x0F }, new byte[] { 0x01, 0x00 }, 1);
						// Takes the first three characters of the OS version string, e.g. version
						// 6.2.9200.0 gives "WinNT6.2".
						var osName = "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3);
						var vendorName = "ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr;
						var lenVL = EpCommands.MakeEpCmd(new byte[] { 0x18 }, LimitLenEncode(vendorName, EpsonBaseManaged.VendorNameLen), 1);
						var lenOS = EpCommands.MakeEpCmd(new byte[] { 0x17 }, LimitLenEncode(osName, EpsonBaseManaged.OsNameLen), 1);
						var lenMD = EpCommands.MakeEpCmd(new byte[] { 0x19 }, LimitLenEncode(paper.Name, EpsonBaseManaged.MediaNameLen), 1);
						var jxCommands = new List<byte[]> { codeValues, lenCode, lenCG, lenPI, idCommand, lenUM, lenHM, lenPG, lenVL, lenOS, lenMD };
						data.Write(EpCommands.MakeEpCmd("JX", jxCommands, lengthSize: 2));
					}

					// The HT paper id depends on the black ink in use. An id of 0 means the paper
					// has no HT mapping, so the job is aborted before any bytes are sent.
					byte paperTypeId = (byte)(printMode.PhotoBlack ? paper.HtIdPb : paper.HtIdMb);
					if (paperTypeId == 0)
					{
						throw new Exception(); //the paper type is not supported by HT driver. HT driver has own paper types set.
					}
					data.Write(EpCommands.MakeEpCmd("MI", new byte[] { 0x00, 0x01, paperTypeId, 0x63 }, 2));

					if (_job.VerticalBorderless)
						data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x84, 0x01 }, 2));
					else
						data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x84, 0x00 }, 2));

					// Each advanced-paper setting goes out as one byte in its own SN command;
					// tensVal is reused for roll tension, platen gap, feed adjustment and feed
					// offset in turn.
					byte tensVal = (byte)advPaper.RollTensionInt;
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x89, tensVal }, 2));
					tensVal = (byte)advPaper.PlatenGapInt;
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x01, tensVal }, 2));
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x08, 0x01 }, 2));
					tensVal = (byte)advPaper.FeedingAdjustment;
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x04, tensVal }, 2));
					tensVal = (byte)advPaper.FeedingAdjustmentOffset;
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x82, tensVal }, 2));
					// http://download.support.epson.net/pl/command/2013/07/1998/1998_spec.pdf
					tensVal = (byte)(0.8 + (advPaper.Vacuum / 1.68));
					// Vacuum is divided by 1.68, 0.8 is added, and the result is truncated and
					// then clamped to 1..85. For example, 42 gives 25.8, sent as 25; 0 gives 0,
					// raised to 1; 200 gives 119, lowered to 85. Because tensVal is a byte, the <=
					// 0 branch only catches 0.
					if (tensVal > 85)
						tensVal = 85;
					else if (tensVal <= 0)
						tensVal = 1;
					data.Write(EpCommands.MakeEpCmd("SN", new byte[] { 0x00, 0x05, tensVal }, 2));
					// Thickness is sent in tenths as a 16-bit little-endian value after a zero
					// byte, e.g. 30.5 gives 305, sent as low byte 49 and high byte 1.
					var thicknessValue = new byte[3];
					thicknessValue[0] = 0x00;
					thicknessValue[1] = (byte)((int)(advPaper.PaperThickness * 10) % 256);
					thicknessValue[2] = (byte)((int)(advPaper.PaperThickness * 10) / 256);
					data.Write(EpCommands.MakeEpCmd("PH", thicknessValue, 2));

					if (_job.HorizontalBorderless)
						data.Write(EpCommands.MakeEpCmd("FP", new byte[] { 0x00, 0xDC, 0xFF }, 2));
					else
						data.Write(EpCommands.MakeEpCmd("FP", new byte[] { 0x00, 0x00, 0x00 }, 2));
					data.Write(EpCommands.MakeEpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x05, 0x00 }, 2));
					data.Write(EpCommands.MakeEpCmd("EX", new byte[] { 0x00, 0x00, 0x00, 0x00, 0x14, 0x00 }, 2));
					data.Write(EpCommands.MakeEpCmd("AC", new byte[] { 0x00, (byte)(_autoCut ? 0x01 : 0x00) }, 2));
					data.Write(EpCommands.MakeEpCmd("AC", new byte[] { 0x00, 0x40 }, 2));
					// Only the exact, case-sensitive string "ManualFeed" selects the 0x02 path;
					// every other value, including null, selects 0x03.
					if (_job.PaperPath == "ManualFeed")
						data.Write(EpCommands.MakeEpCmd("PP", new byte[] { 0x00, 0x02, 0x00 }, 2));
					else
						data.Write(EpCommands.MakeEpCmd("PP", new byte[] { 0x00, 0x03, 0x00 }, 2));

					var emulSet = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x37, 0x00 };
					// The payload file is read from disk on every start sequence. If it is
					// missing, File.ReadAllBytes throws and StartPage fails with that exception.
					var emulSetMtr = File.ReadAllBytes(Path.Combine(s_dllDirectory, "MTR_7E20B0B1A36_1.bin"));
					data.Write(EpCommands.MakeEpCmd("EX", new List<byte[]> { emulSet, emulSetMtr }, 2));
					data.Write(EpCommands.MakeEpCmd("FM", new byte[] { 0x00, 0x00 }, 2));
					// Remote mode has to be closed before switching to graphics mode; all later
					// commands are ESC graphics commands.
					data.Write(EpCommands.TerminateRemoteMode);
					data.Write(EpCommands.Switch2GraphicsMode);
					// lenge is the smaller of the two HT resolutions. With H = 1440 and V = 720,
					// the specification byte is 2400 / 720 = 3 (integer division), the ink-shot
					// byte is 3 and the main-scan byte is 2400 / 1440 = 1.
					var lenge = printMode.HtResolutionV;
					if (lenge > printMode.HtResolutionH)
						lenge = printMode.HtResolutionH;
					byte reso = 0x09;
					var tmpSpcificationResolution = (byte)(2400 / lenge);
					var energyConsumption = (byte)0x60;
					var tmpInkShot = (byte)(_epPrintResolution / printMode.HtResolutionV);
					var tmpMainScanDPI = (byte)(_epPrintResolution / printMode.HtResolutionH);
					var tempData2 = new byte[] { tmpSpcificationResolution, tmpInkShot, tmpMainScanDPI, energyConsumption, reso };
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1b, 0x28, 0x55 }, tempData2, 2));
					// Bidirectional ON is sent as 0x00 and every other BiDir value as 0x01.
					data.Write(new byte[] { 0x1b, 0x55, (byte)(printMode.BiDir == BiDirection.ON ? 0x00 : 0x01) });

					// Page length in dots: (JobSize.height - label offset) mm / 25.4 *
					// HtResolutionV; e.g. 297 mm with no offset at 720 dpi gives (int)(297 / 25.4
					// * 720) = 8418. The int is truncated toward zero, not rounded.
					var pageData = BitConverter.GetBytes((int)((_page.JobSize.height - _labeOffsetY) / 25.4 * printMode.HtResolutionV));
					// The printer receives these integers little-endian, so on a big-endian host
					// the bytes from BitConverter are reversed. The same step follows every
					// integer below.
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(pageData);
					}
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x43 }, pageData, 2)); //	Page Length

					// Margins are converted at the vertical HT resolution, e.g. a 5 mm top margin
					// at 720 dpi gives (int)(5 / 25.4 * 720) = 141 dots.
					var top = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Top / 25.4 * printMode.HtResolutionV));
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(top);
					}
					var bottom = BitConverter.GetBytes((int)(_page.HwPageSettings.PageMargins.Bottom / 25.4 * printMode.HtResolutionV));
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(bottom);
					}
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x63 }, new List<byte[]> { top, bottom }, 2)); //	Top and Bottom margins
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x4B }, new byte[] { 0x00, 0x02 }, 2)); // Set resolution to HT
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x69 }, new byte[] { 0x01 }, 2));  //处理内部使用数据

					// write PrintMode No
					var printModeInt = BitConverter.GetBytes(printMode.PrintModeNo);
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(printModeInt);
					}
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x6D }, printModeInt, 2));
					// DotSize is cast to a single byte after a zero byte.
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x65 }, new byte[] { 0x00, (byte)printMode.DotSize }, 2));

					// setup data
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x44 }, new byte[] { energyConsumption, reso, tmpInkShot, tmpMainScanDPI }, 2)); //print mode
					// pass printable size after adding the margins. The printer internally remove the margings to start true printing.
					var imageSizeX = BitConverter.GetBytes((int)((_page.JobSize.width + _page.HwPageSettings.PageMargins.Left + _page.HwPageSettings.PageMargins.Right) / 25.4 * printMode.HtResolutionH));
					// Width is job width plus left and right margins at HtResolutionH, e.g. 210 mm
					// + 3 mm + 3 mm at 1440 dpi gives (int)(216 / 25.4 * 1440) = 12245 dots.
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(imageSizeX);
					}
					// Height uses HtResolutionV and the same label-offset subtraction as the page
					// length, plus the top and bottom margins, so it is larger than the page
					// length by the margin dots.
					var imageSizeY = BitConverter.GetBytes((int)((_page.JobSize.height - _labeOffsetY + _page.HwPageSettings.PageMargins.Top + _page.HwPageSettings.PageMargins.Bottom) / 25.4 * printMode.HtResolutionV));
					if (!BitConverter.IsLittleEndian)
					{
						Array.Reverse(imageSizeY);
					}
					data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x53 }, new List<byte[]> { imageSizeX, imageSizeY }, 2));
					startSeq = stream.ToArray();
				}
			}
			return startSeq;
		}
		
        /// <summary>
        /// Builds the bytes sent after the wrapper ends a page: a form feed, a reset, and in remote
        /// mode a load-defaults and a JX end block for jobs that are not measurements, then a final
        /// initialize.
        /// </summary>
        protected virtual byte[] GetEndSequence(bool normal)
		{
			byte[] sator = null;
			using (MemoryStream stream = new MemoryStream())
			{
				using (BinaryWriter data = new BinaryWriter(stream))
				{
					// For an aborted page, image size, page length and margins are zeroed first.
					// The zero buffers match the normal sizes: two 4-byte ints, one 4-byte int,
					// and two 4-byte ints.
					if (!normal)
					{
						data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x53 }, new byte[8], 2)); //Set Image Size (using 0)
						data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x43 }, new byte[4], 2));	// Set Page Length (using 0) - POS mode only
						data.Write(EpCommands.MakeEpCmd(new byte[] { 0x1B, 0x28, 0x63 }, new byte[8], 2));	// Set Top and Bottom margins using 0
					}
					data.Write(EpCommands.FF);
					data.Write(EpCommands.Initialize);
					data.Write(EpCommands.StartRemoteMode);
					// Measurement jobs get no load-defaults and no JX block here, just as their
					// start sequence has no JX block.
					if (!_isMeasurementJob)
					{
						data.Write(EpCommands.LoadDefaultValues);
						var codeValues = new byte[2];
						var EI = EpCommands.MakeEpCmd(new byte[] { 0x01 }, new byte[] { 0x02 }, 1);
						var vals = new List<byte[]> { codeValues, EI };
						data.Write(EpCommands.MakeEpCmd("JX", vals, lengthSize: 2));
					}
					data.Write(EpCommands.TerminateRemoteMode);
					data.Write(EpCommands.Initialize);
					sator = stream.ToArray();
				}
			}
			return sator;
		}
	}

	/// <summary>
	/// Adapter for the HTM path. All job, print-mode and media settings go to the wrapper as XML,
	/// and page calls are forwarded without extra bytes from this class.
	/// </summary>
	internal class EpHtm :IEpPrintInterface, IDisposable
	{
		protected IEpsonPrintInterface _epPrint;
		public EpHtm(IcpPrintJob job, IcpPage page, IImageInfo imageInfo, IDualStream stream, string installedPrinterType,
			bool labelJob, double labeOffsetY, bool autoCut, bool usingMeasurementProtocol)
		{
			Debug.Assert(stream != null, "stream != null");

			var paper = page.HwPageSettings.HwCalisetSettings.Paper as EpPaper;
			Debug.Assert(paper != null, "paper != null");

			var printMode = page.HwPageSettings.HwCalisetSettings.Printmode as EpPrintMode;
			Debug.Assert(printMode != null, "printMode != null");

			// MicroWeave entries are OR-combined into one integer, e.g. entries with values 1 and
			// 4 give 5; a null list gives 0.
			int microWeave = 0;
			if (printMode.MicroWeave != null)
			{
				foreach (EpMicroWeave microWeaveChunk in printMode.MicroWeave)
				{
					microWeave |= (int)microWeaveChunk;
				}
			}
			XmlTextWriterString writer = new XmlTextWriterString();
			writer.WriteStartDocument();
			writer.WriteStartElement("HTM");

			writer.WriteStartElement("PrinterInformation");
			writer.WriteElementString("InstalledPrinterType", installedPrinterType);
			writer.WriteEndElement(); //PrinterInformation

			writer.WriteStartElement("JobInformation");
			writer.WriteElementString("IsLabelJob", labelJob.ToString());
			// XmlConvert formats doubles the same way under any culture, so the XML text does not
			// depend on the machine's locale settings.
			writer.WriteElementString("LabelOffsetY", XmlConvert.ToString(labeOffsetY));
			writer.WriteElementString("JobName", job.JobName);
			writer.WriteElementString("UserName", Environment.UserName);
			writer.WriteElementString("HostName", Environment.MachineName);
			var vendorName = "ColorProof " + new global::BasicTools.Version.VersionReader().ProductVersionStr;
			writer.WriteElementString("Vendor", vendorName);
			var osName = "WinNT" + Environment.OSVersion.Version.ToString().Substring(0, 3);
			writer.WriteElementString("OS", osName);
			writer.WriteElementString("MediaInfo", page.HwPageSettings.HwCalisetSettings.Paper.Name);
			writer.WriteElementString("BiDir", (printMode.BiDir == BiDirection.ON).ToString());
			writer.WriteElementString("BitPerPixel", printMode.OutputBitDepth.ToString());
			writer.WriteElementString("InputResolutionH", printMode.HorizontalResolution.ToString());
			writer.WriteElementString("InputResolutionV", printMode.VerticalResolution.ToString());
			writer.WriteElementString("ResolutionH", printMode.HtResolutionH.ToString());
			writer.WriteElementString("ResolutionV", printMode.HtResolutionV.ToString());
			writer.WriteElementString("PaperSizeX", XmlConvert.ToString(page.HwPageSettings.PaperSize.Width));
			writer.WriteElementString("PaperSizeY", XmlConvert.ToString(page.HwPageSettings.PaperSize.Height));
			writer.WriteElementString("PaperPath", job.PaperPath);
			writer.WriteElementString("HorizontalBorderless", job.HorizontalBorderless.ToString());
			writer.WriteElementString("VerticalBorderless", job.VerticalBorderless.ToString());
			writer.WriteElementString("JobSizeX", XmlConvert.ToString(page.JobSize.width));
			writer.WriteElementString("JobSizeY", XmlConvert.ToString(page.JobSize.height));
			writer.WriteElementString("OutputChannels", printMode.ChannelCount.OutputChannels.ToString());
			// Without image information, a 1 x 1 pixel size is written in place of the real
			// dimensions.
			if (imageInfo != null)
			{
				writer.WriteElementString("PixelWidth", imageInfo.Width.ToString());
				writer.WriteElementString("PixelHeight", imageInfo.Height.ToString());
			}
			else
			{
				writer.WriteElementString("PixelWidth", "1");
				writer.WriteElementString("PixelHeight", "1");
			}
			writer.WriteEndElement(); //JobInformation

			writer.WriteStartElement("PrintModeConfig");
			writer.WriteElementString("QuarorioPrintMode", printMode.QuarorioPrintMode.ToString());
			writer.WriteElementString("DotProof", (page.ProofStyle == ProofType.DotProof).ToString());
			// An HTM media id of 0 means the paper has no HTM mapping, so construction fails
			// before the wrapper is created.
			int mediaId = printMode.PhotoBlack ? paper.HtmIdPb : paper.HtmIdMb;
			if (mediaId == 0)
			{
				throw new Exception(); //the paper type is not supported by HTM driver. HTM driver has own paper types set.
			}
			writer.WriteElementString("MediaId", mediaId.ToString());
			writer.WriteElementString("MicroWeave", microWeave.ToString());
			writer.WriteElementString("AutoCut", autoCut.ToString());
			writer.WriteEndElement(); //PrintModeConfig

			writer.WriteStartElement("PrinterMediaSettings");
			// Media settings are written as stored. Vacuum in particular is written raw here,
			// while EpHt scales and clamps it.
			var advPaper = page.HwPageSettings.HwCalisetSettings.AdvancedPaper as IEpCpAdvancedPaper;
			writer.WriteElementString("DryingScan", advPaper.DryingScan.ToString());
			writer.WriteElementString("PlatenGap", advPaper.PlatenGapInt.ToString());
			writer.WriteElementString("PaperFeed", advPaper.FeedingAdjustmentOffset.ToString());
			writer.WriteElementString("PaperFeedAdjust", advPaper.FeedingAdjustment.ToString());
			writer.WriteElementString("PaperFeedAdjustmentMode", ((int)advPaper.PaperFeedAdjustmentMode).ToString());
			writer.WriteElementString("PaperThickness", XmlConvert.ToString(advPaper.PaperThickness));
			writer.WriteElementString("RollTension", advPaper.RollTensionInt.ToString());
			writer.WriteElementString("Vacuum", advPaper.Vacuum.ToString());
			writer.WriteEndElement(); //PrinterMediaSettings

			writer.WriteEndDocument();
			writer.Close();
			var xml = writer.GetXml();
			// The measurement flag is handed to the wrapper here; EpHt instead keeps it and uses
			// it while building its own command sequences.
			_epPrint = EpsonHtHtmManaged.CreateHtm(stream, xml, usingMeasurementProtocol);
		}

		public bool StartJob()
		{
			return _epPrint.StartJob();
		}

		/// <summary>
		/// Unlike EpHt, no start or end sequence is sent; the wrapper alone handles the page.
		/// </summary>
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

		public IEpsonPrintInterface EpPrint
		{
			get { return _epPrint; }
		}

		public void Dispose()
		{
			_epPrint?.Dispose();
			_epPrint = null;
		}
	}

	/// <summary>
	/// Device for this printer family: the factory hooks return this family's job classes, and
	/// queue operations also go to the measurement queue.
	/// </summary>
	internal class EpHwDevice : QUARORIO.PrnService.Driver.Epson.EpHwDevice, IEpDevice
	{
		private IHwPrinterStatusRequest _hwPrinterStatusRequest;

		/// <summary>
		/// The base queue is updated first, then the measurement queue, so both see every enqueued
		/// action.
		/// </summary>
		public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
		{
			base.EnqueueExecution(ctx, action);
			_measurementQueue.EnqueueExecution(ctx, action);
		}

		/// <summary>
		/// Removes the action from both queues in the same order as EnqueueExecution.
		/// </summary>
		public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
		{
			base.DequeueExecution(ctx, action);
			_measurementQueue.DequeueExecution(ctx, action);
		}

		protected override IExecutorFactory CreateExecutorFactory()
		{
			return new EpExecutorFactory();
		}

		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new EpHwPrintJob();
		}

		protected override IHwMeasureJob DoCreateHwMeasureJob()
		{
			return new EpHwMeasureJob();
		}

		protected override IHwLabelJob DoCreateHwLabelJob()
		{
			return new EpHwLabelJob();
		}

		protected override IHwMaintenance DoCreateHwMaintenance()
		{
			return new EpHwMaintenanceJob();
		}

		protected override IHwControlJob DoCreateHwControlJob()
		{
			return new EpHwControlJob();
		}

		/// <summary>
		/// Creates the printer status request once and returns the same instance on later calls.
		/// DoCreateHwStatusRequest shares this instance.
		/// </summary>
		protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
		{
			if (_hwPrinterStatusRequest == null)
			{
				_hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
			}
			return _hwPrinterStatusRequest;
		}

		/// <summary>
		/// Only PrinterRequestStatus requests get the shared instance; every other request type
		/// gets null.
		/// </summary>
		protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
		{
			if (job is PrinterRequestStatus)
			{
				if (_hwPrinterStatusRequest == null)
				{
					_hwPrinterStatusRequest = new EpHwPrinterStatusRequest();
				}
				return _hwPrinterStatusRequest;
			}
			return null;
		}

		/// <summary>
		/// Expects TCP connection settings: any other settings type makes the cast null, and
		/// reading IP then throws.
		/// </summary>
		protected override EpsonMeasurementManaged CreateMeasurement()
		{
			var printerTcpConnectionSettings = _printer.ConnectionSettings as TcpConnectionSettings;
			return new EpsonMeasurementManaged((printerTcpConnectionSettings.IP).ToString(), GetInstalledPrinterType());
		}
	}
}
