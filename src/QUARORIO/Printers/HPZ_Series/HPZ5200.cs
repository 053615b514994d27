/*
 * Describes an eight-ink printer model as an abstract base for its size variants. Cartridge slots
 * 1 to 8 map to colors, each color maps to a bit position equal to its slot minus one, and four
 * print heads each carry two of those colors. Nested classes give the model its own shared print
 * mode container and a fixed 600 dpi calibration resolution. The class attributes pair each nested
 * class with the base type it replaces.
 */
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using ResProxy = QUARORIO.Localized.Resources.Properties.Resources;
using System.Collections.Generic;

namespace QUARORIO.Printers.HPZ_Series
{
	[FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(QUARORIO.Printers.HPZ_Series.HPZ5200.PrinterModelCapabilities))]
	[FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(QUARORIO.Printers.HPZ_Series.HPZ5200.PrintmodeConfigurationForCaliset))]
	public abstract class HPZ5200 : HPZSeriesBase
	{
		protected override int GetInkNr()
		{
			return 8;
		}

		/// <summary>
		/// Slots outside 1..8 return NotSpecified.
		/// </summary>
		protected override InkColorEnum GetColorOfCartridge(int idx)
		{
            InkColorEnum color = InkColorEnum.NotSpecified;

			switch (idx)
			{
				case 1:
					color = InkColorEnum.Cyan;
					break;
				case 2:
					color = InkColorEnum.Magenta;
					break;
				case 3:
					color = InkColorEnum.Yellow;
					break;
				case 4:
					color = InkColorEnum.Black;
					break;
				case 5:
					color = InkColorEnum.Orange;
					break;
				case 6:
					color = InkColorEnum.Violet;
					break;
				case 7:
					color = InkColorEnum.Green;
					break;
				case 8:
					color = InkColorEnum.LightCyan;
					break;
			}
			return color;
		}

		/// <summary>
		/// Maps each color back to its slot, counted from zero: Cyan in slot 1 gives bit 0 and
		/// LightCyan in slot 8 gives bit 7. Any other color gives -1.
		/// </summary>
		protected override int GetBitValOfColor(InkColorEnum col)
		{
			int ret = -1;

            switch (col)
            {
                case (InkColorEnum.LightCyan):
                    ret = 7;
                    break;
                case (InkColorEnum.Black):
                    ret = 3;
                    break;
                case (InkColorEnum.Cyan):
                    ret = 0;
                    break;
                case (InkColorEnum.Yellow):
                    ret = 2;
                    break;
                case (InkColorEnum.Magenta):
                    ret = 1;
                    break;
                case (InkColorEnum.Orange):
                    ret = 4;
                    break;
                case (InkColorEnum.Violet):
                    ret = 5;
                    break;
                case (InkColorEnum.Green):
                    ret = 6;
                    break;
            }

			return ret;
		}

		/// <summary>
		/// Indices other than 1..4 return null rather than an empty list, so callers must check for
		/// it.
		/// </summary>
		protected override List<InkColorEnum> GetColorsOfPrintHead(int idx)
		{
			List<InkColorEnum> col = new List<InkColorEnum>();

			switch (idx)
			{
				case 1:
					col.Add(InkColorEnum.Cyan);
					col.Add(InkColorEnum.Magenta);
					break;
				case 2:
					col.Add(InkColorEnum.Black);
					col.Add(InkColorEnum.Yellow);
					break;
				case 3:
					col.Add(InkColorEnum.Orange);
					col.Add(InkColorEnum.Violet);
					break;
				case 4:
					col.Add(InkColorEnum.LightCyan);
					col.Add(InkColorEnum.Green);
					break;
				default:
					col = null;
					break;
			}

			return col;
		}

		public class PrinterModelCapabilities : HPZSeriesBase.PrinterModelCapabilities
		{
			/// <summary>
			/// Static, so every instance of these capabilities reads and fills the same container.
			/// PaperPrintQuery exposes it without an instance.
			/// </summary>
			protected static HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer s_paperPrintModeList = new HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer();

			protected override HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintContainer
			{
				get { return s_paperPrintModeList; }
			}

			public static HPZSeriesBase.IPaperPrinmodesQuery PaperPrintQuery
			{
				get { return s_paperPrintModeList; }
			}
		}

		public class PrintmodeConfigurationForCaliset : HPZSeriesBase.PrintmodeConfigurationForCaliset
		{
			public override void SetResolution(ref Resolution resObj)
			{
				// A null resolution is ignored. Otherwise the object is overwritten with 600 dpi,
				// whatever it held before.
				if (resObj == null)
				{
					return;
				}

				resObj.Unit = ResUnit.dpi;
				resObj.Res = 600.0;
			}
		}
	}
}
