using System.Drawing;
using LROutputManager.Configuration;

namespace LROutputManager.Interfaces
{
    /// <summary>
    /// Turns evaluation results XML into a label image or an HTML report.
    /// </summary>
    public interface ILROutputProcessor
    {
        Bitmap RenderLabel(string resultsXml, LRConfiguration configuration);

        string RenderReportHtml(string resultsXml, LRConfiguration configuration);
    }
}
