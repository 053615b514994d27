/*
 * Answers workflow refresh requests from stored data. GetWorkflowIdXmlForRefresh takes a fresh
 * WorkflowRefreshStapshot and diffs it against the caller's earlier one. It adds the workflows of
 * changed hotfolders and writes the IDs as XML, returning the new snapshot so the caller can pass
 * it as start next time. GetWorkflowRefreshPropertiesXml loads one workflow with its hotfolder,
 * normalizes the hotfolder through the workflow accessor and copies selected nodes of both into a
 * small properties document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.WorkflowStructure.Controllers;
using BasicTools.Logging;
using QUARORIO.Types;
using System.Linq;
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.Workflow
{
  internal static class WorkflowRefreshHelper
  {
    #region Constants

    /// <summary>
    /// Paths handed to FastXMLReader.GetFirstNodes on the stored workflow XML; what is found for
    /// each is written verbatim into WorkflowProperties.
    /// </summary>
    private static readonly string[] s_xPathsWf = new string[]
      {
        "WorkflowDef|Priority",
        "WorkflowDef|Subset",
        "WorkflowDef|RipProperties|DontRipPhotoshopEps",
        "WorkflowDef|ImageProcessing|InvertChannels",
        "WorkflowDef|FilterTemplate",
        "WorkflowDef|Separation",
        "WorkflowDef|SequenceOrderIndex"
      };

    /// <summary>
    /// Same use for the hotfolder, but read from the XML produced after SetDefaultFileTypes rather
    /// than the raw column; the nodes end up inside a Hotfolder element.
    /// </summary>
    private static readonly string[] s_xPathsHf = new string[]
      {
        "Hotfolder|ID",
        "Hotfolder|Path",
        "Hotfolder|Recursive",
        "Hotfolder|IgnoreCreationTime",
        "Hotfolder|IgnoreModificationTime"
      };

    #endregion

    #region Methods

    public static bool GetWorkflowIdXmlForRefresh(IDbReadonly selector, WorkflowRefreshStapshot start, out WorkflowRefreshStapshot current, out string workflowIDsXML)
    {
      try
      {
        // A null start makes every stored workflow count as changed, since GetChangedIds then
        // compares against an empty dictionary.
        current = new WorkflowRefreshStapshot(selector);

        IEnumerable<Guid> affectedWorkflows;
        GetChangedWorkflowsSince(selector, start, current, out affectedWorkflows);

        workflowIDsXML = string.Empty;

        var writer = new XmlTextWriterString();
        writer.WriteStartDocument();
        writer.WriteStartElement("WorkflowIDs");

        // Output is a WorkflowIDs root with one WorkflowID child per affected ID; an empty set
        // still yields the empty root element.
        foreach (Guid workflowId in affectedWorkflows)
          writer.WriteElementString("WorkflowID", workflowId.ToString());

        writer.WriteEndElement();
        writer.Close();

        workflowIDsXML = writer.GetXml();
      }
      catch (Exception e)
      {
        // On any exception both outs are reset and false is returned, so the caller gets no
        // snapshot to keep.
        Trace.TraceError("{0}: {1}: {2}", typeof(WorkflowRefreshHelper), nameof(GetWorkflowIdXmlForRefresh), e.Message);
        workflowIDsXML = string.Empty;
        current = null; // Be sure when the caller is wrong
        return false;
      }
      return true;
    }

    public static bool GetWorkflowRefreshPropertiesXml(IDbReadonly selector, Guid id, out string workflowPropertiesXML, out string hotfolderXML)
    {
      workflowPropertiesXML = string.Empty;
      hotfolderXML = string.Empty;

      // Unlike the method above, nothing here catches exceptions, so a failing query, cast or XML
      // parse reaches the caller; only the first row is used.
      using (var resultSet = selector.Select(ExtraDAL.GetWfRefreshProperties(selector.Adaption, id)))
      {
        if (resultSet == null || resultSet.Tables[0].Rows.Count == 0)
          return false;

        var f2M = selector.Adaption.FieldCast.Item1;
        DataRow workflow = resultSet.Tables[0].Rows[0];

        IQuarorioResult result;

        IWorkflowElement hf;

        result = WorkflowStructureFactory.Create("IHotfolder", f2M.Cast<string>(workflow["HfXML"]), out hf);
        if (!result.Succeeded)
          return false;

        IWorkflowAccessor wa = WorkflowAccessorFactory.CreateWorkflowAccessor();

        // The hotfolder XML is rebuilt from the parsed element after default file types are filled
        // in, so hotfolderXML and the Hotfolder nodes below carry those defaults.
        result = wa.SetDefaultFileTypes(hf);
        if (!result.Succeeded)
          return false;

        result = wa.GetWorkflowElementXml("IHotfolder", hf, out hotfolderXML);
        if (!result.Succeeded)
          return false;

        bool isActive = f2M.Cast<bool>(workflow["IsActive"]);
        string status = f2M.Cast<string>(workflow["Status"]);
        string wfxml = f2M.Cast<string>(workflow["WfXML"]);

        var xreader = new FastXMLReader(wfxml);
        var wfNodes = xreader.GetFirstNodes(new List<string>(s_xPathsWf));

        xreader = new FastXMLReader(hotfolderXML);
        var hfNodes = xreader.GetFirstNodes(new List<string>(s_xPathsHf));

        workflowPropertiesXML = GetWorkflowPropertiesXml(id, isActive, status, wfNodes, hfNodes);
      }

      return true;
    }

    #endregion

    #region Private Methods

    private static IEnumerable<Guid> GetWorkflowsForHotfolders(IDbReadonly selector, IList<Guid> hotfoldersForRefresh)
    {
      var workflowsResult = new List<Guid>();
      // A null or empty list yields an empty result without querying the database.
      if (hotfoldersForRefresh == null || hotfoldersForRefresh.Count == 0)
        return workflowsResult;

      var workflowTable = new QUARORIOTable("Workflow");
      foreach (var hotfolderId in hotfoldersForRefresh)
      {
        // One Hotfolder condition is added per changed ID on the same table, then a single select
        // returns the matching workflow IDs.
        workflowTable.AddGuidCondition("Hotfolder", hotfolderId, Comparasion.equal, false);
      }

      workflowTable.AddGuidColumn("ID"); 

      DataSet resultSet = selector.Select(workflowTable);

      if (resultSet == null || resultSet.Tables[0].Rows.Count == 0)
        return workflowsResult;

      var f2M = selector.Adaption.FieldCast.Item1;
      foreach (DataRow row in resultSet.Tables[0].Rows)
      {
        var id = f2M.Cast<Guid>(row["ID"]);
        // Duplicates are dropped with a linear Contains check, keeping the list unique at
        // quadratic cost in the row count.
        if (!workflowsResult.Contains(id))
          workflowsResult.Add(id);
      }

      return workflowsResult;
    }

    private static string GetWorkflowPropertiesXml(Guid id, bool isActive, string status, List<string> wfNodes, List<string> hfNodes)
    {
      var writer = new XmlTextWriterString();
      writer.WriteStartDocument();
      writer.WriteStartElement("WorkflowProperties");
      writer.WriteElementString("ID", id.ToString());
      writer.WriteElementString("Status", status);
      writer.WriteElementString("IsActive", isActive.ToString());

      // WriteRaw inserts the node strings unescaped, so each must already be a well-formed XML
      // fragment.
      foreach (var node in wfNodes)
        writer.WriteRaw(node);

      writer.WriteStartElement("Hotfolder");
      foreach (var node in hfNodes)
        writer.WriteRaw(node);
      writer.WriteEndElement();

      writer.WriteEndElement();
      writer.Close();

      return writer.GetXml();
    }

    private static void GetChangedWorkflowsSince(IDbReadonly selector, WorkflowRefreshStapshot start, WorkflowRefreshStapshot current, out IEnumerable<Guid> affectedWorkflows)
    {
      var workflows = WorkflowRefreshStapshot.GetChangedWorkflowIds(start, current);
      var hotfolders = WorkflowRefreshStapshot.GetChangedHotfolderIds(start, current);

      var hotfolderWorkflows = GetWorkflowsForHotfolders(selector, hotfolders);

      // Union of directly changed workflows and those whose hotfolder changed, extended in place;
      // for example [W1] plus hotfolder-derived [W1, W2] gives [W1, W2].
      foreach (var hotfolderWorkflow in hotfolderWorkflows)
      {
        if (!workflows.Contains(hotfolderWorkflow))
          workflows.Add(hotfolderWorkflow);
      }

      affectedWorkflows = workflows;
    }
    #endregion
  }
}
