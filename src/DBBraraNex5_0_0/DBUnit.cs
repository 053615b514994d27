/*
 * Holds a unit definition as three sign and coefficient pairs, for length, resolution and raster,
 * plus an ID and a name. There is no conversion code here; the float coefficients default to 0 and
 * the signs to null until they are set.
 */
using System;

namespace DBBraraNex5_0_0
{
    public class DBUnit : IDBUnit, IGetID
    {
        private Guid _iD;
        public Guid ID { get { return _iD; } set { _iD = value; } }
        private string _name;
        public string Name { get { return _name; } set { _name = value; } }
        private string _lengthSign;
        public string LengthSign { get { return _lengthSign; } set { _lengthSign = value; } }
        private float _lengthCoef;
        public float LengthCoef { get { return _lengthCoef; } set { _lengthCoef = value; } }
        private string _resolutionSign;
        public string ResolutionSign { get { return _resolutionSign; } set { _resolutionSign = value; } }
        private float _resolutionCoef;
        public float ResolutionCoef { get { return _resolutionCoef; } set { _resolutionCoef = value; } }
        string _rasterSign;
        public string RasterSign { get { return _rasterSign; } set { _rasterSign = value; } }
        float _rasterCoef;
        public float RasterCoef { get { return _rasterCoef; } set { _rasterCoef = value; } }
    }
}
