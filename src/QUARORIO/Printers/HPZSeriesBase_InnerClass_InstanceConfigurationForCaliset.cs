/*
 * Limits the ink choice of a calibration set to a single HP pigment ink option with value 0.
 */
using System;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes;

namespace QUARORIO.Printers
{
    public partial class HPZSeriesBase
    {
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            public override QUARORIOPropertyItemCollection GetInks(Object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection inkList = new QUARORIOPropertyItemCollection();
                inkList.Add(new QUARORIOPropertyItem(Resources.Hp70PigmentInk, 0));//"HP 70 Pigment ink"
                // Building the list also resets the stored ink to 0, the only entry offered.
                _ink = 0;
                return inkList;
            }
        }
    }
}
