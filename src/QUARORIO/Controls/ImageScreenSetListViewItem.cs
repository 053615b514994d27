/*
 * Holds one screen's settings as a plain value object: colour, format value with its allowed
 * range, angle with its range, the screened state and its options, a warning flag and a print
 * position. ImageScreenSetParameterItem builds a new instance through GetData and fills its
 * sub-controls from one through SetData. The copy constructor duplicates an instance, and
 * CompareTo orders instances by PrintOrder alone so a list of them can be sorted.
 */
using System;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Controls
{
    public class ImageScreenSetListViewItem : IComparable
    {
        /// <summary>
        /// The FormatValue setter rounds to this many decimal places.
        /// </summary>
        private const Int32 NUMBER_OF_DECIMAL_PLACES = 2;

        private Guid mId = Guid.Empty;
        private Color mScreenColour = Color.Transparent;
        private String mColourName = string.Empty;

        private ScreenSizeUnit mFormatUnit;
        /// <summary>
        /// The defaults are Double.Epsilon, the smallest positive double, rather than zero, with
        /// Double.MaxValue as the upper bound, so the range is effectively unbounded until a caller
        /// sets it.
        /// </summary>
        private Double mFormatValue = Double.Epsilon;
        private Double mMinFormatValue = Double.Epsilon;
        private Double mMaxFormatValue = Double.MaxValue;

        private Double mAngleValue = 0;
        private Double mMinAngleValue = 0;
        private Double mMaxAngleValue = 360;

        /// <summary>
        /// The list of selectable screened states, with ScreenedValue holding the chosen one;
        /// either may be null.
        /// </summary>
        private ScreenState[] mScreenedValues;
        private ScreenState mScreenedValue;
        private Boolean mShowWarning = false;

        public Int32 PrintOrder { get => mPrintOrder; set => mPrintOrder = value; }

        public Guid Id { get => mId; set => mId = value; }

        public Color ScreenColour { get => mScreenColour; set => mScreenColour = value; }

        public String ColourName { get => mColourName; set => mColourName = value; }

        public ScreenSizeUnit FormatUnit { get => mFormatUnit; set => mFormatUnit = value; }

        /// <summary>
        /// Rounds half away from zero, e.g. 12.125 (exact in binary) is stored as 12.13; the getter
        /// returns the stored, already rounded value.
        /// </summary>
        public Double FormatValue { get => mFormatValue; set => mFormatValue = Math.Round(value, NUMBER_OF_DECIMAL_PLACES, MidpointRounding.AwayFromZero); }

        public Double MinFormatValue { get => mMinFormatValue; set => mMinFormatValue = value; }

        public Double MaxFormatValue { get => mMaxFormatValue; set => mMaxFormatValue = value; }

        public Double AngleValue { get => mAngleValue; set => mAngleValue = value; }

        public Double MinAngleValue { get => mMinAngleValue; set => mMinAngleValue = value; }

        public Double MaxAngleValue { get => mMaxAngleValue; set => mMaxAngleValue = value; }

        public ScreenState[] ScreenedValues { get => mScreenedValues; set => mScreenedValues = value; }

        public ScreenState ScreenedValue { get => mScreenedValue; set => mScreenedValue = value; }

        public Boolean ShowWarning { get => mShowWarning; set => mShowWarning = value; }

        /// <summary>
        /// The only value CompareTo uses; it defaults to 0.
        /// </summary>
        private Int32 mPrintOrder;

        public ImageScreenSetListViewItem()
        {
        }

        /// <summary>
        /// iOriginal must not be null. Every field is copied; ScreenedValues gets a new array of
        /// the same length, so replacing an element in one instance leaves the other's array
        /// unchanged, and a null array stays null.
        /// </summary>
        public ImageScreenSetListViewItem(ImageScreenSetListViewItem iOriginal)
        {
            mId = iOriginal.Id;
            mScreenColour = iOriginal.ScreenColour;
            mColourName = iOriginal.ColourName;
            mFormatUnit = iOriginal.FormatUnit;
            mFormatValue = iOriginal.mFormatValue;
            mMinFormatValue = iOriginal.MinFormatValue;
            mMaxFormatValue = iOriginal.MaxFormatValue;
            mAngleValue = iOriginal.AngleValue;
            mMinAngleValue = iOriginal.MinAngleValue;
            mMaxAngleValue = iOriginal.MaxAngleValue;
            if (iOriginal.ScreenedValues != null)
            {
                mScreenedValues = new ScreenState[iOriginal.ScreenedValues.Length];
                for (int i = 0; i < iOriginal.ScreenedValues.Length; i++)
                {
                    mScreenedValues[i] = iOriginal.mScreenedValues[i];
                }
            }
            mScreenedValue = iOriginal.ScreenedValue;
            mShowWarning = iOriginal.ShowWarning;
            mPrintOrder = iOriginal.PrintOrder;
        }

        /// <summary>
        /// Returns -1 when obj is null or not of this type, which sorts this instance first;
        /// otherwise PrintOrder 3 against 5 gives a negative result, and equal orders give 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            int lResult = -1;

            ImageScreenSetListViewItem lItem = obj as ImageScreenSetListViewItem;

            if (lItem != null)
            {
                lResult = PrintOrder.CompareTo(lItem.PrintOrder);
            }

            return lResult;
        }
    }
}
