/*
 * Reads file type rows (image types and native types) from the database and turns them into one
 * XML string, with a root element and one Type element per distinct ID. Each static Get method
 * describes a table or a join, runs it through the given IDbReadonly selector and hands the
 * resulting DataSet to MakeTypeXML. When the select returns a null DataSet, the method returns
 * false and sets the XML to an empty string. The two instance methods wrap the image and native
 * variants: they open their own read-only access from Factory inside a TransactionRepeater.Run
 * delegate, so callers need no selector of their own.
 */
using System;
using System.Collections;
using System.Data;

using QUARORIO.CPTypes.DB;
using QUARORIO.Db.Utilities;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    /// <summary>
    /// The constructor only forwards the access factory to DbEntity, which supplies the Factory
    /// that the instance methods open their access from.
    /// </summary>
    public class DbFileTypes : DbEntity<DbFileTypes>
    {
        /// <summary>
        /// Default constructor for class DbFileTypes
        /// </summary>
        /// <param name="factory">access factory</param>
        public DbFileTypes(DbAccessFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Returns string.Empty when the select failed, because the static overload sets that value
        /// before returning false and its bool is dropped here. An empty table still yields a
        /// document with an empty Types element, so the two cases stay distinguishable.
        /// </summary>
        public string GetImageTypes()
        {
            return TransactionRepeater.Run(string.Empty,
                delegate ()
                {
                    string types;

                    // Access is opened and disposed inside the delegate, so each run of the
                    // delegate gets its own read-only access and nothing outlives it.
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        GetImageTypes(selector, out types);
                    }

                    return types;
                });
        }

        /// <summary>
        /// Same pattern as GetImageTypes but over NativeTypes. Those rows carry no SubTypes column,
        /// so their Type elements never hold sub type data.
        /// </summary>
        public string GetNativeTypes()
        {
            return TransactionRepeater.Run(string.Empty,
                delegate ()
                {
                    string types;

                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        GetNativeTypes(selector, out types);
                    }

                    return types;
                });
        }


        /// <summary>
        /// Selects every NativeTypes row with the Priority and Name sorting columns set and
        /// converts the result with MakeTypeXML.
        /// </summary>
        public static bool GetNativeTypes(IDbReadonly selector, out string typesXML)
        {
            QUARORIOTable t = new QUARORIOTable("NativeTypes");

            t.AddStringColumn("ID");
            t.AddSortingColumn("Priority", true);
            t.AddSortingColumn("Name", true);
            t.AddStringColumn("Name");
            t.AddNumericColumn("Priority");
            t.AddStringColumn("Extension");
            t.AddStringColumn("Modul");
            t.AddStringColumn("AdditionalParams");

            DataSet ds = selector.Select(t);

            if (ds == null)
            {
                typesXML = string.Empty;

                return false;
            }

            typesXML = MakeTypeXML(selector, ds, "Types");

            return true;
        }

        /// <summary>
        /// Like GetNativeTypes but over ImageTypes, with the extra SubTypes column that MakeTypeXML
        /// writes raw into each Type element.
        /// </summary>
        public static bool GetImageTypes(IDbReadonly selector, out string typesXML)
        {
            QUARORIOTable t = new QUARORIOTable("ImageTypes");

            t.AddSortingColumn("Priority", true);
            t.AddSortingColumn("Name", true);
            t.AddStringColumn("ID");
            t.AddStringColumn("Name");
            t.AddNumericColumn("Priority");
            t.AddStringColumn("Extension");
            t.AddStringColumn("Modul");
            t.AddStringColumn("AdditionalParams");
            t.AddStringColumn("SubTypes");

            DataSet ds = selector.Select(t);

            if (ds == null)
            {
                typesXML = string.Empty;

                return false;
            }

            typesXML = MakeTypeXML(selector, ds, "Types");

            return true;
        }

        /// <summary>
        /// Image and native types in one "Types" list, highest priority first, ties by name (as
        /// DbTypes orders them); a type ID is listed once. False when one of the selects fails.
        /// </summary>
        public static bool GetAllTypes(IDbReadonly selector, out string typesXML)
        {
            // Set up front so that both early false returns leave the out value empty.
            typesXML = string.Empty;

            QUARORIOTable imageTypes = new QUARORIOTable("ImageTypes");
            imageTypes.AddStringColumn("ID");
            imageTypes.AddStringColumn("Name");
            imageTypes.AddNumericColumn("Priority");
            imageTypes.AddStringColumn("Extension");
            imageTypes.AddStringColumn("Modul");
            imageTypes.AddStringColumn("AdditionalParams");
            imageTypes.AddStringColumn("SubTypes");

            DataSet ds = selector.Select(imageTypes);
            if (ds == null)
                return false;

            QUARORIOTable nativeTypes = new QUARORIOTable("NativeTypes");
            nativeTypes.AddStringColumn("ID");
            nativeTypes.AddStringColumn("Name");
            nativeTypes.AddNumericColumn("Priority");
            nativeTypes.AddStringColumn("Extension");
            nativeTypes.AddStringColumn("Modul");
            nativeTypes.AddStringColumn("AdditionalParams");

            DataSet nds = selector.Select(nativeTypes);
            if (nds == null)
                return false;

            ds.Merge(nds);
            // Only the first table of the merged set is sorted and written. The sort runs on a
            // DataView whose ToTable copy becomes the single table of a new DataSet, so
            // MakeTypeXML sees the rows in sorted order and keeps the first row of each ID.
            DataView view = ds.Tables[0].DefaultView;
            view.Sort = "Priority DESC, Name";
            DataSet sorted = new DataSet();
            sorted.Tables.Add(view.ToTable());

            typesXML = MakeTypeXML(selector, sorted, "Types");

            return true;
        }

        /// <summary>
        /// Lists the image types linked to one native type: NativeContents rows whose NativeType
        /// equals nativeTypeID are inner-joined through their ImageType column to ImageTypes. A
        /// native type with no links yields an empty Types element and true.
        /// </summary>
        public static bool GetImageTypesForNativeType(IDbReadonly selector, Guid nativeTypeID, out string typesXML)
        {
            SelectTable t = new SelectTable("NativeContents");
            SelectTable joint = new SelectTable("ImageTypes");

            joint.AddStringColumn("ID");

            t.AddJoin(SelectTable.JoinSolutionType.Inner, t.TableName, "ImageType", joint);
            t.AddGuidCondition("NativeType", nativeTypeID);
            // Joined columns are aliased back to their plain names because MakeTypeXML reads
            // r["ID"], r["Name"] and the rest by those names.
            t.AddFunctionalColumn("ImageTypes.ID as ID");
            t.AddFunctionalColumn("ImageTypes.Name as Name");
            t.AddFunctionalColumn("ImageTypes.Priority as Priority");
            t.AddFunctionalColumn("ImageTypes.Extension as Extension");
            t.AddFunctionalColumn("ImageTypes.Modul as Modul");
            t.AddFunctionalColumn("ImageTypes.AdditionalParams as AdditionalParams");
            t.AddFunctionalColumn("ImageTypes.SubTypes as SubTypes");

            // If several links point to the same image type, the repeated rows collapse in
            // MakeTypeXML, which writes each ID once.
            t.AddJoinSortingColumn("Priority", true, joint);
            t.AddJoinSortingColumn("Name", true, joint);

            DataSet ds = selector.Select(t);

            if (ds == null)
            {
                typesXML = string.Empty;

                return false;
            }

            typesXML = MakeTypeXML(selector, ds, "Types");

            return true;
        }

        /// <summary>
        /// Same join as GetImageTypesForNativeType, but starting from PatternPart rows whose ID
        /// equals patternID and following their ImageType column.
        /// </summary>
        public static bool GetImageTypesForPattern(IDbReadonly selector, Guid patternID, out string typesXML)
        {
            SelectTable t = new SelectTable("PatternPart");
            SelectTable joint = new SelectTable("ImageTypes");

            joint.AddStringColumn("ID");

            t.AddJoin(SelectTable.JoinSolutionType.Inner, t.TableName, "ImageType", joint);
            t.AddGuidCondition("ID", patternID);
            t.AddFunctionalColumn("ImageTypes.ID as ID");
            t.AddFunctionalColumn("ImageTypes.Name as Name");
            t.AddFunctionalColumn("ImageTypes.Priority as Priority");
            t.AddFunctionalColumn("ImageTypes.Extension as Extension");
            t.AddFunctionalColumn("ImageTypes.Modul as Modul");
            t.AddFunctionalColumn("ImageTypes.AdditionalParams as AdditionalParams");
            t.AddFunctionalColumn("ImageTypes.SubTypes as SubTypes");

            t.AddJoinSortingColumn("Priority", true, joint);
            t.AddJoinSortingColumn("Name", true, joint);

            DataSet ds = selector.Select(t);

            if (ds == null)
            {
                typesXML = string.Empty;

                return false;
            }

            typesXML = MakeTypeXML(selector, ds, "Types");

            return true;
        }

        /// <summary>
        /// Writes the rows of the first table, in their given order, as Type elements under
        /// rootNode. typesList serves only as a set of IDs already written, so a later row with a
        /// seen ID is skipped whole. Example: rows with IDs A, B, A give A then B, and the second
        /// A's fields are lost.
        /// </summary>
        private static string MakeTypeXML(IDbReadonly selector, DataSet ds, string rootNode)
        {
            SortedList typesList = new SortedList();

            // Cells are converted through the adaption's field model rather than read directly: ID
            // and Modul are cast to Guid and Priority to int.
            IDbField2Model fieldModel = selector.Adaption.FieldCast.Item1;
            XmlTextWriterString xmlNonUniqueInformation = new XmlTextWriterString();

            xmlNonUniqueInformation.WriteStartDocument();
            xmlNonUniqueInformation.WriteStartElement(rootNode);

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                Guid id = fieldModel.Cast<Guid>(r["ID"]);


                if (!typesList.ContainsKey(id))
                {
                    xmlNonUniqueInformation.WriteStartElement("Type");

                    xmlNonUniqueInformation.WriteElementString("ID", id.ToString());
                    xmlNonUniqueInformation.WriteElementString("Name", fieldModel.Cast<string>(r["Name"]));
                    xmlNonUniqueInformation.WriteElementString("Priority", fieldModel.Cast<int>(r["Priority"]).ToString());

                    String extension = fieldModel.Cast<string>(r["Extension"]);

                    // A null extension leaves out the Extension element entirely instead of
                    // writing an empty one.
                    if (extension != null)
                        xmlNonUniqueInformation.WriteElementString("Extension", extension);

                    xmlNonUniqueInformation.WriteElementString("Modul", fieldModel.Cast<Guid>(r["Modul"]).ToString());


                    string additionalParams = fieldModel.Cast<string>(r["AdditionalParams"]);

                    // AdditionalParams is written raw and unescaped, so its stored text lands as
                    // markup inside the Type element. Text that is not well-formed makes the whole
                    // output unparseable.
                    if (additionalParams != null)
                        xmlNonUniqueInformation.WriteRaw(additionalParams);

                    // The column check lets NativeTypes results, which have no SubTypes column,
                    // pass through the same method. Reading r["SubTypes"] on such a row would
                    // throw.
                    if (ds.Tables[0].Columns.Contains("SubTypes"))
                    {
                        string subTypes = fieldModel.Cast<string>(r["SubTypes"]);

                        if (subTypes != null)
                            xmlNonUniqueInformation.WriteRaw(subTypes);
                    }

                    xmlNonUniqueInformation.WriteEndElement();

                    typesList.Add(id, null);
                }
            }

            xmlNonUniqueInformation.WriteEndElement();
            xmlNonUniqueInformation.WriteEndDocument();
            // The writer is closed before GetXml reads the collected text.
            xmlNonUniqueInformation.Close();

            return xmlNonUniqueInformation.GetXml();
        }
    }
}
