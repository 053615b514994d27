/*
 * Backs up the user-defined patterns from the pattern pool as XML, and restores patterns from a
 * backup document into that pool. Backup copies the children of each pattern's stored XML into a
 * new Pattern element under a Patterns root. Restore first builds a pattern object from every
 * Pattern node, then updates the pool with each one that was built. A bad node therefore fails the
 * overall result without stopping the others. The inherited log item's task result is set from the
 * logged entries just before the finished event is raised.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.ExportImport.Interfaces;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
  /// <summary>
  /// This class provides the Backup/Restore functionality for <see cref="QUARORIO.Types.Pattern"/> records.
  /// </summary>
  public class QuarorioBackupRestorePattern : QuarorioBaseBackupRestoreTask
  {
    #region Constructors
    public QuarorioBackupRestorePattern(ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
      : base(cpSystem, removedEntitiesHandler)
    {
      _logItem.TaskName = QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Pattern_task_name;
    }
    #endregion Constructors

    #region Methods
    /// <summary>
    /// Backup the sittings for patterns.
    /// </summary>
    /// <returns>XmlDocument containing the execution results</returns>
    public override XmlDocument Backup()
    {
      //job started
      OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));

      List<string> affectedEntities = new List<string>();

      // Only user-defined patterns are included; any other patterns the pool holds are left out of
      // the backup.
      List<Pattern> patterns = _cpSystem.SystemPools.PatternPool.GetUserDefinedPatterns();

      XmlDocument xmlDoc = new XmlDocument();
      // The root starts empty, so with no user-defined patterns Backup returns a bare Patterns
      // element.
      xmlDoc.LoadXml(string.Format("<{0}/>", "Patterns"));

      if (patterns.Count > 0)
      {
        for (int i = 0; i < patterns.Count; i++)
        {
          XmlDocument patternXml = new XmlDocument();
          patternXml.LoadXml(patterns[i].XML);

          XmlNode xmlNode = xmlDoc.CreateNode(XmlNodeType.Element, "Pattern", "");
          // Only the inner XML is copied: the stored root element's name and attributes are
          // replaced by the new Pattern element, while its children are kept.
          xmlNode.InnerXml = patternXml.DocumentElement.InnerXml;
          xmlDoc.DocumentElement.AppendChild(xmlNode);

          affectedEntities.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.PatternNameAndId, patterns[i].Name, patterns[i].ID));

          // With 3 patterns, progress reads about 33.3, 66.7 and 100.
          CalculateProgress(0, 100, Convert.ToDouble(i + 1) / (patterns.Count) * 100);
        }
      }

      LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Pattern_Bcp_success_msg);

      _logItem.TaskResult = CheckLogItemFinalResult();

      //job finished
      OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, affectedEntities));

      return xmlDoc;

    }

    public override bool Restore(XmlDocument restoreXmlDoc)
    {
      CalculateProgress(0, 100, 0);

      List<string> affectedEntities = new List<string>();

      // A null document does not throw: it leads to a logged warning and a false result.
      bool restoreStatus = restoreXmlDoc != null;

      if (restoreStatus)
      {
        //Deserialize recieved xml into object 
        XmlNodeList patternNodes = restoreXmlDoc.SelectNodes("EnvironmentBackup/Patterns/Pattern");

        if ((patternNodes != null) && (patternNodes.Count > 0))
        {
          List<Pattern> patterns = new List<Pattern>();

          for (int i = 0; i < patternNodes.Count; i++)
          {
            Pattern pattern = new Pattern();

            // The out parameter replaces the Pattern created above. On failure nothing is added,
            // and a generic message is logged rather than the result's own text.
            if (!_cpSystem.SystemPools.PatternPool.CreatePattern(patternNodes[i].OuterXml, out pattern).Succeeded)
            {
              LogError(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Pattern_Rst_rstFailed_msg);
              restoreStatus = false;
            }
            else
            { 
              patterns.Add(pattern); 
            }
            CalculateProgress(0, 50, patternNodes.Count, i);
          }

          // Each node that failed to build leaves the counts unequal and fails the restore, but
          // the patterns that were built are still written to the pool below.
          if (patternNodes.Count != patterns.Count)
          {
            restoreStatus = false;
          }

          for (int i = 0; i < patterns.Count; i++)
          {
            // Unlike the build step, a failed pool update logs the result's own user message.
            // Earlier updates stay in place when a later one fails.
            IQuarorioResult quarorioResult = _cpSystem.SystemPools.PatternPool.UpdatePatternPool(patterns[i]);

            if (!quarorioResult.Succeeded)
            {
              LogError(quarorioResult.UserMessage);
              restoreStatus = false;
            }
            else
            {
              LogSuccess(string.Format(QUARORIO.Localized.Resources.Properties.Resources.PatternNameAndId, patterns[i].Name, patterns[i].ID));
            }
            CalculateProgress(50, 100, patterns.Count, i);
          }
        }
        else
        { //no items found to restore
          // An empty node list counts as success, so the method returns true.
          LogSuccess(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Pattern_Rst_noItemsFound_msg);
        }
      }
      else //restore xml is null
      {
        LogWarning(QUARORIO.Localized.Resources.Properties.Resources.SysBcpRst_Pattern_Rst_noItemsFound_msg);
      }


      // The task result is computed from every entry logged in both loops, so it comes after them
      // and before the finished event.
      _logItem.TaskResult = CheckLogItemFinalResult();

      CalculateProgress(0, 100, 100);
      //job finished
      OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, affectedEntities));

      return restoreStatus;
    }
    #endregion Methods
  }
}
