/*
 * Defines the job settings of this printer family. An auto-cut flag is reachable both as the
 * serialised AutoCut property and through IAutocutSetting, the expected measurement device is
 * fixed, the offered paper paths follow the selected paper size, and horizontal borderless
 * printing also sets vertical borderless.
 */
using System;
using System.Reflection;

using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.Printers
{
    public partial class HPZSeriesBase
    {
        public class JobSettings : PrinterBase.JobSettings, IAutocutSetting
        {
            #region IAutocutSetting
            /// <summary>
            /// On by default. AutoCut and the explicit IAutocutSetting.Autocut both read and write
            /// this one field, so a change made through either path appears in the serialised
            /// AutoCut node.
            /// </summary>
            bool _autoCut = true;
            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = 11, ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper")] // Automatic cut; Paper; Enables the printer to cut the paper automatically after printing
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

            bool IAutocutSetting.Autocut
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

            #endregion
            #region IMeasurementDeviceSetting


            /// <summary>
            /// There is no setter, so the ExpectedMeasurementDevice node always holds
            /// GretagMacbethEyeOne, the same device the model capabilities report as
            /// PrinterTypeMeasDev.
            /// </summary>
            [QUARORIOXmlSerializeProperty(NodePath = "ExpectedMeasurementDevice", NodeName = "MeasurementDevice")]
            public MeasurementDeviceType MeasurementDevice
            {
                get
                {
                    return MeasurementDeviceType.GretagMacbethEyeOne;
                }
            }
            #endregion


            /// <summary>
            /// Besides building the choice list, this writes _paperPath, so each call also resets
            /// the stored path to match the list it returns.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection PaperPathes = new QUARORIOPropertyItemCollection();
                // With no paper size yet, both paths are offered and roll is preselected.
                // Otherwise the path follows whether the size is a roll.
                if (base.Media.PaperSize == Guid.Empty)
                {
                    PaperPathes.Add(Resources.PaperPath_Roll, PaperPath.RollMediaHandling);
                    PaperPathes.Add(Resources.PaperPath_Manual, PaperPath.ManualMediaHandling);
                    _paperPath = PaperPath.RollMediaHandling;
                    return PaperPathes;
                }
                // For example, a roll size yields a single Roll entry and stores
                // RollMediaHandling, while a sheet size yields only Manual and stores
                // ManualMediaHandling.
                if (base.Environment.PaperPool.IsPaperSizeRoll(base.Media.PaperSize))
                {
                    PaperPathes.Add(Resources.PaperPath_Roll, PaperPath.RollMediaHandling);
                    _paperPath = PaperPath.RollMediaHandling;
                }
                else
                {
                    PaperPathes.Add(Resources.PaperPath_Manual, PaperPath.ManualMediaHandling);
                    _paperPath = PaperPath.ManualMediaHandling;
                }
                return PaperPathes;
            }

            /// <summary>
            /// The base setter runs first, and the vertical setting is then overwritten with the
            /// same value, whatever it held before.
            /// </summary>
            protected override void HorizontalBorderlessSetter(bool value)
            {
                base.HorizontalBorderlessSetter(value);
                // Borderless is always applied to both directions together.
                VerticalBorderless = value;
            }
        }
    }
}
