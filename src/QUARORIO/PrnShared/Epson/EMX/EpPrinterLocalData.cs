using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Epson.EMX
{
    /// <summary>
    /// Response of the Epson dashboard request: the custom paper settings of the printer's banks, and
    /// per bank (index bank number - 1) the media print settings and the mechanical parameters.
    /// </summary>
    [Serializable]
    public class EpPrinterLocalData : CpResponseBase
    {
        private CpsList _cpsList;
        private List<MediaPrintSettings> _mpsCollection = new List<MediaPrintSettings>();
        private List<MechanicalParam> _mechanicalCollection = new List<MechanicalParam>();

        public CpsList CpsList
        {
            get { return _cpsList; }
            set { _cpsList = value; }
        }

        public List<MediaPrintSettings> MpsCollection
        {
            get { return _mpsCollection; }
            set { _mpsCollection = value; }
        }

        public List<MechanicalParam> MechanicalCollection
        {
            get { return _mechanicalCollection; }
            set { _mechanicalCollection = value; }
        }
    }
}
