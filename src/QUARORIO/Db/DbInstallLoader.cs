/*
 * Holds unit definitions and prepares them for display. UnitEntry keeps a unit's ID and name plus
 * the sign and coefficient for length, resolution and raster, all fixed by its constructors; the
 * copy constructor reads them through the source's properties. UnitEntryCollection copies each
 * source entry into a UnitEntryLength, whose ToString shows only the length sign, and exposes that
 * list as DisplayLength.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.Db
{
    public class UnitEntry
    {
        public Guid ID => _id;

        public string Name => _name;

        public LengthUnit LengthSign => _lengthSign;

        public double LengthCoef => _lengthCoef;

        public string ResolutionSign => _resolutionSign;

        public double ResolutionCoef => _resolutionCoef;

        public string RasterSign => _rasterSign;

        public double RasterCoef => _rasterCoef;

        private readonly Guid _id = Guid.Empty;
        private readonly string _name = string.Empty;
        private readonly LengthUnit _lengthSign = LengthUnit.Unknown;
        private readonly double _lengthCoef = 1;
        private readonly string _resolutionSign = string.Empty;
        private readonly double _resolutionCoef = 1;
        private readonly string _rasterSign = string.Empty;
        private readonly double _rasterCoef = 1;

        public UnitEntry(Guid gID, string sName, LengthUnit sLengthSign, double dLengthCoef,
            string sResolutionSign, double dResolutionCoef, string sRasterSign, double dRasterCoef)
        {
            _id = gID;
            _name = sName;
            _lengthSign = sLengthSign;
            _lengthCoef = dLengthCoef;
            _resolutionSign = sResolutionSign;
            _resolutionCoef = dResolutionCoef;
            _rasterSign = sRasterSign;
            _rasterCoef = dRasterCoef;
        }

        public UnitEntry(UnitEntry unitEntry)
            : this(
            unitEntry.ID, unitEntry.Name,
            unitEntry.LengthSign, unitEntry.LengthCoef,
            unitEntry.ResolutionSign, unitEntry.ResolutionCoef,
            unitEntry.RasterSign, unitEntry.RasterCoef)
        { }
    }

    public class UnitEntryLength : UnitEntry
    {
        public UnitEntryLength(UnitEntry entry) : base(entry) { }

        public override string ToString()
        {
            // Enum member name of the length sign, so an entry with LengthUnit.Unknown displays as
            // Unknown.
            return this.LengthSign.ToString();
        }
    }

    public class UnitEntryCollection
    {
        private readonly List<UnitEntryLength> _length;

        public UnitEntryCollection(IEnumerable<UnitEntry> src)
        {
            // ToList runs the copy immediately, so later changes to src are not seen; a null src
            // makes Select throw ArgumentNullException.
            _length = (from x in src select new UnitEntryLength(x)).ToList();
        }

        /// <summary>
        /// Returns the internal list itself, so additions or removals by a caller change this
        /// collection.
        /// </summary>
        public List<UnitEntryLength> DisplayLength
        {
            get { return _length; }
        }
    }
}
