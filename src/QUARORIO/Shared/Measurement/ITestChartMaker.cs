using System.Drawing;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement.Common;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Builds a test-chart bitmap. Resolutions are in dots per metre; for example, 150 dpi is about
    /// 5906 dpm.
    /// </summary>
    public interface ITestChartMaker
    {
        /// <summary>
        /// Make or update a test-chart and return the bitmap
        /// </summary>
        /// <param name="templateWrapper">wrapping information about used template</param>
        /// <param name="horizontalResolutionDpm">measures for the bitmap to be created in dots per meter</param>
        /// <param name="verticalResolutionDpm">measures for the bitmap to be created in dots per meter</param>
        /// <param name="templateFileName">identification of the template</param>
        /// <param name="drawFrame">flag indicating whether a one-pixel-frame shall be drawn around the testchart</param>
        /// <param name="iIsPrelinStep">flag indicating whether the information shall include Prelin information</param>
        /// <param name="iPrelinNeeded">flag indicating why and at which stage Prelin is executed</param>
        /// <returns>a Bitmap</returns>
        Bitmap MakeImage(QUARORIOTemplateWraper templateWrapper,
            int horizontalResolutionDpm,
            int verticalResolutionDpm,
            string templateFileName,
            bool drawFrame,
            bool iIsPrelinStep,
            PreLinType iPrelinNeeded);
    }
}
