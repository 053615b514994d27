using System;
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

        private void StoreHotfolderWithProofWorkflow(HotFolderState state)
        {
            var db = (IDbGUI)new DbLocalGUI(_database.ConnectionString);
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = "Coated";
            hotfolder.SetPath(_folder);
            hotfolder.CurrentState = state;
            Assert.True(db.SetHotfolder(hotfolder.ID, hotfolder));
            string defaults = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "WorkflowDefaults.xml");
            var workflow = (IWorkflow)WorkflowStructureFactory.Create(File.ReadAllText(defaults));
            workflow.Name = "Proofs";
            workflow.Hotfolder = hotfolder.ID;
            workflow.Filter.AddColorSpaceFilter(WorkflowColorSpace.RGB);
            workflow.Filter.NameIncludeFilters.Add(new FileFilterElement("proof", FileFilterType.BeginsWith));
            Assert.True(db.SetWorkflow(workflow.ID, workflow));
            foreach (string name in new[] { "proof_a.tif", "other.tif" })
                using (var image = new Bitmap(20, 10))
                    image.Save(_folder + name, ImageFormat.Tiff);
        }

        [Fact]
        public void TiffInAnActiveHotfolderIsCombinedWhenItsWorkflowTakesItsNameAndLeavesWhenRemoved()
        {
            StoreHotfolderWithProofWorkflow(HotFolderState.Active);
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

        [Fact]
        public void HeldHotfolderTakesNothing()
        {
            StoreHotfolderWithProofWorkflow(HotFolderState.Hold);
            new HotfolderService(_database.ConnectionString).Round();
            Assert.Equal(0L, Scalar("select count(*) from File"));
        }
    }
}
