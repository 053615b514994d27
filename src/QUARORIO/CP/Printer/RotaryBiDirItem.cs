/*
 * BiDirItemBase subclass that pairs a display string with a rotary flag. RotaryString reads and
 * writes the inherited mDisplayName directly. The two-argument constructor hands the string to the
 * base constructor and then assigns mDisplayName again itself.
 */
#region Using directives

using System.Data.SqlTypes;

#endregion

namespace QUARORIO.CP.Printer
{
    public class RotaryBiDirItem : BiDirItemBase
    {
        bool _isRotary = false;

        public string RotaryString
        {
            get { return mDisplayName; }
            set
            {
                mDisplayName = value;
            }
        }
    

        public bool IsRotary
        {
            get { return _isRotary; }
            set
            {
                _isRotary = value;
            }
        }

        public RotaryBiDirItem()
        {
        }

        public RotaryBiDirItem(string rotaryString, bool isRotary)
            : base(rotaryString)
        {
            mDisplayName = rotaryString;
            _isRotary = isRotary;
        }
    }
}
