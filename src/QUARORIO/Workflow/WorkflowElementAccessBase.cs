using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Workflow.Interfaces;
using QUARORIO.WorkflowStructure.Controllers;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Workflow
{
  /// <summary>
  /// This class represents the WorkflowElement which has to be installed
  /// Subclasses implements the reading of the WorkflowElements depending on what is
  /// specified in the WorkflowXML
  /// </summary>
  internal abstract class WorkflowElementAccessBase
  {
    #region Private Memebers

    /// <summary>
    /// Name passed to WorkflowStructureFactory.Create to choose which IWorkflowElement type the
    /// stored XML is parsed into.
    /// </summary>
    private readonly string _wfElementInterfaceType;
    private readonly string _workflowElementTableName;
    private readonly string _sortedByColumn;
    /// <summary>
    /// Decided once in the constructor; only the ColorProof process runs the subclass filter, and
    /// every other process accepts all elements.
    /// </summary>
    private readonly ColorProofProductProcess _sqlQueryClientProcess;
    private const bool _sortAscending = true;

    #endregion

    #region Delegate

    /// <summary>
    /// Invoked with the element name after each element loads successfully; null means no one is
    /// notified.
    /// </summary>
    public LoadingDelegate Loading;

    #endregion

    #region Abstract Members

    protected abstract QUARORIOTable CreateWorkflowElementTable(Guid workflowElementID, string workflowElementXML, IWorkflowElement workflowElement);
    protected abstract string SpecificTableColumn { get; }

    /// <summary>
    /// When a workflow is just being installed for the first time, workflowElementTable may not exist.
    /// In this case, DataSet cannot found/store these attributes in DB and must be found/stored in XML.
    /// Implementations of this method will handle this case and extract attributes from IWorkflowElement XML.
    /// </summary>
    /// <param name="workflowElementTbl">Specific table containing field values to form IWorkflowElement XML.</param>
    protected abstract string GetXmlForWorkflowElementFromTable(IDbReadonly selector, DataTable workflowElementTbl);
    protected abstract bool FilterWorkflowElementIntern(IDbReadonly selector, IWorkflowElement workflowElement);

    #endregion

    #region Constructor

    /// <summary>
    /// An empty sortedByColumn is passed through to AddSortingColumn unchanged when the ID rows are
    /// selected.
    /// </summary>
    protected WorkflowElementAccessBase(string wfElementInterfaceType, string workflowElementTableName, string sortedByColumn = "")
    {
      _wfElementInterfaceType = wfElementInterfaceType;
      _workflowElementTableName = workflowElementTableName;
      _sortedByColumn = sortedByColumn;
      _sqlQueryClientProcess = ProcessAnalyze.AnalyzeCurrentProcess();
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Creates Workflow Element Access Base
    /// </summary>
    /// <param name="typeStr">type of the Access el</param>
    /// <returns>WorkflowElementAccessBase</returns>
    internal static WorkflowElementAccessBase Create(string typeStr)
    {
      // Any failure while constructing an access object is traced, and null is returned just as
      // for an unknown type string.
      try
      {
        WorkflowElementAccessBase result = null;
        // Only "Workflow" and "Hotfolder" are recognized; any other string, including null, gives
        // a warning and a null result.
        switch (typeStr)
        {
          case "Workflow":
              result = new WorkflowAccess();
            break;
          case "Hotfolder":
            result = new HotfolderAccess();
            break;
          default:
            Trace.TraceWarning("{0}: {1}: {2}", nameof(WorkflowElementAccessBase), nameof(Create), "Argument typeStr is correct.");
            break;
        }
        return result;
      }
      catch (Exception e)
      {
        Trace.TraceError("{0}: {1}: {2}", nameof(WorkflowElementAccessBase), nameof(Create), e.Message);
        return null;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns a list of <see cref="IWorkflowElement"/>'s.
    /// </summary>
    public IQuarorioResult GetWorkflowElements(IDbReadonly selector, DbUnit unitHlp, Guid hotfolderId, out List<IWorkflowElement> workflowElements)
    {
      // The caller always gets an empty list to start with; it is set back to null only if reading
      // the unit or the ID rows throws.
      workflowElements = new List<IWorkflowElement>();

      DataSet workflowElementsSet;
      LengthUnit unit;
      Dictionary<LengthUnit, Guid> unitCollection;

      try
      {
        // Units are read once before the loop, so every element is converted to the same target
        // unit.
        var result = UnitUtils.GetUnit(selector, unitHlp, out unit, out unitCollection);
        if (!result.Succeeded)
          return result;

        workflowElementsSet = GetWorkflowElementTableRows(selector, hotfolderId);
      }
      catch (Exception ex)
      {
        workflowElements = null;
        Logging.Log(ex);
        return QuarorioResultFactory.GetErrorFromException(ex);
      }

      // A query that returns no table counts as an error, but a table with zero rows falls through
      // and succeeds with an empty list.
      if (workflowElementsSet == null || workflowElementsSet.Tables == null || workflowElementsSet.Tables.Count == 0 || workflowElementsSet.Tables[0].Rows == null)
        return QuarorioResultFactory.GetCustomError("Database entry not found");

      var f2M = selector.Adaption.FieldCast.Item1;

      foreach (DataRow workflowElementsRow in workflowElementsSet.Tables[0].Rows)
      {
        // Each element is handled independently: a failed select, parse, filter, unit change or
        // file-type step skips only that element, and the overall result stays a success.
        try
        {
          var elementID = f2M.Cast<Guid>(workflowElementsRow["ID"]);

          var workflowElementTable = new QUARORIOTable(_workflowElementTableName);
          workflowElementTable.AddGuidCondition("ID", elementID);
          workflowElementTable.AddStringColumn(SpecificTableColumn);

          var resultSet = selector.Select(workflowElementTable);
          if (resultSet == null || resultSet.Tables[0].Rows.Count == 0)
          {
            Logging.Log("Retrieving element failed: " + elementID);
            continue;
          }

          // Extract specific xml attributes from data set.
          // Result xml string will return old xml implementation when element table is not present.
          var xmlStr = GetXmlForWorkflowElementFromTable(selector, resultSet.Tables[0]);

          IQuarorioResult result = WorkflowStructureFactory.Create(_wfElementInterfaceType, xmlStr, out IWorkflowElement we);
          if (!result.Succeeded)
          {
            Logging.Log(result);
            continue;
          }

          // Filtering happens before the unit change, so rejected elements are never converted.
          if (!FilterWorkflowElement(selector, we))
          {
            GenericTrace.StaticTrace("Db", TraceLevels.Verbose, we.Name + " not accepted");
            continue;
          }

          // Unit conversion runs before default file types are set, and both must succeed before
          // the element is reported through Loading and added to the list.
          IWorkflowAccessor workflowAccessor = WorkflowAccessorFactory.CreateWorkflowAccessor();
          result = workflowAccessor.ChangeUnit(UnitUtils.GetScreenSizeUnit(selector),unit, unitCollection, we);
          if (!result.Succeeded)
          {
            Logging.Log(result);
            continue;
          }
          result = workflowAccessor.SetDefaultFileTypes(we);
          if (!result.Succeeded)
          {
            Logging.Log(result);
            continue;
          }
          Loading?.Invoke(we.Name);
          workflowElements.Add(we);
        }
        catch (Exception ex)
        {
          Logging.Log(ex);
        }
      }
      return QuarorioResultFactory.GetSuccess();
    }

    /// <summary>
    /// Builds a single WorkflowElements document holding the XML of every element of this table,
    /// with no hotfolder restriction.
    /// </summary>
    public bool GetWorkflowElements(IDbReadonly selector, DbUnit unitHlp, out string workflowElementXML)
    {
      try
      {
        workflowElementXML = string.Empty;
        DataSet workflowElements = GetWorkflowElementTableRows(selector, Guid.Empty);
        // Tables[0] is read without checking Tables.Count, so a set with no tables throws here and
        // is caught below, returning false.
        if (workflowElements == null || workflowElements.Tables[0].Rows.Count == 0)
          return false;

        var f2M = selector.Adaption.FieldCast.Item1;

        var writer = new XmlTextWriterString();
        writer.WriteStartDocument();
        writer.WriteStartElement("WorkflowElements");

        foreach (DataRow row in workflowElements.Tables[0].Rows)
        {
          Guid id = f2M.Cast<Guid>(row["ID"]);
          string xml;

          // One failed element aborts the whole document and returns false. A filtered element
          // comes back as true with empty XML and is simply left out.
          bool result = GetWorkflowElement(selector, unitHlp, id, out xml);
          if (!result)
          {
            workflowElements.Dispose();
            return result;
          }

          if (result && !string.IsNullOrEmpty(xml))
          {
            // Each element's XML is parsed and its root element written raw, so the XML
            // declaration is removed before nesting it.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            writer.WriteStartElement("workflowElementXML");
            writer.WriteRaw(doc.DocumentElement.OuterXml);
            writer.WriteEndElement();
          }
        }

        writer.WriteEndElement();
        writer.Close();

        workflowElementXML = writer.GetXml();
        workflowElements.Dispose();
        return true;
      }
      catch (Exception e)
      {
        Trace.TraceError("{0}: {1}: {2}", GetType(), nameof(GetWorkflowElements), e.Message);
        workflowElementXML = string.Empty;
        return false;
      }
    }

    /// <summary>
    /// Returns a workflowElementXml which has a specified workflowID
    /// </summary>
    /// <param name="workflowID">id of the workflow to retrieve</param>
    /// <param name="workflowElementXML">OUT parameter, contains the found workflowElement. Otherwise it is empty</param>
    /// <returns>false if anything went wrong or the workflowElement can't be created, otherwise true</returns>
    public bool GetWorkflowElement(IDbReadonly selector, DbUnit unitHlp, Guid workflowID, out string workflowElementXML)
    {
      // Parsing is tried up to three times; each try selects the row again, so a second attempt
      // can read a row that changed in the meantime.
      IWorkflowElement wfElement = null;

      try
      {
        workflowElementXML = string.Empty;

        int loopCount = 0;
        while (true)
        {
          loopCount++;
          QUARORIOTable workflowTable = new QUARORIOTable(_workflowElementTableName);
          workflowTable.AddGuidCondition("ID", workflowID);
          workflowTable.AddStringColumn(SpecificTableColumn);

          var workflow = selector.Select(workflowTable);
          // A missing row ends the call immediately with false, without retrying.
          if (workflow == null || workflow.Tables[0].Rows.Count == 0)
            return false;

          // Extract specific xml attributes from data set.
          // Result xml string will return old xml implementation when element table is not present.
          var xmlStr = GetXmlForWorkflowElementFromTable(selector, workflow.Tables[0]);

          var result = WorkflowStructureFactory.Create(_wfElementInterfaceType, xmlStr, out wfElement);
          if (!result.Succeeded)
          {
            if (loopCount >= 3)
              return false;
          }
          else
            break;
        }

        // A filtered-out element returns true with empty XML, so callers can tell it apart from a
        // failure.
        if (!FilterWorkflowElement(selector, wfElement))
        {
          workflowElementXML = string.Empty;
          return true;
        }

        // The steps that follow repeat those in the list overload: unit change, then default file
        // types, then serialization.
        var r = UnitUtils.GetUnit(selector, unitHlp, out var unit, out var unitCollection);
        if (!r.Succeeded)
          return false;

        IWorkflowAccessor workflowAccessor = WorkflowAccessorFactory.CreateWorkflowAccessor();
        r = workflowAccessor.ChangeUnit(UnitUtils.GetScreenSizeUnit(selector), unit, unitCollection, wfElement);
        if (!r.Succeeded)
          return false;

        r = workflowAccessor.SetDefaultFileTypes(wfElement);
        if (!r.Succeeded)
        {
          Logging.Log(r);
          return false;
        }

        string xml = string.Empty;
        r = workflowAccessor.GetWorkflowElementXml(_wfElementInterfaceType, wfElement, out xml);

        if (!r.Succeeded)
          return false;

        workflowElementXML = xml;
        return true;
      }
      catch (Exception e)
      {
        Trace.TraceError("{0}: {1}: {2}", GetType(), nameof(GetWorkflowElement), e.Message);
        workflowElementXML = string.Empty;
        return false;
      }
    }

    /// <summary>
    /// Update/inserts a specified IWorkflowElement to the Database
    /// </summary>
    /// <param name="workflowElementId">Specifies if it is an insert or update</param>
    /// <param name="workflowElement"></param>
    /// <returns>false if workflowElements is null or if any exception occured,otherwise true</returns>
    public bool SetWorkflowElement(IDbModify accessor, Guid workflowElementId, IWorkflowElement workflowElement)
    {
      try
      {
        // A null element is treated as nothing to store and reports success.
        if (workflowElement == null)
        {
          Trace.TraceWarning("{0}: {1}: {2}", GetType(), nameof(SetWorkflowElement), "Argument workflowElement is null.");
          return true;
        }

        string workflowXml = GenericXmlTypeClassSerializer.SaveXmlToString(workflowElement);
        // XML that cannot be serialized is also reported as success, and nothing is written to the
        // database.
        if (string.IsNullOrEmpty(workflowXml))
        {
          Trace.TraceWarning("{0}: {1}: {2}", GetType(), nameof(SetWorkflowElement), "Could not serialize IWorkflowElement.");
          return true;
        }

        var workflowElementTable = CreateWorkflowElementTable(workflowElementId, workflowXml, workflowElement);

        // An update is tried first; if no row is affected (result zero or less), the same table is
        // inserted instead. The -1 branch below is never reached, because -1 is already handled by
        // the first test.
        int result = accessor.Update(workflowElementTable);
        if (result <= 0)
        {
          result = accessor.Insert(workflowElementTable);
          if (result <= 0)
            return false;
        }
        else if (result == -1)
        {
          return false;
        }
        return true;
      }
      catch (Exception e)
      {
        Trace.TraceError("{0}: {1}: {2}", GetType(), nameof(SetWorkflowElement), e.Message);
        return false;
      }
    }

    /// <summary>
    /// Removes a specific workflowElement
    /// </summary>
    /// <param name="workflowElementID"></param>
    /// <returns>fals if anything went wrong, otherwise true</returns>
    public bool RemoveWorkflowElement(IDbModify accessor, Guid workflowElementID)
    {
      try
      {
        QUARORIOTable workflowElementTable = new QUARORIOTable(_workflowElementTableName);
        workflowElementTable.AddGuidCondition("ID", workflowElementID);

        // The row count is ignored, so deleting an ID that does not exist still reports success.
        int result = accessor.Delete(workflowElementTable);
        return true;
      }
      catch (Exception e)
      {
        Trace.TraceError("{0}: {1}: {2}", GetType(), nameof(RemoveWorkflowElement), e.Message);
        return false;
      }
    }
    #endregion

    #region Properties
    protected string WorkflowElementTableName
    {
      get { return _workflowElementTableName; }
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the GUID(s) for all specific <see cref="IWorkflowElement"/>'s.<br/>
    /// <param name="hotfolderId">if Guid.Empty, then every available type of IWorkflowElement is requested by the calling instance of WorkflableElementAccessBase (e.g. WorkflowAccess).</param>
    /// <para>WorkflowAccess: With a valid hotfolder id only the workflows of the specific hotfolder will be returned. Otherwise (Guid.Empty) all available workflows will be returned.</para>
    /// <para>Other possible implementations only returns the GUID for a single/unique identifier (e.g. only one printer can exist/is connected)</para>
    /// </summary>
    private DataSet GetWorkflowElementTableRows(IDbReadonly selector, Guid hotfolderId)
    {
      QUARORIOTable table = new QUARORIOTable(_workflowElementTableName);
      table.AddStringColumn("ID");

      // The hotfolder filter applies only when this instance reads the "Workflow" table; other
      // tables ignore hotfolderId.
      if (hotfolderId != Guid.Empty && _workflowElementTableName.Equals("Workflow"))
        table.AddGuidCondition("Hotfolder", hotfolderId);

      table.AddSortingColumn(_sortedByColumn);
      DataSet ds = selector.Select(table);
      return ds;
    }

    /// <summary>
    /// Some Clients needs not to filter certain elements (ColorCert, CaliColor, new CaliProof, Monitor)  
    /// </summary>
    private bool FilterWorkflowElement(IDbReadonly selector, IWorkflowElement workflowElement)
    {
      // Outside the ColorProof process everything is accepted and the subclass filter is never
      // called.
      return _sqlQueryClientProcess != ColorProofProductProcess.ColorProof || FilterWorkflowElementIntern(selector, workflowElement);
    }
    #endregion
  }
}
