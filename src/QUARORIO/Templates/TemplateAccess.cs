/*
 * Stores and reads workflow templates as XML text in the Templates table, keyed by ID and filtered
 * by a Type column that holds the template's root element name. The read methods first use their
 * ref string as the Type filter and then overwrite it with the result, so callers must pass the
 * type name in. SetTemplate parses the XML and adds a Name column when
 * Workflow.WorkflowStructureFactory returns an instance. It then writes the row by trying an
 * update first and an insert second. Each internal method catches exceptions, traces them and
 * reports false.
 */
#define TRACE
using System;
using System.Xml;
using System.Text;
using System.Data;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Templates {
  internal static class TemplateAccess {
    const string _TemplateTableName = "Templates";

    /// <summary>
    /// Finds all templates whose Type equals the incoming templateXML, loads each one's Xml through
    /// GetTemplate and combines them as Templates/templateXML/root. If any single load fails, false
    /// is returned and templateXML still holds the type name; after an exception it is set to
    /// empty.
    /// </summary>
    internal static bool GetTemplates(Db.IDbReadonly selector, ref string templateXML) {
      try {
        Db.QUARORIOTable tableRef = new Db.QUARORIOTable(_TemplateTableName);
        tableRef.AddStringCondition("Type", templateXML, Db.Comparasion.equal, true);
        tableRef.AddStringColumn("Xml");
        tableRef.AddStringColumn("ID");

        DataSet oTemplates = selector.Select(tableRef);
        if (oTemplates == null || oTemplates.Tables[0].Rows.Count == 0) {
          return false;
        }

        CPTypes.DB.IDbField2Model iDbCaster = selector.Adaption.FieldCast.Item1;
        StringBuilder sb = new StringBuilder();

        Tools.XML.XmlTextWriterString oWriter = new Tools.XML.XmlTextWriterString();
        oWriter.WriteStartDocument();
        oWriter.WriteStartElement(_TemplateTableName);
        foreach (DataRow dataRow in oTemplates.Tables[0].Rows) {
          Guid templateID = iDbCaster.Cast<Guid>(dataRow["ID"]);
          // A fresh copy of the type name is needed because GetTemplate overwrites its ref
          // argument with the loaded XML.
          string oneTemplateXML = templateXML;
          bool tipi = GetTemplate(selector, templateID, ref oneTemplateXML);
          if (tipi == false) {
            return tipi;
          }

          XmlDocument oTempXml = new XmlDocument();
          oTempXml.LoadXml(oneTemplateXML);
          oWriter.WriteStartElement("templateXML");
          // The document element is written raw, so any XML declaration in the stored text is
          // dropped and the markup is not escaped again.
          oWriter.WriteRaw(oTempXml.DocumentElement.OuterXml);
          oWriter.WriteEndElement();
        }
        oWriter.WriteEndElement();
        oWriter.Close();
        templateXML = oWriter.GetXml();

        return true;
      } catch (System.Exception e) {
        global::BasicTools.TraceBase<Db.Utilities.DbEntity<QUARORIO.Nesting.NestingTemplate>>.StaticTrace(e, "GetTemplates");
        templateXML = String.Empty;
        return false;
      }
    }

    /// <summary>
    /// Returns the Xml of the first row matching both templateID and the type name passed in
    /// templateXML; no match gives false with templateXML unchanged.
    /// </summary>
    internal static bool GetTemplate(Db.IDbReadonly selector, Guid templateID, ref string templateXML) {
      try {
        Db.QUARORIOTable tableRef = new Db.QUARORIOTable(_TemplateTableName);
        tableRef.AddGuidCondition("ID", templateID, Db.Comparasion.equal, true);
        tableRef.AddStringCondition("Type", templateXML, Db.Comparasion.equal, true);
        tableRef.AddStringColumn("Xml");

        DataSet oTemplates = selector.Select(tableRef);
        if (oTemplates == null || oTemplates.Tables[0].Rows.Count == 0) {
          return false;
        }

        CPTypes.DB.IDbField2Model iDbCaster = selector.Adaption.FieldCast.Item1;
        DataRow row = oTemplates.Tables[0].Rows[0];
        templateXML = iDbCaster.Cast<String>(row["Xml"]);

        return true;
      } catch (System.Exception e) {
        global::BasicTools.TraceBase<Db.Utilities.DbEntity<QUARORIO.Nesting.NestingTemplate>>.StaticTrace(e, "GetTemplate");
        templateXML = String.Empty;
        return false;
      }
    }

    /// <summary>
    /// An empty templateXML is only traced and counts as success. Malformed XML throws in LoadXml
    /// and ends as false through the catch.
    /// </summary>
    internal static bool SetTemplate(Db.IDbModify accessor, Guid templateID, string templateXML) {
      try {
        IQuarorioResult result = QuarorioResultFactory.GetCustomError(Db.Properties.Resources.CouldNoSerializeXml);


        if (String.IsNullOrEmpty(templateXML)) {
          global::BasicTools.TraceBase<Db.Utilities.DbEntity<QUARORIO.Nesting.NestingTemplate>>.StaticTrace(
            global::BasicTools.Logging.TraceLevels.Error, "SetTemplate: Argument templateXML is empty");
          return true;
        }

        IQuarorioResult intermediate;
        XmlDocument oTempXml = new XmlDocument();
        oTempXml.LoadXml(templateXML);
        XmlElement rootElement = oTempXml.DocumentElement;
        Db.QUARORIOTable templateTable = CreateTemplateTable(templateID, templateXML);

        Types.IWorkflowElement objectInstance;
        // A failed factory result does not stop the write; Name is added only when an instance
        // came back.
        if (
          !(intermediate = Workflow.WorkflowStructureFactory.Create(
            rootElement.Name.ToString(), templateXML, out objectInstance)).Succeeded) {
          result.NestedResults.Add(intermediate);
        }

        if (objectInstance != null) {
          FillTemplateDeserializedInstance(objectInstance, templateTable);
        }

        FillTemplateTableFromXml(templateXML, templateTable);
        // Only a failed database write makes the method return false.
        if (!(intermediate = WriteTableToDatabaseTable(accessor, templateTable)).Succeeded) {
          result.NestedResults.Add(intermediate);
          return false;
        }

        return true;
      } catch (Exception e) {
        global::BasicTools.TraceBase<Db.Utilities.DbEntity<QUARORIO.Nesting.NestingTemplate>>.StaticTrace(e, "SetTemplate");
        return false;
      }
    }

    /// <summary>
    /// Deletes by ID and returns true even when no row matched.
    /// </summary>
    internal static bool RemoveTemplate(Db.IDbModify accessor, Guid templateID) {
      try {
        var result = QuarorioResultFactory.GetError(QuarorioResultType.Success);
        Db.QUARORIOTable templateTable = new Db.QUARORIOTable(_TemplateTableName);
        templateTable.AddGuidCondition("ID", templateID, Db.Comparasion.equal, true);

        int count = accessor.Delete(templateTable);
        return true;
      } catch (Exception e) {
        global::BasicTools.TraceBase<Db.Utilities.DbEntity<QUARORIO.Nesting.NestingTemplate>>.StaticTrace(e, "RemoveTemplate");
        return false;
      }
    }
    #region privtae stuff

    /// <summary>
    /// The same table object carries ID both as a value and as a condition, so
    /// WriteTableToDatabaseTable can use it for an update and, failing that, for an insert.
    /// </summary>
    private static Db.QUARORIOTable CreateTemplateTable(Guid templateID, String templateXML) {
      Db.QUARORIOTable templateTable = new Db.QUARORIOTable(_TemplateTableName);
      templateTable.AddStringColumn("ID", templateID);

      templateTable.AddGuidCondition("ID", templateID, Db.Comparasion.equal, true);
      templateTable.AddStringColumn("Xml", templateXML);
      return templateTable;
    }

    private static void FillTemplateDeserializedInstance(QUARORIO.Types.IWorkflowElement template,
      Db.QUARORIOTable templateTable) {
      templateTable.AddStringColumn("Name", template.Name);
    }

    /// <summary>
    /// Type is the root element name, the same value the read methods filter on.
    /// </summary>
    static void FillTemplateTableFromXml(string template, Db.QUARORIOTable templateTable) {
      XmlDocument oTempXml = new XmlDocument();
      oTempXml.LoadXml(template);
      XmlElement rootElement = oTempXml.DocumentElement;
      templateTable.AddStringColumn("Type", rootElement.Name.ToString());
    }

    /// <summary>
    /// Tries an update first. A count of zero or less means no existing row, so the same table is
    /// inserted instead, and a failed insert returns an error result.
    /// </summary>
    private static IQuarorioResult WriteTableToDatabaseTable(Db.IDbModify accessor, Db.QUARORIOTable templateTable) {
      int count = accessor.Update(templateTable);
      if (count <= 0) {
        count = accessor.Insert(templateTable);
        if (count <= 0) {
          return QuarorioResultFactory.GetCustomError(Db.Properties.Resources.CouldNotWriteTableToDB);
        }
      } else if (count == -1) {
        return QuarorioResultFactory.GetCustomError(Db.Properties.Resources.CouldNotWriteTableToDB);
      }

      return QuarorioResultFactory.GetSuccess();
    }
    #endregion
  }
}
