/*
 * Reads every row of the Unit table once, at construction. Each row becomes a UnitEntry keyed by
 * its ID, and the ID is also indexed by the row's LengthSign text. Lookups and length conversion
 * then read only these in-memory maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using QUARORIO.CPTypes.DB;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Db
{
	public class DbUnit
	{
		/// <summary>
		/// This class provide unit conversion methods.
		/// </summary>
		#region Members
		private readonly Dictionary<Guid, UnitEntry> _units;
		private readonly ReadOnlyCollection<UnitEntry> _readonlyUnits;
		/// <summary>
		/// Keys are the LengthSign strings exactly as stored, compared case-sensitively by the
		/// default comparer, even though Enum.Parse below ignores case.
		/// </summary>
		private readonly Dictionary<string, Guid> _indexLength;
		#endregion

		#region Constructor
		internal DbUnit(IDbReadonly selector)
		{
			Init(selector, out _units, out _indexLength);
			// Built only after Init has filled _units, so AllUnits lists exactly the loaded
			// entries and does not change afterwards.
			_readonlyUnits = new ReadOnlyCollection<UnitEntry>(new List<UnitEntry>(_units.Values));
		}
		#endregion

		#region Public

		public double ConvertLength(Guid sourceUnit, Guid destUnit, double dValue)
		{
			// Scales through both coefficients. With a source coefficient of 1000 and a
			// destination coefficient of 1, a value of 2 gives 2 * 1000 / 1 = 2000. An unknown ID
			// throws KeyNotFoundException.
			return dValue * _units[sourceUnit].LengthCoef / _units[destUnit].LengthCoef;
		}

		public UnitEntry GetUnitEntry(Guid unitID)
		{
			return _units[unitID];
		}

		public Guid GetIDFromLength(string length)
		{
			return _indexLength[length];
		}
		#endregion

		#region Properties

		public ReadOnlyCollection<UnitEntry> AllUnits
		{
			get
			{
				return _readonlyUnits;
			}
		}
		#endregion

		#region Private methods
		private static void Init(IDbReadonly selector, out Dictionary<Guid, UnitEntry> units, out Dictionary<string, Guid> indexLength)
		{
			QUARORIOTable unitTable = new QUARORIOTable("Unit");
			unitTable.AddStringColumn("ID");
			unitTable.AddStringColumn("Name");
			unitTable.AddStringColumn("LengthSign");
			unitTable.AddNumericColumn("LengthCoef");
			unitTable.AddStringColumn("ResolutionSign");
			unitTable.AddNumericColumn("ResolutionCoef");
			unitTable.AddStringColumn("RasterSign");
			unitTable.AddNumericColumn("RasterCoef");

			DataSet ds = selector.Select(unitTable);

			units = new Dictionary<Guid, UnitEntry>();
			indexLength = new Dictionary<string, Guid>();
			// With no DataSet both maps stay empty, so every later lookup throws.
			if (ds != null)
			{
				IDbField2Model dbModel = selector.Adaption.FieldCast.Item1;

				foreach (DataRow row in ds.Tables[0].Rows)
				{
					// The sign must name a LengthUnit member, in any case, or Enum.Parse throws
					// and construction fails.
					var lengthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), dbModel.Cast<string>(row["LengthSign"]), true);
					UnitEntry unit = new UnitEntry(dbModel.Cast<Guid>(row["ID"]), dbModel.Cast<string>(row["Name"]),
						lengthUnit,
						dbModel.Cast<double>(row["LengthCoef"]), dbModel.Cast<string>(row["ResolutionSign"]), dbModel.Cast<double>(row["ResolutionCoef"]), dbModel.Cast<string>(row["RasterSign"]),
						dbModel.Cast<double>(row["RasterCoef"]));
					// Add throws ArgumentException when two rows share an ID or a LengthSign.
					units.Add(unit.ID, unit);
					indexLength.Add(dbModel.Cast<string>(row["LengthSign"]), unit.ID);
				}
			}
		}
		#endregion
	}
}
