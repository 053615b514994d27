/*
 * Holds one set of calibration values as plain settable properties: two GUID identifiers and four
 * strings. It has no logic of its own. QuarorioLoadBalancingData keeps several of these in
 * separate ranked slots and picks one as the final choice.
 */
using System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.ExportImport.RemoteProofingLoadingBalancing
{
    /// <summary>
    /// Without an access modifier, this class is internal to its assembly.
    /// </summary>
    class CalibrationData
    {
        /// <summary>
        /// Until a caller sets them, both IDs stay Guid.Empty and all four strings stay null. The
        /// setters do no validation, so any value, including null, is kept as given.
        /// </summary>
        private Guid _caliContainerID;
        private Guid _caliContainerBindingID;
        private string _calibration;
        private string _printerICC;
        private string _hardware;
        private string _settings;

        public Guid CaliContainerID
        {
            get
            {
                return _caliContainerID;
            }
            set
            {
                _caliContainerID = value;
            }
        }

        public Guid CaliContainerBindingID
        {
            get
            {
                return _caliContainerBindingID;
            }
            set
            {
                _caliContainerBindingID = value;
            }
        }

        public string Calibration
        {
            get
            {
                return _calibration;
            }
            set
            {
                _calibration = value;
            }
        }

        public string PrinterICC
        {
            get
            {
                return _printerICC;
            }
            set
            {
                _printerICC = value;
            }
        }

        public string Hardware
        {
            get
            {
                return _hardware;
            }
            set
            {
                _hardware = value;
            }
        }

        public string Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
            }
        }
    }
}
