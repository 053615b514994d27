using LROutputManager.Configuration;

namespace LROutputManager.Interfaces
{
    /// <summary>
    /// Label and report output of proof control evaluations. Configure first, then print.
    /// </summary>
    public interface ILROutputManager
    {
        void Init(ILROutputProcessor processor, ILRSpooler spooler);

        bool ConfigLabel(LRConfiguration configuration, out string errorMessage);

        bool ConfigReport(LRConfiguration configuration, out string errorMessage);

        bool PrintLabel(string resultsXml, bool overwrite, out string errorMessage);

        bool PrintReport(string resultsXml, bool overwrite, out string errorMessage);

        bool CreateReportPreview(string resultsXml, out string previewHtmlFilePath, out string errorMessage);
    }
}
