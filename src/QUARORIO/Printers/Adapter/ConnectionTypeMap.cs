/*
 * Maps a printer connection object to a connection kind from ConnectionFactory by its runtime
 * type, and copies its settings into an IConnectionSettings of that kind. TryGetValue is the
 * lookup that IsMatchingType and CreateConnectionSettings use, and CopyConnectionSettings calls
 * IsMatchingType first and throws ArgumentException on a mismatch. The copy then casts the
 * connection to each concrete type in turn and returns after the first one that fits. For spooler
 * connections, GetPrinterICC resolves the ICC profile path against the file system.
 */
using System;
using System.Collections.Generic;


using QUARORIO.PrnShared;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTools;

namespace QUARORIO.Printers.Adapter
{
    class ConnectionTypeMap
    {
        /// <summary>
        /// Keys are matched by assignability in TryGetValue, so a subclass of a key resolves to
        /// that key's connection kind; both TCP types map to the same TcpConnection.
        /// </summary>
        private static Dictionary<Type, ICapConnection> _typeMap = new Dictionary<Type, ICapConnection>
        {
            { typeof(PrinterSpoolerConnection), ConnectionFactory.SpoolerConnection },
            { typeof(PrinterTcpipConnection), ConnectionFactory.TcpConnection },
            { typeof(PrinterUSBConnection),ConnectionFactory.UsbConnection },
            { typeof(PrinterTcpIpSnmpV3Connection),ConnectionFactory.TcpConnection}
        };

        /// <summary>
        /// Scans the keys instead of indexing the dictionary so derived types also match; it
        /// returns false with a null value when no key fits, and the first fitting key found wins.
        /// </summary>
        private static bool TryGetValue(Type key, out ICapConnection value)
        {
            bool ret = false;
            value = null;

            foreach (Type k in _typeMap.Keys)
            {
                if (k.IsAssignableFrom(key))
                {
                    ret = true;
                    value = _typeMap[k];
                    break;
                }
            }

            return ret;
        }
         
         
 
        public static bool IsMatchingType(IPrinterConnectionBase cpConnection, IConnectionSettings capConnection)
        {
            ICapConnection capConnectionType;
            // An unmapped connection type gives false rather than an exception.
            if(!TryGetValue(cpConnection.GetType(), out capConnectionType))
            {
                return false;
            }

            return capConnection.ConnectionType == capConnectionType;
        }

        public static IConnectionSettings CreateConnectionSettings(IPrinterConnectionBase cpConnection)
        {
            ICapConnection capConnectionType;
            if(!TryGetValue(cpConnection.GetType(), out capConnectionType))
            {
                // Callers must handle null for an unmapped connection type.
                return null;
            }

            return capConnectionType.CreateSettingsInstance();
        }

        public static void CopyConnectionSettings(IPrinterConnectionBase cpConnection, IConnectionSettings capConnection)
        {
            // This guard rejects settings of the wrong kind before the concrete branches below.
            if(!IsMatchingType(cpConnection, capConnection))
            {
                throw new ArgumentException("Incompatible connection types");
            }

            // This branch returns early, so this connection type never reaches the plain TCP
            // branch below.
            var cpTcpSNMPConnection = cpConnection as PrinterTcpIpSnmpV3ConnectionHttp;
            if (cpTcpSNMPConnection != null)
            {
                var capTcp = capConnection as TcpConnectionSettings;
                capTcp.Host = cpTcpSNMPConnection.TcpIpAddress;
                capTcp.Port = cpTcpSNMPConnection.TcpIpPort;
                capTcp.Username = cpTcpSNMPConnection.HttpUsername;
                capTcp.Password = cpTcpSNMPConnection.HttpPassword;

                // An existing SnmpV3Prop is reused and overwritten; both algorithms are stored as
                // their enum names through ToString.
                if (cpTcpSNMPConnection.EnableSnmpV3)
                {
                    if (capTcp.SnmpV3Prop == null)
                    {
                        capTcp.SnmpV3Prop = new SNMPV3Properties();
                    }
                    capTcp.SnmpV3Prop.AuthenticationAlgorithm = cpTcpSNMPConnection.AuthenticationAlgo.ToString();
                    capTcp.SnmpV3Prop.AuthenticationPassword = cpTcpSNMPConnection.AuthenticationPassword;
                    capTcp.SnmpV3Prop.ContextName = cpTcpSNMPConnection.ContextName;
                    capTcp.SnmpV3Prop.EncryptionAlgorithm = cpTcpSNMPConnection.EncryptionAlgo.ToString();
                    capTcp.SnmpV3Prop.EncryptionPassword = cpTcpSNMPConnection.EncryptionPassword;
                    capTcp.SnmpV3Prop.UserName = cpTcpSNMPConnection.Username;
                }
                else
                {
                    // Cleared so SNMPv3 values from an earlier copy do not stay on settings that
                    // now have SNMPv3 disabled.
                    capTcp.SnmpV3Prop = null;
                }
                return;
            }


            var cpTcp = cpConnection as PrinterTcpipConnection;
            // Plain TCP carries no SNMPv3 data, so any earlier SnmpV3Prop is dropped.
            if(cpTcp != null)
            {
               ( capConnection as TcpConnectionSettings).Host = cpTcp.TcpIpAddress;
               (capConnection as TcpConnectionSettings).Port = cpTcp.TcpIpPort;
                (capConnection as TcpConnectionSettings).SnmpV3Prop = null;
                return;
            }

            var cpSpooler = cpConnection as PrinterSpoolerConnection;
            if(cpSpooler != null)
            {
                (capConnection as SpoolerConnectionSettings).Spooler = cpSpooler.Spooler;
                (capConnection as SpoolerConnectionSettings).PrinterICC = GetPrinterICC(cpSpooler);
                return;
            }
            
            var cpUsb = cpConnection as PrinterUSBConnection;
            if(cpUsb != null)
            {
                (capConnection as USBConnectionSettings).GUIName = cpUsb.Device.guiName;
                (capConnection as USBConnectionSettings).Port = cpUsb.Device.refName;
                (capConnection as USBConnectionSettings).SerialNo = cpUsb.Device.serialNo;
                (capConnection as USBConnectionSettings).VendorID = cpUsb.Device.vendorID;
                (capConnection as USBConnectionSettings).ProductID = cpUsb.Device.productID;
                return;
            }

            // Reached when the type passes the map check but fits none of the casts above, such as
            // a PrinterTcpIpSnmpV3Connection that is not the Http variant or a
            // PrinterTcpipConnection.
            throw new ArgumentException("Incompatible connection types");
        }

        private static string GetPrinterICC(PrinterSpoolerConnection fromSpooler)
        {
            // A non-empty CustomICC takes precedence over DefaultICC.
            string prnICC = string.IsNullOrEmpty(fromSpooler.CustomICC) ? fromSpooler.DefaultICC : fromSpooler.CustomICC;

            // Falls back to "Default RGB.icm" under the suite's app data when the chosen value
            // equals the Custom label or names no existing file; for example, an empty CustomICC
            // with a missing DefaultICC file gives the fallback path, which is not itself checked.
            if (prnICC == Resources.Custom || !System.IO.File.Exists(prnICC))
            {
                prnICC = System.IO.Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "Profiles_ICC", "Default RGB.icm");
            }
            return prnICC;
        }
    }
}
