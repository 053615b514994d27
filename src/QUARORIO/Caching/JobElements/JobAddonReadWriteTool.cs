/*
 * Reads and writes per-printer label and job strip data, which is stored as XML strings on printer
 * records. Each method looks up the printer by ID in the given pool and deserializes or serializes
 * with GenericXmlClassSerializer. A printer is written back through UpdatePrinterPool only when
 * its stored XML actually changes. Reads return null for an empty ID, a null pool or an unknown
 * printer. Writes return false in those cases, for other implementations of the interfaces, or
 * when the pool update does not succeed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;


namespace QUARORIO.Caching.JobElements
{
    public class JobAddonReadWriteTool
    {
        public static Interfaces.ILabel GetPrinterLabel(Guid printerId, IPrinterPool printerPool)
        {
            if (printerId == Guid.Empty || printerPool == null)
            {
                return null;
            }

            var printer = printerPool.GetPrinter(printerId);

            if (printer == null)
            {
                return null;
            }

            Label label = null;

            // With an empty LabelXml the result is null, the same as for an unknown printer.
            if (!string.IsNullOrEmpty(printer.LabelXml))
            {
                label = GenericXmlClassSerializer<Label>.LoadXmlFromString(printer.LabelXml);
            }

            return label;
        }

        public static bool WriteLabelToPrinter(Guid printerId, Interfaces.ILabel label, IPrinterPool printerPool)
        {
            if (printerId == Guid.Empty || label == null || printerPool == null)
            {
                return false;
            }

            var printer = printerPool.GetPrinter(printerId);

            if (printer == null)
            {
                return false;
            }

            if (label == null)
            {
                return false;
            }

            // Only the concrete Label type can be serialized here; any other ILabel implementation
            // is rejected.
            if (!(label is Label))
            {
                return false;
            }

            var newValue = GenericXmlClassSerializer<Label>.SaveXmlToStringWithoutDeclaration(label as Label);

            // Skips the pool update when the serialized XML equals the stored value, and still
            // returns true.
            if (printer.LabelXml != newValue)
            {
                printer.LabelXml = newValue;
                if (!printerPool.UpdatePrinterPool(printer).Succeeded)
                {
                    return false;
                }
            }

            return true;
        }

        public static List<Interfaces.IJobStrip> GetPrinterJobStrips(Guid printerId, IPrinterPool printerPool)
        {
            if (printerId == Guid.Empty || printerPool == null)
            {
                return null;
            }

            var printer = printerPool.GetPrinter(printerId);

            if (printer == null)
            {
                return null;
            }

            List<Interfaces.IJobStrip> printerJobStrips = new List<Interfaces.IJobStrip>();

            // A known printer with no stored strips yields an empty list, while bad arguments or
            // an unknown printer yield null.
            if (string.IsNullOrEmpty(printer.StripXml))
            {
                return printerJobStrips;
            }

            var doc = new XmlDocument();
            // LoadXml is not inside a try block, so malformed stored XML throws out of this
            // method.
            doc.LoadXml(printer.StripXml);

            var node = XmlTool.GetXmlNode(doc.DocumentElement, "JobStrip");

            // Walks forward through the siblings of the node found by name. Each sibling's outer
            // XML is deserialized on its own, and results that come back null are skipped.
            while (node != null)
            {
                string saveString = node.OuterXml;

                JobStrip js = null;

                js = GenericXmlClassSerializer<JobStrip>.LoadXmlFromString(saveString);

                if (js != null)
                {
                    printerJobStrips.Add(js);
                }

                node = node.NextSibling;
            }

            return printerJobStrips;
        }

        public static bool WriteJobStripsToPrinter(Guid printerId, List<Interfaces.IJobStrip> strips, IPrinterPool printerPool)
        {
            if (printerId == Guid.Empty || strips == null || printerPool == null)
            {
                return false;
            }

            var printer = printerPool.GetPrinter(printerId);

            if (printer == null)
            {
                return false;
            }

            // An empty list is refused, so this method never clears the stored strips.
            if (strips == null || strips.Count == 0)
            {
                return false;
            }

            try
            {
                string stripsxml = string.Empty;

                using (var wtr = new XmlTextWriterString())
                {
                    // For two strips the output is a DefaultJobStripList element with
                    // DefaultJobStripListCount="2" that wraps the two serialized strips.
                    wtr.WriteStartElement("DefaultJobStripList");
                    wtr.WriteAttributeString("DefaultJobStripListCount", strips.Count.ToString());

                    foreach (Interfaces.IJobStrip js in strips)
                    {
                        global::BasicTools.TraceBase<global::BasicTools.Logging.GenericTrace>.StaticTrace(global::BasicTools.Logging.TraceLevels.Verbose, string.Format("Write - Strip Type: {0}, Process Type: {1}", js.TypeOfStrip.ToString(), js.TypeOfStripProcessing.ToString()));

                        // A strip that is not a JobStrip stops the method with false before
                        // anything is stored; earlier strips in the list have already had their
                        // Position changed.
                        if (!(js is JobStrip))
                        {
                            return false;
                        }

                        (js as JobStrip).Position = QUARORIO.BasicTypes.Types.LabelStripPosition.cspRight;

                        // Position is set on the caller's object before serializing, so every
                        // stored strip is placed at cspRight.
                        var serializedStrip = GenericXmlClassSerializer<JobStrip>.SaveXmlToStringWithoutDeclaration(js as JobStrip);
                        // WriteRaw inserts the serialized text without escaping, so each strip is
                        // nested as child XML.
                        wtr.WriteRaw(serializedStrip);
                    }
                    wtr.WriteEndElement();
                    wtr.Close();

                    stripsxml = wtr.GetXml();
                }

                // Exceptions from serializing or updating make the method return false.
                if (printer.StripXml != stripsxml)
                {
                    printer.StripXml = stripsxml;
                    if (!printerPool.UpdatePrinterPool(printer).Succeeded)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
