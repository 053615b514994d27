/*
 * One-shot task that has the flows processor run SyncFlows and then returns the base result.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
namespace QUARORIO.CP.Amazon.Tasks
{

    class SyncFlowsTask : AmazonTaskBase
    {
        CPAmazonAppSyncFlows _proc;

        public SyncFlowsTask(CPAmazonAppSyncFlows proc, IAmazonTaskEnvironment env) : base(env)
        {
            _proc = proc;
        }

        public override string ToString()
        {
            return "SyncFlowsTask";
        }

        protected override Cloud.Publisher.Dispatcher.TaskResult ProcessInternal()
        {
            // Runs every time the task is dispatched; nothing here checks whether the flows
            // changed.
            _proc.SyncFlows();
            return base.ProcessInternal();
        }
    }
}
