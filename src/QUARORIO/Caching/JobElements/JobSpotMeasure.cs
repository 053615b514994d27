/*
 * Holds a spot measure's index and X and Y offsets, copies them through a constructor that Clone
 * reuses, and orders measures by index, then OffsetX, then OffsetY.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Implements the QUARORIO.Caching.Interfaces.ISpotMeasure interface.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class JobSpotMeasure : SyncItemBase, Interfaces.ISpotMeasure
    {
        int _index;
        double _offsetX;
        double _offsetY;

        public JobSpotMeasure() { }

        /// <summary>
        /// Reads the three values through the interface, so any ISpotMeasure can serve as the
        /// source; since they are value types, the copy shares nothing with it.
        /// </summary>
        public JobSpotMeasure(Interfaces.ISpotMeasure source)
            : this()
        {
            this._index = source.Index;
            this._offsetX = source.OffsetX;
            this._offsetY = source.OffsetY;
        }

        public object Clone()
        {
            return new JobSpotMeasure(this);
        }

        #region IComparable Members

        /// <summary>
        /// The order is descending: a smaller value returns 1, so a sort places larger values
        /// first. For example, Index 3 against Index 5 returns 1, putting the 5 ahead; with equal
        /// indexes the offsets decide in the same way, and only all three equal give 0. A null
        /// argument or any object that is not a JobSpotMeasure fails the cast and throws
        /// ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            JobSpotMeasure item = obj as JobSpotMeasure;
            if (item != null)
            {
                if (this.Index < item.Index)
                {
                    return 1;
                }
                else if (this.Index > item.Index)
                {
                    return -1;
                }
                else
                {
                    if (this.OffsetX < item.OffsetX)
                    {
                        return 1;
                    }
                    else if (this.OffsetX > item.OffsetX)
                    {
                        return -1;
                    }
                    else
                    {
                        if (this.OffsetY < item.OffsetY)
                        {
                            return 1;
                        }
                        else if (this.OffsetY > item.OffsetY)
                        {
                            return -1;
                        }

                        return 0;
                    }
                }

            }
            else
            {
                throw new ArgumentException("object is not a SpotMeasure");
            }
        }

        #endregion
        #region ISpotMeasure Members

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public double OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        public double OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        #endregion
    }
}
