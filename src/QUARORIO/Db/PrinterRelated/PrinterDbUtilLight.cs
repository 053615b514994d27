/*
 * Builds printer descriptions as XML strings from the Printer table and its related tables:
 * PrinterType, PaperSizeType, PaperSize, PaperType, PrintStatus and the per-printer paper
 * assignments. It also drains the per-printer action queue and edits printer XML in place.
 * GetPrinterXml is the main path: for each printer row it writes ID, name and status, then calls
 * WriteTypeNode to stream the type block. It splits the stored DefaultSettings with
 * GetDefaultPrinterSettings, and WritePaperNode fills the Paper node that the settings supplied.
 * Each step returns an IQuarorioResult, and the first failed step ends the whole call. Every query
 * converts raw column values through the adapter's FieldCast.Item1 caster.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Db.Entities;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Registry;
using QUARORIO.Tools.XML;
namespace QUARORIO.Db.PrinterRelated
{
  public class PrinterDbUtilLight
  {
    /// <summary>
    /// Selects a single printer when printerID is set, otherwise every printer of outputTypeID, and
    /// all printers when both are empty. Rows are newest LastQuery first. The empty string is the
    /// "not given" marker for hardware and overrideSettingsNode. When overrideSettingsNode has
    /// content, every printer gets that same settings XML instead of its own. The caller's string
    /// is never changed through this parameter. The result goes to printersXML only on success.
    /// </summary>
    public static IQuarorioResult GetPrinterXml(IDbReadonly selector, DbUnit unitHlp, Guid printerID, Guid outputTypeID, Guid jobPaperTypeID, Guid jobPaperSizeID, string hardware, string overrideSettingsNode, ref string printersXML, bool document)
    {
      QUARORIOTable table = new QUARORIOTable("Printer");
      // printerID wins over outputTypeID; only one condition is ever added.
      if (printerID != Guid.Empty)
      {
        table.AddGuidCondition("ID", printerID, Comparasion.equal);
      }
      else if (outputTypeID != Guid.Empty)
      {
        table.AddGuidCondition("Type", outputTypeID, Comparasion.equal);
      }
      table.AddSortingColumn("LastQuery", sortAscending: false);
      table.AddStringColumn("ID");
      table.AddStringColumn("Name");
      table.AddStringColumn("Type");
      table.AddStringColumn("Spooler");
      table.AddStringColumn("Comment");
      table.AddStringColumn("Common");
      table.AddStringColumn("Paper");
      table.AddStringColumn("Hardware");
      table.AddStringColumn("DefaultSettings");
      table.AddStringColumn("LabelXml");
      table.AddStringColumn("StripXml");
      table.AddStringColumn("ResponsibleService");
      DataSet printerDataSet = selector.Select(table);
      if (printerDataSet == null)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("DataSet empty"));
      }
      // Converter from provider column values to CLR types, shared by every read in this method
      // and by the helpers it calls.
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      string xml = null;
      XmlTextWriterString writer = new XmlTextWriterString();
      // Local helper that captures writer, so stored XML fragments are copied verbatim and NULL
      // columns add nothing.
      void WriteRawIfNotNull(string @if)
      {
        if (@if != null)
        {
          writer.WriteRaw(@if);
        }
      }
      try
      {
        // document chooses between a full XML document and a bare Printers element.
        if (document)
        {
          writer.WriteStartDocument();
        }
        writer.WriteStartElement("Printers");
        foreach (DataRow printer in printerDataSet.Tables[0].Rows)
        {
          // Per-row flags that let the row borrow a value from the database and then restore the
          // caller's "not given" state before the next row.
          bool clearExtraNode = false;
          bool resetHardware = false;
          writer.WriteStartElement("Printer");
          Guid printerId = fun.Cast<Guid>(printer["ID"]);
          writer.WriteElementString("ID", printerId.ToString());
          writer.WriteElementString("Name", fun.Cast<string>(printer["Name"]));
          (int, string) statusPart = GetPrintStatusPart(selector, printerId);
          int status = statusPart.Item1;
          string message = statusPart.Item2;
          writer.WriteElementString("Status", status.ToString());
          writer.WriteElementString("Message", message ?? string.Empty);
          // The Type block is streamed straight into writer, so on failure the writer is closed
          // and the half-written XML is dropped.
          IQuarorioResult res = WriteTypeNode(selector, fun.Cast<Guid>(printer["Type"]), unitHlp, writer);
          if (!res.Succeeded)
          {
            writer.Close();
            return res;
          }
          string spooler = fun.Cast<string>(printer["Spooler"]);
          if (spooler != null)
          {
            writer.WriteElementString("Spooler", spooler);
          }
          string comment = fun.Cast<string>(printer["Comment"]);
          if (comment != null)
          {
            writer.WriteElementString("Comment", comment);
          }
          // Common, LabelXml and StripXml hold ready-made XML and are written raw without
          // escaping, so their content must already be well-formed.
          WriteRawIfNotNull(fun.Cast<string>(printer["Common"]));
          WriteRawIfNotNull(fun.Cast<string>(printer["LabelXml"]));
          WriteRawIfNotNull(fun.Cast<string>(printer["StripXml"]));
          string defSettings = fun.Cast<string>(printer["DefaultSettings"]);
          if (defSettings == null)
          {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No default settings"));
          }
          string tmpSettingsNode = string.Empty;
          string tmpExtraNode = string.Empty;
          XmlNode outPaperNode;
          // Splits DefaultSettings into the Settings and Extra fragments and a live Paper node.
          // That node belongs to the parsed defaults document and is edited in place below.
          res = GetDefaultPrinterSettings(defSettings, ref tmpSettingsNode, ref tmpExtraNode, out outPaperNode);
          if (!res.Succeeded)
          {
            writer.Close();
            return res;
          }
          if (string.IsNullOrEmpty(overrideSettingsNode))
          {
            clearExtraNode = true;
            overrideSettingsNode = tmpSettingsNode;
          }
          // When the defaults carry no Paper node, an empty XmlDocument serves as template.
          // Because its name is not "Paper", WritePaperNode creates a Paper child under it, and
          // OuterXml then yields just that element.
          if (outPaperNode == null)
          {
            outPaperNode = new XmlDocument();
          }
          // The job's paper type and size, when non-empty, take precedence over the printer's own
          // Paper assignment.
          res = WritePaperNode(selector, unitHlp, printerId, fun.Cast<Guid>(printer["Paper"]), fun.Cast<Guid>(printer["Type"]), jobPaperTypeID, jobPaperSizeID, outPaperNode);
          if (!res.Succeeded)
          {
            writer.Close();
            return res;
          }
          // Same borrow-and-reset pattern as the settings: an empty hardware string means "use
          // this row's Hardware column" for the current row only.
          if (hardware.Length == 0)
          {
            resetHardware = true;
            hardware = fun.Cast<string>(printer["Hardware"]);
          }
          writer.WriteRaw(hardware);
          if (resetHardware)
          {
            hardware = string.Empty;
            resetHardware = false;
          }
          // The output order within each Printer is Hardware, Settings, Extra, then Paper.
          writer.WriteRaw(overrideSettingsNode);
          writer.WriteRaw(tmpExtraNode);
          if (outPaperNode != null)
          {
            writer.WriteRaw(outPaperNode.OuterXml);
          }
          string resService = fun.Cast<string>(printer["ResponsibleService"]);
          if (resService != null)
          {
            writer.WriteElementString("ResponsibleService", resService);
          }
          writer.WriteEndElement();
          if (clearExtraNode)
          {
            overrideSettingsNode = string.Empty;
            clearExtraNode = false;
          }
        }
        writer.WriteEndElement();
        if (document)
        {
          writer.WriteEndDocument();
        }
        writer.Close();
        // GetXml is read only after Close, so the writer has flushed every end tag.
        xml = writer.GetXml();
      }
      finally
      {
        writer?.Dispose();
      }
      // No matching printers yields null rather than an empty Printers element, even though the
      // element was built.
      if (printerDataSet.Tables[0].Rows.Count == 0)
      {
        printersXML = null;
      }
      else
      {
        // The raw XML passes through PrinterXmlProcessor.TransformXmlOnLoad before it is handed
        // back.
        printersXML = PrinterXmlProcessor.TransformXmlOnLoad(xml);
      }
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Lightweight listing of every printer, holding only ID, Name and the optional
    /// ResponsibleService, with the newest LastQuery first. The output is always a full XML
    /// document, and with no rows it is an empty Printers element.
    /// </summary>
    public static IQuarorioResult GetPrinterIdXml(IDbReadonly selector, ref string printersXML)
    {
      QUARORIOTable table = new QUARORIOTable("Printer");
      table.AddSortingColumn("LastQuery", sortAscending: false);
      table.AddStringColumn("ID");
      table.AddStringColumn("Name");
      table.AddStringColumn("ResponsibleService");
      DataSet printerDataSet = selector.Select(table);
      if (printerDataSet == null)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("DataSet empty"));
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      using (XmlTextWriterString writer = new XmlTextWriterString())
      {
        writer.WriteStartDocument();
        writer.WriteStartElement("Printers");
        foreach (DataRow printer in printerDataSet.Tables[0].Rows)
        {
          writer.WriteStartElement("Printer");
          Guid printerId = fun.Cast<Guid>(printer["ID"]);
          writer.WriteElementString("ID", printerId.ToString());
          writer.WriteElementString("Name", fun.Cast<string>(printer["Name"]));
          string resService = fun.Cast<string>(printer["ResponsibleService"]);
          if (resService != null)
          {
            writer.WriteElementString("ResponsibleService", resService);
          }
          writer.WriteEndElement();
        }
        writer.WriteEndDocument();
        printersXML = writer.GetXml();
      }
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Reads every queued action for printerId as an XML document and then deletes those queue rows
    /// and commits. Reading therefore consumes the queue. When no rows match, nothing is deleted
    /// and actionXML keeps the value the caller passed in.
    /// </summary>
    public static IQuarorioResult GetPrinterActionXml(IDbCommitableModify selector, Guid printerId, ref string actionXML)
    {
      QUARORIOTable table = new QUARORIOTable("JobTicketActionQueue");
      table.AddGuidCondition("PrinterId", printerId, Comparasion.equal);
      table.AddStringColumn("ActionId");
      table.AddStringColumn("PrinterId");
      table.AddStringColumn("Action");
      table.AddStringColumn("ActionXML");
      table.AddStringColumn("Timestamp");
      DataSet actionDataSet = selector.Select(table);
      // Only a null DataSet or table collection counts as an error; an empty table is a normal "no
      // actions" case.
      if (actionDataSet == null || actionDataSet.Tables == null)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("DataSet empty"));
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      using (XmlTextWriterString writer = new XmlTextWriterString())
      {
        writer.WriteStartDocument();
        writer.WriteStartElement("PrinterActions");
        if (actionDataSet.Tables[0].Rows.Count > 0)
        {
          foreach (DataRow action in actionDataSet.Tables[0].Rows)
          {
            writer.WriteStartElement("Action");
            Guid fiprinterId = fun.Cast<Guid>(action["PrinterId"]);
            writer.WriteElementString("PrinterId", fiprinterId.ToString());
            Guid firactId = fun.Cast<Guid>(action["ActionId"]);
            writer.WriteElementString("ActionId", firactId.ToString());
            writer.WriteElementString("ActionType", fun.Cast<string>(action["Action"]));
            writer.WriteElementString("ActionXML", fun.Cast<string>(action["ActionXML"]));
            writer.WriteElementString("Timestamp", fun.Cast<string>(action["Timestamp"]));
            writer.WriteEndElement();
          }
          // The document is finished and read only inside the row branch. This is why actionXML
          // stays unchanged when the queue is empty.
          writer.WriteEndDocument();
          actionXML = writer.GetXml();
          // Delete reuses the same table object, so its PrinterId condition limits the delete to
          // this printer's queue. Commit makes the removal permanent.
          selector.Delete(table);
          selector.Commit();
        }
      }
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Copies the FileOutSimulation block from the printer's stored DefaultSettings into the
    /// matching node of printersXml, editing the caller's node in place. When simulation ends up
    /// enabled, it also sets the printer's Settings Resolution and ResolutionUnit. A missing row,
    /// empty defaults, a missing node or malformed XML makes it return silently or after a trace
    /// message, with nothing thrown.
    /// </summary>
    public static void ApplyFileOutSimulation(IDbReadonly selector, Guid printerID, XmlNode printersXml)
    {
      QUARORIOTable tableRead = new QUARORIOTable("Printer");
      tableRead.AddGuidCondition("ID", printerID, Comparasion.equal);
      tableRead.AddStringColumn("DefaultSettings");
      DataSet printers = selector.Select(tableRead);
      if (printers == null || printers.Tables[0].Rows.Count == 0)
      {
        return;
      }
      string defSettings = selector.Adaption.FieldCast.Item1.Cast<string>(printers.Tables[0].Rows[0]["DefaultSettings"]);
      if (string.IsNullOrEmpty(defSettings))
      {
        return;
      }
      bool bEnable;
      double resolution;
      string outputPath;
      try
      {
        XmlDocument docDefault = new XmlDocument();
        docDefault.LoadXml(defSettings);
        _ = docDefault.DocumentElement;
        // XmlTool paths use "|" to step into child elements.
        string fsPath = "Extra|PrinterSpecifics|FileOutSimulation";
        XmlNode fsDefaultRoot = XmlTool.GetXmlNode(docDefault.DocumentElement, fsPath);
        if (fsDefaultRoot == null)
        {
          return;
        }
        // Defaults when the stored block lacks a value: disabled, 300 DPI, and whatever
        // ReadXmlNode returns for a missing OutputPath.
        bEnable = XmlTool.ReadXmlNodeBool(fsDefaultRoot, "Enabled", defValue: false);
        resolution = XmlTool.ReadXmlNodeDouble(fsDefaultRoot, "ResolutionDPI", 300.0);
        outputPath = XmlTool.ReadXmlNode(fsDefaultRoot, "OutputPath");
      }
      catch (XmlException exc)
      {
        Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {exc.Message}");
        return;
      }
      // Simulation is forced off whenever the current user's Common\Test registry value reads as
      // "0", with "0" passed as the third argument. The stored Enabled flag only takes effect when
      // that value is something else.
      if (RegTool.ReadRegistryStringCurrentUser("SOFTWARE\\QUARORIO\\Common", "Test", "0") == "0")
      {
        bEnable = false;
      }
      try
      {
        // The target node must already exist in printersXml, for example as produced by
        // GetPrinterXml with its Extra fragment. This method does not create it.
        XmlNode fsNode = XmlTool.GetXmlNode(printersXml, "Printers/Printer|Extra|PrinterSpecifics|FileOutSimulation");
        if (fsNode == null)
        {
          return;
        }
        XmlTool.WriteXmlNodeBool(fsNode, "Enabled", bEnable);
        XmlTool.WriteXmlNode(fsNode, "ResolutionDPI", XmlConvert.ToString(resolution));
        XmlTool.WriteXmlNode(fsNode, "OutputPath", outputPath);
        // Example: ResolutionDPI 600 with simulation enabled writes "600" into Settings/Resolution
        // and a fixed GUID into Settings/ResolutionUnit/ID. Each failed step logs and stops, so
        // later writes are skipped.
        if (bEnable)
        {
          XmlNode printerSettings = XmlTool.GetXmlNode(printersXml, "Printers/Printer|Settings");
          if (printerSettings == null)
          {
            Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {"Get Printer|Settings node failed."}");
            return;
          }
          if (!XmlTool.WriteXmlNode(printerSettings, "Resolution", XmlConvert.ToString(resolution)))
          {
            Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {"Write Resolution failed."}");
            return;
          }
          XmlNode resolutionUnit = XmlTool.GetXmlNode(printerSettings, "ResolutionUnit");
          if (resolutionUnit == null)
          {
            Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {"Get ResolutionUnit node failed."}");
            return;
          }
          if (!XmlTool.WriteXmlNode(resolutionUnit, "ID", XmlConvert.ToGuid("7075b751-7ee7-49fa-8ac1-9c8b120ddbc7").ToString()))
          {
            Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {"Write DPI failed."}");
          }
        }
      }
      catch (XmlException exc2)
      {
        Trace.TraceError($"{"PrinterDbUtilLight"}: {"CheckFileOutSimulation"}: {exc2.Message}");
      }
    }
    /// <summary>
    /// Returns the printer's Extra fragment from DefaultSettings as a string. It returns an empty
    /// string when the printer row is missing or when the defaults are empty or cannot be parsed.
    /// </summary>
    public static string GetPrinterSpecifics(IDbReadonly selector, Guid printerID)
    {
      QUARORIOTable table = new QUARORIOTable("Printer");
      table.AddGuidCondition("ID", printerID, Comparasion.equal);
      table.AddStringColumn("DefaultSettings");
      DataSet printerDataSet = selector.Select(table);
      if (printerDataSet == null || printerDataSet.Tables[0].Rows.Count == 0)
      {
        return string.Empty;
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      string defSettingsNode = string.Empty;
      string extraNode = string.Empty;
      XmlNode paperNode;
      if (!GetDefaultPrinterSettings(fun.Cast<string>(printerDataSet.Tables[0].Rows[0]["DefaultSettings"]), ref defSettingsNode, ref extraNode, out paperNode).Succeeded)
      {
        return string.Empty;
      }
      return extraNode;
    }
    /// <summary>
    /// Writes orientation and the two borderless flags under JobSettings/Placeholder, creating both
    /// levels as needed. The booleans are stored lowercase, as "true" or "false".
    /// printerAdvancedXML is replaced only on success, and empty input or unparsable XML returns
    /// false with the string left as it was.
    /// </summary>
    public static bool SetOrientationAndBorderless(string orientation, bool borderlessHor, bool borderlessVer, ref string printerAdvancedXML)
    {
      if (string.IsNullOrEmpty(printerAdvancedXML))
      {
        return false;
      }
      XmlDocument ppmDoc = new XmlDocument();
      try
      {
        ppmDoc.LoadXml(printerAdvancedXML);
        XmlNode jobSettingsNode = XmlTool.SelectOrCreateSubnode(XmlTool.SelectOrCreateSubnode(ppmDoc.DocumentElement, "JobSettings"), "Placeholder");
        XmlTool.WriteXmlNode(jobSettingsNode, "PaperOrientation", orientation);
        XmlTool.WriteXmlNode(jobSettingsNode, "HorzBorderless", borderlessHor.ToString().ToLower());
        XmlTool.WriteXmlNode(jobSettingsNode, "VerticalBorderless", borderlessVer.ToString().ToLower());
      }
      catch (XmlException exc)
      {
        Trace.TraceError($"{"PrinterDbUtilLight"}: {"SetOrientationAndBorderless"}: {exc.Message}");
        return false;
      }
      // InnerXml of the document holds the whole re-serialized XML, including the edits above.
      printerAdvancedXML = ppmDoc.InnerXml;
      return true;
    }
    /// <summary>
    /// Resolves the printer's paper in two hops: Printer.Paper gives a PaperSizeType ID, and that
    /// row gives the Size and Type IDs. Both outputs are set to Guid.Empty first, so they stay
    /// empty when either lookup finds no row.
    /// </summary>
    public static IQuarorioResult GetPrinterSizeID(IDbReadonly selector, Guid printerID, out Guid printerPaperTypeID, out Guid printerPaperSizeID)
    {
      printerPaperTypeID = Guid.Empty;
      printerPaperSizeID = Guid.Empty;
      QUARORIOTable tableRead = new QUARORIOTable("Printer");
      tableRead.AddGuidCondition("ID", printerID, Comparasion.equal);
      tableRead.AddStringColumn("Paper");
      DataSet printerSizes = selector.Select(tableRead);
      if (printerSizes == null || printerSizes.Tables[0].Rows.Count == 0)
      {
        return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      Guid printerPaperTypeSizeID = fun.Cast<Guid>(printerSizes.Tables[0].Rows[0]["Paper"]);
      QUARORIOTable paperSize = new QUARORIOTable("PaperSizeType");
      paperSize.AddGuidCondition("ID", printerPaperTypeSizeID, Comparasion.equal);
      paperSize.AddStringColumn("Size");
      paperSize.AddStringColumn("Type");
      DataSet printerPaperSizes = selector.Select(paperSize);
      if (printerPaperSizes == null || printerPaperSizes.Tables[0].Rows.Count == 0)
      {
        return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
      }
      printerPaperSizeID = fun.Cast<Guid>(printerPaperSizes.Tables[0].Rows[0]["Size"]);
      printerPaperTypeID = fun.Cast<Guid>(printerPaperSizes.Tables[0].Rows[0]["Type"]);
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Maps every printer row to a PoolPrinter, newest LastQuery first. Returns null only when the
    /// select itself returns null, and an empty list when there are no printers.
    /// </summary>
    public static List<PoolPrinter> GetPrinterDataFromDB(IDbReadonly selector)
    {
      List<PoolPrinter> printerList = new List<PoolPrinter>();
      QUARORIOTable tableRead = new QUARORIOTable("Printer");
      tableRead.AddSortingColumn("LastQuery", sortAscending: false);
      tableRead.AddStringColumn("ID");
      tableRead.AddStringColumn("Name");
      tableRead.AddStringColumn("ResponsibleService");
      DataSet printerDataSet = selector.Select(tableRead);
      if (printerDataSet == null)
      {
        return null;
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      foreach (DataRow printer in printerDataSet.Tables[0].Rows)
      {
        PoolPrinter prnItem = new PoolPrinter
        {
          Id = fun.Cast<Guid>(printer["ID"]),
          Name = fun.Cast<string>(printer["Name"]),
          ResponsibleService = fun.Cast<string>(printer["ResponsibleService"])
        };
        printerList.Add(prnItem);
      }
      return printerList;
    }
    /// <summary>
    /// Reads the first PrintStatus row for the printer. With no row, or a null DataSet, the result
    /// is the default tuple (0, null).
    /// </summary>
    private static (int status, string message) GetPrintStatusPart(IDbReadonly selector, Guid curPrtrID)
    {
      QUARORIOTable table = new QUARORIOTable("PrintStatus");
      table.AddGuidCondition("Printer", curPrtrID, Comparasion.equal);
      table.AddNumericColumn("Status");
      table.AddStringColumn("Message");
      DataSet statusDataSet = selector.Select(table);
      if (statusDataSet != null)
      {
        IDbField2Model fun = selector.Adaption.FieldCast.Item1;
        if (statusDataSet.Tables[0].Rows.Count > 0)
        {
          DataRow statusRow = statusDataSet.Tables[0].Rows[0];
          return (status: fun.Cast<int>(statusRow["Status"]), message: fun.Cast<string>(statusRow["Message"]));
        }
      }
      return default((int, string));
    }
    /// <summary>
    /// Fills targetNodeTemplate's Paper node with size, type and advanced paper XML. A non-empty
    /// job ID wins, and each empty one falls back to the PaperSizeType row named by paperID. Each
    /// missing row or assignment returns a distinct error before any XML is touched.
    /// </summary>
    private static IQuarorioResult WritePaperNode(IDbReadonly selector, DbUnit unitHlp, Guid printerID, Guid paperID, Guid printerTypeID, Guid jobPaperID, Guid jobSizeID, XmlNode targetNodeTemplate)
    {
      Guid paperSizeID = jobSizeID;
      Guid paperTypeID = jobPaperID;
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      // Both job IDs set means the PaperSizeType row is never read, and paperID is then used only
      // as the written Paper/ID.
      if (paperSizeID == Guid.Empty || paperTypeID == Guid.Empty)
      {
        QUARORIOTable paperType = new QUARORIOTable("PaperSizeType");
        paperType.AddGuidCondition("ID", paperID, Comparasion.equal);
        paperType.AddStringColumn("Size");
        paperType.AddStringColumn("Type");
        DataSet printerPaperType = selector.Select(paperType);
        if (printerPaperType == null || printerPaperType.Tables[0].Rows.Count == 0)
        {
          return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid paper size type"));
        }
        if (paperSizeID == Guid.Empty)
        {
          paperSizeID = fun.Cast<Guid>(printerPaperType.Tables[0].Rows[0]["Size"]);
        }
        if (paperTypeID == Guid.Empty)
        {
          paperTypeID = fun.Cast<Guid>(printerPaperType.Tables[0].Rows[0]["Type"]);
        }
      }
      QUARORIOTable paperSize = new QUARORIOTable("PaperSize");
      paperSize.AddGuidCondition("ID", paperSizeID, Comparasion.equal);
      paperSize.AddStringColumn("Name");
      paperSize.AddNumericColumn("Roll");
      paperSize.AddNumericColumn("UserDefined");
      paperSize.AddNumericColumn("Width");
      paperSize.AddNumericColumn("Height");
      paperSize.AddStringColumn("Unit");
      DataSet printerPaperSizeType = selector.Select(paperSize);
      if (printerPaperSizeType == null || printerPaperSizeType.Tables[0].Rows.Count == 0)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid paper size"));
      }
      QUARORIOTable paperType2 = new QUARORIOTable("PaperType");
      paperType2.AddGuidCondition("ID", paperTypeID, Comparasion.equal);
      paperType2.AddStringColumn("Name");
      paperType2.AddStringColumn("NewPaperName");
      paperType2.AddNumericColumn("UserDefined");
      DataSet printerPaperTypeName = selector.Select(paperType2);
      if (printerPaperTypeName == null || printerPaperTypeName.Tables[0].Rows.Count == 0)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid paper type"));
      }
      string paperAdvXML;
      // A printer-specific paper assignment takes precedence. The printer type's assignment is the
      // fallback, and when neither exists the paper type counts as unsupported on this printer.
      PrinterPaper printerPaper = DbPrinterPaper.Get(selector, printerID, printerTypeID, paperTypeID);
      if (printerPaper == null)
      {
        PrinterTypePaperAssignment typePaper = DbPrinterTypePaper.Get(selector, printerTypeID, paperTypeID);
        if (typePaper == null)
        {
          return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid paper type in printer"));
        }
        paperAdvXML = typePaper.AdvancedXml;
      }
      else
      {
        paperAdvXML = printerPaper.AdvancedXml;
      }

      // The template is either a Paper element itself, as taken from the defaults, or a container
      // that gets a Paper child.
      XmlNode paperNode = targetNodeTemplate;
      if (targetNodeTemplate.Name != "Paper")
      {
        paperNode = XmlTool.SelectOrCreateSubnode(targetNodeTemplate, "Paper");
      }
      // PaperOrientation is looked up relative to the template, not the Paper child, so a
      // container template without that child leaves orientation unset.
      XmlNode paperOrientation = XmlTool.GetXmlNode(targetNodeTemplate, "PaperOrientation");
      bool isRoll = fun.Cast<bool>(printerPaperSizeType.Tables[0].Rows[0]["Roll"]);
      XmlTool.SelectOrCreateSubnode(paperNode, "ID").InnerText = paperID.ToString();
      XmlNode paperSizeNode = XmlTool.SelectOrCreateSubnode(paperNode, "Size");
      XmlTool.SelectOrCreateSubnode(paperSizeNode, "Size").InnerText = paperSizeID.ToString();
      XmlTool.SelectOrCreateSubnode(paperSizeNode, "Name").InnerText = fun.Cast<string>(printerPaperSizeType.Tables[0].Rows[0]["Name"]);
      XmlTool.SelectOrCreateSubnode(paperSizeNode, "Roll").InnerText = isRoll.ToString();
      XmlTool.SelectOrCreateSubnode(paperSizeNode, "UserDefined").InnerText = fun.Cast<bool>(printerPaperSizeType.Tables[0].Rows[0]["UserDefined"]).ToString();
      // Landscape swaps the stored dimensions for sheet paper only. Example: a 210 × 297 sheet
      // becomes Width 297 and Height 210, while a roll keeps its width regardless of orientation.
      if (!isRoll && paperOrientation != null && paperOrientation.InnerText == "Landscape")
      {
        XmlTool.SelectOrCreateSubnode(paperSizeNode, "Width").InnerText = XmlConvert.ToString(fun.Cast<double>(printerPaperSizeType.Tables[0].Rows[0]["Height"]));
        XmlTool.SelectOrCreateSubnode(paperSizeNode, "Height").InnerText = XmlConvert.ToString(fun.Cast<double>(printerPaperSizeType.Tables[0].Rows[0]["Width"]));
      }
      else
      {
        XmlTool.SelectOrCreateSubnode(paperSizeNode, "Width").InnerText = XmlConvert.ToString(fun.Cast<double>(printerPaperSizeType.Tables[0].Rows[0]["Width"]));
        // Height is nullable on this path, so a row with no height writes no Height element.
        double? paperHeight = fun.Cast<double?>(printerPaperSizeType.Tables[0].Rows[0]["Height"]);
        if (paperHeight.HasValue)
        {
          XmlTool.SelectOrCreateSubnode(paperSizeNode, "Height").InnerText = XmlConvert.ToString(paperHeight.Value);
        }
      }
      XmlNode unitNode = XmlTool.SelectOrCreateSubnode(paperSizeNode, "Unit");
      Guid unitID = fun.Cast<Guid>(printerPaperSizeType.Tables[0].Rows[0]["Unit"]);
      XmlTool.SelectOrCreateSubnode(unitNode, "ID").InnerText = unitID.ToString();
      // Unit/Name is the unit's length sign from DbUnit rather than a name stored in the database.
      XmlTool.SelectOrCreateSubnode(unitNode, "Name").InnerText = unitHlp.GetUnitEntry(unitID).LengthSign.ToString();
      XmlNode paperTypeNode = XmlTool.SelectOrCreateSubnode(paperNode, "Type");
      XmlTool.SelectOrCreateSubnode(paperTypeNode, "ID").InnerText = paperTypeID.ToString();
      XmlNode newPaperName = XmlTool.SelectSingleNode(paperNode, "NewPaperNameInUse");
      string newPaperNameValue = fun.Cast<string>(printerPaperTypeName.Tables[0].Rows[0]["NewPaperName"]);
      // The alternative paper name is used only when the existing Paper node carries
      // NewPaperNameInUse parsing as true and the database holds a non-empty NewPaperName.
      // Otherwise the regular Name is written.
      if (newPaperName != null && bool.TryParse(newPaperName.InnerText, out var bInUse) && bInUse && !string.IsNullOrEmpty(newPaperNameValue))
      {
        XmlTool.SelectOrCreateSubnode(paperTypeNode, "Name").InnerText = newPaperNameValue;
      }
      else
      {
        XmlTool.SelectOrCreateSubnode(paperTypeNode, "Name").InnerText = fun.Cast<string>(printerPaperTypeName.Tables[0].Rows[0]["Name"]);
      }
      XmlTool.SelectOrCreateSubnode(paperTypeNode, "UserDefined").InnerText = fun.Cast<bool>(printerPaperTypeName.Tables[0].Rows[0]["UserDefined"]).ToString();
      // The advanced XML is appended as a fragment after the generated children.
      if (!string.IsNullOrEmpty(paperAdvXML))
      {
        XmlTool.AddXmlFragment(paperNode, paperAdvXML);
      }
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Streams a Type element for the printer type into the caller's writer: name, the
    /// HasSheet/HasRoll/borderless/copies flags, optional size and margin values, and the unit ID
    /// with its length sign. It returns an error, writing nothing, when no PrinterType row matches
    /// typeID.
    /// </summary>
    private static IQuarorioResult WriteTypeNode(IDbReadonly selector, Guid typeID, DbUnit unitHlp, XmlTextWriterString writer)
    {
      // NULL measures are left out entirely rather than written as empty elements. XmlConvert
      // gives culture-independent numbers.
      void WriteElementIfNotNull(string elementName, double? value)
      {
        if (value.HasValue)
        {
          writer.WriteElementString(elementName, XmlConvert.ToString(value.Value));
        }
      }
      QUARORIOTable typeTable = new QUARORIOTable("PrinterType");
      typeTable.AddGuidCondition("ID", typeID, Comparasion.equal);
      typeTable.AddStringColumn("Name");
      typeTable.AddNumericColumn("HasSheet");
      typeTable.AddNumericColumn("SheetMaxWidth");
      typeTable.AddNumericColumn("SheetMaxHeight");
      typeTable.AddNumericColumn("SheetMarginLeft");
      typeTable.AddNumericColumn("SheetMarginRight");
      typeTable.AddNumericColumn("SheetMarginTop");
      typeTable.AddNumericColumn("SheetMarginBottom");
      typeTable.AddNumericColumn("HasRoll");
      typeTable.AddNumericColumn("RollMaxWidth");
      typeTable.AddNumericColumn("RollMarginLeft");
      typeTable.AddNumericColumn("RollMarginRight");
      typeTable.AddNumericColumn("RollMarginTop");
      typeTable.AddNumericColumn("RollMarginBottom");
      typeTable.AddNumericColumn("HasHorizontalBorderless");
      typeTable.AddNumericColumn("BorderlessMarginLeft");
      typeTable.AddNumericColumn("BorderlessMarginRight");
      typeTable.AddNumericColumn("HasVerticalBorderless");
      typeTable.AddNumericColumn("BorderlessMarginTop");
      typeTable.AddNumericColumn("BorderlessMarginBottom");
      typeTable.AddNumericColumn("HasCopies");
      typeTable.AddStringColumn("Unit");
      DataSet printerTypeNode = selector.Select(typeTable);
      if (printerTypeNode == null || printerTypeNode.Tables[0].Rows.Count == 0)
      {
        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid unit"));
      }
      IDbField2Model fun = selector.Adaption.FieldCast.Item1;
      DataRow typeRow = printerTypeNode.Tables[0].Rows[0];
      // Each Type element is closed here, so the caller's writer is balanced again after success.
      writer.WriteStartElement("Type");
      writer.WriteElementString("ID", typeID.ToString());
      writer.WriteElementString("Name", fun.Cast<string>(typeRow["Name"]));
      writer.WriteElementString("HasSheet", fun.Cast<bool>(typeRow["HasSheet"]).ToString());
      WriteElementIfNotNull("SheetMaxWidth", fun.Cast<double?>(typeRow["SheetMaxWidth"]));
      WriteElementIfNotNull("SheetMaxHeight", fun.Cast<double?>(typeRow["SheetMaxHeight"]));
      WriteElementIfNotNull("SheetMarginLeft", fun.Cast<double?>(typeRow["SheetMarginLeft"]));
      WriteElementIfNotNull("SheetMarginRight", fun.Cast<double?>(typeRow["SheetMarginRight"]));
      WriteElementIfNotNull("SheetMarginTop", fun.Cast<double?>(typeRow["SheetMarginTop"]));
      WriteElementIfNotNull("SheetMarginBottom", fun.Cast<double?>(typeRow["SheetMarginBottom"]));
      writer.WriteElementString("HasRoll", fun.Cast<bool>(typeRow["HasRoll"]).ToString());
      WriteElementIfNotNull("RollMaxWidth", fun.Cast<double?>(typeRow["RollMaxWidth"]));
      WriteElementIfNotNull("RollMarginLeft", fun.Cast<double?>(typeRow["RollMarginLeft"]));
      WriteElementIfNotNull("RollMarginRight", fun.Cast<double?>(typeRow["RollMarginRight"]));
      WriteElementIfNotNull("RollMarginTop", fun.Cast<double?>(typeRow["RollMarginTop"]));
      WriteElementIfNotNull("RollMarginBottom", fun.Cast<double?>(typeRow["RollMarginBottom"]));
      writer.WriteElementString("HasHorizontalBorderless", fun.Cast<bool>(typeRow["HasHorizontalBorderless"]).ToString());
      WriteElementIfNotNull("BorderlessMarginLeft", fun.Cast<double?>(typeRow["BorderlessMarginLeft"]));
      WriteElementIfNotNull("BorderlessMarginRight", fun.Cast<double?>(typeRow["BorderlessMarginRight"]));
      writer.WriteElementString("HasVerticalBorderless", fun.Cast<bool>(typeRow["HasVerticalBorderless"]).ToString());
      WriteElementIfNotNull("BorderlessMarginTop", fun.Cast<double?>(typeRow["BorderlessMarginTop"]));
      WriteElementIfNotNull("BorderlessMarginBottom", fun.Cast<double?>(typeRow["BorderlessMarginBottom"]));
      writer.WriteElementString("HasCopies", fun.Cast<bool>(typeRow["HasCopies"]).ToString());
      Guid unitID = fun.Cast<Guid>(typeRow["Unit"]);
      writer.WriteStartElement("Unit");
      writer.WriteElementString("ID", unitID.ToString());
      writer.WriteElementString("Name", unitHlp.GetUnitEntry(unitID).LengthSign.ToString());
      writer.WriteEndElement();
      writer.WriteEndElement();
      return QuarorioResultFactory.GetSuccess();
    }
    /// <summary>
    /// Parses DefaultSettings and returns its Settings and Extra children as strings and its Paper
    /// child as a live node of the parsed document. An empty input or any parse exception gives an
    /// error result. In that case paperNode is null and the ref strings keep whatever they held
    /// before the failing step.
    /// </summary>
    private static IQuarorioResult GetDefaultPrinterSettings(string defSettings, ref string settingsNode, ref string extraNode, out XmlNode paperNode)
    {
      paperNode = null;
      if (string.IsNullOrEmpty(defSettings))
      {
        return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Printer defaults"));
      }
      XmlDocument xd = new XmlDocument();
      try
      {
        xd.LoadXml(defSettings);
        XmlElement xmlRoot = xd.DocumentElement;
        // The caller relies on these exact child names under the root; a child that is absent
        // yields whatever XmlTool returns for a missing node.
        settingsNode = XmlTool.GetXmlNodeString(xmlRoot, "Settings");
        extraNode = XmlTool.GetXmlNodeString(xmlRoot, "Extra");
        paperNode = XmlTool.GetXmlNode(xmlRoot, "Paper");
      }
      catch (Exception exc)
      {
        return QuarorioResultFactory.GetErrorFromException(exc);
      }
      return QuarorioResultFactory.GetSuccess();
    }
  }
}
