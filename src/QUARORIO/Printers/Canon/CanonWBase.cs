/*
 * Narrows the printer base to what this family supports: one ink, one 1200 dpi mode, six-colour
 * output, and paper paths that depend on the chosen paper size. FactoryProductVariant maps each
 * PrinterBase nested type to its variant here. Each Get method that fills a choice list also
 * writes the matching selection field. Building a list therefore resets the current choice to the
 * single or default value it offers.
 */
using System;
using System.Reflection;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.Printers.Canon
{
    /// <summary>
    /// Each attribute pairs a PrinterBase type with the nested class below that replaces it when
    /// the factory builds products for this printer.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(CanonWBase.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(CanonWBase.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(JobSettings))]
    public abstract class CanonWBase : PrinterBase
    {
        protected CanonWBase()
        { }


        #region Caliset Methods
        /* All Caliset methods defined here.
        'CalisetPrinterConfiguration' Inner classes will override those methods as needed.
        */

        #region InstanceConfigurationForCaliset Class
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {

            #region GetInks()
            /// <summary>
            /// Photo black, value 0, is the only ink offered, and _ink is set to it, so any earlier
            /// ink choice is replaced whenever the list is built.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                items.Add(Resources.InkType_PhotoBlack, (int)0);
                _ink = 0;
                return items;
            }
            #endregion

        }//end class
        #endregion



        #region PrintmodeConfigurationForCaliset Class
        public class PrintmodeConfigurationForCaliset : PrinterBase.PrintmodeConfigurationForCaliset
        {
            #region GetModes()
            /// <summary>
            /// The single mode, value 0, is 1200 dpi; setting _mode to 0 here is what makes
            /// IsFormProofAvailable return true afterwards.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                
                items.Add(Resources.Resolution_1200dpi, (int)0);
                _mode = 0;
                return items;
            }

            #endregion

            #region GetColors()
            /// <summary>
            /// Six-colour mode is the only colour choice and becomes the current _color.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();

                items.Add(Resources.ColMode_6c, ColorModes.mode6Colors);
                _color = ColorModes.mode6Colors;
                return items;
            }
            #endregion

            /// <summary>
            /// Fixed to 1200 dpi, the resolution of the only mode GetModes offers; a null reference
            /// is left as it is.
            /// </summary>
            public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null) return;
                resObj.Unit = ResUnit.dpi;
                resObj.Res = 1200;
            }

            /// <summary>
            /// True only for mode 0; a _mode set to another value elsewhere turns form proofing
            /// off.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                return (_mode == 0);
            }

            public override bool IsDotProofAvailable()
            {
                // Dot proofing does not depend on the selected mode.
                return true;
            }

        }//end class 
        #endregion


        #region JobSettings Class

        public class JobSettings : PrinterBase.JobSettings
        {
            #region GetPaperPathes()
            /// <summary>
            /// With no paper size (Guid.Empty), both roll and manual feed are offered and roll is
            /// preselected. With a size, the paper pool decides: a roll size offers only Roll, any
            /// other only ManualFeed, and that path becomes _paperPath. The direct cast throws
            /// unless Environment implements
            /// PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();

                if (Media.PaperSize == Guid.Empty)
                {
                    items.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    items.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    _paperPath = PaperPath.Roll;
                }
                else
                {
                    if (((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)Environment).PaperPool.IsPaperSizeRoll(Media.PaperSize))
                    {
                        items.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                        _paperPath = PaperPath.Roll;
                    }
                    else
                    {
                        items.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                        _paperPath = PaperPath.ManualFeed;
                    }
                }
                return items;
            }
            #endregion

            #region Auto Cut
            /// <summary>
            /// Automatic cutting is on for new job settings until changed or loaded.
            /// </summary>
            private bool _autoCut = true;

            [QUARORIODisplay("Automatic Cut", "Paper",
                "Enables the printer to cut the paper automatically after printing.",
                Priority = 11,
                ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticCut",
                CategoryNameSearchValue = "Paper",
                DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            [QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public bool AutoCut
            {
                get { return _autoCut; }
                set { _autoCut = value; }
            }
            #endregion

            #region Drying Time
            /// <summary>
            /// Defaults to 0 until set or loaded.
            /// </summary>
            private double _dryTime;
            /// <summary>
            /// The XML node is DryingTimePerPage, not the property name, so changing NodeName
            /// changes which element is written and read back.
            /// </summary>
            [QUARORIODisplay("Drying Time", "Advanced",
                "The time taken for drying after printing.",
                Priority = 13,
                ResourceType = typeof(Resources), DisplayNameSearchValue = "DryingTime",
                CategoryNameSearchValue = "Advanced",
                DisplayDescriptionSearchValue = "TimeTakenToDry")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            [QUARORIOXmlSerializeProperty(NodeName = "DryingTimePerPage")]
            public double DryingTime
            {
                get { return _dryTime; }
                set { _dryTime = value; }
            }
            #endregion

        }//end class
        #endregion


        
        #endregion


    }//end class
}//End namespace
