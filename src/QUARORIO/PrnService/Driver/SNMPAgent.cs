/*
 * SNMP GET clients for reading single values from a device. SNMPAgentBase parses the IP address
 * and picks the port, 161 when none is given. It also sets OctetString's default encoding to code
 * page 28591 for the whole process each time any agent is built. SNMPAgent sends version 1 or 2
 * requests with a community string. SNMPAgentV3 discovers the engine first, then sends an
 * authenticated, encrypted request from the given user properties. SNMPObject holds an OID and
 * keeps the first value read through any agent.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Text;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using BasicTools.Logging;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver
{
    /// <summary>
    /// Community-based agent; both community strings default to "public" and only the read
    /// community is sent by GetValue.
    /// </summary>
    public class SNMPAgent : SNMPAgentBase
    {   
        public IPEndPoint GetIpReceiver()
        {
            return _receiver;
        }

        public string GetCommunityRead()
        {
            return _communityRead;
        }

        public string GetCommunityWrite()
        {
            return _communityWrite;
        }

        public int GetPortNr()
        {
            return _portNumber;
        }
        /// <summary>
        /// Version 1 on the default port, since -1 becomes 161.
        /// </summary>
        public SNMPAgent(string ipAdress)
            : this(ipAdress, -1)
        {
            _versionCode = VersionCode.V1;
        }

        public SNMPAgent(string ipAdress, VersionCode versionCode)
            : this(ipAdress, -1)
        {
            _versionCode = versionCode;
        }

        string _communityRead = "public";
        string _communityWrite = "public";

        /// <summary>
        /// Version 1 on the given port; a negative port still means 161.
        /// </summary>
        public SNMPAgent(string ipAdress, int portNumber)
            :base(ipAdress, portNumber)
        {
            _versionCode = VersionCode.V1;            
        }

        /// <summary>
        /// Asks for one OID and returns the first returned variable's data as text. Every exception
        /// is logged and then rethrown, and a timeout logs the timeout used.
        /// </summary>
        public override string GetValue(SNMPObject snmpObject, int msTimeOut)
        {
            try
            {
                List<Variable> vList = new List<Variable>();
                Variable v = new Variable(new ObjectIdentifier(snmpObject.OID));
                vList.Add(v);
                var receivedValue = Messenger.Get(_versionCode, _receiver, new OctetString(GetCommunityRead()), vList, msTimeOut);
                return receivedValue[0].Data.ToString();
            }
            catch (Lextm.SharpSnmpLib.Messaging.TimeoutException)
            {
                Logging.Log(String.Format("SNMPAgent experienced timeout trying retrieve SNMP object. ({0} ms)", msTimeOut));
                throw;
            }
            catch (Lextm.SharpSnmpLib.SnmpException snmpE)
            {
                Logging.LogException(snmpE);
                throw;
            }

            catch (System.Net.Sockets.SocketException se)
            {
                Logging.LogException(se);
                throw;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                throw;
            }
        }
    }

    public abstract class SNMPAgentBase
    {
        #region Variables
        protected readonly IPEndPoint _receiver;
        protected VersionCode _versionCode;        
        #endregion

        public abstract string GetValue(SNMPObject snmpObject, int msTimeOut);


        #region Constructor
        protected readonly int _portNumber = -1;

        public SNMPAgentBase(string ipAdress, int portNumber)
        {
            this._portNumber = portNumber;
            _receiver = IniIpAdress(ipAdress);
            // A static setting, so it affects all OctetString values in the process, not just this
            // agent's.
            OctetString.DefaultEncoding = System.Text.Encoding.GetEncoding(28591);
        }

        /// <summary>
        /// (SNMP uses by default port 161)
        /// </summary>
        private IPEndPoint IniIpAdress(string ipAdress)
        {
            IPAddress ip;
            if (!IPAddress.TryParse(ipAdress, out ip))
                throw new Exception("Cannot parse IP adress");

            // Only negative ports map to 161; -1 gives 161, 1161 stays 1161 and 0 stays 0.
            return new IPEndPoint(ip, this._portNumber < 0 ? 161 : this._portNumber);
        }
        #endregion
    }

    /// <summary>
    /// Version 3 agent; the user name, context, passwords and algorithm names all come from the
    /// SNMPV3Properties given at construction.
    /// </summary>
    public class SNMPAgentV3 : SNMPAgentBase
    {
        #region  Variables
        private readonly SNMPV3Properties _properties;
        #endregion

        #region Constructor

        /// <calls>Base constructor</calls>
        /// <seealso cref="SNMPAgent"/>
        public SNMPAgentV3(SNMPV3Properties properties, String ipAddress, int port)
            : base(ipAddress, port)
        {
            this._properties = properties;
            this._versionCode = VersionCode.V3;
        }
        #endregion

        /// <summary>
        /// Each call does a fresh discovery, so one value costs two round trips, each limited by
        /// msTimeOut.
        /// </summary>
        public override string GetValue(SNMPObject snmpObject, int msTimeOut)
        {
            //Discover the Agent Engine ID and time information
            Discovery snmpDiscovery = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu);
            ReportMessage report;
            try
            {
                // The discovery report carries the engine data the request message is built from
                // below.
                report = snmpDiscovery.GetResponse(msTimeOut, _receiver);
            }
            catch(Lextm.SharpSnmpLib.Messaging.TimeoutException toE)
            {
                Logging.LogException(toE);
                throw toE;
            }

            //Create the known variables
            OctetString privacyPassword;//Encryption password
            OctetString userName;//Authentification user name
            OctetString authenticationPasswordEncoded;//Authentification password
            OctetString contextName;//Authentification domen

            //Initializing the variables
            userName    = new OctetString(_properties.UserName);
            contextName = new OctetString(_properties.ContextName);
            privacyPassword = new OctetString(_properties.EncryptionPassword);
            authenticationPasswordEncoded = new OctetString(_properties.AuthenticationPassword);

            //Selecting the appropriate encription algorithm
            IAuthenticationProvider auth = null;
            // Case-sensitive match: any name containing "SHA" gives SHA1, anything else MD5.
            if (_properties.AuthenticationAlgorithm.Contains("SHA"))
            {
                auth = new SHA1AuthenticationProvider(authenticationPasswordEncoded);
            }
            else
            {
                auth = new MD5AuthenticationProvider(authenticationPasswordEncoded);
            }
            IPrivacyProvider priv = null;
            // Any name containing "DES" gives DES, anything else AES; both depend on the
            // authentication provider chosen above.
            if (_properties.EncryptionAlgorithm.Contains("DES"))
            {
                priv = new DESPrivacyProvider(privacyPassword, auth);
            }
            else
            {
                priv = new AESPrivacyProvider(privacyPassword, auth);
            }

            //Preparing a new message of the SNMP type
            GetRequestMessage requestMessage;
            try
            {
                requestMessage = new GetRequestMessage(VersionCode.V3, Messenger.NextMessageId, Messenger.NextRequestId, userName, contextName, new List<Variable> { new Variable(new ObjectIdentifier(snmpObject.OID)) }, priv,
                                                            Messenger.MaxMessageSize, report);
            }
            catch (Exception exc)
            {
                throw exc;
            }

            // Send a message by using the SNMP and printers IP address on the wait for the answer
            ISnmpMessage response;
            try
            {
                response = requestMessage.GetResponse(msTimeOut, _receiver);
            }
            catch (Lextm.SharpSnmpLib.Messaging.TimeoutException toE)
            {
                throw toE;
            }

            //Check the answer for correctness
            if (response.Pdu().ErrorStatus.ToInt32() != 0)
            {
                throw new Exception("INVALID_RESPONSE_FORMAT");
            }

            // A first variable under this OID prefix is reported as an authentication failure
            // instead of a value.
            if (response.Pdu().Variables[0].Id.ToString().Contains("1.3.6.1.6.3.15.1.1"))
            {
                throw new Exception("SNMP_AUTHETICATION_FAILED");
            }

            //returns value at an SNMP packet
            return response.Pdu().Variables[0].Data.ToString();
        }
    }
    /// <summary>
    /// This class is responsible for represent an SNMP object and return its value 
    /// first time when call the GetSimpleValue method    
    /// </summary>
    public class SNMPObject
    {
        string _oid;
        string _value;

        public SNMPObject(String oid)
        {
            _oid = oid;
        }

        /// <summary>
        /// Snmp object id
        /// </summary>
        public string OID
        {
            get { return _oid; }
        }

        /// <summary>
        /// object value. IMPORTANT: If you lost const SNMP_TIMEOUT
        /// because of the timeout exception, maybe it is because of this variable
        /// Have a look to retrieve and save the values not through this property, but
        /// in StatusCode object , always save different status
        /// </summary>
        public string GetSimpleValue(SNMPAgentBase agent, int timeout)
        {
            // Only a successful read is cached. After a failure _value stays null and the next
            // call tries again. Once cached, later calls return the stored text whatever agent or
            // timeout they pass.
            if (_value == null)
                try
                {
                    _value = agent.GetValue(this, timeout);
                }
                catch (Exception)
                {
                    throw;
                }
            
            return _value;
        }
    }
}
