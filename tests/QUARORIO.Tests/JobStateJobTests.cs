using System;
using QUARORIO.CPTypes;
using QUARORIO.Db;
using Xunit;

namespace QUARORIO.Tests
{
    // A job's state set through the job state machine (DbLocal.SetJobState, DbCommonForPrintService, JobDbUtil.WriteJobState);
    // the printer subsystem (PrinterClientSubsystemComposer) lists ready jobs by IDbJobAccessManaged.GetAllReadyJobIds.
    [Collection("DbSetup")]
    public class JobStateJobTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("t");
        private readonly Guid _job = Guid.NewGuid();

        public JobStateJobTests()
        {
            AddJobState(_job, "Waiting");
        }

        // A stored job's state row as JobDbUtil.WriteJob leaves it (a whole job needs a job tree built from printer pools).
        private void AddJobState(Guid job, string state)
        {
            _database.Sql("insert into JobState (ID, Job, State, Progress, LastUpdate, PutJobOnHold) values (@p0, @p1, @p2, 0, 0, 'False')", Guid.NewGuid().ToString(), job.ToString(), state);
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void JobSetReadyIsListedAsReady()
        {
            var db = new DbLocalGUI(_database.ConnectionString);
            Assert.Null(((IDbJobAccessManaged)db).GetAllReadyJobIds());
            Assert.True(db.SetJobState(_job, (int)PrintStatus.Ready, string.Empty));
            Assert.Equal(new[] { _job }, ((IDbJobAccessManaged)db).GetAllReadyJobIds());
        }

        // The job log entry of a printed job (JobStateObserver.MakeLog): the media used, stored in square metres, is
        // logged in the system's area unit under that unit's name.
        [Fact]
        public void LoggedMediaUsageIsInTheDefaultAreaUnit()
        {
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_L", Layout = new QUARORIO.Caching.JobElements.Layout() };
            _database.Sql("insert into JobAccounting (ID, JobID, MediaUsage_sqrm, InkUsage_ml) values (@p0, @p1, 0.9290304, 3)", Guid.NewGuid().ToString(), job.ID.ToString());
            var pools = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools),
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.IPrinterPool)).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.INestingTemplatePool)).GetTransparentProxy()).GetTransparentProxy();
            var defaults = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystemDefaults), QUARORIO.BasicTypes.Types.AreaUnit.FeetSq).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem),
                new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString), pools, defaults).GetTransparentProxy();

            var info = new QUARORIO.CP.Logger.LogJobInfo(system, job);

            Assert.Equal("Media usage: 10 sqrft", info.MediaUsagePerJob);
        }

        [Fact]
        public void HoldFlagOfAnEarlierJobDoesNotDivertTheNextJob()
        {
            var db = new DbLocalGUI(_database.ConnectionString);
            _database.Sql("update JobState set PutJobOnHold = 'True' where Job = @p0", _job.ToString());
            Assert.True(db.SetJobState(_job, (int)PrintStatus.Ready, string.Empty));
            var next = Guid.NewGuid();
            AddJobState(next, "Processing");
            db.SetJobState(next, (int)PrintStatus.Drying, string.Empty);
            Assert.Equal("Drying", _database.Sql("select State from JobState where Job = @p0", next.ToString()));
        }

        // A side job's state set through the side job state machine (as DbCommonForPrintService.SetSideJobState sets it): a
        // side job can be cancelled, and a cancelled one can be set back to its initial state.
        [Fact]
        public void CanceledSideJobCanBeSetAgain()
        {
            SideJobStatus stored = SideJobStatus.Initial;
            var machine = new QUARORIO.Db.StateMachines.Frame.SideJobStateMachine((selector, id) => stored);
            machine.SetState(null, SideJobStatus.Canceled, _job);
            Assert.Equal(SideJobStatus.Canceled, machine.GetState());
            stored = SideJobStatus.Canceled;
            machine.SetState(null, SideJobStatus.Initial, _job);
            Assert.Equal(SideJobStatus.Initial, machine.GetState());
        }
    }
}
