/*
 * Declares the two concrete models of this series and the nested configuration types they share.
 * Both models inherit everything from HPZ3x00 except a separate paper print-mode container and an
 * ink color domain chosen by the calibration type the current paper requires.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
	/// <summary>
	/// HP Z3200 series printer base class (2 models)
	/// </summary>
	[FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HPZ3200.PrintmodeConfigurationForCaliset))]
	[FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPZ3200.PrinterModelCapabilities))]
	public abstract class HPZ3200 : HPZ3x00
	{
        protected HPZ3200()
        {
        }

        /// <summary>
        /// Created from a null color list, in contrast to the red, green and blue list HPZ3x00
        /// uses; returned only for a selected paper that does not need ctMXC calibration.
        /// </summary>
        private static IInkColorDomain _inkColorDomainHTM = InkColorDomainFactory.Create((String[])null);

        public new class PrinterModelCapabilities : HPZ3x00.PrinterModelCapabilities
        {
            /// <summary>
            /// The new static field hides the inherited one, and PaperPrintContainer returns it, so
            /// both Z3200 models share this one container.
            /// </summary>
            protected new static PaperPrintmodesContainer s_paperPrintModeList = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintContainer
            {
                get { return s_paperPrintModeList; }
            }
        }

        public new class PrintmodeConfigurationForCaliset : HPZ3x00.PrintmodeConfigurationForCaliset
        {
            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get 
                {
                    // GetRequiredCalibrationType already falls back to ctMXC when no paper is
                    // selected, so without a paper _inkColorDomain is returned; a paper whose
                    // print mode is ctMX3 or ctMX4 gets the domain created from the null list.
                    if (Media.CurrentPaper != null && GetRequiredCalibrationType() != CaliType.ctMXC)
                    {
                        return _inkColorDomainHTM;
                    }
                    else
                    {
                        return _inkColorDomain;
                    }
                }
            }
        }
    }

	/// <summary>
	///  HPZ3200_24 printer class
	/// </summary>
	[ComVisible(false)]
	[QUARORIOLabel("HP Z3200 24\"", ResourceType = typeof(Resources), SearchValue = "HpZ3200_24")]
	[QUARORIOId( "5493817C-02B9-484a-90F0-16AEF3A7AC7B" )]
	[QUARORIOLicense( (uint) Licenses.LCS_PRINTER_HPZ3200_24 ) ]
	[QUARORIOImage("HP_Z3100")]
	public class HPZ3200_24 : HPZ3200
	{
		public HPZ3200_24():base()
		{
		}
	}
	
	/// <summary>
	///  HPZ3200_44 printer class
	/// </summary>
	[ComVisible( false ) ]
	[QUARORIOLabel("HP Z3200 44\"", ResourceType = typeof(Resources), SearchValue = "HpZ3200_44")]
	[QUARORIOId( "44970A03-60BB-4452-B833-B4064F86D2DE" )]
	[QUARORIOLicense( (uint) Licenses.LCS_PRINTER_HPZ3200_44 ) ]
	[QUARORIOImage("HP_Z3100")]
    public class HPZ3200_44 : HPZ3200
	{
		public HPZ3200_44():base()
		{
		}
	}
}
