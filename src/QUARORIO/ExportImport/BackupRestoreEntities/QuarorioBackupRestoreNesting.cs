/*
 * Backs up every nesting template in the system's template pool as XML, and restores templates
 * from a backup document into that pool. Backup serializes each template through the workflow
 * accessor and joins the resulting root elements under one NestingTemplates element, reporting
 * progress per item. Restore first runs CheckAssemblyInfos to add any missing assembly and type
 * attributes to the template nodes. It then deserializes every node, and only afterwards writes
 * the templates that deserialized into the pool. Both methods set the inherited log item's task
 * result just before raising the finished event.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;

using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Nesting;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
  /// <summary>
  /// This class provides the Backup/Restore functionality for <see cref="QUARORIO.Nesting.INestingTemplate"/> records.
  /// </summary>
  public class QuarorioBackupRestoreNesting: QuarorioBaseBackupRestoreTask
  {
    #region CTor
    public QuarorioBackupRestoreNesting(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
      : base(cpSystem, removedEntitiesHandler)
    {
      // This name is passed to the started event in Backup and travels with the log item into the
      // finished events of both methods.
      _logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Nesting_task_name;
    }
    #endregion Ctor

    #region methods
    /// <summary>
    /// Backup the settings for nesting templates.
    /// </summary>
    /// <returns>XmlDocument containing the execution results</returns>
    public override XmlDocument Backup()
    {
      //job started
      OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

      List<string> affectedEntities = new List<string>();

      INestingTemplate[] nestingTemplates = _cpSystem.SystemPools.NestingTemplatePool.GetAllNestingTemplates();

      StringBuilder innerXmlSB = new StringBuilder();
      for (int i = 0; i < nestingTemplates.Length; i++)
      {
        XmlDocument systemTemplateXml = new XmlDocument();
        string sysTempXml = string.Empty;

        // The serializer is keyed by the runtime type name of the concrete template rather than
        // the interface, and it returns the XML text through the out parameter.
        _cpSystem.WorkflowAccessor.GetWorkflowElementXml(nestingTemplates[i].GetType().ToString(), nestingTemplates[i], out sysTempXml);

        // Parsing the text and taking DocumentElement.OuterXml keeps only the root element and
        // drops any XML declaration, so the fragments can be joined as plain siblings.
        systemTemplateXml.LoadXml(sysTempXml);
        innerXmlSB.Append(systemTemplateXml.DocumentElement.OuterXml);

        affectedEntities.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.NestingNameAndId, nestingTemplates[i].Name, nestingTemplates[i].ID));
        // Progress is the share of templates finished so far; with 4 templates it reads 25, 50, 75
        // and 100. With an empty pool the loop never runs, so this division is never reached.
        CalculateProgress(0, 100, ((double)(i + 1) / (double)nestingTemplates.Length) * 100);
      }

      XmlDocument xmlDoc = new XmlDocument();
      XmlNode root = xmlDoc.CreateNode(XmlNodeType.Element, "NestingTemplates", string.Empty);
      xmlDoc.AppendChild(root);
      XmlNode settingsNode = xmlDoc.SelectSingleNode("NestingTemplates");
      // Setting InnerXml parses all the joined template elements at once as children of the
      // NestingTemplates root; with no templates the root stays empty.
      settingsNode.InnerXml = innerXmlSB.ToString();
      xmlDoc.InsertAfter(settingsNode, root);

      LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Nesting_Bcp_success_msg);

      // The task result is derived from the entries logged so far, so it is set after the success
      // message and before the finished event.
      _logItem.TaskResult = CheckLogItemFinalResult();

      //job finished
      OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, affectedEntities));

      return xmlDoc;
    }

    public override bool Restore(XmlDocument restoreXmlDoc)
    {
      CalculateProgress(0, 100, 0);
      List<string> affectedEntities = new List<string>();
      // A null document does not throw: the method only logs a warning and returns false.
      bool restoreStatus = restoreXmlDoc != null;
      bool restoreObjDataStatus = true;
      
      // The attribute repair runs before the nodes are selected below, so every node already has
      // assembly and type attributes when the workflow accessor reads it.
      CheckAssemblyInfos(restoreXmlDoc);

      if (restoreStatus)
      {
        // The path expects a document rooted at EnvironmentBackup with NestingTemplates beneath
        // it, one level deeper than the document Backup returns.
        XmlNodeList nestingXmlNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/NestingTemplates/NestingTemplate");

        if ((nestingXmlNodes != null) && (nestingXmlNodes.Count > 0))
        {
          List<INestingTemplate> nestingTemplates = new List<INestingTemplate>();

          for (int i = 0; i < nestingXmlNodes.Count; i++)
          {
            XmlNode nestingXmlNode = nestingXmlNodes[i];
            IWorkflowElement workflowElement;
            _cpSystem.WorkflowAccessor.GetWorkflowElement(typeof(INestingTemplate).ToString(), nestingXmlNode.OuterXml, out workflowElement);

            // A node that fails to deserialize is logged and skipped, and the loop goes on so the
            // remaining templates can still be restored.
            if (workflowElement == null)
            {
              LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Nesting_Rst_deserialization_error_msg);
              restoreObjDataStatus = false;
            }
            else
            {
              nestingTemplates.Add(workflowElement as INestingTemplate);
            }
            CalculateProgress(0, 50, restoreXmlDoc != null ? nestingXmlNodes.Count : 1, i);
          }

          // Any skipped node makes the counts differ. For example, 5 nodes with 1 failure leave 4
          // templates, and the restore is marked failed even though those 4 are still written
          // below.
          if (nestingXmlNodes.Count != nestingTemplates.Count)
          {
            restoreStatus = false;
          }

          for (int i = 0; i < nestingTemplates.Count; i++)
          {
            // Templates are written one at a time, and this method does not undo earlier writes
            // when a later update fails.
            IQuarorioResult quarorioResult = _cpSystem.SystemPools.NestingTemplatePool.UpdateNestingTemplatePool(nestingTemplates[i]);

            if (!quarorioResult.Succeeded)
            {
              LogError(quarorioResult.UserMessage);
              restoreStatus = false;
            }
            else
            {
              LogSuccess(string.Format(QUARORIO.Localized.Resources.Properties.Resources.NestingNameAndId, nestingTemplates[i].Name, nestingTemplates[i].ID));
            }
            CalculateProgress(50, 100, nestingTemplates.Count, i);
          }

          restoreStatus = restoreStatus && restoreObjDataStatus;
        }
        else
        { //no items found to restore
          // An empty template list counts as success, so restoreStatus stays true and the method
          // returns true.
          LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Nesting_Rst_noItemsFound_msg);
        }
      }
      else //restore xml is null
      {
        LogWarning(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Nesting_Rst_noItemsFound_msg);
      }

      _logItem.TaskResult = CheckLogItemFinalResult();

      CalculateProgress(0, 100, 100);
      //job finished
      OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, affectedEntities));

      return restoreStatus;
    }
    #endregion methods

    #region Private methods
    /// <summary>
    /// Gives each NestingTemplate node assembly and type attributes, taking the values from an
    /// empty template that the pool creates only so its runtime type can be read. Attributes that
    /// are already present are kept unchanged. The method returns without changes if the document,
    /// the node list or the created template is null.
    /// </summary>
    private void CheckAssemblyInfos(XmlDocument xmlDoc)
    {
      if (null == xmlDoc)
      {
        return;
      }

      XmlNodeList nestingXmlNodes = xmlDoc.SelectNodes("EnvironmentBackup/NestingTemplates/NestingTemplate");
      if (null == nestingXmlNodes)
      {
        return;
      }

      INestingTemplate ind = _cpSystem.SystemPools.NestingTemplatePool.CreateEmptyNestingTemplate();
      if (null == ind)
      {
        return;
      }

      foreach (XmlNode node in nestingXmlNodes)
      {
        // Check for node's attributes
        bool hasAssembly = false;
        bool hasType = false;
        // Attribute names are compared exactly, so the match is case-sensitive.
        foreach (XmlAttribute attr in node.Attributes)
        {
          if (attr.Name == "assembly")
          {
            hasAssembly = true;
          }
          if (attr.Name == "type")
          {
            hasType = true;
          }
        }

        // Add missing attributes
        if (!hasAssembly)
        {
          // The assembly attribute receives the short assembly name without version or key, while
          // the type attribute receives the full namespace-qualified type name.
          XmlTool.WriteXmlNodeAttribute(node, string.Empty, "assembly", Assembly.GetAssembly(ind.GetType()).GetName().Name);
        }
        if (!hasType)
        {
          XmlTool.WriteXmlNodeAttribute(node, string.Empty, "type", ind.GetType().ToString());
        }
      }
    }
    #endregion Private methods
  }
}
