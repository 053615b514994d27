/*
 * Edits the default image label of a workflow, reached through the root workflow's prerequisite
 * job elements rather than through a selection. UpdateView builds a model with None, the global
 * image templates and four positions, and fills current values only when that label can be read.
 * UpdateModelFromView clears the label for None or applies the model, with no transaction; the
 * outside path delegates to it. Init must run first, to set the shared base-class state and the
 * root.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Labels.Model;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Controllers;
using QUARORIO.Types;
using QUARORIO.Db;
using BasicTools.Logging;

namespace CPTools.Controller.Labels.Controllers
{
    public class QuarorioWfImageLabelController : QuarorioBaseLabelController, IQuarorioLabelController<IWorkflowElement>, IQuarorioLabelViewController
    {
        #region Members

        /// <summary>
        /// Update groups reported to callers: the canvas image box and the parent layout.
        /// </summary>
        List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        IWorkflowElement _rootNode = null;
        ISelectionProvider<IWorkflowElement> _selectionProvider = null;
        IBundler<IWorkflowElement> _bundler = null;

        #endregion

        #region IQuarorioLabelController Members

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { }
        }
        
        public void Init(IDbLabelTemplate labelTemplates, ICPSystemDefaults systemDefaults,
            IJobManager jobManager, IUnitPool units, IWorkflowElement rootNode, IQuarorioLabelView view,
            ISelectionProvider<IWorkflowElement> selectionProvider, IBundler<IWorkflowElement> bundler, bool overrideLabelVersion)
        {
            LabelTemplates = labelTemplates;
            SystemDefaults = systemDefaults;
            JobManager = jobManager;
            Units = units;
            View = view;
            // A fresh NoneId per Init keys the None entry and is matched against
            // model.CurrentLabelTemplate.
            NoneId = Guid.NewGuid();

            _rootNode = rootNode;
            _selectionProvider = selectionProvider;
            _bundler = bundler;

            _groupIDList.Add(UpdateGroup.CanvasImageBox);
            _groupIDList.Add(UpdateGroup.ParentLayout);

            View.Init(this, systemDefaults.DefaultUnit);
        }

        public void UpdateView()
        {
            try
            {
                QuarorioLabelsModel model = PrepareModel();
                if (null != model)
                {
                    //magic - don't change
                    QuarorioLabelsModel viewModel = (QuarorioLabelsModel)model.Clone();

                    View.UpdateViewFromModel(viewModel);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        public void UpdateModelFromView(QuarorioLabelsModel model)
        {
            // When the default image label cannot be obtained, the method does nothing.
            ILabel imageLabel = GetWFImageLabel();
            if (null == imageLabel)
                return;

            // None disables all elements and clears the template id instead of removing the label.
            if (model.CurrentLabelTemplate == NoneId)
            {
                imageLabel.DisableAll();
                imageLabel.LabelTemplateId = Guid.Empty;
            }
            else
            {
                UpdateLabelFromModel(imageLabel, model);
            }
        }

        public void UpdateModelFromOutside(QuarorioLabelsModel model)
        {
            UpdateModelFromView(model);
        }

        QuarorioLabelsModel PrepareModel()
        {
            QuarorioLabelsModel model = new QuarorioLabelsModel();

            PrepareLabelTypes(model);

            PreparePositions(model);

            ILabel imageLabel = GetWFImageLabel();
            // With no label, PrepareCurrentModel is skipped, and the model is returned with its
            // lists and None id but no values taken from a label.
            if (null != imageLabel)
                PrepareCurrentModel(model, imageLabel, LabelCategoryType.Image);

            return model;
        }

        void PrepareLabelTypes(QuarorioLabelsModel model)
        {
            model.LabelTemplates.Add(NoneId, QUARORIO.Localized.Resources.Properties.Resources.None);

            // Only templates with an empty ContextId are listed, since this controller reads no
            // job context; context-bound templates never appear here.
            List<LabelTemplateEntity> labelTemplates = LabelTemplates.GetLabelTemplatesByCategory(LabelCategoryType.Image);
            if (labelTemplates != null && labelTemplates.Count > 0)
            {
                foreach (LabelTemplateEntity entity in labelTemplates)
                {
                    if(entity.ContextId == Guid.Empty)
                        model.LabelTemplates.Add(entity.Id, entity.Name);
                }
            }
            
            model.NoneItemId = NoneId;
        }
        void PreparePositions(QuarorioLabelsModel model)
        {
            // The same four positions are offered as for frame image labels.
            model.Positions.Add(ComboItemPositionBottomId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Bottom);
            model.Positions.Add(ComboItemPositionRightId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Right);
            model.Positions.Add(ComboItemPositionLongId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_LongEdge);
            model.Positions.Add(ComboItemPositionShortId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_ShortEdge);
        }

        ILabel GetWFImageLabel()
        {
            ILabel imageLabel = null;
            // Any exception, such as _rootNode not being an IWorkflow, is logged and becomes a
            // null result, which callers treat as no label.
            try
            {
                imageLabel = ((IWorkflow)_rootNode).PrerequisiteJobElements.DefaultImageLabel;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
           
            return imageLabel;
        }
        #endregion
    }
}
