/*
 * Holds page-level hardware settings for UJF-706 jobs: a media feed switch and amount in
 * millimetres, a UV curing mode and a custom UV intensity, and folds the last two into one
 * signed-byte value.
 */
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Mimaki.UJF706.CpAction
{
    public class MiCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
    {
        private MiUvMode _uvCuring = MiUvMode.Default;
        private int _uvIntensity = 60; // 60%

        private bool _mediaFeedActive;

        public bool MediaFeedActive
        {
            get { return _mediaFeedActive; }
            set { _mediaFeedActive = value; }
        }

        private double _mediaFeedAmountMm;

        public double MediaFeedAmountMm
        {
            get { return _mediaFeedAmountMm; }
            set { _mediaFeedAmountMm = value; }
        }

        public MiUvMode UvCuring
        {
            get { return _uvCuring; }
            set { _uvCuring = value; }
        }

        public int UvIntensity
        {
            get { return _uvIntensity; }

            set { _uvIntensity = value; }
        }

        /// <summary>
        /// Custom gives UvIntensity (the default 60 gives 60), Default gives -1 and any other mode
        /// 0; in an unchecked context an intensity above 127 wraps, so 200 becomes -56.
        /// </summary>
        [XmlIgnore]
        public sbyte UvCuringIntensity
        {
            get { return (sbyte)(UvCuring == MiUvMode.Custom ? UvIntensity :
                    UvCuring == MiUvMode.Default ? -1 : 0); 
            }
        }
    }
}
