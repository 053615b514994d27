/*
 * Runs the main window's job commands against a new database for each test. Each test instance
 * builds its own DbSetupDatabase and inserts a Waiting JobState row for _job, and Dispose ends
 * that database, so no test sees another test's rows. Most tests work on that database: they store
 * a job through DbLocalGUI or CPSystemDB, or use the constructor's row. They then run a menu
 * command, a controller or an IDbGUI call and read the outcome back with raw SQL. ICPSystem and
 * its pools are assembled from WorkflowCommandTests.Answering proxies, and the two dialogs that
 * commands open are answered from Application.Idle handlers that press the accept button. The
 * other tests need no database: crop margins under a comma locale, one cache item asked for from
 * two threads, an FTP host that cannot be reached and a gamut viewer that fails to start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using Xunit;

namespace QUARORIO.Tests
{
    // The job commands of the main window: File > Open reads the default job template's elements; Image > Cancel
    // on a stored job (JobActionHandler -> IDbGUI); an imported job is validated with its frames.
    [Collection("DbSetup")]
    public class JobCommandTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this database and the constructor's row are
        /// made afresh every time. The DbSetup collection keeps these tests from running in
        /// parallel with other tests in that collection.
        /// </summary>
        private readonly DbSetupDatabase _database = new DbSetupDatabase("c");
        /// <summary>
        /// The job ID of the state row that the constructor inserts. Only the cancel and hold tests
        /// use it.
        /// </summary>
        private readonly Guid _job = Guid.NewGuid();

        /// <summary>
        /// Runs before every test, so _job always starts in state Waiting and not on hold.
        /// </summary>
        public JobCommandTests()
        {
            // The state row as JobDbUtil.WriteJob inserts it: no progress, no last update.
            _database.Sql("insert into JobState (ID, Job, State, WaitForUserActionState, PutJobOnHold) values ('" + Guid.NewGuid() + "', '" + _job + "', 'Waiting', '', 'False')");
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test, which ends this test's use of its database.
            _database.Dispose();
        }

        [Fact]
        public void CanceledJobIsCanceled()
        {
            // CancelJob gets only the job ID. The outcome is then checked by reading JobState
            // directly, not through IDbGUI.
            IDbGUI db = new DbLocalGUI(_database.ConnectionString);
            Assert.True(db.CancelJob(_job));
            // The Sql helper returns the scalar of a select, here the state text of the single row
            // for _job.
            Assert.Equal("Canceled", _database.Sql("select State from JobState where Job = '" + _job + "'"));
        }
    
        [Fact]
        public void JobSavedAsJobFileIsReadWithItsFrames()
        {
            // Save as job reads the job as JobActionHandler.SaveJobAs does; the export writes its frames.
            IJobTreeAccessor accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            // The job's Printer must name a printer row. Its Type takes whichever PrinterType row
            // the database returns first.
            Guid printer = Guid.NewGuid();
            _database.Sql("insert into Printer (ID, Name, Type, Paper) values (@p0, 'P', (select ID from PrinterType limit 1), '')", printer.ToString());
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_S", Printer = printer, Layout = new QUARORIO.Caching.JobElements.Layout() };
            var frame = new QUARORIO.Caching.JobElements.Frame();
            frame.AddChild(new QUARORIO.Caching.JobElements.ImageDef { Name = "proof", ColorProcess = new QUARORIO.CP.Standard.ColorProcessStandard() });
            // The frame holds one image. It is added through the accessor, the same accessor whose
            // GetFrameXmlsForJob is asked later, so exactly one frame is expected.
            Assert.True(accessor.AddFrameToJob(job, frame).Succeeded);
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).WriteJobAndFrames(job));

            IJob read;
            // The job is read back from the database rather than taken from the in-memory object,
            // so its frames must come from what WriteJobAndFrames stored.
            Assert.True(QUARORIO.CacheStructure.Utilities.JobUtil.ReadCompleteJob(job.ID, new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString), accessor, out read).Succeeded);
            List<string> frames;
            Assert.True(accessor.GetFrameXmlsForJob(read, out frames).Succeeded);
            // One frame was written, so exactly one frame XML is expected.
            Assert.Single(frames);
        }

        [Fact]
        public void JobWrittenBackFromPropertiesKeepsItsImages()
        {
            // Image > Properties (JobActionHandler) reads the selected job with its frames and OK writes it back; closing
            // the dialog disposes its pages (the profile page's children measure text with its font while they go).
            IJobTreeAccessor accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            Guid printer = Guid.NewGuid();
            // This test needs its own printer row, set up the same way as in the save-as test.
            _database.Sql("insert into Printer (ID, Name, Type, Paper) values ('" + printer + "', 'P', (select ID from PrinterType limit 1), '')");
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_P", Printer = printer, Layout = new QUARORIO.Caching.JobElements.Layout() };
            var frame = new QUARORIO.Caching.JobElements.Frame();
            frame.AddChild(new QUARORIO.Caching.JobElements.ImageDef { Name = "proof", ColorProcess = new QUARORIO.CP.Standard.ColorProcessStandard() });
            Assert.True(accessor.AddFrameToJob(job, frame).Succeeded);
            // This CPSystemDB both writes the job here and serves as the system's database answer
            // below, so the dialog reads the job that was just stored.
            var db = new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString);
            Assert.True(db.DBGUI.WriteJobAndFrames(job));

            var selection = new QUARORIO.Selection.SelectionPool();
            // The selection holds the stored job, which gives Image.Properties a job to open. The
            // pool is handed to the pools proxy below.
            selection.Publish(QUARORIO.Selection.SelectableType.Job).SetSelection(new QUARORIO.Selection.SelectionItem(job.ID, QUARORIO.Selection.SelectableType.Job), true, true);
            // The dialog's print layer check reads the model of the job's printer type; the dongle answers as connected.
            var types = new WorkflowCommandTests.Answering(typeof(IPrinterTypePool), QUARORIO.CP.Printer.PrinterFactoryUtil.CreatePrinterModelPart(typeof(QUARORIO.Printers.E4900))).GetTransparentProxy();
            // The pools proxy is given the selection, the printer type pool and an empty printer
            // pool proxy.
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), selection, types, new WorkflowCommandTests.Answering(typeof(IPrinterPool)).GetTransparentProxy()).GetTransparentProxy();
            // The last slot starts as null because JobManager.CreateJobManager takes the system
            // itself. The slot is filled once the system proxy exists.
            var answers = new object[] { db, accessor, pools, new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo), true).GetTransparentProxy(), null };
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), answers).GetTransparentProxy();
            // The system's job manager works on the system itself.
            answers[4] = JobManager.CreateJobManager(system, null);
            // The menu controller is initialised with the system before JobActionHandler is built
            // on the controller. The handler is not kept in a variable; the command below runs
            // through controller.MenuController.
            var controller = new QUARORIO.CP.Controller.ControllerFactory(system);
            ((QUARORIO.CP.MenuController)controller.MenuController).Init(system);
            new QUARORIO.CP.JobActionHandler(controller);
            // Only the idle handler sets this, and only once a JobImage dialog is open. A command
            // that shows no dialog therefore fails the test instead of passing quietly.
            bool shown = false;
            EventHandler pressOk = (sender, e) =>
            {
                // ToList takes a copy first, because the click can close the form and change
                // Application.OpenForms while it is being enumerated.
                foreach (Form dialog in Application.OpenForms.OfType<QUARORIO.CP.JobImageDlg.JobImage>().ToList())
                {
                    shown = true;
                    // Clicking AcceptButton, rather than closing the form, takes the dialog's OK
                    // path.
                    dialog.AcceptButton.PerformClick();
                }
            };
            // Application.Idle is raised while the modal dialog's message loop waits, and that is
            // how the handler reaches a dialog opened inside ExecuteCommand. The handler is
            // removed right after, so no later test has its dialogs clicked.
            Application.Idle += pressOk;
            controller.MenuController.ExecuteCommand("Image", "Image.Properties");
            Application.Idle -= pressOk;
            Assert.True(shown);
            // Exactly one Frame row is expected after the write-back: the frame is kept and not
            // doubled. The count is compared as a long.
            Assert.Equal(1L, _database.Sql("select count(*) from Frame where JobID = '" + job.ID + "'"));
        }

        // The engine's image analysis of a PDF: its art box, in points.
        private sealed class ArtBoxTools : QUARORIO.CPInterop.HFTools, QUARORIO.CPInterop.IInteropHFTools
        {
            /// <summary>
            /// Returns the same art box of 36.5, 36, 144 and 144 points whatever XML is passed in.
            /// The dot in 36.5 is what a parse using the de-DE culture would misread, because that
            /// culture treats the dot as a group separator.
            /// </summary>
            void QUARORIO.CPInterop.IInteropHFTools.ImageGetParams(string inXml, out string outXml)
            {
                outXml = "<ImageInfo><page><info><PDFoutParams><BBoxes><ArtBox><x0>36.5</x0><y0>36</y0><x1>144</x1><y1>144</y1></ArtBox></BBoxes></PDFoutParams></info></page></ImageInfo>";
            }
        }

        // The crop pages' bounding box choice (job image and workflow image processing): the PDF box the engine reports
        // gives the same margins under a locale that writes a decimal comma.
        [Fact]
        public void CropBoxIsReadUnderACommaLocale()
        {
            // Only millimetres are mapped, and the layout unit is set to millimetres, so the
            // resulting Left is in mm.
            var units = new Dictionary<LengthUnit, Guid> { { LengthUnit.mm, Guid.NewGuid() } };
            // The image layout is 100 by 100 at 100 % scale in both directions.
            var image = new QUARORIO.Caching.JobElements.ImageDef { FilePathName = "proof.pdf", Layout = new QUARORIO.Caching.JobElements.Layout { OrgWidth = 100, OrgHeight = 100, ScaleX = 100, ScaleY = 100 } };
            image.Layout.SetLayoutUnit(units, LengthUnit.mm);
            // The crop control reaches the unit map through the pools proxy and the art box
            // through the interop proxy, which hands out ArtBoxTools.
            var pools = new WorkflowCommandTests.Answering(typeof(ICPSystemPools), new WorkflowCommandTests.Answering(typeof(IUnitPool), units).GetTransparentProxy()).GetTransparentProxy();
            var interop = new WorkflowCommandTests.Answering(typeof(QUARORIO.CPInterop.IInterop), new ArtBoxTools()).GetTransparentProxy();
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), pools, interop).GetTransparentProxy();
            // The current culture is saved, then switched to de-DE, which writes decimals with a
            // comma. The finally block restores the culture even if the crop call throws, so later
            // code on this thread keeps its own culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                using (var crop = new QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl())
                    crop.SetBoundingBoxForElement(image, system);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // 36.5 pt × 25.4 / 72 = 12.876 mm, which is 12.88 at two decimals. Reading 36.5 as 365
            // would give about 128.76 instead.
            Assert.Equal(12.88, image.Layout.Left, 2);
        }

        // Answers for each interface property of the type, each answering in turn with defaults.
        private static object Answers(Type type, params object[] values)
        {
            // Collects every interface-typed property of the type and of the interfaces it
            // extends, and makes an Answering proxy for each property's type. The type itself is
            // concatenated because GetInterfaces does not include it.
            object[] pools = type.GetInterfaces().Concat(new[] { type }).SelectMany(t => t.GetProperties()).Where(p => p.PropertyType.IsInterface).Select(p => new WorkflowCommandTests.Answering(p.PropertyType).GetTransparentProxy()).ToArray();
            // The caller's values come first, followed by the generated property proxies.
            return new WorkflowCommandTests.Answering(type, values.Concat(pools).ToArray()).GetTransparentProxy();
        }

        [Fact]
        public void ImportedJobWithAFrameThatHoldsNothingIsValidated()
        {
            // A new or imported job is validated (NewJobsStarter) with every frame it holds.
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_E", Layout = new QUARORIO.Caching.JobElements.Layout() };
            // The frame stays empty, with no image or strip added; that is the case under test.
            Assert.True(JobTreeAccessorFactory.CreateJobTreeAccessor().AddFrameToJob(job, new QUARORIO.Caching.JobElements.Frame()).Succeeded);
            // The strips validator takes its profile info from the wrapper factory that the main window registers.
            QUARORIO.CPTypes.WrapperFactorySingleton.CreateFactory(QUARORIO.CPTypes.WrapperFactoryInstance.CreateFactory((QUARORIO.CPTypes.ProductInfo.IProductInfo)null, new QUARORIO.CPInterop.HFTools()));
            // The IWorkflowPools proxy is passed as a value, ahead of the proxies generated for
            // IValidationSystem's other interface properties.
            var system = (IValidationSystem)Answers(typeof(IValidationSystem), Answers(typeof(IWorkflowPools)));
            IList<QUARORIO.CP.Validation.Interfaces.IValidatorResult<IJobElement>> results = new List<QUARORIO.CP.Validation.Interfaces.IValidatorResult<IJobElement>>();

            // results is passed by ref and gathers outcomes per element. The test checks only the
            // overall result and shows its UserMessage if it fails.
            var result = new QUARORIO.CacheStructure.Validator.CompleteValidator(job, system).Validate(job, ref results);

            Assert.True(result.Succeeded, result.UserMessage);
        }

        [Fact]
        public void DeletedHistoryEntryLeavesTheHistoryAndTheDatabase()
        {
            // History > Delete entries hands the selected history job to the job remove controller.
            IJobTreeAccessor accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            // The job is stored in state InHistory so that GetHistoryList reports it.
            Guid job = StoredJob("InHistory", 5);
            IDbGUI db = new DbLocalGUI(_database.ConnectionString);
            string history = string.Empty;
            // GetHistoryList fills the string through ref. The job ID appearing in the text is
            // taken to mean the job is in the history.
            Assert.True(db.GetHistoryList(null, true, ref history));
            Assert.Contains(job.ToString(), history);

            List<string> jobNames, fileNames, ripFolders;
            // Only the accessor, the database and the temp folder are supplied; the other
            // arguments are null or false as written.
            new global::CPTools.Controller.Job.JobRemoveController(accessor, db, Path.GetTempPath(), null, null, null, null, null)
                .DoJobsDelete(new List<Guid> { job }, false, out jobNames, out fileNames, out ripFolders, null);
            // The list is read again after the delete, and this time the job ID must be absent.
            Assert.True(db.GetHistoryList(null, true, ref history));
            Assert.DoesNotContain(job.ToString(), history);
            // The Job row itself is gone, not just the history entry.
            Assert.Equal(0L, _database.Sql("select count(*) from Job where ID = @p0", job.ToString()));
        }

        [Fact]
        public void SendToAnFtpSiteThatCannotBeReachedTellsWhy()
        {
            // The upload engine first asks the site's FTP client for the target folder; its message ends the task.
            using (global::BasicTools.Ftp.IFtpClient client = new global::BasicTools.Ftp.QuarorioFtpClient { Host = "127.0.0.1", Port = 1 })
            {
                bool? exists;
                string message;
                // The test checks a false return together with a non-empty message. exists is not
                // checked, because the call failed.
                Assert.False(client.DirectoryExists("/in", out exists, out message));
                Assert.False(string.IsNullOrEmpty(message));
            }
        }

        [Fact]
        public void HeldWaitingJobIsHeldUntilPrinted()
        {
            // The constructor's insert leaves Message unset, so it is given an empty string before
            // HoldJob runs.
            _database.Sql("update JobState set Message = '' where Job = '" + _job + "'");
            IDbGUI db = new DbLocalGUI(_database.ConnectionString);
            Assert.True(db.HoldJob(_job));
            // The SQL || operator joins State and PutJobOnHold, so one query checks both columns.
            Assert.Equal("Held|True", _database.Sql("select State || '|' || PutJobOnHold from JobState where Job = '" + _job + "'"));
            // Printing a held job must set it back to Waiting and clear the hold flag.
            Assert.True(db.PrintJob(_job));
            Assert.Equal("Waiting|False", _database.Sql("select State || '|' || PutJobOnHold from JobState where Job = '" + _job + "'"));
        }

        // A stored job in the given state, and the job commands (JobActionHandler) on a system whose selection holds it.
        private Guid StoredJob(string state, int priority)
        {
            // Each call adds its own printer row for the job's Printer, so storing several jobs in
            // one test needs no shared printer.
            Guid printer = Guid.NewGuid();
            _database.Sql("insert into Printer (ID, Name, Type, Paper) values (@p0, 'P', (select ID from PrinterType limit 1), '')", printer.ToString());
            // The state name is part of the job name, which makes each stored job's name distinct
            // by state.
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_" + state, Printer = printer, Layout = new QUARORIO.Caching.JobElements.Layout(), Priority = priority };
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).WriteJobAndFrames(job));
            // Inserts a state row only if the job has none yet. This keeps one JobState row per
            // job whether or not WriteJobAndFrames made one, and the update below then sets the
            // state in either case.
            _database.Sql("insert into JobState (ID, Job, State, WaitForUserActionState, PutJobOnHold) select @p0, @p1, '', '', 'False' where not exists (select 1 from JobState where Job = @p1)", Guid.NewGuid().ToString(), job.ID.ToString());
            _database.Sql("update JobState set State = @p0 where Job = @p1", state, job.ID.ToString());
            return job.ID;
        }

        /// <summary>
        /// Builds the menu command stack for a system whose job selection holds selectedJob. The
        /// returned controller runs its commands against this test's database.
        /// </summary>
        private QUARORIO.CP.Controller.ControllerFactory JobCommands(Guid selectedJob)
        {
            var selection = new QUARORIO.Selection.SelectionPool();
            selection.Publish(QUARORIO.Selection.SelectableType.Job).SetSelection(new QUARORIO.Selection.SelectionItem(selectedJob, QUARORIO.Selection.SelectableType.Job), true, true);
            // The IAdvancedRipProperties proxy is given the temp folder, and the system defaults
            // proxy is given the RIP properties proxy.
            var rip = new WorkflowCommandTests.Answering(typeof(IRipProperties), new WorkflowCommandTests.Answering(typeof(IAdvancedRipProperties), Path.GetTempPath()).GetTransparentProxy()).GetTransparentProxy();
            var parts = new object[] { new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString), JobTreeAccessorFactory.CreateJobTreeAccessor(),
                new WorkflowCommandTests.Answering(typeof(ICPSystemPools), selection).GetTransparentProxy(), new WorkflowCommandTests.Answering(typeof(ICPSystemDefaults), rip).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo), true).GetTransparentProxy(), null };
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), parts).GetTransparentProxy();
            // JobFactory takes the system, so its slot can only be filled after the system proxy
            // is made.
            parts[5] = new QUARORIO.CP.JobFactory(system);
            var controller = new QUARORIO.CP.Controller.ControllerFactory(system);
            ((QUARORIO.CP.MenuController)controller.MenuController).Init(system);
            new QUARORIO.CP.JobActionHandler(controller);
            return controller;
        }

        [Fact]
        public void PriorityButtonsRaiseAndLowerTheSelectedJobWithinItsRange()
        {
            // The job starts at priority 9, so one step up reaches 10.
            Guid job = StoredJob("Waiting", 9);
            var controller = JobCommands(job);
            controller.MenuController.ExecuteCommand("JobToolbar", "Job.PrioUp");
            // Priority is cast to integer in SQL so that the scalar compares as a long.
            Assert.Equal(10L, _database.Sql("select cast(Priority as integer) from Job where ID = @p0", job.ToString()));
            controller.MenuController.ExecuteCommand("JobToolbar", "Job.PrioUp");
            // A second PrioUp leaves the priority at 10, the top of the range this test expects.
            Assert.Equal(10L, _database.Sql("select cast(Priority as integer) from Job where ID = @p0", job.ToString()));
            controller.MenuController.ExecuteCommand("JobToolbar", "Job.PrioDown");
            // PrioDown from 10 gives 9.
            Assert.Equal(9L, _database.Sql("select cast(Priority as integer) from Job where ID = @p0", job.ToString()));
        }

        [Fact]
        public void DeleteAllJobsOfTheHistoryLeavesTheJobList()
        {
            // One history job and one waiting job; clearing the history must remove only the
            // first.
            Guid history = StoredJob("InHistory", 5), waiting = StoredJob("Waiting", 5);
            // Confirms the delete dialog from the idle loop by pressing its accept button, the
            // same way the properties test does.
            EventHandler pressOk = (sender, e) => Application.OpenForms.OfType<QUARORIO.CP.Dialogs.QuarorioDeleteJobImageDialog>().ToList().ForEach(d => d.AcceptButton.PerformClick());
            Application.Idle += pressOk;
            // The selection holds the waiting job, so the result shows that ClearHistory does not
            // act on the selected job.
            JobCommands(waiting).MenuController.ExecuteCommand("HistoryToolbar", "Job.ClearHistory");
            Application.Idle -= pressOk;
            Assert.Equal(0L, _database.Sql("select count(*) from Job where ID = @p0", history.ToString()));
            Assert.Equal(1L, _database.Sql("select count(*) from Job where ID = @p0", waiting.ToString()));
        }

        [Fact]
        public void PrintedHistoryJobWaitsInTheQueueAgain()
        {
            // Print of the history toolbar runs MenuActionController.PrintJobs on a worker thread.
            Guid job = StoredJob("InHistory", 5);
            // PrintJobs is called directly on the test thread, so the state can be read as soon as
            // the call returns.
            JobCommands(job).MenuActionController.PrintJobs(new List<Guid> { job });
            Assert.Equal("Waiting", _database.Sql("select State from JobState where Job = @p0", job.ToString()));
        }

        [Fact]
        public void DefaultJobTemplateGivesTheImageLabelAndMarks()
        {
            var doc = new XmlDocument();
            // The template file is read from a Resources folder next to the test assembly.
            doc.Load(Path.Combine(Path.GetDirectoryName(typeof(JobCommandTests).Assembly.Location), "Resources", "DefaultJobTemplates.xml"));
            // Only the first JobTemplate's JobElementDefaults node is passed, as XML text.
            string defaults = doc.SelectSingleNode("/JobTemplateParams/JobTemplate/JobElementDefaults").OuterXml;
            var units = new Dictionary<LengthUnit, Guid> { { LengthUnit.mm, Guid.NewGuid() } };
            var elements = new DefaultAdditionalJobElements();

            // The units map holds only mm, and mm's ID is also passed as the unit. No GUI
            // controlling elements are given.
            Assert.True(new JobTreeAccessor().GetColorProofConstraints(new JobElementFactory(), elements, units[LengthUnit.mm], defaults,
                units, new GUIControlingElement[0], ScaleOption.stBicubic).Succeeded);
            // Reading the defaults fills elements, and the default image frame must come out with
            // a mark description.
            Assert.NotNull(elements.DefaultImageFrame.MarkDescription);
            // New frames get a clone of the label; it keeps the label's elements.
            ILabel label = (ILabel)((ICloneable)elements.DefaultImageLabel).Clone();
            // The clone must hold as many label elements as the original, and more than none.
            Assert.Equal(elements.DefaultImageLabel.LabelList.Count, label.LabelList.Count);
            Assert.NotEmpty(label.LabelList);
        }

        [Fact]
        public void DuplicatedJobCopiesCarryItsFrame()
        {
            // Image > Duplicate with two copies (JobDetailsBaseInfo.Multiply): the job manager clones the job with its frame.
            IJobTreeAccessor accessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
            Guid printer = Guid.NewGuid();
            _database.Sql("insert into Printer (ID, Name, Type, Paper) values ('" + printer + "', 'P', (select ID from PrinterType limit 1), '')");
            var job = new QUARORIO.Caching.JobElements.Job { Name = "Job_D", Printer = printer, Layout = new QUARORIO.Caching.JobElements.Layout() };
            var frame = new QUARORIO.Caching.JobElements.Frame();
            frame.AddChild(new QUARORIO.Caching.JobElements.ImageDef { Name = "proof", ColorProcess = new QUARORIO.CP.Standard.ColorProcessStandard() });
            Assert.True(accessor.AddFrameToJob(job, frame).Succeeded);
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).WriteJobAndFrames(job));

            // Four answers for the system proxy. They are filled after the proxy exists, because
            // JobFactory and JobManagerObject both take the system.
            var parts = new object[4];
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), parts).GetTransparentProxy();
            parts[0] = new QUARORIO.CP.SystemImpl.CPSystemDB(_database.ConnectionString);
            parts[1] = accessor;
            parts[2] = new QUARORIO.CP.JobFactory(system);
            parts[3] = new JobManagerObject(system);
            // Asks for two copies of the stored job.
            QUARORIO.CP.GUIElements.JobDetailsBaseInfo.Multiply(system, null, job.ID, 2);

            // The original plus two copies gives 3 Job rows. 3 distinct JobIDs in Frame shows that
            // each copy got frame rows of its own.
            Assert.Equal(3L, _database.Sql("select count(*) from Job"));
            Assert.Equal(3L, _database.Sql("select count(distinct JobID) from Frame"));
        }

        // A cached job whose load takes a while, as a job read from the database does.
        private sealed class SlowJob : QUARORIO.Cache.Interface.ICacheItemControl, QUARORIO.Cache.Interface.ICacheItemFactory<SlowJob>, QUARORIO.Cache.Interface.ICacheCycleSession<SlowJob>
        {
            /// <summary>
            /// Set at the start of Load so the test can tell that the first read is under way.
            /// </summary>
            public readonly System.Threading.ManualResetEvent Loading = new System.Threading.ManualResetEvent(false);
            public bool Loaded;
            public Guid ID { get; set; }
            public QUARORIO.Cache.Interface.CacheUpdateType IsChanged() { return QUARORIO.Cache.Interface.CacheUpdateType.None; }
            /// <summary>
            /// Sleeps 500 ms after signalling, which gives the second request time to arrive
            /// mid-load. Loaded turns true only when Load finishes.
            /// </summary>
            public bool Load(out bool isUnchanged) { Loading.Set(); System.Threading.Thread.Sleep(500); isUnchanged = false; return Loaded = true; }
            public bool LoadLight() { return true; }
            /// <summary>
            /// Returns this same object for any ID, so both requests see one SlowJob and its Loaded
            /// flag.
            /// </summary>
            public SlowJob CreateCacheItem(Guid itemID) { ID = itemID; return this; }
            public QUARORIO.Cache.Interface.ICacheCycleSession<SlowJob> CreateSession() { return this; }
            public void ProvideContextTo(SlowJob cached) { }
            public void Dispose() { }
        }

        [Fact]
        public void NewJobAskedForByTwoViewsAtOnceReachesBothLoaded()
        {
            // A new job (a copy made by Image > Duplicate) is asked for by the printer queue and the job list at once: the
            // list row that comes while the queue's read runs gets the job read.
            var job = new SlowJob();
            // The cache is given the SlowJob as its factory, so every item it creates is this
            // object.
            var cache = new QUARORIO.Cache.CacheManager<SlowJob, SlowJob>(job);
            Guid id = Guid.NewGuid();
            // The first request runs on a background thread and stands for the printer queue.
            var queue = new System.Threading.Thread(() => cache.GetCacheItem(id, null));
            queue.Start();
            // Waits up to 5 s for Load to start, so that the second request is made while the
            // first is still loading.
            Assert.True(job.Loading.WaitOne(5000));
            // The request from the test thread must hand back an item whose load has finished, not
            // the item while it is still loading.
            Assert.True(cache.GetCacheItem(id, null).Loaded);
            queue.Join();
        }

        // Job list > Gamut viewer with a viewer file that exists but cannot be started: the failed start is logged and
        // the command ends without an error.
        [Fact]
        public void GamutViewerThatCannotBeStartedEndsTheCommand()
        {
            // A file with a unique temp name that exists but holds plain text, so starting it as a
            // program fails.
            string viewer = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "GamutViewer");
            File.WriteAllText(viewer, "no program");
            // Slot 0 starts as null because GamutViewerSettings takes the system. The pools proxy
            // is given an info table pool proxy.
            var parts = new object[] { null, new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo)).GetTransparentProxy(),
                new WorkflowCommandTests.Answering(typeof(ICPSystemPools), new WorkflowCommandTests.Answering(typeof(IInfoTablePool)).GetTransparentProxy()).GetTransparentProxy() };
            var system = (ICPSystem)new WorkflowCommandTests.Answering(typeof(ICPSystem), parts).GetTransparentProxy();
            var settings = new QUARORIO.CPTypes.GamutViewer.GamutViewerSettings(system);
            parts[0] = settings;
            settings.GamutViewerApplicationPath = viewer;
            var job = new QUARORIO.Caching.JobElements.Job { ColorProcess = (QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration), true).GetTransparentProxy() };

            // Record.Exception returns null when the call throws nothing. The temp file is deleted
            // afterwards.
            Assert.Null(Record.Exception(() => settings.StartGamutViewerApp(job)));
            File.Delete(viewer);
        }
    }
}
