/*
 * Data holders for bidirectional printer status: ink, loaded paper, paper paths with the paper
 * they hold, and print heads. Each derives from BiDirItemBase and passes its name to the base
 * constructor. Each also has a copy constructor. PaperPathBiDirItem deep-copies its nested
 * PaperBiDirItem, while PrintHeadBiDirItem's copy shares its lists with the source.
 */
using System.Drawing;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Printer
{
    public class InkBiDirItem : BiDirItemBase
    {
        private int mLevel;
        private string mInkType;
        private InkColorEnum mColor;
        private Color mInkColor;
        private InkStatus mStatus;
        public int Level
        {
            get { return mLevel; }
            set { mLevel = value; }
        }
        public string InkType
        {
            get { return mInkType; }
            set { mInkType = value; }
        }
        public InkColorEnum Color
        {
            get { return mColor; }
            set { mColor = value; }
        }
        public Color InkColor
        {
            get { return mInkColor; }
            set { mInkColor = value; }
        }
        public InkStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; }
        }

        public InkBiDirItem()
            : base()
        {
        }

        public InkBiDirItem(string iInkName)
            : base(iInkName)
        {
        }

        /// <summary>
        /// Color and Status are not set here and keep their enum defaults; only the name, level,
        /// colour value and type text are filled in.
        /// </summary>
        public InkBiDirItem(string iInkName, int iLevel, Color iInkColor, string iInkType)
            : base(iInkName)
        {
            mLevel = iLevel;
            mInkType = iInkType;
            mInkColor = iInkColor;
        }

        /// <summary>
        /// Copies Level, InkType and InkColor after the base copy; Color and Status keep their
        /// default values in the new object.
        /// </summary>
        public InkBiDirItem(InkBiDirItem iOriginalData)
            : base(iOriginalData)
        {
            mLevel = iOriginalData.Level;
            mInkType = iOriginalData.InkType;
            mInkColor = iOriginalData.InkColor;
        }
    }

    public class PaperBiDirItem : BiDirItemBase
    {
        private string mVendor = string.Empty;
        private LoadedMediaType mType;
        private double mWidth;
        private double mHeight;
        /// <summary>
        /// PaperName has no field of its own and reads and writes the inherited mDisplayName.
        /// </summary>
        public string PaperName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }
        public string Vendor
        {
            get { return mVendor; }
            set { mVendor = value; }
        }
        public LoadedMediaType LoadedPaperType
        {
            get { return mType; }
            set { mType = value; }
        }
        public double Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }

        public PaperBiDirItem()
            : base()
        {
        }

        public PaperBiDirItem(string iPaperName)
            : base(iPaperName)
        {
        }

        public PaperBiDirItem(string iPaperName, double iWidth, double iHeight, LoadedMediaType iType)
            : base(iPaperName)
        {
            mWidth = iWidth;
            mHeight = iHeight;
            mType = iType;
        }

        /// <summary>
        /// Width, Height and LoadedPaperType are copied; Vendor keeps its initial empty string.
        /// </summary>
        public PaperBiDirItem(PaperBiDirItem iOriginalData)
            : base(iOriginalData)
        {
            mWidth = iOriginalData.Width;
            mHeight = iOriginalData.Height;
            mType = iOriginalData.LoadedPaperType;
        }
    }

    public class PaperPathBiDirItem : BiDirItemBase
    {
        private PaperPath mFeederType;
        /// <summary>
        /// Null means no paper is in this path; IsLoaded reports exactly this, and assigning null
        /// through LoadedPaper marks the path as empty again.
        /// </summary>
        private PaperBiDirItem mLoadedPaper = null;

        public PaperPath PaperPathType
        {
            get { return mFeederType; }
            set { mFeederType = value; }
        }
        public PaperBiDirItem LoadedPaper
        {
            get { return mLoadedPaper; }
            set { mLoadedPaper = value; }
        }

        public PaperPathBiDirItem()
            : base()
        {
        }

        public PaperPathBiDirItem(string iPaperPathName)
            : base(iPaperPathName)
        {
        }

        public PaperPathBiDirItem(string iPaperPathName, PaperPath iPath)
            : base(iPaperPathName)
        {
            mFeederType = iPath;
        }

        public PaperPathBiDirItem(string iPaperPathName, PaperBiDirItem iLoadedPaper, PaperPath iPaperPathType)
            : base(iPaperPathName)
        {
            // The paper is copied, so later edits to the caller's object are not seen here;
            // iLoadedPaper must not be null, because the copy constructor reads its properties.
            mLoadedPaper = new PaperBiDirItem(iLoadedPaper);
            mFeederType = iPaperPathType;
        }

        public PaperPathBiDirItem(PaperPathBiDirItem iOriginalData)
            : base(iOriginalData)
        {
            // A deep copy of the loaded paper, if any, so the two paths never share one
            // PaperBiDirItem; an empty source path stays empty.
            mLoadedPaper = (iOriginalData.LoadedPaper != null) ? new PaperBiDirItem(iOriginalData.LoadedPaper) : null;
            mFeederType = iOriginalData.PaperPathType;
        }

        public bool IsLoaded()
        {
            var vResult = false;
            //it is loaded if paper is not null
            if (mLoadedPaper != null)
            {
                vResult = true;
            }
            return vResult;
        }
    }

    public class PrintHeadBiDirItem : BiDirItemBase
    {
        private string mHeadType;
        private string mSerialNr;
        private PrintHeadStatus mStatus;
        /// <summary>
        /// These start as empty lists, so the getters return null only after a null is assigned or
        /// passed in.
        /// </summary>
        System.Collections.Generic.List<InkColorEnum> mHeadColorTypes = new System.Collections.Generic.List<InkColorEnum>();
        System.Collections.Generic.List<Color> mHeadColors = new System.Collections.Generic.List<Color>();
        System.Collections.Generic.List<string> mHeadColorNames = new System.Collections.Generic.List<string>();
        public PrintHeadStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; }
        }
        public string HeadType
        {
            get { return mHeadType; }
            set { mHeadType = value; }
        }
        public string SerialNumber
        {
            get { return mSerialNr; }
            set { mSerialNr = value; }
        }
        public System.Collections.Generic.List<InkColorEnum> HeadColorTypes
        {
            get { return mHeadColorTypes; }
            set { mHeadColorTypes = value; }
        }
        public System.Collections.Generic.List<System.Drawing.Color> HeadColors
        {
            get { return mHeadColors; }
            set { mHeadColors = value; }
        }
        public System.Collections.Generic.List<string> HeadColorNames
        {
            get { return mHeadColorNames; }
            set { mHeadColorNames = value; }
        }

        public PrintHeadBiDirItem()
            : base()
        {
        }

        public PrintHeadBiDirItem(string iPrintHeadName)
            : base(iPrintHeadName)
        {
        }

        public PrintHeadBiDirItem(string iPrintHeadName, PrintHeadStatus iStatus, System.Collections.Generic.List<InkColorEnum> iHeadColorTypes, string iHeadType)
            : base(iPrintHeadName)
        {
            mStatus = iStatus;
            mHeadType = iHeadType;
            // The caller's list is stored by reference, not copied, so later changes to it show up
            // in HeadColorTypes; HeadColors and HeadColorNames stay empty.
            mHeadColorTypes = iHeadColorTypes;
        }

        public PrintHeadBiDirItem(PrintHeadBiDirItem iOriginalData)
            : base(iOriginalData)
        {
            mStatus = iOriginalData.Status;
            mHeadType = iOriginalData.HeadType;
            // The three lists are shared with iOriginalData, so adding a colour through either
            // object changes both; SerialNumber is not copied.
            mHeadColors = iOriginalData.HeadColors;
            mHeadColorTypes = iOriginalData.HeadColorTypes;
            mHeadColorNames = iOriginalData.HeadColorNames;
        }
    }
}
