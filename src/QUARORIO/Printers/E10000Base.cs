/*
 * Declares an abstract printer base whose nested print-mode configuration offers six resolution
 * modes, numbered 0 to 5, and two color modes. It derives the output resolution and which proof
 * type is available from the selected mode number. The FactoryProductVariant attributes pair the
 * nested types of the base printer class with the nested types declared here.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.Printer;
using BasicTools;


namespace QUARORIO.Printers
{
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(E10000Base.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(E10000Base.JobSettings))]
    public abstract class E10000Base : EpsonBase
    {

        protected E10000Base() : base() {}

        #region subclasses

        /// <summary>
        /// The new keyword hides the inherited nested class, and the class attribute above maps the
        /// base type to this one.
        /// </summary>
        public new class PrintmodeConfigurationForCaliset : EpsonBase.PrintmodeConfigurationForCaliset
        {
            #region functions

            /// <summary>
            /// A mode's value is its position in this list: 0 to 3 are the 360 dpi variants, 4 is
            /// 720 dpi and 5 is 1440 dpi, which is the split SetResolution and the proof checks
            /// rely on.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetModes(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                
                items.Add(Localized.Resources.Properties.Resources.Resolution_360dpi, 0);
                items.Add(Localized.Resources.Properties.Resources.Resolution_360dpiMicroWeaving, 1);
                items.Add(Localized.Resources.Properties.Resources.Resolution_360dpiFullOverlap, 2);
                items.Add(Localized.Resources.Properties.Resources.Resolution_360dpiMaxQuality, 3);
                items.Add(Localized.Resources.Properties.Resources.Resolution_720dpi, 4);
                items.Add(Localized.Resources.Properties.Resources.Resolution_1440dpi4pass, 5);

                // A stored mode outside 0 to 5 falls back to 4, the 720 dpi entry, before the
                // default is applied to the list.
                if (_mode < 0 || _mode > 5)
                {
                    _mode = 4; 
                }
                SetDefaultMode(items);

                return items;
            }

            public override QUARORIOPropertyItemCollection GetColors(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                
                items.Add(Localized.Resources.Properties.Resources.ColMode_4c, QUARORIO.CP.Printer.ColorModes.mode4Colors);
                items.Add(Localized.Resources.Properties.Resources.ColMode_6c, QUARORIO.CP.Printer.ColorModes.mode6Colors);
                // set initial color mode
                if (_color != QUARORIO.CP.Printer.ColorModes.mode4Colors && _color != QUARORIO.CP.Printer.ColorModes.mode6Colors)
                {
                    _color = QUARORIO.CP.Printer.ColorModes.mode6Colors;
                }
                return items;
            }

            public override void SetResolution(ref Resolution resObj)
            {
                // A null reference is left as it is; the method only fills in an existing object.
                if(resObj == null) return;

                resObj.Unit = ResUnit.dpi;
                // Example: mode 2 gives 360 dpi, mode 4 gives 720 and mode 5 gives 1440. Any value
                // above 4 also ends up at 1440.
                if(_mode < 4)
                {
                    resObj.Res = 360d;
                }
                else if (_mode == 4)
                {
                    resObj.Res = 720d;
                }
                else
                {
                    resObj.Res = 1440d;
                }
            }

            public override bool IsFormProofAvailable()
            {
                // Form proofs need one of the 360 dpi modes (0 to 3). IsDotProofAvailable returns
                // the exact opposite, so exactly one of the two is true for any mode.
                if (_mode < 4)
                    return true;
                return false;
            }

            public override bool IsDotProofAvailable()
            {
                if (_mode < 4)
                    return false;
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Adds nothing to the inherited job settings; the class attribute maps the base type to
        /// this one.
        /// </summary>
        public new class JobSettings : EpsonBase.JobSettings
        {
            #region functions
            #endregion
        }

        #endregion

    }
}
