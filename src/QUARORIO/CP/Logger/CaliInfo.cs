/*
 * A value record that is copied on assignment and holds a date, printer and media details,
 * measurements kept as strings, and a success flag.
 */
using System;

namespace QUARORIO.CP.Logger
{
    public struct CaliInfo
    {
        public DateTime Date;
        public string Printer;
        public string PrinterType;
        public string Media;
        public string CaliSet;
        public string CaliSource;
        public string MeasuringDevice;
        public string dEavg;
        public string dEmax;
        public string dLavg;
        public string dLmax;
        public bool Successful;
    }
}
