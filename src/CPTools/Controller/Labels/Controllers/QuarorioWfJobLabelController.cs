/*
 * Edits a workflow job label that the caller hands in, rather than one the controller finds
 * itself. UpdateView stores the given label and builds a model from it with None, the global job
 * templates and two positions. UpdateModelFromView applies the view's model to the stored label
 * and then refreshes the view from it. UpdateView must therefore be called with a label before any
 * model update.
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

namespace CPTools.Controller.Labels.Controllers
{
    public class QuarorioWfJobLabelController : QuarorioBaseLabelController, IQuarorioWfJobLabelController, IQuarorioLabelViewController
    {
        #region Members
        /// <summary>
        /// The label last passed to UpdateView; every model update writes to it.
        /// </summary>
        ILabel _label = null;
        #endregion

        #region IQuarorioLabelController Members

        public void Init(IDbLabelTemplate labelTemplates, ICPSystemDefaults systemDefaults,
            IJobManager jobManager, IUnitPool units, IQuarorioLabelView view)
        {
            LabelTemplates = labelTemplates;
            SystemDefaults = systemDefaults;
            JobManager = jobManager;
            Units = units;
            View = view;
            // A fresh NoneId per Init keys the None entry and is matched against
            // model.CurrentLabelTemplate.
            NoneId = Guid.NewGuid();
            
            View.Init(this, systemDefaults.DefaultUnit);
        }

        public void UpdateView(ILabel label)
        {
            try
            {
                // Stored before the model is prepared, because PrepareModel reads _label.
                _label = label;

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
                BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public void UpdateModelFromView(QuarorioLabelsModel model)
        {
            // Relies on _label having been set by an earlier UpdateView call; None disables all
            // elements and clears the template id.
            if (model.CurrentLabelTemplate == NoneId)
            {
                _label.DisableAll();
                _label.LabelTemplateId = Guid.Empty;
            }
            else
            {
                UpdateLabelFromModel(_label, model);
            }

            // Rebuilds the view from the changed label so it reflects the applied values, for
            // example None after clearing.
            UpdateView(_label);
        }

        public void UpdateModelFromOutside(QuarorioLabelsModel model)
        {
            UpdateModelFromView(model);
        }

        #region Common

        /// <summary>
        /// Prepares the view model based the current job label
        /// </summary>
        /// <returns>view model</returns>
        QuarorioLabelsModel PrepareModel()
        {
            QuarorioLabelsModel model = new QuarorioLabelsModel();

            PrepareLabelTypes(model);

            PreparePositions(model);

            PrepareCurrentModel(model, _label, LabelCategoryType.Job);

            return model;
        }

        void PrepareLabelTypes(QuarorioLabelsModel model)
        {
            model.LabelTemplates.Add(NoneId, QUARORIO.Localized.Resources.Properties.Resources.None);

            // Only global job templates, those with an empty ContextId, are offered.
            List<LabelTemplateEntity> labelTemplates = LabelTemplates.GetLabelTemplatesByCategory(LabelCategoryType.Job);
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
            // Workflow job labels offer only the bottom and right positions.
            model.Positions.Add(ComboItemPositionBottomId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Bottom);
            model.Positions.Add(ComboItemPositionRightId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Right);
        }
        #endregion
        #endregion
    }
}
