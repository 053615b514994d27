/*
 * Holds the ink densities and the bidirectional setting for an Epson calibration-set page. The
 * three density properties read from and write through to the current print mode when one exists,
 * and otherwise use local fields. MeetPrinter picks a print mode: the page's own, or else the
 * printer's default for the paper, or else the first mode listed for that paper. It then clones
 * the mode and sets BiDir on the clone. It copies the local densities onto the clone only when the
 * page already had a mode.
 */
namespace QUARORIO.PrnShared.Epson.SCS.CpAction
{
    using System.Linq;
    using System.Xml.Serialization;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.PrnShared.Printer;
    using HTM2.Capabilities;

    public class EpCpPrintJobPageCalisetHwSettings : CpPrintJobPageCalisetHwSettings
    {
        public BiDirection BiDirection = BiDirection.ON;
        /// <summary>
        /// All three densities default to 100. The setters always write these fields as well, so
        /// they keep the last value written even while a print mode exists.
        /// </summary>
        private int _inkDensity = 100;
        private int _inkDensityWhite = 100;
        private int _inkDensityMetal = 100;

        public int InkDensity
        {
            // Reads the value from the print mode when one is set, and falls back to the local
            // field only when there is no print mode.
            get
            {
                return Printmode == null ?
                    _inkDensity : (Printmode as EpPrintMode).InkDensity;
            }

            set
            {
                // The field is written before the print mode, so MeetPrinter can later apply the
                // same value to the cloned mode.
                _inkDensity = value;
                if (Printmode != null)
                {
                    (Printmode as EpPrintMode).InkDensity = value;
                }
            }
        }
        public int InkDensityWhite
        {
            get
            {
                return Printmode == null ?
                    _inkDensityWhite : (Printmode as EpPrintMode).InkDensityWhite;
            }
            set
            {
                _inkDensityWhite = value;
                if (Printmode != null)
                {
                    (Printmode as EpPrintMode).InkDensityWhite = value;
                }
            }
        }
        public int InkDensityMetal
        {
            get
            {
                return Printmode == null ?
                    _inkDensityMetal : (Printmode as EpPrintMode).InkDensityMetal;
            }
            set
            {
                _inkDensityMetal = value;
                if (Printmode != null)
                {
                    (Printmode as EpPrintMode).InkDensityMetal = value;
                }
            }
        }

        /// <summary>
        /// Excluded from XML because it is read-only and comes from the print mode's Reverse flag
        /// rather than stored state.
        /// </summary>
        [XmlIgnore]
        public override bool HorizontalMirror
        {
            get
            {
                return (Printmode as EpPrintMode).Reverse;
            }
        }

        public override void MeetPrinter(IConfiguredPrinter printer)
        {
            base.MeetPrinter(printer);

            if (_paper == null)
                return;

            if (!(_paper is EpPaper))
                return;

            EpPrintMode pm = null;

            if (_printmode == null)
            {
                var p = printer.GetPrintingCapabilities() as EpPrinting;
                // set default mode for this paper
                pm = p.GetDefaultSettings(_paper);
                if (pm == null)
                {
                    pm = p.GetPrintmodes(_paper).FirstOrDefault() as EpPrintMode;
                }
            }
            else
            {
                pm = _printmode as EpPrintMode;
            }

            if (pm == null)
                return;

            // clone printmode to prevent caching in printmodes from printer
            var newPrintmode = (EpPrintMode)pm.Clone();

            newPrintmode.BiDir = BiDirection;

            // When _printmode is non-null, pm is that same object, so the Ids always match and the
            // condition comes down to the page already having a mode. Example: if InkDensity was
            // set to 80 earlier, _inkDensity is 80 and the clone gets 80. If there was no mode,
            // the printer's default is taken and its densities stay, ignoring the local 100.
            if (_printmode != null && _printmode.Id == pm.Id)
            {
                newPrintmode.InkDensity = _inkDensity;
                newPrintmode.InkDensityWhite = _inkDensityWhite;
                newPrintmode.InkDensityMetal = _inkDensityMetal;
            }

            // Later reads of the density properties return the clone's values, because Printmode
            // is now set.
            _printmode = newPrintmode;
        }
    }
}
