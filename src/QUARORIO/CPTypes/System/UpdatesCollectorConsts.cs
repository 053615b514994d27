/*
 * Bit flags for update notifications, and the item types that carry them. An UpdateItem's Action
 * is a uint that combines operation bits in the low nibble with table bits from 0x100 upward. The
 * IsAction properties each test a single operation bit, so several can be true at once.
 * UpdateJobProgressItem adds a read-only progress value for the job progress tracker's event.
 */
using System;

namespace QUARORIO.CPTypes.System
{
    public class UpdatesCollectorConsts
    {
#region Error Code consts
        public const uint cEUnexpected = 0x8000FFFF; // E_UNEXPECTED
        #endregion

        #region operations
        /// <summary>
        /// Operation flags take bits 0 to 3. They can be ORed with each other and with a table
        /// flag; for example, cInsert | cJobsUpdate gives 0x201.
        /// </summary>
        public const uint cInsert = 0x00000001;
        public const uint cDelete = 0x00000002;
        public const uint cUpdateParameters = 0x00000004;
        public const uint cUpdateStatus = 0x00000008;
        #endregion

        #region Tables
        /// <summary>
        /// Table flags each take one bit, from bit 8 up to bit 29, so a single Action can name one
        /// or more tables alongside its operations.
        /// </summary>
        public const uint cImageUpdate = 0x00000100;
        public const uint cJobsUpdate = 0x00000200; // the jobs associated with workflows.
        public const uint cWorkflowUpdate = 0x00000400;
        public const uint cPrinterUpdate = 0x00000800;
        public const uint cStandardUpdate = 0x00001000;
        public const uint cStripUpdate = 0x00002000;
        public const uint cLiveJobsUpdate = 0x00004000;
        public const uint cHistoryJobsUpdate = 0x00008000;
        public const uint cQueueJobsUpdate = 0x00010000;
        public const uint cQueueJobProtocol = 0x00020000;
        public const uint cHotfolderUpdate = 0x00040000;
        public const uint cFileUpdate = 0x00080000;  // Update of a file, which has been included in the workflow.
        public const uint cPrinterCaliUpdate = 0x00100000;
        public const uint cMeasureResultUpdate = 0x00200000;
        public const uint cWorkflowProtocol = 0x00400000;
        public const uint cCaliContainer = 0x00800000;
        public const uint cCpActionsUpdate = 0x01000000;
        public const uint cFileMovedToUpdate = 0x02000000; // Notification of the file was moved to a new directory /workflow
        public const uint cPrintStatusUpdate = 0x04000000;
        public const uint cSpotColorUpdate = 0x08000000;
        public const uint cSpotColorDetailUpdate = 0x10000000;
        public const uint cPCEvaluationUpdate = 0x20000000;
        #endregion
    }

    public class UpdateItem
    {
        public Guid ID { get; set; }
        public uint Action { get; set; }

        /// <summary>
        /// Each test masks one bit. An Action of 0x20C, for example, makes both this property and
        /// IsActionUpdateStatus true, while the table bit 0x200 does not affect either.
        /// </summary>
        public bool IsActionUpdateParameters => (Action & UpdatesCollectorConsts.cUpdateParameters) == UpdatesCollectorConsts.cUpdateParameters;
        public bool IsActionUpdateStatus => (Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus;
        public bool IsActionDelete => (Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete;
        public bool IsActionInsert => (Action & UpdatesCollectorConsts.cInsert) == UpdatesCollectorConsts.cInsert;

        public UpdateItem(Guid id, uint action)
        {
            ID = id;
            Action = action;
        }
    }

    public class UpdateJobProgressItem : UpdateItem
    {
        /// <summary>
        /// Set only in the constructor and exposed without a setter, unlike ID and Action on the
        /// base class.
        /// </summary>
        private readonly int _jobProgress;

        public UpdateJobProgressItem(Guid id, uint action, int progress) : base(id, action)
        {
            _jobProgress = progress;
        }

        public int JobProgress
        {
            get { return _jobProgress; }
        }
    }
}
