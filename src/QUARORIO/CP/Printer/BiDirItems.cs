/*
 * Holds a display name plus a list of extra display/value string pairs, and copies them by value.
 * The copy constructor and the list setter both build new ExtraBiDirItem instances instead of
 * sharing the source's, so editing a copy does not change the original. Both types render through
 * ToString as their display text.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Printer
{
    // Base class for BiDir Settings
    public abstract class BiDirItemBase
    {
        protected List<ExtraBiDirItem> mExtraBiDirItems;
        protected string mDisplayName;

        /// <summary>
        /// Setting replaces the contents of the existing list rather than the list reference,
        /// copying each element; the assigned list must not be null, since the foreach over it
        /// would throw.
        /// </summary>
        public virtual List<ExtraBiDirItem> ExtraBiDirItems
        {
            get
            {
                return mExtraBiDirItems;
            }
            set
            {
                mExtraBiDirItems.Clear();
                foreach (ExtraBiDirItem oldElement in value)
                {
                    mExtraBiDirItems.Add(new ExtraBiDirItem(oldElement));
                }
            }
        }
        
        public string DisplayName
        {
            get
            {
                return mDisplayName;
            }
            set
            {
                mDisplayName = value;
            }
        }

        public BiDirItemBase()
        {
            mExtraBiDirItems = new List<ExtraBiDirItem>();
            mDisplayName = string.Empty;
        }

        public BiDirItemBase(string iDisplayName)
        {
            mExtraBiDirItems = new List<ExtraBiDirItem>();
            mDisplayName = iDisplayName;
        }

        /// <summary>
        /// Deep copy: the name string is shared, but every extra item is rebuilt, so the two
        /// objects hold independent lists.
        /// </summary>
        public BiDirItemBase(BiDirItemBase iOriginalData)
        {
            mDisplayName = iOriginalData.DisplayName;
            mExtraBiDirItems = new List<ExtraBiDirItem>();
            foreach(ExtraBiDirItem oldElement in iOriginalData.ExtraBiDirItems)
            {
                mExtraBiDirItems.Add(new ExtraBiDirItem(oldElement));
            }
        }

        /// <summary>
        /// A null name yields an empty string, so callers always get a non-null display text.
        /// </summary>
        public override string ToString()
        {
            string displayString = string.Empty;

            if(!string.IsNullOrEmpty(mDisplayName))
            {
                displayString = mDisplayName;
            }

            return displayString;
        }
    }

    // Object for extra Bidir Items ToString will return the DisplayString in UI
    public class ExtraBiDirItem
    {
        public string DisplayString
        {
            set
            {
                mDisplayString = value;
            }
            get
            {
                return mDisplayString;
            }
        }
        public string BiDirValue
        {
            set
            {
                mBiDirValue = value;
            }
            get
            {
                return mBiDirValue;
            }
        }

        private string mDisplayString = string.Empty;
        private string mBiDirValue = string.Empty;

        public ExtraBiDirItem()
        {
        }

        /// <summary>
        /// Copies both strings field by field; the source must not be null.
        /// </summary>
        public ExtraBiDirItem(ExtraBiDirItem iOriginalData)
        {
            mDisplayString = iOriginalData.DisplayString;
            mBiDirValue = iOriginalData.BiDirValue;
        }
        public override string ToString()
        {
            return mDisplayString;
        }
    }
}
