/*
 * Converts pattern definitions between XML text and database tables: Pattern rows, ordered
 * PatternPart rows, and PatternProperty rows that belong either to a pattern or to a part and
 * point to named entries in the Property table. SetPattern parses one pattern document and upserts
 * its Pattern row. On update it first clears the old parts and properties, then inserts fresh
 * ones. RemovePattern deletes the details and then the row. The GetPatterns overloads read rows
 * back and, through MakePatternsXML, emit one document holding every lookup table followed by each
 * pattern with its parts and properties. Property names are resolved to IDs through the
 * PatternProperties singleton, which keeps the Property table for the life of the process once it
 * loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics;
using System.Data;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.Tools;
using QUARORIO.Types;
using QUARORIO.CPTypes.DB;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
	/// <summary>
	/// Nearly every member is static and takes an accessor, so the caller owns the connection and
	/// its transaction scope. Only the instance GetPatterns opens its own access, through the
	/// Factory member of the base class.
	/// </summary>
	public class DbPattern : Utilities.DbEntity<DbPattern>
	{
        public DbPattern(DbAccessFactory factory) : base(factory)
        {
		}

        /// <summary>
        /// Runs the read inside TransactionRepeater.Run. The delegate opens a fresh read-only
        /// access each time it is invoked, and the using block disposes it, so no accessor is
        /// shared between invocations.
        /// </summary>
        public static bool GetPatterns(DbAccessFactory factory, out string patternsXML)
        {
            return TransactionRepeater.Run(false, out patternsXML,
                (out string localPatternsXML) =>
                {
                    using (var selector = factory.BeginReadOnlyAccess())
                    {
                        return GetPatterns(selector, out localPatternsXML);
                    }
                }
            );
        }
 
        public string GetPatterns()
        {
            return TransactionRepeater.Run(
                String.Empty,
                () =>
                {
                    using (var accessor = Factory.BeginReadOnlyAccess())
                    {
                        // The bool from the selector overload is dropped, so a failed read shows
                        // up only as the string. That string is String.Empty when the Pattern
                        // select returns null and also when MakePatternsXML fails, because
                        // MakePatternsXML empties its output first.
                        GetPatterns(accessor, out var localPatternsXML);
                        return localPatternsXML;
                    }
                }
            );
        }

        // change Pattern in DB
        public static bool SetPattern(IDbModify accessor, Guid patternID, string patternXML)
        {
            // check out specified pattern ID
            if (patternID == Guid.Empty)
            {
                // Input is rejected in stages before the database is touched. An empty ID, null or
                // empty text, a failed Pattern.IsValidPatternXml check, unparsable XML or a
                // missing root element all return false with nothing written.
                return false;
            }
            // check out specified patternXML
            if (String.IsNullOrEmpty(patternXML))
            {
                return false;
            }
            if (!Pattern.IsValidPatternXml(patternXML))
            {
                return false;
            }
            // create XML document
            XmlDocument doc;
            // LoadXml reports malformed text through XmlException, which becomes a false result;
            // exceptions of other types are not caught here.
            try
            {
                doc = new XmlDocument();
                doc.LoadXml(patternXML);
            }
            catch (XmlException)
            {
                return false;
            }
            // obtain root node
            XmlElement root = doc.DocumentElement;
            if (root == null)
            {
                return false;
            }
            // read root nodes from XmlElement
            if (!ReadPatternRoots(root, out var patternName, out var patternDescription, out var patternWizard, out var patternExpression))
            {
                return false;
            }
            // write PatternTable
            if (!WritePatternTable(accessor, patternID, patternName, patternDescription, patternWizard, patternExpression, out var isUpdate))
            {
                // WritePatternTable tries an update by ID and inserts only when no row matched.
                // isUpdate is therefore true for an existing pattern and false for a new one.
                return false;
            }
            // remove pattern details if it is update
            if (isUpdate && !RemovePatternDetails(accessor, patternID))
            {
                // On update, the old parts, their properties and the pattern's own properties are
                // deleted before new rows are inserted, so a save replaces the whole pattern
                // rather than merging. Writes already made through accessor are not undone when a
                // later step returns false; committing or rolling back is left to whoever owns
                // accessor.
                return false;
            }
            // process pattern parts
            XmlNode xmlNodePatternPart = XmlTool.GetXmlNode(root, "parts|part");
            int xmlNodePatternPartSort = 0;
            for (; ((xmlNodePatternPart != null) && ((xmlNodePatternPart.Name == "part"))); xmlNodePatternPart = xmlNodePatternPart.NextSibling)
            {
                // Every save gives each part a new ID. Part IDs are therefore not stable across
                // saves of the same pattern.
                Guid patternPartID = Guid.NewGuid();
                if (!Pattern.ReadPatternParts(xmlNodePatternPart, out var partDescription, out var partType, out var partValue, out var partChannels, out var partImageType))
                {
                    return false;
                }
                if (!WritePatternPartsTable(accessor, patternPartID, xmlNodePatternPartSort, patternID, partDescription, partType, partValue, partChannels, partImageType))
                {
                    return false;
                }
                // The counter advances only after a part row is written, so Sort follows document
                // order. For three parts the stored values are 0, 1 and 2.
                xmlNodePatternPartSort++;
                // proccess part properties
                for (XmlNode xmlNodePartProperty = XmlTool.GetXmlNode(xmlNodePatternPart, "properties|property"); ((xmlNodePartProperty != null) && ((xmlNodePartProperty.Name == "property"))); xmlNodePartProperty = xmlNodePartProperty.NextSibling)
                {
                    if (!ReadPatternProperties(xmlNodePartProperty, out var propertyTitle, out var propertyValue, out var patternPart))
                    {
                        return false;
                    }
                    // Part-level properties are stored with a null Pattern and only PatternPart
                    // set. For this reason RemovePatternDetails has to find them through the part
                    // IDs rather than by pattern ID.
                    if (!WritePatternPropertiesTable(accessor, null, propertyTitle, propertyValue, patternPartID))
                    {
                        return false;
                    }
                }
            }
            // proccess pattern properties
            for (XmlNode xmlNodePatternProperty = XmlTool.GetXmlNode(root, "properties|property"); ((xmlNodePatternProperty != null) && ((xmlNodePatternProperty.Name == "property"))); xmlNodePatternProperty = xmlNodePatternProperty.NextSibling)
            {
                // ReadPatternProperties always yields a null part ID, so pattern-level properties
                // are stored with only the Pattern column set.
                if (!ReadPatternProperties(xmlNodePatternProperty, out var propertyTitle, out var propertyValue, out var patternPartID))
                {
                    return false;
                }
                if (!WritePatternPropertiesTable(accessor, patternID, propertyTitle, propertyValue, patternPartID))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool RemovePattern(IDbModify accessor, Guid patternID)
        {
            // ret collects failures instead of returning early, so the Pattern row delete still
            // runs after a detail step has failed.
            bool ret = true;
            if (!RemovePatternDetails(accessor, patternID))
            {
                ret = false;
            }
            try
            {
                QUARORIOTable table = new QUARORIOTable("Pattern");
                table.AddGuidCondition("ID", patternID, Comparasion.equal, true);
                // Only rows with Userdefined equal to 1 match. WritePatternTable stores 0 for a
                // pattern whose expression was the empty element. For such a pattern nothing is
                // deleted here and the method returns false, although its details have already
                // been removed above.
                table.AddNumericCondition("Userdefined", 1, Comparasion.equal, true);
                int numRows = accessor.Delete(table);
                // Zero deleted rows counts as failure, so removing an unknown ID returns false.
                if (numRows <= 0)
                {
                    ret = false;
                }
            }
            catch (System.Exception)
            {
                // Any exception from building or running the delete becomes a false result instead
                // of propagating.
                ret = false;
            }
            return ret;
        }
        // remove all pattern details from database
        private static bool RemovePatternDetails(IDbModify accessor, Guid patternID)
        {
            // Details are removed in three steps whose order matters: pattern-level properties,
            // then the properties of each part, then the parts themselves. Part properties can
            // only be found through the PatternPart IDs, so those rows must be read before the
            // third step deletes them. A failure in the first or second step returns false at
            // once; a failure in the third only marks the result. A delete that removes no rows is
            // traced as a warning, not treated as an error.
            bool ret = true;
            try
            {
                // remove properties of pattern
                QUARORIOTable table = new QUARORIOTable("PatternProperty");
                table.AddGuidCondition("Pattern", patternID, Comparasion.equal, true);
                int numRows = accessor.Delete(table);
                TraceBase<GenericTrace>.StaticTraceIf(numRows <= 0, TraceLevels.Warning, "PatternProperty already deleted");
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                QUARORIOTable table;
                
                // remove properties of parts
                table = new QUARORIOTable("PatternPart");
                table.AddStringColumn("ID");
                table.AddGuidCondition("Pattern", patternID, Comparasion.equal, true);
                // Only the ID column is selected; each ID becomes one condition on the
                // PatternProperty delete below.
                DataSet ds = accessor.Select(table);
                if (ds == null)
                {
                    // The trace condition repeats the null test, so the warning is always written
                    // in this branch and no part properties are deleted.
                    TraceBase<GenericTrace>.StaticTraceIf(ds == null, TraceLevels.Warning, "PatternPart already deleted");
                }
                else
                {
                    // Row values are converted through the adapter from accessor.Adaption instead
                    // of being cast directly, the same way every read in this class does it.
                    var adaption = accessor.Adaption.FieldCast.Item1;
                    table = new QUARORIOTable("PatternProperty");

                    foreach (DataRow row in ds.Tables[0].Rows)
                    {
                        Guid id = adaption.Cast<Guid>(row["ID"]);
                        // The conditions are added with the last flag false, apparently combining
                        // the IDs into one delete across all parts. If the pattern has no parts,
                        // the delete is skipped.
                        table.AddGuidCondition("PatternPart", id, Comparasion.equal, false);
                    }

                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        int numRows = accessor.Delete(table);
                        TraceBase<GenericTrace>.StaticTraceIf(numRows <= 0, TraceLevels.Warning, "PatternProperty for PatternPart already deleted");
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            try
            {
                // remove parts of pattern
                QUARORIOTable table = new QUARORIOTable("PatternPart");
                table.AddGuidCondition("Pattern", patternID, Comparasion.equal, true);
                int numRows = accessor.Delete(table);
                TraceBase<GenericTrace>.StaticTraceIf(numRows <= 0, TraceLevels.Warning, "PatternPart already deleted");
            }
            catch (System.Exception)
            {
                ret = false;
            }
            return ret;
        }

        // return XML with all Patterns
        public static bool GetPatterns(IDbReadonly selector, out string patternsXML)
		{
            // Lists every pattern sorted by Name. The selected columns must include each one
            // MakePatternsXML reads from a row (ID, Name, Description, UserDefined, EditorParams,
            // Expression), because the DataRow indexer throws for a missing column.
            var table = new QUARORIOTable("Pattern");
            table.AddSortingColumn("Name", true);
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddStringColumn("Description");
            table.AddNumericColumn("UserDefined");
            table.AddStringColumn("EditorParams");
            table.AddStringColumn("Expression");

            var ds = selector.Select(table);
            if (ds == null)
            {
                patternsXML = String.Empty;
                // A null data set is the only failure detected here, and the output is then an
                // empty string.
                return false;
            }

            return MakePatternsXML(selector, ds, "Patterns", out patternsXML);
        }
		// return XML with Patterns of specified Image Type
		public static bool GetPatterns(IDbReadonly selector, Guid imageTypeID, out string patternsXML)
		{
            var table = new QUARORIOTable("Pattern");
            // Same query as the overload above, narrowed to patterns whose ImageType equals
            // imageTypeID; the XML shape is identical.
            table.AddGuidCondition("ImageType", imageTypeID, Comparasion.equal, true);
            table.AddSortingColumn("Name", true);
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddStringColumn("Description");
            table.AddNumericColumn("UserDefined");
            table.AddStringColumn("EditorParams");
            table.AddStringColumn("Expression");

            var ds = selector.Select(table);
            if (ds == null)
            {
                patternsXML = String.Empty;
                return false;
            }

            return MakePatternsXML(selector, ds, "Patterns", out patternsXML);
		}

        private static bool MakePatternsXML(IDbReadonly selector, DataSet ds, string rootNode, out string outStr)
        {
            // variables
            outStr = String.Empty;
            // patterns records IDs already written. If the select returns one pattern in several
            // rows, only the first of those rows becomes a Pattern element.
            SortedList patterns = new SortedList();
            // make XML with specified patterns
            IDbField2Model fieldAdapter = selector.Adaption.FieldCast.Item1;
            XmlTextWriterString writer = new XmlTextWriterString();
            writer.WriteStartDocument();
            // Output shape: the root element, then a LUTs element with every lookup table, then
            // one Pattern element per distinct ID holding id, name, description, an optional
            // expression, userdefined, parts, properties and the raw editor params.
            writer.WriteStartElement(rootNode);
            if (!WritePatternsLUTsToXML(selector, ref writer))
            {
                writer.Close();
                return false;
            }
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Guid patternID = fieldAdapter.Cast<Guid>(row["ID"]);
                if (!patterns.ContainsKey(patternID))
                {
                    // pattern node
                    writer.WriteStartElement("Pattern");
                    // id
                    writer.WriteElementString("id", patternID.ToString());
                    // name
                    writer.WriteElementString("name", fieldAdapter.Cast<String>(row["Name"]));
                    // description
                    writer.WriteElementString("description", fieldAdapter.Cast<String>(row["Description"]));

                    string expression = fieldAdapter.Cast<String>(row["Expression"]);
                    if (expression != null)
                        writer.WriteElementString("expression", expression);

                    // user defined
                    int intUserdefined = Convert.ToInt32(fieldAdapter.Cast<bool>(row["UserDefined"]));
                    // UserDefined is read as bool and converted to an int, so the element holds 1
                    // for user-defined patterns and 0 otherwise.
                    writer.WriteElementString("userdefined", intUserdefined.ToString());
                    // parts
                    if (!WritePatternPartsToXml(selector, patternID, ref writer))
                    {
                        // On a failed part or property read, the method returns false with outStr
                        // still empty and the writer left open.
                        return false;
                    }
                    // properties
                    if (!WritePatternPropertiesToXml(selector, patternID, false, ref writer))
                    {
                        return false;
                    }
                    // wizard
                    string wizard = fieldAdapter.Cast<String>(row["EditorParams"]);
                    // EditorParams goes through WriteRaw without escaping, so the stored text is
                    // copied into the output as markup and must itself be well-formed XML for the
                    // result to parse.
                    if (wizard != null)
                        writer.WriteRaw(wizard);
                    // end node Pattern
                    writer.WriteEndElement();

                    // add pattern ID into SortedList of patterns
                    patterns.Add(patternID, null);
                }
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            // XML with all Patterns
            outStr = writer.GetXml();
            // outStr is set only just above, so every early return leaves it empty.
            return true;
        }


        // writes a pattern look-up table to an XML document. Pattern items refer to the look-up table.
        private static bool WritePatternsLUTsToXML(IDbReadonly selector, ref XmlTextWriterString writer)
        {
            // Writes every row of Lookups as a LUT element with id, name, description and its
            // key/value items. One extra select runs per lookup, so N lookups cost N+1 queries.
            var table = new QUARORIOTable("Lookups");
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");
            table.AddStringColumn("Description");
            var ds = selector.Select(table);
            if (ds == null)
            {
                return false;
            }
            var fieldAdapter = selector.Adaption.FieldCast.Item1;
            writer.WriteStartElement("LUTs");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Guid id = fieldAdapter.Cast<Guid>(row["ID"]);
                writer.WriteStartElement("LUT");
                string propName = fieldAdapter.Cast<string>(row["Name"]);
                // A null Description falls back to Name, so the description element is null only
                // if Name is null too.
                string propValue = fieldAdapter.Cast<string>(row["Description"]) ?? propName;
                writer.WriteElementString("id", id.ToString());
                writer.WriteElementString("name", propName);
                writer.WriteElementString("description", propValue);
                // values of the look-up table
                table = new QUARORIOTable("LookupValues");
                // Values are matched to their lookup through the column named Tabele.
                table.AddGuidCondition("Tabele", id, Comparasion.equal, true);
                table.AddStringColumn("Input");
                table.AddStringColumn("Output");
                var ds2 = selector.Select(table);
                if (ds2 == null)
                {
                    // A failed value select aborts the whole output, with the LUT elements still
                    // open in the writer.
                    return false;
                }
                foreach (DataRow narow in ds2.Tables[0].Rows)
                {
                    writer.WriteStartElement("item");
                    writer.WriteElementString("key", fieldAdapter.Cast<string>(narow["Input"]));
                    writer.WriteElementString("value", fieldAdapter.Cast<string>(narow["Output"]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return true;
        }

        private static bool WritePatternPartsToXml(IDbReadonly selector, Guid patternID, ref XmlTextWriterString writer)
        {
            // Parts come from the query that ExtraDAL.GetSortedPatternParts builds for this
            // pattern. Each row must carry ID, Description, Type, Value, Channel and ImageType.
            var ds = selector.Select(ExtraDAL.GetSortedPatternParts(selector.Adaption, patternID));
            if (ds == null)
            {
                return false;
            }
            var fieldAdapter = selector.Adaption.FieldCast.Item1;
            writer.WriteStartElement("parts");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                Guid partID = fieldAdapter.Cast<Guid>(row["ID"]);
                writer.WriteStartElement("part");
                // element description is optional
                String partDescription = fieldAdapter.Cast<string>(row["Description"]);
                if (partDescription != null)
                    writer.WriteElementString("description", partDescription);
                // element type is optional
                int? type = fieldAdapter.Cast<int?>(row["Type"]);
                if (type.HasValue)
                    writer.WriteElementString("type", ((HFPatternPartType)type.Value).ToString());
                // element pattern is required
                writer.WriteElementString("pattern", fieldAdapter.Cast<string>(row["Value"]));
                // element channels is optional
                int? channels = fieldAdapter.Cast<int?>(row["Channel"]);
                if (channels.HasValue)
                    writer.WriteElementString("channels", ((HFPatternPartChannel)channels.Value).ToString());
                // element ImageType is optional
                Guid? imageType = fieldAdapter.Cast<Guid?>(row["ImageType"]);
                if (imageType.HasValue)
                    writer.WriteElementString("imageType", imageType.Value.ToString());

                // Each part's own properties are nested inside its part element, selected by part
                // ID with isPart true.
                if (!WritePatternPropertiesToXml(selector, partID, true, ref writer))
                {
                    return false;
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return true;
        }
        // write properties of choosen object into XML
        // if isPart == true => get properties for part
        // else => get properties for pattern
        private static bool WritePatternPropertiesToXml(IDbReadonly selector, Guid id, bool isPart, ref XmlTextWriterString writer)
        {
            // load UUID of data from PatternProperty table
            var table = new QUARORIOTable("PatternProperty");
            table.AddStringColumn("Property");
            // The filter column depends on isPart: PatternPart for the properties of a part,
            // Pattern for the properties of the pattern itself. This matches how SetPattern stores
            // the two kinds.
            if (isPart)
            {
                // get properties of pattern parts
                table.AddGuidCondition("PatternPart", id, Comparasion.equal, true);
            }
            else
            {
                // get properties of pattern
                table.AddGuidCondition("Pattern", id, Comparasion.equal, true);
            }
            table.AddStringColumn("Value");
            table.AddStringColumn("Lookup");

            var ds = selector.Select(table);
            if (ds == null)
            {
                return false;
            }
            // load all UUIDs => Names pair from Property table
            SortedList<Guid, string> propertyTable = new SortedList<Guid, string>();
            // The whole Property table is read on every call, once for the pattern and once per
            // part, to map property IDs to names.
            table = new QUARORIOTable("Property");
            table.AddStringColumn("ID");
            table.AddStringColumn("Name");

            var ds2 = selector.Select(table);
            if (ds2 == null)
            {
                return false;
            }
            var fieldAdapter = selector.Adaption.FieldCast.Item1;
            foreach (DataRow row in ds2.Tables[0].Rows)
            {
                // SortedList.Add throws ArgumentException on a repeated ID. Nothing here catches
                // it, so the exception reaches whoever called GetPatterns.
                propertyTable.Add(fieldAdapter.Cast<Guid>(row["ID"]), fieldAdapter.Cast<string>(row["Name"]));
            }
            // write all properties into XML
            writer.WriteStartElement("properties");
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // write part
                writer.WriteStartElement("property");
                Guid propertyID = fieldAdapter.Cast<Guid>(row["Property"]);
                // A property row pointing at an ID missing from Property aborts the output with an
                // error trace and leaves the open elements unclosed.
                if (!propertyTable.ContainsKey(propertyID))
                {
                    TraceBase<Utilities.DbEntity<DbPattern>>.StaticTrace(TraceLevels.Error, "WritePatternPropertiesToXml: Property table is inconsistent.");
                    return false;
                }
                writer.WriteElementString("name", propertyTable[propertyID]);
                writer.WriteElementString("value", fieldAdapter.Cast<string>(row["Value"]));
				Guid? lutID = fieldAdapter.Cast<Guid?>(row["Lookup"]);
				// lutID is written only when the Lookup column is non-null. It links the property
				// to a LUT emitted at the top of the document.
				if (lutID.HasValue)
						writer.WriteElementString("lutID", lutID.Value.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            return true;
        }
        // update Pattern table in DB
        private static bool WritePatternTable(IDbModify accessor, Guid patternID, string patternName, string patternDescription, string patternWizard, string patternExpression, out bool isUpdate)
        {
            // isUpdate starts true and is cleared only after a successful insert.
            isUpdate = true;
            int intUserDefined = 1;
            // An expression read as the empty element text is stored as an empty string and marks
            // the pattern as not user-defined (0). Any other text keeps the value 1.
            if (patternExpression == "<expression />")
            {
                patternExpression = string.Empty;
                intUserDefined = 0;
            }
            // we have to do UpdateIfExist + Insert, because we don't know if pattern exist in DB
            var table = new QUARORIOTable("Pattern");
            table.AddGuidCondition("ID", patternID, Comparasion.equal, true);
            table.AddStringColumn("Name", patternName);
            table.AddStringColumn("Description", patternDescription);
            table.AddNumericColumn("UserDefined", intUserDefined);
            table.AddStringColumn("EditorParams", patternWizard);
            table.AddStringColumn("Expression", patternExpression);
            // A negative count is failure. Zero means no row has this ID yet, so the pattern is
            // inserted instead.
            int numRows= accessor.Update(table);
            if (numRows < 0)
            {
                return false;
            }
            if (numRows == 0)
            {
                // The insert reuses the table built for the update, adding ID as a column so the
                // new row gets patternID as its key.
                table.AddStringColumn("ID", patternID);
                int numRows2 = accessor.Insert(table);
                if (numRows2 <= 0)
                {
                    return false;
                }
                isUpdate = false;
            }

            return true;
        }
        // write part of pattern in DB
        private static bool WritePatternPartsTable(IDbModify accessor, Guid patternPartID, int order, Guid patternID, string partDescription, HFPatternPartType partType, string partValue, HFPatternPartChannel partChannels, Guid? partImageType)
        {
            // make new part in DB, because we don't need existing part
            var table = new QUARORIOTable("PatternPart");
            // Each call inserts a new row and never updates one, so old parts must already be
            // gone, as SetPattern ensures on update.
            table.AddStringColumn("ID", patternPartID);
            table.AddStringColumn("Pattern", patternID);
			// Description and ImageType are added only when present, so an absent value leaves
			// that column out of the insert.
			if (!string.IsNullOrEmpty(partDescription))
				table.AddStringColumn("Description", partDescription);
			table.AddStringColumn("Value", partValue);
            table.AddNumericColumn("Channel", (int)partChannels);
			table.AddNumericColumn("Type", (int)partType);
            if (partImageType.HasValue)
				table.AddStringColumn("ImageType", partImageType.Value);
			// Sort stores the position SetPattern passes in, starting at 0.
			table.AddNumericColumn("Sort", order);
            int numRows = accessor.Insert(table);
            if (numRows <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts one PatternProperty row whose title is resolved through PatternProperties, using
        /// accessor for the first load. A title not found in the cached Property table fails the
        /// whole save. SetPattern sets exactly one of patternID and patternPart; the other column
        /// is left out of the insert.
        /// </summary>
        private static bool WritePatternPropertiesTable(IDbModify accessor, Guid? patternID, string propertyTitle, string propertyValue, Guid? patternPart)
        {
            // find ID of property
            if (!PatternProperties.GetInstance(accessor).GetIdByTitle(propertyTitle, out var propID))
            {
                // Titles are dictionary keys compared with the default case-sensitive string
                // comparison, so the title must match the Property Name exactly.
                return false;
            }
            
            // insert new property
            var table = new QUARORIOTable("PatternProperty");
            // Every row gets a new ID, so saving the same property twice creates two rows.
            table.AddStringColumn("ID", Guid.NewGuid());
            table.AddStringColumn("Property", propID);
            if (patternID.HasValue)
                table.AddStringColumn("Pattern", patternID.Value);
            if (patternPart.HasValue)
                table.AddStringColumn("PatternPart", patternPart.Value);
            table.AddStringColumn("Value", propertyValue);

            int numRows = accessor.Insert(table);
            if (numRows <= 0)
            {
                 return false;
            }
            
            return true;
        }

        /// <summary>
        /// Only name is checked. Description, wizard and expression may be empty or null and are
        /// passed on as read; the expression is then special-cased in WritePatternTable.
        /// </summary>
        private static bool ReadPatternRoots(XmlElement node, out string patternName, out string patternDescription, out string patternWizard, out string patternExpression)
        {
            // pattern name is required
            patternName = node.ReadXmlNode("name");
            // pattern description is optional
            patternDescription = node.ReadXmlNode("description");
            // pattern wizard is optional
            patternWizard = node.GetXmlNodeString("wizard");
            // pattern expression is optional
            patternExpression = node.GetXmlNodeString("expression");


            // check data
            if (String.IsNullOrEmpty(patternName))
            {
                return false;
            }
            return true;
        }

        // read name and value of a pattern property
        private static bool ReadPatternProperties(XmlNode node, out string propertyTitle, out string propertyValue, out Guid? patternPart)
        {
            // property name is required
            propertyTitle = node.ReadXmlNode("name");
            // property value is required
            propertyValue = node.ReadXmlNode("value");
            // not used
            patternPart = null;

            // check data
            if (string.IsNullOrEmpty(propertyTitle) || string.IsNullOrEmpty(propertyValue))
            {
                // A property missing either its name or its value fails the read, which makes
                // SetPattern return false for the whole pattern.
                return false;
            }
            return true;
        }
	}

    /// <summary>
    /// This is a lazily built process-wide singleton using double-checked locking. The selector
    /// passed on the first successful load is the only one kept for it.
    /// </summary>
    internal static class PatternProperties
    {
        /// <summary>
        /// The first call loads the Property table into a container. If that load fails, the
        /// container is returned but not stored, so the next call tries again, and meanwhile
        /// lookups on it return false. Once a container is stored, it serves every later call and
        /// selector is ignored, so Property rows added afterwards are not seen for the rest of the
        /// process.
        /// </summary>
        public static IPatternProperties GetInstance(IDbReadonly selector)
        {
            // The unlocked check keeps the lock off the common path once a container is stored.
            // The second check inside the lock stops two threads from both loading and storing.
            if (s_instance == null)
            {
                lock (s_lock)
                {
                    if (s_instance == null)
                    {
                        var container = new PatternPropertiesContainer(selector);
                        if (!container.IsLoaded)
                        {
                            // Returning inside the lock releases it; the unloaded container goes
                            // only to this caller.
                            return container;
                        }
                        s_instance = container;
                    }
                }
            }
            return s_instance;
        }

        private static readonly object s_lock = new object();
        private static IPatternProperties s_instance = null;

        private class PatternPropertiesContainer : IPatternProperties
        {
            /// <summary>
            /// Maps property Name to ID; null marks a failed load.
            /// </summary>
            private readonly Dictionary<string, Guid> _propTbl;

            public PatternPropertiesContainer(IDbReadonly selector)
            {
                _propTbl = GetPatternLUT(selector);
            }

            internal bool IsLoaded
            {
                get { return _propTbl != null; }
            }

            bool IPatternProperties.GetIdByTitle(string propertyTitle, out Guid propID)
            {
                propID = Guid.Empty;
                // propID stays Guid.Empty whenever false is returned, including when the table
                // never loaded.
                return _propTbl != null && _propTbl.TryGetValue(propertyTitle, out propID);
            }

            private static Dictionary<string, Guid> GetPatternLUT(IDbReadonly selector)
            {
                var pairs = new Dictionary<string, Guid>();
                try
                {
                    QUARORIOTable table = new QUARORIOTable("Property");
                    table.AddStringColumn("ID");
                    table.AddStringColumn("Name");

                    DataSet ds = selector.Select(table);
                    // A null data set yields an empty but non-null dictionary, which counts as
                    // loaded. That empty table is then stored, and every later title lookup fails.
                    if (ds != null)
                    {
                        var adaption = selector.Adaption.FieldCast.Item1;
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Add throws on a duplicate name. The catch then returns null, so the
                            // load is tried again on the next call.
                            pairs.Add(adaption.Cast<string>(row["Name"]), adaption.Cast<Guid>(row["ID"]));
                        }
                    }
                    return pairs;
                }
                catch (Exception ex)
                {
                    // Only the type name, the word Create and the exception message are traced,
                    // not the stack.
                    Trace.TraceError(String.Format("{0}: {1}: {2}", typeof (DbPattern).ToString(), "Create", ex.Message));
                    // After an error nothing is kept in the singleton.
                    return null;
                }
            }
        }
    }
}
