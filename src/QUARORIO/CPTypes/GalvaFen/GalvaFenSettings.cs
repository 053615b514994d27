/*
 * Keeps GalvaFen connection settings in memory and mirrors changes to an optional saver. Each
 * saving setter updates its backing field, then calls OnGalvaFenSettingsChanged, which forwards a
 * key and a string value only when GalvaFenSettingsSaver is set; with no saver, values live only
 * in this object. Display and group attributes attach labels, resource lookup names and a priority
 * to each shown property.
 */
using System;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Interfaces.GalvaFen;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.GalvaFen
{
    /// <summary>
    /// Connection, pairing and proxy settings. Most setters pass the new value as a string to
    /// GalvaFenSettingsSaver under a fixed key, so each assignment is saved at once when a saver is
    /// attached.
    /// </summary>
    public class GalvaFenSettings : IGalvaFenSettings
    {
        /// <summary>
        /// Leaves every field at its initializer; GalvaFenSettingsSaver stays null until assigned,
        /// so nothing is saved yet.
        /// </summary>
        public GalvaFenSettings()
            : base()
        {
        }

        #region Variables

        /// <summary>
        /// NetworkSettings is the category of every displayed property and also groups the two
        /// switches, Use Pairing and Use Proxy; Pairing groups the pairing code, ConnectionSettings
        /// the four server fields, and UseProxyServer the four proxy detail fields.
        /// </summary>
        public const string NetworkSettings = "Network Settings";
        public const string UseProxyServer = "Use Proxy Server";
        public const string Pairing = "Pairing";
        public const string ConnectionSettings = "Connection Settings";

        /// <summary>
        /// Public and optional: when null, OnGalvaFenSettingsChanged does nothing, so assignments
        /// made before a saver is attached are never passed on.
        /// </summary>
        public IGalvaFenSettingsSaver GalvaFenSettingsSaver;
        #endregion

        #region Properties
        private string _galvaFenPairingCode = string.Empty;
        /// <summary>
        /// Priority 9, just below Use Pairing at 10; the displayed properties count down to Proxy
        /// Password at 0.
        /// </summary>
        [QUARORIODisplay("Pairing Code", NetworkSettings, "Sets the Pairing Code", DisplayNameSearchValue = "GalvaFenProperties_PairingCode_DisplayName", CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName", DisplayDescriptionSearchValue = "GalvaFenProperties_PairingCode_DisplayDescription", Priority = (ushort)9, ResourceType = typeof(Resources))]
        [QUARORIOEnumGroup(new string[] { Pairing })]
        public string GalvaFenPairingCode
        {
            get
            {
                return _galvaFenPairingCode;
            }
            set
            {
                _galvaFenPairingCode = value;
                // Every assignment first resets the region code to "0", then takes the first
                // character when the code is non-empty: "7K2Q" gives region "7", and "" keeps "0".
                // value must be non-null, since Length is read.
                _galvaFenRegionCode = "0";


                if (_galvaFenPairingCode.Length > 0)
                {
                    _galvaFenRegionCode = _galvaFenPairingCode.Substring(0,1);
                }

                // Saved under "GalvaFenServerPairingCode", not the property name; the derived
                // region code is never saved, only the pairing code.
                OnGalvaFenSettingsChanged("GalvaFenServerPairingCode", _galvaFenPairingCode);
            }
        }

        /// <summary>
        /// Has no display attributes, unlike most properties here, and is saved as "True" or
        /// "False" by bool.ToString.
        /// </summary>
        private bool _galvaFenConnectionEnabled = false;
        public bool GalvaFenConnectionEnabled
        {
            get
            {
                return _galvaFenConnectionEnabled;
            }
            set
            {
                _galvaFenConnectionEnabled = value;

                OnGalvaFenSettingsChanged("GalvaFenConnectionEnabled", _galvaFenConnectionEnabled.ToString());
            }
        }

        /// <summary>
        /// Starts null rather than string.Empty until the pairing code is first assigned.
        /// </summary>
        private string _galvaFenRegionCode ;
        public string GalvaFenRegionCode
        {
            get
            {
                return _galvaFenRegionCode;
            }
            // Setting it directly changes only the field; nothing is saved, and the next pairing
            // code assignment overwrites it.
            set
            {
                _galvaFenRegionCode = value;
            }
        }
        private string _galvaFenServerName = string.Empty;
        [QUARORIOEnumGroup(new string[] { ConnectionSettings })]
        [QUARORIODisplay("Server address", NetworkSettings, "Sets the server address.", DisplayNameSearchValue = "GalvaFenProperties_ServerName_DisplayName", CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName", DisplayDescriptionSearchValue = "GalvaFenProperties_ServerName_DisplayDescription", Priority = (ushort)8, ResourceType = typeof(Resources))]
        public string GalvaFenServerName 
        { 
            get
            {
                return _galvaFenServerName;
            }
            set
            {
                // Saved on every assignment, even when the value is unchanged.
                _galvaFenServerName = value;

                OnGalvaFenSettingsChanged("GalvaFenServerName", _galvaFenServerName);
            }
        }

        private string _galvaFenContainerServerName = string.Empty;
        /// <summary>
        /// ContainsDefaultValue is set on this property alone among the displayed ones.
        /// </summary>
        [QUARORIODisplay("Container Server address", NetworkSettings, "Container Server Address for Update Center Settings", ContainsDefaultValue = true, DisplayNameSearchValue = "GalvaFenProperties_ContainerServerName_DisplayName", CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName", DisplayDescriptionSearchValue = "GalvaFenProperties_ContainerServerName_DisplayDescription", Priority = (ushort)7, ResourceType = typeof(Resources))]
        [QUARORIOEnumGroup(new string[] { ConnectionSettings })]
        public string GalvaFenContainerServerName
        {
            get
            {
                return _galvaFenContainerServerName;
            }
            set
            {
                // One of two setters that skip the save when the value is unchanged, so assigning
                // the same address twice saves once.
                if (_galvaFenContainerServerName != value)
                {
                    _galvaFenContainerServerName = value;
                    OnGalvaFenSettingsChanged("GalvaFenContainerServerName", value);
                }
            }
        }
        private string _galvaFenServerUserName = string.Empty;
        [QUARORIOEnumGroup(new string[] { ConnectionSettings })]
        [QUARORIODisplay("Username", NetworkSettings, "Sets the username.", DisplayNameSearchValue = "GalvaFenProperties_Username_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_Username_DisplayDescription",Priority = (ushort)6, ResourceType = typeof(Resources))]
        public string GalvaFenServerUserName 
        { 
            get
            {
                return _galvaFenServerUserName;
            }
            set
            {
                _galvaFenServerUserName = value;

                // The keys passed to the saver match the property names for every saved setting
                // except the pairing code.
                OnGalvaFenSettingsChanged("GalvaFenServerUserName", _galvaFenServerUserName);
            }
        }

        private string _galvaFenServerPassword = string.Empty;
        [QUARORIOEnumGroup(new string[] { ConnectionSettings })]
        [QUARORIODisplay("Password", NetworkSettings, "Sets the password.", DisplayNameSearchValue = "GalvaFenProperties_Password_DisplayName", CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName", DisplayDescriptionSearchValue = "GalvaFenProperties_Password_DisplayDescription", MaskPassword = true, Priority = (ushort)5, ResourceType = typeof(Resources))]
        public string GalvaFenServerPassword 
        { 
            get
            {
                return _galvaFenServerPassword;
            }
            set
            {
                // MaskPassword in the attribute is what separates its display from the user name
                // field; the value itself goes to the saver unchanged.
                _galvaFenServerPassword = value;

                OnGalvaFenSettingsChanged("GalvaFenServerPassword", _galvaFenServerPassword);
            }
        }

        /// <summary>
        /// Defaults to true, the only switch on by default here; like the container address, it
        /// saves only on a real change.
        /// </summary>
        private bool _galvaFenUsePairing = true;
        [QUARORIOEnumGroup(new string[] { NetworkSettings })]
        [QUARORIODisplay("Use Pairing", NetworkSettings, "Use Pairing", DisplayNameSearchValue = "GalvaFenProperties_UsePairing_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_UsePairing_DisplayDescription",Priority = (ushort)10, ResourceType = typeof(Resources))]
        public bool GalvaFenUsePairing
        {
            get
            {
                return _galvaFenUsePairing;
            }
            set
            {
                if(!_galvaFenUsePairing.Equals(value))
                {
                    _galvaFenUsePairing = value;

                    OnGalvaFenSettingsChanged("GalvaFenUsePairing", _galvaFenUsePairing.ToString());
                }
            }
        }

        private bool _galvaFenUseProxyServer = false;
        [QUARORIOEnumGroup(new string[] { NetworkSettings })]
        [QUARORIODisplay("Use Proxy", NetworkSettings, "Use proxy server", DisplayNameSearchValue = "GalvaFenProperties_UseProxy_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_UseProxy_DisplayDescription",Priority = (ushort)4, ResourceType = typeof(Resources))]
        public bool GalvaFenUseProxy
        {
            get
            {
                return _galvaFenUseProxyServer;
            }
            set
            {
               // Saves even when unchanged, unlike GalvaFenUsePairing.
               _galvaFenUseProxyServer = value;

                OnGalvaFenSettingsChanged("GalvaFenUseProxy", _galvaFenUseProxyServer.ToString());
            }
        }

        private string _galvaFenProxyServerAddress = string.Empty;
        [QUARORIODisplay("Proxy Server Address", NetworkSettings, "Sets the proxy server address.", DisplayNameSearchValue = "GalvaFenProperties_ProxyServerAddress_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_ProxyServerAddress_DisplayDescription",Priority = (ushort)3, ResourceType = typeof(Resources))]
        [QUARORIOEnumGroup(new string[] { UseProxyServer})]
        public string GalvaFenProxyServerAddress
        {
            get
            {
                return _galvaFenProxyServerAddress;
            }
            set
            {
                _galvaFenProxyServerAddress = value;

                // Each proxy field saves regardless of GalvaFenUseProxy; turning the proxy off
                // neither clears these values nor skips their saves.
                OnGalvaFenSettingsChanged("GalvaFenProxyServerAddress", _galvaFenProxyServerAddress);
            }
        }

        /// <summary>
        /// Defaults to 8080 and is saved as its decimal text, so 8080 goes to the saver as "8080";
        /// any int is accepted.
        /// </summary>
        private int _galvaFenProxyServerPort = 8080;
        [QUARORIOEnumGroup(new string[] { UseProxyServer })]
        [QUARORIODisplay("Proxy Server Port", NetworkSettings, "Sets the port for Proxy Server.", DisplayNameSearchValue = "GalvaFenProperties_ProxyServerPort_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_ProxyServerPort_DisplayDescription",Priority = (ushort)2, ResourceType = typeof(Resources))]
        public int GalvaFenProxyServerPort
        {
            get
            {
                return _galvaFenProxyServerPort;
            }
            set
            {
                _galvaFenProxyServerPort = value;

                OnGalvaFenSettingsChanged("GalvaFenProxyServerPort", _galvaFenProxyServerPort.ToString());
            }
        }

        private string _galvaFenProxyServerUserName = string.Empty;
        [QUARORIODisplay("Proxy Username", NetworkSettings, "Sets the username.", DisplayNameSearchValue = "GalvaFenProperties_ProxyServerUserName_DisplayName", CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName", DisplayDescriptionSearchValue = "GalvaFenProperties_ProxyServerUserName_DisplayDescription", Priority = (ushort)1, ResourceType = typeof(Resources))]
        [QUARORIOEnumGroup(new string[] { UseProxyServer })]
        public string GalvaFenProxyServerUserName
        {
            get
            {
                return _galvaFenProxyServerUserName;
            }
            set
            {
                _galvaFenProxyServerUserName = value;

                OnGalvaFenSettingsChanged("GalvaFenProxyServerUserName", _galvaFenProxyServerUserName);
            }
        }

        private string _galvaFenProxyServerPassword = string.Empty;
        [QUARORIOEnumGroup(new string[] { UseProxyServer })]
        [QUARORIODisplay("Proxy Password", NetworkSettings, "Sets the password.", DisplayNameSearchValue = "GalvaFenProperties_ProxyServerPassword_DisplayName",CategoryNameSearchValue = "GalvaFenProperties_NetworkSettings_CategoryName",DisplayDescriptionSearchValue = "GalvaFenProperties_ProxyServerPassword_DisplayDescription",MaskPassword = true,Priority = (ushort)0, ResourceType = typeof(Resources))]
        public string GalvaFenProxyServerPassword
        {
            get
            {
                return _galvaFenProxyServerPassword;
            }
            set
            {
                _galvaFenProxyServerPassword = value;

                OnGalvaFenSettingsChanged("GalvaFenProxyServerPassword", _galvaFenProxyServerPassword);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Save hook for every saving setter: it passes the key and value straight to SetSetting
        /// and catches nothing, so a saver exception surfaces in the property assignment.
        /// </summary>
        private void OnGalvaFenSettingsChanged(string propertyName, string value)
        {
            if (GalvaFenSettingsSaver != null)
            {
                GalvaFenSettingsSaver.SetSetting(propertyName, value);
            }
        }
        #endregion
    }
}
