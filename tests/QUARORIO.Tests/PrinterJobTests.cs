using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CPTools.Pools.Pools;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using Xunit;

namespace QUARORIO.Tests
{
    // Printers on a DbSetup database, with the pools built as the program builds them (CPSystemPools.Init, without the
    // licence check: the printer pool of the job creator does the same with checkPrinterLic false).
    // One system and database for the class.
    [Collection("DbSetup")]
    public class PrinterJobTests : IClassFixture<PrinterJobTests.SystemFixture>
    {
        public sealed class SystemFixture : IDisposable
        {
            internal readonly DbSetupDatabase Database = new DbSetupDatabase("p");
            public readonly CPSystem System;

            public SystemFixture()
            {
                System = new CPSystem(new QUARORIO.CPTools.ProductInfo.ProductInfo(), Application.StartupPath, null, null, null, Database.ConnectionString);
            }

            public void Dispose()
            {
                System.CleanUp();
                System.DisposeForTest();
                Database.Dispose();
            }
        }

        internal static readonly Guid Epson4900 = new Guid("f5cc1a73-25dc-4b47-a36a-36e0430a3037");
        private readonly CPSystem _system;
        private readonly DbSetupDatabase _database;

        public PrinterJobTests(SystemFixture fixture)
        {
            _system = fixture.System;
            _database = fixture.Database;
        }

        // A job of the printer in the given state, as File > Open stores it (Job row and its state row).
        private Guid AddJob(Guid printer, string state)
        {
            Guid job = Guid.NewGuid();
            _database.Sql("insert into Job (ID, UsedMediaSize, Name, Printer, PaperSize, Copies, Priority, AutoPlacement, AutoFinish, Created, NestingTemplateID, PaperTintSimulation)"
                + " values ('" + job + "', 0, 'Job T', '" + printer + "', '" + Guid.Empty + "', 1, 5, 0, 1, '2026-01-01 10:00:00.000', '" + Guid.Empty + "', 1)");
            _database.Sql("insert into JobState (ID, Job, State, WaitForUserActionState, PutJobOnHold) values ('" + Guid.NewGuid() + "', '" + job + "', '" + state + "', '', 'False')");
            return job;
        }

        private PrinterTypePool TypePool(out PrinterPoolEnvironment environment)
        {
            return TypePool(_system.SystemDB, _system.SystemDefaults, _system.UninitializedProductInfo, out environment);
        }

        internal static PrinterTypePool TypePool(ICPDatabase db, ICPSystemDefaults defaults, QUARORIO.CPTypes.ProductInfo.IProductInfo productInfo, out PrinterPoolEnvironment environment)
        {
            var units = new UnitPool(db, defaults);
            var papers = new PaperPool(db, units, defaults.DefaultUnit);
            var printerPapers = new PrinterPaperPool(db);
            printerPapers.PreInit(papers);
            var typeEnvironment = new PrinterTypePoolEnvironment(db, productInfo, units) { PaperPool = papers, PrinterPaperPool = printerPapers };
            var types = new PrinterTypePool(typeEnvironment, new PrinterTypePoolInitializerFrontend(db, productInfo));
            printerPapers.Init(papers, types);
            environment = new PrinterPoolEnvironment(db, productInfo, defaults, units)
            {
                PaperPool = papers, CaliContainerPool = new CaliContainerPool(db), PrinterTypePool = types,
                PrinterPaperPool = printerPapers, PrinterCalibrationPool = new PrinterCalibrationPool(db, null),
            };
            return types;
        }

        private PrinterPool NewPrinterPool()
        {
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            return new PrinterPool(environment, false, null, false);
        }

        // A paper of the user (a type with one size) for the 4900, as Database > Papers stores it; a stored printer
        // names its paper.
        private void AddPaper(Guid type, Guid size, PrinterPoolEnvironment environment = null)
        {
            if (environment == null)
                TypePool(out environment);
            AddPaper(environment, type, size);
        }

        internal static void AddPaper(PrinterPoolEnvironment environment, Guid type, Guid size)
        {
            IPaperPool papers = environment.PaperPool;
            Assert.True(papers.AddPaper("Proof paper T", type, Guid.Empty));
            Guid mm = new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617");
            Assert.Null(papers.UpdatePaperSizes(new List<Guid>(), new Dictionary<Guid, PaperSizeSettings> { { size, new PaperSizeSettings(size, "A3 T", false, 297, 420, mm) } }));
            Assert.Null(papers.UpdatePaperSizesAssignment(type, new List<Guid>(), new List<Guid> { size }));
            Assert.True(environment.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(new[] { new PrinterTypePaperAssignment(Guid.NewGuid(), Epson4900, type, string.Empty) }, null));
        }

        // Add printer (SystemActivationController stores the new printer through UpdatePrinterPool): a pool that
        // reads the database again lists it.
        private PrinterBase AddPrinter(string name)
        {
            Guid type = Guid.NewGuid(), size = Guid.NewGuid();
            AddPaper(type, size);
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(Epson4900, false);
            printer.PrinterName = name;
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            PrinterPool pool = NewPrinterPool();
            Assert.True(pool.UpdatePrinterPool(printer).Succeeded);
            return printer;
        }

        [Fact]
        public void AddedPrinterIsListedByANewPool()
        {
            PrinterBase printer = AddPrinter("Proof 4900 T");
            PrinterBase listed = NewPrinterPool().GetPrinter(printer.PrinterID);
            Assert.Equal("Proof 4900 T", listed.PrinterName);
        }

        // Hold and continue (OutputActionHandler.OnHoldPrinter/OnContinuePrinter): the state the menus and the list
        // read back from the database (GetCurrentPrinterState); after a new start the pool's printers carry it (the
        // printer list draws PrinterStatus).
        [Fact]
        public void HoldIsStoredAsThePrinterStateAndReadByANewPool()
        {
            Guid id = AddPrinter("Proof 4900 H").PrinterID;
            Assert.True(NewPrinterPool().SetPrinterStatus(id, (int)QueueStatus.Lock, string.Empty));
            Assert.Equal(QueueStatus.Lock, _system.SystemDB.DBGUI.GetPrinterStatus(id).status);
            Assert.Equal(QueueStatus.Lock, NewPrinterPool().GetPrinter(id).PrinterStatus);
        }

        // Remove printer (RemoveItemsActionHandler.RemovePrinters): the printer leaves the database.
        [Fact]
        public void RemovedPrinterIsGoneFromANewPool()
        {
            // A pool made before the printer holds no licence cookie of it (the test's product info has no licence service).
            PrinterPool pool = NewPrinterPool();
            Guid id = AddPrinter("Proof 4900 R").PrinterID;
            Assert.True(pool.RemovePrinter(id));
            Assert.Null(NewPrinterPool().GetPrinter(id));
        }

        // Change paper (PaperChangeDialogController.Init): the printer's paper settings are found by its paper type.
        [Fact]
        public void ChangePaperFindsThePrintersPaperSettings()
        {
            PrinterBase printer = AddPrinter("Proof 4900 P");
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            Assert.NotNull(environment.PrinterPaperPool.GetPrinterInstancePaper(printer.Media.PaperType, printer.PrinterTypeID, printer.PrinterID));
            // A paper the printer type does not use has none (the callers answer it, e.g. as a job ticket error).
            Assert.Null(environment.PrinterPaperPool.GetPrinterInstancePaper(Guid.NewGuid(), printer.PrinterTypeID, printer.PrinterID));
        }

        // Change paper (PaperChangeDialogController.Init): the dialog starts from the stored orientation, so a size
        // change keeps Portrait (the flag started as Landscape, which was shown and stored).
        [Fact]
        public void ChangePaperKeepsTheStoredOrientation()
        {
            PrinterBase printer = AddPrinter("Proof 4900 O");
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), new PrinterPool(environment, false, null, false), environment.PrinterPaperPool, environment.PaperPool).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools).GetTransparentProxy();
            var controller = new QUARORIO.CP.Controller.PaperChangeDialogController(new QUARORIO.CP.Controller.ControllerFactory(system), QUARORIO.CPTypes.Enums.DialogAccessLevel.ReadOnly);
            controller.Init(printer.PrinterID);

            Assert.True(controller.IsPortrait);
            controller.PaperSize = printer.Media.PaperSize;
            Assert.Equal(PaperOrientation.Portrait, controller.PaperOrientation);
        }

        // Advanced papers (ControllerFactory.GetAdvancedMedia): asked read-only, the dialog shows the paper's settings in
        // read-only rows.
        [Fact]
        public void AdvancedMediaAskedReadOnlyShowsReadOnlyRows()
        {
            PrinterBase printer = AddPrinter("Proof 4900 V");
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), environment.PrinterTypePool, environment.PrinterPaperPool).GetTransparentProxy();
            var productInfo = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo)).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools, productInfo).GetTransparentProxy();
            var factory = new QUARORIO.CP.Controller.ControllerFactory(system);
            using (var dialog = new QUARORIO.CP.SystemSettings.AdvancedMediaProperties())
            {
                dialog.Init(factory.GetAdvancedMedia(printer.PrinterTypeID, printer.Media.PaperType, "Proof paper", true, QUARORIO.CPTypes.Enums.DialogAccessLevel.FullAccess));
                Assert.True(((QUARORIO.Controls.PropertyControls.PropertyEditor)dialog.Controls.Find("_propertyEditor", true)[0]).PropertyRowsReadOnly);
            }
        }

        // Change paper (PaperChangeDialog): the media list offers only the papers the printer takes (the controller's
        // IsPaperTypeSupported; an adapter printer does not take a user's paper), so no pick is dropped unsaid.
        [Fact]
        public void ChangePaperOffersOnlyPapersThePrinterTakes()
        {
            var papers = new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection();
            Guid proof = Guid.NewGuid();
            papers.Add("Proof paper", proof, 0);
            papers.Add("User matte", Guid.NewGuid(), 0);
            var controller = (QUARORIO.CP.Dialogs.Interfaces.IPaperChangeDialogController)new Taking(proof, papers).GetTransparentProxy();
            using (var dialog = new QUARORIO.CP.Dialogs.PaperChangeDialog())
            {
                dialog.Init(controller);
                var media = (ComboBox)dialog.Controls.Find("_mediaComboBox", true)[0];
                Assert.Equal(new[] { "Proof paper" }, media.Items.Cast<object>().Select(item => item.ToString()));
            }
        }

        // A paper change controller that takes one paper and lists the given papers.
        private sealed class Taking : System.Runtime.Remoting.Proxies.RealProxy
        {
            private readonly Guid _taken;
            private readonly QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection _papers;
            public Taking(Guid taken, QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection papers)
                : base(typeof(QUARORIO.CP.Dialogs.Interfaces.IPaperChangeDialogController)) { _taken = taken; _papers = papers; }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                Type type = ((MethodInfo)call.MethodBase).ReturnType;
                object result = call.MethodName == "IsPaperTypeSupported" ? (Guid)call.Args[0] == _taken
                    : call.MethodName == "get_PaperCollection" ? _papers
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        // Deactivate printer type (PrinterTypeController.UpdateActivation): the type is stored as deactivated.
        [Fact]
        public void DeactivatedPrinterTypeIsReadBackDeactivated()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            Guid epson7900 = new Guid("632a0bf4-11ef-4bc0-b4cf-3871072c5adb");
            types.GetTypeSettingsForPrinter(epson7900).ActivationStatus = ActivationStatus.Deactivated;
            Assert.True(types.UpdateTypeSettingsForPrinter(new[] { epson7900 }.ToList()));
            Assert.Equal(ActivationStatus.Deactivated, TypePool(out environment).GetTypeSettingsForPrinter(epson7900).ActivationStatus);
        }

        // The printer's queue strip (NewQueueStrip.InitQueue): the database's queue items filtered by the printer and,
        // for the print queue, by a state other than InRip.
        [Fact]
        public void PrinterQueueListsTheWaitingJobOfThePrinter()
        {
            PrinterBase printer = AddPrinter("Proof Q");
            Guid waiting = AddJob(printer.PrinterID, "Waiting"), inRip = AddJob(printer.PrinterID, "InRip"), other = AddJob(Guid.NewGuid(), "Waiting");
            var filters = new QUARORIO.FilterEngine.FilterService(null, null);
            Guid caller;
            Assert.True(filters.LogIn<QUARORIO.CacheStructure.Job.ICachedJob>(new QUARORIO.ColorProof.QueueSource(_system.SystemDB), (u, f) => { }, out caller).Succeeded);
            filters.SetFilter(caller, printer.PrinterID.ToString(), QUARORIO.FilterEngine.FilterType.PrintersJobFilter, false);
            filters.AddFilter(caller, PrintStatus.InRip.ToString(), QUARORIO.FilterEngine.FilterType.PrintStatusFilter, true);
            string items = null;
            Assert.True(filters.GetItems(caller, "State", true, ref items).Succeeded);
            Assert.Contains(waiting.ToString(), items);
            Assert.DoesNotContain(inRip.ToString(), items);
            Assert.DoesNotContain(other.ToString(), items);
        }

        // Queue > Print first (JobActionHandler -> JobReassignPrinterManager.PrintFirstAsync) on a held job.
        [Fact]
        public void PrintFirstSendsAHeldJobToPrint()
        {
            Guid job = AddJob(Guid.NewGuid(), "Held");
            _system.JobReassignPrinterManager.PrintFirstAsync(job);
            for (int i = 0; i < 50 && !"Waiting".Equals(_database.Sql("select State from JobState where Job = '" + job + "'")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("Waiting", _database.Sql("select State from JobState where Job = '" + job + "'"));
        }

        // Printer > Hold stores Lock (OutputActionHandler; continue is offered for Lock and Paused): the printer list
        // of the workflow pages draws it on hold, and ready again after continue (Idle).
        [Fact]
        public void HeldPrinterIsDrawnOnHoldInThePrinterList()
        {
            var setStatus = typeof(QUARORIO.CP.GUIElements.PrinterListControl).GetMethod("SetStatus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var item = new QUARORIO.CP.GUIElements.QuarorioListViewPrinterItem();
            setStatus.Invoke(null, new object[] { item, QueueStatus.Lock });
            Assert.Equal(QUARORIO.CP.GUIElements.QuarorioListViewPrinterItem.StatusIcon.OnHold, item.DisplayStatusIcon);
            setStatus.Invoke(null, new object[] { item, QueueStatus.Idle });
            Assert.Equal(QUARORIO.CP.GUIElements.QuarorioListViewPrinterItem.StatusIcon.Ready, item.DisplayStatusIcon);
        }

        // Calibrate (OutputPrinterPage.Calibrate -> CaliWizardSupportBase.GetStartParameter): a printer added on a
        // set's paper gets its default calibration of the set (as change paper makes it), naming a detail of the set,
        // so the calibration list and the wizard find it, and the wizard's step factory reads it as PrinterCalibrations XML.
        [Fact]
        public void AddedPrinterHasTheDefaultCalibrationTheCaliWizardStartsWith()
        {
            Guid type = Guid.NewGuid(), size = Guid.NewGuid();
            AddPaper(type, size);
            var set = new QUARORIO.CP.CaliContainers.CaliContainer { ID = Guid.NewGuid(), Name = "Cali T", ActivationStatus = ActivationStatus.Activated };
            string rules, custom;
            QUARORIO.DeviceCalibration.CalibrationRulesFactory.CreateEx().GetXml(out rules, out custom);
            set.SetCalibrationRulesXml(rules, custom);
            var detail = new QUARORIO.CP.CaliContainers.CaliContainerDetail { InitialCalibration = "initial.mx3" };
            detail.UpdateMeasurement(QUARORIO.CP.CaliContainers.MeasurementDeviceFactory.CreateDevice(QUARORIO.CP.CaliContainers.MeasurementDeviceType.XRiteEyeOneProV2, false));
            set.AddDetail(detail);
            set.Bindings[0].PrinterType = Epson4900;
            set.Bindings[0].PaperType = type;
            Assert.True(new CaliContainerPool(_system.SystemDB).Set(set).Succeeded);

            PrinterPoolEnvironment environment;
            TypePool(out environment);
            PrinterPool pool = new PrinterPool(environment, false, null, false);
            PrinterBase printer = pool.CreateNewPrinter(Epson4900, false);
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            Assert.True(pool.UpdatePrinterPool(printer).Succeeded);
            QUARORIO.CP.Printer.PrinterCali cali;
            Assert.True(pool.GetPrinterCalibration(printer.PrinterID, environment.CaliContainerPool.Get(set.ID).Bindings[0], out cali));
            Assert.Equal(detail.ID, cali.CaliContainerDetail);
            QUARORIO.XmlClasses.PrinterCali.PrinterCalibrations xml;
            Assert.True(new PrinterCalibrationPool(_system.SystemDB, null).GetPrinterCaliOrCustom(cali.ID, out xml).Succeeded);
            Assert.Equal(cali.ID, new Guid(xml.PrinterCalibration[0].ID));
        }

        // System > used measuring devices (UsedMeasDevDialog) offers the external devices of the measurement device
        // pool; a fresh database brings one per device type the cali wizard can use, found by its type name as the
        // wizard looks it up.
        [Fact]
        public void FreshDatabaseOffersTheMeasuringDevicesOfTheCaliWizard()
        {
            var pool = new MeasurementDevicePool(_system.SystemDB);
            var offered = pool.GetAllMeasurementDevices().Values.Where(d => !d.IsPrinterInternal).ToList();
            Assert.Contains(offered, d => d.FullName == "X-Rite i1Pro 2");
            var access = new QUARORIO.Shared.Measurement.Devices.MeasureDeviceAccessFactory();
            foreach (var device in offered)
            {
                Assert.NotNull(access.GetTypeOfDeviceInstanceFromDisplayName(device.DevType));
                Assert.Equal(device.ID, pool.GetMeasurementDeviceID(device.DevType.ToString()));
            }
        }
    
        // The paper dialog of the database page (PaperPropertiesDialog OK, after edit) on the 4900's paper; the pools as
        // the dialog's controller reaches them, the dongle answers as connected.
        private PrinterPoolEnvironment SavePaperDialog(Guid type, bool duplicate, string name, Action<Form> edit = null, DialogResult result = DialogResult.OK)
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), new PrinterPool(environment, false, null, false), environment.PrinterPaperPool, environment.PaperPool, types, new QUARORIO.Selection.SelectionPool()).GetTransparentProxy();
            var productInfo = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo), true).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools, productInfo).GetTransparentProxy();
            var factory = new QUARORIO.CP.Controller.ControllerFactory(system);
            ((MenuController)factory.MenuController).Init(system);
            var controller = factory.GetPaperProperties(QUARORIO.CPTypes.Enums.DialogAccessLevel.Manager, false);
            using (var dialog = new QUARORIO.CP.SystemSettings.PaperPropertiesDialog(controller, type, "Proof paper T", 0, duplicate, "T", Epson4900))
            {
                dialog.Controls.Find("_textBoxMediaName", true)[0].Text = name;
                dialog.Show();
                edit?.Invoke(dialog);
                dialog.AcceptButton.PerformClick();
                Assert.Equal(result, dialog.DialogResult);
            }
            return environment;
        }

        // Papers > Edit on the database page: the new name is stored.
        [Fact]
        public void EditedPaperKeepsItsNewName()
        {
            Guid type = Guid.NewGuid();
            AddPaper(type, Guid.NewGuid());
            Assert.Equal("Proof paper T satin", SavePaperDialog(type, false, "Proof paper T satin").PaperPool.GetPaperType(type).Name);
        }

        // Papers > Duplicate on the database page: the copy gets the printer types of its source, so the page lists it
        // under them, as it lists every printer type with papers.
        [Fact]
        public void DuplicatedPaperIsListedUnderThePrinterTypeOfItsSource()
        {
            Guid type = Guid.NewGuid();
            AddPaper(type, Guid.NewGuid());
            PrinterPoolEnvironment environment = SavePaperDialog(type, true, "Proof paper T copy");
            Guid copy = environment.PaperPool.GetPaperType("Proof paper T copy").ID;
            Assert.NotEqual(type, copy);
            Assert.Contains(copy, environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(Epson4900));
            Assert.Contains(Epson4900, environment.PrinterTypePool.GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter.TypesWithPapaers).Values);
        }

        // Papers > Edit, Remove size on the user's size selected in the dialog (the page's command, its question answered
        // OK): on OK the size leaves the paper and the size table.
        [Fact]
        public void SizeRemovedInThePaperDialogLeavesTheSizeTable()
        {
            Guid type = Guid.NewGuid(), size = Guid.NewGuid();
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            AddPaper(type, Guid.NewGuid(), environment);
            var user = new PaperSizeSettings(size, "B2 T", false, 500, 707, new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617")) { UserDefined = true };
            Assert.Null(environment.PaperPool.UpdatePaperSizes(new List<Guid>(), new Dictionary<Guid, PaperSizeSettings> { { size, user } }));
            Assert.Null(environment.PaperPool.UpdatePaperSizesAssignment(type, new List<Guid>(), new List<Guid> { size }));
            EventHandler answerOk = (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.DialogResult = DialogResult.OK);
            Application.Idle += answerOk;
            environment = SavePaperDialog(type, false, "Proof paper T sizes", dialog =>
            {
                ((ListView)dialog.Controls.Find("_listMediaSizes", true)[0]).Items.Cast<ListViewItem>().Single(i => ((PaperSizeSettings)i.Tag).ID == size).Selected = true;
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(dialog.Controls.Find("_buttonRemoveSize", true)[0], new object[] { EventArgs.Empty });
            });
            Application.Idle -= answerOk;
            Assert.Null(environment.PaperPool.GetDbPaperSizeById(size));
        }

        private static void Click(Form dialog, string button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog.Controls.Find(button, true)[0], new object[] { EventArgs.Empty });
        }

        // Papers > Edit on a paper of the 4900, Show all printers, another printer type ticked, Show all printers again
        // (back to the paper's types): OK stores the paper with it.
        [Fact]
        public void PaperEditedWithAllPrintersShownGetsAnotherPrinterType()
        {
            Guid type = Guid.NewGuid(), epson9900 = new Guid("43043103-a1de-4eb5-b1c6-b849e720fa35");
            AddPaper(type, Guid.NewGuid());
            PrinterPoolEnvironment environment = SavePaperDialog(type, false, "Proof paper T types", dialog =>
            {
                Click(dialog, "_buttonShowAllPrinters");
                ((ListView)dialog.Controls.Find("_listPrinters", true)[0]).Items.Cast<ListViewItem>().Single(i => i.Text == "EpsonStylusPro9900").Checked = true;
                Click(dialog, "_buttonShowAllPrinters");
            });
            Assert.Contains(type, environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(epson9900));
        }

        // Papers > Edit on a paper of the 4900, its printer type unticked: OK removes the type's assignment of the paper.
        [Fact]
        public void PaperEditedWithItsPrinterTypeUntickedLeavesTheType()
        {
            Guid type = Guid.NewGuid();
            AddPaper(type, Guid.NewGuid());
            PrinterPoolEnvironment environment = SavePaperDialog(type, false, "Proof paper T untick", dialog =>
                ((ListView)dialog.Controls.Find("_listPrinters", true)[0]).Items.Cast<ListViewItem>().Single(i => i.Text == "EpsonStylusPro4900").Checked = false);
            Assert.DoesNotContain(type, environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(Epson4900));
        }

        // Papers > Edit on the paper of a stored printer: the size the printer uses is locked, its tick can't be taken off.
        [Fact]
        public void SizeAPrinterUsesStaysTickedInThePaperDialog()
        {
            PrinterBase printer = AddPrinter("Proof 4900 S");
            SavePaperDialog(printer.Media.PaperType, false, "Proof paper T used", dialog =>
            {
                ListViewItem item = ((ListView)dialog.Controls.Find("_listMediaSizes", true)[0]).Items.Cast<ListViewItem>().Single(i => ((PaperSizeSettings)i.Tag).ID == printer.Media.PaperSize);
                item.Checked = false;
                Assert.True(item.Checked);
            });
        }

        // Papers > Edit: with a built-in size selected the page's Remove size button is disabled.
        [Fact]
        public void RemoveSizeIsDisabledForABuiltInSize()
        {
            Guid type = Guid.NewGuid();
            AddPaper(type, Guid.NewGuid());
            SavePaperDialog(type, false, "Proof paper T built-in", dialog =>
            {
                ((ListView)dialog.Controls.Find("_listMediaSizes", true)[0]).Items.Cast<ListViewItem>().First(i => !((PaperSizeSettings)i.Tag).UserDefined).Selected = true;
                Assert.False(dialog.Controls.Find("_buttonRemoveSize", true)[0].Enabled);
            });
        }

        // Papers > Edit, new name, Remove size on a size another paper also has, OK: the database refuses, the box tells it
        // in the code's text (not the database's XML), nothing is stored and the page has the size again; OK again stores
        // the name and the paper keeps the size.
        [Fact]
        public void RefusedSizeRemovalKeepsTheSizeOnThePaper()
        {
            Guid type = Guid.NewGuid(), other = Guid.NewGuid(), size = Guid.NewGuid();
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            AddPaper(type, Guid.NewGuid(), environment);
            var user = new PaperSizeSettings(size, "B1 T", false, 707, 1000, new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617")) { UserDefined = true };
            Assert.Null(environment.PaperPool.UpdatePaperSizes(new List<Guid>(), new Dictionary<Guid, PaperSizeSettings> { { size, user } }));
            Assert.Null(environment.PaperPool.UpdatePaperSizesAssignment(type, new List<Guid>(), new List<Guid> { size }));
            Assert.True(environment.PaperPool.AddPaper("Proof paper T other", other, Guid.Empty));
            Assert.Null(environment.PaperPool.UpdatePaperSizesAssignment(other, new List<Guid>(), new List<Guid> { size }));
            string texts = string.Empty;
            EventHandler answerOk = (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f =>
            {
                texts += string.Join("|", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(i => i.FieldType == typeof(string)).Select(i => i.GetValue(f)));
                f.DialogResult = DialogResult.OK;
            });
            Application.Idle += answerOk;
            environment = SavePaperDialog(type, false, "Proof paper T shared", dialog =>
            {
                ListView sizes = (ListView)dialog.Controls.Find("_listMediaSizes", true)[0];
                sizes.Items.Cast<ListViewItem>().Single(i => ((PaperSizeSettings)i.Tag).ID == size).Selected = true;
                Click(dialog, "_buttonRemoveSize");
                dialog.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                PrinterPoolEnvironment stored;
                TypePool(out stored);
                Assert.Equal("Proof paper T", stored.PaperPool.GetPaperType(type).Name);
                Assert.Contains(sizes.Items.Cast<ListViewItem>(), i => ((PaperSizeSettings)i.Tag).ID == size);
            });
            Application.Idle -= answerOk;
            Assert.Contains(QUARORIO.Localized.Resources.Properties.Resources.ThisPropertyIsAlwaysInUse, texts);
            Assert.DoesNotContain("<Message>", texts);
            Assert.Equal("Proof paper T shared", environment.PaperPool.GetPaperType(type).Name);
            Assert.Contains(environment.PaperPool.GetPaperSizesArrayFilteredByPaperType(type), s => s.ID == size);
        }

        // Papers > Add with a paper of the 4900 selected: the new paper is stored with the printer type its dialog shows
        // ticked, so the page lists it under it.
        [Fact]
        public void PaperAddedBesideAPaperOfATypeIsStoredWithThatType()
        {
            Guid type = Guid.NewGuid();
            Assert.Contains(type, SavePaperDialog(type, false, "Proof paper T new").PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(Epson4900));
        }

        // Add printer (SystemActivationController.PrepareMedia) offers the papers a printer type names itself: on the
        // first start each type's configuration media (the shipped Canon iPF one here) are stored with the assembly
        // creator and assigned to the type (PrinterTypePaperUpdateOnFirstStart, PrinterBase.AddAndAssignMedias).
        [Fact]
        public void PrinterTypeStoresItsOwnPaperForTheAddPrinterDialog()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            types.ForcedInitDynamicPaperPrintModes("CanoniPF6300");
            PaperTypeClass paper = environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(new Guid("5dd09988-3a4d-447b-a8c2-19c9cceaf644")).Single();
            Assert.Equal("Proof paper", paper.Name);
            Assert.Equal(PaperTypeClass.AssemblyCreatorID, paper.Creator);
            Assert.NotEmpty(environment.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(new Guid("5dd09988-3a4d-447b-a8c2-19c9cceaf644"), paper.ID));
            // Activated by adding a printer, it stays so when a later start reads the type's papers again.
            paper.ActivationStatus = ActivationStatus.Activated;
            Assert.True(environment.PaperPool.UpdatePapers(new[] { paper }));
            types.ForcedInitDynamicPaperPrintModes("CanoniPF6300");
            Assert.Equal(ActivationStatus.Activated, environment.PaperPool.GetPaperType(paper.ID).ActivationStatus);
        }

        // Add printer in a running program: a paper assigned through the printer paper pool is seen by the paper pool
        // the new printer reads, so the stored printer keeps its paper (Printer.Paper) and a new pool lists it.
        [Fact]
        public void PrinterStoredInTheRunningProgramKeepsItsPaper()
        {
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            Guid type = Guid.NewGuid(), size = Guid.NewGuid();
            AddPaper(type, size, environment);
            var pool = new PrinterPool(environment, false, null, false);
            PrinterBase printer = pool.CreateNewPrinter(Epson4900, false);
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            Assert.True(pool.UpdatePrinterPool(printer).Succeeded);
            Assert.Equal(type, NewPrinterPool().GetPrinter(printer.PrinterID).Media.PaperType);
        }

        // Job import naming a target printer (load balancing of received proof jobs): a job made for a Canon W6400 and
        // sent to a 4900 takes the 4900's printer type and job settings.
        [Fact]
        public void ImportedJobForAPrinterOfAnotherTypeTakesItsType()
        {
            PrinterBase printer = AddPrinter("Proof 4900 W");
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            var pools = new WorkflowCommandTests.Answering(typeof(QUARORIO.Caching.Interfaces.IWorkflowPools), NewPrinterPool(), environment.PaperPool, environment.UnitPool).GetTransparentProxy();
            var failed = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentException());
            var system = (QUARORIO.CPTypes.Interfaces.ExportImport.IExportImportSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.Interfaces.ExportImport.IExportImportSystem),
                pools, new WorkflowCommandTests.Answering(typeof(QUARORIO.Caching.Interfaces.IJobTreeAccessor), failed).GetTransparentProxy()).GetTransparentProxy();
            QUARORIO.Caching.Interfaces.IJob job = new QUARORIO.Caching.Factories.JobElementFactory().GetJob();
            job.ColorProcess.PrinterTypeID = new Guid("78f188e4-7ede-4ff8-871e-f55506630c25");
            job.ColorProcess.PrinterAdvanced = "<Extra />";
            job.Layout = new QUARORIO.Caching.JobElements.Layout { UnitID = new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617") };  // mm
            job.PaperSizeID = printer.Media.PaperSize;

            Assert.Empty(new QUARORIO.ExportImport.RemoteProofingLoadingBalancing.QuarorioLoadingBalancingEngine(system, null).DoLoadBalancing(job, printer.PrinterName));

            Assert.Equal(printer.PrinterID, job.Printer);
            Assert.Equal(Epson4900, job.ColorProcess.PrinterTypeID);
            Assert.Equal(printer.GetJobSettingsXml(), job.ColorProcess.PrinterAdvanced);
        }

        // Add printer, type CanonW6400: the new printer gets the Canon W parts, whose environment CreateNewPrinter sets.
        [Fact]
        public void CanonWPrinterIsCreatedWithItsOwnParts()
        {
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(new Guid("78f188e4-7ede-4ff8-871e-f55506630c25"), false);
            Assert.IsType<QUARORIO.Printers.Canon.CanonWBase.PrintmodeConfigurationForCaliset>(printer.CurrentPrintmodeConfigurationForCaliset);
        }

        // A Canon iPF6350 that synchronises with the paper in the printer (Canon_iPF_series.PaperType_Changed) is told
        // of a paper whose type has no sizes for this printer type: the paper size stays as it was.
        [Fact]
        public void CanonPaperOfATypeWithoutSizesKeepsThePaperSize()
        {
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            Guid canon = new Guid("e1a5e9e0-6b2f-4142-bd29-343b4b9d7329"), type = Guid.NewGuid(), size = Guid.NewGuid();
            Assert.True(environment.PaperPool.AddPaper("Proof paper T no size", type, Guid.Empty));
            Assert.True(environment.PrinterPaperPool.AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(new[] { new PrinterTypePaperAssignment(Guid.NewGuid(), canon, type, string.Empty) }, null));
            PrinterBase printer = new PrinterPool(environment, false, null, false).CreateNewPrinter(canon, false);
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            var reported = new PaperSizeSettings(Guid.Empty, string.Empty, true, 914, 0, new Guid("316a57fc-eb02-4396-b56a-c7ece96b9617"));
            typeof(QUARORIO.Printers.Canon.Canon_iPF_series).GetMethod("UpdatePaperSize", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(PaperSizeSettings) }, null).Invoke(printer, new object[] { reported });
            Assert.Equal(size, printer.Media.PaperSize);
        }

        // A stored HP DesignJet Z9 paper whose parent paper is not among the printer's papers is edited: setting the
        // parent keeps the stored media type id.
        [Fact]
        public void HpZ9PaperWithAnUnknownParentKeepsItsMediaType()
        {
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(new Guid("E4B2DFF3-ADC4-4901-828A-31AC133F042B"), false);
            var paper = new QUARORIO.Printers.HP.HPDJZ9AdvancedPaper(Guid.NewGuid()) { MediaTypeId = 7 };
            ((INeedsMediaConfigDuringEditing)paper).Begin(printer.Media);
            paper.ParentPaper = Guid.NewGuid();
            Assert.Equal(7, paper.MediaTypeId);
        }

        // HP Z6200 ink status (HPZSeriesBase.UpdateInkInfo): the printer flags bit 7, its cartridge 8, as out of ink; the
        // status of that cartridge's ink is out.
        [Fact]
        public void HpZ6200CartridgeEightFlaggedOutIsOut()
        {
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(new Guid("6B63CA8C-4CAF-4589-A487-8BD84C59C24A"), false);
            var ink = new InkBiDirItem { Status = InkStatus.OK };
            ink.Color = (InkColorEnum)typeof(QUARORIO.Printers.HPZ6200).GetMethod("GetColorOfCartridge", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(printer, new object[] { 8 });
            typeof(QUARORIO.Printers.HPZSeriesBase).GetMethod("SetInkStatus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(printer, new object[] { new List<InkBiDirItem> { ink }, InkStatus.InkOut, 1 << 7 });
            Assert.Equal(InkStatus.InkOut, ink.Status);
        }

        // Printer > Maintenance, Align Heads - Simple, on a new Canon iPF6400 whose printer driver is not made yet (no
        // connection set): the alignment fails, and the failure is logged.
        [Fact]
        public void FailedCanonHeadAlignmentIsLogged()
        {
            PrinterMaintenanceBase maintenance = NewPrinterPool().CreateNewPrinter(new Guid("CA640007-91BF-4546-B9BF-F7E9DA19F226"), false).MaintenanceList[0];
            var log = new System.IO.StringWriter();
            var listener = new System.Diagnostics.TextWriterTraceListener(log);
            System.Diagnostics.Trace.Listeners.Add(listener);
            try
            {
                maintenance.GetType().GetProperty("HeadAlignSimple").SetValue(maintenance, "Q");
            }
            finally
            {
                System.Diagnostics.Trace.Listeners.Remove(listener);
            }
            listener.Flush();
            Assert.Contains("CanoniPFx400Maintenance.HeadAlignSimple", log.ToString());
        }

        // Add printer > Edit (SystemActivationController.EditPrinterSettings): the printer dialog edits a clone of the new
        // printer, which offers the chosen paper before it is activated; an address typed into the dialog's grid becomes
        // the printer's address when the grid commits it (under Mono the cell parses it, without the CellParsing event).
        [Fact]
        public void AddressTypedWhenEditingANewPrinterIsItsAddress()
        {
            PrinterBase clone;
            Guid type;
            var controller = EditNewPrinter(out clone, out type, out _);
            using (var dialog = new QUARORIO.CP.Printer.PrinterDialog())
            {
                Open(dialog, controller);
                TypeAddress(dialog, "127.0.0.2");
            }
            Assert.Equal(type, clone.Media.PaperType);
            Assert.Equal("127.0.0.2", ((QUARORIO.CP.Printer.PrinterTcpipConnection)clone.CurrentConnection).TcpIpAddress);
        }

        // An address that is no address, typed for a named printer, leaves Save disabled and the dialog's bar says why.
        [Fact]
        public void WrongAddressTypedForANamedPrinterShowsTheInvalidConnectionWarning()
        {
            PrinterBase clone;
            Guid type;
            var controller = EditNewPrinter(out clone, out type, out _);
            clone.PrinterName = "Proof T";
            using (var dialog = new QUARORIO.CP.Printer.PrinterDialog())
            {
                Open(dialog, controller);
                TypeAddress(dialog, "abc");
                Assert.Equal(QUARORIO.Localized.Resources.Properties.Resources.Dialog_AddPrinter_InvalidConnectionTip, dialog.Controls.Find("lblMessage", true).Single().Text);
            }
        }

        // A printer dialog opened with the name of a stored printer and a good address (a second Duplicate printer): the name
        // warning blocks Save from the start, and also after another good address is typed.
        [Fact]
        public void NameAnotherPrinterHasKeepsSaveDisabled()
        {
            PrinterBase clone;
            PrinterPool pool;
            var controller = EditNewPrinter(out clone, out _, out pool);
            PrinterBase stored = pool.CreateNewPrinter(Epson4900, false);
            stored.PrinterName = "Proof T";
            pool.UpdatePrinterPoolOnly(stored);
            clone.PrinterName = "Proof T";
            ((QUARORIO.CP.Printer.PrinterTcpipConnection)clone.CurrentConnection).TcpIpAddress = "127.0.0.8";
            using (var dialog = new QUARORIO.CP.Printer.PrinterDialog())
            {
                Open(dialog, controller);
                ToolStripItem save = ((ToolStrip)dialog.Controls.Find("toolStrip", true).Single()).Items["saveToolStripButton"];
                Assert.False(save.Enabled);
                TypeAddress(dialog, "127.0.0.9");
                Assert.Equal(QUARORIO.Localized.Resources.Properties.Resources.PrinterNameUnique, dialog.Controls.Find("lblMessage", true).Single().Text);
                Assert.False(save.Enabled);
                // The dialog's base takes the warning as blocking: it leaves the bar's tab stop on.
                Assert.True(dialog.Controls.Find("printerPropertiesErrorVisualizer", true).Single().TabStop);
            }
        }

        private QUARORIO.CP.Controller.IPrinterDialogController EditNewPrinter(out PrinterBase clone, out Guid type, out PrinterPool pool)
        {
            PrinterPoolEnvironment environment;
            TypePool(out environment);
            type = Guid.NewGuid();
            Guid size = Guid.NewGuid();
            AddPaper(type, size, environment);
            environment.PaperPool.GetPaperType(type).ActivationStatus = ActivationStatus.Deactivated;
            pool = new PrinterPool(environment, false, null, false);
            PrinterBase printer = pool.CreateNewPrinter(Epson4900, false);
            printer.Media.IsInstanceForActivationDlg = true;
            printer.Media.PaperType = type;
            printer.Media.PaperSize = size;
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), pool, environment.PrinterPaperPool, environment.PaperPool).GetTransparentProxy();
            var productInfo = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo)).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools, productInfo).GetTransparentProxy();
            clone = pool.ClonePrinter(printer);
            var controller = new QUARORIO.CP.Controller.ControllerFactory(system).GetPrinterController(clone, QUARORIO.CPTypes.Enums.DialogAccessLevel.DBTAB, true);
            controller.SetPrinterWithPrinterType(clone);
            controller.PrepareDialogToShowFromDBTab();
            return controller;
        }

        private static void Open(QUARORIO.CP.Printer.PrinterDialog dialog, QUARORIO.CP.Controller.IPrinterDialogController controller)
        {
            dialog.Init(controller);
            dialog.Show();
            Application.DoEvents();
        }

        private static void TypeAddress(QUARORIO.CP.Printer.PrinterDialog dialog, string address)
        {
            var grid = (QUARORIO.Controls.PropertyControls.Grid.PropertyEditorGridView)dialog.Controls.Find("mPropertyEditorGridView", true).Single();
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => "Address".Equals(r.Cells[1].FormattedValue));
            grid.Focus();
            grid.CurrentCell = row.Cells[2];
            grid.BeginEdit(true);
            grid.EditingControl.Text = address;
            grid.EndEditOutside();
        }

        // Calibration sets > Edit (CaliContainerDialogController.IsBindingCaliTypeCorrect): a set bound to a Canon iPF
        // type and its paper asks for the calibration type of the type's print mode, a device ICC profile.
        [Fact]
        public void CanonBindingAsksForADeviceIccCalibration()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            types.ForcedInitDynamicPaperPrintModes("CanoniPF6300");
            Guid canon = new Guid("5dd09988-3a4d-447b-a8c2-19c9cceaf644");
            var binding = new QUARORIO.CP.CaliContainers.CaliContainer().Bindings[0];
            binding.PrinterType = canon;
            binding.PaperType = environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(canon).Single().ID;
            Assert.Equal(CaliType.DeviceICC, binding.GetRequiredCalibrationType(types));
        }

        // Add printer > Edit (SystemActivationController.EditPrinterSettings) edits a clone of the new printer with its
        // paper, made from its XML: the Mutoh VJ-628MP with a copy of its print mode, the Mimaki JV-33 and HP L25500 60"
        // polling the status requests their adapters start.
        [Fact]
        public void PrinterOfTheAddPrinterDialogIsClonedForEdit()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            var pool = new PrinterPool(environment, false, null, false);
            // The clone connects again through the client action pool, which the program's start creates.
            PrinterClientSubsystemComposer.CreateActionPool(_system.SystemDB.DBClientServer, (QUARORIO.Db.IDbJobAccessManaged)_system.SystemDB.DBCommon);
            try
            {
                foreach (string type in new[] { "a5a4745f-9813-46c3-b877-cc79c573fcea", "39e1acf2-aef0-41ef-881f-e41b3cc2efda", "25500fba-f047-4285-a083-7e003d5e4f84" })
                {
                    types.ForcedInitDynamicPaperPrintModes(types.GetPrinterTypeName(new Guid(type)));
                    PrinterBase printer = pool.CreateNewPrinter(new Guid(type), false);
                    printer.PrinterName = "Proof " + type;
                    printer.Media.IsInstanceForActivationDlg = true;
                    printer.Media.PaperType = environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(new Guid(type)).Single().ID;
                    PrinterBase clone = pool.ClonePrinter(printer);
                    Assert.Equal(new Guid(type), clone.PrinterTypeID);
                    Assert.Equal(printer.PrinterName, clone.PrinterName);
                    Assert.NotEqual(Guid.Empty, clone.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid);
                    Assert.Equal(printer.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid, clone.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid);
                }
            }
            finally
            {
                PrinterClientSubsystemComposer.Shutdown();
            }
        }

        // The clone for Edit connects as a stored printer does (AdapterBase.SetXML -> ReConnectPrinter): the HP L25500 60"
        // and the Mimaki JV-33 ask for their inks, paper and printer info as well as their status.
        [Theory]
        [InlineData("25500fba-f047-4285-a083-7e003d5e4f84")]
        [InlineData("39e1acf2-aef0-41ef-881f-e41b3cc2efda")]
        public void PrinterAsksForInksPaperAndInfo(string type)
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            var pool = new PrinterPool(environment, false, null, false);
            types.ForcedInitDynamicPaperPrintModes(types.GetPrinterTypeName(new Guid(type)));
            PrinterClientSubsystemComposer.CreateActionPool(_system.SystemDB.DBClientServer, (QUARORIO.Db.IDbJobAccessManaged)_system.SystemDB.DBCommon);
            var asked = new List<Type>();
            QUARORIO.PrnShared.Common.Db.CpActionPoolSingleton.Pool.Attached += (sender, e) => { lock (asked) asked.Add(e.Action.GetType()); };
            try
            {
                PrinterBase printer = pool.CreateNewPrinter(new Guid(type), false);
                printer.Media.IsInstanceForActivationDlg = true;
                printer.Media.PaperType = environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(new Guid(type)).Single().ID;
                pool.ClonePrinter(printer);
            }
            finally
            {
                PrinterClientSubsystemComposer.Shutdown();
            }
            lock (asked)
            {
                Assert.Contains(typeof(QUARORIO.PrnShared.Printer.PrinterRequestInkSet), asked);
                Assert.Contains(typeof(QUARORIO.PrnShared.Printer.PrinterRequestPaper), asked);
                Assert.Contains(typeof(QUARORIO.PrnShared.Printer.PrinterRequestInfo), asked);
            }
        }

        // Printer Save cancels the status requests; their polling (ExecutorOverDbBase.Execute) asks the service once and
        // then polls on: Sleep throws once for the cancel request and then waits as asked, so the polling does not spin.
        [Fact]
        public void CancelledStatusRequestWaitsAfterItsCancel()
        {
            var action = new QUARORIO.PrnShared.Printer.PrinterRequestInfo();
            var executor = new Sleeper(action);
            action.MeetExecutor(executor);
            Assert.True(action.RequestCancel());
            Assert.Throws<QUARORIO.PrnShared.Api.CancellationException>(() => executor.Nap(100));
            var watch = System.Diagnostics.Stopwatch.StartNew();
            executor.Nap(200);
            Assert.True(watch.ElapsedMilliseconds >= 150, watch.ElapsedMilliseconds + " ms");
        }

        private sealed class Sleeper : QUARORIO.PrnShared.Common.ActionExecutorBase
        {
            public Sleeper(QUARORIO.PrnShared.Api.CpAction.IcpAction action) : base(action) { }
            protected override void Execute() { }
            public void Nap(int milliseconds) { Sleep(milliseconds); }
        }

        // The status requests of a connected printer poll for as long as their actions live (ExecutorOverDbBase, started
        // by ActionExecutorBase.Start); they leave the thread pool's threads to the database's change events.
        [Fact]
        public void StatusRequestsLeaveTheThreadPoolFree()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            var pool = new PrinterPool(environment, false, null, false);
            Guid hp = new Guid("25500fba-f047-4285-a083-7e003d5e4f84");
            types.ForcedInitDynamicPaperPrintModes(types.GetPrinterTypeName(hp));
            PrinterClientSubsystemComposer.CreateActionPool(_system.SystemDB.DBClientServer, (QUARORIO.Db.IDbJobAccessManaged)_system.SystemDB.DBCommon);
            int workers, ports, minWorkers, minPorts;
            System.Threading.ThreadPool.GetMaxThreads(out workers, out ports);
            System.Threading.ThreadPool.GetMinThreads(out minWorkers, out minPorts);
            try
            {
                PrinterBase printer = pool.CreateNewPrinter(hp, false);
                printer.Media.IsInstanceForActivationDlg = true;
                printer.Media.PaperType = environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(hp).Single().ID;
                Assert.True(System.Threading.ThreadPool.SetMaxThreads(minWorkers, ports));
                for (int i = 0; i < minWorkers; i++)
                    pool.ClonePrinter(printer);
                var ran = new System.Threading.ManualResetEvent(false);
                System.Threading.ThreadPool.QueueUserWorkItem(state => ran.Set());
                Assert.True(ran.WaitOne(5000));
            }
            finally
            {
                System.Threading.ThreadPool.SetMaxThreads(workers, ports);
                PrinterClientSubsystemComposer.Shutdown();
            }
        }

        // Add printer stores the new printer so that Printer > Hold is offered for it once it is selected on the Output
        // page (OutputActionHandler.UpdateUI reads its state).
        [Fact]
        public void HoldIsOfferedForAnAddedPrinter()
        {
            Guid id = AddPrinter("Proof 4900 I").PrinterID;
            var selection = new QUARORIO.Selection.SelectionPool();
            selection.Publish(QUARORIO.Selection.SelectableType.OutputPrinter).SetSelection(new QUARORIO.Selection.SelectionItem(id, QUARORIO.Selection.SelectableType.OutputPrinter), true, true);
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), selection).GetTransparentProxy();
            var handler = (QUARORIO.CP.OutputActionHandler)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QUARORIO.CP.OutputActionHandler));
            typeof(QUARORIO.CP.OutputActionHandler).GetField("mCpSystem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, new WorkflowCommandTests.Answering(typeof(ICPSystem), pools, _system.SystemDB).GetTransparentProxy());
            bool offered = false;
            handler.UpdatePrinterHoldUI += ui => offered = ui.Enabled;
            typeof(QUARORIO.CP.OutputActionHandler).GetMethod("GetCurrentPrinterState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { true });
            typeof(QUARORIO.CP.OutputActionHandler).GetMethod("UpdatePrinterHold", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { new QUARORIO.CP.UpdateUIStruct(false, false, string.Empty) });
            Assert.True(offered);
        }

        // Printer > Duplicate, then Cancel (PrinterDialog closing -> PrinterDialogController.Reset): the source printer
        // keeps its state, here held (Continue is offered for it).
        [Fact]
        public void CancelledDuplicateLeavesItsSourceHeld()
        {
            Guid id = AddPrinter("Proof 4900 D").PrinterID;
            PrinterPool pool = NewPrinterPool();
            Assert.True(pool.SetPrinterStatus(id, (int)QueueStatus.Lock, string.Empty));
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), new WorkflowCommandTests.Answering(typeof(ICPSystemPools), pool).GetTransparentProxy()).GetTransparentProxy();
            var controller = new QUARORIO.CP.Controller.ControllerFactory(system).GetPrinterController(id, QUARORIO.CPTypes.Enums.DialogAccessLevel.Add, true);
            controller.IsDuplicate = true;
            controller.Reset(new List<Guid>());
            Assert.Equal(QueueStatus.Lock, _system.SystemDB.DBGUI.GetPrinterStatus(id).status);
        }

        // The first start stores the HP DesignJet Z9 44 type's own paper (PrinterTypePaperUpdateOnFirstStart): its model
        // is found and the paper's type settings are made before the type is assigned to it.
        [Fact]
        public void HpZ9TypeStoresItsOwnPaperAtTheFirstStart()
        {
            PrinterPoolEnvironment environment;
            PrinterTypePool types = TypePool(out environment);
            types.ForcedInitDynamicPaperPrintModes("HP DesignJet Z9 44");
            Assert.Equal("Proof paper", environment.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(new Guid("418fecb1-a1f7-4b61-ab33-94dfd86bfa48")).Single().Name);
        }

        // Job accounting of an HP Z2100 on USB before the USB bridge was ever opened (JobStateObjserver4JobAccounting
        // asks IsJobAccountingSupported): no web server address is known, so it is not supported.
        [Fact]
        public void HpZOnUsbWithoutBridgeHasNoJobAccounting()
        {
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(new Guid("A8B3F0B3-74CC-4542-8D13-DF99D7BA2ED9"), false);
            printer.CurrentConnection = printer.GetConnectionList().Single(c => c.ConnectType == ConnectionType.USB);
            Assert.False(printer.IsJobAccountingSupported());
        }

        // Printer settings > Automatic Maintenance Scheduler of an SC-P7500 (ESCPx500Maintenance): a start time that does
        // not read as a time is not taken; the time set before stays (it was set to 00:00).
        [Fact]
        public void MistypedCheckAndCleanStartTimeKeepsTheTimeSetBefore()
        {
            PrinterBase printer = NewPrinterPool().CreateNewPrinter(new Guid("71A7D908-5F77-4C04-849F-B543D59E72A0"), false);
            var maintenance = (QUARORIO.Printers.ESCPx500Maintenance)printer.MaintenanceList[0];
            string eight = new DateTime(2026, 1, 5, 8, 30, 0).ToString(QUARORIO.CPTypes.StaticFct.TimeFormatsFactory.GetHourMinutesTimeFormat());
            maintenance.AutoCheckAndCleanStartTimeDisplay = eight;
            maintenance.AutoCheckAndCleanStartTimeDisplay = "half past eight";
            Assert.Equal(eight, maintenance.AutoCheckAndCleanStartTimeDisplay);
        }

        // A Roland Versa paper takes the feed calibration of its printer paper ("0.5", as the job header sends it)
        // under a German locale.
        [Fact]
        public void RolandPaperReadsTheCalibrationUnderACommaLocale()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var paper = new QUARORIO.Printers.Roland.Versa.RolandAdvancedPaper();
                paper.CopyData(new QUARORIO.PrnShared.Roland.RlPaperBase { Calibration = "0.5" });
                Assert.Equal(0.5, paper.PaperFeedAdjustment);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        // The printer's queue strip after a full refresh of the job list (JobQueueStripListObserver.OnJobListUpdate):
        // the reload replaces the job's tile, so the job is shown, and its deltas counted, once.
        [Fact]
        public void PrinterQueueShowsAJobOnceAfterAFullRefresh()
        {
            string xml = "<Jobs><Job><ID>" + Guid.NewGuid() + "</ID></Job></Jobs>";
            var printers = new WorkflowCommandTests.Answering(typeof(IPrinterPool), new Guid[0]).GetTransparentProxy();
            var previews = new WorkflowCommandTests.Answering(typeof(IPreviewRequestor)).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), new WorkflowCommandTests.Answering(typeof(ICPSystemPools), printers).GetTransparentProxy(), previews).GetTransparentProxy();
            var factory = (QUARORIO.CPTypes.Interfaces.IQueueStripItemFactory)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.Interfaces.IQueueStripItemFactory)).GetTransparentProxy();
            var observer = new QUARORIO.ColorProof.JobListView.Queue.JobQueueStripListObserver();
            int made = 0, tiles = 0;
            observer.NewQueueJobItemGenerated += (s, e) => { System.Threading.Interlocked.Increment(ref tiles); System.Threading.Interlocked.Increment(ref made); };
            observer.JobQueueItemRemovedEvent += (s, e) => System.Threading.Interlocked.Decrement(ref tiles);

            observer.Init(system, new JobListSource(xml), xml, factory, false, Guid.NewGuid());
            for (int i = 0; i < 50 && made < 1; i++)
                System.Threading.Thread.Sleep(100);
            observer.OnJobListUpdate(null, true);
            for (int i = 0; i < 50 && made < 2; i++)
                System.Threading.Thread.Sleep(100);

            Assert.Equal(2, made);
            Assert.Equal(1, tiles);
        }

        // Calibrate printer, scheduled on two printers: each printer runs the first of its queued triggers. A finished wizard of
        // a printer without queued triggers leaves the queue as it is, and the second printer's finished wizard removes its own
        // trigger, leaving the first printer's running one queued and not started again.
        [Fact]
        public void FinishedCalibrationWizardRemovesOnlyItsPrintersTrigger()
        {
            var support = new QUARORIO.CP.CaliWizardTools.AutoCaliWizardSupport();
            FieldInfo queueField = support.GetType().GetField("_scheduledAutoCaliProcessingQueue", BindingFlags.NonPublic | BindingFlags.Instance);
            Type itemType = support.GetType().GetNestedType("ScheduledAutoCaliQueueItem", BindingFlags.NonPublic);
            Guid[] printerIDs = { Guid.NewGuid(), Guid.NewGuid() };
            foreach (Guid printerID in printerIDs)
            {
                var printer = (PrinterBase)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PrinterBase).Assembly.GetType("QUARORIO.Printers.ESC_P20500"));
                GC.SuppressFinalize(printer);
                printer.PrinterID = printerID;
                object item = Activator.CreateInstance(itemType, printer, new QUARORIO.CP.CaliContainers.CaliContainer(), Guid.NewGuid());
                object queue = queueField.GetValue(support);
                queue.GetType().GetMethod("Enqueue").Invoke(queue, new[] { item });
            }
            MethodInfo finished = support.GetType().GetMethod("wizard_OnFinished", BindingFlags.NonPublic | BindingFlags.Instance);

            finished.Invoke(support, new object[] { null, new QUARORIO.Shared.Measurement.Events.CaliWizardFinishedEventArgs(false, Guid.NewGuid(), Guid.NewGuid()) });
            finished.Invoke(support, new object[] { null, new QUARORIO.Shared.Measurement.Events.CaliWizardFinishedEventArgs(false, printerIDs[1], Guid.NewGuid()) });

            var left = ((System.Collections.IEnumerable)queueField.GetValue(support)).Cast<object>()
                .Select(x => ((PrinterBase)itemType.GetField("Printer").GetValue(x)).PrinterID);
            Assert.Equal(new[] { printerIDs[0] }, left);
        }

        // Calibrate printer with pre-linearisation: a step that fails to set up, here on a paper size the paper pool
        // doesn't know, comes back as the error without a step.
        [Fact]
        public void PreLinearisationStepThatFailsToSetUpIsNotHandedOut()
        {
            var printer = (PrinterBase)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(PrinterBase).Assembly.GetType("QUARORIO.Printers.ESC_P20500"));
            GC.SuppressFinalize(printer);
            var profile = (QUARORIO.Shared.Measurement.IProfile)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QUARORIO.MeasureStep.MXC));
            GC.SuppressFinalize(profile);
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), new WorkflowCommandTests.Answering(typeof(ICaliContainerPool)).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(IPaperPool)).GetTransparentProxy()).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools).GetTransparentProxy();
            QUARORIO.CP.AutoCaliWizard.IAutoCaliPreLinearizationStep step;

            var result = QUARORIO.CP.AutoCaliWizard.Ex900PreLinearisationStep.Create(printer, new PrinterCalisetBinding(printer.GetType()), Guid.NewGuid(), profile, profile, out step, system);

            Assert.False(result.Succeeded);
            Assert.Null(step);
        }

        private sealed class JobListSource : QUARORIO.CPTypes.Interfaces.IListSource
        {
            private readonly string _xml;
            public JobListSource(string xml) { _xml = xml; }
            public string Column4Sort { get; set; }
            public bool AscendingSort { get; set; }
            public bool GetJobListViewMainItems(string sortedCol, bool sortAscending, ref string items) { items = _xml; return true; }
            public System.Drawing.Image GetStatusIcon(int status) { return null; }
        }
    }
}
