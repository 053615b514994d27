/*
 * Shows an imported workflow's default image label, and places it beside the stored workflow's
 * label when one exists. The constructor builds a QuarorioLabelsView for each workflow it has. It
 * binds each view to its own controller from LabelControllerFactory and fills it through
 * UpdateView. Init then picks the layout: with a stored workflow and flagged differences, both
 * views sit in a TableLayoutControl and VisualizeDifferences colours the differing parts of the
 * right (imported) view. Otherwise only the imported view is added. DisableAllControls is called
 * on every view that is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Labels.View;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using CPTools.Controller;

namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    public class WFImageLabel : UserControl
    {
        #region Members

        /// <summary>
        /// Stays null when no stored workflow is passed; Init only uses it in the branch that also
        /// requires _workflowFromDb to be non-null.
        /// </summary>
        private QuarorioLabelsView _leftImageLabel;
        private QuarorioLabelsView _rightImageLabel;

        private IWorkflow _workflowFromDb;
        private IWorkflow _workflowFromImport;
        private ICPSystem _cpSystem;

        /// <summary>
        /// Only searched when the imported default label names a template id that the system's
        /// template store cannot resolve.
        /// </summary>
        private List<IExportImportTask> _relatedTasks;
        /// <summary>
        /// Set in VisualizeDifferences to the first related task that implements
        /// IExportImportLabelTemplate, or null if there is none.
        /// </summary>
        private IExportImportLabelTemplate _relatedImportTask;

        /// <summary>
        /// One controller per view, so the stored and imported labels are bound independently and
        /// never share a controller.
        /// </summary>
        private IQuarorioLabelController<IWorkflowElement> _controllerExisting;
        private IQuarorioLabelController<IWorkflowElement> _controllerImported;

        #endregion

        #region Constructors

        //Constructors
        public WFImageLabel()
        {
            // Sets only size and colour; no workflow is bound and Init is not run, so the control
            // stays empty.
            InitializeComponent();
        }

        /// <summary>
        /// cpSystem is dereferenced for both controllers and workflowFromImport is always bound to
        /// the right view, so both must be non-null; workflowFromDb may be null.
        /// </summary>
        public WFImageLabel(IWorkflow workflowFromDb, IWorkflow workflowFromImport, List<IExportImportTask> relatedTasks, ICPSystem cpSystem, bool hasDifferences)
        {
            InitializeComponent();

            _cpSystem = cpSystem;
            _workflowFromImport = workflowFromImport;
            _workflowFromDb = workflowFromDb;

            _relatedTasks = relatedTasks;

            if (_workflowFromDb != null)
            {
                _leftImageLabel = new QuarorioLabelsView {Dock = DockStyle.Fill};

                _controllerExisting = LabelControllerFactory.GetWfImageLabelController();

                _controllerExisting.Init(_cpSystem.SystemDB.Entities.LabelTemplates, _cpSystem.SystemDefaults, _cpSystem.JobManager, _cpSystem.SystemPools.Units,
                    _workflowFromDb, _leftImageLabel, null, null, false);

                // The view is filled here, before Init adds it to Controls, so the highlights
                // applied later land on populated fields.
                _controllerExisting.UpdateView();
            }
  
            //Create the labels
            _rightImageLabel = new QuarorioLabelsView {Dock = DockStyle.Fill};

            _controllerImported = LabelControllerFactory.GetWfImageLabelController();

            _controllerImported.Init(_cpSystem.SystemDB.Entities.LabelTemplates, _cpSystem.SystemDefaults, _cpSystem.JobManager, _cpSystem.SystemPools.Units,
                    _workflowFromImport, _rightImageLabel, null, null, false);

            _controllerImported.UpdateView();

            // Must follow creation of both views, because Init adds them to Controls and may call
            // VisualizeDifferences on them.
            Init(hasDifferences);
            
        }

        #endregion

        #region Methods

        private void Init(bool hasDifferences)
        {
            //Split layout if differnces exists
            if (_workflowFromDb != null && hasDifferences)
            {
                var layoutpanel = new TableLayoutControl {Dock = DockStyle.Fill};

                _leftImageLabel.DisableAllControls();
                _rightImageLabel.DisableAllControls();

                layoutpanel.LeftPanel.Controls.Add(_leftImageLabel);
                layoutpanel.RightPanel.Controls.Add(_rightImageLabel);

                // Safe to dereference _workflowFromDb inside VisualizeDifferences because this
                // branch already checked it is non-null.
                VisualizeDifferences();

                Controls.Add(layoutpanel);
            }
            else
            {
                _rightImageLabel.DisableAllControls();

                Controls.Add(_rightImageLabel);
            }
        }

        /// <summary>
        /// Compares template name, position, font and colours, comment text and style of the two
        /// default image labels. Only the right view is highlighted. Templates are compared by
        /// name, so an unset id and an unresolvable id both give an empty string and count as
        /// equal.
        /// </summary>
        private void VisualizeDifferences()
        {
            //Check default label template
            var labelTemplateDb = string.Empty;
            if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId != Guid.Empty)
            {
                var defaultLabelFromDb = _cpSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId);
                if (defaultLabelFromDb != null)
                {
                    labelTemplateDb = defaultLabelFromDb.Name;
                }
            }

            var labelTemplateImport = string.Empty;
            if (_workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId != Guid.Empty)
            {
                // If the store lacks the imported template, the name falls back to the
                // label-template task found among the related import tasks.
                var defaultLabelFromImport = _cpSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(_workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.LabelTemplateId);
                if (defaultLabelFromImport != null)
                {
                   // workflow has label template
                    labelTemplateImport = defaultLabelFromImport.Name;

                }
                else
                {
                    //label template from task
                    _relatedImportTask =
                         _relatedTasks.Find(x => x is IExportImportLabelTemplate) as IExportImportLabelTemplate;


                    if (_relatedImportTask != null)
                    {
                        labelTemplateImport = _relatedImportTask.LabelTemplateEntity.Name;
                    }
                }

            }

            
            // string.Equals is ordinal and case-sensitive; for example, "Std" versus "std"
            // triggers the highlight.
            if (!labelTemplateDb.Equals(labelTemplateImport))
            {
                _rightImageLabel.HighlightLabelType(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //Compare Editorbuttons Position
            if (!_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Position.Equals(_workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Position))
            {
                _rightImageLabel.HighlightPosition(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //Compare Editorbarfont
            CompareLabelFont();

            //Compare Editorcommenttext
            var defaultCommentDb = _workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.EnabledLabelElements.FirstOrDefault(x=>x.ContentType == LabelContentType.Comment);
            // Only the first enabled Comment element on each side is used; a missing comment
            // counts as empty text, so a missing comment and an empty comment compare equal.
            var textDb = defaultCommentDb != null ? defaultCommentDb.Text : string.Empty;

            var relatedDefaultCommentImport = _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.EnabledLabelElements.FirstOrDefault(x => x.ContentType == LabelContentType.Comment);
            var textImport = relatedDefaultCommentImport != null ? relatedDefaultCommentImport.Text : string.Empty;

            if (!textDb.Equals(textImport))
            {
                _rightImageLabel.HighlightComment(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }

            //Compare Editorbutton style
            if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Style != _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Style)
            {
                _rightImageLabel.HighlightFormat(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }

        /// <summary>
        /// Highlights the font when the colour lists differ in length, when any index differs in
        /// ChannelValue, ChType or SpotcolorName, or when Font.IsDifferent reports a change.
        /// Colours are matched by index, so [C, M] against [M, C] is reported as different.
        /// </summary>
        private void CompareLabelFont()
        {
            var needsHighlight = false;
            if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Color.Count != _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Color.Count)
            {
                needsHighlight = true;
            }
            else
            {

                for (var i = 0; i < _workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Color.Count; i++)
                {
                    if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Color[i].ChannelValue != _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Color[i].ChannelValue)
                    {
                        needsHighlight = true;
                        break;
                    }

                    if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Color[i].ChType != _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Color[i].ChType)
                    {
                        needsHighlight = true;
                        break;
                    }

                    if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Color[i].SpotcolorName != _workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Color[i].SpotcolorName)
                    {
                        needsHighlight = true;
                        break;
                    }
                }

                // Reached only when the colour counts match; a break out of the loop still lets
                // this font check run.
                if (_workflowFromDb.PrerequisiteJobElements.DefaultImageLabel.Font.IsDifferent(_workflowFromImport.PrerequisiteJobElements.DefaultImageLabel.Font))
                {
                    needsHighlight = true;
                }

            }

            if (needsHighlight)
            {
                //highlight font
                _rightImageLabel.HighlightFont(QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
            }
        }
        #endregion

        #region Events

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Implementation
        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor=System.Drawing.Color.White;
            AutoScaleMode=System.Windows.Forms.AutoScaleMode.None;
            Name="WFImageLabel";
            Size=new System.Drawing.Size(587,447);
            ResumeLayout(false);

        }

        private IContainer components;
 

        #endregion
    }
}
