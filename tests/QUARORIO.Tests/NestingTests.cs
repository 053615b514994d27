using System;
using BasicTools.Interfaces;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.JobCreator;
using QUARORIO.JobCreator.Boundaries;
using QUARORIO.Nesting;
using Xunit;

namespace QUARORIO.Tests
{
    // Nesting (NestingFrameTiler and JobFinalizer ask JobNestingInformation.IsNestingComplete): a nesting job whose
    // template has been deleted since the job was made is answered with an error result, which the callers add to
    // the job's protocol, and the job is not complete.
    [Collection("DbSetup")]
    public class NestingTests
    {
        [Fact]
        public void JobOfADeletedNestingTemplateGivesAnError()
        {
            IJob job = new JobElementFactory().GetJob();
            job.NestingTemplateID = Guid.NewGuid();
            var printers = new WorkflowCommandTests.Answering(typeof(IPrinterPool)).GetTransparentProxy();
            var system = (IJCSystem)new WorkflowCommandTests.Answering(typeof(IJCSystem),
                new WorkflowCommandTests.Answering(typeof(IJCPools), printers).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(IEntityCache<INestingTemplate>)).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(ICPSystemDefaults), 5).GetTransparentProxy()).GetTransparentProxy();
            var info = new JobNestingInformation(system);
            info.Init(new JobNestingInformationData { Job = job, NestingTemplateID = job.NestingTemplateID });

            bool complete;
            Assert.True(info.IsNestingComplete(out complete).IsError);
            Assert.False(complete);
        }

        // Nesting templates (the management dialog works on copies of them): a one-file-per-job strategy with its frame
        // gap in inch gives the layout the same gap, in inch, from its copy.
        [Fact]
        public void CopiedStrategyLaysOutTheSameFrameGap()
        {
            var strategy = new NestingStrategyOneInputFilePerJob(QUARORIO.BasicTypes.Types.LengthUnit.inch, 4);
            string original, copied;
            strategy.GetLayoutRequirements(out original);
            strategy.GetCopy(strategy).GetLayoutRequirements(out copied);
            Assert.Equal(original, copied);
        }

        // Nesting templates (the management dialog, import and restore store them through the pool): a template the
        // database did not store is answered with an error and is not handed out by the pool either.
        [Fact]
        public void TemplateTheDatabaseDidNotStoreIsNotInThePool()
        {
            using (var database = new DbSetupDatabase("nest"))
            {
                var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString)).GetTransparentProxy();
                var pool = new QUARORIO.CP.SystemImpl.NestingTemplatePool(system);
                INestingTemplate template = pool.CreateEmptyNestingTemplate();
                template.ID = Guid.NewGuid();
                // The database can no longer take the template.
                database.Sql("drop table Templates");

                Assert.False(pool.UpdateNestingTemplatePool(template).Succeeded);
                Assert.Null(pool.GetNestingTemplate(template.ID));
            }
        }
    }
}
