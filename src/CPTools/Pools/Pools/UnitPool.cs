/*
 * Reads the unit entries from the database once, at construction, and maps length and resolution
 * units to entry ids in both directions. Only the first entry per unit is mapped. Entries whose
 * length sign is Unknown stay out of the length map. A ResolutionSign that does not parse as a
 * ResolutionUnit, case ignored, stays out of the resolution map. The default unit is read from the
 * system defaults on every access and follows changes there, while the entries never change;
 * UnitConverter does the arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The length and resolution units of the database (each known by an id), the default length
    /// unit of the system defaults, and conversions between units.
    /// </summary>
    public class UnitPool : IUnitPool
    {
        private readonly ICPSystemDefaults _defaults;
        private readonly List<UnitEntry> _entries;
        private readonly Dictionary<LengthUnit, Guid> _lengthUnits = new Dictionary<LengthUnit, Guid>();
        private readonly Dictionary<ResolutionUnit, Guid> _resolutionUnits = new Dictionary<ResolutionUnit, Guid>();

        public UnitPool(ICPDatabase db, ICPSystemDefaults defaults)
        {
            _defaults = defaults;
            // A null result from the database layer gives an empty pool instead of an exception.
            _entries = (db.DBCommon.GetUnits() ?? Enumerable.Empty<UnitEntry>()).ToList();
            foreach (var entry in _entries)
            {
                if (entry.LengthSign != LengthUnit.Unknown && !_lengthUnits.ContainsKey(entry.LengthSign))
                    _lengthUnits.Add(entry.LengthSign, entry.ID);
                if (Enum.TryParse(entry.ResolutionSign, true, out ResolutionUnit resolution) && !_resolutionUnits.ContainsKey(resolution))
                    _resolutionUnits.Add(resolution, entry.ID);
            }
        }

        public LengthUnit DefaultLengthUnit
        {
            get { return _defaults.DefaultUnit; }
        }

        public Guid DefaultLengthUnitID
        {
            get { return GetLengthUnitID(DefaultLengthUnit); }
        }

        /// <summary>
        /// The length coefficient of the default unit's entry; 1 when it has none.
        /// </summary>
        public double LengthCoef
        {
            get
            {
                // Takes the first entry whose length sign is the current default; with none the
                // coefficient is 1, a neutral factor.
                var entry = _entries.FirstOrDefault(e => e.LengthSign == DefaultLengthUnit);
                return entry != null ? entry.LengthCoef : 1;
            }
        }

        public double ConvertToDefault(double d1, LengthUnit orgUnit)
        {
            return UnitConverter.Convert(d1, orgUnit, DefaultLengthUnit);
        }

        public LengthUnit GetLengthUnit(Guid guid)
        {
            return UnitConverter.GetUnitFromID(guid, _lengthUnits);
        }

        public ResolutionUnit GetResolutionUnit(Guid guid)
        {
            // A reverse lookup by value; an unknown id yields default(ResolutionUnit), the enum's
            // zero value.
            return _resolutionUnits.FirstOrDefault(p => p.Value == guid).Key;
        }

        public Guid GetLengthUnitID(LengthUnit length)
        {
            // Units with no entry, Unknown among them, give Guid.Empty.
            return _lengthUnits.TryGetValue(length, out Guid id) ? id : Guid.Empty;
        }

        public Guid GetResolutionUnitID(ResolutionUnit resolution)
        {
            return _resolutionUnits.TryGetValue(resolution, out Guid id) ? id : Guid.Empty;
        }

        public GUIControlingElement[] GetLengthUnits()
        {
            // The description carries the enum name, so LengthUnit.mm shows as "mm".
            return _entries.Where(e => e.LengthSign != LengthUnit.Unknown)
                .Select(e => new GUIControlingElement { id = e.ID, name = e.Name, description = e.LengthSign.ToString() })
                .ToArray();
        }

        public Dictionary<LengthUnit, Guid> GetPoolDic()
        {
            // A copy, so callers cannot alter the pool's map.
            return new Dictionary<LengthUnit, Guid>(_lengthUnits);
        }

        public UnitEntryCollection GetUnits()
        {
            return new UnitEntryCollection(_entries);
        }

        public double ConvertLength(Guid sourceUnit, Guid destUnit, double dValue)
        {
            // Both ids are first mapped to units through the length map, then converted as in the
            // LengthUnit overload.
            return ConvertLength(GetLengthUnit(sourceUnit), GetLengthUnit(destUnit), dValue);
        }

        public double ConvertLength(LengthUnit sourceUnit, LengthUnit destUnit, double dValue)
        {
            return UnitConverter.Convert(dValue, sourceUnit, destUnit);
        }

        public double ConvertResolution(ResolutionUnit sourceUnit, ResolutionUnit destUnit, double dValue)
        {
            return UnitConverter.Convert(dValue, sourceUnit, destUnit);
        }

        /// <summary>
        /// An area scales with the square of the length factor.
        /// </summary>
        public double ConvertArea(LengthUnit sourceUnit, LengthUnit destUnit, double dValue)
        {
            // The factor is one source unit expressed in destination units. If one source unit is
            // 10 destination units, 2 square source units become 2 × 10 × 10 = 200.
            double factor = UnitConverter.Convert(1.0, sourceUnit, destUnit);
            return dValue * factor * factor;
        }
    }
}
