using System.Reflection;

using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Printers
{
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(Ex600Base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(Ex600Base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(Ex600Base.JobSettings))]
    public abstract class Ex600Base : EpsonBase
    {
        protected Ex600Base()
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
                inks.Add(Resources.InkCol_PhotoBlack, 0);	//not relevant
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
            {			//Definition of the 5 resolution modes the printer allows
                QUARORIOPropertyItemCollection modes = new QUARORIOPropertyItemCollection();

                // The mode indices 0 to 4 are also used by SetResolution and by the proof checks
                // below; do not reorder them without updating those.
                modes.Add(Resources.Resolution_360dpi, 0);
                modes.Add(Resources.Resolution_360x720dpi, 1);
                modes.Add(Resources.Resolution_720dpi, 2);
                modes.Add(Resources.Resolution_1440dpi4pass, 3);
                modes.Add(Resources.Resolution_1440dpi8pass, 4);

                // An unknown mode falls back to 2, which is 720 dpi.
                if ((_mode < 0) || (_mode > 4))
                    _mode = 2;

                base.SetDefaultMode(modes);

                return modes;
            }

            public override QUARORIOPropertyItemCollection GetColors(
                        object target, System.Reflection.PropertyInfo property)
            {			//Definition of the  color modes
                QUARORIOPropertyItemCollection colormodes = new QUARORIOPropertyItemCollection();

                colormodes.Add(Resources.ColMode_4c, QUARORIO.CP.Printer.ColorModes.mode4Colors);
                colormodes.Add(Resources.ColMode_7c, QUARORIO.CP.Printer.ColorModes.ColMode_7c);

                // Any stored color other than 4c or 7c is replaced by 7c.
                if ((_color != QUARORIO.CP.Printer.ColorModes.mode4Colors) &&
                    (_color != QUARORIO.CP.Printer.ColorModes.ColMode_7c))
                {	//Wrong type detected
                    _color = QUARORIO.CP.Printer.ColorModes.ColMode_7c;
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

                // Modes 0 and 1 start at 360 dpi and map to 360; every other mode maps to 720.
                if (_mode >= 0 && _mode < 2)
                    resObj.Res = 360;
                else
                    resObj.Res = 720;
            }

            /// <summary>
            /// Informs the caller if only formproof can be done by the printer. If this function returns
            /// true.
            /// </summary>
            /// <returns></returns>
            public override bool IsFormProofAvailable()
            {
                // Form proof is offered only at mode 0, 360 dpi.
                if (_mode == 0 /*360 dpil*/)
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
                // Dot proof is not offered for the two 360-dpi modes, 0 and 1; mode 2 and above
                // allow it.
                if ((_mode == 0 /*360 dpi*/)
                    || (_mode == 1 /*360*720*/)
                    )
                {
                    return false;
                }

                return true;
            }
        }

        public class JobSettings : EpsonBase.JobSettings
        {
        }
    }
}
