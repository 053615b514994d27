/*
 * Drives the label editor for image labels, which are the labels sitting as children of the frames
 * selected in a job. UpdateView gathers those labels through the selection provider and builds a
 * fresh model listing None, the matching image templates and four positions. The model gets
 * current values only when every selected label matches the first; otherwise the controls are
 * disabled. UpdateModelFromView writes the view's model back onto each selected label inside one
 * bundler transaction, clearing the label for None or applying the model. UpdateModelFromOutside
 * first copies each label's own values into the model. Init must run before any other call,
 * because it sets the shared base-class state and the root, selection provider and bundler.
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
using QUARORIO.Interfaces.QuarorioResult;
using BasicTools.Logging;

namespace CPTools.Controller.Labels.Controllers
{
    public class QuarorioImageLabelController : QuarorioBaseLabelController, IQuarorioLabelController<IJobElement>, IQuarorioLabelViewController
    {
        #region Members

        /// <summary>
        /// Update groups this controller reports through GroupIDList; Init fills it with the image
        /// label controls, the canvas image box and the parent layout.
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

        /// <summary>
        /// Initiates the controller
        /// </summary>
        /// <param name="labelTemplates">label templates</param>
        /// <param name="systemDefaults"></param>
        /// <param name="jobManager">jobmanager</param>
        /// <param name="view">initialized view</param>
        /// <param name="overrideLabelVersion"></param>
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
            // NoneId is a new Guid on every Init, not an id read from the templates; it keys the
            // None entry and is compared with model.CurrentLabelTemplate to recognise the None
            // choice.
            NoneId = Guid.NewGuid();

            _rootNode = rootNode;
            _selectionProvider = selectionProvider;
            _bundler = bundler;

            // Groups are appended rather than replaced, so each further Init call on the same
            // instance adds them again.
            _groupIDList.Add(UpdateGroup.ImageLabelControls);
            _groupIDList.Add(UpdateGroup.CanvasImageBox);
            _groupIDList.Add(UpdateGroup.ParentLayout);

            // The view receives this controller and the default unit only after every field above
            // has been assigned.
            View.Init(this, systemDefaults.DefaultUnit);
        }

        /// <summary>
        /// Updates the view model and updates the view
        /// </summary>
        public void UpdateView()
        {
            // Any exception while building the model or updating the view is logged and not
            // rethrown, so callers of UpdateView never see it.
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

        /// <summary>
        /// Updates the selected frame (image) label from the view
        /// </summary>
        /// <param name="model">model containing the new values</param>
        public void UpdateModelFromView(QuarorioLabelsModel model)
        {
            // GetSelectedFrameLabels returns an empty list rather than null when no frame is
            // selected, so the count test is what normally ends the method here.
            List<ILabel> frameLabels = GetSelectedFrameLabels();
            if (null == frameLabels || frameLabels.Count < 1)
                return;

            // All label changes below run in one transaction created from the bundler under this
            // name; the using block disposes it at the end, even if a label update throws.
            using ((_bundler as IBundlerTransaction).CreateTransaction("QuarorioLabelViewControler"))
            {
                foreach (ILabel frameLabel in frameLabels)
                {
                    // Choosing None disables every element and sets the template id to Guid.Empty;
                    // the label stays on the frame.
                    if (model.CurrentLabelTemplate == NoneId)
                    {
                        frameLabel.DisableAll();
                        frameLabel.LabelTemplateId = Guid.Empty;
                    }
                    else
                    {
                        UpdateLabelFromModel(frameLabel, model);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the selected frame (image) label from the outside, 
        /// it is triggered outside the labels controller
        /// </summary>
        /// <param name="model">Model containing the new values</param>
        public void UpdateModelFromOutside(QuarorioLabelsModel model)
        {
            // Unlike UpdateModelFromView, this path opens no bundler transaction.
            List<ILabel> frameLabels = GetSelectedFrameLabels();
            if (null == frameLabels || frameLabels.Count < 1)
                return;

            foreach (ILabel frameLabel in frameLabels)
            {
                // For each label, the passed model is first overwritten with that label's own
                // template, position, logo size, format, font and colour, and then applied back.
                // Those values therefore stay per label. Fields the copy does not set keep the
                // caller's value or the one left by an earlier label in the loop; this includes
                // the logo or comment when the label has no such element.
                CopyPropertiesFromLabelToModel(model, frameLabel);
                UpdateLabelFromModel(frameLabel, model);
            }
        }
        #region Update methods

        /// <summary>
        /// A null label yields None with the bottom position; otherwise the model takes the label's
        /// template, logo, comment, logo size, mapped position, style, font and colour.
        /// </summary>
        void CopyPropertiesFromLabelToModel(QuarorioLabelsModel model, ILabel label)
        {
            if (null == model)
                return;

            if (null == label)
            {
                model.CurrentLabelTemplate = NoneId;
                model.CurrentPosition = ComboItemPositionBottomId;
            }
            else
            {
                // A template id is shown only while some element is enabled, which matches how
                // None is applied elsewhere: by disabling all elements.
                if (label.HasEnabledLabelElements)
                    model.CurrentLabelTemplate = label.LabelTemplateId;
                else
                    model.CurrentLabelTemplate = NoneId;

                // When several elements share a content type, the later one wins, since each match
                // overwrites the same model field.
                foreach (ILabelElement labelElement in label.LabelList)
                {
                    if (labelElement.ContentType == LabelContentType.CustomerLogo)
                    {
                        model.CustomerLogo = labelElement.ImagePathName;
                    }

                    if(labelElement.ContentType == LabelContentType.Comment)
                    {
                        model.Comment = labelElement.Text;
                    }
                }

                model.CustomerLogoWidth = label.CustomerLogoWidth;
                model.CustomerLogoHeight = label.CustomerLogoHeight;

                // Example: RightCenteredWidth maps to ComboItemPositionShortId, while cspBottom
                // and any value not tested here map to the bottom id.
                if (label.Position == LabelStripPosition.cspRight)
                {
                    model.CurrentPosition = ComboItemPositionRightId;
                }
                else if (label.Position == LabelStripPosition.RightCenteredLength)
                {
                    model.CurrentPosition = ComboItemPositionLongId;
                }
                else if (label.Position == LabelStripPosition.RightCenteredWidth)
                {
                    model.CurrentPosition = ComboItemPositionShortId;
                }
                else
                {
                    model.CurrentPosition = ComboItemPositionBottomId;
                }

                model.LabelFormat = label.Style;
                model.Font = label.Font;
                model.Color = label.Color;
            }
        }
        #endregion
        #region Common

        /// <summary>
        /// Prepares the view model based the current frame label
        /// regardless the labels are the same or not
        /// </summary>
        /// <returns>view model</returns>
        QuarorioLabelsModel PrepareModel()
        {
            QuarorioLabelsModel model = new QuarorioLabelsModel();

            PrepareLabelTypes(model);

            PreparePositions(model);

            ILabel frameLabel = null;
            List<ILabel> frameLabels = GetSelectedFrameLabels();
            // A label is shown only when the selection has labels and CheckSameLabels finds them
            // alike. For mixed labels frameLabel stays null, the controls are disabled and
            // PrepareCurrentModel receives null.
            if (frameLabels != null && frameLabels.Count > 0 && CheckSameLabels(frameLabels) == true)
                frameLabel = frameLabels[0];
            model.ControlDisabled = frameLabel == null;

            PrepareCurrentModel(model, frameLabel, LabelCategoryType.Image);

            return model;
        }

        void PrepareLabelTypes(QuarorioLabelsModel model)
        {
            // None is always the first template entry, keyed by NoneId so that a later model
            // update can recognise it.
            model.LabelTemplates.Add(NoneId, QUARORIO.Localized.Resources.Properties.Resources.None);

            List<LabelTemplateEntity> labelTemplates = LabelTemplates.GetLabelTemplatesByCategory(LabelCategoryType.Image);
            if (labelTemplates != null)
            {
                foreach (LabelTemplateEntity entity in labelTemplates)
                {
                    // Templates with an empty ContextId are global and always listed. Others
                    // appear only when their ContextId equals that of the job that the selection
                    // provider's DataRoot is cast to; a template bound to another context is
                    // skipped.
                    if(entity.ContextId == Guid.Empty)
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

        /// <summary>
        /// Prepares the lable positions list for by category
        /// and adds the result into the view model
        /// </summary>
        /// <param name="model">view model</param>
        void PreparePositions(QuarorioLabelsModel model)
        {
            // Image labels offer four positions; these are the same ids that
            // CopyPropertiesFromLabelToModel maps strip positions to.
            model.Positions.Add(ComboItemPositionBottomId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Bottom);
            model.Positions.Add(ComboItemPositionRightId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_Right);
            model.Positions.Add(ComboItemPositionLongId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_LongEdge);
            model.Positions.Add(ComboItemPositionShortId, QUARORIO.Localized.Resources.Properties.Resources.LabelPosition_ShortEdge);
        }

        /// <summary>
        /// Returns false for null or empty input and true for a single label. With several labels,
        /// each is compared to the first by Position, element count and, element by element in
        /// order, ContentType, Enabled, Visible, Text and ImagePathName; the first mismatch gives
        /// false. Style, Font, Color and logo size are not compared. Example: two bottom labels
        /// whose comment texts differ give false.
        /// </summary>
        bool CheckSameLabels(List<ILabel> labels)
        {
            bool retVal = false;
            if (null != labels && labels.Count > 0)
            {
                retVal = true;

                //compare the first label with all other
                //one difference in one of the parametrs will lead to "non-similarity"
                if (labels.Count > 1)
                {
                    ILabel labelReference = labels[0];

                    for (int i = 1; i < labels.Count; i++)
                    {
                        ILabel label = labels[i];

                        if (labelReference.Position != label.Position)
                        {
                            retVal = false;
                            break;
                        }

                        if (labelReference.LabelList.Count != label.LabelList.Count)
                        {
                            retVal = false;
                            break;
                        }
                        else
                        {
                            // foundDifference starts true and is set to false on a mismatch, so
                            // false here means the labels differ.
                            bool foundDifference = true;
                            // The loop starts at 0, so every element is compared.
                            for (int j = 0; j < labelReference.LabelList.Count; j++)
                            {
                                if(labelReference.LabelList[j].ContentType != label.LabelList[j].ContentType
                                       || labelReference.LabelList[j].Enabled != label.LabelList[j].Enabled
                                       || labelReference.LabelList[j].Visible != label.LabelList[j].Visible 
                                       || labelReference.LabelList[j].Text != label.LabelList[j].Text 
                                       || labelReference.LabelList[j].ImagePathName != label.LabelList[j].ImagePathName)
                                {
                                    foundDifference = false;
                                    break;
                                }   
                            }
                            if (foundDifference == false)
                            {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Collects the direct ILabel children of every selected IFrame; other selected elements
        /// are skipped, and a frame without label children adds nothing.
        /// </summary>
        List<ILabel> GetSelectedFrameLabels()
        {
            List<ILabel> frameLabels = new List<ILabel>();

            if (!HasSelectedFrames())
                return frameLabels;

            IList<IJobElement> frames = new List<IJobElement>();
            // The result of this call is not checked; HasSelectedFrames ran the same query just
            // before and required it to succeed.
            _selectionProvider.GetSelection(ref frames);

            foreach (IJobElement frame in frames)
            {
                var f = frame as IFrame;
                if (f != null)
                {
                    foreach (IJobElement child in (f as IChilds).ReadOnlyChildsList)
                    {
                        var label = child as ILabel;
                        if (label != null)
                            frameLabels.Add(label);
                    }
                }
            }
            return frameLabels;
        }

        /// <summary>
        /// Returns false when the selection query fails or no selected element is an IFrame; the
        /// first frame found ends the scan with true.
        /// </summary>
        bool HasSelectedFrames()
        {
            IList<IJobElement> selection = new List<IJobElement>();
            if (!_selectionProvider.GetSelection(ref selection).Succeeded)
                return false;

            foreach (IJobElement jobElement in selection)
            {
                if (jobElement is IFrame)
                    return true;
            }

            return false;
        }
        #endregion

        #endregion
    }
}
