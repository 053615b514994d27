using System;
using QUARORIO.CP.Printer;

namespace QUARORIO.Printers
{
    /// <summary>
    /// The SNMPv3 settings a printer's status connection was built with. A printer compares them
    /// with its current connection to find out whether the status connection must be rebuilt.
    /// A new instance holds empty settings.
    /// </summary>
    public class SnmpProperties
    {
        private string _userName = string.Empty;
        private PrinterTcpIpSnmpV3Connection.AuthenticationAlgorithm _authAlgo;
        private string _authenticationPassword = string.Empty;
        private PrinterTcpIpSnmpV3Connection.EncryptionAlgorithm _encryptionAlgo;
        private string _encryptionPassword = string.Empty;
        private string _contextName = string.Empty;

        /// <summary>
        /// 0 if the connection holds the same SNMPv3 settings (null and empty strings count as
        /// equal), otherwise the result of the first setting that differs.
        /// </summary>
        public int CompareTo(PrinterTcpIpSnmpV3Connection connection)
        {
            int result = String.CompareOrdinal(_userName, connection.Username ?? string.Empty);
            if (result == 0)
                result = _authAlgo.CompareTo(connection.AuthenticationAlgo);
            if (result == 0)
                result = String.CompareOrdinal(_authenticationPassword, connection.AuthenticationPassword ?? string.Empty);
            if (result == 0)
                result = _encryptionAlgo.CompareTo(connection.EncryptionAlgo);
            if (result == 0)
                result = String.CompareOrdinal(_encryptionPassword, connection.EncryptionPassword ?? string.Empty);
            if (result == 0)
                result = String.CompareOrdinal(_contextName, connection.ContextName ?? string.Empty);
            return result;
        }
    }
}
