/*
 * Publishes a CP system over .NET Remoting through one lazily created host. Init hands over the
 * system and, while enabled, takes the port and enabled flag from the system's settings.
 * StartService then registers two TCP channels, exposing a CPRemoteStub under "CPRemote" on the
 * configurable port and a RemoteEnabler under "colorproof" on a fixed port. StopService tears both
 * down, stub side first. The shared _isRunning flag makes repeated starts or stops return at once,
 * and Init must run before StartService, which refuses to start without a system.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Collections;

using BasicTools.Logging;
using System.Windows.Forms;

using QUARORIO.CPTypes.System;
using QUARORIO.CP.Properties;

namespace QUARORIO.CP.RemoteCaliWizard
{
    [System.Runtime.InteropServices.ComVisible(false)]
    class RemoteCaliWizardHost
    {
        /// <summary>
        /// Created on first read of Instance and never replaced afterwards.
        /// </summary>
        private static RemoteCaliWizardHost _host;
        

        public static RemoteCaliWizardHost Instance
        {
            get 
            {
                if (_host == null)
                {
                    _host = new RemoteCaliWizardHost();
                }
                return _host; 
            }
        }
        

        #region private members
        private ICPSystem _cpSystem;
        private CPRemoteTypes.ICPRemote _proxy;
        private TcpChannel _channel;
        private CPRemote.IStubCtrl _stub;

        private TcpChannel _rcwTcpChan;
        private RemoteEnabler _remoteEnabler;


        private bool _isRunning;
        private int _rcwPort;
        /// <summary>
        /// Port that stays in effect when Enabled is already false at the time Init runs.
        /// </summary>
        private const int RCWPORT = 8110;

        /// <summary>
        /// Fixed port for the enabler channel; unlike _rcwPort it is never read from settings.
        /// </summary>
        private const int RCWENABLERPORT = 9999;
        private bool _enabled = true;
        private CPRemote.CPRemoteStub _remoteStub;
        #endregion

        #region ctor
        private RemoteCaliWizardHost()
        {
        }
        #endregion

        #region public methods
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _rcwPort = RCWPORT; 
                        
            // Settings are read only while enabled, so setting Enabled to false before Init keeps
            // port 8110 and leaves the flag false.
            if (Enabled)
            {
                _rcwPort = _cpSystem.DefaultRemoteCaliWizardSettings.RemoteCaliWizardPort;
                _enabled = _cpSystem.DefaultRemoteCaliWizardSettings.EnableRemoteCaliwizardSupport;
            }
        }


        public bool IsRunning
        {
            set { _isRunning = value; }
            get { return _isRunning; }
        }

        public int RcwPort
        {
            set { _rcwPort = value; }
            get { return _rcwPort; }
        }

        public bool Enabled
        {
            set { _enabled = value; }
            get { return _enabled; }
        }

        public CPRemote.CPRemoteStub CPRemoteStub
        {
            get { return _remoteStub; }
        }

        /// <summary>
        /// Returns false when Init has not supplied a system or the host is disabled, and true
        /// without work when already running.
        /// </summary>
        public bool StartService()
        {
            if (_cpSystem == null)
            {
                return false;
            }

            if (!Enabled)
            {
                return false;
            }

            if (_isRunning)
            {
                return true;
            }

            try
            {

                // Loads any remoting configuration from the application's config file, with
                // ensureSecurity passed as false.
                RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false); 
                // A true result for non-local callers means remote clients get no exception
                // details, so this is only logged.
                if (RemotingConfiguration.CustomErrorsEnabled(false))
                {
                    string msg =
                        "Application configuration file does not contain the customErrors mode=off line. Exceptions will not be sent to remote callers.";
                    Logging.LogMessage(msg);
                }

                // Set before any channel is registered so that StopService, called from the catch
                // block, runs its teardown instead of returning early.
                _isRunning = true;

                IDictionary props = new Hashtable();
                props["port"] = _rcwPort;
                // The name carries the port, for example "tcp8110", so the two channels registered
                // here get distinct names.
                props["name"] = "tcp" + _rcwPort;
                _channel = new TcpChannel(props, null, null);
                ChannelServices.RegisterChannel(_channel, false);

                _remoteStub = new CPRemote.CPRemoteStub(_cpSystem);
                RemotingServices.Marshal(_remoteStub, "CPRemote");
                _proxy = _remoteStub;

                if (_proxy == null)
                {
                    throw new Exception();
                }

                // Stays null if the stub does not implement IStubCtrl, in which case StopService
                // neither disconnects nor cleans it up.
                _stub = _proxy as CPRemote.IStubCtrl;

                IDictionary enablerProps = new Hashtable();
                enablerProps["port"] = RCWENABLERPORT;
                enablerProps["name"] = "tcp" + RCWENABLERPORT;
                _rcwTcpChan = new TcpChannel(enablerProps, null, null);
                ChannelServices.RegisterChannel(_rcwTcpChan, false);

                _remoteEnabler = new RemoteEnabler(_cpSystem);
                RemotingServices.Marshal(_remoteEnabler, "colorproof");

            }
            catch (Exception exc)
            {
                // Any failure is shown to the user and logged, and the partly registered channels
                // and objects are torn down before returning false.
                MessageBox.Show(exc.Message, Resources.RCW_State_Disabled_StatusMsg, MessageBoxButtons.OK,
                       MessageBoxIcon.Exclamation);
                Logging.LogException(exc);
                StopService();
                return false;
            }
            return true;
        }

        public bool StopService()
        {
            if (!_isRunning)
            {
                return true;
            }

            _isRunning = false;

            try
            {

                if (null != _stub)
                {
                    // Stops serving the stub to remote callers before asking it to clean up.
                    RemotingServices.Disconnect((MarshalByRefObject)(_stub as CPRemote.CPRemoteStub));
                    if (!_stub.CleanUp())
                    {
                        // Returns early with the main channel still registered and the enabler
                        // untouched, while _isRunning is already false.
                        return false;
                    }
                }
                if (_channel != null)
                {
                    ChannelServices.UnregisterChannel(_channel);
                }
                
                _stub = null;
                _proxy = null;
                _channel = null;

            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
 

            // Kept in its own try block so the enabler is still released when the stub teardown
            // threw.
            try
            {
                if (_remoteEnabler != null)
                {
                    RemotingServices.Disconnect((MarshalByRefObject)_remoteEnabler);
                }

                if (_rcwTcpChan != null)
                {
                    ChannelServices.UnregisterChannel(_rcwTcpChan);
                }

                _remoteEnabler = null;
                _rcwTcpChan = null;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            // Reports true even when exceptions were logged during either teardown block.
            return true;
        }
        #endregion
    }
}
