/*
 * Writes a job to the database after adding the installed printer's name and type to its XML. One
 * WriteJob gets the XML from a job tree accessor, and the other takes ready-made XML. Both pass it
 * through InjectInfoAboutInstalledPrinter before handing it to JobDbUtil.WriteJob. The printer
 * lookup runs through the same accessor that performs the write.
 */
using System;
using System.Xml;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.Db;

using static QUARORIO.Db.JobTree.JobDbUtil;

namespace QUARORIO.Db.JobTree
{
    internal class JobDbUtilExtension : JobDbUtil
    {
        public static IQuarorioResult WriteJob(IDbModify accessor, IJob job)
        {
            var jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            // A failed XML result is returned unchanged, and nothing is written.
            var jobXmlResult = jobTreeAccessor.GetJobXml(job, out string jobXml);
            if (!jobXmlResult.Succeeded)
            {
                return jobXmlResult;
            }

            // This overload discards whether the job was inserted.
            InjectInfoAboutInstalledPrinter(accessor, ref jobXml);

            //Write job in the data base
            return JobDbUtil.WriteJob(accessor, jobXml, job, out bool _isJobInserted);
        }

        public static IQuarorioResult WriteJob(IDbModify accessor, string jobXml, IJob job, out bool isJobInserted)
        {
            InjectInfoAboutInstalledPrinter(accessor, ref jobXml);
            return JobDbUtil.WriteJob(accessor, jobXml, job, out isJobInserted);
        }

        static void InjectInfoAboutInstalledPrinter(IDbReadonly selector, ref string jobXml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(jobXml);
            var nodePrinter = doc.DocumentElement.SelectSingleNode("/Job/Printer");
            // /Job/Printer must exist and hold a Guid. A missing node gives a
            // NullReferenceException, and other text makes the Guid constructor throw a
            // FormatException.
            var printerId = new Guid(nodePrinter.InnerText);

            // Joins Printer to PrinterType so one row yields both the printer name and its type's
            // name. The id is passed as a parameter.
            const string query =
                "SELECT Printer.Name, PrinterType.Name FROM Printer, PrinterType WHERE Printer.Type = PrinterType.ID" +
                " AND Printer.ID = @printerID";

            var dataSet = selector.Select((query, new[] { selector.Adaption.CreateParameter("printerID", printerId) }));
            // An unknown printer throws, so the job is never written without printer information.
            if (dataSet is null || dataSet.Tables[0].Rows.Count == 0)
            {
                throw new ApplicationException("Unable to get Printer Name and Type");
            }

            var l_iFCI = selector.Adaption.FieldCast.Item1;
            // Only the first row is used. Column 0 is the printer name and column 1 is the type
            // name, following the SELECT order.
            var printerName = l_iFCI.Cast<string>(dataSet.Tables[0].Rows[0][0]);
            var printerType = l_iFCI.Cast<string>(dataSet.Tables[0].Rows[0][1]);

            //Adding ok node printer info in the job before inserting in 
            XmlNode printerInformationExtention = doc.CreateElement(_printerInformationNodeName);
            // The new element becomes the last child of the job's root element, with names taken
            // from JobDbUtil's constants.
            doc.DocumentElement.AppendChild((XmlNode)printerInformationExtention);

            XmlNode printerNameNode = doc.CreateElement(_printerNameNodeName);
            printerNameNode.InnerText = printerName;
            printerInformationExtention.AppendChild(printerNameNode);

            XmlNode printerTypeNode = doc.CreateElement(_printerTypeNodeName);
            printerTypeNode.InnerText = printerType;
            printerInformationExtention.AppendChild(printerTypeNode);

            // Replaces the caller's string through ref, so the write uses the extended XML.
            jobXml = doc.InnerXml;
        }

    }
}
