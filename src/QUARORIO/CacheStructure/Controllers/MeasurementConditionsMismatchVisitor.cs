/*
 * Makes a job's expected measurement device match the device its printer's job settings name.
 * Start accepts only a Job that also implements IVisited and dispatches it through
 * VisitChildPattern; VisitJobRoot visits each child in turn and stops at the first failure.
 * VisitJob parses the printer's job settings XML and the job's PrinterAdvanced XML and reads the
 * MeasurementDevice node from each. When the two texts differ, it copies the printer's value into
 * the job's XML and stores the serialised result back in PrinterAdvanced. The frame, image, strip,
 * job strip and label visits throw NotSupportedException.
 */
using System;
using System.Diagnostics;
using System.Xml;

using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    internal class MeasurementConditionsMismatchVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Supplies the printer pool used to find the job's printer.
        /// </summary>
        private readonly ICPSystem _cpSystem;

        public MeasurementConditionsMismatchVisitor(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        public IQuarorioResult Start(IJobElement job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".Start()");

            // Null input, input that isn't IVisited and input that isn't a Job are all reported as
            // error results that wrap NullReferenceException, not thrown.
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
            }

            if (!(job is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
            }

            if (!(job is Job))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
            }
            return VisitChildPattern.VisitChild(this, job);
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            // The NoChild value is overwritten by the first child's result and is never returned;
            // a root with no children returns success.
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetError(QuarorioResultType.NoChild);
            foreach (IJobElement jobElement in jobRoot.ReadOnlyChildsList)
            {
                quarorioResult = VisitChildPattern.VisitChild(this, jobElement);
                if (!quarorioResult.Succeeded)
                {
                    return quarorioResult;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJob(Job job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                                        this + ".VisitJob()");
            // A printer ID that the pool cannot resolve yields an error result, and the job is not
            // touched.
            PrinterBase printerBase = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);

            if (printerBase == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("System"));
            }
            
            String printerSettingsXml = printerBase.GetJobSettingsXml();
            String jobSettingsXml = job.ColorProcess.PrinterAdvanced;

            // If either XML string is null or empty, nothing is compared and the job is left as it
            // is.
            if (!String.IsNullOrEmpty(printerSettingsXml) && 
                !String.IsNullOrEmpty(jobSettingsXml))
            {
                XmlDocument manufacturerJobSettings = new XmlDocument();
                // LoadXml throws XmlException on malformed text; it isn't caught here, so it
                // reaches the caller.
                manufacturerJobSettings.LoadXml(printerSettingsXml);
                XmlDocument jobSettings = new XmlDocument();
                jobSettings.LoadXml(jobSettingsXml);
                XmlNode manufacturerExpectedMeasurementDeviceNode = manufacturerJobSettings.SelectSingleNode("/Extra/JobSettings/ExpectedMeasurementDevice/MeasurementDevice");
                XmlNode expectedMeasurementDeviceNode = jobSettings.SelectSingleNode("/Extra/JobSettings/ExpectedMeasurementDevice/MeasurementDevice");

                // If either document lacks the node at this path, the job keeps its current
                // settings.
                if (manufacturerExpectedMeasurementDeviceNode != null &&
                    expectedMeasurementDeviceNode != null)
                {
                    String manufacturerExpectedMeasurementDevice = manufacturerExpectedMeasurementDeviceNode.InnerText;
                    String expectedMeasurementDevice = expectedMeasurementDeviceNode.InnerText;
                    
                    // Ordinal string comparison: with a printer value "A" and a job value "B", the
                    // job's node becomes "A".
                    if (manufacturerExpectedMeasurementDevice != expectedMeasurementDevice)
                    {
                        expectedMeasurementDeviceNode.InnerText = manufacturerExpectedMeasurementDeviceNode.InnerText;
                        // The job's XML is rewritten only when the values differ, so matching
                        // settings are left byte-for-byte as they were.
                        job.ColorProcess.PrinterAdvanced = jobSettings.OuterXml;
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            throw new NotSupportedException();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            throw new NotSupportedException();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            throw new NotSupportedException();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new NotSupportedException();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            throw new NotSupportedException();
        }
    }
}
