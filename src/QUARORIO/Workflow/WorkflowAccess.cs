using System;
using System.Data;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db;
using QUARORIO.Types;

namespace QUARORIO.Workflow
{
  /// <summary>
  /// Reads and writes workflows (IWorkflow) in the Workflow table; the element itself is kept as
  /// XML in the WorkflowXml column, its key values in their own columns.
  /// </summary>
  internal class WorkflowAccess : WorkflowElementAccessBase
  {
    public WorkflowAccess()
      : base("IWorkflow", "Workflow", "Name")
    {
    }

    protected override string SpecificTableColumn
    {
      get { return "WorkflowXml"; }
    }

    protected override QUARORIOTable CreateWorkflowElementTable(Guid workflowElementID, string workflowElementXML, IWorkflowElement workflowElement)
    {
      var table = new QUARORIOTable(WorkflowElementTableName);
      table.AddGuidCondition("ID", workflowElementID);
      table.AddStringColumn("ID", workflowElementID);
      table.AddStringColumn("Name", workflowElement.Name);
      var workflow = workflowElement as IWorkflow;
      if (workflow != null)
      {
        table.AddStringColumn("Hotfolder", workflow.Hotfolder);
        table.AddStringColumn("IsActive", workflow.IsActive);
        table.AddStringColumn("NestingTemplateID", workflow.NestingTemplate);
      }
      table.AddStringColumn(SpecificTableColumn, workflowElementXML);
      return table;
    }

    protected override string GetXmlForWorkflowElementFromTable(IDbReadonly selector, DataTable workflowElementTbl)
    {
      var f2M = selector.Adaption.FieldCast.Item1;
      return f2M.Cast<string>(workflowElementTbl.Rows[0][SpecificTableColumn]);
    }

    /// <summary>
    /// A workflow is accepted only while the hotfolder it belongs to is stored.
    /// </summary>
    protected override bool FilterWorkflowElementIntern(IDbReadonly selector, IWorkflowElement workflowElement)
    {
      var workflow = workflowElement as IWorkflow;
      if (workflow == null)
        return false;

      var hotfolderTable = new QUARORIOTable("Hotfolder");
      hotfolderTable.AddStringColumn("ID");
      hotfolderTable.AddGuidCondition("ID", workflow.Hotfolder);
      using (DataSet ds = selector.Select(hotfolderTable))
      {
        return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
      }
    }
  }
}
