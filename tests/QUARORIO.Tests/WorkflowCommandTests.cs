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

        // Workflow dialog, filter page: its file format group offers the database's file types, among them the
        // types a picked-up file is typed with (a fresh database had none to tick).
        [Fact]
        public void FilterPageOffersTheFileTypesFilesAreTypedWith()
        {
            using (var database = new DbSetupDatabase("wftypes"))
            {
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), db).GetTransparentProxy();
                Dictionary<Guid, IFileFormatFilter> formats = QUARORIO.WorkflowStructure.Controllers.WorkflowManager.Create(system).GetImageFileFormatFilters();
                Assert.Equal("Tiff", formats[QUARORIO.CPTypes.ImageTypes.ImageTypes.Tiff].Name);
                Assert.Contains(QUARORIO.CPTypes.ImageTypes.ImageTypes.Jpeg, formats.Keys);
                Assert.Contains(QUARORIO.CPTypes.ImageTypes.ImageTypes.PDF, formats.Keys);
            }
        }

        // Workflow > Add pattern: the wizard's typed expression makes a valid pattern, Finish stores it, and the
        // pattern pool that the separation pattern page lists reads it back with its part.
        [Fact]
        public void PatternMadeInTheWizardIsStoredAndOffered()
        {
            using (var database = new DbSetupDatabase("pattern"))
            {
                var db = new QUARORIO.CP.SystemImpl.CPSystemDB(database.ConnectionString);
                var interop = (QUARORIO.CPInterop.IInterop)new Answering(typeof(QUARORIO.CPInterop.IInterop), new QUARORIO.CPInterop.HFTools()).GetTransparentProxy();
                object[] pools = new object[2];
                var systemPools = (QUARORIO.CPTypes.System.ICPSystemPools)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystemPools), pools).GetTransparentProxy();
                var system = (QUARORIO.CPTypes.System.ICPSystem)new Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), db, systemPools).GetTransparentProxy();
                pools[0] = new QUARORIO.CP.SystemImpl.PatternPool(system, interop);
                pools[1] = new global::CPTools.Pools.Pools.WorkflowPool(system);

                var controller = new QUARORIO.CP.Controller.ControllerFactory(system).GetPatternController(Guid.Empty);
                controller.PatternName = "Separations C";
                controller.SetSelectedExpression(new QUARORIO.CP.Definitions.ComboItem(Guid.Empty, "<title>_C.tif", "<title>_C.tif"));
                Assert.Equal(0, controller.PatternErrorObserver.GetNumberOfErrors());
                Assert.True(controller.SavePattern().Succeeded);

                Pattern stored = new QUARORIO.CP.SystemImpl.PatternPool(system, interop).GetPattern(controller.PatternId);
                Assert.Equal("Separations C", stored.Name);
                Assert.Contains("<pattern>&lt;title&gt;_C.tif</pattern>", stored.PartsXml);
            }
        }
    }
}
