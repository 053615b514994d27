/*
 * Shared configuration for the HP DesignJet 5000 and 5500 models, whose concrete classes add only
 * labels, ids and images. The FactoryProductVariant attributes pair PrinterBase's nested types
 * with the nested classes here. Ink is fixed to dye. Six print modes split into three 300 dpi and
 * three 600 dpi entries, and three colour modes replace HPBase's four-colour list. The stored
 * _mode and _color picked from those lists decide the reported resolution and whether dot proofing
 * is available.
 */
using System.Drawing.Design;
using System.Reflection;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.BasicTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Common Base for all HP5000 and HP5500;
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
    public abstract class HP5x00Base : HPBase
    {
        #region InstanceConfigurationForCaliset
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// MXD and caliset configuration only list available settings;
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // Only dye ink is listed, and _ink is forced to it on every call.
                QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
                coll.Add(Resources.InkType_Dye, (int) InkGroup.Dye);

                _ink = (int) InkGroup.Dye;
                return coll;
            }
        }
        #endregion Instance


		/// <summary>
		/// This class defines the printmodes, such as resolution, color;
		/// They are processed in printer factory, and put into printer as PrinterModeConfigration;
		/// </summary>
		public class PrintmodeConfigurationForCaliset : HPBase.PrintmodeConfigurationForCaliset
		{
            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                // Values 1 to 3 are the 300 dpi modes and 4 to 6 the 600 dpi modes; SetResolution
                // and IsDotProofAvailable both depend on this split at 4.
                QUARORIOPropertyItemCollection mode = new QUARORIOPropertyItemCollection();
                mode.Add(Resources.Resolution_300dpiMaxSpeed, 1);
                mode.Add(Resources.Resolution_300dpiProductivity, 2);
                mode.Add(Resources.Resolution_300dpiMaxQuality, 3);
                mode.Add(Resources.Resolution_600dpiMaxSpeed, 4);
                mode.Add(Resources.Resolution_600dpiProductivity, 5);
                mode.Add(Resources.Resolution_600dpiMaxQuality, 6);

                // Out-of-range values, including 0, fall back to 5, the 600 dpi productivity mode.
                if(_mode < 1 || _mode > 6)
                    _mode = 5;

                SetDefaultMode(mode);

                return mode;
            }

            public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection rv = new QUARORIOPropertyItemCollection();

                rv.Add(Resources.ColMode_4c, ColorModes.mode4Colors);
                rv.Add(Resources.ColMode_6c, ColorModes.KLcLmCyMy);
                rv.Add(Resources.ColMode_6cD, ColorModes.KLcLmCyMyX);
                
                // A colour mode not in this list, for example the four-colour-only choice left by
                // another model, is reset to the six-colour KLcLmCyMy mode.
                if(_color != ColorModes.mode4Colors && _color != ColorModes.KLcLmCyMy && _color != ColorModes.KLcLmCyMyX)
                    _color = ColorModes.KLcLmCyMy;

                return rv;

            }

            public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null)
                    return;

                resObj.Unit = ResUnit.DotFactor;
                // Modes below 4 map to 300 dpi and all others to 600: mode 3 gives 300 and mode 5
                // gives 600. A null reference is left untouched.
                if(_mode < 4)
                {
                    resObj.Res = 300;
                    return;
                }

                resObj.Res = 600;

            }


		    public override bool IsFormProofAvailable()
		    {
                return true;
		    }

		    public override bool IsDotProofAvailable()
		    {
                // Dot proof needs both a 600 dpi mode and the KLcLmCyMyX colour mode; for example,
                // mode 6 with KLcLmCyMy returns false.
                if (_mode < 4 || _color != ColorModes.KLcLmCyMyX)
                    return false;

                return true;
		    }
		}


		/// <summary>
		/// Add the option to jobsettings that can be configured independand from printmode;
		/// </summary>
		public class JobSettings : HPBase.JobSettings
		{
			/// <summary>
			/// Auto cut starts enabled and is kept in the AutoCut XML node; these job settings
			/// offer no margin option.
			/// </summary>
			private bool _autoCut = true;

			/// <summary>
			/// Cut the paper automatically after printing
			/// </summary>
            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = 11, ResourceType = typeof(Resources), DisplayNameSearchValue="AutomaticCut", CategoryNameSearchValue="Paper", DisplayDescriptionSearchValue="EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup("Processing")]
			[QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
			public bool AutoCut
			{
				get { return _autoCut; }
				set { _autoCut = value; }
			}
        }
    }

}
