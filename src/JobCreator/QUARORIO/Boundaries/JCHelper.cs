/*
 * Static helpers for job creation that read printer settings from XML, look up the type settings
 * of a printer, and inspect processing results for frame layout errors.
 */
using System;
using System.Xml;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.CP.Printer;
using QUARORIO.Db;
using QUARORIO.JobCreator;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Printer;

namespace JobCreator.QUARORIO.Boundaries
{
    static class JCHelper
    {
        public static bool UseLoadedPaperSize(string printerAdvancedXml)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no XmlResolver set before loading, external entities or DTDs referenced by the
            // XML are not fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(printerAdvancedXml);
            XmlNode useLoadedPaperSizeNode = XmlTool.GetXmlNode(xmlDocument.DocumentElement, "WfPrinterSpecifics|WfUseLoadedPaperSize");
            // A missing node means the loaded paper size is used. A present node must hold text
            // that Convert.ToBoolean accepts, such as "true" or "False", or a FormatException
            // escapes; malformed XML throws from LoadXml.
            if (useLoadedPaperSizeNode == null)
                return true; //the default value
            return Convert.ToBoolean(useLoadedPaperSizeNode.InnerText);
        }

        public static Guid GetCurrentPrinterPaperSizeID(Guid printerID, IDbCommon db)
        {
            string printerXml = string.Empty;

            // Guid.Empty covers each failure: an unknown printer, a missing paper node, or printer
            // XML that fails to parse (caught as XmlException).
            if (!db.GetPrinter(printerID, ref printerXml))
                return Guid.Empty;

            Guid paperID = Guid.Empty;

            try
            {
                XmlDocument result = new XmlDocument();
                result.XmlResolver = null;
                result.LoadXml(printerXml);
                XmlNode paperIDNode = XmlTool.GetXmlNode(result.DocumentElement, "Printer|Paper|Size|Size");
                if (paperIDNode == null)
                    return Guid.Empty;

                paperID = XmlConvert.ToGuid(paperIDNode.InnerText);
            }
            catch (XmlException)
            {
            }

            return paperID;
        }

        public static bool HasFrameLayoutError(IQuarorioResult res)
        {
            if (res.ResultType == QuarorioResultType.FrameLayoutError)
                return true;
            
            // Only the result itself and its direct nested results are checked; deeper levels are
            // not searched.
            if (res.NestedResults != null)
            {
                foreach (IQuarorioResult item in res.NestedResults)
                {
                    if (item.ResultType == QuarorioResultType.FrameLayoutError)
                        return true;
                }
            }

            return false;
        }

        public static PrinterTypeSettings GetPrinterTypeSettingsforPrinter(Guid printerID, IJCSystem jcSystem)
        {
            // Resolves the printer from the pool, then maps its printer type ID to the stored type
            // settings.
            PrinterBase printer = jcSystem.Pools.PrinterPool.GetPrinter(printerID);
            return jcSystem.PrinterTypeSettings.Get(printer.PrinterTypeID);
        }
    }
}
