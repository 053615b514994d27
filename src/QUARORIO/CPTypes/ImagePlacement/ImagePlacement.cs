using System;
using System.Text;
using System.Drawing;
using QUARORIO.Caching;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;


namespace QUARORIO.CPTypes.ImagePlacement
{
    /// <summary>
    /// Holds the spacing and movement step for automatic image placement. All three values are
    /// stored in millimetres and converted to or from _unit on each property access.
    /// </summary>
    public class ImagePlacement : ICloneable
    {
        #region Constants

        /// <summary>
        /// Smallest movement step in mm, used when _unit is not Inch.
        /// </summary>
        private const double MIN_DISTANCE_MM = 0.1;
        /// <summary>
        /// Smallest movement step when _unit is Inch. It is converted to mm before the comparison,
        /// so 0.001 inch becomes 0.0254 mm.
        /// </summary>
        private const double MIN_DISTANCE_INCH = 0.001;

        #endregion

        #region member variables

        /// <summary>
        /// Display unit for the public properties, read from SystemDefaults/Unit. If the key is
        /// missing it keeps its default value.
        /// </summary>
        LengthUnit _unit;
        /// <summary>
        /// Defaults in mm. Init overwrites each one only when its key exists and parses.
        /// </summary>
        private double _distanceX = 1;
        private double _distanceY = 1;
        private double _imageMovementStep = 0.1;

        #endregion


        #region construction / initialization

        /// <summary>
        /// Used by Clone. It skips Init, so no cached settings are read and _unit keeps its default
        /// value.
        /// </summary>
        private ImagePlacement()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dbInfoCache">contains the settings for image placement for given position tab</param>
        public ImagePlacement(IDbInfoCache dbInfoCache)
        {
            Init(dbInfoCache);
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the distance x. Distances are stored in mm and converted to the setup unit (MM or INCH) before get and set.
        /// </summary>
        /// <value>
        /// The distance x.
        /// </value>
        [QUARORIODisplay("Distance X", "Automatic Image Placement", "The distance on the X axis.", Priority = 5,
            ResourceType = typeof(Resources), DisplayNameSearchValue = "DistanceX",
             CategoryNameSearchValue = "AutomaticImagePlacement", DisplayDescriptionSearchValue = "DistanceOnXAxis",
             ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Automatic Image Placement" }, Priority = 1)]
        public double DistanceX
        {
            // Converted to _unit and rounded to 3 decimals. For example, 1 mm shown in inch is
            // 0.03937..., which becomes 0.039.
            get { return GetValue(_distanceX); }
            // Input is taken in _unit. Negative results are stored as 0 mm.
            set { _distanceX = SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the distance y. Distances are stored in mm and converted to the setup unit (MM or INCH) before get and set.
        /// </summary>
        /// <value>
        /// The distance y.
        /// </value>
        [QUARORIODisplay("Distance Y", "Automatic Image Placement", "The distance on the Y axis.", Priority = 4,
            ResourceType = typeof(Resources), DisplayNameSearchValue = "DistanceY",
            CategoryNameSearchValue = "AutomaticImagePlacement", DisplayDescriptionSearchValue = "DistanceOnYAxis",
            ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Automatic Image Placement" }, Priority = 1)]
        public double DistanceY
        {
            get { return GetValue(_distanceY); }
            set { _distanceY = SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the image movement step. Distances are stored in mm and converted to the setup unit (MM or INCH) before get and set.
        /// </summary>
        /// <value>
        /// The image movement step.
        /// </value>
        [QUARORIODisplay("Image movement step", "Automatic Image Placement",
            "The value by which image in layout should be moved in single step.", Priority = 3, 
            ResourceType = typeof(Resources), DisplayNameSearchValue = "ImageMovementStep",
            CategoryNameSearchValue = "AutomaticImagePlacement", DisplayDescriptionSearchValue = "ManualImageMovementStep",
            ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Automatic Image Placement" }, Priority = 1)]
        public double ImageMovementStep
        {
            get { return GetValue(_imageMovementStep); }
            // Unlike the distances, the step is raised to a minimum instead of being clamped at 0.
            set { _imageMovementStep = SetIncrementValue(value); }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the distance of the x axis converted to the given Lengthunit
        /// </summary>
        /// <param name="unit">unit for the return value</param>
        public double GetDistanceX(LengthUnit unit)
        {
            // Unlike the properties, these accessors take an explicit unit and do not round.
            return UnitConverter.Convert(_distanceX, LengthUnit.mm, unit);
        }

        /// <summary>
        /// Gets the distance of the y axis converted to the given Lengthunit
        /// </summary>
        /// <param name="unit">unit for the return value</param>
        public double GetDistanceY(LengthUnit unit)
        {
            return UnitConverter.Convert(_distanceY, LengthUnit.mm, unit);
        }

        /// <summary>
        /// Gets the image movement step converted to the given Lengthunit
        /// </summary>
        /// <param name="unit">unit for the return value</param>
        public double GetImageMovementStep(LengthUnit unit)
        {
            return UnitConverter.Convert(_imageMovementStep, LengthUnit.mm, unit);
        }

        /// <summary>
        /// set the value for the distance on x axis
        /// </summary>
        /// <param name="val">the value</param>
        /// <param name="unit">unit of the given value</param>
        public void SetDistanceX(double val, LengthUnit unit)
        {
            // These setters store the converted value as given. Neither the 0 clamp nor the step
            // minimum is applied.
            _distanceX = UnitConverter.Convert(val, unit, LengthUnit.mm);
        }

        /// <summary>
        /// set the value for the distance on y axis
        /// </summary>
        /// <param name="val">the value</param>
        /// <param name="unit">unit of the given value</param>
        public void SetDistanceY(double val, LengthUnit unit)
        {
            _distanceY = UnitConverter.Convert(val, unit, LengthUnit.mm);
        }

        /// <summary>
        /// set the value for the image movement step
        /// </summary>
        /// <param name="val">the value</param>
        /// <param name="unit">unit of the given value</param>
        public void SetImageMovementStep(double val, LengthUnit unit)
        {
            _imageMovementStep = UnitConverter.Convert(val, unit, LengthUnit.mm);
        }

        /// <summary>
        /// Gets the frame distance values as int. The double is multiplied by 100 and truncated
        /// </summary>
        /// <param name="unit">LengthUnit for the return</param>
        public Point GetFrameDistanceAsInt(LengthUnit unit)
        {
            // Hundredths of the requested unit, truncated. A distance of 1.239 mm with unit MM
            // gives 123.
            double x = GetDistanceX(unit);
            double y = GetDistanceY(unit);

            Point p = new Point
            {
                X = GetRectInt(x),
                Y = GetRectInt(y)
            };
            return p;
        }

        /// <summary>
        /// Gets the job add ons gap.
        /// </summary>
        /// <param name="unit">LengthUnit to calculate the value</param>
        public static double GetJobAddOnsGap(LengthUnit unit)
        {
            // Fixed 2 mm gap, independent of any instance settings.
            return UnitConverter.Convert(2, LengthUnit.mm, unit);
        }
        /// <summary>
        /// Converts the double value to int (x= 100*value)
        /// </summary>
        /// <param name="inVal">the value to convert</param>
        public static int GetRectInt(double inVal)
        {
            // The cast truncates toward zero, so 1.239 gives 123 and -0.015 gives -1.
            // GetRectDouble(123) returns 1.23, so digits below hundredths are lost on a round
            // trip.
            return (int)(inVal * 100);
        }

        /// <summary>
        /// Converts the int value to double (y = value/100)
        /// </summary>
        /// <param name="inVal">the value to convert</param>
        public static double GetRectDouble(int inVal)
        {
            // Dividing by 100.0 keeps the fraction. Integer division would turn 123 into 1.
            return (double)(inVal / 100.0);
        }

        /// <summary>
        /// return a new Instance of the type ImagePlacement with copies of all properties
        /// </summary>
        public object Clone()
        {
            // Values are copied through the public properties, so each one passes through SetValue
            // or SetIncrementValue of the new instance.
            ImagePlacement imp = new
                ImagePlacement
            {
                _unit = this._unit,
                DistanceX = DistanceX,
                DistanceY = DistanceY,
                ImageMovementStep = ImageMovementStep
            };

            return (imp);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Each key is read on its own. A missing or unparsable value leaves that field at its
        /// default. double.TryParse uses the current culture, so the decimal separator of the
        /// stored text must match it. Parsed values are taken as mm without clamping.
        /// </summary>
        private void Init(IDbInfoCache dbInfoCache)
        {
            string value;
            double distX;
            if (dbInfoCache.ReadDbInfo("ImagePlacement", "DistanceX", out value))
            {
                if (double.TryParse(value, out distX))
                {
                    _distanceX = distX;
                }
            }
            double distY;
            if (dbInfoCache.ReadDbInfo("ImagePlacement", "DistanceY", out value))
            {
                if (double.TryParse(value, out distY))
                {
                    _distanceY = distY;
                }
            }
            double imStep;
            if (dbInfoCache.ReadDbInfo("ImagePlacement", "ImageMovementStep", out value))
            {
                if (double.TryParse(value, out imStep))
                {
                    _imageMovementStep = imStep;
                }
            }

            if (dbInfoCache.ReadDbInfo("SystemDefaults", "Unit", out value))
            {
                LengthUnit.TryParse(value, out _unit);
            }
        }

        private double GetValue(double val)
        {
            val = UnitConverter.Convert(val, LengthUnit.mm, _unit);
            return Math.Round(val, 3);
        }

        /// <summary>
        /// Converts from _unit to mm. Distances cannot go below 0.
        /// </summary>
        private double SetValue(double val)
        {
            val = UnitConverter.Convert(val, _unit, LengthUnit.mm);
            if (val < 0)
            {
                val = 0;
            }
            return val;
        }

        /// <summary>
        /// returns the image movement step
        /// </summary>
        private double SetIncrementValue(double val)
        {
            // The minimum depends on _unit. For example, 0.05 mm is raised to 0.1 mm in MM, but is
            // kept as is in Inch, where the minimum is 0.0254 mm.
            double min = MIN_DISTANCE_MM;

            if (_unit == LengthUnit.inch)
            { // set the minimum step for inch
                min = UnitConverter.Convert(MIN_DISTANCE_INCH, _unit, LengthUnit.mm);
            }

            // convert value to mm
            val = UnitConverter.Convert(val, _unit, LengthUnit.mm);

            if (val < min)
            { // step smaller than mimumum
                val = min;
            }

            return (val);
        }
        #endregion
    }
}
