/*
 * Holds a 2D affine transform as six coefficients and a scale option, and serializes it to XML
 * under a CTM root element. The coefficients map to the matrix [a0 a2 a4; a1 a3 a5; 0 0 1]. The
 * default constructor resets to the identity matrix. Multiply composes two matrices into a new
 * one, and Equals compares only the six coefficients.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching.JobElements
{
    [XmlRoot("CTM")]
    [Serializable]
    public class CTM : QUARORIO.Caching.Interfaces.ICTM
    {
        public CTM()
        { Reset(); }

        /// <summary>
        /// ScaleType is not set here, so it keeps the enum's default value rather than the one
        /// Reset assigns.
        /// </summary>
        public CTM(double a0, double a1, double a2, double a3, double a4, double a5)
        {
            this._a0 = a0; this._a1 = a1; this._a2 = a2; this._a3 = a3; this._a4 = a4; this._a5 = a5;
        }
        #region Variables
        protected double _a0;
        protected double _a1;
        protected double _a2;
        protected double _a3;
        protected double _a4;
        protected double _a5;
        protected QUARORIO.CPTypes.Types.ScaleOption _scaltype;
        #endregion
        #region Properties
        public double a0
        {
            get { return _a0; }
            set { _a0 = value; }
        }
        public double a1
        {
            get { return _a1; }
            set { _a1 = value; }
        }
        public double a2
        {
            get { return _a2; }
            set { _a2 = value; }
        }
        public double a3
        {
            get { return _a3; }
            set { _a3 = value; }
        }
        public double a4
        {
            get { return _a4; }
            set { _a4 = value; }
        }
        public double a5
        {
            get { return _a5; }
            set { _a5 = value; }
        }
        [XmlElement("scaleType")]
        public QUARORIO.CPTypes.Types.ScaleOption ScaleType
        {
            get { return _scaltype; }
            set { _scaltype = value; }
        }
        #endregion
        public void Reset()
        {
            // This is the identity matrix: a0 and a3 are the diagonal scale terms, and a4 and a5
            // are the translation.
            _a0 = 1; _a1 = 0; _a2 = 0; _a3 = 1; _a4 = 0; _a5 = 0;
            _scaltype = CPTypes.Types.ScaleOption.None;
        }

        public ICTM Multiply(ICTM leftCTM)
        {
            // The result is this matrix times leftCTM. For example, with this a scale by 2
            // (a0=a3=2) and leftCTM a translation (a4=5, a5=3), the new a4 is 2*5+0*3+0=10 and a5
            // is 6. The new CTM's ScaleType comes from Reset, not from either input.
            return new CTM()
            {
                _a0 = (a0 * leftCTM.a0) + (a2 * leftCTM.a1),
                _a2 = (a0 * leftCTM.a2) + (a2 * leftCTM.a3),
                _a4 = (a0 * leftCTM.a4) + (a2 * leftCTM.a5) + a4,
                _a1 = (a1 * leftCTM.a0) + (a3 * leftCTM.a1),
                _a3 = (a1 * leftCTM.a2) + (a3 * leftCTM.a3),
                _a5 = (a1 * leftCTM.a4) + (a3 * leftCTM.a5) + a5
            };
        }

        /// <summary>
        /// overridden equals method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Null or a non-CTM object gives false; ScaleType is not part of the comparison.
            CTM otherCTM = obj as CTM;

            if(otherCTM != null)
            {
                if (otherCTM.a0 == a0 &&
                    otherCTM.a1 == a1 &&
                    otherCTM.a2 == a2 &&
                    otherCTM.a3 == a3 &&
                    otherCTM.a4 == a4 &&
                    otherCTM.a5 == a5)
                {
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
