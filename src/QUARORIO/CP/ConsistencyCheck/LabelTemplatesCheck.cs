/*
 * Loads the label templates from the database, calling GetLabelTemplates(false). It reports
 * user-defined templates whose designer file path is set but not found on disk. Each reported
 * template adds one item and one inconsistency. The item targets Global when the template's
 * ContextId is Guid.Empty and Device otherwise.
 */
using CPTools.Controller.Consistency;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    ///  Validates default/Default label templates
    /// </summary>
    public class LabelTemplatesCheck : ConsistencyCheckBase, IConsistencyCheck
    {
        #region constructors

        public LabelTemplatesCheck(IConsistencyCheckEnvironment environment)
            : base(environment)
        { }

        #endregion

        #region methods

        internal override int GetNumberOfItems()
        {
            return Environment.Database.Entities.LabelTemplates.GetLabelTemplates(false).Count;
        }

        protected override void DoCheck()
        {
            foreach (LabelTemplateEntity labelTemplate in Environment.Database.Entities.LabelTemplates.GetLabelTemplates(false))
            {
                var typeOfItem = 0;
                string templatefile = labelTemplate.LabelDesignerFilepath;
                // Templates with no path, or that are not user-defined, are never reported.
                if (!string.IsNullOrEmpty(templatefile) && !System.IO.File.Exists(templatefile) && labelTemplate.UserDefined)
                {
                    string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Resources.ConsistencyCheck_LabelTemplateFileNotFound, templatefile);
                    var details = new List<string> { string.Format(Resources.ConsistencyCheck_LabelTemplateFileNotFound, templatefile) };
                    ItemTargetType targetType = labelTemplate.ContextId == System.Guid.Empty
                                                    ? ItemTargetType.Global
                                                    : ItemTargetType.Device;
                    ConsistencyInfoItem info = new ConsistencyInfoItem(labelTemplate.Id, labelTemplate, shortMsg, details, targetType);
                    AddItem(info);
                    typeOfItem++;
                }

                // At most one item is added per template, so typeOfItem is 0 or 1 here.
                if (typeOfItem > 0)
                {
                    Inconsistencies++;
                    OnInconsistentChanged();
                }

                if (IsTerminated)
                    break;
            }
        }

        #endregion
    }
}
