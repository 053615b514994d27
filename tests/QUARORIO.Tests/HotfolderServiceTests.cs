using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CPTools.Pools.Pools;
using Microsoft.Win32;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Workflow;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // The hotfolder service's rounds (HotfolderService through IDbHotFolder2 on DbLocalHotFolder, as the main window starts it):
    // a TIFF in an active hotfolder is registered, typed for the workflow whose name filter takes it and combined to images.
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

        private IHotfolder StoreHotfolder(string name, string path)
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = name;
            hotfolder.SetPath(path);
            hotfolder.CurrentState = HotFolderState.Active;
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).SetHotfolder(hotfolder.ID, hotfolder));
            return hotfolder;
        }

        private IHotfolder StoreHotfolderWithProofWorkflow(params WorkflowColorSpace[] colorSpaces)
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
            return hotfolder;
        }

        // A 1x1 TIFF of the given PhotometricInterpretation and samples per pixel, 8 bits each.
        private void SaveTiff(string name, short photometric, short samples)
        {
            using (var writer = new BinaryWriter(File.Create(_folder + name)))
            {
                writer.Write(new byte[] { 73, 73, 42, 0, 8, 0, 0, 0 });
                var tags = new short[,] { { 256, 1 }, { 257, 1 }, { 258, 8 }, { 259, 1 }, { 262, photometric }, { 273, 122 }, { 277, samples }, { 278, 1 }, { 279, samples } };
                writer.Write((short)9);
                for (int i = 0; i < 9; i++)
                {
                    writer.Write(tags[i, 0]);
                    writer.Write((short)3);
                    writer.Write(1);
                    writer.Write((int)tags[i, 1]);
                }
                writer.Write(0);
                writer.Write(new byte[samples]);
            }
        }

        // Hotfolder > Rescan hotfolder has it combined again.
        [Fact]
        public void TiffInAnActiveHotfolderIsCombinedWhenItsWorkflowTakesItsNameAndAgainAfterARescanAndLeavesWhenRemoved()
        {
            IHotfolder hotfolder = StoreHotfolderWithProofWorkflow(WorkflowColorSpace.RGB);
            var service = new HotfolderService(_database.ConnectionString);
            service.Round();
            service.Round();
            Assert.Equal((long)FileStatus.Combined, _database.Sql("select Status from File where URL like '%proof_a.tif'"));
            Assert.Equal((long)FileStatus.Error, _database.Sql("select Status from File where URL like '%other.tif'"));
            Assert.Equal(1L, _database.Sql("select count(*) from Frame"));

            ((IDbGUI)new DbLocalGUI(_database.ConnectionString)).Entities.File.RescanRecognizedFiles(hotfolder.ID);
            service.Round();
            Assert.Equal((long)FileStatus.Combined, _database.Sql("select Status from File where URL like '%proof_a.tif'"));
            Assert.Equal(2L, _database.Sql("select count(*) from Frame"));

            File.Delete(_folder + "proof_a.tif");
            service.Round();
            Assert.Equal(1L, _database.Sql("select count(*) from File"));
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
            Assert.Equal((long)FileStatus.Error, _database.Sql("select Status from File where URL like '%proof_a.tif'"));
            Assert.Equal(0L, _database.Sql("select count(*) from Frame"));
        }

        // The filter combining applies to a workflow's frames: a frame holding no image is refused by the colour filter,
        // without an error.
        [Fact]
        public void FrameWithoutAnImageIsRefusedByTheColourFilter()
        {
            var template = new FilterTemplate();
            template.AddColorSpaceFilter(WorkflowColorSpace.RGB);
            template.AddColorDepthFilter(WorkflowColorDepth.EightSixteenBit);
            IFilterJobElementTree filter;
            Assert.True(FilterJobElementTreeFactory.Create(template, null, out filter).Succeeded);
            bool accepted;
            Assert.True(filter.AcceptJobElementTree(new QUARORIO.Caching.Factories.JobElementFactory().GetFrame(), out accepted).Succeeded);
            Assert.False(accepted);
        }

        // Combining builds that filter from the workflow's own template, each time again: the template keeps its file formats.
        [Fact]
        public void BuildingTheFilterOfAOneBitWorkflowLeavesItsFileFormats()
        {
            var template = new FilterTemplate();
            template.AddColorDepthFilter(WorkflowColorDepth.OneBit);
            IFilterJobElementTree filter;
            FilterJobElementTreeFactory.Create(template, null, out filter);
            FilterJobElementTreeFactory.Create(template, null, out filter);
            Assert.Empty(template.FileFormatFilterCollection);
        }

        // A PDF whose first page is blank (it uses no colour space) and whose second fills in RGB is typed by the file's
        // RGB, so the RGB workflow combines both pages.
        [Fact]
        public void BlankPageOfAnRgbPdfIsTypedByTheFilesOtherPages()
        {
            StoreHotfolderWithProofWorkflow(WorkflowColorSpace.RGB);
            File.WriteAllText(_folder + "proof_b.pdf", "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 4 0 R >> endobj\n2 0 obj << /Type /Page /Parent 4 0 R >> endobj\n"
                + "3 0 obj << /Type /Page /Parent 4 0 R /Contents 5 0 R >> endobj\n4 0 obj << /Type /Pages /Kids [2 0 R 3 0 R] /Count 2 /MediaBox [0 0 200 100] >> endobj\n"
                + "5 0 obj << /Length 23 >> stream\n1 0 0 rg 0 0 10 10 re f\nendstream endobj\ntrailer << /Size 6 /Root 1 0 R >>\n%%EOF\n");
            var service = new HotfolderService(_database.ConnectionString);
            service.Round();
            service.Round();
            Assert.Equal((long)FileStatus.Combined, _database.Sql("select Status from File where URL like '%proof_b.pdf'"));
            Assert.Equal(2L, _database.Sql("select count(*) from Frame where ImageDefXml like '%proof_b.pdf%'"));
        }

        // The system as the workflow dialog reaches it, its printer pool holding a printer added as Add printer stores it
        // (an Epson 4900 on a paper of the user with one size, as PrinterJobTests stores it).
        private ICPSystem SystemWithPrinter(IProductInfo productInfo, out PrinterBase printer)
        {
            var db = new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString);
            var defaults = new QUARORIO.CP.SystemImpl.CPSystemDefaults(db, DbLightExternalPortal.GetPathTranslator(_database.ConnectionString), productInfo);
            PrinterPoolEnvironment environment;
            PrinterJobTests.TypePool(db, defaults, productInfo, out environment);
            Guid type = Guid.NewGuid(), size = Guid.NewGuid();
            PrinterJobTests.AddPaper(environment, type, size);
            var printers = new PrinterPool(environment, false, null, false);
            printer = printers.CreateNewPrinter(PrinterJobTests.Epson4900, false);
            printer.PrinterName = "Proof 4900 T";
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            Assert.True(printers.UpdatePrinterPool(printer).Succeeded);
            object[] pools = { printers, environment.PaperPool, environment.UnitPool, null };
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), db, defaults, productInfo, new WorkflowCommandTests.Answering(typeof(ICPSystemPools), pools).GetTransparentProxy()).GetTransparentProxy();
            pools[3] = new global::CPTools.Pools.Pools.WorkflowPool(system);
            return system;
        }

        // Workflow > Add with the printer as its output (the pool stores the new workflow with its state, two copies each
        // an image of its own), then the hotfolder service's rounds with the running program's product info: the images
        // combined from a TIFF and from each page of a two-page RGB PDF (its page number in its page tree's order, its own
        // size or the one the tree hands on) are closed and handed to the job creator, which nests them on jobs of the
        // printer; a CMYK TIFF is not recognised.
        [Fact]
        public void CombinedImagesOfARunningWorkflowAreNestedOnAJobOfItsPrinter()
        {
            // The job creator's default job template lies below the program folder, which DbSetup's finalize stores as *FileSystem*.
            _database.Sql("update InfoDetails set Info = @p0 where DetailsKey = '*FileSystem*'", AppDomain.CurrentDomain.BaseDirectory);
            var productInfo = (IProductInfo)new WorkflowCommandTests.Answering(typeof(IProductInfo), true).GetTransparentProxy();
            PrinterBase printer;
            ICPSystem system = SystemWithPrinter(productInfo, out printer);
            StoreHotfolderWithProofWorkflow(WorkflowColorSpace.RGB);
            // Its page tree lists the second page object first; the other page takes the MediaBox of the tree; both fill in RGB.
            File.WriteAllText(_folder + "proof_b.pdf", "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 4 0 R >> endobj\n2 0 obj << /Type /Page /Parent 4 0 R /Contents 5 0 R >> endobj\n"
                + "3 0 obj << /Type /Page /Parent 4 0 R /MediaBox [0 0 300 150] /Contents 5 0 R >> endobj\n4 0 obj << /Type /Pages /Kids [3 0 R 2 0 R] /Count 2 /MediaBox [0 0 200 100] >> endobj\n"
                + "5 0 obj << /Length 23 >> stream\n1 0 0 rg 0 0 10 10 re f\nendstream endobj\ntrailer << /Size 6 /Root 1 0 R >>\n%%EOF\n");
            SaveTiff("proof_c.tif", 5, 4);
            List<IWorkflowElement> hotfolders, workflows;
            Assert.True(system.SystemDB.DBGUI.Entities.GetHotfolders(out hotfolders).Succeeded);
            Assert.True(system.SystemDB.DBGUI.Entities.GetWorkflows(hotfolders[0].ID, out workflows).Succeeded);
            var workflow = (IWorkflow)workflows[0];
            workflow.Copies = 2;
            workflow.JobCopiesForNesting = true;
            // The load balancing page's printer, ticked, with the paper settings of its paper (WorkflowManager.CreateWorkflowPrinterProperties).
            IJobPaperSettings paperSettings = new QUARORIO.Caching.JobElements.JobPaperSettings();
            Guid unit;
            Assert.True(JobPaperSettingsCreator.GetJobPaperSettings(system.SystemPools.PaperPool, printer, printer.Media.PaperSize, system.SystemPools.Units.GetPoolDic(),
                system.SystemDefaults.DefaultUnit, ref paperSettings, out unit).Succeeded);
            workflow.AddWorkflowPrinterProperties(printer.PrinterID, new WFPrinterProperties { InUse = true, MediaID = printer.Media.PaperType, PaperSize = printer.Media.PaperSize, PaperSettings = paperSettings });
            Assert.True(system.SystemPools.WorkflowPool.UpdateWorkflowPool(workflow).Succeeded);

            // The job creator opens the database DbSetup names in DBInit (QUARORIOConnectString); the value is put back after.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\QUARORIO\System"))
            {
                object old = key.GetValue("DBInit");
                key.SetValue("DBInit", "Data Source=" + _database.File + ";");
                try
                {
                    // The job creator's round tiles and finalises a job for each frame, a second or two a frame here; the
                    // rounds run on a thread of their own so that a round that hangs ends the test after two minutes.
                    var service = new HotfolderService(_database.ConnectionString, productInfo);
                    var rounds = new System.Threading.Thread(() => { service.Round(); service.Round(); }) { IsBackground = true };
                    rounds.Start();
                    Assert.True(rounds.Join(TimeSpan.FromMinutes(2)));
                }
                finally { if (old == null) key.DeleteValue("DBInit"); else key.SetValue("DBInit", old); }
            }
            Assert.Equal(6L, _database.Sql("select count(*) from Frame f join Job j on j.ID = f.JobID where j.Printer = @p0", printer.PrinterID.ToString()));
            Assert.Equal(2L, _database.Sql("select count(*) from Frame where ImageDefXml like '%proof_b.pdf%<Width>105.83%<PageNo>1</PageNo>%'"));
            Assert.Equal(2L, _database.Sql("select count(*) from Frame where ImageDefXml like '%proof_b.pdf%<Width>70.55%<PageNo>2</PageNo>%'"));
            Assert.Equal((long)FileStatus.Error, _database.Sql("select Status from File where URL like '%proof_c.tif'"));
        }

        // Resetting the file type flag of a hotfolder file whose params have no flag leaves them as they are.
        [Fact]
        public void ResettingTheFileTypeFlagOfParamsWithoutOneKeepsThem()
        {
            string paramsXml = "<Properties><page><id>" + Guid.NewGuid() + "</id></page></Properties>";
            var file = new QUARORIO.Db.Entities.HFCombineFile { paramsStr = paramsXml };

            file.ResetFileTypeFlag();

            Assert.Equal(paramsXml, file.paramsStr);
        }
    }
}
