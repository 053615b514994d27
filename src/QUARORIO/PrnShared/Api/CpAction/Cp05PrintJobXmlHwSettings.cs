/*
 * Holds the hardware settings of a print job: the printer, print mode, paper, resolution,
 * calibration file and proof style, followed by dimensions, orientation, flags and maintenance
 * frequencies. It also carries several XML strings as raw text. All members are public fields, and
 * there is no logic.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using System;


namespace QUARORIO.PrnShared.Api.CpAction
{
	public class Cp05PrintJobXmlHwSettings
	{
		public string PrinterName;
		public Guid PrintMode;
		public string PaperName;
		public Resolution ProcessResolution;
		public string PrinterCaliFileName;
		public ProofType ProofStyle;
		public double PaperSizeWidth;
		public double PaperSizeHeight;
		/// <summary>
		/// The margin and maximum-size fields come in three groups, for sheet, roll and borderless
		/// output. The roll group has a maximum width but no maximum height.
		/// </summary>
		public double SheetMarginLeft;
		public double SheetMarginRight;
		public double SheetMarginTop;
		public double SheetMarginBottom;
		public double SheetMaxWidth;
		public double SheetMaxHeight;
		public double RollMarginLeft;
		public double RollMarginRight;
		public double RollMarginTop;
		public double RollMarginBottom;
		public double RollMaxWidth;
		public double BorderlessMarginLeft;
		public double BorderlessMarginRight;
		public double BorderlessMarginTop;
		public double BorderlessMarginBottom;
		public string PaperPath;
		public string PaperOrientation;
		public bool UserDefined;
		public bool Roll;
		public bool HorzBorderless;
		public bool VerticalBorderless;
		/// <summary>
		/// These XML strings are stored as unparsed text, and nothing in this class reads them.
		/// </summary>
		public string HwJobSettingsXml;
		public string HwCalisetSettingsXml;
		public bool NozzlePattern2;
		public Int32 NozzleCheckFrequency;
		public Int32 CleanHeadsFrequency;

		/// <summary>Xml from the print data file</summary>
		public string FileOutSimulationXml;

		public string AdvancedPaperXml;
		public string PrinterXmlUnparsed;
		public string LayerJobsXml;

		/// <summary>For serialization</summary>
		public Cp05PrintJobXmlHwSettings()
		{
		}
	}

}
