/*
 * Copies the settings of an ILabel into a QuarorioLabelsModel for a label view, and writes an
 * edited model back into the label. PrepareCurrentModel fills in the template choice, customer
 * logo, comment, logo size, position, style, font and color. UpdateLabelFromModel applies the
 * chosen template's content types and then copies the model values back. Positions move between
 * the two as the four combo-item id strings, so both directions must map the same constants.
 * LabelTemplates, SystemDefaults and NoneId are never assigned in this class, so they must be set
 * before either method runs.
 */
namespace CPTools.Controller.Labels.Controllers
{
  using System;
  using System.Collections.Generic;

  using QUARORIO.BasicTypes.Types;
  using QUARORIO.Caching.Interfaces;
  using QUARORIO.CP.Labels.Model;
  using QUARORIO.CPTypes.Classes;
  using QUARORIO.CPTypes.ColorDefinition;
  using QUARORIO.CPTypes.Label;
  using QUARORIO.CPTypes.Label.Mvc.Controllers;
  using QUARORIO.CPTypes.System;
  using QUARORIO.Db;
  using QUARORIO.Tools.XML;

  public abstract class QuarorioBaseLabelController
  {
    #region Constants

    /// <summary>
    /// Model-side ids for the label strip position; PrepareCurrentModel and UpdateLabelFromModel
    /// translate between these strings and LabelStripPosition.
    /// </summary>
    protected const string ComboItemPositionRightId = @"LabelPosition_Right";
    protected const string ComboItemPositionBottomId = @"LabelPosition_Bottom";
    protected const string ComboItemPositionLongId = @"LabelPosition_LongEdge";
    protected const string ComboItemPositionShortId = @"LabelPosition_ShortEdge";

    #endregion

    #region Members

    protected IDbLabelTemplate LabelTemplates;
    protected ICPSystemDefaults SystemDefaults;
    protected IJobManager JobManager;
    protected IUnitPool Units;
    protected IQuarorioLabelView View;

    protected bool _overrideLabelVersion;

    protected Guid NoneId;

    #endregion

    #region Methods

    /// <summary>
    /// A null model is ignored. A null label resets the model to the NoneId template and the bottom
    /// position, and leaves the other model fields as they were.
    /// </summary>
    protected void PrepareCurrentModel(QuarorioLabelsModel model, ILabel label, LabelCategoryType labelCategoryType)
    {
      if (model == null)
      {
        return;
      }

      if (label == null)
      {
        model.CurrentLabelTemplate = NoneId;
        model.CurrentPosition = ComboItemPositionBottomId;

        return;
      }

      // With enabled elements, the stored template id is selected only if that template exists and
      // the matcher finds a template for the category. If the template exists but nothing matches,
      // CurrentLabelTemplate keeps its previous value. If the id is unknown, the model gets
      // Guid.Empty.
      if (label.HasEnabledLabelElements)
      {
        LabelTemplateEntity labelTemplate = LabelTemplates.GetSingleLabelTemplate(label.LabelTemplateId);

        if (labelTemplate != null)
        {
          if (LabelTemplateMatchesLabelsContent(label, labelCategoryType))
          {
            model.CurrentLabelTemplate = labelTemplate.Id;
          }
        }
        else
        {
          model.CurrentLabelTemplate = Guid.Empty;
        }
      }
      else
      {
        model.CurrentLabelTemplate = NoneId;
      }

      // If several elements share a content type, the last one in LabelList sets the model value.
      foreach (ILabelElement element in label.LabelList)
      {
        if (element.ContentType == LabelContentType.Customerlogo)
        {
          model.CustomerLogo = element.ImagePathName;
        }

        if (element.ContentType == LabelContentType.Comment)
        {
          model.Comment = element.Text;
        }
      }

      model.CustomerLogoWidth = label.CustomerLogoWidth;
      model.CustomerLogoHeight = label.CustomerLogoHeight;

      // Any position other than right, long or short, including cspBottom, maps to the bottom id.
      if (label.Position == LabelStripPosition.cspRight)
      {
        model.CurrentPosition = ComboItemPositionRightId;
      }
      else if (label.Position == LabelStripPosition.Long)
      {
        model.CurrentPosition = ComboItemPositionLongId;
      }
      else if (label.Position == LabelStripPosition.cspShort)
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

    /// <summary>
    /// Checks whether any template of the category matches the label, not just the label's own
    /// template, and always passes true as the version override.
    /// </summary>
    private bool LabelTemplateMatchesLabelsContent(ILabel label, LabelCategoryType labelCategoryType)
    {
      bool overrideLabelVersionSetting = true;

      return LabelMatcher.GetFirstMatchingTemplate(LabelTemplates, labelCategoryType, label, overrideLabelVersionSetting) != null;
    }

    /// <summary>
    /// Both arguments are dereferenced without checks, so neither may be null.
    /// </summary>
    protected void UpdateLabelFromModel(ILabel label, QuarorioLabelsModel model)
    {
      LabelTemplateEntity labelTemplate = LabelTemplates.GetSingleLabelTemplate(model.CurrentLabelTemplate);

      if (labelTemplate != null)
      {
        label.LabelTemplateId = labelTemplate.Id;
        label.LabelDesignerFilePath = labelTemplate.LabelDesignerFilepath;

        // The template XML holds a serialized list of content types. Customer logo is removed
        // before activation so that the template does not turn it on; Remove drops only its first
        // occurrence.
        List<LabelContentType> labelContentTypes = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(labelTemplate.LabelTemplateXml);
        labelContentTypes.Remove(LabelContentType.Customerlogo);
        label.ActivateLabels(labelContentTypes);
        label.UpdateComment(model.Comment);
        label.UpdateOwnerName(labelTemplate.DefinedUserName);
      }
      else
      {
        // Without a matching template, only the comment changes; the template id and designer path
        // keep their old values.
        label.UpdateComment(model.Comment);
      }

      label.CustomerLogoWidth = model.CustomerLogoWidth;
      label.CustomerLogoHeight = model.CustomerLogoHeight;
      // The logo unit always comes from the system defaults, whatever unit the label had before.
      label.CustomerLogoUnit = SystemDefaults.DefaultUnit;

      // An unknown position id leaves label.Position unchanged, whereas PrepareCurrentModel falls
      // back to bottom.
      if (model.CurrentPosition == ComboItemPositionBottomId)
      {
        label.Position = LabelStripPosition.cspBottom;
      }
      else if (model.CurrentPosition == ComboItemPositionRightId)
      {
        label.Position = LabelStripPosition.cspRight;
      }
      else if (model.CurrentPosition == ComboItemPositionLongId)
      {
        label.Position = LabelStripPosition.Long;
      }
      else if (model.CurrentPosition == ComboItemPositionShortId)
      {
        label.Position = LabelStripPosition.cspShort;
      }

      label.Style = model.LabelFormat;

      // A null font in the model keeps the label's current font.
      if (model.Font != null)
      {
        label.Font = model.Font;
      }

      // The color is replaced only by a non-empty list that differs from the current one. An empty
      // or null model color keeps the label's color.
      if (model.Color != null && model.Color.Count > 0 && ColorsAreTheSame(label.Color, model.Color) == false)
      {
        label.Color = model.Color;
      }
    }

    /// <summary>
    /// Compares two color lists entry by entry, and order matters: [A:10, B:20] against [B:20,
    /// A:10] fails at index 0 on ChType. Two nulls count as equal; one null does not.
    /// </summary>
    private bool ColorsAreTheSame(List<ColorVal> colorA, List<ColorVal> colorB)
    {
      if (colorA == null && colorB == null)
        return true;

      if (colorA == null)
        return false;

      if (colorB == null)
        return false;

      if (colorA.Count != colorB.Count)
        return false;

      for (int index = 0; index < colorA.Count; index++)
      {
        if (colorA[index].ChType != colorB[index].ChType)
          return false;

        if (colorA[index].ChannelValue != colorB[index].ChannelValue)
          return false;
      }

      return true;
    }

    #endregion Methods
  }
}
