/*
 * Holds one medium's description parsed from an XML document. This covers its identifiers,
 * localized name and vendor, calibration date and obsolete flag, a set of fixed flags, and
 * variable settings such as pen-to-rib, cutter, drying and ink volume. The XML constructor reads
 * each value from a fixed element path below the root, using the string constants as element
 * names. The parameterless constructor leaves every field at its initializer value. Most values
 * are read-only; only ID, ParentID and ClonationSupported can be set afterwards. Update copies the
 * flags and variable settings from another instance while this one keeps its identity, names and
 * calibration data.
 */
using System;

namespace QUARORIO.Printers
{
   
    /// <summary>
    /// Class for a medium
    /// Contains important information for calibration and validation
    /// </summary>
    public sealed class HPZ_Medium
    {
        #region xml strings
        /// <summary>
        /// LOW_STR is not an element name but the initial pen-to-rib value; every other constant is
        /// an element name that must match the XML spelling exactly.
        /// </summary>
        private const string LOW_STR = "LOW";
        private const string MEDIUM_ID_STR = "MediumId";
        private const string DONOR_ID_STR = "DonorId";
        private const string CATEGORY_ID_STR = "CategoryId";
        private const string VERSION_STR = "Version";
        private const string LOCALISATION_STR = "Localization";
        private const string NAME_STR = "Name";
        private const string VENDOR_STR = "Vendor";
        private const string CALIBRATION_STR = "Calibration";
        private const string DATE_STR = "Date";
        private const string OBSOLETE_STR = "Obsolete";
        private const string PROPERTIES_STR = "Properties";
        private const string FIXED_STR = "Fixed";
        private const string GLOSS_ENHANCER_SUPPORTED_STR = "GlossEnhancerSupported";
        private const string MAX_DETAIL_SUPPORTED_STR = "MaxDetailSupported";
        private const string SCANNING_SUPPORTED_STR = "ScanningSupported";
        private const string CLONATION_SUPPORTED_STR = "ClonationSupported";
        private const string VARIABLE_PEN_TO_RIP_SUPPORTED_STR = "VariablePenToRibSupported";
        private const string EXTRA_PASSES_STR = "ExtraPasses";
        private const string BORDERLESS_STR = "Borderless";
        private const string CUTTER_SUPPORTED_STR = "CutterSupported";
        private const string VARIABLE_STR = "Variable";
        private const string PEN_TO_RIP_STR = "PenToRib";
        private const string CUTTER_STR = "Cutter";
        private const string DRY_TIME_FACTOR_STR = "DryTimeFactor";
        private const string DRYING_SECONDS_STR = "DryingSeconds";
        private const string INK_VOLUME_STR = "InkVolume";
        #endregion

        #region Members
        private bool mCaliObsolete;
        private bool mGlossEnhancerSupported;
        private bool mMaxDetailSupported;
        private bool mScanningSupported;
        private bool mClonationSupported;
        private bool mVariablePenToRibSupported;
        private bool mExtraPasses;
        private bool mBorderless;
        private bool mCutterSupported;
        private bool mCutter;

        private int mDryTimeFactor;
        private int mDryingSeconds;
        private int mInkVolume;

        private string mName = string.Empty;
        private string mVendor = string.Empty;
        private string mID = string.Empty;
        private string mParentID = string.Empty;
        private string mCategoryID = string.Empty; //paper, film or canvas
        private string mVersion = string.Empty;
        private string mCaliDate = string.Empty;
        /// <summary>
        /// LOW survives only in instances made with the parameterless constructor; the XML
        /// constructor always overwrites it with the result of reading the PenToRib element.
        /// </summary>
        private string mPenToRib = LOW_STR;

        #endregion

        public HPZ_Medium()
        {
        }

        /// <summary>
        /// Parses mediumXML and fills every field. Malformed XML makes LoadXml throw XmlException
        /// before any field is assigned. The boolean and integer reads pass false and 0 as their
        /// defaults.
        /// </summary>
        public HPZ_Medium(string mediumXML)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(mediumXML);

            // The identity fields are direct children of the root element.
            mID = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, MEDIUM_ID_STR);
            mParentID = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, DONOR_ID_STR);
            mCategoryID = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, CATEGORY_ID_STR);
            mVersion = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc.DocumentElement, VERSION_STR);

            // Name and vendor sit one level deeper, under the Localization element.
            System.Xml.XmlNode xmlLocalisation = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, LOCALISATION_STR);
            mName = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(xmlLocalisation, NAME_STR);
            mVendor = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(xmlLocalisation, VENDOR_STR);

            System.Xml.XmlNode xmlCalibration = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, CALIBRATION_STR);
            // Calibration is the only section checked for null here; without it, CaliDate stays
            // empty and CaliObsolete stays false.
            if (xmlCalibration != null)
            {
                mCaliDate = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(xmlCalibration, DATE_STR);
                mCaliObsolete = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlCalibration, OBSOLETE_STR, false);
            }

            // Properties holds two subsections, Fixed and Variable, which are read in turn into
            // the flag fields and the setting fields.
            System.Xml.XmlNode xmlProperties = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, PROPERTIES_STR);

            System.Xml.XmlNode xmlFixed = QUARORIO.Tools.XML.XmlTool.GetXmlNode(xmlProperties, FIXED_STR);
            mGlossEnhancerSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, GLOSS_ENHANCER_SUPPORTED_STR, false);
            mMaxDetailSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, MAX_DETAIL_SUPPORTED_STR, false);
            mScanningSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, SCANNING_SUPPORTED_STR, false);
            mClonationSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, CLONATION_SUPPORTED_STR, false);
            mVariablePenToRibSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, VARIABLE_PEN_TO_RIP_SUPPORTED_STR, false);
            mExtraPasses = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, EXTRA_PASSES_STR, false);
            mBorderless = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, BORDERLESS_STR, false);
            mCutterSupported = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlFixed, CUTTER_SUPPORTED_STR, false);

            System.Xml.XmlNode xmlVariable = QUARORIO.Tools.XML.XmlTool.GetXmlNode(xmlProperties, VARIABLE_STR);
            // PenToRib is read as text, unlike the other Variable values, which are parsed as a
            // bool or an int.
            mPenToRib = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(xmlVariable, PEN_TO_RIP_STR);
            mCutter = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(xmlVariable, CUTTER_STR, false);
            mDryTimeFactor = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(xmlVariable, DRY_TIME_FACTOR_STR, 0);
            mDryingSeconds = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(xmlVariable, DRYING_SECONDS_STR, 0);
            mInkVolume = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeInt(xmlVariable, INK_VOLUME_STR, 0);
        }

        public string Name { get { return mName; } }
        public string Vendor { get { return mVendor; } }
        /// <summary>
        /// ID, ParentID and ClonationSupported are the only members with setters; everything else
        /// reflects the parsed XML or a later Update.
        /// </summary>
        public string ID { get { return mID; } set { mID = value; } }
        public string ParentID { get { return mParentID; } set { mParentID = value; } }
        public string CategoryID { get { return mCategoryID; } }
        public string VersionStr { get { return mVersion; } }
        public string CaliDate { get { return mCaliDate; } }
        public bool CaliObsolete { get { return mCaliObsolete; } }
        public bool GlossEnhancerSupported { get { return mGlossEnhancerSupported; } }
        public bool MaxDetailSupported { get { return mMaxDetailSupported; } }
        public bool ScanningSupported { get { return mScanningSupported; } }
        public bool ClonationSupported { get { return mClonationSupported; } set { mClonationSupported = value; } }
        public bool VariablePenToRibSupported { get { return mVariablePenToRibSupported; } }
        public bool ExtraPasses { get { return mExtraPasses; } }
        public bool Borderless { get { return mBorderless; } }
        public bool CutterSupported { get { return mCutterSupported; } }
        public string PenToRib { get { return mPenToRib; } }
        public bool Cutter { get { return mCutter; } }
        public int DryTimeFactor { get { return mDryTimeFactor; } }
        public int DryingSeconds { get { return mDryingSeconds; } }
        public int InkVolume { get { return mInkVolume; } }

        /// <summary>
        /// Updates selected medium with new calibration
        /// </summary>
        public void Update(HPZ_Medium newMedium)
        {
            mGlossEnhancerSupported = newMedium.GlossEnhancerSupported;
            mMaxDetailSupported = newMedium.MaxDetailSupported;
            mScanningSupported = newMedium.ScanningSupported;
            mClonationSupported = newMedium.ClonationSupported;
            mVariablePenToRibSupported = newMedium.VariablePenToRibSupported;
            mExtraPasses = newMedium.ExtraPasses;
            mBorderless = newMedium.Borderless;
            mCutterSupported = newMedium.CutterSupported;
            mPenToRib = newMedium.PenToRib;
            mCutter = newMedium.Cutter;
            mDryTimeFactor = newMedium.DryTimeFactor;
            mDryingSeconds = newMedium.DryingSeconds;
            mInkVolume = newMedium.InkVolume;
        }
    }
}
