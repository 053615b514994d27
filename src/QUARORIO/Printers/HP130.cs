/*
 * Describes the HP DesignJet 130 to the printer framework. The class attributes give its id,
 * label, image and license, and pair each PrinterBase nested type with the HP130 override declared
 * here. The printer class adds nothing to HPBase; its behaviour lives in three nested classes. The
 * instance configuration offers a single ink. The print-mode configuration offers 600 and 1200
 * dpi, maps the stored selection to a Resolution and decides form-proof availability. The job
 * settings add an automatic-cut switch, build the paper-path list from the chosen paper size, and
 * correct the stored path so it names an entry in that list.
 */
using System;
using System.Reflection;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.Tools.XML;

using Tools = QUARORIO.Tools;

namespace QUARORIO.Printers
{
    [QUARORIOIdAttribute("AA301EA3-4657-4254-B3C8-50236D16045C")]
    [QUARORIOLabelAttribute("HP DesignJet 130", ResourceType = typeof(Resources), SearchValue = "HpDesignJet130")]
    [QUARORIOImageAttribute("HP_130")]
    [QUARORIOLicenseAttribute(2510)]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HP130.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HP130.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(HP130.JobSettings))]
    public class HP130 : HPBase
    {
                
        public HP130()
        {
        }

        #region InstanceConfigurationForCaliset

        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {

            /// <summary>
            /// Offers exactly one ink entry, photo dye with value 0, and resets _ink to 0 so the
            /// stored selection always matches that sole entry, whatever was stored before.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(Resources.InkType_PhotoDye, 0);
                _ink = 0;

                return retVal;
            }
        }

        #endregion InstanceConfigurationForCaliset

        #region PrintmodeConfigurationForCaliset

        public class PrintmodeConfigurationForCaliset : HPBase.PrintmodeConfigurationForCaliset
        {

            /// <summary>
            /// Lists the 600 and 1200 dpi modes with their PrintmodeSelectionIndices values as item
            /// values. A stored _mode below the 600 index or above the 1200 index falls back to 600
            /// before SetDefaultMode is called on the finished list.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(Resources.Resolution_600dpi, (int)PrintmodeSelectionIndices.Resolution600);
                retVal.Add(Resources.Resolution_1200dpi, (int)PrintmodeSelectionIndices.Resolution1200);
                
                if ((_mode < (int)PrintmodeSelectionIndices.Resolution600) || 
                    (_mode > (int)PrintmodeSelectionIndices.Resolution1200))
                {
                    _mode = (int)PrintmodeSelectionIndices.Resolution600;
                }

                SetDefaultMode(retVal);
                return retVal;
            }

            /// <summary>
            /// Maps the stored mode to dots per inch. The unit becomes dpi and the resolution
            /// starts at 600, is raised to 1200 only when _mode equals the 1200 index, and stays
            /// 600 for any other value. A null resObj leaves everything untouched.
            /// </summary>
            public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null)
                    return;

                resObj.Unit = ResUnit.dpi;
                resObj.Res = 600;

                if (_mode == (int)PrintmodeSelectionIndices.Resolution600)
                {
                    resObj.Res = 600;
                }
                else if (_mode == (int)PrintmodeSelectionIndices.Resolution1200)
                {
                    resObj.Res = 1200;
                }
            }

            /// <summary>
            /// Form proof is reported only for the 600 dpi mode; 1200 dpi and any other stored
            /// value return false.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                if (_mode == (int)PrintmodeSelectionIndices.Resolution600)
                    return true;
                else 
                    return false;
            }
        }

        #endregion PrintmodeConfigurationForCaliset

        #region JobSettings

        /// <summary>
        /// provides access to runtime settings for a <see cref="HP130"/>
        /// 
        /// The settings are stored in the job this object belongs to.
        /// </summary>
        public new class JobSettings : HPBase.JobSettings
        {
            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = (ushort)11, ResourceType = typeof(Resources), DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public bool AutoCut
            {
                get
                {
                    return _autoCut;
                }
                set
                {
                    _autoCut = value;
                }
            }
            /// <summary>
            /// Defaults to true, so automatic cutting is on unless the job's stored settings say
            /// otherwise.
            /// </summary>
            private bool _autoCut = true;

            /// <summary>
            /// Builds the paper-path choices for the job's medium and sets _paperPath so it names
            /// one of them. With no paper size chosen (Guid.Empty), all four paths are offered and
            /// roll is selected.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                if (Media.PaperSize == Guid.Empty)
                {
                    retVal.Add(Resources.PaperPath_Roll, PaperPath.ForceRoll);
                    retVal.Add(Resources.PaperPath_Cassette, PaperPath.ForceSheetCassette);
                    retVal.Add(Resources.PaperPath_Manual, PaperPath.ForceSheetManual);
                    retVal.Add(Resources.PaperPath_Rear, PaperPath.ForceSheetRear);
                    _paperPath = PaperPath.ForceRoll;
                    return retVal;
                }

                
                // A roll size offers only the roll path and forces it, replacing any sheet path
                // stored earlier.
                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    retVal.Add(Resources.PaperPath_Roll, PaperPath.ForceRoll);
                    _paperPath = PaperPath.ForceRoll;
                }
                else
                {
                    
                    // Sheet sizes always allow manual and rear feed. The cassette is added only
                    // when the width is at most 457 and the height at most 483. For example, 420 x
                    // 297 qualifies, but 500 x 300 does not.
                    CPTypes.PaperSettings.PaperSizeSettings settings = Environment.PaperPool.GetPaperSizeSettings(Media.PaperSize);

                    retVal.Add(Resources.PaperPath_Manual, PaperPath.ForceSheetManual);
                    retVal.Add(Resources.PaperPath_Rear, PaperPath.ForceSheetRear);

                    var isPaperSizeSuitableForCassete = false;
                    if (settings.Width <= 457 && settings.Height <= 483)
                    {
                        isPaperSizeSuitableForCassete = true;
                        retVal.Add(Resources.PaperPath_Cassette, PaperPath.ForceSheetCassette);
                    }

                    // The stored path is kept only if it is a sheet path that is still offered. A
                    // roll path, or a cassette path on a size too large for the cassette (say 500
                    // wide), becomes manual feed.
                    if ((_paperPath != PaperPath.ForceSheetManual &&
                        _paperPath != PaperPath.ForceSheetRear &&
                        _paperPath != PaperPath.ForceSheetCassette) ||
                        (!isPaperSizeSuitableForCassete && _paperPath == PaperPath.ForceSheetCassette))
                    {
                        _paperPath = PaperPath.ForceSheetManual;
                    }
                }

                return retVal;
            }
        }
        #endregion

    }
}
