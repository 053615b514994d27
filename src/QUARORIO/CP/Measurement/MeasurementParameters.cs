/*
 * Simple data holders for a measurement: a patch's row and column, a set of measurement settings
 * (filter, light, angle, backing and a device string), and a patch that pairs its position with a
 * Lab value.
 */
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Types.Enums;

namespace QUARORIO.CP.Measurement
{
	public class PatchPosition
	{
		private int _row;

		public int Row
		{
			get { return _row; }
			set { _row = value; }
		}

		private int _column;

		public int Column
		{
			get { return _column; }
			set { _column = value; }
		}
	}

	public class MeasurementParameters
	{
		private StandardProofControlFilter _filter;

		public StandardProofControlFilter Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}

		private Light _light;

		public Light Light
		{
			get { return _light; }
			set { _light = value; }
		}

		private Angle _angle;

		public Angle Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		private StandardProofControlBacking _backing;

		public StandardProofControlBacking Backing
		{
			get { return _backing; }
			set { _backing = value; }
		}

		private string _device;

		public string Device
		{
			get { return _device; }
			set { _device = value; }
		}
	}

	public class PatchOfMeasurement
	{
		/// <summary>
		/// A new patch starts with a default position and Lab object, so both can be read right
		/// after construction. The setters can still replace either one, with null as well.
		/// </summary>
		public PatchOfMeasurement()
		{
			_position = new PatchPosition();
			_lab = new Lab();
		}

		private PatchPosition _position;

		public PatchPosition Position
		{
			get { return _position; }
			set { _position = value; }
		}

		private Lab _lab;

		public Lab Lab
		{
			get { return _lab; }
			set { _lab = value; }
		}
	}
}
