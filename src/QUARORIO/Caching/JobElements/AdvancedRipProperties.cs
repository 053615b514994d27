/*
 * Holds fourteen rip settings as plain fields behind read/write properties, and no value is
 * checked when it is set. The copy constructor, UpdateAll, GetClonedAdvancedRipProperties and
 * IsEqual all work through the same fourteen properties. Cloning builds a new instance that pulls
 * every value from the source through UpdateAll, and IsEqual compares the values one by one. A
 * setting added to the class must be added to both UpdateAll and IsEqual. Otherwise clones lose it
 * and equality ignores it.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.JobElements
{
    #region Advanced Rip Properties

    /// <summary>
    /// The rip settings beyond resolution and screening: fonts, output folder, scaling, overprint,
    /// the default input profiles and the output colour space. A new instance uses the Courier
    /// font without allowing it as replacement, scale factor 1 and no overprint.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    [XmlRoot("AdvancedRipProperties")]
    public class AdvancedRipProperties : SyncItemBase, IAdvancedRipProperties
    {
        #region Attributes

        /// <summary>
        /// Every string setting starts as an empty string, never null, so two fresh instances
        /// compare equal in IsEqual.
        /// </summary>
        private string _defaultFontName = "Courier";
        private string _ripOutputFolder = string.Empty;
        private int _scaleFactor = 1;
        private bool _allowDefaultFont;
        private string _defaultFontDirectory = string.Empty;
        private bool _useOverprint;
        private int _overprintBlackLineArtLevel;
        private int _overprintTextBlackLevel;
        private string _defaultRGB = string.Empty;
        private string _defaultCMYK = string.Empty;
        private string _baseDir = string.Empty;
        /// <summary>
        /// Starts at the enum's zero value, because the field has no initialiser.
        /// </summary>
        private OutputColorSpaceType _outputColorSpace;
        private bool _ignoreSpoolerCopies;
        private bool _runInFastMode;

        #endregion

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor for the XmlRoot mapping. The field
        /// initialisers above run before its body, and the copy constructor chains to it, so a null
        /// source still ends up with these defaults.
        /// </summary>
        public AdvancedRipProperties()
        {
        }

        /// <summary>
        /// Copies all settings of the source; a null source leaves the defaults.
        /// </summary>
        public AdvancedRipProperties(IAdvancedRipProperties source)
            : this()
        {
            if (source != null)
            {
                UpdateAll(source);
            }
        }

        #endregion

        #region IAdvancedRipProperties

        public string DefaultFontName
        {
            get { return _defaultFontName; }
            set { _defaultFontName = value; }
        }

        public string RipOutputFolder
        {
            get { return _ripOutputFolder; }
            set { _ripOutputFolder = value; }
        }

        /// <summary>
        /// No range is enforced: a scale factor of zero or below is stored as given.
        /// </summary>
        public int ScaleFactor
        {
            get { return _scaleFactor; }
            set { _scaleFactor = value; }
        }

        public bool AllowDefaultFont
        {
            get { return _allowDefaultFont; }
            set { _allowDefaultFont = value; }
        }

        public string DefaultFontDirectory
        {
            get { return _defaultFontDirectory; }
            set { _defaultFontDirectory = value; }
        }

        public bool UseOverprint
        {
            get { return _useOverprint; }
            set { _useOverprint = value; }
        }

        /// <summary>
        /// The two overprint levels are stored independently of UseOverprint, so setting
        /// UseOverprint to false leaves them unchanged.
        /// </summary>
        public int OverprintBlackLineArtLevel
        {
            get { return _overprintBlackLineArtLevel; }
            set { _overprintBlackLineArtLevel = value; }
        }

        public int OverprintTextBlackLevel
        {
            get { return _overprintTextBlackLevel; }
            set { _overprintTextBlackLevel = value; }
        }

        public string DefaultRGB
        {
            get { return _defaultRGB; }
            set { _defaultRGB = value; }
        }

        public string DefaultCMYK
        {
            get { return _defaultCMYK; }
            set { _defaultCMYK = value; }
        }

        public string BaseDir
        {
            get { return _baseDir; }
            set { _baseDir = value; }
        }

        public OutputColorSpaceType OutputColorSpace
        {
            get { return _outputColorSpace; }
            set { _outputColorSpace = value; }
        }

        public bool IgnoreSpoolerCopies
        {
            get { return _ignoreSpoolerCopies; }
            set { _ignoreSpoolerCopies = value; }
        }

        public bool RunInFastMode
        {
            get { return _runInFastMode; }
            set { _runInFastMode = value; }
        }

        /// <summary>
        /// Takes over every setting of the given properties.
        /// </summary>
        public void UpdateAll(IAdvancedRipProperties iAdvancedRipProperties)
        {
            // This method does not test the argument for null, so a null argument throws
            // NullReferenceException on this first read. The copy constructor tests for null
            // before it calls this method.
            DefaultFontName = iAdvancedRipProperties.DefaultFontName;
            RipOutputFolder = iAdvancedRipProperties.RipOutputFolder;
            ScaleFactor = iAdvancedRipProperties.ScaleFactor;
            AllowDefaultFont = iAdvancedRipProperties.AllowDefaultFont;
            DefaultFontDirectory = iAdvancedRipProperties.DefaultFontDirectory;
            UseOverprint = iAdvancedRipProperties.UseOverprint;
            OverprintBlackLineArtLevel = iAdvancedRipProperties.OverprintBlackLineArtLevel;
            OverprintTextBlackLevel = iAdvancedRipProperties.OverprintTextBlackLevel;
            DefaultRGB = iAdvancedRipProperties.DefaultRGB;
            DefaultCMYK = iAdvancedRipProperties.DefaultCMYK;
            BaseDir = iAdvancedRipProperties.BaseDir;
            OutputColorSpace = iAdvancedRipProperties.OutputColorSpace;
            IgnoreSpoolerCopies = iAdvancedRipProperties.IgnoreSpoolerCopies;
            RunInFastMode = iAdvancedRipProperties.RunInFastMode;
        }

        public IAdvancedRipProperties GetClonedAdvancedRipProperties()
        {
            // The copy goes through the copy constructor and UpdateAll, so the clone is a separate
            // object and changing a setting on it leaves this instance untouched.
            return new AdvancedRipProperties(this);
        }

        /// <summary>
        /// True when every setting equals the one of the given properties; false for null.
        /// </summary>
        public bool IsEqual(IAdvancedRipProperties advancedRipProperties)
        {
            if (advancedRipProperties == null)
            {
                return false;
            }
            // Strings compare with ordinal, case-sensitive equality, so null differs from an empty
            // string and "Courier" differs from "courier". The chain stops at the first setting
            // that differs.
            return DefaultFontName == advancedRipProperties.DefaultFontName
                && RipOutputFolder == advancedRipProperties.RipOutputFolder
                && ScaleFactor == advancedRipProperties.ScaleFactor
                && AllowDefaultFont == advancedRipProperties.AllowDefaultFont
                && DefaultFontDirectory == advancedRipProperties.DefaultFontDirectory
                && UseOverprint == advancedRipProperties.UseOverprint
                && OverprintBlackLineArtLevel == advancedRipProperties.OverprintBlackLineArtLevel
                && OverprintTextBlackLevel == advancedRipProperties.OverprintTextBlackLevel
                && DefaultRGB == advancedRipProperties.DefaultRGB
                && DefaultCMYK == advancedRipProperties.DefaultCMYK
                && BaseDir == advancedRipProperties.BaseDir
                && OutputColorSpace == advancedRipProperties.OutputColorSpace
                && IgnoreSpoolerCopies == advancedRipProperties.IgnoreSpoolerCopies
                && RunInFastMode == advancedRipProperties.RunInFastMode;
        }

        #endregion
    }

    #endregion
}
