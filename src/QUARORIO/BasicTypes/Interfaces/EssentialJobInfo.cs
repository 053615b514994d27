using System;
using QUARORIO.CPTypes;

namespace QUARORIO.BasicTypes.Interfaces
{
    /// <summary>
    /// The few job columns the printer action pools need to follow a job: ids, order, purpose and
    /// the job's state.
    /// </summary>
    public class EssentialJobInfo
    {
        /// <summary>
        /// Job state as the action pools see it. undefined: the stored state could not be read.
        /// </summary>
        public enum States
        {
            Unspecified,
            undefined,
            Prepress,
            ReadyForProcessing,
            Execution,
            RequestInterventionToContinue,
            Cancel,
            Terminated
        }

        public Guid JobId { get; set; }

        public Guid PrinterId { get; set; }

        public int Priority { get; set; }

        public DateTime Created { get; set; }

        public string SerialNr { get; set; }

        public States State { get; set; }

        public PrintJobPurpose PrintJobPurpose { get; set; }

        /// <summary>
        /// One-line description for the trace.
        /// </summary>
        public string Dump
        {
            get { return $"JobId={JobId}, PrinterId={PrinterId}, State={State}, Purpose={PrintJobPurpose}, Priority={Priority}, Created={Created:o}, SerialNr={SerialNr}"; }
        }

        public EssentialJobInfo Clone()
        {
            return (EssentialJobInfo)MemberwiseClone();
        }
    }
}
