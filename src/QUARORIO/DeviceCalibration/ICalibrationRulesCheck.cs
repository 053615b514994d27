/*
 * Declares a quality check over calibration rules that reports a bool and passes the first
 * conflict back through the ref string. It also holds one settable text for each Delta E, Delta L
 * and maximum age value, Specified flag and Use switch; the undercoat, background channel and
 * LWhite fields have no text.
 */
using System.Runtime.InteropServices;
using System.Resources;
using System.ComponentModel.Design;

namespace QUARORIO.DeviceCalibration
{
  [ComVisible(false)]
  public interface ICalibrationRulesCheck
  {
    bool HasQUARORIOQuality(ref string firstConflict);
    
    string AverageDeltaEPText { get; set; }
    string AverageDeltaESpecifiedPText { get; set; }
    string AverageDeltaLPText { get; set; }
    string AverageDeltaLSpecifiedPText { get; set; }
    string MaxAgePText { get; set; }
    string MaxDeltaEPText { get; set; }
    string MaxDeltaESpecifiedPText { get; set; }
    string MaxDeltaLPText { get; set; }
    string MaxDeltaLSpecifiedPText { get; set; }
    string UseAverageDeltaEPText { get; set; }
    string UseAverageDeltaLPText { get; set; }
    string UseMaxAgePText { get; set; }
    string UseMaxDeltaEPText { get; set; }
    string UseMaxDeltaLPText { get; set; }
  }
}
