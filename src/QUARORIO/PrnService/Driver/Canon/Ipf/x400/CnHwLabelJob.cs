/*
 * Prints the labels for the charts of a measurement job on x400 printers. StartJob only keeps the
 * job and gives its measurement job a new ID, which CnHwControlJob then reports as the affected
 * job. GetLabelJobXml builds a LabelJob XML document with the processing resolution of the first
 * page and one Image entry for each chart with a valid label file. Pages use the custom-paper Garo
 * and CnCpcaLJob. The dummy label methods only log.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Canon.Ipf.x300s;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
    class CnHwLabelJob : CnHwPrintJob, IHwLabelJob
    {
        public override void StartJob(IcpPrintJob job)
        {
            _job = job;
            // StartJob does not call the base StartJob; it stores the job and replaces the
            // measurement ID on every call, and it needs a non-null MeasurementJob.
            _job.MeasurementJob.MeasureJobID = Guid.NewGuid();
        }
        public override void StartPage(IcpPage page, IImageInfo imageInfo)
        {
           base.StartPage(page, imageInfo);
        }

        /// <summary>
        /// Ending the job only logs the measurement ID; the base EndJob is not called.
        /// </summary>
        public override void EndJob()
        {
            Logger.LogMessage("HwLabelJob: job ended. ID = {0}.", _job.MeasurementJob.MeasureJobID);
        }

        public bool IsLabelContainedInJob(IcpPrintJob job)
        {
            // Returns false for an empty Charts array, and true as soon as one chart passes
            // HasValidLabel.
            return Array.Exists(job.MeasurementJob.Charts, chart => HasValidLabel(chart));
        }

        public void ExecuteDummyLabel()
        {
            Logger.LogMessage("Unexpected Function Call For Canon Label");
        }

        public void StartPageDummy(IcpPage page)
        {
            Logger.LogMessage("Unexpected Function Call For Canon Label");
        }

        #region Measurement related

        public string GetLabelJobXml(IcpPrintJob job)
        {
            // The resolution comes from the first page only, so the job needs at least one page,
            // and the same value is written for both X and Y.
            double res = job.Pages[0].HwPageSettings.HwCalisetSettings.Printmode.ProcessingResolutionDpi(job.Pages[0].ProofStyle);

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xmlOut = XmlWriter.Create(sw))
                {
                    xmlOut.WriteStartDocument();
                    xmlOut.WriteStartElement("LabelJob");

                    // The invariant culture keeps a dot as the decimal separator, so 600.5 is
                    // written as "600.5" on any system locale.
                    xmlOut.WriteElementString("OutputResX", res.ToString(CultureInfo.InvariantCulture));
                    xmlOut.WriteElementString("OutputResY", res.ToString(CultureInfo.InvariantCulture));

                    foreach (IcpMeasureChart c in job.MeasurementJob.Charts)
                    {
                        // Charts without a valid label are left out; if none qualify, the document
                        // holds only the two resolution elements.
                        if (HasValidLabel(c))
                        {
                            xmlOut.WriteStartElement("Image");
                            xmlOut.WriteElementString("FileName", c.LabelPath);
                            xmlOut.WriteElementString("X", c.OffsetX.ToString(CultureInfo.InvariantCulture));
                            xmlOut.WriteElementString("Y", c.OffsetY.ToString(CultureInfo.InvariantCulture));
                            xmlOut.WriteEndElement();
                        }
                    }

                    xmlOut.WriteEndElement();
                    xmlOut.WriteEndDocument();
                }
                // The string is read after the XmlWriter has been disposed, so all of its output
                // has been flushed to the StringWriter.
                return sw.ToString();
            }
        }

        /// <summary>
        /// Just for test uses
        /// </summary>
        public string LabelJobXmlTest
        {
            get
            {
                // It produces a fixed document with a 600 dpi resolution and a single image at
                // offset 0,0.
                using (StringWriter sw = new StringWriter())
                {
                    using (XmlWriter xmlOut = XmlWriter.Create(sw))
                    {
                        xmlOut.WriteStartDocument();
                        xmlOut.WriteStartElement("LabelJob");

                        xmlOut.WriteElementString("OutputResX", "600");
                        xmlOut.WriteElementString("OutputResY", "600");

                        xmlOut.WriteStartElement("Image");
                        xmlOut.WriteElementString("FileName", "c:\\test1.bmp");
                        xmlOut.WriteElementString("X", "0");
                        xmlOut.WriteElementString("Y", "0");
                        xmlOut.WriteEndElement();

                        xmlOut.WriteEndElement();
                        xmlOut.WriteEndDocument();
                    }

                    return sw.ToString();
                }
            }
        }
        #endregion

        protected override CnGaro DoCreateGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table)
        {
            return new CnGaroCustomPaper(printMode, paper, page, table);
        }

        protected override CnCpca DoCreateCpca(IcpPrintJob job, IcpPage page)
        {
            return new CnCpcaLJob(job, page);
        }

        protected bool HasValidLabel(IcpMeasureChart chart)
        {
            // The empty check runs first, so File.Exists is never reached with a null or empty
            // path; the file must exist when this is called.
            return !string.IsNullOrEmpty(chart.LabelPath) && File.Exists(chart.LabelPath) && chart.Valid;
        }
    }
}
