using System;
using System.Linq;
using System.Windows.Forms;
using CPTools.Pools.Pools;
using QUARORIO.CP.SystemImpl;
using Xunit;

namespace QUARORIO.Tests
{
    // The database page's add commands for standards and spot colours (pools on a DbSetup database) and the
    // standard and spot colour dialogs' pages they open.
    [Collection("DbSetup")]
    public class MediaTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("m");
        private readonly CPSystemDB _db;
        private readonly CaliContainerPool _caliSets;

        public MediaTests()
        {
            _db = new CPSystemDB(_database.ConnectionString);
            _caliSets = new CaliContainerPool(_db);
        }

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void NewStandardHasTheDetailTheStandardDialogTakesOut()
        {
            StandardPool pool = new StandardPool(new StandardPoolEnvironment(_db, _caliSets, null));
            QUARORIO.CP.Standard.Standard standard = pool.CreateStandard();
            Assert.NotNull(standard.GetFirstDetail());
            Assert.Equal(standard.ID, standard.GetFirstDetail().ParentID);
        }

        [Fact]
        public void NewSpotColourHasADetailForTheSpotColourDialog()
        {
            SpotColorPool pool = new SpotColorPool(new SpotColorPoolEnvironment(_db, null, null) { CaliContainerPool = _caliSets }, false);
            QUARORIO.CP.SpotColors.SpotColor spotColor = pool.CreateSpotColor();
            Assert.Single(spotColor.GetDetails());
            Assert.NotNull(spotColor.GetFirstDetail().GetCaliContainerCollection(_caliSets));
        }

        [Fact]
        public void DuplicateGetsACopyOfVersionThatDiffersFromItsSource()
        {
            string mask = QUARORIO.Localized.Resources.Properties.Resources.Main_CopyOfString;
            string copy = QUARORIO.CPTypes.Common.CPHelper.GetCopyOfString("V1", mask);
            Assert.Equal("Copy of V1", copy);
            Assert.Equal("Copy of (2) V1", QUARORIO.CPTypes.Common.CPHelper.GetCopyOfString(copy, mask));
        }

        [Fact]
        public void CalibrationSetDetailsListTheMeasuringDevices()
        {
            // The add calibration set dialog of the standard dialog shows the selected set's devices.
            using (QUARORIO.CP.Details.CalibrationSetFastAreaGeneral area = new QUARORIO.CP.Details.CalibrationSetFastAreaGeneral())
            {
                QUARORIO.CP.CaliContainers.MeasurementDevice device = QUARORIO.CP.CaliContainers.MeasurementDeviceFactory.CreateDevice(QUARORIO.CP.CaliContainers.MeasurementDeviceType.XRiteEyeOneProV2, false);
                area.SetMeasuringDevices(new System.Collections.Generic.List<QUARORIO.CP.CaliContainers.MeasurementDevice> { device });
                Control group = area.Controls.Find("gbMeasurentDevices", true)[0];
                Assert.Contains(group.Controls.Cast<Control>(), c => c.Text == device.DeviceTypeName);
            }
        }

        // Standard dialog, proof control wedge: a wedge patch is matched to the standard patch of the same ink, and the
        // wedge is painted also with a patch whose ink the standard lacks.
        [Fact]
        public void WedgePatchIsMatchedByInkAndOneTheStandardLacksIsStillPainted()
        {
            var standard = new QUARORIO.CP.Standard.StandardProofControlWrapper();
            var patch = new QUARORIO.CP.Standard.PatchOfStandard();
            patch.Ink.Cyan = 100;
            standard.Patches.Add(patch);
            var wedge = new QUARORIO.CPTypes.Strip.WedgeProofControlWrapper { RowsPerWedge = 1, PatchesPerRow = 2 };
            wedge.Patches.Add(new QUARORIO.CPTypes.Strip.PatchOfWedge());
            wedge.Patches[0].Ink.Cyan = 100;
            wedge.Patches.Add(new QUARORIO.CPTypes.Strip.PatchOfWedge());
            wedge.Patches[1].Ink.Magenta = 100;
            using (var control = new QUARORIO.CP.Dialogs.StandardDialog.ProofControlStandard.WedgeControl { Size = new System.Drawing.Size(100, 50) })
            using (var bitmap = new System.Drawing.Bitmap(100, 50))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                control.SetStandardAndWedge(standard, wedge);
                Assert.Equal(0, control.GetPatchStandardIndex(0, 0));
                Assert.Equal(-1, control.GetPatchStandardIndex(1, 0));
                // Off Windows the Lab to RGB conversion tells so in a message box, answered here.
                EventHandler answerOk = (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.OK);
                Application.Idle += answerOk;
                typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(control, new object[] { new PaintEventArgs(graphics, control.ClientRectangle) });
                Application.Idle -= answerOk;
            }
        }

        // Spot colours > Optimize, choosing the colours: a colour whose db3 file is missing is listed as not supported,
        // and like the other unsupported colours it is disabled and not selected.
        [Fact]
        public void SpotColourWithoutItsDb3FileIsListedDisabledAndUnselected()
        {
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var cp = typeof(QUARORIO.CP.Controller.SpotColorIteration.Helper.SpotColorItem).Assembly;
            Type controllerType = cp.GetType("QUARORIO.CP.Controller.SpotColorIteration.SpotColorIterationController");
            object controller = Activator.CreateInstance(controllerType, Private, null, new object[] { null }, null);
            ((QUARORIO.CP.Controller.SpotColorIteration.SpotColorIterationParams)controllerType.GetField("_parameters", Private).GetValue(controller)).ChartID = 0;
            controllerType.GetField("_spotColorDetail", Private).SetValue(controller, new QUARORIO.CP.SpotColors.SpotColorDetail());
            var page = (QUARORIO.Shared.Measurement.IDetailedChartPage)new WorkflowCommandTests.Answering(typeof(QUARORIO.Shared.Measurement.IDetailedChartPage), (int?)0).GetTransparentProxy();
            controllerType.GetField("_chart", Private).SetValue(controller, new WorkflowCommandTests.Answering(typeof(QUARORIO.Shared.Measurement.IMeasureableChart),
                new System.Collections.Generic.List<QUARORIO.Shared.Measurement.IDetailedChartPage> { page }, new QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice.ChartTemplate()).GetTransparentProxy());
            object loader = Activator.CreateInstance(cp.GetType("QUARORIO.CP.Controller.SpotColorIteration.SpotColorLoader"), controller);
            var colour = new QUARORIO.CP.Controller.SpotColorIteration.Helper.SpotColorItem(
                (QUARORIO.Caching.Interfaces.IColorDefinitionAdmin)new WorkflowCommandTests.Answering(typeof(QUARORIO.Caching.Interfaces.IColorDefinitionAdmin), "/missing/red.db3").GetTransparentProxy(), 0, 0);

            cp.GetType("QUARORIO.CP.Controller.SpotColorIteration.ISpotColorLoaderThreadParams").GetMethod("ReloadFilteredSpotColorsIntern")
                .Invoke(loader, new object[] { new System.Collections.Generic.List<QUARORIO.CP.Controller.SpotColorIteration.Helper.SpotColorItem> { colour }, true });
            Assert.True(colour.IsDisabled);
            Assert.False(colour.IsSelected);
        }

        [Fact]
        public void SizeAddedWithAPaperSelectedIsAssignedToIt()
        {
            // Database > Papers > Paper sizes with a paper selected: the size dialog's controller passes no list to remove.
            PaperPool pool = new PaperPool(_db, null, default(QUARORIO.BasicTypes.Types.LengthUnit));
            Guid type = Guid.NewGuid(), a4 = Guid.NewGuid(), roll = Guid.NewGuid();
            Guid mm = new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617");
            Assert.True(pool.AddPaper("Proof paper", type, Guid.Empty));
            Assert.Null(pool.UpdatePaperSizes(new System.Collections.Generic.List<Guid>(), new System.Collections.Generic.Dictionary<Guid, QUARORIO.CPTypes.PaperSettings.PaperSizeSettings> {
                { a4, new QUARORIO.CPTypes.PaperSettings.PaperSizeSettings(a4, "T A4", false, 210, 297, mm) },
                { roll, new QUARORIO.CPTypes.PaperSettings.PaperSizeSettings(roll, "T 914", true, 914, 0, mm) } }));
            Assert.Null(pool.UpdatePaperSizesAssignment(type, new System.Collections.Generic.List<Guid>(), new System.Collections.Generic.List<Guid> { a4 }));
            Assert.Null(pool.UpdatePaperSizesAssignment(type, null, new System.Collections.Generic.List<Guid> { roll }));
            Assert.Contains(pool.GetPaperSizesArrayFilteredByPaperType(type), s => s.ID == roll);
        }
        [Fact]
        public void SpotColourCopyForTheDialogsKeepsItsSourceAndADuplicateLeavesTheOriginalWhole()
        {
            SpotColorPool pool = new SpotColorPool(new SpotColorPoolEnvironment(_db, null, null) { CaliContainerPool = _caliSets }, false);
            QUARORIO.CP.SpotColors.SpotColor spot = pool.CreateSpotColor();
            spot.Name = "Proof spot";
            Assert.True(pool.UpdateSpotColorPool(spot));
            Guid detail = spot.GetFirstDetail().ID;

            // Properties: the dialog's controller looks the source up by the copy's ID.
            QUARORIO.CP.SpotColors.SpotColor copy = pool.GetSpotColorCopy(spot.ID, detail, false);
            Assert.Same(spot, pool.GetSpotColor(copy.ID));

            // Duplicate: the handler gives the detail its own ID, the dialog the spot colour on save.
            copy.ChangeDetailID(detail, _caliSets);
            copy.ChangeSpotColorId();
            copy.Name = "Proof spot copy";
            Assert.True(pool.UpdateSpotColorPool(copy));
            SpotColorPool read = new SpotColorPool(new SpotColorPoolEnvironment(_db, null, null) { CaliContainerPool = _caliSets });
            Assert.Equal(detail, read.GetSpotColor(spot.ID).GetFirstDetail().ID);
            Assert.Single(read.GetSpotColor(copy.ID).GetDetails());
        }

        [Fact]
        public void EmxImportFindsTheReaderOnTheModelOfItsPrinterType()
        {
            Type printerClass = typeof(QUARORIO.CP.Printer.PrinterBase).Assembly.GetType("QUARORIO.Printers.ESC_P20500");
            QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities model = QUARORIO.CP.Printer.PrinterFactoryUtil.CreatePrinterModelPart(printerClass);
            Assert.IsAssignableFrom<QUARORIO.CP.Printer.IEmxFileManager>(model);
        }

        // The calibration creation wizard is offered by the Mutoh VJ-628MP model; its printing capabilities come
        // from the shipped configuration file (ExternalFiles/{4B6AD9C4-...}.xml), read by the model's own reader.
        [Fact]
        public void MutohModelReadsTheShippedPrinterConfiguration()
        {
            Type printerClass = typeof(QUARORIO.CP.Printer.PrinterBase).Assembly.GetType("QUARORIO.Printers.Mutoh.UVMP.MutohVJ_628MP");
            var model = (QUARORIO.Printers.Adapter.AdapterBase.PrinterModelCapabilities)QUARORIO.CP.Printer.PrinterFactoryUtil.CreatePrinterModelPart(printerClass);
            Assert.True(model.HaveCaliCreationWizard);
            var printing = (QUARORIO.PrnShared.Mutoh.Capabilities.MutohPrinting)model.PrinterModel.GetPrintingCapabilities(null, null);
            Assert.NotEmpty(printing.GetPrintmodes(printing.Papers.Single()));
        }

        // Database > Strips > Add (StripsDialog.UpdateStrip): the engine makes the strip and stores it with its Params,
        // the dialog then stores the name typed in; the list (and the next start) reads each strip by its element's
        // description, and Edit gets the stored strip file to write back.
        [Fact]
        public void StripAddedFromATiffIsListedAndOpensForEditUnderItsName()
        {
            string tiff = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
            using (var bitmap = new System.Drawing.Bitmap(60, 6))
                bitmap.Save(tiff, System.Drawing.Imaging.ImageFormat.Tiff);
            QUARORIO.CPInterop.HFTools.InitializeDatabaseInHFTools(new StripDatabase(_db.DBCommon));
            var strip = new QUARORIO.CPTypes.Strip.ParamsStrip { UserDefined = true };
            strip.ImportParams.FilePathName = tiff;
            try
            {
                Assert.Equal(QUARORIO.CPTypes.Strip.ParamsStrip.ImportStrip.ImportResult.srOK, QUARORIO.CPTypes.Strip.StripImporter.Import(strip, new QUARORIO.CPInterop.HFTools()));
                string file = strip.ImportParams.OutputFilePathName + ".quarorio";
                Assert.True(_db.DBCommon.SetStrips(QUARORIO.CPTypes.Strip.StripDefinitions.GetStripXML(strip.StripID.ToString(), "My strip", string.Empty, file,
                    strip.TheStripType.ToString(), strip.MeasurementDeviceID.ToString(), "True", string.Empty, "Cont", null)));

                QUARORIO.CPTypes.Strip.ParamsStrip edit = new StripPool(_db).GetEditParamsStrip(new StripPool(_db).GetStrips().Single().description);
                Assert.Equal("My strip", edit.ImportParams.StripName);
                Assert.Equal(file, edit.ImportParams.OutputFilePathName);
                Assert.False(edit.ImportParams.Imported);
            }
            finally
            {
                System.IO.File.Delete(tiff);
                System.IO.File.Delete(strip.ImportParams.OutputFilePathName + ".quarorio");
            }
        }

        // Database > Strips > Add with a file that is no TIFF (a text file named .tif): the engine's answer comes back
        // as no import, which the dialog shows (StripsDialog.UpdateStrip), and no strip is stored.
        [Fact]
        public void StripAddedFromAFileThatIsNoTiffIsNotImported()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tif");
            System.IO.File.WriteAllText(file, "no TIFF");
            QUARORIO.CPInterop.HFTools.InitializeDatabaseInHFTools(new StripDatabase(_db.DBCommon));
            var strip = new QUARORIO.CPTypes.Strip.ParamsStrip { UserDefined = true };
            strip.ImportParams.FilePathName = file;
            try
            {
                Assert.Equal(QUARORIO.CPTypes.Strip.ParamsStrip.ImportStrip.ImportResult.NoInput, QUARORIO.CPTypes.Strip.StripImporter.Import(strip, new QUARORIO.CPInterop.HFTools()));
                Assert.Empty(new StripPool(_db).GetStrips());
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        // Database > Strips > Remove of the last strip (StripPool.DeleteStrip): the strip list is left empty.
        [Fact]
        public void LastStripRemovedLeavesTheStripList()
        {
            Guid id = Guid.NewGuid();
            Assert.True(_db.DBCommon.SetStrips("<Strips><Strip><ID>" + id + "</ID><Name>Proof strip</Name><FilePathName>strip.quarorio</FilePathName>" +
                "<Params><StripType>proofStandard</StripType><MeasurementDeviceID>" + Guid.Empty + "</MeasurementDeviceID></Params></Strip></Strips>"));
            StripPool pool = new StripPool(_db);
            string message;
            Assert.True(pool.DeleteStrip(id, out message));
            Assert.Empty(pool.GetStrips());
        }

        // Standard > Duplicate of a maker's standard: the custom copy of its detail is stored in the maker's standard.
        [Fact]
        public void DuplicateOfAMakersStandardDetailIsStoredInIt()
        {
            StandardPool pool = new StandardPool(new StandardPoolEnvironment(_db, _caliSets, null));
            QUARORIO.CP.Standard.Standard standard = pool.CreateStandard();
            standard.Name = "Maker standard";
            standard.Creator = QUARORIO.CP.Standard.Standard.QUARORIOCreatorID;
            standard.AddNewDetail(_caliSets);
            Assert.True(pool.UpdateStandardPool(standard));
            Assert.Equal(2, new StandardPool(new StandardPoolEnvironment(_db, _caliSets, null)).GetStandard(standard.ID).GetDetails().Length);
        }

        // Database page grid (DatabaseTabGridView): expanding and collapsing a node in the last printer's block, whose
        // rows end the grid, lay the block out as a rebuild of the grid does.
        [Fact]
        public void NodeExpandedAndCollapsedInTheLastBlockGivesTheRowsOfARebuild()
        {
            var printer = new QUARORIO.CP.DatabaseTab.HierarchicalDataNode("Printer") { IsVisible = true, IsExpanded = true };
            var paper = new QUARORIO.CP.DatabaseTab.HierarchicalDataNode("Paper") { IsVisible = true };
            for (int i = 0; i < 3; i++)
                paper.Items.Add(new QUARORIO.CP.DatabaseTab.HierarchicalDataNode("Set " + i) { IsVisible = true });
            printer.Items.Add(paper);
            printer.Items.Add(new QUARORIO.CP.DatabaseTab.HierarchicalDataNode("Other paper") { IsVisible = true });
            using (var grid = new QUARORIO.CP.DatabaseTab.DatabaseTabGridView { ColumnCount = 3 })
            {
                grid.HierarchicalData.Add(printer);
                grid.CreateFlatTable();
                paper.IsExpanded = true;
                grid.ExpandFlatTable(0, 1);
                int expandedRows = grid.RowCount;
                grid.CreateFlatTable();
                Assert.Equal(grid.RowCount, expandedRows);

                paper.IsExpanded = false;
                grid.CollapseFlatTable(0, 1, 3);
                int collapsedRows = grid.RowCount;
                grid.CreateFlatTable();
                Assert.Equal(grid.RowCount, collapsedRows);
            }
        }

        // Standards > Upload with "save credentials" ticked: closing the wizard stores the password, not in plain text,
        // and the next upload wizard is filled with it again.
        [Fact]
        public void SavedUploadPasswordIsStoredUnreadableAndFillsTheNextWizard()
        {
            var upload = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.Interfaces.EntityUpdateSystem.IUploadController)).GetTransparentProxy();
            var entityUpdate = new WorkflowCommandTests.Answering(typeof(QUARORIO.CP.IEntityUpdate), upload).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), _db, entityUpdate).GetTransparentProxy();
            var factory = new QUARORIO.CP.Controller.ControllerFactory(system);
            var model = new QUARORIO.CPTypes.UploadContainerWizard.UploadContainerWizardModel();
            var wizard = new global::CPTools.Controller.Upload.UploadControllerUI(factory);
            wizard.Init(model);
            model.SaveCredentials = true;
            model.UploadUserName = "proofer";
            model.UploadPassword = "Secret-42";
            wizard.SaveCredentialsToDB();

            string stored;
            Assert.True(_db.DBCommon.ReadDbInfo("Upload", "UploadPassword", out stored));
            Assert.DoesNotContain("Secret-42", stored);
            var next = new QUARORIO.CPTypes.UploadContainerWizard.UploadContainerWizardModel();
            new global::CPTools.Controller.Upload.UploadControllerUI(factory).Init(next);
            Assert.Equal("proofer", next.UploadUserName);
            Assert.Equal("Secret-42", next.UploadPassword);
        }

        // What the hotfolder engine stores its strips through (the program's own database here).
        private sealed class StripDatabase : QUARORIO.Db.IDbForHfTools
        {
            private readonly QUARORIO.Db.IDbCommon _db;

            public StripDatabase(QUARORIO.Db.IDbCommon db)
            {
                _db = db;
            }

            public bool GetPatterns(ref string patternsXML) { return false; }
            public bool GetPreviewConfiguration(ref string previewConfigurationXml) { return false; }
            public bool SetPreview(Guid imageID, byte[] data, int size) { return false; }
            public bool SetStripPreview(Guid stripID, byte[] data, int size) { return false; }
            public bool SetStrips(string stripsXML) { return _db.SetStrips(stripsXML); }
        }
    }
}
