/*
 * Holds the left, right, top and bottom bounds for strip positions, along with the length unit
 * they are expressed in. It is marked for both binary and QUARORIO XML serialization, and each
 * property maps to an XML node of the name given in its attribute.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using System;

namespace QUARORIO.Geometrics
{
    /// <summary>
    /// Used to define stip position limits on the mxc page
    /// </summary>
    [Serializable]
    [QUARORIOXmlSerializable()]
    public class StripPositionLimits : IStripPositionLimits
    {
        /// <summary>
        /// The setters store values as given, so nothing checks that MinLeft is at most MaxRight or
        /// that MinTop is at most MaxBottom. The caller has to keep these consistent with Unit.
        /// </summary>
        double _minLeft;
        double _maxRight;
        double _minTop;
        double _maxBottom;
        LengthUnit _unit;

        [QUARORIOXmlSerializeProperty(NodeName = "MinLeft")]
        public double MinLeft
        {
            get => _minLeft;
            set
            {
                _minLeft = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "MaxRight")]
        public double MaxRight
        {
            get => _maxRight;
            set
            {
                _maxRight = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "MinTop")]
        public double MinTop
        {
            get => _minTop;
            set
            {
                _minTop = value;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "MaxBottom")]
        public double MaxBottom
        {
            get => _maxBottom;
            set
            {
                _maxBottom = value;
            }
        }
        [QUARORIOXmlSerializeProperty(NodeName = "LengthUnit")]
        public LengthUnit Unit
        {
            get => _unit;
            set
            {
                _unit = value;
            }
        }
    }
}
