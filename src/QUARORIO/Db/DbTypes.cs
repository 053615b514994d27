/*
 * Loads image and native file type rows from the database once, when DbTypes is constructed. It
 * keeps them in two ID-keyed dictionaries and one combined list sorted by priority and then name.
 * For each native type, a further query collects the image type IDs it contains into
 * TypeEntry.NativeContents. The lookups afterwards only read these collections.
 * DbComPassThroughFailure is an exception that carries the E_UNEXPECTED HRESULT, and its subclass
 * only fixes the message.
 */
using System;
using System.Collections.Generic;
using System.Data;

using QUARORIO.CPTypes.DB;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db
{
    /// <summary>
    /// One image or native file type row; NativeContents is set only for native types and is null
    /// when they have no contents.
    /// </summary>
    internal class TypeEntry
    {
        public readonly Guid ID;
        public readonly string Name;
        public readonly int Priority;
        public readonly string Extension;
        public readonly Guid Module;
        public readonly string AdditionalParams;
        public readonly IEnumerable<Guid> NativeContents;
        /// <summary>
        /// Native entries always get an empty string here, because the NativeTypes query has no
        /// SubTypes column.
        /// </summary>
        public readonly string SubTypes;

        public TypeEntry(Guid id, string name, int priority, string extension, Guid module, string additionalParams, Guid[] nativeContents, string subTypes)
        {
            ID = id;
            Name = name;
            Priority = priority;
            Extension = extension;
            Module = module;
            AdditionalParams = additionalParams;
            NativeContents = nativeContents;
            SubTypes = subTypes;
        }
    }

    /// <summary>
    /// Loads all type tables once on construction; later lookups are read-only.
    /// </summary>
    internal class DbTypes
    {
        readonly IDictionary<Guid, TypeEntry> _imageTypes;
        readonly IDictionary<Guid, TypeEntry> _nativeTypes;
        /// <summary>
        /// Entries in this list are built separately from the dictionary entries, and they always
        /// have NativeContents null, even for native types.
        /// </summary>
        readonly IList<TypeEntry> _allTypes;

        public DbTypes(IDbReadonly selector)
        {
            // Init fills the readonly fields through out parameters, which is allowed because the
            // call is made in the constructor.
            Init(selector, out _imageTypes, out _nativeTypes, out _allTypes);
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public TypeEntry GetImageTypes(Guid typeID)
        {
            _imageTypes.TryGetValue(typeID, out TypeEntry result);
            return result;
        }

        /// <summary>
        /// Same lookup as GetImageTypes over the native table; an unknown ID gives null.
        /// </summary>
        public TypeEntry GetNativeTypes(Guid typeID)
        {
            _nativeTypes.TryGetValue(typeID, out TypeEntry result);
            return result;
        }

        public IEnumerable<TypeEntry> GetAllTypes()
        {
            // The list is returned as is, already ordered by the sort done in Init.
            return _allTypes;
        }

        /// <summary>
        /// A failed query returns early, leaving the collections filled only so far; a repeated ID
        /// makes Dictionary.Add throw.
        /// </summary>
        static void Init(IDbReadonly selector, out IDictionary<Guid, TypeEntry> imageTypes, out IDictionary<Guid, TypeEntry> nativeTypes, out IList<TypeEntry> allTypes)
        {
            imageTypes = new Dictionary<Guid, TypeEntry>();
            nativeTypes = new Dictionary<Guid, TypeEntry>();
            allTypes = new List<TypeEntry>();

            QUARORIOTable imgTypes = new QUARORIOTable("ImageTypes");
            imgTypes.AddStringColumn("ID");
            imgTypes.AddStringColumn("Name");
            imgTypes.AddNumericColumn("Priority");
            imgTypes.AddStringColumn("Extension");
            imgTypes.AddStringColumn("Modul");
            imgTypes.AddStringColumn("AdditionalParams");
            imgTypes.AddStringColumn("SubTypes");

            // A null result returns at once, leaving all three collections empty.
            DataSet itypes = selector.Select(imgTypes);
            if (null == itypes)
                return;

            // One field caster from the selector's adaption is reused for the image, native and
            // contents rows.
            IDbField2Model field2Model = selector.Adaption.FieldCast.Item1;
            foreach (DataRow irow in itypes.Tables[0].Rows)
            {
                // Extension, AdditionalParams and SubTypes fall back to an empty string when null,
                // but Name is not defaulted. Image types never carry contents.
                TypeEntry rec = new TypeEntry(field2Model.Cast<Guid>(irow["ID"]), field2Model.Cast<string>(irow["Name"]), field2Model.Cast<int>(irow["Priority"]),
                    field2Model.Cast<string>(irow["Extension"]) ?? "", field2Model.Cast<Guid>(irow["Modul"]), field2Model.Cast<string>(irow["AdditionalParams"]) ?? "", null, 
                    field2Model.Cast<string>(irow["SubTypes"]) ?? "");
                imageTypes.Add(rec.ID, rec);
            }

            QUARORIOTable natTypes = new QUARORIOTable("NativeTypes");
            natTypes.AddStringColumn("ID");
            natTypes.AddStringColumn("Name");
            natTypes.AddNumericColumn("Priority");
            natTypes.AddStringColumn("Extension");
            natTypes.AddStringColumn("Modul");
            natTypes.AddStringColumn("AdditionalParams");

            DataSet ntypes = selector.Select(natTypes);
            if (null == ntypes)
                return;

            foreach (DataRow nrow in ntypes.Tables[0].Rows)
            {
                Guid id = field2Model.Cast<Guid>(nrow["ID"]);

                QUARORIOTable nativeContents = new QUARORIOTable("NativeContents");
                // One extra query runs per native type row, filtered by that type's ID.
                nativeContents.AddGuidCondition("NativeType", id, Comparasion.equal, true);
                nativeContents.AddStringColumn("ImageType");

                DataSet ncon = selector.Select(nativeContents);
                // A failed contents query stops loading, so later native types and the combined
                // list stay empty.
                if (null == ncon)
                    return;

                // With no contents rows the value stays null rather than an empty array. For
                // example, three rows give an array of three image type IDs in row order.
                Guid[] contents = null;
                if (ncon.Tables[0].Rows.Count > 0)
                {
                    contents = new Guid[ncon.Tables[0].Rows.Count];
                    int i = 0;
                    foreach (DataRow crow in ncon.Tables[0].Rows)
                    {
                        contents[i++] = field2Model.Cast<Guid>(crow["ImageType"]);
                    }
                }

                TypeEntry rec =
                    new TypeEntry(id, field2Model.Cast<string>(nrow["Name"]), field2Model.Cast<int>(nrow["Priority"]),
                        field2Model.Cast<string>(nrow["Extension"]) ?? "",
                                            field2Model.Cast<Guid>(nrow["Modul"]), field2Model.Cast<string>(nrow["AdditionalParams"]) ?? "", contents, "");
                nativeTypes.Add(id, rec);
            }

            // Native rows are merged into the image table so one view can sort both; native rows
            // have no SubTypes, which the ?? "" turns into an empty string.
            itypes.Merge(ntypes);
            // The merged table holds both kinds of rows, so the view covers image and native types
            // together.
            DataView view = itypes.Tables[0].DefaultView;
            // Highest priority first, ties by name; for example priorities 5, 10, 10 give both 10s
            // in name order, then 5.
            view.Sort = "Priority DESC, Name";

            int vCount = view.Count;
            for (int i = 0; i < vCount; i++)
            {
                // Values are read through the sorted view, so the list order follows the sort, not
                // the table order.
                TypeEntry rec =
                    new TypeEntry(field2Model.Cast<Guid>(view[i]["ID"]), field2Model.Cast<string>(view[i]["Name"]), field2Model.Cast<int>(view[i]["Priority"]),
                        field2Model.Cast<string>(view[i]["Extension"]) ?? "",
                                            field2Model.Cast<Guid>(view[i]["Modul"]), field2Model.Cast<string>(view[i]["AdditionalParams"]) ?? "", null,
                        field2Model.Cast<string>(view[i]["SubTypes"]) ?? "");
                allTypes.Add(rec);
            }
        }
    }

    /// <summary>
    /// Sets HResult to E_UNEXPECTED so callers receive that code through COM.
    /// </summary>
    internal class DbComPassThroughFailure : System.ApplicationException
    {
        public DbComPassThroughFailure(string message) : base(message)
        {
            HResult = E_UNEXPECTED();
        }

        private static int E_UNEXPECTED()
        {
            // 0x8000FFFF is larger than int.MaxValue, so the unchecked cast wraps it to
            // -2147418113, the signed form of the same bits.
            return unchecked((int)0x8000FFFF);
        }
    }

    internal class CreateTIFFfromPDFPSwithImageTreeXmlforPreviewFailure : DbComPassThroughFailure
    {
        /// <summary>
        /// Only the message is fixed here; HResult is still set by the base constructor.
        /// </summary>
        public CreateTIFFfromPDFPSwithImageTreeXmlforPreviewFailure() : base("CreateTIFFfromPDFPSwithImageTreeXmlforPreview failed")
        {
        }
    }
}
