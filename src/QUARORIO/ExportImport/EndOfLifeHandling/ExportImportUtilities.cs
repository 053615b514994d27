/*
 * Plain field-only data holders that pair Guid identifiers with names for printers and calibration
 * bindings.
 */
using System;

namespace QUARORIO.ExportImport.EndOfLifeHandling
{
    class EndOfLifePrinter
    {
        public Guid ID;
        public string Name;
    }

    class EndOfLifeCalibrationBinding
    {
        public Guid BindingID;
        public Guid CaliID;
        public string Name;
    }
}
