/*
 * Moves channel mapping rule sets between the ChannelMappingRule and ChannelMappingRuleDetails
 * tables and an XML form. The readers select header rows, and MakeChannelMappingRulesXML writes
 * one ChannelMappingRule element per row. For each row it calls WriteChannelMappingRuleDetailXml
 * to nest that set's detail rows, so every set costs one extra query. UpdateChannelMappingRuleSet
 * works the other way: it upserts the header from the XML, upserts each detail by its id, then
 * deletes the set's stored details whose ids were not in the XML. The single-set readers return a
 * ChannelMappingRule element whose child names match what UpdateChannelMappingRuleSet parses.
 */
#define TRACE
using System;
using System.Xml;
using System.Globalization;
using System.Data;
using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.Db {
  internal static class ChannelMapingRulesAccess {
    /// <summary>
    /// Selects the header row whose ID equals id, renders it through MakeChannelMappingRulesXML
    /// under a temporary ChannelMappingRules root, and returns only the outer XML of the first
    /// ChannelMappingRule element. When no row matches, the builder returns false and
    /// channelMappingRuleXML keeps its input value.
    /// </summary>
    internal static bool GetSingleChannelMapingRuleSet(IDbReadonly selector, Guid id, ref string channelMappingRuleXML) {
      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRule");

      tableRef.AddSortingColumn("Name", true);
      tableRef.AddStringColumn("ID");
      tableRef.AddStringColumn("Name");
      tableRef.AddDateTimeColumn("Created");

      tableRef.AddGuidCondition("ID", id, Db.Comparasion.equal, false);
      DataSet ds = selector.Select(tableRef);
      // A null DataSet from the selector is reported as failure without touching the ref value.
      if (ds == null) {
        return false;
      }
      String outStr = string.Empty;
      bool ret = MakeChannelMappingRulesXML(selector, ds, ref outStr, "ChannelMappingRules");
      if (ret) {
        XmlDocument oDoc = new XmlDocument();
        oDoc.LoadXml(outStr);
        // The builder wraps rows in a root element, so the single rule is cut out again; if
        // several rows matched, only the first in the selected order is kept.
        XmlNode node = oDoc.SelectSingleNode("ChannelMappingRules/ChannelMappingRule");
        channelMappingRuleXML = node.OuterXml;
      }

      return ret;
    }

    /// <summary>
    /// Same as the id overload but matches on Name; when several sets share the name, only the
    /// first returned row's element is handed back.
    /// </summary>
    internal static bool GetSingleChannelMapingRuleSet(IDbReadonly selector, string name, ref string channelMappingRuleXML) {
      Db.QUARORIOTable oTable = new Db.QUARORIOTable("ChannelMappingRule");

      oTable.AddSortingColumn("Name", true);
      oTable.AddStringColumn("ID");
      oTable.AddStringColumn("Name");
      oTable.AddDateTimeColumn("Created");
      oTable.AddStringCondition("Name", name, Db.Comparasion.equal, false);

      DataSet ds = selector.Select(oTable);
      if (ds == null) {
        return false;
      }

      String outStr = string.Empty;
      bool ret = MakeChannelMappingRulesXML(selector, ds, ref outStr, "ChannelMappingRules");
      if (ret) {
        XmlDocument oDoc = new XmlDocument();
        oDoc.LoadXml(outStr);
        XmlNode node = oDoc.SelectSingleNode("ChannelMappingRules/ChannelMappingRule");
        channelMappingRuleXML = node.OuterXml;
      }

      return ret;
    }

    /// <summary>
    /// Renders every header row of ChannelMappingRule, sorted on Name, with its details under a
    /// ChannelMappingRules root. An empty table yields false and leaves channelMappingRulesXML as
    /// passed in.
    /// </summary>
    internal static bool GetChannelMapingRuleSets(IDbReadonly selector, ref string channelMappingRulesXML) {
      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRule");
      tableRef.AddSortingColumn("Name", true);
      tableRef.AddStringColumn("ID");
      tableRef.AddStringColumn("Name");
      tableRef.AddDateTimeColumn("Created");

      DataSet ds = selector.Select(tableRef);
      if (ds == null) {
        return false;
      }

      return MakeChannelMappingRulesXML(selector, ds, ref channelMappingRulesXML, "ChannelMappingRules");
    }

    /// <summary>
    /// Adding and updating share one path, because UpdateChannelMappingRuleSet inserts when the ID
    /// is not yet stored.
    /// </summary>
    internal static bool AddChannelMappingRuleSet(IDbModify accessor, XmlDocument channelMappingRuleXML) {
      return UpdateChannelMappingRuleSet(accessor, channelMappingRuleXML);
    }

    /// <summary>
    /// Deletes the set's detail rows first, and deletes the header row only when that delete
    /// reported at least one affected row; the result is true whatever the counts are.
    /// </summary>
    internal static bool RemoveChannelMappingRuleSet(IDbModify accessor, Guid id) {

      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRuleDetails");
      tableRef.AddGuidCondition("RuleSet", id, Db.Comparasion.equal, false);
      int dd = accessor.Delete(tableRef);
      if (dd > 0) {
        Db.QUARORIOTable tableRef2 = new Db.QUARORIOTable("ChannelMappingRule");
        tableRef2.AddGuidCondition("ID", id, Db.Comparasion.equal, false);
        accessor.Delete(tableRef2);
      }

      return true;
    }

    /// <summary>
    /// Upserts one rule set from a document whose root is ChannelMappingRule with id, name and
    /// created children. A missing child, an unparsable Guid or an unparsable date throws, since
    /// nothing here catches it. Returns false when the header write or any detail write affects no
    /// rows.
    /// </summary>
    internal static bool UpdateChannelMappingRuleSet(IDbModify accessor, XmlDocument channelMappingRuleXML) {
      bool ret = true;
      XmlNode idNode = channelMappingRuleXML.SelectSingleNode("ChannelMappingRule/id");
      Guid id = new Guid(idNode.InnerText);

      XmlNode nameNode = channelMappingRuleXML.SelectSingleNode("ChannelMappingRule/name");
      string name = nameNode.InnerText;

      XmlNode createdNode = channelMappingRuleXML.SelectSingleNode("ChannelMappingRule/created");
      // Parsed with the invariant culture to match the short date pattern written by
      // MakeChannelMappingRulesXML; that pattern carries no time of day, so a saved set keeps only
      // the date.
      DateTime createDate = DateTime.Parse(createdNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);


      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRule");
      tableRef.AddGuidCondition("ID", id, Db.Comparasion.equal, false);
      tableRef.AddStringColumn("ID");
      DataSet ds = accessor.Select(tableRef);

      // An empty selection means the ID is new: the insert carries ID as a column, while the
      // update uses it only as the row condition.
      bool isInsert = ds.Tables[0].Rows.Count == 0;

      Db.QUARORIOTable oUpdateTable = new Db.QUARORIOTable("ChannelMappingRule");
      if (isInsert) {
        oUpdateTable.AddStringColumn("ID", id);
      } else {
        oUpdateTable.AddGuidCondition("ID", id, Db.Comparasion.equal, false);
      }
      oUpdateTable.AddStringColumn("Name", name);
      oUpdateTable.AddDateTimeColumn("Created", createDate);
      int nRetVal = isInsert ? accessor.Insert(oUpdateTable) : accessor.Update(oUpdateTable);
      // Details are written only after the header write affected a row.
      if (nRetVal > 0) {
        XmlNodeList ccc = channelMappingRuleXML.SelectNodes("ChannelMappingRule/ChannelMappingRuleDetails/ChannelMappingRuleDetail");
        if (ccc != null) {

          // Collects the ids present in the XML so that stored details missing from it can be
          // deleted afterwards.
          List<Guid> usedDetailIds = new List<Guid>();
          foreach (XmlNode nd in ccc) {
            XmlNode idNd = nd.SelectSingleNode("id");
            Guid detailID = new Guid(idNd.InnerText);
            usedDetailIds.Add(detailID);

            // InputChannelName, AliasName and ActionType are required and throw when absent;
            // Priority and Context fall back to empty strings.
            XmlNode inputNd = nd.SelectSingleNode("InputChannelName");
            string inputChannelName = inputNd.InnerText;

            XmlNode aliasNd = nd.SelectSingleNode("AliasName");
            string aliasName = aliasNd.InnerText;

            XmlNode modeNd = nd.SelectSingleNode("ActionType");
            string actionType = modeNd.InnerText;
            string priority = String.Empty;
            XmlNode priorityNode = nd.SelectSingleNode("Priority");
            if (priorityNode != null) {
              priority = priorityNode.InnerText;
            }

            string context = String.Empty;
            XmlNode contextNode = nd.SelectSingleNode("Context");
            if (contextNode != null) {
              // InnerXml keeps only the children of Context, which
              // WriteChannelMappingRuleDetailXml later parses back as a fragment.
              context = contextNode.InnerXml;
            }

            Db.QUARORIOTable tableRef2 = new Db.QUARORIOTable("ChannelMappingRuleDetails");
            tableRef2.AddGuidCondition("ID", detailID, Db.Comparasion.equal, false);
            tableRef2.AddStringColumn("ID");
            DataSet ds2 = accessor.Select(tableRef2);

            // Same insert-or-update choice as for the header, keyed on the detail id. RuleSet is
            // rewritten on every write, so a detail id stored under another set is moved to this
            // one.
            var insertDetails = ds2.Tables[0].Rows.Count == 0;
            Db.QUARORIOTable oUpdateTable2 = new Db.QUARORIOTable("ChannelMappingRuleDetails");
            if (insertDetails) {
              oUpdateTable2.AddStringColumn("ID", detailID);
            } else {
              oUpdateTable2.AddGuidCondition("ID", detailID, Db.Comparasion.equal, false);
            }
           
            oUpdateTable2.AddStringColumn("RuleSet", id);
            oUpdateTable2.AddStringColumn("InputChannelName", inputChannelName);
            oUpdateTable2.AddStringColumn("AliasName", aliasName);
            oUpdateTable2.AddStringColumn("ActionType", actionType);
            oUpdateTable2.AddStringColumn("Priority", priority);
            oUpdateTable2.AddStringColumn("Context", context);

            int ret2 = insertDetails ? accessor.Insert(oUpdateTable2) : accessor.Update(oUpdateTable2);
            // The first detail write that affects no rows stops the loop and makes the result
            // false; after each successful write ret is set back to true.
            if (ret2 == 0) {
              ret = false;
              break;
            } else {
              ret = true;
            }
          }

          // Runs after the loop even when it stopped early, using only the ids reached so far.
          DeleteRemovedDetails(accessor, id, usedDetailIds);
        }
      } else {
        ret = false;
      }

      return ret;
    }

    #region Private methods

    /// <summary>
    /// Builds one delete on ChannelMappingRuleDetails with a RuleSet condition for the set plus one
    /// ID non-equal condition for each kept id; with an empty list only the RuleSet condition
    /// remains. Any non-negative affected count counts as success, and the caller ignores the
    /// result.
    /// </summary>
    private static bool DeleteRemovedDetails(IDbModify accessor, Guid ruleSetId, List<Guid> usedDetailIds) {
      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRuleDetails");
      tableRef.AddGuidCondition("RuleSet", ruleSetId, Db.Comparasion.equal, true);
      foreach (Guid id in usedDetailIds) {
        tableRef.AddGuidCondition("ID", id, Db.Comparasion.non_equal, true);
      }
      return accessor.Delete(tableRef) >= 0;
    }

    /// <summary>
    /// Writes all rows of the first table as XML under rootNode: one ChannelMappingRule element per
    /// row with id, name, created and the nested details. Returns false without assigning outStr
    /// when there are no rows. Field values go through the adaption's cast so that database values
    /// become Guid, String and DateTime.
    /// </summary>
    private static bool MakeChannelMappingRulesXML(IDbReadonly selector, DataSet ds, ref String outStr, String rootNode) {
      if (ds.Tables[0].Rows.Count == 0) {
        return false;
      }
      IDbField2Model iDbCaster = selector.Adaption.FieldCast.Item1;
      XmlTextWriterString oWriter = new XmlTextWriterString();
      oWriter.WriteStartDocument();
      oWriter.WriteStartElement(rootNode);

      foreach (DataRow dataRow in ds.Tables[0].Rows) {
        Guid oID = iDbCaster.Cast<Guid>(dataRow["ID"]);
        oWriter.WriteStartElement("ChannelMappingRule");
        oWriter.WriteElementString("id", oID.ToString());
        oWriter.WriteElementString("name", iDbCaster.Cast<String>(dataRow["Name"]));
        // The short date pattern "d" with the invariant culture is the form that
        // UpdateChannelMappingRuleSet parses back.
        oWriter.WriteElementString("created", iDbCaster.Cast<DateTime>(dataRow["Created"]).ToString("d", CultureInfo.InvariantCulture));

        // The result is ignored; when the detail select returns null, the rule element has no
        // ChannelMappingRuleDetails child.
        WriteChannelMappingRuleDetailXml(selector, oID, ref oWriter);

        oWriter.WriteEndElement();
      }
      oWriter.WriteEndElement();
      oWriter.WriteEndDocument();
      oWriter.Close();
      outStr = oWriter.GetXml();
      return true;
    }

    /// <summary>
    /// Appends a ChannelMappingRuleDetails element with one ChannelMappingRuleDetail per stored
    /// detail of the set. Besides the stored columns, it derives CMYK or Lab elements from the
    /// alias text and rebuilds Context from three known children. writer is passed by ref but is
    /// only written to.
    /// </summary>
    private static bool WriteChannelMappingRuleDetailXml(IDbReadonly selector, Guid ruleSetId, ref XmlTextWriterString writer) {
      Db.QUARORIOTable tableRef = new Db.QUARORIOTable("ChannelMappingRuleDetails");
      tableRef.AddGuidCondition("RuleSet", ruleSetId, Db.Comparasion.equal, true);
      tableRef.AddStringColumn("ID");
      tableRef.AddStringColumn("InputChannelName");
      tableRef.AddStringColumn("AliasName");
      tableRef.AddStringColumn("ActionType");
      tableRef.AddStringColumn("Priority");
      tableRef.AddStringColumn("Context");

      DataSet ds = selector.Select(tableRef);
      if (ds == null) {
        return false;
      }

      IDbField2Model iDbCaster = selector.Adaption.FieldCast.Item1;
      writer.WriteStartElement("ChannelMappingRuleDetails");
      foreach (DataRow dataRow in ds.Tables[0].Rows) {
        writer.WriteStartElement("ChannelMappingRuleDetail");
        writer.WriteElementString("id", iDbCaster.Cast<Guid>(dataRow["ID"]).ToString());
        writer.WriteElementString("InputChannelName", iDbCaster.Cast<String>(dataRow["InputChannelName"]));
        writer.WriteElementString("AliasName", iDbCaster.Cast<String>(dataRow["AliasName"]));

        // Write Color
        try {
          // Treats the alias as semicolon-separated name:value parts. For example,
          // "C:0,5;M:20;Y:30;K:0" starts with C:, so the text after the first colon of each of the
          // first four parts gives c=0.5, m=20, y=30, k=0. An alias starting with L: yields three
          // Lab values the same way.
          string[] oColorA1 = iDbCaster.Cast<String>(dataRow["AliasName"]).Split(';');
          if (oColorA1[0].StartsWith("C:", StringComparison.InvariantCultureIgnoreCase)) {
            // All values are computed before the element is started, so a part without a colon, or
            // too few parts, throws into the empty catch before anything is written, and the
            // detail is emitted without a color element.
            string[] cmyk = { ConvertToXml(oColorA1[0].Split(':')[1]), ConvertToXml(oColorA1[1].Split(':')[1]),
                              ConvertToXml(oColorA1[2].Split(':')[1]), ConvertToXml(oColorA1[3].Split(':')[1]) };
            writer.WriteStartElement("CMYK");
            writer.WriteElementString("c", cmyk[0]);
            writer.WriteElementString("m", cmyk[1]);
            writer.WriteElementString("y", cmyk[2]);
            writer.WriteElementString("k", cmyk[3]);
            writer.WriteEndElement();
          } else if (oColorA1[0].StartsWith("L:", StringComparison.InvariantCultureIgnoreCase)) {
            string[] lab = { ConvertToXml(oColorA1[0].Split(':')[1]), ConvertToXml(oColorA1[1].Split(':')[1]),
                             ConvertToXml(oColorA1[2].Split(':')[1]) };
            writer.WriteStartElement("Lab");
            writer.WriteElementString("L", lab[0]);
            writer.WriteElementString("a", lab[1]);
            writer.WriteElementString("b", lab[2]);
            writer.WriteEndElement();
          }
        } catch { }

        writer.WriteElementString("ActionType", iDbCaster.Cast<String>(dataRow["ActionType"]));

        // A null Priority omits the element, while an empty string still writes an empty one.
        string priority = iDbCaster.Cast<String>(dataRow["Priority"]);
        if (priority != null) {
          writer.WriteElementString("Priority", priority);
        }

        string contextStr = iDbCaster.Cast<String>(dataRow["Context"]);
        // The stored fragment must parse and must contain CombineType and Opacity; otherwise the
        // resulting exception leaves this method uncaught. WithColorProfile defaults to "false".
        // Only these three children are written back, so any other stored children are dropped.
        if (!string.IsNullOrEmpty(contextStr)) {
          XmlDocument tempDoc = new XmlDocument();
          XmlDocumentFragment context = tempDoc.CreateDocumentFragment();
          context.InnerXml = contextStr;
          string objectCombine = context.SelectSingleNode("CombineType").InnerText;
          string opacity = context.SelectSingleNode("Opacity").InnerText;

          string withCMyK = "false";
          if (context.SelectSingleNode("WithColorProfile") != null) {
            withCMyK = context.SelectSingleNode("WithColorProfile").InnerText;
          }

          writer.WriteStartElement("Context");
          writer.WriteElementString("CombineType", objectCombine);
          writer.WriteElementString("Opacity", opacity);
          writer.WriteElementString("WithColorProfile", withCMyK);
          writer.WriteEndElement();
        } else {
          // An empty or missing context still produces an empty Context element, which
          // UpdateChannelMappingRuleSet reads back as an empty string.
          writer.WriteElementString("Context", string.Empty);
        }

        writer.WriteEndElement();
      }
      writer.WriteEndElement();

      return true;
    }

    /// <summary>
    /// Replaces decimal commas with dots, so "0,25" is written as "0.25"; nothing else in the value
    /// changes.
    /// </summary>
    private static String ConvertToXml(string inputDoubleStr) {
      return inputDoubleStr.Replace(',', '.');
    }
    #endregion
  }
}
