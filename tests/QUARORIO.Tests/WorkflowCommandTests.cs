using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // What the Workflow and Hotfolder commands (WorkflowActionHandler) rest on: the change reports of the element a
    // dialog edits (proxy), the hotfolder check, the default workflow and its copies, the import of an export.
    [Collection("DbSetup")]
    public class WorkflowCommandTests
    {
        private sealed class GroupRecorder : IBundler
        {
            public readonly List<UpdateGroup> Groups = new List<UpdateGroup>();
            public void ParameterChange(object sender, ProxyArgs e) { Groups.Add(e.Group); }
        }

        // Answers every call with the first given value whose type fits, else the return type's default.
        internal sealed class Answering : System.Runtime.Remoting.Proxies.RealProxy
        {
            private readonly object[] _values;
            public Answering(Type type, params object[] values) : base(type) { _values = values ?? new object[0]; }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                Type type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object result = _values.FirstOrDefault(type.IsInstanceOfType) ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static IWorkflow DefaultWorkflow()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Defaults", "WorkflowDefaults.xml");
            return (IWorkflow)WorkflowStructureFactory.Create(File.ReadAllText(file));
        }

        // Mono hands the proxy the class method, not the interface member that carries the use case: the hotfolder
        // dialog's name and path must still reach the bundler, else no check of the dialog runs.
        [Fact]
        public void HotfolderChangesReachTheBundler()
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            var recorder = new GroupRecorder();
            SyncReflector.StartSync(hotfolder, recorder);

            hotfolder.Name = "Hot";
            hotfolder.SetPath(Path.Combine(Path.GetTempPath(), "hot"));

            Assert.Contains(UpdateGroup.Hotfolder_Common, recorder.Groups);
            Assert.Contains(UpdateGroup.Hotfolder_Input, recorder.Groups);
        }

        // Hotfolder > Add: the dialog's name and path changes run the input check, which refuses a hotfolder
        // without name and folder with errors that block Save.
        [Fact]
        public void UnnamedHotfolderIsRefused()
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            IList<IValidatorResult<IWorkflowElement>> results = new List<IValidatorResult<IWorkflowElement>>();
            // The check asks the system only for its workflow manager (licence question: no problem).
            var manager = (QUARORIO.Workflow.Interfaces.IWorkflowManager)new Answering(typeof(QUARORIO.Workflow.Interfaces.IWorkflowManager), null).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), manager).GetTransparentProxy();
            foreach (IValidator<IWorkflowElement> validator in new WorkflowStructureValidatorFactory(system).GetValidators(hotfolder, UpdateGroup.Hotfolder_Input))
                validator.Validate(hotfolder, ref results);

            IError<IWorkflowElement>[] errors = results.SelectMany(r => r.errors).ToArray();
            Assert.Equal(2, errors.Length);
            Assert.All(errors, e => Assert.Equal(MsgRank.Error, e.Rank));
        }

        // Workflow dialog, strip check: a printer proofing to an ISO norm with a strip on gets the strip warning, also when the
        // last printer of the workflow has no colour process.
        [Fact]
        public void IsoStripWarningStaysWhenTheLastPrinterHasNoColourProcess()
        {
            QUARORIO.CPTypes.WrapperFactorySingleton.CreateFactory(QUARORIO.CPTypes.WrapperFactoryInstance.CreateFactory((QUARORIO.CPTypes.ProductInfo.IProductInfo)null, new QUARORIO.CPInterop.HFTools()));
            var strips = new Answering(typeof(QUARORIO.CPTypes.System.IStripPool), (object)new QUARORIO.CPTypes.Types.StripCacheItem[0]).GetTransparentProxy();
            var pools = new Answering(typeof(QUARORIO.Caching.Interfaces.IWorkflowPools), strips).GetTransparentProxy();
            var workflowSystem = new Answering(typeof(QUARORIO.Caching.Interfaces.IWorkflowSystem), pools).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), workflowSystem).GetTransparentProxy();
            IWorkflow workflow = DefaultWorkflow();
            workflow.PrerequisiteJobElements.DefaultStripList.Add(new QUARORIO.Caching.JobElements.Strip { Enable = true });
            var iso = new QUARORIO.CP.Standard.ColorProcessStandard { ISONormVersion = QUARORIO.Types.Enums.ISONormVersionEnum.ISO12647_7_3 };
            workflow.WFPrinterSettings.Add(Guid.NewGuid(), new WFPrinterProperties { InUse = false, RelatedColorProcess = iso });
            workflow.WFPrinterSettings.Add(Guid.NewGuid(), new WFPrinterProperties { InUse = false, RelatedColorProcess = null });
            IList<IValidatorResult<IWorkflowElement>> results = new List<IValidatorResult<IWorkflowElement>>();

            Assert.True(new WorkflowStructureValidatorFactory(system).GetValidator(workflow, UpdateGroup.WF_STRIP).Validate(workflow, ref results).Succeeded);
            Assert.Contains(results.SelectMany(r => r.errors), e => e.Description == QUARORIO.Localized.Resources.Properties.Resources.WrnMsg_CmykControlStripNotEnabled);
        }

        // Workflow dialog, filter page: a workflow converting its files to one bit is checked also when its hotfolder is gone.
        [Fact]
        public void OneBitFilterOfAWorkflowWithoutItsHotfolderIsChecked()
        {
            var hotfolders = (QUARORIO.CPTypes.System.IHotfolderPool)new Answering(typeof(QUARORIO.CPTypes.System.IHotfolderPool)).GetTransparentProxy();
            var pools = (QUARORIO.CPTypes.System.ICPSystemPools)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools), hotfolders).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), pools).GetTransparentProxy();
            IWorkflow workflow = DefaultWorkflow();
            workflow.Filter.AddColorDepthFilter(WorkflowColorDepth.ConvertFileToOneBit);
            IList<IValidatorResult<IWorkflowElement>> results = new List<IValidatorResult<IWorkflowElement>>();

            Assert.True(new WorkflowStructureValidatorFactory(system).GetValidator(workflow, UpdateGroup.WF_INTERMEDIATE_PROFILE).Validate(workflow, ref results).Succeeded);
        }

        // Workflow > Properties and Duplicate work on a copy: it keeps the default label and frame, so the stored
        // workflow can be read back.
        [Fact]
        public void CopiedWorkflowIsStoredWhole()
        {
            IWorkflow copy = (IWorkflow)WorkflowStructureFactory.Create(DefaultWorkflow());
            string xml;
            Assert.True(WorkflowStructureFactory.GetXml("Workflow", copy, out xml).Succeeded);

            IWorkflow read = (IWorkflow)WorkflowStructureFactory.Create(xml);
            Assert.NotNull(read.PrerequisiteJobElements.DefaultImageLabel);
            Assert.NotNull(read.PrerequisiteJobElements.DefaultImageFrame);
        }

        // Hotfolder > Edit and Duplicate work on a copy (HotfolderPool.CloneHotfolder): it keeps the ignore entries
        // of the file filter, in a filter of its own.
        [Fact]
        public void CopiedHotfolderKeepsItsFileFilter()
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Filter.PrefixIgnoreFilters.Add("tmp_");

            IHotfolder copy = (IHotfolder)WorkflowStructureFactory.Create(hotfolder);
            Assert.Equal(new[] { "tmp_" }, copy.Filter.PrefixIgnoreFilters);
            Assert.NotSame(hotfolder.Filter, copy.Filter);
        }

        // Workflow/Hotfolder > Import: the export's archive marks are taken off, the type attributes the
        // elements are read back by stay.
        [Fact]
        public void ImportedXmlKeepsItsTypes()
        {
            string xml;
            Assert.True(WorkflowStructureFactory.GetXml("Workflow", DefaultWorkflow(), out xml).Succeeded);
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            ((XmlElement)doc.SelectSingleNode("/WorkflowDef/Name")).SetAttribute("IsFolder", "False");

            QUARORIO.ExportImport.CommonHelpers.CommonHelpers.RemoveAllAttributes(doc);

            Assert.Equal(string.Empty, ((XmlElement)doc.SelectSingleNode("/WorkflowDef/Name")).GetAttribute("IsFolder"));
            Assert.IsAssignableFrom<IWorkflow>(GenericXmlTypeClassSerializer.LoadXmlFromString(doc.InnerXml));
        }

        private sealed class Page : QUARORIO.Dialog.IControlExtender
        {
            public int Updates;
            public Guid ControlID { get; } = Guid.NewGuid();
            public List<UpdateGroup> GroupIDList { get; set; } = new List<UpdateGroup>();
            public bool UICheckerEnable { get; set; }
            public void UpdateData(List<Guid> filter) { Updates++; }
            public bool IsHandleCreated { get { return true; } }
            public event EventHandler HandleCreated { add { } remove { } }
        }

        // A dialog page that logs in (its tab shown) is filled once with the current data, e.g. the workflow
        // dialog's standard list; a second login of the same page does not fill it again.
        [Fact]
        public void PageLoggingInIsFilledOnce()
        {
            var updater = new QUARORIO.CP.Boundaries.GUIUpdater<IWorkflowElement>();
            var page = new Page();
            updater.LogIn(page);
            updater.LogIn(page);
            Assert.Equal(1, page.Updates);
        }

        // Workflow dialogs: a change report whose element is in no workflow is passed over, and the report queued
        // after it is still checked and reported, not left until some later change.
        [Fact]
        public void ChangeAfterAReportWithoutWorkflowIsReported()
        {
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem)).GetTransparentProxy();
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            var reported = new List<IWorkflowElement>();
            using (var bundler = new WorkflowTreeBundler(system))
            {
                ((IBundler<IWorkflowElement>)bundler).OnEndUpdate += (updates, more) => { lock (reported) reported.AddRange(updates.SelectMany(u => u.Value)); };
                bundler.ParameterChange(this, new ProxyArgs(new object(), UpdateGroup.Naming, 100));
                bundler.ParameterChange(this, new ProxyArgs(hotfolder, UpdateGroup.Naming, 100));
                for (int i = 0; i < 60; i++)
                {
                    lock (reported) if (reported.Contains(hotfolder)) break;
                    System.Threading.Thread.Sleep(50);
                }
                lock (reported) Assert.Contains(hotfolder, reported);
            }
        }

        // Workflow dialog, colour management: the standard reaches the workflow when the user picks it in the list
        // (the combo's commit); setting the list's index from code commits nothing.
        [Fact]
        public void PickedStandardIsCommittedSetIndexIsNot()
        {
            Guid standard = Guid.NewGuid();
            var items = new System.Windows.Forms.BindingSource();
            items.Add(new QUARORIO.CP.Definitions.ComboItem(Guid.Empty, "Custom", "Custom"));
            items.Add(new QUARORIO.CP.Definitions.ComboItem(standard, "Std", "Std"));
            using (var form = new System.Windows.Forms.Form())
            {
                var combo = new QUARORIO.CP.QuarorioComboBoxes.QuarorioComboBoxWithRecentItems();
                form.Controls.Add(combo);
                combo.DataSource = items;
                combo.DisplayMember = "Description";
                combo.ValueMember = "ID";
                var committed = new List<object>();
                combo.SelectedValueChanged += (s, e) => committed.Add(combo.SelectedValue);
                var inner = (System.Windows.Forms.ComboBox)combo.Controls[0];

                inner.SelectedIndex = 1;
                Assert.Empty(committed);
                typeof(System.Windows.Forms.ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(inner, new object[] { EventArgs.Empty });
                Assert.Equal(new object[] { standard }, committed);
            }
        }

        // Workflow > Import pattern: the main item of a pattern file is read as the pattern; the main item of another
        // file (a workflow export) gives a pattern without id, which the pool does not store.
        [Fact]
        public void PatternFileIsReadAWorkflowIsNotStoredAsPattern()
        {
            var pool = new QUARORIO.CP.SystemImpl.PatternPool(null, null);
            Pattern pattern;
            Assert.True(pool.CreatePattern("<Pattern><id>29292929-0000-4000-8000-000000000029</id><name>Pat C</name><userdefined>1</userdefined><expression>*_C.tif</expression></Pattern>", out pattern).Succeeded);
            Assert.Equal(new Guid("29292929-0000-4000-8000-000000000029"), pattern.ID);
            Assert.Equal("Pat C", pattern.Name);

            string xml;
            Assert.True(WorkflowStructureFactory.GetXml("Workflow", DefaultWorkflow(), out xml).Succeeded);
            Assert.True(pool.CreatePattern(xml, out pattern).Succeeded);
            Assert.False(pool.UpdatePatternPool(pattern).Succeeded);
        }

        // Workflow > Import pattern: a name with a character the file holds escaped is read as the name itself, so
        // storing and exporting the pattern again does not escape it once more.
        [Fact]
        public void ImportedPatternNameIsReadUnescaped()
        {
            Pattern pattern;
            Assert.True(new QUARORIO.CP.SystemImpl.PatternPool(null, null).CreatePattern("<Pattern><id>29292929-0000-4000-8000-000000000029</id><name>Pat &amp; C</name><userdefined>1</userdefined><expression>*_C.tif</expression></Pattern>", out pattern).Succeeded);
            Assert.Equal("Pat & C", pattern.Name);
        }

        private sealed class OpenedDialog : System.Windows.Forms.Form, QUARORIO.CP.Boundaries.IDialogAccess<IWorkflowElement>
        {
            public bool ExecuteErrorAction(IError<IWorkflowElement> anError) { return false; }
            public void DataLoaded() { }
            public void InitializationEnd() { }
            public void StartProcessing() { }
            public void EndProcessing() { }
            public void Open() { OnShown(EventArgs.Empty); }
        }

        // Workflow > Add: the dialog checks the new workflow's input once it shows, so a name never typed is
        // refused (ErrMsg_no_name blocks Save) instead of "Ready." and an unnamed workflow stored.
        [Fact]
        public void UnnamedWorkflowIsRefusedAtOpen()
        {
            object[] late = new object[2];
            var manager = (QUARORIO.Workflow.Interfaces.IWorkflowManager)new Answering(typeof(QUARORIO.Workflow.Interfaces.IWorkflowManager), late).GetTransparentProxy();
            var accessor = (QUARORIO.Workflow.Interfaces.IWorkflowAccessor)new Answering(typeof(QUARORIO.Workflow.Interfaces.IWorkflowAccessor), late).GetTransparentProxy();
            var hotfolders = (QUARORIO.CPTypes.System.IHotfolderPool)new Answering(typeof(QUARORIO.CPTypes.System.IHotfolderPool)).GetTransparentProxy();
            var pools = (QUARORIO.CPTypes.System.ICPSystemPools)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools), hotfolders).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), manager, accessor, pools).GetTransparentProxy();
            late[0] = new WorkflowStructureValidatorFactory(system);
            late[1] = new WorkflowTreeBundler(system);
            var handler = (QUARORIO.CP.WorkflowActionHandler)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QUARORIO.CP.WorkflowActionHandler));
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            typeof(QUARORIO.CP.WorkflowActionHandler).GetField("mCpSystem", Private).SetValue(handler, system);
            IWorkflow workflow = DefaultWorkflow();
            workflow.Name = string.Empty;

            using (var dialog = new OpenedDialog())
            {
                var controller = (QUARORIO.CP.Boundaries.IDialogController<IWorkflowElement>)typeof(QUARORIO.CP.WorkflowActionHandler)
                    .GetMethod("CreateDialogController", Private).Invoke(handler, new object[] { dialog, workflow });
                dialog.Open();

                IList<IError<IWorkflowElement>> errors = null;
                for (int i = 0; i < 100 && (errors == null || errors.Count == 0); i++)
                {
                    System.Threading.Thread.Sleep(50);
                    controller.ErrorPool.GetAllErrors(out errors);
                }
                Assert.Contains(errors, e => e.Rank == MsgRank.Error && e.Description == QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_no_name);
            }
        }

        // Workflow > Import and every load in the system's unit: the image label's logo, sized in inch in a workflow
        // measured in mm, comes in mm when the system measures in mm, as the label page reads it.
        [Fact]
        public void InchLogoOfAnMmWorkflowComesInMm()
        {
            IWorkflow workflow = DefaultWorkflow();
            workflow.Unit = QUARORIO.BasicTypes.Types.LengthUnit.mm;
            QUARORIO.Caching.Interfaces.ILabel label = workflow.PrerequisiteJobElements.DefaultImageLabel;
            label.CustomerLogoUnit = QUARORIO.BasicTypes.Types.LengthUnit.inch;
            label.CustomerLogoWidth = 1;

            Assert.True(new WorkflowUnitVisitor(QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, QUARORIO.BasicTypes.Types.LengthUnit.mm,
                new Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, Guid>()).Start(workflow).Succeeded);
            Assert.Equal(25.4, label.CustomerLogoWidth, 6);
            Assert.Equal(QUARORIO.BasicTypes.Types.LengthUnit.mm, label.CustomerLogoUnit);
        }

        // Workflow > Import: the import gives the workflow's image label the default image label template of the
        // database; DbSetup writes it (the import stopped on a null template).
        [Fact]
        public void ImportedWorkflowGetsTheDefaultImageLabel()
        {
            using (var database = new DbSetupDatabase("wf"))
            {
                IWorkflow workflow = DefaultWorkflow();
                workflow.PrerequisiteJobElements.DefaultImageLabel.ActivateLabels(new List<QUARORIO.BasicTypes.Types.LabelContentType> { QUARORIO.BasicTypes.Types.LabelContentType.PrinterName });
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                QUARORIO.ExportImport.CommonHelpers.CommonWorkflowHelpers.UpdateWfImageLabel(workflow, db.Entities.LabelTemplates);
                Assert.Equal(QUARORIO.CPTypes.Label.LabelConstants.QUARORIO_IMAGE_LABEL_ID, workflow.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId);
            }
        }
        // Workflow > Hold (and every stored change): the pool writes the state to Workflow.Status too, where the
        // workflows overview reads it before it shows a change of name, state, activity or order.
        [Fact]
        public void StoredWorkflowStateIsTheStatusTheOverviewReads()
        {
            using (var database = new DbSetupDatabase("wfstate"))
            {
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), db).GetTransparentProxy();
                var pool = new global::CPTools.Pools.Pools.WorkflowPool(system);
                IWorkflow workflow = DefaultWorkflow();
                workflow.ID = Guid.NewGuid();
                int state = -1;
                string message = null;

                Assert.True(pool.UpdateWorkflowPool(workflow).Succeeded);
                Assert.True(db.DBCommon.GetWorkflowStatus(workflow.ID, ref state, ref message));
                Assert.True(pool.SetWorkflowState(workflow.ID, WorkflowState.Hold, "held").Succeeded);
                Assert.True(db.DBCommon.GetWorkflowStatus(workflow.ID, ref state, ref message));
                Assert.Equal(WorkflowState.Hold, (WorkflowState)state);
                Assert.Equal("held", message);
            }
        }

        // Workflow > Properties, filter page: each group offers its choices (the file formats from the database) and
        // shows the stored ones ticked, the others unticked.
        [Fact]
        public void FilterPageShowsTheStoredChoicesTicked()
        {
            using (var database = new DbSetupDatabase("wftypes"))
            {
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), db).GetTransparentProxy();
                var manager = QUARORIO.WorkflowStructure.Controllers.WorkflowManager.Create(system);
                system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), manager).GetTransparentProxy();
                IWorkflow workflow = DefaultWorkflow();
                workflow.Filter.FileFormatFilterCollection = new List<Guid> { QUARORIO.CPTypes.ImageTypes.ImageTypes.Tiff };
                var selection = new QUARORIO.CP.Boundaries.SelectionProvider<IWorkflowElement> { DataRoot = workflow };
                var controller = (QUARORIO.CP.Boundaries.IDialogController<IWorkflowElement>)new Answering(typeof(QUARORIO.CP.Boundaries.IDialogController<IWorkflowElement>), system, selection).GetTransparentProxy();

                using (var page = new QUARORIO.CP.Workflow.FiltersInputSettingsWFCtrl())
                {
                    page.Init(controller);
                    var formats = (QUARORIO.Controls.OptionGroupBox.OptionGroupBoxCtrl)typeof(QUARORIO.CP.Workflow.FiltersInputSettingsWFCtrl)
                        .GetField("_fileFormatGroupBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(page);
                    Assert.Contains(formats.CheckBoxList, b => b.TextCheckBox == "PDF" && !b.IsChecked);
                    Assert.Contains(formats.CheckBoxList, b => b.TextCheckBox == "Tiff" && b.IsChecked);
                }
            }
        }

        // Workflow > Add pattern: the wizard stops on the new pattern's empty name (its error blocks Next), as it stops
        // on an empty expression before Finish.
        [Fact]
        public void PatternWizardStopsOnAnEmptyName()
        {
            var interop = (QUARORIO.CPInterop.IInterop)new Answering(typeof(QUARORIO.CPInterop.IInterop), new QUARORIO.CPInterop.HFTools()).GetTransparentProxy();
            var pools = (QUARORIO.CPTypes.System.ICPSystemPools)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools), new QUARORIO.CP.SystemImpl.PatternPool(null, interop)).GetTransparentProxy();
            var product = new Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo)).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), pools, product).GetTransparentProxy();
            var controller = new QUARORIO.CP.Controller.ControllerFactory(system).GetPatternController(Guid.Empty);
            var next = typeof(QUARORIO.CP.Wizard.PatternRecognition.PatternRecognitionWizard).GetField("_nextButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            using (var wizard = new QUARORIO.CP.Wizard.PatternRecognition.PatternRecognitionWizard(controller))
            {
                // The error pool reports to the wizard's observer from its timer.
                for (int i = 0; i < 100 && controller.PatternErrorObserver.GetNumberOfErrors() == 0; i++)
                    System.Threading.Thread.Sleep(50);
                typeof(QUARORIO.CP.Wizard.PatternRecognition.PatternRecognitionWizard).GetMethod("UpdateErrorUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(wizard, null);
                Assert.False(((System.Windows.Forms.Button)next.GetValue(wizard)).Enabled);
            }
        }

        // Workflow dialog, pattern export and Workflow > Import pattern: a stored pattern comes back from its export with
        // the expression it had, however often it goes round.
        [Fact]
        public void ExportedPatternIsImportedAsItWas()
        {
            using (var database = new DbSetupDatabase("pattern"))
            {
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                var interop = (QUARORIO.CPInterop.IInterop)new Answering(typeof(QUARORIO.CPInterop.IInterop), new QUARORIO.CPInterop.HFTools()).GetTransparentProxy();
                var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), db).GetTransparentProxy();
                Pattern pattern;
                Assert.True(new QUARORIO.CP.SystemImpl.PatternPool(system, interop).CreatePattern("<Pattern><id>29292929-0000-4000-8000-000000000029</id><name>Pat C</name><userdefined>1</userdefined><expression>&lt;title&gt;&amp;_C.tif</expression></Pattern>", out pattern).Succeeded);
                for (int round = 0; round < 2; round++)
                {
                    var pool = new QUARORIO.CP.SystemImpl.PatternPool(system, interop);
                    Assert.True(pool.UpdatePatternPool(pattern).Succeeded);
                    Assert.True(pool.CreatePattern(new QUARORIO.CP.SystemImpl.PatternPool(system, interop).GetPattern(pattern.ID).XML, out pattern).Succeeded);
                }
                Assert.Equal("<title>&_C.tif", pattern.ReadablePattern);
            }
        }

        // Workflows overview: the mouse over a hotfolder's printer cell (the last column) marks that cell; only the
        // name and standard cells of a row are a pair.
        [Fact]
        public void HoveredPrinterCellOfAHotfolderIsMarked()
        {
            var hotfolder = (QUARORIO.Controls.WorkflowView.Interfaces.IHotfolderContainer)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IHotfolderContainer), new List<QUARORIO.Controls.WorkflowView.Interfaces.IWorkflowContainer>()).GetTransparentProxy();
            var printer = (QUARORIO.Controls.WorkflowView.Interfaces.IPrinterContainer)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IPrinterContainer)).GetTransparentProxy();
            var data = (QUARORIO.Controls.WorkflowView.Interfaces.IHfWfUpdateData)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IHfWfUpdateData),
                new[] { hotfolder }.ToList().AsReadOnly(), new[] { printer }.ToList().AsReadOnly()).GetTransparentProxy();
            using (var view = new QUARORIO.Controls.WorkflowView.Control.QuarorioWorkflowViewCtrl())
            {
                view.UpdateUI(data);
                var grid = (System.Windows.Forms.DataGridView)view.GetType().GetField("_grid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
                var cell = new System.Windows.Forms.DataGridViewCellEventArgs(grid.ColumnCount - 1, 1);
                grid.GetType().GetMethod("OnCellMouseEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { cell });
                Assert.True(((QUARORIO.Controls.WorkflowView.ControlParts.DataGridViewBaseCell)grid[grid.ColumnCount - 1, 1]).IsHovered);
            }
        }

        // Workflows overview: a right click on a hotfolder row opens the hotfolder menu, on a printer header its menu.
        [Fact]
        public void RightClickOpensTheMenuOfTheRow()
        {
            var hotfolder = (QUARORIO.Controls.WorkflowView.Interfaces.IHotfolderContainer)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IHotfolderContainer), new List<QUARORIO.Controls.WorkflowView.Interfaces.IWorkflowContainer>()).GetTransparentProxy();
            var printer = (QUARORIO.Controls.WorkflowView.Interfaces.IPrinterContainer)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IPrinterContainer)).GetTransparentProxy();
            var data = (QUARORIO.Controls.WorkflowView.Interfaces.IHfWfUpdateData)new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IHfWfUpdateData),
                new[] { hotfolder }.ToList().AsReadOnly(), new[] { printer }.ToList().AsReadOnly()).GetTransparentProxy();
            using (var view = new QUARORIO.Controls.WorkflowView.Control.QuarorioWorkflowViewCtrl { Size = new System.Drawing.Size(800, 300) })
            {
                view.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
                view.HotfolderContexMenu = new System.Windows.Forms.ContextMenuStrip();
                view.PrinterHeaderContexMenu = new System.Windows.Forms.ContextMenuStrip();
                view.CreateControl();
                view.UpdateUI(data);
                var grid = (System.Windows.Forms.DataGridView)view.GetType().GetField("_grid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(view);
                var mouseDown = grid.GetType().GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                Func<int, int, System.Windows.Forms.ContextMenuStrip> rightClick = (column, row) =>
                {
                    System.Drawing.Rectangle bounds = grid.GetCellDisplayRectangle(column, row, false);
                    mouseDown.Invoke(grid, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, bounds.X + 5, bounds.Y + 5, 0) });
                    return grid.ContextMenuStrip;
                };
                Assert.Same(view.HotfolderContexMenu, rightClick(0, 1));
                Assert.Same(view.PrinterHeaderContexMenu, rightClick(grid.ColumnCount - 1, 0));
            }
        }

        // Hotfolder > Edit, workflow order page: the down arrow moves the picked workflow below the next one, and
        // Continue after Hold gives it Process, the state Workflow > Continue gives and the overview shows running.
        [Fact]
        public void OrderPageMovesDownAndContinues()
        {
            IWorkflow first = DefaultWorkflow(), second = DefaultWorkflow();
            var manager = new Answering(typeof(QUARORIO.Workflow.Interfaces.IWorkflowManager), new Dictionary<Guid, IFileFormatFilter>()).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), manager, true).GetTransparentProxy();
            var selection = new QUARORIO.CP.Boundaries.SelectionProvider<IWorkflowElement> { DataRoot = WorkflowStructureFactory.CreateHotfolder() };
            var updater = new Answering(typeof(IGUIUpdater<IWorkflowElement>)).GetTransparentProxy();
            var controller = (QUARORIO.CP.Boundaries.IDialogController<IWorkflowElement>)new Answering(typeof(QUARORIO.CP.Boundaries.IDialogController<IWorkflowElement>), system, selection, updater).GetTransparentProxy();
            var factory = typeof(QUARORIO.CP.AppForm).GetField("_controller", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            factory.SetValue(null, new QUARORIO.CP.Controller.ControllerFactory(system));
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            try
            {
                using (var page = new QUARORIO.CP.Workflow.WorkflowOrderControl { RelatedWorkflowCollection = new List<IWorkflow> { first, second } })
                {
                    page.Init(controller);
                    page.CreateControl();
                    page.GetType().GetMethod("RefreshControls", Private).Invoke(page, new object[] { page, EventArgs.Empty });
                    object table = page.GetType().GetField("_workflowOrderTable", Private).GetValue(page);
                    var grid = (System.Windows.Forms.DataGridView)table.GetType().GetField("_dataGridChannelList", Private).GetValue(table);
                    grid.CurrentCell = grid.Rows[0].Cells[grid.ColumnCount - 1];
                    table.GetType().GetMethod("buttonDown_Click", Private).Invoke(table, new object[] { null, EventArgs.Empty });
                    page.GetType().GetMethod("_buttonHold_Click", Private).Invoke(page, new object[] { null, EventArgs.Empty });
                    page.GetType().GetMethod("_buttonStart_Click", Private).Invoke(page, new object[] { null, EventArgs.Empty });
                    Assert.Equal(2, first.SequenceOrderIndex);
                    Assert.Equal(WorkflowState.Process, first.CurrentWorkflowState);
                }
            }
            finally
            {
                factory.SetValue(null, null);
            }
        }

        // The Workflows tab's counts per folder: a count of a workflow that is not among the folder's rows (filtered out or
        // removed) leaves the other rows' counts and the folder's total in place.
        [Fact]
        public void OverviewCountsSkipAWorkflowNotInTheFolder()
        {
            const System.Reflection.BindingFlags Private = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var overview = (QUARORIO.CP.GUIElements.WorkflowOverViewController)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(QUARORIO.CP.GUIElements.WorkflowOverViewController));
            var container = new QUARORIO.Controls.WorkflowView.DataModel.HfWfUpdateContainer();
            var hotfolder = new QUARORIO.Controls.WorkflowView.DataModel.HotfolderContainer(Guid.NewGuid());
            var workflow = new QUARORIO.Controls.WorkflowView.DataModel.WorkflowContainer { ID = Guid.NewGuid() };
            hotfolder.Workflows.Add(workflow);
            container.Hotfolders.Add(hotfolder);
            typeof(QUARORIO.CP.GUIElements.WorkflowOverViewController).GetField("_hfWfUpdateContainer", Private).SetValue(overview, container);
            typeof(QUARORIO.CP.GUIElements.WorkflowOverViewController).GetField("_workflowView", Private).SetValue(overview, new Answering(typeof(QUARORIO.Controls.WorkflowView.Interfaces.IWorkflowView)).GetTransparentProxy());
            Guid printer = Guid.NewGuid();
            var counts = new[]
            {
                new QUARORIO.Db.WorkflowPrinterFileCount { HotfolderID = hotfolder.ID, WorkflowID = Guid.NewGuid(), PrinterID = printer, FileCount = 2 },
                new QUARORIO.Db.WorkflowPrinterFileCount { HotfolderID = hotfolder.ID, WorkflowID = workflow.ID, PrinterID = printer, FileCount = 3 }
            };

            overview.GetType().GetMethod("ResetImageCountUI", Private).Invoke(overview, new object[] { hotfolder.ID, counts });

            Assert.Equal("3", workflow.CellValues[printer]);
            Assert.Equal(3, workflow.Total);
            Assert.Equal("3", hotfolder.CellValues[printer]);
        }

        // Workflow > Properties, RIP output: a channel screened in lines per inch keeps the common 150 lpi within its range,
        // one in lines per centimetre its 60 lpcm.
        [Fact]
        public void RipOutputScreenRangesFitTheChannelUnit()
        {
            using (var page = new QUARORIO.CP.Workflow.OutputRipPrinterSettingsWFCtrl())
            {
                var update = page.GetType().GetMethod("UpdateScreenSetListViewItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (var channel in new[] { new QUARORIO.Caching.JobElements.ScreenSetChannel { Unit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi, NominalScreenFrequency = 150 },
                                                new QUARORIO.Caching.JobElements.ScreenSetChannel { Unit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpcm, NominalScreenFrequency = 60 } })
                {
                    var item = new QUARORIO.Controls.ScreenSetListViewItem();
                    update.Invoke(page, new object[] { new System.Collections.ArrayList(), channel, item });
                    Assert.InRange(channel.NominalScreenFrequency, item.MinFormatValue, item.MaxFormatValue);
                    Assert.True(item.MaxFormatValue < 400, channel.Unit + " up to " + item.MaxFormatValue);
                }
            }
        }

        // The spot set box of a workflow's print settings: a newly chosen input file rebuilds the sets and is reported once.
        [Fact]
        public void ChosenSpotSetFileIsReportedOnce()
        {
            using (var box = new QUARORIO.CP.SpotColors.SpotSetImportCtrl())
            {
                int reported = 0;
                box.InputPathChanged += (s, e) => reported++;
                box.InputPath = Path.Combine(Path.GetTempPath(), "spots.db3");
                Assert.Equal(1, reported);
            }
        }

        // The screen sets the engine lists, two of them, four channels each.
        private sealed class ScreenSetEngine : QUARORIO.CPInterop.IInteropScreenSet
        {
            public void GetScreenSetList(string path, out string xmlList)
            {
                const string channel = "<channel><NominalScreenCount>{1}</NominalScreenCount><DotForm>Euclidian</DotForm></channel>";
                const string set = "<Screenset><CLSID>{0}</CLSID>" + channel + channel + channel + channel + "</Screenset>";
                xmlList = "<Screensets>" + string.Format(set, Guid.NewGuid(), 150) + string.Format(set, Guid.NewGuid(), 175) + "</Screensets>";
            }
        }

        // The RIP settings of a workflow list the pool's screen sets: a reload waits until a list being read is done
        // instead of clearing it under the reader.
        [Fact]
        public void ScreenSetReloadWaitsForTheListBeingRead()
        {
            var translator = new QUARORIO.Util.PathTranslate(new Dictionary<string, string> { { "*FileSystem*", Path.GetTempPath() } }, new Dictionary<string, string>());
            // The default screen unit is the read channels' own (Microns), so no conversion runs.
            var defaults = new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemDefaults), QUARORIO.BasicTypes.Types.ScreenSizeUnit.Microns).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), translator, defaults).GetTransparentProxy();
            var interop = (QUARORIO.CPInterop.IInterop)new Answering(typeof(QUARORIO.CPInterop.IInterop), new ScreenSetEngine()).GetTransparentProxy();
            var pool = new QUARORIO.CP.ScreenSets.ScreenSetPool(system, interop);
            var reload = new System.Threading.Thread(() => pool.ResetScreenSets());
            using (IEnumerator<string> names = pool.ScreenSetNameList.GetEnumerator())
            {
                Assert.True(names.MoveNext());
                reload.Start();
                System.Threading.Thread.Sleep(500);
                Assert.False(names.MoveNext());
            }
            reload.Join();
            Assert.Equal(2, pool.ScreenSetNameList.Count());
        }

        // Workflows brought in line after a database update: an empty one-bit screen set takes the channels of the pool's
        // set it names.
        [Fact]
        public void EmptyOneBitScreenSetTakesTheChannelsOfTheSetItNames()
        {
            var translator = new QUARORIO.Util.PathTranslate(new Dictionary<string, string> { { "*FileSystem*", Path.GetTempPath() } }, new Dictionary<string, string>());
            var defaults = new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemDefaults), QUARORIO.BasicTypes.Types.ScreenSizeUnit.Microns).GetTransparentProxy();
            var interop = (QUARORIO.CPInterop.IInterop)new Answering(typeof(QUARORIO.CPInterop.IInterop), new ScreenSetEngine()).GetTransparentProxy();
            var pool = new QUARORIO.CP.ScreenSets.ScreenSetPool((QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), translator, defaults).GetTransparentProxy(), interop);
            var pools = new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools), pool).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), pools).GetTransparentProxy();
            IWorkflow workflow = DefaultWorkflow();
            ((ScreenSet)workflow.OneBitSearchModes.ScreenSetOneBit).SetID = pool.ScreenSetList.Last().SetID;
            IWorkflowElement element = workflow;

            Assert.True(QUARORIO.WorkflowStructure.Controllers.WorkflowManager.Create(system).Update1BitScreenSet(ref element).Succeeded);
            Assert.Equal(new[] { 175.0, 175, 175, 175 }, workflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList.Select(c => c.NominalScreenFrequency));
        }
    }
}
