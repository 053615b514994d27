/*
 * Runs the pairing exchange. From the session's region code it resolves the deliver and container
 * server addresses, then sends a CpPairingStartup carrying the serial number, the assembly version
 * and the pairing code. On a successful result it stores the returned user name and password
 * together with both addresses, and clears the stored pairing code. It then reloads the settings
 * into the session and queues a startup task.
 */
using System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network;
using QUARORIO.Cz.Network.Data;
using QUARORIO.Cz.Publisher.Dispatcher;

namespace QUARORIO.Cz.Publisher.Controller
{
    class CzSubControllerPairing
        : CzSubControllerBase<CzStartupTask>
    {
        /// <summary>
        /// This field and _deliverAddress carry the addresses resolved in Preprocessing over to
        /// Postprocessing, so both hooks must run on the same instance.
        /// </summary>
        string _containerServerAddress;

        protected override bool Preprocessing(CzStartupTask czDispatcherTask)
        {
            string regionCode = Environment.VirtualSession.CzAutenticationData.GalvaFenRegionCode;
            _deliverAddress = GalvaFenAddresses.GetDeliverAddress(regionCode);
            _containerServerAddress = GalvaFenAddresses.GetContainerServerAddress(regionCode);
            // The deliver address is also written into the session's authentication data right
            // away, before any reply arrives.
            Environment.VirtualSession.CzAutenticationData.GalvaFenServerName = _deliverAddress;
            _dataObject = new CpPairingStartup();
            ((CpPairingStartup)_dataObject).ColorProofSerialNumber = Environment.JCSystem.ProductInfo.SerialNumber;
            ((CpPairingStartup)_dataObject).ColorProofVersion = CzSubControllerStartup.GetVersion();
            ((CpPairingStartup)_dataObject).PairingCode = Environment.VirtualSession.CzAutenticationData.GalvaFenPairingCode;
            return base.Preprocessing(czDispatcherTask);
        }

        protected override bool Postprocessing(CzStartupTask czDispatcherTask, CzResultData result)
        {
            // Any result other than success stops here, leaving the stored settings and the
            // pairing code unchanged.
            if (result.Result != CzResult.Success)
            {
                return false;
            }
            // The successful result is read as a CzUserVerification to obtain the user name and
            // password that get stored.
            var user = result as CzUserVerification;

            Environment.JCSystem.DbGUI.Entities.GalvaFen.SetSetting("GalvaFenServerUserName", user.Username);
            Environment.JCSystem.DbGUI.Entities.GalvaFen.SetSetting("GalvaFenServerPassword", user.Password);
            Environment.JCSystem.DbGUI.Entities.GalvaFen.SetSetting("GalvaFenServerName", _deliverAddress);
            Environment.JCSystem.DbGUI.Entities.GalvaFen.SetSetting("GalvaFenContainerServerName", _containerServerAddress);
            Environment.JCSystem.DbGUI.Entities.GalvaFen.SetSetting("GalvaFenServerPairingCode", string.Empty);
            GalvaFenSettings settings;
            // The settings are read back after all the writes, so the session is reset from the
            // stored values; only then is the startup task queued.
            Environment.JCSystem.DbGUI.Entities.GalvaFen.GetSettings(out settings);
            Environment.VirtualSession.ResetSettings(settings);
            Environment.Dispatcher.AddStartupTask();
            return base.Postprocessing(czDispatcherTask, result);
        }

        public override string ToString()
        {
            return "Pairing";
        }

        string _deliverAddress = String.Empty;
    }
}
