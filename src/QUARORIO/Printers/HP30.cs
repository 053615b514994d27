/*
 * Defines the HP DesignJet 30 printer type: its attributes give a label, image and licence number,
 * and map the base instance configuration, print mode configuration and job settings to the nested
 * classes here. The instance configuration lists one Vivera dye ink. The print mode configuration
 * lists four modes under plain indices plus four- and six-colour choices, and derives the dpi from
 * the mode index. Form proofs are never offered. The job settings build the paper path list from
 * the chosen paper size, which the paper pool classifies as roll or sheet, and reset the selected
 * path to match.
 */
using System;
using System.Windows;
using System.Reflection;
using Res = QUARORIO.Localized.Resources.Properties.Resources;


using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;

using Tools = QUARORIO.Tools;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Three FactoryProductVariant attributes replace the base instance configuration, print mode
    /// configuration and job settings with this printer's nested classes.
    /// </summary>
    [QUARORIOLabelAttribute("HP DesignJet 30", ResourceType = typeof(Res), SearchValue = "HpDesignJet30")]
    [QUARORIOImageAttribute("HP_30")]
    [QUARORIOLicenseAttribute(2009)]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HP30.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HP30.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(HP30.JobSettings))]
    public class HP30 : HPBase
    {
        public HP30( )
        {
        }
        #region InstanceConfigurationForCaliset

        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {

            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {

                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(Res.InkType_HpViveraDyeInk, 0 );
                // With a single ink listed, any stored ink index is overwritten with 0 so it
                // matches the only entry.
                _ink = 0;

                return retVal;
            }
        }
        #endregion InstanceConfigurationForCaliset

        #region PrintmodeConfigurationForCaliset
        public class PrintmodeConfigurationForCaliset : HPBase.PrintmodeConfigurationForCaliset
        {

            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                // Three 600 dpi modes and a 1200 dpi mode use plain indices 0 to 3; SetResolution
                // relies on index 3 being the only 1200 dpi entry.
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_600dpiMaxSpeed, 0);
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_600dpiProductivity, 1);
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_600dpiMaxQuality, 2);
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_1200dpi, 3);

                // For example, a stored mode of 5 or -1 becomes 2, while 0 to 3 are kept
                // unchanged.
                if ((_mode < 0) || 
                    (_mode > 3))
                {
                    // Out-of-range stored modes fall back to index 2, the 600 dpi max-quality
                    // entry.
                    _mode = 2;
                }

                // Called after the range check, so the list handed over always contains the
                // current _mode.
                SetDefaultMode(retVal);
                return retVal;
            }

            /// <summary>
            /// Colour entries carry ColorModes values, not plain indices like the mode list.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_4c, ColorModes.mode4Colors);
                retVal.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_6c, ColorModes.mode6Colors);
                // Every call resets the colour mode to four colours, replacing any earlier
                // six-colour choice.
                _color = ColorModes.mode4Colors;
                return retVal;
            }

            /// <summary>
            /// For example, _mode 1 gives 600 dpi and _mode 3 gives 1200 dpi; a null object returns
            /// with nothing set.
            /// </summary>
            public override void SetResolution( ref Resolution resObj)
            {
                if ( resObj == null )
                    return;

                resObj.Unit = ResUnit.dpi;
                // Only index 3 prints at 1200 dpi; indices 0 to 2 all print at 600 dpi.
                if (_mode == 3)
                {
                    resObj.Res = 1200;
                }
                else
                {
                    resObj.Res = 600;
                }
            }

            /// <summary>
            /// Form proofs are unavailable for this printer whatever mode is selected.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                return false;
            }


        }
        #endregion PrintmodeConfigurationForCaliset

        #region JobSettings
        /// <summary>
        /// Hides HPBase.JobSettings with new and is mapped in through the FactoryProductVariant
        /// attribute; it adds no properties and only replaces the paper path list.
        /// </summary>
        public new class JobSettings:HPBase.JobSettings
        {
            /// <summary>
            /// Picks one of three lists depending on the paper size: none chosen, roll size, or
            /// sheet size; in each case it also sets _paperPath to an entry that is listed.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                // Guid.Empty means no paper size has been chosen yet, so all four paths are listed
                // and roll is selected.
                if (Media.PaperSize == Guid.Empty)
                {
                    retVal.Add(Res.PaperPath_Roll, PaperPath.ForceRoll);
                    retVal.Add(Res.PaperPath_Cassette, PaperPath.ForceSheetCassette);
                    retVal.Add(Res.PaperPath_Manual, PaperPath.ForceSheetManual);
                    retVal.Add(Res.PaperPath_Rear, PaperPath.ForceSheetRear);
                    _paperPath = PaperPath.ForceRoll;
                    return retVal;
                }

                
                // A roll size permits only the roll path, so any earlier sheet choice is replaced
                // by roll.
                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    retVal.Add(Res.PaperPath_Roll, PaperPath.ForceRoll);
                    _paperPath = PaperPath.ForceRoll;
                }
                else
                {
                    // Unlike the HP130, the cassette is offered for any sheet size, and the
                    // selection is always reset to manual feed, not kept.
                    retVal.Add(Res.PaperPath_Cassette, PaperPath.ForceSheetCassette);
                    retVal.Add(Res.PaperPath_Manual, PaperPath.ForceSheetManual);
                    retVal.Add(Res.PaperPath_Rear, PaperPath.ForceSheetRear);
                    _paperPath = PaperPath.ForceSheetManual; 
                }

                // Reached for roll and sheet sizes; the empty-size case has already returned its
                // full list.
                return retVal;
            }

        }
        #endregion


    }

}
