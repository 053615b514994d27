/*
 * Holds the user's default view preferences and keeps them in one database section through the
 * injected IDbCommon. The constructor calls Init, which reads each key once and falls back to
 * application settings or fixed defaults when a key is absent. After that, values change in one of
 * two ways. Individual setters either write their key at once or change memory only.
 * UpdateViewSettings writes ten keys in one pass and only then copies them into the fields.
 * GetLandingPages and GetChannelMappingRuleSetPages build the choice lists that the display
 * attributes reference by SourceName, and each caches its list after the first call.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace QUARORIO.CPTypes.DefaultViewSettings
{
    [GuidAttribute("BF9953FF-92F9-409b-A374-0D45AC3E02E8")]
    public class DefaultViewSettings : IDefaultViewSettings
    {
        /// <summary>
        /// Kept only in memory: Init resets it to false, and no read, write or UpdateViewSettings
        /// parameter touches it.
        /// </summary>
        private bool _enableCalibrationRestore;
        private bool _enableSoftProof;
        private bool _onebitManualMirror;
        private bool _onebitManualInvert;
        private bool _expandAllEntriesInJobList;
        private bool _expandAllEntriesInHistoryList;

        /// <summary>
        /// Stays false unless the stored key holds a boolean; Init has no application-settings
        /// fallback for this one.
        /// </summary>
        private bool _defaultSpotColorSettingsFromPDf;

        /// <summary>
        /// Both string choices start as the localized None resource, which is also the first entry
        /// of their choice lists; Init then replaces them with the stored text, or with None again
        /// when the key is absent.
        /// </summary>
        private string _manualLandingPage = QUARORIO.CPTypes.Properties.Resources.None;
        private string _manualChannelMapping = QUARORIO.CPTypes.Properties.Resources.None;
        private ImagePreviewQuality _imagePreviewQuality;

        private bool _closeAutoCaliWizardOnSuccess;

        /// <summary>
        /// Section name used as the first argument of every ReadDbInfo and WriteDbInfo call in this
        /// class, so all keys share one section.
        /// </summary>
        public const string DEFAULTVIEWSETTINGS = "DefaultViewSettings";

        /// <summary>
        /// Init and several setters call this, so it must be assigned before Init runs.
        /// </summary>
        private IDbCommon _dbCommon;

        /// <summary>
        /// Both lists are built on the first call of their source method and returned unchanged
        /// afterwards; the target and property arguments are not used.
        /// </summary>
        private QUARORIOPropertyItemCollection _landingPageValues;
        private QUARORIOPropertyItemCollection _channelMappingRuleSetValues;

        public bool EnableCalibrationRestore
        {
            get => _enableCalibrationRestore;
            set
            {
                // The event fires on every assignment, even when the value is unchanged, and
                // receives the new value; nothing is written to the database.
                _enableCalibrationRestore = value;
                EnableCalibrationRestoreChanged?.Invoke(_enableCalibrationRestore);
            }
        }

        /// <summary>
        /// The setter only assigns the field, so the value reaches the database solely through
        /// UpdateViewSettings. Init reads it with Boolean.Parse, so stored text that is not a
        /// boolean makes the constructor throw FormatException.
        /// </summary>
        [QUARORIODisplay("Default SpotColor Settings From PDf", "Default View Settings", "Use Default SpotColor Settings From PDf", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "DefaultViewSettings_DefaultSpotColorSettingsFromPDF", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "DefaultViewSettings_DefaultSpotColorSettingsFromPDFDescr", ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool DefaultSpotColorSettingsFromPDf
        {
            get => _defaultSpotColorSettingsFromPDf;
            set => _defaultSpotColorSettingsFromPDf = value;
        }


        /// <summary>
        /// Like the two expand options, ImagePreviewQuality and CloseAutoCaliWizardOnSuccess, this
        /// setter changes memory only; UpdateViewSettings is the path that persists it.
        /// </summary>
        [QUARORIODisplay("Enable Soft Proof", "Default View Settings", "Enables soft proof.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "EnableSoftProof", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "EnablesSoftProof")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool EnableSoftProof
        {
            get => _enableSoftProof;
            set => _enableSoftProof = value;
        }

        [QUARORIODisplay("Expand all Entries in Job List", "Default View Settings", "Expands all entries in the job list.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "ExpandJobListEntries", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ExpandsEntriesInJobList")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool ExpandAllEntriesInJobList
        {
            get => _expandAllEntriesInJobList;
            set => _expandAllEntriesInJobList = value;
        }

        [QUARORIODisplay("Expand all Entries in History List", "Default View Settings", "Expands all entries in the history list.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "ExpandHistoryListEntries", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ExpandsEntriesInHistoryList")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool ExpandAllEntriesInHistoryList
        {
            get => _expandAllEntriesInHistoryList;
            set => _expandAllEntriesInHistoryList = value;
        }

        [QUARORIODisplay("Image Preview Quality", "Default View Settings", "Image preview in Manual Job Manager, info pane, print queue. Quality affects program performance.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "ImagePreviewQuality", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ImagePreviewQualityDescription", ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public ImagePreviewQuality ImagePreviewQuality
        {
            get => _imagePreviewQuality;
            set => _imagePreviewQuality = value;
        }

        [QUARORIODisplay("Invert all onebit channels", "Default View Settings", "Invert all onebit channels.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "ManualOneBitInvert", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ManualOneBitInvert")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool ManualOneBitInvert
        {
            get => _onebitManualInvert;
            set
            {
                _onebitManualInvert = value;
                // Writes through at once as True or False in invariant form, which
                // Boolean.TryParse in Init reads back. The field is set before the write and keeps
                // the new value whatever WriteDbInfo returns.
                _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitInvert", _onebitManualInvert.ToString(CultureInfo.InvariantCulture));
            }
        }

        [QUARORIODisplay("Mirrors all onebit channels", "Default View Settings", "Mirrors all onebit channels.", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "ManualOneBitMirror", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ManualOneBitMirror")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool ManualOneBitMirror
        {
            get => _onebitManualMirror; set
            {
                _onebitManualMirror = value;
                // Same write-through pattern as ManualOneBitInvert, under its own key.
                _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitMirror", _onebitManualMirror.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Choice source named by SourceName on ManualLandingPage. The list holds exactly two
        /// entries, the None resource text and Channels View, each used as both display text and
        /// value.
        /// </summary>
        public QUARORIOPropertyItemCollection GetLandingPages(object target, global::System.Reflection.PropertyInfo property)
        {
            if (_landingPageValues == null)
            {
                _landingPageValues = new QUARORIOPropertyItemCollection();

                _landingPageValues.Add(QUARORIO.CPTypes.Properties.Resources.None, QUARORIO.CPTypes.Properties.Resources.None);
                _landingPageValues.Add("Channels View", "Channels View");
            }

            return _landingPageValues;
        }

        [QUARORIODisplay("Landing Tab of MJM", "Default View Settings", "Landing Tab of MJM.", ResourceType = typeof(Properties.Resources), SourceName = "GetLandingPages", DisplayNameSearchValue = "ManualLandingPage", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ManualLandingPage", ContainsDefaultValue = true)]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public string ManualLandingPage
        {
            get => _manualLandingPage;
            set
            {
                _manualLandingPage = value;
                // The string is stored as given; it is not checked against the entries of
                // GetLandingPages.
                _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualLandingPage", _manualLandingPage);
            }
        }

        /// <summary>
        /// Choice source for ManualChannelMapping. The first call seeds the cache with None. If
        /// GetChannelMapingRuleSets reports success, it then adds the Name of each
        /// ChannelMappingRule element under the ChannelMappingRules root. If that call returns
        /// false, the cache keeps only None, and because the field is then non-null, later calls
        /// never retry.
        /// </summary>
        public QUARORIOPropertyItemCollection GetChannelMappingRuleSetPages(object target, global::System.Reflection.PropertyInfo property)
        {
            if (_channelMappingRuleSetValues == null)
            {
                _channelMappingRuleSetValues = new QUARORIOPropertyItemCollection();

                _channelMappingRuleSetValues.Add(QUARORIO.CPTypes.Properties.Resources.None, QUARORIO.CPTypes.Properties.Resources.None);

                string sChannelMappingRuleXml = string.Empty;
                if(_dbCommon.GetChannelMapingRuleSets(ref sChannelMappingRuleXml))
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(sChannelMappingRuleXml);

                    // Each rule is handled on its own. An element that SetXml rejects is skipped,
                    // and an exception is logged, so the remaining rules still load.
                    foreach (XmlNode xNode in xDoc.SelectNodes("ChannelMappingRules/ChannelMappingRule"))
                    {
                        try
                        {
                            ChannelMappingRuleEntity channelMappingRuleEntity = new ChannelMappingRuleEntity();
                            if(channelMappingRuleEntity.SetXml(xNode.OuterXml))
                            {
                                _channelMappingRuleSetValues.Add(channelMappingRuleEntity.Name, channelMappingRuleEntity.Name);
                            }
                        }
                        catch(Exception ex)
                        {
                            global::BasicTools.Logging.Logging.LogException(ex);
                        }
                    }
                }
            }

            return _channelMappingRuleSetValues;
        }

        [QUARORIODisplay("Channel Mapping Rule Set Default", "Default View Settings", "Channel Mapping Rule Set Default.", ResourceType = typeof(Properties.Resources), SourceName = "GetChannelMappingRuleSetPages", DisplayNameSearchValue = "ManualChannelMapping", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "ManualChannelMappingDesc")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public string ManualChannelMapping
        {
            get => _manualChannelMapping;
            set
            {
                _manualChannelMapping = value;
                // Write-through like the landing page; the name is not checked against the rule
                // set list.
                _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualChannelMapping", _manualChannelMapping);
            }
        }

        [QUARORIODisplay("Close successfull Auto Calibration Wizard", "Default View Settings", "Close Auto Calibration Wizard if calibration was successful", ResourceType = typeof(Properties.Resources), DisplayNameSearchValue = "CloseAutoCaliWizardOnSuccess", CategoryNameSearchValue = "DefaultViewSettings", DisplayDescriptionSearchValue = "CloseAutoCaliWizardOnSuccessDesc")]
        [QUARORIOEnumGroup(new string[] { "Default View Settings" }, Priority = 4)]
        public bool CloseAutoCaliWizardOnSuccess
        {
            get => _closeAutoCaliWizardOnSuccess;
            set => _closeAutoCaliWizardOnSuccess = value;
        }

        public DefaultViewSettings(IDbCommon dbCommon)
        {
            _dbCommon = dbCommon;
            // Init reads through _dbCommon, so the assignment above must come first.
            Init();
        }

        /// <summary>
        /// Reads each key in turn. A key the store does not return takes its fallback. A key that
        /// is present but cannot be parsed is handled differently per setting, as noted below.
        /// </summary>
        private void Init()
        {
            string dValue = string.Empty;

            _enableCalibrationRestore = false;

            dValue = string.Empty;

            // Present but not a boolean leaves the field at false rather than taking the
            // application setting; only an absent key uses Settings.Default.EnableSoftProof.
            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "EnableSoftProof", out dValue))
            {
                bool boolValue = false;
                if (Boolean.TryParse(dValue, out boolValue))
                    _enableSoftProof = boolValue;
            }
            else
            {
                _enableSoftProof = CPTypes.Properties.Settings.Default.EnableSoftProof;
            }

            dValue = string.Empty;

            // Both onebit flags fall back to false, not to an application setting.
            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitInvert", out dValue))
            {
                bool boolValue = false;
                if (Boolean.TryParse(dValue, out boolValue))
                    _onebitManualInvert = boolValue;
            }
            else
            {
                _onebitManualInvert = false;
            }

            dValue = string.Empty;

            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitMirror", out dValue))
            {
                bool boolValue = false;
                if (Boolean.TryParse(dValue, out boolValue))
                    _onebitManualMirror = boolValue;
            }
            else
            {
                _onebitManualMirror = false;
            }

            dValue = string.Empty;

            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ManualLandingPage", out dValue))
            {
                // Taken verbatim without checking it against the landing page list.
                _manualLandingPage = dValue;
            }
            else
            {
                _manualLandingPage = QUARORIO.CPTypes.Properties.Resources.None;
            }

            dValue = string.Empty;

            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ManualChannelMapping", out dValue))
            {
                _manualChannelMapping = dValue;
            }
            else
            {
                _manualChannelMapping = QUARORIO.CPTypes.Properties.Resources.None;
            }

            // dValue is not reset before these reads, which is harmless because the callee must
            // assign an out argument.
            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInJobList", out dValue))
            {
                bool boolValue = false;
                if (Boolean.TryParse(dValue, out boolValue))
                    _expandAllEntriesInJobList = boolValue;
            }
            else
            {
                _expandAllEntriesInJobList = CPTypes.Properties.Settings.Default.ExpandAllEntriesInJobList;
            }

            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInHistoryList", out dValue))
            {
                bool boolValue = false;
                if (Boolean.TryParse(dValue, out boolValue))
                    _expandAllEntriesInHistoryList = boolValue;
            }
            else
            {
                _expandAllEntriesInHistoryList = CPTypes.Properties.Settings.Default.ExpandAllEntriesInHistoryList;
            }

            // An empty stored value leaves the field at the enum's default. Non-empty text is
            // parsed without regard to case, and text that names no member makes Enum.Parse throw
            // out of the constructor. The setter used here does not write back.
            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "ImagePreviewQuality", out dValue))
            {
                if (!string.IsNullOrEmpty(dValue))
                {
                    ImagePreviewQuality = GetImagePreviewQualityFromString(dValue);
                }
            }
            else
            {
                this.ImagePreviewQuality = GetImagePreviewQualityFromString(CPTypes.Properties.Settings.Default.ImagePreviewQuality);
            }

            bool closeAutoCaliWizardOnSuccess = false;
            // There are three outcomes. An absent key gives false. A present, parsable key gives
            // the parsed value. A present but unparsable key, e.g. yes, makes TryParse fail, and
            // then the application setting is used. So the absent case never consults
            // Settings.Default.
            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "CloseAutoCaliWizardOnSuccess", out dValue)
                && (!Boolean.TryParse(dValue, out closeAutoCaliWizardOnSuccess)))
            {
                closeAutoCaliWizardOnSuccess = CPTypes.Properties.Settings.Default.CloseAutoCaliWizardOnSuccess;
            }
            _closeAutoCaliWizardOnSuccess = closeAutoCaliWizardOnSuccess;

            if (_dbCommon.ReadDbInfo(DEFAULTVIEWSETTINGS, "DefaultSpotColorSettingsFromPDf", out dValue))
            {
                if (!string.IsNullOrEmpty(dValue))
                {
                    // Boolean.Parse accepts true or false in any case, with surrounding
                    // whitespace; anything else throws FormatException. An absent or empty key
                    // leaves the field false.
                    var value = Boolean.Parse(dValue);
                    this.DefaultSpotColorSettingsFromPDf = value;
                }
            }
        }

        /// <summary>
        /// Raised only by the EnableCalibrationRestore setter, with the new value.
        /// </summary>
        public event EnableCalibrationRestoreChangedEvent EnableCalibrationRestoreChanged;

        /// <summary>
        /// Writes all ten keys in a fixed order joined by &amp;&amp;, so the first WriteDbInfo that
        /// returns false skips the rest, and keys written before it stay stored. Fields change only
        /// when every write succeeded, so on false the object keeps its previous values while the
        /// store may be partly changed. Fields are assigned directly, bypassing the setters' own
        /// write-through and events.
        /// </summary>
        public bool UpdateViewSettings(bool enableSoftProof, bool expandAllEntriesInJobList, bool expandAllEntriesInHistoryList, string imagePreviewQuality, bool closeAutoCaliWizardOnSuccess, bool oneBitManualMirror, bool oneBitManualInvert, string manualLandingPage, string manualChannelMapping, bool defaultSpotColorSettingsFromPDf)
        {
            bool bRet = true;

            bRet = bRet && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "EnableSoftProof", enableSoftProof.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInJobList", expandAllEntriesInJobList.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ExpandAllEntriesInHistoryList", expandAllEntriesInHistoryList.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ImagePreviewQuality", imagePreviewQuality.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "CloseAutoCaliWizardOnSuccess", closeAutoCaliWizardOnSuccess.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitMirror", oneBitManualMirror.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualLandingPage", manualLandingPage)
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualChannelMapping", manualChannelMapping)
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "ManualOneBitInvert", oneBitManualInvert.ToString(CultureInfo.InvariantCulture))
                && _dbCommon.WriteDbInfo(DEFAULTVIEWSETTINGS, "DefaultSpotColorSettingsFromPDf", defaultSpotColorSettingsFromPDf.ToString(CultureInfo.InvariantCulture));

            if (bRet)
            {
                _enableSoftProof = enableSoftProof;

                _expandAllEntriesInJobList = expandAllEntriesInJobList;
                _expandAllEntriesInHistoryList = expandAllEntriesInHistoryList;
                // Null or empty text becomes Medium; other text is parsed without regard to case.
                _imagePreviewQuality = GetImagePreviewQualityFromString(imagePreviewQuality);

                _closeAutoCaliWizardOnSuccess = closeAutoCaliWizardOnSuccess;
                _onebitManualMirror = oneBitManualMirror;
                _manualChannelMapping = manualChannelMapping;
                _manualLandingPage = manualLandingPage;
                _onebitManualInvert = oneBitManualInvert;
                this._defaultSpotColorSettingsFromPDf = defaultSpotColorSettingsFromPDf;

            }

            return bRet;
        }

        public int GetValueForImagePreviewQuality()
        {
            // Uses the quality currently held in the field.
            return GetValueForImagePreviewQuality(_imagePreviewQuality);
        }

        /// <summary>
        /// Maps each of the five named levels to its integer from application settings. Any other
        /// enum value, such as a cast integer outside them, keeps 350.
        /// </summary>
        public int GetValueForImagePreviewQuality(ImagePreviewQuality imagePreviewQuality)
        {
            var imagePreviewQualityValue = 350;

            switch (imagePreviewQuality)
            {
                case ImagePreviewQuality.Minimum:
                    imagePreviewQualityValue = CPTypes.Properties.Settings.Default.MinimumImagePreviewQuality;
                    break;
                case ImagePreviewQuality.Low:
                    imagePreviewQualityValue = CPTypes.Properties.Settings.Default.LowImagePreviewQuality;
                    break;
                case ImagePreviewQuality.Medium:
                    imagePreviewQualityValue = CPTypes.Properties.Settings.Default.MediumImagePreviewQuality;
                    break;
                case ImagePreviewQuality.High:
                    imagePreviewQualityValue = CPTypes.Properties.Settings.Default.HighImagePreviewQuality;
                    break;
                case ImagePreviewQuality.Maximum:
                    imagePreviewQualityValue = CPTypes.Properties.Settings.Default.MaximumImagePreviewQuality;
                    break;
            }

            return imagePreviewQualityValue;
        }

        /// <summary>
        /// Null or empty gives Medium. Otherwise Enum.Parse runs with ignoreCase true, so high and
        /// HIGH both yield High, and a numeric string is taken as the underlying value. Text that
        /// names no member throws ArgumentException.
        /// </summary>
        public static ImagePreviewQuality GetImagePreviewQualityFromString(string imagePreviewQuality)
        {
            var imageQuality = ImagePreviewQuality.Medium;

            if (!string.IsNullOrEmpty(imagePreviewQuality))
            {
                imageQuality =
                    (ImagePreviewQuality)
                    Enum.Parse(typeof (ImagePreviewQuality), imagePreviewQuality, true);
            }

            return imageQuality;
        }
    }
}
