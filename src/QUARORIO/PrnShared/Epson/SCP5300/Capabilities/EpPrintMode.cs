using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Epson.SCP5300.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
    /// <summary>
    /// Serializable Epson Print Parameter 
    /// </summary>
    [XmlRoot(ElementName = "PrintMode", Namespace = "EpsonSCP")]
    public class EpPrintMode : PrintMode, ICapChannelConfig, IEpHtmSallyPrintMode
    {
        #region member variables
        int _htResolutionH;
        int _htResolutionV;
        EpDotSize _dotSize;
        int _printModeNo;

        // Optional members:
        [XmlElement(Namespace = "EpsonSCP")]
        public EpMicroWeave[] MicroWeave = null;
        bool _photoBlack = false;
        public string ChannelConfig = null;
        #endregion

        /// <summary>
        /// Empty Constructor 
        /// </summary>
        public EpPrintMode()
        {
        }

        #region quarorio extension access

        /// <summary>
        /// The Channel Count which this printer is intended to support for the current print operation (non profiling)
        /// </summary>
        [XmlElement(Namespace = "PrnTypes")]
        public override int OutputChannels
        {
            get { return base.OutputChannels; }
            set { base.OutputChannels = value; }
        }

        /// <summary>
        /// The horizontal resolution
        /// </summary>
        [XmlElement(Namespace = "PrnTypes")]
        public override int HorizontalResolution
        {
            get { return base.HorizontalResolution; }
            set { base.HorizontalResolution = value; }
        }

        /// <summary>
        /// The vertical resolution
        /// </summary>
        [XmlElement(Namespace = "PrnTypes")]
        public override int VerticalResolution
        {
            get { return base.VerticalResolution; }
            set { base.VerticalResolution = value; }
        }
        #endregion


        #region ICap Printmode Members

        /// <summary>
        /// The input channel count
        /// </summary>
        public override int InputChannels
        {
            get
            {
                // Eleven output channels take 7 inputs; 4 passes through; any other count,
                // including 0, is treated as CMYK with 4.
                int outputchannels = OutputChannels;
                switch (outputchannels)
                {
                    case 4:
                        return 4;
                    case 11:
                        return 7;
                    default:
                        return 4; //CMYK
                }
            }
        }

        /// <summary>
        /// This driver has no QUARORIO print modes
        /// </summary>
        public override bool QuarorioPrintMode
        {
            // Always false here, so every QUARORIO branch below is skipped and the contone files
            // are used.
            get { return false; }
        }

        /// <summary>
        /// Returns the required calibration type for this printmode
        /// </summary>
        public override ProfileExtensionType RequiredCaliType
        {
            // Calib5 for every mode on this driver.
            get { return ProfileExtensionType.Calib5; }
        }

        /// <summary>
        /// The processing chain version
        /// </summary>
        /// <param name="forProofStyle">The required level of processing chains.</param>
        /// <returns></returns>
        public override int ProcessingChainVersion(ProofType forProofStyle)
        {
            return 5;
        }

        /// <summary>
        /// The intended processing resolution from the HT points of the gradation
        /// </summary>
        /// <param name="forProofStyle">The proof style</param>
        /// <returns>The intended processing resolution</returns>
        public override double ProcessingResolutionDpi(ProofType forProofStyle)
        {
            // QuarorioPrintMode is always false here, so this returns the smaller printing
            // resolution, for example 720 for 1440 by 720.
            if (forProofStyle == ProofType.DotProof && QuarorioPrintMode)
            {
                return Math.Min(HtResolutionH, HtResolutionV);
            }
            return Math.Min(HorizontalResolution, VerticalResolution);
        }

        #endregion

        #region Epson extension access

        /// <summary>
        /// Default driver horizontal HT resolution
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public int HtResolutionH
        {
            set { _htResolutionH = value; }
            get { return _htResolutionH; }
        }

        /// <summary>
        /// Default driver vertical HT resolution
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public int HtResolutionV
        {
            set { _htResolutionV = value; }
            get { return _htResolutionV; }
        }

        /// <summary>
        /// Default driver dot size
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public EpDotSize DotSize
        {
            set { _dotSize = value; }
            get { return _dotSize; }
        }

        /// <summary>
        /// Default driver print mode number
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public int PrintModeNo
        {
            set { _printModeNo = value; }
            get { return _printModeNo; }
        }

        /// <summary>
        /// The combined micro weave flags
        /// </summary>
        /// <returns>All micro weave values or'ed together</returns>
        public int GetMicroWeave()
        {
            // Combines the flags with OR; with a null or empty array the result is 0. For example,
            // values 1 and 4 give 5.
            int microWeave = 0;
            if (MicroWeave != null)
            {
                foreach (EpMicroWeave weave in MicroWeave)
                {
                    microWeave |= (int)weave;
                }
            }
            return microWeave;
        }

        /// <summary>
        /// Default driver photo black value
        /// </summary>
        [XmlElement(Namespace = "EpsonSCP")]
        public bool PhotoBlack
        {
            set { _photoBlack = value; }
            get { return _photoBlack; }
        }

        #endregion

        /// <summary>
        /// The associated quarorio printing channel config file
        /// </summary>
        [XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            // Null when no ChannelConfig name is set.
            get
            {
                if (ChannelConfig != null)
                    return new ExternalFile(ChannelConfig);
                return null;
            }
        }

        /// <summary>
        /// The color mode of this print mode
        /// </summary>
        [XmlIgnore]
        public EpColorModeEnum ColorMode
        {
            // Always colour mode; this value is not read from the file.
            get { return EpColorModeEnum.Color; }
        }

        /// <summary>
        /// True if metallic ink is used
        /// </summary>
        public bool HasMetallic
        {
            // Always false for this print mode.
            get { return false; }
        }

        /// <summary>
        /// The gradations to use in the profiling process.
        /// </summary>
        /// <param name="proofType">The proof type which is intended to be profiled</param>
        /// <returns>A list of external gradations</returns>
        public override List<ICapGradation> GetExternalGradations(ProofType proofType)
        {
            List<Gradation> grad = new List<Gradation>();
            // Because QuarorioPrintMode is false, every proof type gets the contone gradations.
            if (proofType != ProofType.ContoneProof && QuarorioPrintMode)
            {
                grad = ExternalFiles.DotProofFiles.Gradations;
            }
            else
            {
                grad = ExternalFiles.ContoneFiles.Gradations;
            }
            return grad.ConvertAll<ICapGradation>(grad1 => grad1);
        }

        /// <summary>
        /// The distortion file to use in the profiling process.
        /// </summary>
        /// <param name="proofType">The proof type which is intended to be profiled</param>
        /// <returns></returns>
        public override ICapExternalFile GetExternalDistortion(ProofType proofType)
        {
            // Dot proofs take the contone distortion; every other proof type uses the base class
            // choice.
            if (!QuarorioPrintMode && proofType == ProofType.DotProof)
            {
                return ExternalFiles.ContoneFiles.Distortions;
            }
            return base.GetExternalDistortion(proofType);
        }
    }
}
