/*
 * Gives derived database classes protected access to one print-service core, which is built from
 * the connection string and kept in _core for the object's life. Properties expose the core's
 * access factory, supervisor, unit helper and job protocol, and most methods pass their arguments
 * to the core unchanged. The SetJobStateWithPutOnHold overload without an accessor is the
 * exception: it writes the job protocol entry itself, then runs the state update in its own
 * transaction.
 */
using QUARORIO.Util;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    public class DbBase
    {
        /// <summary>
        /// Created once in the constructor; every property and method below reads through this one
        /// instance, so derived classes share its factory, supervisor and unit helper.
        /// </summary>
        private readonly DbCommonCore _core;

        public DbBase(CPTypes.DB.ConnectionStringBase connString)
        {
            _core = new DbCommonCore(connString);
        }

        protected DbAccessFactory Factory
        {
            get
            {
                return _core.Factory;
            }
        }

        protected SystemSupervisorLight SystemSupervisor
        {
            get
            {
                return _core.Supervisor;
            }
        }

        protected DbUnit UnitHlp
        {
            get
            {
                return _core.UnitHlp;
            }
        }

        /// <summary>
        /// Exposes the core itself through IDbCommonForPrintService rather than one of its parts.
        /// </summary>
        protected IDbCommonForPrintService Core
        {
            get
            {
                return _core;
            }
        }

        protected QUARORIO.JobProtocol.IJobProtocol JobProtocoler
        {
            get
            {
                return _core.JobProtocoler;
            }
        }

        protected System.Collections.Generic.List<WorkflowLight> GetWorkflowDefsOptimized(IDbReadonly selector)
        {
            return _core.GetWorkflowDefsOptimized(selector);
        }

        protected bool SetJobStateWithPutOnHold(IDbModify accessor, System.Guid jobID, int jobState, bool putOnHold, string stateMessage)
        {
            return _core.SetJobStateWithPutOnHold(accessor, jobID, jobState, putOnHold, stateMessage);
        }

        protected bool SetJobState(IDbModify accessor, System.Guid jobID, int jobState, string stateMessage)
        {
            return _core.SetJobState(accessor, jobID, jobState, stateMessage);
        }

        protected bool SetJobStateWithUserAction(IDbModify accessor, System.Guid jobID, int jobState, int waitForUserActionUseCase,
            string stateMessage)
        {
            return _core.SetJobStateWithUserAction(accessor, jobID, jobState, waitForUserActionUseCase, stateMessage);
        }

        protected bool SetFrameState(System.Guid frameID, int frameState, string stateMessage)
        {
            return _core.SetFrameState(frameID, frameState, stateMessage);
        }

        protected bool WriteJobProtocol(System.Guid jobID, CPTypes.PrintStatus printState, string printMessage)
        {
            return _core.WriteJobProtocol(jobID, printState, printMessage);
        }

        /// <summary>
        /// putOnHold is nullable here, unlike in the overloads above that also write the protocol,
        /// so callers may pass null.
        /// </summary>
        protected bool SetJobStateWithPutOnHoldWithoutProtocol(IDbModify accessor, System.Guid jobID, int jobState, bool? putOnHold, string stateMessage)
        {
            return _core.SetJobStateWithPutOnHoldWithoutProtocol(accessor, jobID, jobState, putOnHold, stateMessage);
        }

        protected bool SetJobStateWithUserActionWithoutProtocol(IDbModify accessor, System.Guid jobID, int jobState, int waitForUserActionUseCase, string stateMessage)
        {
            return _core.SetJobStateWithUserActionWithoutProtocol(accessor, jobID, jobState, waitForUserActionUseCase, stateMessage);
        }

        /// <summary>
        /// Unlike the overload taking an accessor, this one manages its own transaction: it casts
        /// jobState to PrintStatus and writes the protocol entry first, then updates the state
        /// through the variant that writes no second entry.
        /// </summary>
        protected bool SetJobStateWithPutOnHold(System.Guid jobID, int jobState, bool putOnHold, string stateMessage)
        {
            // Because this call comes before TransactionRepeater.Run, it happens once even if Run
            // invokes the delegate more than once, and it is not undone when the state update
            // returns false.
            _core.WriteJobProtocol(jobID, (CPTypes.PrintStatus)jobState, stateMessage);

            return TransactionRepeater.Run(false, delegate
            {
                using (IDbCommitableModify accessor = this.Factory.BeginTransaction())
                {
                    bool returnValue = _core.SetJobStateWithPutOnHoldWithoutProtocol(accessor, jobID, jobState, putOnHold, stateMessage);

                    // Commit only on success; on false the using block disposes the transaction
                    // uncommitted.
                    if (returnValue)
                        accessor.Commit();

                    return returnValue;
                }
            });
        }

        public void DisposeForTest()
        {
            _core.DisposeForTest();
        }

        /// <summary>
        /// Derives from DbCommonForPrintService with null as the first base argument, and
        /// republishes base members as internal so the enclosing DbBase can reach them through
        /// _core.
        /// </summary>
        private class DbCommonCore : DbCommonForPrintService
        {
            internal DbCommonCore(CPTypes.DB.ConnectionStringBase connString)
                : base(null, connString)
            {
            }

            internal DbAccessFactory Factory
            {
                get
                {
                    return _factory;
                }
            }

            internal SystemSupervisorLight Supervisor
            {
                get
                {
                    return _systemSupervisor;
                }
            }

            internal DbUnit UnitHlp
            {
                get
                {
                    return _unitHlp;
                }
            }

            internal QUARORIO.JobProtocol.IJobProtocol JobProtocoler
            {
                get
                {
                    // Reads the base class's JobProtocol member rather than a field, unlike the
                    // three properties above.
                    return base.JobProtocol;
                }
            }

            internal System.Collections.Generic.List<WorkflowLight> GetWorkflowDefsOptimized(IDbReadonly selector)
            {
                return base.DoGetWorkflowDefsOptimized(selector);
            }
        }
    }
}
