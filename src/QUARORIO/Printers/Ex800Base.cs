using System.Reflection;

using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Printers
{
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(Ex800Base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(Ex800Base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(Ex800Base.JobSettings))]
    public abstract class Ex800Base : EpsonBase
    {
        protected Ex800Base()
        {
        }

        public class InstanceConfigurationForCaliset : QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetInks(
                        object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection inks = new QUARORIOPropertyItemCollection();

                // Index 0 is photo black and index 1 matte black; out-of-range stored values fall
                // back to 0.
                inks.Add(Resources.InkCol_PhotoBlack, 0);
                inks.Add(Resources.InkCol_MatteBlack, 1);

                if ((_ink < 0) || (_ink > 1))
                    _ink = 0;

                return inks;
            }
        }

        public class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetModes(
                        object target, System.Reflection.PropertyInfo property)
            {			//Definition of the 2 resolution modes the printer allows
                QUARORIOPropertyItemCollection modes = new QUARORIOPropertyItemCollection();

                // Index 0 is 720 dpi and index 1 is 1440x720; the form-proof check relies on this
                // order.
                modes.Add(Resources.Resolution_720dpi, 0);
                modes.Add(Resources.Resolution_1440x720dpi, 1);

                // An unknown mode falls back to 0, which is 720 dpi.
                if ((_mode < 0) || (_mode > 1))
                    _mode = 0;

                base.SetDefaultMode(modes);

                return modes;
            }

            public override QUARORIOPropertyItemCollection GetColors(
                        object target, System.Reflection.PropertyInfo property)
            {			//Definition of the  color modes
                QUARORIOPropertyItemCollection colormodes = new QUARORIOPropertyItemCollection();

                colormodes.Add(Resources.ColMode_4c, ColorModes.mode4Colors);
                colormodes.Add(Resources.ColMode_8c, ColorModes.mode8Colors);

                // Any stored color other than 4c or 8c is replaced by 8c.
                if ((_color != ColorModes.mode4Colors) &&
                    (_color != ColorModes.mode8Colors))
                {	//Wrong type detected
                    _color = ColorModes.mode8Colors;
                }

                return colormodes;
            }

            /// <summary>
            /// Sets the resolution for an (mostly) imported cpm definiton
            /// </summary>
            /// <param name="resObj"></param>
            public override void SetResolution(ref Resolution resObj)
            {
                if (resObj == null)
                    return;

                resObj.Unit = ResUnit.dpi;
                // Both modes report 720 dpi.
                resObj.Res = 720;
            }

            /// <summary>
            /// Informs the caller if only formproof can be done by the printer. If this function returns
            /// true.
            /// </summary>
            /// <returns></returns>
            public override bool IsFormProofAvailable()
            {
                // Form proof is offered only at mode 0, 720 dpi; dot proof is offered in every
                // mode.
                if (_mode == 0 /*720 dpi*/)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Informs the caller if only dotproof can done by the priter. If this function returns true,
            /// valid profiles for Dot as well as Form proofing MUST be provided (see GMGCPrinter.idl)
            /// </summary>
            /// <returns></returns>
            public override bool IsDotProofAvailable()
            {
                return true;
            }
        }

        public class JobSettings : EpsonBase.JobSettings
        {
        }
    }
}
