/*
 * A read-only bidirectional item holding a name, target and current values, a ready flag and an
 * off state. The full constructor copies its arguments, derives IsOff, and clamps target and
 * current into the range from minValue to maxValue; no member changes them afterwards. The
 * parameterless constructor leaves the numbers at zero, the flags false and the name null.
 */
using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Additional bidirectional item with a target and current value kept in a value range
    /// </summary>
    public class AdditionalBiDirItem : BiDirItemBase
    {
        #region Members

        private string _name;
        private int _target;
        private int _current;
        private int _minValue;
        private int _maxValue;
        private bool _ready;
        private bool _isOff;

        #endregion Members

        #region Constructors

        public AdditionalBiDirItem()
        {
        }

        public AdditionalBiDirItem(string name, int target, int current, bool ready, int minValue, int maxValue)
        {
            mDisplayName = name;
            // Taken from the raw target before clamping, so a target of 1 means off even when 1
            // lies outside the range and is clamped away.
            _isOff = target == 1;
            _name = name;
            _target = target;
            _current = current;
            _minValue = minValue;
            _maxValue = maxValue;
            _ready = ready;

            // Keep target and current within the value range
            if (_target < _minValue)
            {
                // The lower bound is checked before the upper one. With min 10, max 5 and target
                // 7, the target becomes 10 and then 5. With min 0, max 100 and target 150, it
                // becomes 100.
                _target = _minValue;
            }
            if (_target > _maxValue)
            {
                _target = _maxValue;
            }
            if (_current < _minValue)
            {
                _current = _minValue;
            }
            if (_current > _maxValue)
            {
                _current = _maxValue;
            }
        }

        #endregion Constructors

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public int Target
        {
            get { return _target; }
        }

        public int Current
        {
            get { return _current; }
        }

        public int MinValue
        {
            get { return _minValue; }
        }

        public int MaxValue
        {
            get { return _maxValue; }
        }

        public bool Ready
        {
            get { return _ready; }
        }

        public bool IsOff
        {
            get { return _isOff; }
        }

        #endregion Properties
    }
}
