using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.SCPx300.Api;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// Serializable Epson Print Parameter 
    /// </summary>
    [XmlRoot(ElementName = "PrintMode", Namespace = "EpsonSCP")]
    public class EpPrintMode : PrintMode, ICapChannelConfig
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
                // Output channel count maps to the number of input channels the processing chain
                // feeds, for example 9 output channels take 5 inputs.
                int outputchannels = OutputChannels;
                switch (outputchannels)
                {

                    // Four output channels pass straight through as four inputs.
                    case 4: //Common CPULayer
                        return 4;
                    // Nine output channels are the only count that marks a QUARORIO print mode, as
                    // QuarorioPrintMode below also tests.
                    case 9: //QUARORIO driver        
                        return 5;  //CMYK+W+Varnish
                    // Any other output count, including 0 when unset, is treated as plain CMYK
                    // with 4 inputs.
                    default:
                        return 4; //CMYK
                }
            }
        }

        /// <summary>
        /// True if this is a QUARORIO print mode (ink canals)
        /// </summary>
        public override bool QuarorioPrintMode
        {
            // This must stay in step with the nine-channel case in InputChannels, since both
            // decide the same mode.
            get { return OutputChannels == 9; } //CP_COLOR5
        }


        /// <summary>
        /// Returns the required calibration type for this printmode
        /// </summary>
        public override ProfileExtensionType RequiredCaliType
        {
            get
            {
                // The checks run in order, so a nine-channel mode gets Calib5fG even if its name
                // also contains "quarorio driver".
                if (QuarorioPrintMode) //If new CP_COLOR6 this property has to be changed
                {
                    return ProfileExtensionType.Calib5fG;
                }
                else if (Name.ToLower().Contains("quarorio driver"))
                {
                    return ProfileExtensionType.Calib5fD;
                }

                // Any mode that neither has nine channels nor matches the name uses Calib5.
                return ProfileExtensionType.Calib5;
            }
        }
        /// <summary>
        /// The processing chain version
        /// </summary>
        /// <param name="forProofStyle">The required level of processing chains.</param>
        /// <returns></returns>
        public override int ProcessingChainVersion(ProofType forProofStyle)
        {
            // The same version is returned for every proof style.
            return 5;
        }

        /// <summary>
        /// The intended processing resolution from the HT points of the gradation
        /// </summary>
        /// <param name="forProofStyle">The proof style</param>
        /// <returns>The intended processing resolution</returns>
        public override double ProcessingResolutionDpi(ProofType forProofStyle)
        {
            // Only dot proofs in a QUARORIO mode use the halftone grid; for example HtResolutionH
            // 720 and HtResolutionV 1440 give 720 dpi.
            if (forProofStyle == ProofType.DotProof && QuarorioPrintMode)
            {
                return Math.Min(HtResolutionH, HtResolutionV);
            }
            // In every other case the smaller printing resolution is used, so 1440 by 720 also
            // gives 720 dpi.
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
            get
            {
                // With no ChannelConfig name set, callers get null instead of a file object.
                if (ChannelConfig != null)
                    return new ExternalFile(ChannelConfig);
                return null;
            }
        }

        /// <summary>
        /// The gradations to use in the profiling process.
        /// </summary>
        /// <param name="proofType">The proof type which is intended to be profiled</param>
        /// <returns>A list of external gradations</returns>
        public override System.Collections.Generic.List<ICapGradation> GetExternalGradations(ProofType proofType)
        {
            System.Collections.Generic.List<Gradation> grad = new System.Collections.Generic.List<Gradation>();
            // Only non-contone proofs in a QUARORIO mode use the dot-proof gradations; everything
            // else, including contone proofs in a QUARORIO mode, uses the contone set.
            if (proofType != ProofType.ContoneProof && QuarorioPrintMode)
            {
                grad = ExternalFiles.DotProofFiles.Gradations;
            }
            else
            {
                grad = ExternalFiles.ContoneFiles.Gradations;
            }
            // Converts the list to the interface type; each element is the same Gradation object,
            // not a copy.
            return grad.ConvertAll<ICapGradation>(grad1 => grad1);
        }

        /// <summary>
        /// The distortion file to use in the profiling process.
        /// </summary>
        /// <param name="proofType">The proof type which is intended to be profiled</param>
        /// <returns></returns>
        public override ICapExternalFile GetExternalDistortion(ProofType proofType)
        {
            // Non-QUARORIO modes take the contone distortion even for dot proofs, since they have
            // no dot-proof set of their own; other cases use the base class choice.
            if (!QuarorioPrintMode && proofType == ProofType.DotProof)
            {
                return ExternalFiles.ContoneFiles.Distortions;
            }
            return base.GetExternalDistortion(proofType);
        }
    }
}
