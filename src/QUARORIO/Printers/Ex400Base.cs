/*
 * Abstract printer base that inherits the resolution modes and proof rules of Ex800Base. Its
 * FactoryProductVariant attributes map both calibration-set configuration types to narrower nested
 * versions. Each version offers one option and forces the stored value to it. The result is
 * matte-black ink only and four-color mode only.
 */
using System.Reflection;

using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;

using QUARORIO.Localized.Resources.Properties;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.Printers
{
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(Ex400Base.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(Ex400Base.PrintmodeConfigurationForCaliset))]
    public abstract class Ex400Base : Ex800Base
    {
        protected Ex400Base()
        {
        }

        public class InstanceConfigurationForCaliset : Ex800Base.InstanceConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetInks(
                        object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection inks = new QUARORIOPropertyItemCollection();

                inks.Add(Resources.InkType_MatteBlack, 0);
                // Forced to 0 on every call, unlike Ex800Base, which keeps 0 or 1; a previously
                // stored 1 becomes 0.
                _ink = 0;

                return inks;
            }
        }

        public class PrintmodeConfigurationForCaliset : Ex800Base.PrintmodeConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetColors(
                        object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection colormodes = new QUARORIOPropertyItemCollection();

                colormodes.Add(Resources.ColMode_4c, QUARORIO.CP.Printer.ColorModes.mode4Colors);

                // Overwritten unconditionally, so a stored 8-color mode from Ex800Base turns into
                // 4 colors when the list is requested.
                _color = QUARORIO.CP.Printer.ColorModes.mode4Colors;

                return colormodes;
            }
        }
    }
}
