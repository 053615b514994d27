using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Packaging
{
    /// <summary>
    /// Knows a Width and Height and their rotation. Width and Height are always relative to IsRotated. This means if Isrotated is true, Width and Height show the total width and height of the instance.
    /// RotatedWidth and Rotated height show the size the element would have but reversed.
    /// HINT: THIS IS MUTABLE.
    /// </summary>
    public class RotateableDoubleSize
    {
        /// <summary>
        /// Every size starts at -1, so IsValid reports false until all four values have been set to
        /// positive numbers.
        /// </summary>
        private double _width = -1;
        private double _height = -1;
        private double _rWidth = -1;
        private double _rHeight = -1;
        private bool _isRotated;

        /// <summary>
        /// The Rotation indicator. if rotation is true Width and Height refer to the actual width and height of the object. RotatedWidth and RotatedHeight however is the object the way around. If its reset they are the other way around.
        /// </summary>
        public bool IsRotated
        {
            get { return _isRotated; }
            set { _isRotated = value; }
        }

        /// <summary>
        /// Width, relative to Rotation value.
        /// </summary>
        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Height, relative to Rotation value.
        /// </summary>
        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Width, relative to Rotation value.
        /// </summary>
        public double RotatedWidth
        {
            get { return _rWidth; }
            set { _rWidth = value; }
        }

        /// <summary>
        /// Height, relative to Rotation value.
        /// </summary>
        public double RotatedHeight
        {
            get { return _rHeight; }
            set { _rHeight = value; }
        }

        /// <summary>
        /// Rotates every value and inverts rotation indicator.
        /// </summary>
        public void Rotate()
        {
            // Swaps the current pair with the rotated pair, so a second call restores both the
            // sizes and IsRotated.
            double temp = _width;
            _width = _rWidth;
            _rWidth = temp;
            temp = _height;
            _height = _rHeight;
            _rHeight = temp;
            _isRotated = !_isRotated;
        }

        /// <summary>
        /// Sets all values to the size read from the given element.
        /// </summary>
        /// <param name="element">The element to extract size from</param>
        /// <returns><see cref="IQuarorioResult"/></returns>
        public IQuarorioResult SetFromJobElement(IJobElement element)
        {
            // The fields are passed by ref, so all four sizes are overwritten by whatever the
            // helper writes, even when it returns an error.
            return FrameUtil.GetSizeFromSizeXML(element, ref _width, ref _height, ref _rWidth, ref _rHeight);
        }

        /// <summary>
        /// Checks if values fulfil criteria of valid instance. Width, Height, RWidth and RHeight need to be larger then 0;
        /// </summary>
        /// <returns>True if instance is valid, false if not.</returns>
        public bool IsValid()
        {
            // All four values must be positive, so a zero-sized side or any value still at the -1
            // default makes the instance invalid.
            return (_width > 0 && _height > 0 && _rHeight > 0 && _rWidth > 0);
        }
    }
}
