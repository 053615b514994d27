/*
 * Rewrites the paper and print mode identifiers of a deserialized Canon manufacturer description
 * into ids derived from each item's own data. After XML deserialization fills Models (as
 * CnPrinterModel) and Tables, FinalizeDeserialization walks each model. For each one it first
 * builds maps from old to new ids, and only then overwrites Papers, PrintModes, PaperPrintModes
 * and the manufacturer-level Tables through those maps. Print mode ids are taken first from a
 * static list shared by all instances, keyed by exact name plus both resolutions, and are
 * otherwise computed by CanonDataMedia.CreateUniqueId. The id a print mode had before rewriting is
 * kept in CnPrintMode.OriginalId.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Canon.Api;


namespace QUARORIO.PrnShared.Canon.Ipf.Capabilities
{
    /// <summary>
    /// Mapped to the Manufacturer element in the Canon XML namespace; its overrides make Model
    /// elements deserialize as CnPrinterModel and add Table elements at manufacturer level.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRoot(ElementName = "Manufacturer", Namespace = "Canon")]
    public class CnManufacturer : Manufacturer
    {
        #region Public Methods

        /// <summary>
        /// Runs after deserialization has set Models and Tables. foreach needs Models non-null, and
        /// Array.ForEach throws ArgumentNullException on a null array, so each model's Papers,
        /// PrintModes and PaperPrintModes and the manufacturer's Tables must also be non-null. A
        /// second call derives the same paper ids again, but OriginalId would then hold the already
        /// derived print mode id.
        /// </summary>
        public override void FinalizeDeserialization()
        {
            // The base step runs before any id is rewritten here.
            base.FinalizeDeserialization ();
            // Each model gets its own maps, so ids are translated only within the model they
            // belong to.
            foreach (Model md in Models)
            {
                // Maps old paper id to derived id; Dictionary.Add throws ArgumentException if two
                // papers in one model share an old Id, which aborts the whole finalization.
                Dictionary<Guid, Guid> paperIds = new Dictionary<Guid, Guid>();

                Array.ForEach(md.Papers, p =>
                {
                    // The XmlElement on CnPrinterModel.Papers makes deserialized papers CnPaper
                    // instances, which this cast relies on to read PaperType, PaperTypeEx and
                    // PaperDuplicateEnumerator.
                    var cnP = p as CnPaper;
                    // The new id is computed from the paper type, extended type and duplicate
                    // counter, not from the id read from XML.
                    paperIds.Add(p.Id, CanonDataMedia.CreateUniqueId((uint)cnP.PaperType, (uint)cnP.PaperTypeEx, cnP.PaperDuplicateEnumerator));
                });

                // Maps old print mode id to final id; it is filled before any PrintMode.Id
                // changes, so the keys are still the ids read from XML.
                Dictionary<Guid, Guid> printModeIds = new Dictionary<Guid, Guid>();
                Array.ForEach(md.PrintModes, pm =>
                {
                    // List.Find returns the first entry whose Name equals the mode's name
                    // ordinally and case-sensitively, so a doubled space or a different dash is a
                    // miss, and whose two resolutions both match; it returns null when none does.
                    // Where the list holds the same key more than once, the earliest entry wins.
                    var pmIDInCache = s_printModeIdList.Find(p => p.Name.Equals(pm.Name) && p.HorizontalResolution == pm.HorizontalResolution && p.VerticalResolution == pm.VerticalResolution);
                    // On a miss the id comes from the name plus both resolutions packed into one
                    // value, horizontal in the upper 16 bits: 2400 x 1200 gives (2400 << 16) +
                    // 1200 = 157287600, that is 0x096004B0. A horizontal resolution of 65536 or
                    // more loses its high bits in the 32-bit shift.
                    var id = pmIDInCache != null ? pmIDInCache.Id : CanonDataMedia.CreateUniqueId(pm.Name, (uint) (pm.HorizontalResolution << 16) + (uint) pm.VerticalResolution);
                    // Add throws if two print modes in one model share an old id.
                    printModeIds.Add(pm.Id, id);
                });

                // Papers are rewritten only after both maps are complete; each paper's old Id is
                // its own key in paperIds.
                Array.ForEach(md.Papers, p => p.Id = paperIds[p.Id]);
                Array.ForEach(md.PrintModes, pm =>
                {
                    // Relies on CnPrinterModel.PrintModes deserializing elements as CnPrintMode;
                    // OriginalId keeps the id read from XML before it is replaced.
                    var cnPM = pm as CnPrintMode;
                    cnPM.OriginalId = pm.Id;
                    pm.Id = printModeIds[pm.Id];
                });
                // Paper and print mode links still carry the old paper ids, so they are translated
                // with the same map; each PaperId here must be a paper of this model, or the
                // indexer throws KeyNotFoundException.
                Array.ForEach(md.PaperPrintModes, ppm => ppm.PaperId = paperIds[ppm.PaperId]);
                // Tables belong to the manufacturer, not the model, so all of them are scanned for
                // every model. TryGetValue leaves any table whose PaperId is not a paper of the
                // current model untouched; another model's pass may match it, or none will.
                Array.ForEach(Tables, t =>
                {
                    Guid newPaperId;
                    if (paperIds.TryGetValue(t.PaperId, out newPaperId))
                    {
                        (t as CnTable).PaperId = newPaperId;
                    }
                });
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cache entry holding a fixed Id for a print mode identified by its exact Name and both
        /// resolutions, as matched in FinalizeDeserialization.
        /// </summary>
        public class CnPrintModeCacheItem
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public int HorizontalResolution { get; set; }
            public int VerticalResolution { get; set; }
        }

        /// <summary>
        /// Array of printer models supported by this manufacturer
        /// </summary>        
        [System.Xml.Serialization.XmlElement("Model", typeof(CnPrinterModel))]
        public override Model[] Models { get { return base.Models; } set { base.Models = value; } }

        /// <summary>
        /// Canon tables read from Table elements directly under Manufacturer;
        /// FinalizeDeserialization rewrites their PaperId values.
        /// </summary>
        private CnTable[] _tables;
        [System.Xml.Serialization.XmlElement("Table")]
        public CnTable[] Tables { get { return _tables; } set { _tables = value; } }

        #endregion
        #region Fields

        /// <summary>
        /// Built once when the type is initialized and shared by all instances; the code here only
        /// reads it.
        /// </summary>
        private static readonly List<CnPrintModeCacheItem> s_printModeIdList = BuildPrintModeIDList();

        #endregion

        /// <summary>
        /// Entry order matters because lookup takes the first match. A Name must equal the runtime
        /// print mode name character for character, dashes and spacing included, and both
        /// resolution fields must match too, for an entry's Id to be used.
        /// </summary>
        private static List<CnPrintModeCacheItem> BuildPrintModeIDList()
        {
            return new List<CnPrintModeCacheItem>
            {
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0660c4e09"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0441fe162"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Unidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b09e573b31"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Bidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0038b0ae5"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Unidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b01a661f32"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b07e9176a1"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Unidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0891cb012"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Bidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b057d0d60f"), Name = "QUARORIO Driver – 7c – 2400 x 1200 dpi – Unidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b07a8e8ac9"), Name = "QUARORIO Driver – 4c – 2400 x 1200 dpi – Bidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0ead3093c"), Name = "QUARORIO Driver – 4c – 2400 x 1200 dpi – Unidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0e9d30e35"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Bidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b01bfa892c"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Unidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b003bc8969"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0ef1b695c"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Unidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0e95bf1b5"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b073d7099d"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Unidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0fb0bf2d6"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Bidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0382a3366"), Name = "QUARORIO Driver – 11c – 2400 x 1200 dpi – Unidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0f79285fe"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b09551c6c6"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Unidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b01c76f697"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b07ede543c"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi  – Unidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0f79285fe"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b09551c6c6"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Unidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b01c76f697"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0d8a779b9"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Unidir – Normal Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0e24a460b"), Name = "QUARORIO Driver – 4c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0befd6dcd"), Name = "QUARORIO Driver – 4c – 2400 x 1200 dpi – Unidir – High Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-04b0-04b02c195cf2"), Name = "QUARORIO Driver – 4c – 1200 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 1200, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-04b0-04b08336e6a5"), Name = "QUARORIO Driver – 4c – 1200 x 1200 dpi – Unidir – Normal Quality", HorizontalResolution = 1200, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0953569d5"), Name = "Canon Driver – 11c – 2400 x 1200 dpi – Bidir – Higher Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0bfe0bd75"), Name = "Canon Driver – 11c – 2400 x 1200 dpi  – Unidir – Higher Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b07e0f7205"), Name = "Canon Driver – 11c – 2400 x 1200 dpi – Bidir – High Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0799cad5f"), Name = "Canon Driver – 11c – 2400 x 1200 dpi  – Unidir – High Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b061ba06e7"), Name = "Canon Driver – 11c – 2400 x 1200 dpi – Bidir – Normal Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b08291b037"), Name = "Canon Driver – 11c – 2400 x 1200 dpi – Unidir – Normal Quality", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b04a09cd1d"), Name = "Canon Driver – 11c – 2400 x 1200 dpi – Bidir – Higher Quality (Fast)", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0ac61731a"), Name = "Canon Driver – 11c – 2400 x 1200 dpi  – Unidir – Higher Quality (Fast)", HorizontalResolution = 600, VerticalResolution = 600},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0732a9691"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b071fcec6b"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Unidir – Higher Quality", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b0f0b46266"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Bidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200},
                new CnPrintModeCacheItem {Id = new Guid("00000000-0000-0000-0960-04b01a333ce3"), Name = "QUARORIO Driver – 8c – 2400 x 1200 dpi – Unidir – Higher Quality (Fast)", HorizontalResolution = 2400, VerticalResolution = 1200}
            };
        }
    }
}
