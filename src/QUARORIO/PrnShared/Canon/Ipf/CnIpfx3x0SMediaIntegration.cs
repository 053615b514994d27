/*
 * Defines an empty status-request action and the response that carries the loaded-media status and
 * the custom paper list.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.CP.Printer;
using FileIO = System.IO.File;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    [Serializable]
    public class CnMediaIntegrationRequest : CpActionBase, IcpStatusRequest
    {
    }

    [Serializable]
    public class CnMediaIntegration : CpResponseBase
    {
        LoadedMediaStatus _mediaStatus;

        public LoadedMediaStatus MediaStatus
        {
            get => _mediaStatus;
            set
            {
                _mediaStatus = value;
                // Raises the notification under the name MediaIntegrationStatus, and does so on
                // every set, even when the value is unchanged.
                base.OnPropertyChanged("MediaIntegrationStatus");
            }
        }

        private List<CnPaper> _customPapers;

        public List<CnPaper> CustomPapers
        {
            get => _customPapers;
            set
            {
                // Only replacing the list notifies; adding to it or removing from it does not.
                _customPapers = value;
                base.OnPropertyChanged("CustomPapers");
            }
        }
    }
}
