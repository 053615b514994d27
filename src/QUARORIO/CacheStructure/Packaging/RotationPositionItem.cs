/*
 * Holds one candidate placement of a frame: its top-left position plus its size and minimum Y
 * offset, both in the current and in the rotated orientation. Rotate switches between rot0 and
 * rot90 by swapping each pair. FrameSize, MinOffsetY and FrameRectangle therefore always describe
 * the current orientation, while the position stays where it is.
 */
using System.Drawing;
using System.Windows.Forms;
namespace QUARORIO.CacheStructure.Packaging
{
    internal class RotationPositionItem
    {
        private Point _position = new Point();
        private RecRotation _rotation = RecRotation.rot0;
        private Orientation _imageOrientation = Orientation.Vertical;
        private Size _frameSize;
        private Size _frameSizeRotated;
        private int _maxOffsetX;
        private int _minOffsetY;
        private int _minOffsetYRotated;

        internal RotationPositionItem(Orientation imageOrientation, Size frameSize, Size frameSizeRotated, int maxOffsetX, int minOffsetY)
        {
            _imageOrientation = imageOrientation;
            _frameSize = frameSize;
            _frameSizeRotated = frameSizeRotated;
            _maxOffsetX = maxOffsetX;
            _minOffsetY = minOffsetY;
            // The rotated offset keeps the frame's bottom edge in place: minOffsetY 10, height 50
            // and rotated height 30 give 10 + 50 - 30 = 30, and both bottoms sit at 60.
            // int.MinValue is copied unchanged instead of being shifted.
            if (minOffsetY != int.MinValue)
                _minOffsetYRotated = minOffsetY + frameSize.Height - frameSizeRotated.Height;
            else
                _minOffsetYRotated = minOffsetY;
        }

        public Point Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public int X
        {
            get { return _position.X; }
            // Point is a struct, so this assignment changes the stored point only because
            // _position is a field; through a property it would change a copy.
            set { _position.X = value; }
        }

        public int Y
        {
            get { return _position.Y; }
            set { _position.Y = value; }
        }

        public RecRotation Rotation
        {
            get { return _rotation; }
        }

        public Orientation ImageOrientation
        {
            get { return _imageOrientation; }
        }

        public Size FrameSize
        {
            get { return _frameSize; }
        }

        public Size FrameSizeRotated
        {
            get { return _frameSizeRotated; }
        }

        public int MaxOffsetX
        {
            get { return _maxOffsetX; }
        }

        public int MinOffsetY
        {
            get { return _minOffsetY; }
        }

        public int MinOffsetYRotated
        {
            get { return _minOffsetYRotated; }
        }

        public bool UseOffsetForMeasurableAreaTop
        {
            get;
            set;
        }

        public Rectangle FrameRectangle
        {
            get
            {
                return new Rectangle(_position, _frameSize);
            }
        }

        public Rectangle FrameRectangleRotated
        {
            get
            {
                // Uses the same top-left corner as FrameRectangle, but with the size the frame
                // would have after Rotate.
                return new Rectangle(_position, _frameSizeRotated);
            }
        }

        public void Rotate()
        {
            // Rotations other than rot0 and rot90 stay as they are, but the sizes and offsets
            // below are still swapped.
            switch (_rotation)
            {
                case RecRotation.rot0:
                    _rotation = RecRotation.rot90;
                    break;
                case RecRotation.rot90:
                    _rotation = RecRotation.rot0;
                    break;
                default:
                    break;
            }
            switch (_imageOrientation)
            {
                case Orientation.Horizontal:
                    _imageOrientation = Orientation.Vertical;
                    break;
                case Orientation.Vertical:
                    _imageOrientation = Orientation.Horizontal;
                    break;
            }
            Size sizeTmp = _frameSize;
            _frameSize = _frameSizeRotated;
            _frameSizeRotated = sizeTmp;

            int iTmp = _minOffsetY;
            _minOffsetY = _minOffsetYRotated;
            _minOffsetYRotated = iTmp;
        }
    }
}
