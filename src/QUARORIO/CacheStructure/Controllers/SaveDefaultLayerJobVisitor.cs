using System;
using System.Diagnostics;
using System.IO;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Globals;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Saves the layer jobs of a job as the defaults for its colour process, so that
    /// DefaultLayerJobCreationVisitor can add them to a later job with the same printer type,
    /// advanced printer settings and colour settings. A job without layer jobs saves nothing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class SaveDefaultLayerJobVisitor : IVisitorLauncher<IJobElement>, IVisitor, IRelatedJobsVisitor
    {
        private QUARORIO.CPTypes.System.IPrinterPool _printerPool;

        private bool _someLayerJob = false;

        public SaveDefaultLayerJobVisitor(QUARORIO.CPTypes.System.IPrinterPool printerPool)
        {
            _printerPool = printerPool;
        }

        public IQuarorioResult Start(IJobElement job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
            }

            if (!(job is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
            }
            _someLayerJob = false;
            return VisitChildPattern.VisitChild(this, job);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            try
            {
                Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".VisitJob()");
                foreach (IJobElement element in job.ReadOnlyChildsList)
                {
                    IQuarorioResult iRet = VisitChildPattern.VisitChild(this, element);
                    if (!iRet.Succeeded)
                    {
                        return iRet;
                    }
                }

                if (_someLayerJob)
                {
                    return SaveLayerJobsAsDefaults(job);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            foreach (IJobElement element in jobRoot.ReadOnlyChildsList)
            {
                IQuarorioResult iRet = VisitChildPattern.VisitChild(this, element);
                if (!iRet.Succeeded)
                {
                    return iRet;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitSideJob(SideJob sideJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Only sets the flag; the children of a layer job are not visited.
        /// </summary>
        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            _someLayerJob = true;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes the job with its layer jobs to the defaults file that DefaultLayerJobCreationVisitor
        /// reads: same folder and the same hash over printer type, advanced printer settings and
        /// colour settings.
        /// </summary>
        private IQuarorioResult SaveLayerJobsAsDefaults(IJob currentJob)
        {
            string jobXml;
            IQuarorioResult iRet = VisitorFactory.GetGetXmlFromJobVisitor().Start(currentJob, out jobXml);
            if (!iRet.Succeeded)
            {
                return iRet;
            }

            string hashFromCp = QUARORIO.Tools.HashTool.GetString(QUARORIO.Tools.HashTool.GetHashFromString_SHA1(currentJob.ColorProcess.PrinterTypeID.ToString() + currentJob.ColorProcess.PrinterAdvanced + currentJob.ColorProcess.Settings), 'A');
            string fileName = Path.Combine(Directory.GetParent(System.Windows.Forms.Application.UserAppDataPath).FullName, DefaultLayerJobCreationVisitor.LayerJobDefaultsBaseFileName + hashFromCp);

            File.WriteAllText(fileName, jobXml);
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
