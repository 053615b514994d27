/*
 * Wraps a MimakiStatusServer agent so the hardware status requests can read printer state, an
 * error code, ink levels and print area values from a Mimaki printer over USB.
 * EstablishStatusRequestConnection must run first: it picks a status device name, creates the
 * agent and initializes it. Every property except StatusDriver, Success and PrinterInfo
 * dereferences that agent. ReadStatus then refreshes the agent, after which the properties return
 * its current values. InkStatus and ErrorState are rebuilt from the agent on each get rather than
 * cached.
 */
using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Mimaki.Capabilities;
using System.Globalization;

namespace QUARORIO.PrnService.Driver.Mimaki.Status
{
    /// <summary>
    /// Class providing access to informations from MimakiStatusServer
    /// </summary>
    public class MiStatusServer
    {
        public enum MiStatusItemIdEnum
        {
            StatusVersion = 0,
            OperatingState = 1,
            CommunicationChannel = 2,
            InkType = 3,
            InkEmptyState = 4,
            InkCapacity = 5,
            InkRemaining = 6,
            PrintAreaWidht = 7,
            RemaninngMedia = 10
        }

        /// <summary>
        /// Created once by EstablishStatusRequestConnection and kept for the life of this object;
        /// null until that call.
        /// </summary>
        private MimakiStatusServer _agent;

        /// <summary>
        /// Once set, EstablishStatusRequestConnection keeps this name instead of matching a device
        /// again.
        /// </summary>
        private string _usbStatusDriver;

        /// <summary>
        /// Set only by ParseUsbInformationString; Success is true when it is zero, which is also
        /// its initial value.
        /// </summary>
        private int _usbStatus;

        private Dictionary<MiStatusItemIdEnum, string> _statusItems = new Dictionary<MiStatusItemIdEnum, string>();

        public string StatusDriver
        { 
            get { return _usbStatusDriver; }
            set { _usbStatusDriver = value; }
        }

        public int PrinterState
        {
            get
            {
                return this._agent.PrinterStatus;
            }
        }

        public int ErrorState
        {
            get
            {
                return this.ErrorRequest();
            }
        }

        public MiStatusInkStatus InkStatus
        {
            get
            {
                // Builds a new ink snapshot on every get, polling the agent for each of the ten
                // cartridge slots.
                return new MiStatusInkStatus(_agent);
            }
        }

        public int PaperWidth
        {
            get
            {
                return _agent.EffectivePrintWidth;
            }
        }

        public int PaperLength
        {
            get
            {
                return _agent.EffectivePrintLength;
            }
        }


        public int RightPrintRange
        {
            get
            {
                return _agent.RightPrintRange;
            }
        }

        public int LeftPrintRange
        {
            get
            {
                return _agent.LeftPrintRange;
            }
        }

        public int PrinterInfo
        {
            get
            {
                return 0;
            }
        }

        #region public methods

        public void EstablishStatusRequestConnection(string statusDriverName, ExecutionContextDual ctx)
        {
            // A cancelled context leaves the connection state untouched, so a later call can still
            // set it up.
            if(ctx.IsCancelled())
                return;            

            // Each step runs only if it has not been done yet, so repeated calls just retry the
            // missing parts, such as Init on an agent that is not activated.
            if (StatusDriver == null)
            {
                StatusDriver = this.MatchingUsbStatusDeviceName(statusDriverName);
            }

            // Create the agent.
            if (_agent == null)
            {
                _agent = new MimakiStatusServer(StatusDriver);
            }

            // Init the agent connection.
            if (_agent != null && !_agent.Activated)
            {
                _agent.Init();
            }
        } 

        public void ReadStatus()
        {
            // An agent that is not activated is not read, so the properties keep returning its
            // previously read values.
            if (_agent.Activated)
            {
                _agent.ReadStatus();
            }
        }

        public bool Success
        {
            get
            { return _usbStatus == 0;}

        }

        #endregion


        #region Extraced members


        #region privates methods

        /// <summary>
        /// The checks run in a fixed order and each match overwrites retValue, so the last matching
        /// condition wins. For example, heater status 2 together with head wiper status 1 yields 6;
        /// 0 means no condition matched.
        /// </summary>
        private short ErrorRequest()
        {
            short retValue = 0;

            if (this._agent.HeaterStatus == 2)
            {
                retValue = 2;
            }

            if (this._agent.WashingCartrtige == 2)
            {
                retValue = 3;
            }

            if (this._agent.WashingCartrtige == -1)
            {
                retValue = 4;
            }

            if (this._agent.WashingCartrtige == 1)
            {
                retValue = 5;
            }

            if (this._agent.HeadWiperStatus == 1)
            {
                retValue = 6;
            }

            return retValue;
        }

        private void ParseUsbInformationString(string usbInformation)
        {
            // Parses the string as hexadecimal, so "1A" gives 26, and only a string whose value is
            // zero makes Success true.
            _usbStatus = int.Parse(usbInformation, NumberStyles.HexNumber);
        }

        private string MatchingUsbStatusDeviceName(string usbConnectionDriverName)
        {
            System.Collections.Generic.List<string> usbStatusNames = new System.Collections.Generic.List<string>();

            usbStatusNames = MiUsbDeviceName.MiUsbStatusDeviceString();

            // The first device name is the fallback when no same-length name qualifies; an empty
            // list makes this index throw.
            string retUsbStatusName = usbStatusNames[0].ToString();

            // no matter which one is taken.
            if (usbStatusNames.Count == 1)
            {
                // With a single status device there is nothing to compare, so that name is taken
                // directly.
                _usbStatusDriver = retUsbStatusName;
                return retUsbStatusName;
            }

            // iterate the list and take the usb status driver
            // with the same length as the connection driver name
            // and the fewest differing characters
            int tempSimilarity = usbConnectionDriverName.Length;

            foreach (string usbName in usbStatusNames)
            {
                if (usbName.Length == usbConnectionDriverName.Length)
                {
                    int similarity = 0;
                    
                    System.Collections.IEnumerator nameIterator = usbName.GetEnumerator();
                    System.Collections.IEnumerator connectionDriverIterator = usbConnectionDriverName.GetEnumerator();
                    
                    while (nameIterator.MoveNext() && connectionDriverIterator.MoveNext())
                    {
                        // Each position where the characters differ adds one, so a lower score
                        // means a closer name.
                        if ((nameIterator.Current.ToString()).CompareTo(connectionDriverIterator.Current.ToString()) != 0)
                        {
                            similarity++;
                        }
                    }

                    if (similarity < tempSimilarity)
                    {
                        retUsbStatusName = usbName;
                        tempSimilarity = similarity;
                    }
                }
            }

            return retUsbStatusName;
        }

        #endregion
        #endregion
    }
}
