using System;
using System.Data;
using QUARORIO.CPTypes.DB;
using QUARORIO.Db;
using QUARORIO.Types;

namespace QUARORIO.Workflow
{
  /// <summary>
  /// Reads and writes hotfolders (IHotfolder) in the Hotfolder table; the element itself is kept as
  /// XML in the HotfolderXml column.
  /// </summary>
  internal class HotfolderAccess : WorkflowElementAccessBase
  {
    public HotfolderAccess()
      : base("IHotfolder", "Hotfolder", "Name")
    {
    }

    protected override string SpecificTableColumn
    {
      get { return "HotfolderXml"; }
    }

    protected override QUARORIOTable CreateWorkflowElementTable(Guid workflowElementID, string workflowElementXML, IWorkflowElement workflowElement)
    {
      var table = new QUARORIOTable(WorkflowElementTableName);
      table.AddGuidCondition("ID", workflowElementID);
      table.AddStringColumn("ID", workflowElementID);
      table.AddStringColumn("Name", workflowElement.Name);
      table.AddStringColumn(SpecificTableColumn, workflowElementXML);
      return table;
    }

    protected override string GetXmlForWorkflowElementFromTable(IDbReadonly selector, DataTable workflowElementTbl)
    {
      var f2M = selector.Adaption.FieldCast.Item1;
      return f2M.Cast<string>(workflowElementTbl.Rows[0][SpecificTableColumn]);
    }

    /// <summary>
    /// A hotfolder marked deleted is left out.
    /// </summary>
    protected override bool FilterWorkflowElementIntern(IDbReadonly selector, IWorkflowElement workflowElement)
    {
      var hotfolder = workflowElement as IHotfolder;
      return hotfolder != null && hotfolder.CurrentState != HotFolderState.Deleted;
    }
  }
}
