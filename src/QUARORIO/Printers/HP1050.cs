/*
 * Defines the HP DesignJet 1050 printer type: its class attributes register an id, label, image
 * and licence number, and map two base configuration types to the nested variants here. The
 * instance configuration lists a single dye ink. The print mode configuration offers 300 and 600
 * dpi entries and keeps the stored mode among them. SetResolution turns that mode into a dpi
 * value. Form proofs are reported as available.
 */
using System.Windows;
using System.Reflection;

using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;

using Tools = QUARORIO.Tools;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Each FactoryProductVariant pairs a base configuration type with the nested HP1050 type that
    /// stands in for it; only the instance and print mode configurations are replaced here.
    /// </summary>
    [QUARORIOIdAttribute("2B9375A0-5B8B-11d3-B86E-00AA00ACFD67")]
    [QUARORIOLabelAttribute("HP DesignJet 1050", ResourceType = typeof(Resources), SearchValue = "HpDesignJet1050")]
    [QUARORIOImageAttribute("HP_1050_1055")]
    [QUARORIOLicenseAttribute(2504)]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HP1050.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HP1050.PrintmodeConfigurationForCaliset))]
    public class HP1050 : HPBase
    {
        public HP1050()
        {
            
        }

        #region InstanceConfigurationForCaliset

        /// <summary>
        /// Replaces PrinterBase.InstanceConfigurationForCaliset for this printer, as the
        /// FactoryProductVariant attribute on HP1050 declares.
        /// </summary>
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {

            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(Resources.InkType_Hp80DyeInk, 0);
                // Only one ink is offered, so the selection is forced to it.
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
                // Item values are the PrintmodeSelectionIndices members cast to int, the same
                // numbers held in _mode and compared in SetResolution.
                retVal.Add(Resources.Resolution_300dpi, (int)PrintmodeSelectionIndices.Resolution300);
                retVal.Add(Resources.Resolution_600dpi, (int)PrintmodeSelectionIndices.Resolution600);

                // Any stored mode outside the two offered entries is reset to 300 dpi before the
                // default is applied, so the selection always matches an offered item.
                if ((_mode < (int)PrintmodeSelectionIndices.Resolution300) ||
                    (_mode > (int)PrintmodeSelectionIndices.Resolution600))
                {
                    _mode = (int)PrintmodeSelectionIndices.Resolution300;
                }

                // Runs only after _mode has been brought into range, so it always receives a list
                // that contains the current mode.
                SetDefaultMode(retVal);

                return retVal;
            }


            public override void SetResolution(ref Resolution resObj)
            {
                // A null resolution object is left alone and nothing is set.
                if (resObj == null)
                    return;

                resObj.Unit = ResUnit.dpi;
                // 300 dpi is preset so an unexpected mode still yields a valid resolution.
                resObj.Res = 300;

                // For example, a mode of Resolution600 sets Res to 600; any mode other than the
                // two listed keeps the preset 300.
                if (_mode == (int)PrintmodeSelectionIndices.Resolution300)
                {
                    resObj.Res = 300;
                }
                else if (_mode == (int)PrintmodeSelectionIndices.Resolution600)
                {
                    resObj.Res = 600;
                }
            }

            /// <summary>
            /// Returns true at both resolutions, so form proofs do not depend on _mode here.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                return true;
            }
        }

        #endregion PrintmodeConfigurationForCaliset
    }
}
