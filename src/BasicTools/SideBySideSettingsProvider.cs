/*
 * Loads settings values from a configuration file that sits next to the assembly defining the
 * settings class, not from the application's own config. GetPropertyValues opens that file through
 * GetConfiguration and builds the section name with GetSectionName. It reads both the
 * applicationSettings and userSettings groups into dictionaries keyed by setting name. Each
 * requested property then picks one dictionary by its scope attribute and is filled from the
 * stored XML, from its default, or with null.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Xml;

namespace BasicTools
{
    /// <summary>
    /// Class providing access to side by side settings files.
    /// </summary>
    public class SideBySideSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        #region Types

        /// <summary>
        /// Keeps how a setting was serialized together with its raw value node, so String values
        /// can be unescaped later while Xml values pass through with their markup.
        /// </summary>
        private struct StoredSetting
        {
            #region Fields
            public SettingsSerializeAs SerializeAs;
            public XmlNode Value;

            #endregion

            #region Constructors

            public StoredSetting(SettingsSerializeAs serializeAs, XmlNode value)
            {
                SerializeAs = serializeAs;
                Value = value;
            }
            #endregion
        }

        /// <summary>
        /// Converts between plain text and its XML-escaped form by writing to one reusable detached
        /// element and reading it back the other way. For example, Escape("a&lt;b") sets InnerText
        /// and returns InnerXml "a&amp;lt;b". Null or empty input is returned unchanged.
        /// </summary>
        private class XmlEscaper
        {
            #region Fields (2) 

            private XmlDocument doc;
            private XmlElement temp;

            #endregion 

            #region Constructors (1) 

            internal XmlEscaper()
            {
                doc = new XmlDocument();
                temp = doc.CreateElement("temp");
            }

            #endregion 

            #region Methods (2) 

            // Internal Methods (2) 

            internal string Escape(string xmlString)
            {
                if (string.IsNullOrEmpty(xmlString))
                {
                    return xmlString;
                }
                temp.InnerText = xmlString;
                return temp.InnerXml;
            }

            internal string Unescape(string escapedString)
            {
                if (string.IsNullOrEmpty(escapedString))
                {
                    return escapedString;
                }
                // Assigning InnerXml parses the string as markup, so input that is not well-formed
                // XML throws XmlException instead of returning text.
                temp.InnerXml = escapedString;
                return temp.InnerText;
            }

            #endregion 

        }

        #endregion

        #region Fields

        private const string ApplicationSettingsGroupName = "applicationSettings";
        private const string UserSettingsGroupName = "userSettings";
        private const string ApplicationSettingsGroupPrefix = ApplicationSettingsGroupName + "/";
        private const string UserSettingsGroupPrefix = UserSettingsGroupName + "/";

        private string _applicationName;
        private XmlEscaper _escaper;

        #endregion

        #region Properties

        public override string ApplicationName
        {
            get { return _applicationName; }
            set { _applicationName = value; }
        }

        /// <summary>
        /// Created on first use and then reused, so every Escape and Unescape call overwrites the
        /// same element's content.
        /// </summary>
        private XmlEscaper Escaper
        {
            get
            {
                if (_escaper == null)
                {
                    _escaper = new XmlEscaper();
                }
                return _escaper;
            }
        }
        #endregion

        #region Methods

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection values)
        {
            // The base ProviderBase.Initialize rejects a null or empty name, so a fixed fallback
            // name is supplied first.
            if (string.IsNullOrEmpty(name))
            {
                name = "SidyBySideSettingsProvider";
            }
            base.Initialize(name, values);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            System.Configuration.Configuration config = GetConfiguration(context);
            string sectionName = GetSectionName(context);

            // Both scope groups are read before the loop, so each property costs only a dictionary
            // lookup; a missing section gives an empty dictionary.
            IDictionary<string, StoredSetting> applicationSettings = ReadSettings(config, sectionName, false);
            IDictionary<string, StoredSetting> userSettings = ReadSettings(config, sectionName, true);

            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty setting in properties)
            {
                string name = setting.Name;
                SettingsPropertyValue value = new SettingsPropertyValue(setting);

                // Properties marked as connection strings are skipped entirely and so do not
                // appear in the returned collection at all.
                SpecialSettingAttribute specialSetting = setting.Attributes[typeof(SpecialSettingAttribute)] as SpecialSettingAttribute;
                bool isConnectionString = specialSetting != null ?
                    specialSetting.SpecialSetting == SpecialSetting.ConnectionString : false;
                // Don't load connection strings
                if (!isConnectionString)
                {
                    bool isUserSetting = IsUserSetting(setting);
                    IDictionary<string, StoredSetting> storedSettings = isUserSetting ?
                        userSettings : applicationSettings;

                    StoredSetting storedSetting;
                    if (storedSettings.TryGetValue(name, out storedSetting))
                    {
                        // The value node's inner XML is the serialized form. For String settings
                        // it is unescaped back to text, so "a &amp; b" becomes "a & b", while Xml
                        // settings keep their markup.
                        string serializedValue = storedSetting.Value.InnerXml;
                        if (storedSetting.SerializeAs == SettingsSerializeAs.String)
                        {
                            serializedValue = Escaper.Unescape(serializedValue);
                        }
                        value.SerializedValue = serializedValue;
                    }
                    else if (setting.DefaultValue != null)
                    {
                        // Used only when the file has no entry with this name; the default is
                        // handed over as the serialized value to be deserialized like stored text.
                        value.SerializedValue = setting.DefaultValue;
                    }
                    else
                    {
                        // No stored value and no default, so the property resolves to null.
                        value.PropertyValue = null;
                    }

                    // Cleared so values just loaded from the file are not treated as pending
                    // changes.
                    value.IsDirty = false;
                    values.Add(value);
                }
            }

            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            throw new System.NotImplementedException();
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            throw new System.NotImplementedException();
        }

        public void Reset(SettingsContext context)
        {
            throw new System.NotImplementedException();
        }

        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            throw new System.NotImplementedException();
        }

        private System.Configuration.Configuration GetConfiguration(SettingsContext context)
        {
            // The context must hold a Type under "SettingsClassType". The path appends ".config"
            // to that type's assembly file, so Lib.dll maps to Lib.dll.config.
            System.Type settingsType = (System.Type)context["SettingsClassType"];
            string path = settingsType.Assembly.Location + ".config";
            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap()
            {
                ExeConfigFilename = path
            };
            System.Configuration.Configuration config = ConfigurationManager
                .OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
            return config;
        }

        private IDictionary<string, StoredSetting> ReadSettings(System.Configuration.Configuration config, string sectionName, bool isUserScoped)
        {
            Dictionary<string, StoredSetting> settings = new Dictionary<string, StoredSetting>();

            string groupPrefix = isUserScoped ? UserSettingsGroupPrefix : ApplicationSettingsGroupPrefix;
            // The section path is a group prefix plus the section name, e.g.
            // "userSettings/MySettings". The `as` cast yields null when the section is absent or
            // of another type, leaving the dictionary empty.
            ClientSettingsSection section = config.GetSection(groupPrefix + sectionName) as ClientSettingsSection;
            if (section != null)
            {
                foreach (SettingElement element in section.Settings)
                {
                    // Indexer assignment means that when a name appears twice, the later element
                    // wins.
                    settings[element.Name] = new StoredSetting(element.SerializeAs, element.Value.ValueXml);
                }
            }

            return settings;
        }

        private string GetSectionName(SettingsContext context)
        {
            string groupName = (string)context["GroupName"];
            string settingsKey = (string)context["SettingsKey"];

            string sectionName = groupName;
            if (!string.IsNullOrEmpty(settingsKey))
            {
                // Group "MySettings" with key "A" gives "MySettings.A"; with no key the group name
                // alone is used.
                sectionName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                    sectionName, settingsKey);
            }
            // Encoding replaces characters that are not valid in an XML element name, so the
            // result matches how the section is named in the config file.
            return XmlConvert.EncodeLocalName(sectionName);
        }

        private bool IsUserSetting(SettingsProperty setting)
        {
            bool userSetting = setting.Attributes[typeof(UserScopedSettingAttribute)] is UserScopedSettingAttribute;
            bool applicationSetting = setting.Attributes[typeof(ApplicationScopedSettingAttribute)] is ApplicationScopedSettingAttribute;

            // A property must carry exactly one scope attribute. Having both or neither throws
            // ConfigurationErrorsException, which propagates out of GetPropertyValues.
            if (userSetting && applicationSetting)
            {
                throw new ConfigurationErrorsException();
            }
            if (!userSetting && !applicationSetting)
            {
                throw new ConfigurationErrorsException();
            }

            return userSetting;
        }


        #endregion
    }
}
