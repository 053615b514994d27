using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.Db;
using QUARORIO.JobProtocol;
using Xunit;

namespace QUARORIO.Tests
{
    // Job protocol (JobProtocoler, 019): the print service reports a job's print state through IDbProcessing.SetPrintStatus,
    // which writes the protocol entry (WriteJobProtocol); the job protocol view reads it through IDbGUI.GetJobProtocol.
    // (IDbGUI.SetJobProtocolEntry is not used: it writes through the process-wide JobProtocoler's own factory, i.e. into the
    // first database the test process opened.)
    [Collection("DbSetup")]
    public class JobProtocolTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("p");
        private readonly IDbProcessing _printService;
        private readonly IDbGUI _gui;
        private readonly Guid _job = Guid.NewGuid();

        public JobProtocolTests()
        {
            _printService = DbLightExternalPortal.CreateDbLocalProcessing(_database.ConnectionString);
            _gui = new DbLocalGUI(_database.ConnectionString);
        }

        public void Dispose()
        {
            DbLightExternalPortal.DisposeForTest(_printService);
            _database.Dispose();
        }

        [Fact]
        public void PrintStatesReportedForAJobAreReadBackInOrder()
        {
            _printService.SetPrintStatus(_job, (int)PrintStatus.Printing, "printing started");
            _printService.SetPrintStatus(_job, (int)PrintStatus.Finished, "job printed");

            Assert.True(_gui.GetJobProtocol(_job, JobProtocolFilter.whole, out string xml).Succeeded);
            Assert.Contains("<JobID>" + _job + "</JobID>", xml);
            Assert.True(xml.IndexOf("printing started") >= 0 && xml.IndexOf("printing started") < xml.IndexOf("job printed"), xml);
            Assert.True(_gui.GetJobProtocolEntriesForJob(_job, out IList<Guid> entries).Succeeded);
            Assert.Equal(2, entries.Count);
        }

        [Fact]
        public void RepeatOfTheLastEntryIsNotStoredAgain()
        {
            _printService.SetPrintStatus(_job, (int)PrintStatus.Printing, "paper out");
            _printService.SetPrintStatus(_job, (int)PrintStatus.Printing, "paper out");

            Assert.True(_gui.GetJobProtocolEntriesForJob(_job, out IList<Guid> entries).Succeeded);
            Assert.Single(entries);
        }
    }
}
