/*
 * Merges the HPGL files of a cut job into one byte array. RlCutJob reads the job's file list and
 * RlCutJobReverse reads its reverse list. ToRdgl appends the raw bytes of each file in list order.
 * RlCutJobFactory builds either variant but returns it only when every listed file exists at that
 * moment, otherwise null, so callers must check for null.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnService.Driver.Api;
using System.IO;
using QUARORIO.PrnShared.Roland.CpAction;
using QUARORIO.PrnService.Driver.Common;
using BasicTools.Logging;
using QUARORIO.PrnShared;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnService.Driver.Roland
{
    class RlCutJob : QUARORIO.PrnService.Driver.Api.ICutJob
    {
        private IcpCutJob _cutJob;

        public RlCutJob(IcpCutJob cutJob)
        {
            _cutJob = cutJob;
        }

        protected IcpCutJob CutJob
        {
            get { return _cutJob; }
        }

        public virtual string[] InputCutFiles
        {
            get { return CutJob.PathFiles; }
        }

        /// <summary>
        /// The combined path with ".hpgl" appended, e.g. "C:\jobs\a" becomes "C:\jobs\a.hpgl".
        /// </summary>
        public String OutputHpglFile
        {
            get { return CutJob.CombinedPathFile + ".hpgl"; }
        }

        /// <summary>
        /// The HPGL content of all input files, one after the other; a file that cannot be read
        /// adds nothing.
        /// </summary>
        public byte[] ToRdgl()
        {
            // Files are joined with nothing in between; an unreadable file is skipped and the rest
            // still follow.
            using (MemoryStream rdgl = new MemoryStream())
            {
                foreach (String inputCutFile in InputCutFiles)
                {
                    Byte[] hpglContent = GetHpglContent(inputCutFile);
                    if (hpglContent != null)
                        rdgl.Write(hpglContent, 0, hpglContent.Length);
                }
                return rdgl.ToArray();
            }
        }

        /// <summary>
        /// Any exception while reading, such as a file deleted after the factory check, gives null
        /// rather than an error.
        /// </summary>
        private Byte[] GetHpglContent(String filePath)
        {
            try
            {
                Byte[] hpglContent = File.ReadAllBytes(filePath);
                return hpglContent;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Same merging as RlCutJob, but over the job's reverse file list.
    /// </summary>
    class RlCutJobReverse : RlCutJob
    {
        public RlCutJobReverse(IcpCutJob cutJob)
            : base(cutJob)
        {
        }

        public override string[] InputCutFiles
        {
            get { return CutJob.PathFilesReverse; }
        }
    }

    class RlCutJobFactory
    {
        static public ICutJob CreateCutJob(IcpCutJob cutJob)
        {
            return GetCutJobOrNull(new RlCutJob(cutJob));
        }

        static public ICutJob CreateCutJobReverse(IcpCutJob cutJob)
        {
            return GetCutJobOrNull(new RlCutJobReverse(cutJob));
        }

        /// <summary>
        /// Stops at the first missing file. An empty file list counts as complete and returns the
        /// job.
        /// </summary>
        static private ICutJob GetCutJobOrNull(RlCutJob cutJob)
        {
            Boolean allFilesExist = true;
            foreach (String inputCutFile in cutJob.InputCutFiles)
            {
                if (!File.Exists(inputCutFile))
                {
                    allFilesExist = false;
                    break;
                }
            }

            if (allFilesExist)
                return cutJob;

            return null;
        }


    }
}
