using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes.Types;
namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// AutoCaliPrintStep interface defines all methods and properties that the 
    /// AutoCaliWizard needs to send an internal calibration chart as a live job 
    /// to the printer for measuring.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliPrintStep
    {
        #region Internal Methods

        /// <summary>
        /// The chart that is printed and later measured.
        /// </summary>
        IMeasureableChart Chart
        {
            get;
        }

        /// <summary>
        /// Filter settings used when the chart is sent to the printer.
        /// </summary>
        StandardProofControlFilter CaliSWFilter
        {
            get;
        }

        #endregion
    }
}
