using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using QUARORIO.Db;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Workflow;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // The hotfolder service's rounds (HotfolderService through IDbHotFolder2 on DbLocalHotFolder, as the main window starts it):
    // a TIFF in an active hotfolder is registered, typed for the workflow whose name filter takes it and combined to an image.
    [Collection("DbSetup")]
    public class HotfolderServiceTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("t");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "hf" + Guid.NewGuid().ToString("N").Substring(0, 8)) + Path.DirectorySeparatorChar;

        public HotfolderServiceTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _database.Dispose();
            Directory.Delete(_folder, true);
        }

        private object Scalar(string sql)
        {
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + _database.File))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        private IHotfolder StoreHotfolder(string name, string path)
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = name;
            hotfolder.SetPath(path);
            hotfolder.CurrentState = HotFolderState.Active;
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).SetHotfolder(hotfolder.ID, hotfolder));
            return hotfolder;
        }

        private void StoreHotfolderWithProofWorkflow(params WorkflowColorSpace[] colorSpaces)
        {
            var db = (IDbGUI)new DbLocalGUI(_database.ConnectionString);
            IHotfolder hotfolder = StoreHotfolder("Coated", _folder);
            string defaults = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "WorkflowDefaults.xml");
            var workflow = (IWorkflow)WorkflowStructureFactory.Create(File.ReadAllText(defaults));
            workflow.Name = "Proofs";
            workflow.Hotfolder = hotfolder.ID;
            foreach (WorkflowColorSpace colorSpace in colorSpaces)
            {
                workflow.Filter.AddColorSpaceFilter(colorSpace);
            }
            workflow.Filter.NameIncludeFilters.Add(new FileFilterElement("proof", FileFilterType.BeginsWith));
            Assert.True(db.SetWorkflow(workflow.ID, workflow));
            foreach (string name in new[] { "proof_a.tif", "other.tif" })
                using (var image = new Bitmap(20, 10))
                    image.Save(_folder + name, ImageFormat.Tiff);
        }

        [Fact]
        public void TiffInAnActiveHotfolderIsCombinedWhenItsWorkflowTakesItsNameAndLeavesWhenRemoved()
        {
            StoreHotfolderWithProofWorkflow(WorkflowColorSpace.RGB);
            var service = new HotfolderService(_database.ConnectionString);
            service.Round();
            service.Round();
            Assert.Equal((long)FileStatus.Combined, Scalar("select Status from File where URL like '%proof_a.tif'"));
            Assert.Equal((long)FileStatus.Error, Scalar("select Status from File where URL like '%other.tif'"));
            Assert.Equal(1L, Scalar("select count(*) from Frame"));

            File.Delete(_folder + "proof_a.tif");
            service.Round();
            Assert.Equal(1L, Scalar("select count(*) from File"));
        }

        // A file whose type and name the workflow takes, but whose colour space it does not, is not recognised
        // (combining would make no frame of it); a hotfolder whose folder is gone ends neither the round nor
        // the other hotfolders' scans.
        [Fact]
        public void FileOfAColourSpaceTheWorkflowRefusesIsNotRecognisedAndAMissingFolderSkipsOnlyItsHotfolder()
        {
            StoreHotfolder("Gone", Path.Combine(_folder, "gone") + Path.DirectorySeparatorChar);
            StoreHotfolderWithProofWorkflow(WorkflowColorSpace.CMYKSpotcolor);
            var service = new HotfolderService(_database.ConnectionString);
            service.Round();
            service.Round();
            Assert.Equal((long)FileStatus.Error, Scalar("select Status from File where URL like '%proof_a.tif'"));
            Assert.Equal(0L, Scalar("select count(*) from Frame"));
        }

        // Workflow > Add (the pool stores the new workflow with its state), then the hotfolder service's rounds: the
        // image combined from a TIFF is closed and handed to the job creator, whose nesting query takes the frames of
        // running workflows only.
        [Fact]
        public void CombinedImageOfARunningWorkflowIsHandedToTheJobCreator()
        {
            StoreHotfolderWithProofWorkflow(WorkflowColorSpace.RGB);
            var db = (IDbGUI)new DbLocalGUI(_database.ConnectionString);
            List<IWorkflowElement> hotfolders, workflows;
            Assert.True(db.Entities.GetHotfolders(out hotfolders).Succeeded);
            Assert.True(db.Entities.GetWorkflows(hotfolders[0].ID, out workflows).Succeeded);
            var system = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString));
            var pool = new global::CPTools.Pools.Pools.WorkflowPool((QUARORIO.CPTypes.System.ICPSystem)system.GetTransparentProxy());
            Assert.True(pool.UpdateWorkflowPool((IWorkflow)workflows[0]).Succeeded);

            var service = new HotfolderService(_database.ConnectionString);
            service.Round();
            service.Round();
            IEnumerable<Guid> frames;
            Assert.True(db.GetFramesForNesting(out frames));
            Assert.Equal(Scalar("select ID from Frame where State = 'Closed'").ToString(), Assert.Single(frames).ToString());

            Assert.True(pool.SetWorkflowState(workflows[0].ID, WorkflowState.Hold, string.Empty).Succeeded);
            Assert.True(db.GetFramesForNesting(out frames));
            Assert.Empty(frames);
        }
    }
}
