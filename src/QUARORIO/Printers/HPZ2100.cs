/*
 * Describes the ink layout shared by the HP Z2100 24" and 44" models: eight cartridges, each
 * mapped to a colour and to a bit position, and four print heads that carry two colours each.
 * PrinterModelCapabilities keeps one static paper and print-mode container for all its instances.
 * The print mode configuration reports 600 dpi in every mode.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.BasicTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Printer Model HPZ2100 The Deep Glossy HP_Z2100 Models.
	/// </summary>
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
	public abstract class HPZ2100 : HPZSeriesBase
	{
		/// <summary>
		/// Eight cartridges, numbered 1 to 8 in GetColorOfCartridge.
		/// </summary>
		protected override int GetInkNr() { return 8; }
		
		#region Color and Ink Cartridge Definition
		protected override InkColorEnum GetColorOfCartridge(int idx)
		{
			// Any index without a case, such as 0 or 9, yields Black.
			InkColorEnum rv = InkColorEnum.Black;
			switch (idx)
            {
                case 1:
                    rv = InkColorEnum.LightMagenta;
                    break;

                case 2:
                    rv = InkColorEnum.LightBlack;
                    break;

                case 3:
                    rv = InkColorEnum.Yellow;
                    break;
                
                case 4:
                    rv = InkColorEnum.Magenta;
					break;

				case 5:
					rv = InkColorEnum.Gray;
					break;

				case 6:
					rv = InkColorEnum.HH;
					break;
				
				case 7:
					rv = InkColorEnum.LightCyan;
					break;

				case 8:
					rv = InkColorEnum.Cyan;
					break;
			}
			return rv;
		}
		
		protected override int GetBitValOfColor(InkColorEnum col)
		{
			// Bit positions run 0 to 7, one per listed colour; a colour with no case, including
			// Black, returns -1.
			int rv = -1;
			switch (col)
			{
				case InkColorEnum.Cyan:
					rv = 7;
					break;
								
				case InkColorEnum.Magenta:
					rv = 3;
					break;

				case InkColorEnum.LightMagenta:
					rv = 0;
					break;

				case InkColorEnum.Yellow:
					rv = 2;
					break;
				
				case InkColorEnum.LightBlack:
					rv = 1;
					break;

				case InkColorEnum.Gray:
					rv = 4;
					break;

				case InkColorEnum.HH:
					rv = 5;
					break;

				case InkColorEnum.LightCyan:
					rv = 6;
					break;
			}			
			return rv;
		}
		
		protected override List<InkColorEnum> GetColorsOfPrintHead(int idx)
		{
			List<InkColorEnum> rv = new List<InkColorEnum>();
			// Heads 1 to 4 each carry two colours; any other index returns null rather than an
			// empty list.
			switch (idx)
			{
				case 1:
					rv.Add(InkColorEnum.LightMagenta);
					rv.Add(InkColorEnum.LightBlack);
					break;
				
				case 2:
					rv.Add(InkColorEnum.Magenta);
					rv.Add(InkColorEnum.Yellow);
					break;
				
				case 3:
					rv.Add(InkColorEnum.Gray);
					rv.Add(InkColorEnum.HH);
					break;
				
				case 4:
					rv.Add(InkColorEnum.Cyan);
					rv.Add(InkColorEnum.LightCyan);
					break;
				
				default:
					rv = null;
					break;
			}
			return rv;
		}
		#endregion // Color and Ink Cartridge Definition

        /// <summary>
        /// Static and Limited Information;
        /// </summary>
        public class PrinterModelCapabilities : HPZSeriesBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Static, so every instance of this class shares one container.
            /// </summary>
            protected static HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer s_paperPrintModeList = new PaperPrintmodesContainer();
            protected override HPZSeriesBase.PrinterModelCapabilities.PaperPrintmodesContainer PaperPrintContainer
            {
                get { return s_paperPrintModeList;}
            }
            /// <summary>
            /// Exposes the same static container through the query interface without needing an
            /// instance.
            /// </summary>
            public static HPZSeriesBase.IPaperPrinmodesQuery PaperPrintQuery
            {
                get { return HPZ2100.PrinterModelCapabilities.s_paperPrintModeList;}
            }
        }

        public class PrintmodeConfigurationForCaliset : HPZSeriesBase.PrintmodeConfigurationForCaliset
		{
			public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null)
                    return;

				resObj.Unit = ResUnit.DotFactor;
				// The resolution is 600 dpi whatever the mode; a null reference is left untouched.
				resObj.Res = 600;
			}
		}


	}
}
