/*
 * Ties the chart-data persistence inherited from ChartDataBase to one fixed file: deleting strips,
 * loading and saving each pass the caller's path translator and that same file name to the base
 * overloads.
 */
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.ChartData;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice
{
    [Guid("936D00E6-7C9A-4c4c-AE2D-B9D3F00BCF2E")]
    public class ChartDataXML : ChartDataBase
    {
        private const string FileName = "CustomChartData.xml";

        public bool DeleteStrips(global::System.Collections.Generic.List<global::System.Guid> stripDatabaseIDs, IPathTranslate pathTranslate)
        {
            return DeleteStrips(stripDatabaseIDs, pathTranslate, FileName);
        }

        public void Load(IPathTranslate pathTranslate)
        {
            Load(pathTranslate, FileName);
        }

        public bool Save(IPathTranslate pathTranslate)
        {
            return Save(pathTranslate, FileName);
        }
    }
}
