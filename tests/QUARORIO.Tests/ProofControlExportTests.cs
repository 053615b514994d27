using System;
using System.Collections.Generic;
using System.IO;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.ProofControlAddOnUtilities;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.System;
using Xunit;

namespace QUARORIO.Tests
{
    // Proof control export of a printed job (ExportMeasurementService): each control strip is named after the proof
    // control files of its standard; a strip whose file is missing gets no name (an image strip without one is
    // skipped), and the job's other strips are still exported.
    public class ProofControlExportTests
    {
        // The proof control standard names of an image control strip and of a job control strip of that standard.
        private static string[] StandardNames(string proofControlFile)
        {
            var standard = new Standard();
            standard.StdProofControl = new Dictionary<Guid, StandardProofControl> { { Guid.NewGuid(), new StandardProofControl { FilePathName = proofControlFile } } };
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools),
                new WorkflowCommandTests.Answering(typeof(IStandardPool), standard).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(IPrinterPool)).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(IMeasurementDevicePool)).GetTransparentProxy()).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools,
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProofControlAddOn.IProofControlOutputSettings)).GetTransparentProxy()).GetTransparentProxy();
            var colorProcess = new ColorProcessStandard { StandardDetailID = Guid.NewGuid(), StandardName = "Standard" };
            var job = new Job { Name = "Job_E", Layout = new Layout() };
            return new[]
            {
                new ImageProofStandardStrip(job, system, new ImageDef { Name = "Image", ColorProcess = colorProcess }, new Strip { Name = "Strip" }, "1-1", "1").ProofControlStandardName,
                new JobProofStandardStrip(job, system, new JobStrip { Name = "Job strip", ColorProcess = colorProcess }, 1).ProofControlStandardName
            };
        }

        [Fact]
        public void StripOfAMissingProofControlFileHasNoStandardName()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(file, "<Standard><Name>Offset coated</Name></Standard>");
            try
            {
                Assert.Equal(new[] { "Offset coated", "Offset coated" }, StandardNames(file));
            }
            finally
            {
                File.Delete(file);
            }
            Assert.Equal(new string[] { null, null }, StandardNames(file));
        }
    }
}
