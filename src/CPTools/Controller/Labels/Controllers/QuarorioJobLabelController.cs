/*
 * Manages the single job label attached to the root job element through the job manager.
 * UpdateView builds a model with None, the job templates visible in the current context and two
 * positions, filled from the existing job label or from null when there is none.
 * UpdateModelFromView creates and attaches a job label on first use, then removes it for None or
 * applies the model to it; the outside path does the same. Init must run first, to set the shared
 * base-class state, root, selection provider and bundler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.CP.Labels.Model;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Label.Mvc.Controllers;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Validation;
using QUARORIO.Types;
using QUARORIO.Db;
using BasicTools.Logging;

namespace CPTools.Controller.Labels.Controllers
{
    public class QuarorioJobLabelController : QuarorioBaseLabelController, IQuarorioLabelController<IJobElement>, IQuarorioLabelViewController
    {
        #region Members
        /// <summary>
        /// Update groups reported to callers: the job label controls and the labels canvas image
        /// box.
        /// </summary>
        List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        IJobElement _rootNode = null;
        ISelectionProvider<IJobElement> _selectionProvider = null;
        IBundler<IJobElement> _bundler = null;
        #endregion

        #region IQuarorioLabelController Members

        public List<UpdateGroup> GroupIDList
        {
            get { return _groupIDList; }
            set { }
        }
        
        public void Init(IDbLabelTemplate labelTemplates, ICPSystemDefaults systemDefaults, 
            IJobManager jobManager, IUnitPool units, IJobElement rootNode, IQuarorioLabelView view,
            ISelectionProvider<IJobElement> selectionProvider, IBundler<IJobElement> bundler, bool overrideLabelVersion)
        {
            _overrideLabelVersion = overrideLabelVersion;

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

            _groupIDList.Add(UpdateGroup.JobLabelControls);
            _groupIDList.Add(UpdateGroup.LabelsCanvasImageBox);
            
            View.Init(this, systemDefaults.DefaultUnit); 
        }
        #region Update methods

        public void UpdateView()
        {
            try
            {
                QuarorioLabelsModel model = PrepareModel();
                if (null != model)
                {
                    //here is a little magic going on
                    //we want to prevent currentlabeltemplate to be changed
                    //will be changed anyways by the view, but this is the smoothest way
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
            ILabel jobLabel;
            bool useTransactions = false;

            // When the root has no job label yet, one is built from the model's position and
            // format and flagged so it gets attached below.
            if (!HasJobLabel())
            {
                if (!MakeJobLabel(model, out jobLabel))
                    return;

                useTransactions = true;
            }
            else
                jobLabel = GetJobLabel();

            if (useTransactions)
            {
                // Attaching happens before the None check, so choosing None when no label exists
                // adds a label and removes it again in the same call.
                JobManager.AddJobLabel(_rootNode, jobLabel);
                SyncReflector<IJobElement>.DoSync(_rootNode, _bundler);
            }
            
            if (model.CurrentLabelTemplate == NoneId)
            {
                // The label is removed through the job manager and is not updated any further.
                JobManager.RemoveJobLabel(_rootNode);
                return;
            }

            UpdateLabelFromModel(jobLabel, model);
        }

        public void UpdateModelFromOutside(QuarorioLabelsModel model)
        {
            UpdateModelFromView(model);
        }
        #endregion
        #region Common

        QuarorioLabelsModel PrepareModel()
        {
            QuarorioLabelsModel model = new QuarorioLabelsModel();
            // May be null when the root has no job label or the lookup fails; PrepareCurrentModel
            // then receives that null.
            ILabel jobLabel = GetJobLabel();

            PrepareLabelTypes(model);

            PreparePositions(model);

            PrepareCurrentModel(model, jobLabel, LabelCategoryType.Job);
            
            return model;
        }

        void PrepareLabelTypes(QuarorioLabelsModel model)
        {
            model.LabelTemplates.Add(NoneId, QUARORIO.Localized.Resources.Properties.Resources.None);

            // Job-category templates are listed when their ContextId is empty or equals the
            // ContextID of the job that the selection provider's DataRoot is cast to.
            List<LabelTemplateEntity> labelTemplates = LabelTemplates.GetLabelTemplatesByCategory(LabelCategoryType.Job);
            if (labelTemplates != null)
            {
                foreach (LabelTemplateEntity entity in labelTemplates)
                {
                    if (entity.ContextId == Guid.Empty)
                    {
                        model.LabelTemplates.Add(entity.Id, entity.Name);
                    }
                    else if (entity.ContextId == ((IJob)_selectionProvider.DataRoot).ContextID)
                    {
                        model.LabelTemplates.Add(entity.Id, entity.Name);
                    }
                }
            }

            model.NoneItemId = NoneId;
        }

        void PreparePositions(QuarorioLabelsModel model)
        {
            // Job labels offer only the bottom and right positions.
            model.Positions.Add(ComboItemPositionBottomId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Bottom);
            model.Positions.Add(ComboItemPositionRightId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Right);
        }

        bool HasJobLabel()
        {
            return JobManager.HasJobLabel(_rootNode);
        }

        /// <summary>
        /// Checks HasJobLabel first, and returns null both when no label exists and when
        /// GetJobLabel does not succeed.
        /// </summary>
        ILabel GetJobLabel()
        {
            if (!JobManager.HasJobLabel(_rootNode))
                return null;

            ILabel label;
            if (!JobManager.GetJobLabel(_rootNode, out label).Succeeded)
                return null;

            return label;
        }

        bool MakeJobLabel(QuarorioLabelsModel labelModel, out ILabel jobLabel)
        {
            // Creates a label with the override version flag and gives it a new layout in the
            // length unit of the system default; the method returns true once the label is built.
            jobLabel = JobManager.CreateLabel(_overrideLabelVersion);

            jobLabel.Layout = JobManager.CreateLayout();
            jobLabel.Layout.UnitID = Units.GetLengthUnitID(SystemDefaults.DefaultUnit);

            // Only the bottom and right ids are mapped; any other position id leaves whatever
            // position CreateLabel set.
            if (labelModel.CurrentPosition == ComboItemPositionBottomId)
                jobLabel.Position = LabelStripPosition.cspBottom;
            else if (labelModel.CurrentPosition == ComboItemPositionRightId)
                jobLabel.Position = LabelStripPosition.cspRight;

            jobLabel.Style = labelModel.LabelFormat;

            return true;
        }

        #endregion
        #endregion
    }
}
