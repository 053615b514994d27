using System;
using System.Data;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    /// <summary>
    /// Contains functionality to read/modify label templates from/on the database.
    /// </summary>
    public static class LabelsTemplateAccess
    {
        /// <summary> Selects a single label template from the database with the template with the given Id. </summary>
        /// <param name="id">The Id of the Label Template that we wish to retrieve.</param>
        /// <param name="labelTemplateXML">The Label Template retrieved from the database.</param>
        /// <returns>Returns true if we retrieved the Label Template from the database; otherwise, false if the Label Template could not be found.</returns>
        public static bool GetSingleLabelTemplate(IDbReadonly selector, Guid id, out string labelTemplateXML)
        {
            // The select is sorted by Name, but the ID condition below limits it to at most the
            // rows with that ID.
            QUARORIOTable quarorioTable = new QUARORIOTable("LabelTemplate");

            quarorioTable.AddSortingColumn("Name", true);

            quarorioTable.AddStringColumn("ID");
            quarorioTable.AddStringColumn("ContextId");
            quarorioTable.AddStringColumn("Name");
            quarorioTable.AddStringColumn("LabelTemplateXml");
            quarorioTable.AddStringColumn("CategoryType");
            quarorioTable.AddStringColumn("LabelDesignerFilepath");
            quarorioTable.AddNumericColumn("UserDefined");
            quarorioTable.AddStringColumn("DefinedUserName");

            quarorioTable.AddGuidCondition("ID", id, Comparasion.equal);

            DataSet ds = selector.Select(quarorioTable);

            string xmlString;
            // MakeLabelTemplatesXML returns false when no rows are found, so an unknown id gives
            // false and an empty string.
            if (ds != null && MakeLabelTemplatesXML(selector, ds, out xmlString, "LabelTemplates"))
            {
                XmlDocument xmlDocLabelTemplate = new XmlDocument();
                xmlDocLabelTemplate.LoadXml(xmlString);
                // Only the first LabelTemplate element is returned, even when several rows match.
                XmlNode node = xmlDocLabelTemplate.SelectSingleNode("LabelTemplates/LabelTemplate");
                labelTemplateXML = node.OuterXml;
                return true;
            }

            labelTemplateXML = String.Empty;
            return false;
        }

        /// <summary>Selecting the label template with the given XMP XPDF or Barcode Template From databse.</summary>
        /// <param name="name">The name of the label template to retrieve from the database.</param>
        /// <param name="labelTemplateXml">Label template XML which should be retrieved from database.</param>
        /// <returns>Returns true if we were able to get the label template from the database; otherwise false.</returns>
        public static bool GetLabelTemplateByName(IDbReadonly selector, string name, out string labelTemplateXml)
        {
            QUARORIOTable quarorioTable = new QUARORIOTable("LabelTemplate");

            quarorioTable.AddSortingColumn("Name", true);

            quarorioTable.AddStringColumn("ID");
            quarorioTable.AddStringColumn("ContextId");
            quarorioTable.AddStringColumn("Name");
            quarorioTable.AddStringColumn("LabelDesignerFilepath");
            quarorioTable.AddStringColumn("CategoryType");
            quarorioTable.AddStringColumn("LabelTemplateXml");
            quarorioTable.AddNumericColumn("UserDefined");
            quarorioTable.AddStringColumn("DefinedUserName");

            // The name must match exactly. If several templates share the name, the first one in
            // Name order is returned.
            quarorioTable.AddStringCondition("Name", name, Comparasion.equal, true);

            DataSet ds = selector.Select(quarorioTable);

            string xmlString;
            if (ds != null && MakeLabelTemplatesXML(selector, ds, out xmlString, "LabelTemplates"))
            {
                XmlDocument xmlDocLabelTemplate = new XmlDocument();
                xmlDocLabelTemplate.LoadXml(xmlString);
                XmlNode node = xmlDocLabelTemplate.SelectSingleNode("LabelTemplates/LabelTemplate");
                labelTemplateXml = node.OuterXml;
                return true;
            }

            labelTemplateXml = String.Empty;
            return false;
        }

        /// <summary> Selests the label templates from the database according to the value for userDefinedOnly parameter. </summary>
        /// <param name="userDefinedOnly">Whether to select only user defined label templates or all label templates.</param>
        /// <param name="labelTemplatesXML">The Label Templates retrieved from the database.</param>
        /// <returns>Returns true if we retrieved the Label Templates from the database; otherwise false.</returns>
        public static bool GetLabelTemplates(IDbReadonly selector, bool userDefinedOnly, out string labelTemplatesXML)
        {
            QUARORIOTable quarorioTable = new QUARORIOTable("LabelTemplate");

            quarorioTable.AddSortingColumn("Name", true);

            quarorioTable.AddStringColumn("ID");
            quarorioTable.AddStringColumn("ContextId");
            quarorioTable.AddStringColumn("Name");
            quarorioTable.AddStringColumn("LabelDesignerFilepath");
            quarorioTable.AddStringColumn("CategoryType");
            quarorioTable.AddStringColumn("LabelTemplateXml");
            quarorioTable.AddNumericColumn("UserDefined");
            quarorioTable.AddStringColumn("DefinedUserName");

            // XMP templates are always excluded from this listing, whatever userDefinedOnly is set
            // to.
            quarorioTable.AddStringCondition("CategoryType", LabelCategoryType.XMP.ToString(), Comparasion.non_equal, true);

            if (userDefinedOnly)
            {
                // UserDefined is stored as a number, where 1 means user defined, matching the
                // Convert.ToInt32 used on write.
                quarorioTable.AddNumericCondition("UserDefined", 1, Comparasion.equal, true);
            }

            DataSet ds = selector.Select(quarorioTable);

            if (ds == null)
            {
                labelTemplatesXML = string.Empty;
                return false;
            }

            return MakeLabelTemplatesXML(selector, ds, out labelTemplatesXML, "LabelTemplates");

        }

        /// <summary>Select the label template with the given Category Type From databse.</summary>
        /// <param name="categoryType">The Name of the label template category type to retrieve from the database.</param>
        /// <param name="labelTemplatesXML">The label templates retrived from database.</param>
        /// <returns>Returns true if we were able to get the label template from the database; otherwise false.</returns>
        public static bool GetLabelTemplatesByCategory(IDbReadonly selector, LabelCategoryType categoryType, out string labelTemplatesXML)
        {
            QUARORIOTable quarorioTable = new QUARORIOTable("LabelTemplate");

            quarorioTable.AddSortingColumn("Name", true);

            quarorioTable.AddStringColumn("ID");
            quarorioTable.AddStringColumn("ContextId");
            quarorioTable.AddStringColumn("Name");
            quarorioTable.AddStringColumn("LabelDesignerFilepath");
            quarorioTable.AddStringColumn("CategoryType");
            quarorioTable.AddStringColumn("LabelTemplateXml");
            quarorioTable.AddNumericColumn("UserDefined");
            quarorioTable.AddStringColumn("DefinedUserName");

            // The conditions use false as their last argument, unlike the other queries. For any
            // category other than None, a second condition adds CategoryType None. How the two are
            // combined depends on the table builder.
            quarorioTable.AddStringCondition("CategoryType", categoryType.ToString(), Comparasion.equal, false);
            if(categoryType != LabelCategoryType.None)
                quarorioTable.AddStringCondition("CategoryType", LabelCategoryType.None.ToString(), Comparasion.equal, false);

            DataSet ds = selector.Select(quarorioTable);

            if (ds == null)
            {
                labelTemplatesXML = string.Empty;
                return false;
            }

            return MakeLabelTemplatesXML(selector, ds, out labelTemplatesXML, "LabelTemplates");
        }

        /// <summary>Adds a label template to the database.</summary>
        /// <param name="labelTemplateXML">Label template XML to be stored.</param>
        /// <returns>Returns true if the label template can be added to the database; otherwise, false.</returns>
        public static bool AddLabelTemplate(IDbModify accessor, XmlDocument labelTemplateXML )
        {
            // Add and update share one path. UpdateLabelTemplate inserts when the ID is not yet in
            // the table.
            return UpdateLabelTemplate(accessor, labelTemplateXML );
        }

        /// <summary>Removes the label template with the given Id from the database.</summary>
        /// <param name="id">Id of the label template to be removed.</param>
        /// <returns>Returns true if template is removed form database, otherwise false.</returns>
        public static bool RemoveLabelTemplate(IDbModify accessor, Guid id)
        {
            QUARORIOTable quarorioTable = new QUARORIOTable("LabelTemplate");

            quarorioTable.AddGuidCondition("ID", id, Comparasion.equal);

            if (accessor.Delete(quarorioTable) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>Saves the generated label template in database</summary>
        /// <param name="labelTemplateXML">The label template to be stored.</param>
        /// <returns>Returns true if the label template can be stored; otherwise, false.</returns>
        public static bool UpdateLabelTemplate(IDbModify accessor, XmlDocument labelTemplateXML )
        {
            // Expects a LabelTemplate root element. The ID, ContextId, Name, LabelTemplateXml,
            // CategoryType and UserDefined nodes are required, and a missing one throws a
            // NullReferenceException. LabelDesignerFilepath and DefinedUserName may be absent and
            // then default to empty.
            bool success = true;

            //ID
            XmlNode idNode = labelTemplateXML.SelectSingleNode("LabelTemplate/ID");
            Guid labelTemplateId = new Guid(idNode.InnerText);
            //ContextID
            XmlNode contextIdNode = labelTemplateXML.SelectSingleNode("LabelTemplate/ContextId");
            Guid contextId = new Guid(contextIdNode.InnerText);
            //Name
            XmlNode nodeName = labelTemplateXML.SelectSingleNode("LabelTemplate/Name");
            string name = nodeName.InnerText;
            //LabelTemplateXml
            XmlNode nodeLabelTemplateXml = labelTemplateXML.SelectSingleNode("LabelTemplate/LabelTemplateXml");
            string labelTemplateXml = nodeLabelTemplateXml.InnerText;
            //CategoryType
            XmlNode nodeCategoryType = labelTemplateXML.SelectSingleNode("LabelTemplate/CategoryType");
            // The CategoryType text must name a LabelCategoryType member exactly; otherwise
            // Enum.Parse throws.
            LabelCategoryType categoryType = (LabelCategoryType)Enum.Parse(typeof(LabelCategoryType), nodeCategoryType.InnerText);
            //LabelDesignerFilepath
            XmlNode nodeLabelDesignerFilepath = labelTemplateXML.SelectSingleNode("LabelTemplate/LabelDesignerFilepath");
            string labelDesignerFilepath = string.Empty;
            if (nodeLabelDesignerFilepath != null)
            {
                labelDesignerFilepath = nodeLabelDesignerFilepath.InnerText;
            }
            //UserDefined
            XmlNode nodeUserDefined = labelTemplateXML.SelectSingleNode("LabelTemplate/UserDefined");
            bool userDefined;
            // The text is lowercased before TryParse. A value that cannot be parsed leaves
            // userDefined false and does not fail.
            bool.TryParse(nodeUserDefined.InnerText.ToLower(), out userDefined);
            //DefinedUserName
            XmlNode nodeDefinedUserName = labelTemplateXML.SelectSingleNode("LabelTemplate/DefinedUserName");
            string definedUserName = string.Empty;
            if (nodeDefinedUserName != null)
            {
                definedUserName = nodeDefinedUserName.InnerText;
            }

            //Check if the label template in database
            QUARORIOTable selectTable = new QUARORIOTable("LabelTemplate");
            selectTable.AddGuidCondition("ID", labelTemplateId, Comparasion.equal);
            selectTable.AddStringColumn("ID");

            DataSet ds = accessor.Select(selectTable);
            // Existence is checked by ID first to choose between Insert and Update. Without this
            // check, an add of an existing ID would try to insert a duplicate.
            bool insert = (ds.Tables[0].Rows.Count == 0);

            //Save in the database table
            QUARORIOTable insertTable = new QUARORIOTable("LabelTemplate");
            if (insert)
            {
                // On insert, the ID is written as a column. On update, it is used only as the row
                // condition.
                insertTable.AddStringColumn("ID", labelTemplateId);
            }
            else
            {
                insertTable.AddGuidCondition("ID", labelTemplateId, Comparasion.equal);
            }

            insertTable.AddStringColumn("ContextId", contextId);
            insertTable.AddStringColumn("Name", name);
            insertTable.AddStringColumn("LabelTemplateXml", labelTemplateXml);
            insertTable.AddStringColumn("LabelDesignerFilepath", labelDesignerFilepath);
            insertTable.AddStringColumn("CategoryType", categoryType.ToString());
            // The bool is stored as 0 or 1. MakeLabelTemplatesXML reads it back as a bool and
            // writes "true" or "false".
            insertTable.AddNumericColumn("UserDefined", Convert.ToInt32(userDefined));
            insertTable.AddStringColumn("DefinedUserName", definedUserName);

            int rowCount = insert ?
                                accessor.Insert(insertTable) :
                                accessor.Update(insertTable);


            // Zero affected rows counts as failure. This also covers an update whose row was
            // removed after the existence check.
            if (rowCount <= 0)
            {
                success = false;
            }

            return success;
        }

        /// <summary>Constructs the actual structure and format of the Label Template XML data. </summary>
        private static bool MakeLabelTemplatesXML(IDbReadonly selector, DataSet ds, out string outStr, string rootNode)
        {
            // An empty result is reported as false with an empty string, and no XML with an empty
            // root is produced. The callers rely on this to signal "not found".
            if (ds.Tables[0].Rows.Count == 0)
            {
                outStr = string.Empty;
                return false;
            }
            IDbField2Model cast = selector.Adaption.FieldCast.Item1;
            var objXmlDocTransCria = new XmlTextWriterString();

            objXmlDocTransCria.WriteStartDocument();
            objXmlDocTransCria.WriteStartElement(rootNode);

            foreach (DataRow drLTDetails in ds.Tables[0].Rows)
            {
                Guid id = cast.Cast<System.Guid>(drLTDetails["ID"]);
                objXmlDocTransCria.WriteStartElement("LabelTemplate");
                objXmlDocTransCria.WriteElementString("ID", id.ToString());

                //ContextId
                var contextId = cast.Cast<System.Guid?>(drLTDetails["ContextId"]) ?? Guid.Empty;
                objXmlDocTransCria.WriteElementString("ContextId", contextId.ToString());
                //Name
                objXmlDocTransCria.WriteElementString("Name", cast.Cast<string>(drLTDetails["Name"]));
                //CategoryType
                objXmlDocTransCria.WriteElementString("CategoryType", cast.Cast<string>(drLTDetails["CategoryType"]));
                //LabelDesignerFilepath
                objXmlDocTransCria.WriteElementString("LabelDesignerFilepath", cast.Cast<string>(drLTDetails["LabelDesignerFilepath"]));
                //LabelTemplateXml
                objXmlDocTransCria.WriteElementString("LabelTemplateXml", cast.Cast<string>(drLTDetails["LabelTemplateXml"]));
                //UserDefined
                objXmlDocTransCria.WriteElementString("UserDefined", cast.Cast<bool>(drLTDetails["UserDefined"]).ToString().ToLower());
                //DefinedUserName
                objXmlDocTransCria.WriteElementString("DefinedUserName", cast.Cast<string>(drLTDetails["DefinedUserName"]));

                objXmlDocTransCria.WriteEndElement();
            }
            objXmlDocTransCria.WriteEndElement();
            objXmlDocTransCria.WriteEndDocument();
            // The writer is closed before GetXml, so all end elements are written before the
            // string is taken.
            objXmlDocTransCria.Close();
            outStr = objXmlDocTransCria.GetXml();

            return true;
        }
    }
}
