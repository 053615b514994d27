/*
 * Holds the default paper description used by the layout view: size, color, margins, unit, and
 * whether it is a roll or a fixed-length sheet. Every property setter follows one pattern: it
 * returns early when the value is unchanged, otherwise it stores the new value and calls
 * PropertyChanged with the name and the old and new values. That call raises OnPropertyChanged for
 * any subscriber, such as PaperView. Nothing checks ranges, so negative sizes or margins are
 * stored as given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls.ImageLayout {
    public class PaperDummy : IPaper {
        private float _width;
        private float _height;
        private float _fixedLength;
        private PaperType _paperType;
        private Color _color;
        private float _topMargin;
        private float _bottomMargin;
        private float _leftMargin;
        private float _rightMargin;
        private LengthUnit _unit;

        #region IPaper Members

        public float Width {
            get { return _width; }
            set {
                // Exact float equality decides whether a change is reported, so assigning the same
                // value again raises no event.
                if (_width == value) { return; }
                float old = _width;
                _width = value;
                PropertyChanged("Width", old, value);
            }
        }

        public float Height {
            get { return _height; }
            set {
                if (_height == value) { return; }
                float old = _height;
                _height = value;
                PropertyChanged("Height", old, value);
            }
        }

        public float FixedLength {
            get {
                // Reads -1 unless the paper type is Sheet. The stored length is kept, so switching
                // back to Sheet restores it.
                if (_paperType != PaperType.Sheet) {
                    return -1;
                }
                return _fixedLength;
            }
            set {
                // The guard and the reported old value use the stored length, not the getter's -1.
                // Setting a length while the type is Roll still records it and fires an event.
                if (_fixedLength == value) { return; }
                float old = _fixedLength;
                _fixedLength = value;
                PropertyChanged("FixedLength", old, value);
            }
        }

        public PaperType PaperType {
            get { return _paperType; }
            set {
                // Changing the type also changes what FixedLength reads, but only a PaperType
                // event is raised for that.
                if (_paperType == value) { return; }
                PaperType old = _paperType;
                _paperType = value;
                PropertyChanged("PaperType", old, value);
            }
        }

        public Color Color {
            get { return _color; }
            set {
                if (_color == value) { return; }
                Color old = _color;
                _color = value;
                PropertyChanged("Color", old, value);
            }
        }

        public float TopMargin {
            get { return _topMargin; }
            set {
                if (_topMargin == value) { return; }
                float old = _topMargin;
                _topMargin = value;
                PropertyChanged("TopMargin", old, value);
            }
        }

        public float BottomMargin {
            get { return _bottomMargin; }
            set {
                if (_bottomMargin == value) { return; }
                float old = _bottomMargin;
                _bottomMargin = value;
                PropertyChanged("BottomMargin", old, value);
            }
        }

        public float LeftMargin {
            get { return _leftMargin; }
            set {
                if (_leftMargin == value) { return; }
                float old = _leftMargin;
                _leftMargin = value;
                PropertyChanged("LeftMargin", old, value);
            }
        }

        public float RightMargin {
            get { return _rightMargin; }
            set {
                if (_rightMargin == value) { return; }
                float old = _rightMargin;
                _rightMargin = value;
                PropertyChanged("RightMargin", old, value);
            }
        }
        public LengthUnit Unit {
            get { return _unit; }
            set {
                if (_unit == value) { return; }
                LengthUnit old = _unit;
                _unit = value;
                PropertyChanged("Unit", old, value);
            }
        }
        #endregion

        public PaperDummy() {
            InitData();
        }

        private void InitData() {
            // Default is a roll of white 230 x 340 paper in millimetres.
            _paperType = PaperType.Roll;
            _color = Color.White;
            _width = 230;
            _height = 340;
            _fixedLength = -1;
            _topMargin = 10;
            // The right and bottom values sit at the same distance from their edges as left and
            // top when read as positions from the left and top edges. With 230 x 340 paper, 230 -
            // 10 = 220 and 340 - 10 = 330 leave 10 on every side, and PaperView uses all four
            // values the same way as line positions.
            _bottomMargin = 330;
            _leftMargin = 10;
            _rightMargin = 220;
            _unit = LengthUnit.mm;
        }

        #region IPaper Members

        public event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;
        /// <summary>
        /// Being public, this can also be called from outside to raise the event; with no
        /// subscribers it does nothing. Values arrive boxed as object, so a handler must cast them
        /// to the type of the property named by propertyName.
        /// </summary>
        public void PropertyChanged(string propertyName, object oldValue, object newValue) {
            if (OnPropertyChanged != null) {
                PropertyChangedEventArgs args =
                    new PropertyChangedEventArgs(propertyName, oldValue, newValue);
                OnPropertyChanged(this, args);
            }
        }
        #endregion
    }
}
