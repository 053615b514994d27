/*
 * Describes one SCPx500 print mode as read from the EpsonSCP model XML and derives processing
 * values from it. The output channel count drives most of its behaviour: a count of 11 makes
 * QuarorioPrintMode true, and that flag selects the calibration type, the resolution used for dot
 * proofs, and the external gradation and distortion files. The resolution and channel overrides
 * only pass through to the base class, so that their XML elements sit in the PrnTypes namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
	[XmlRoot(ElementName = "PrintMode", Namespace = "EpsonSCP")]
	public class EpPrintMode : QUARORIO.PrnShared.Printer.PrintMode, ICapChannelConfig
	{
		#region IEpPrintModel Members
		private int _htResolutionH;
		private int _htResolutionV;
		private EpDotSize _dotSize;
		private int _printModeNo;

		[XmlElement(Namespace = "EpsonSCP")]
		public EpMicroWeave[] MicroWeave;

		private bool _photoBlack;

		public string ChannelConfig;

		#endregion
		public EpPrintMode()
		{

		}
		[XmlElement(Namespace = "PrnTypes")]
		public override int OutputChannels
		{
			get
			{
				return base.OutputChannels;
			}
			set
			{
				base.OutputChannels = value;
			}
		}
		[XmlElement(Namespace = "PrnTypes")]
		public override int HorizontalResolution
		{
			get
			{
				return base.HorizontalResolution;
			}
			set
			{
				base.HorizontalResolution = value;
			}
		}
		[XmlElement(Namespace = "PrnTypes")]
		public override int VerticalResolution
		{
			get
			{
				return base.VerticalResolution;
			}
			set
			{
				base.VerticalResolution = value;
			}
		}

		/// <summary>
		/// Maps output channels to input channels: 4 gives 4, 11 gives 7, and any other count also
		/// gives 4.
		/// </summary>
		public override int InputChannels
		{
			get
			{
				switch (this.OutputChannels)
				{
					case 4:
						return 4;
					case 11:
						return 7;
					default:
						return 4; 
				}
			}
		}

		public override bool QuarorioPrintMode
		{
			get
			{
				return this.OutputChannels == 11;
			}
		}

		/// <summary>
		/// Checked in order: an 11-channel mode gives EPL2; otherwise a name containing "quarorio
		/// driver" in any letter case gives OEMGMGDriver; anything else gives OEM.
		/// </summary>
		public override ProfileExtensionType RequiredCaliType
		{
			get
			{
				if (this.QuarorioPrintMode)
					return ProfileExtensionType.EPL2;
				else if (this.Name.ToLower().Contains("quarorio driver"))
					return ProfileExtensionType.OEMGMGDriver;
				else
					return ProfileExtensionType.OEM;
			}
		}

		public override int ProcessingChainVersion(ProofType forProofStyle)
		{
			return 5;
		}

		/// <summary>
		/// Only a dot proof with QuarorioPrintMode uses the HtResolution pair, so HtResolutionH 720
		/// and HtResolutionV 360 give 360; every other case takes the smaller of
		/// HorizontalResolution and VerticalResolution.
		/// </summary>
		public override double ProcessingResolutionDpi(ProofType forProofStyle)
		{
			if (forProofStyle == ProofType.DotProof && this.QuarorioPrintMode)
                return Math.Min(this.HtResolutionH, this.HtResolutionV);
			else
                return Math.Min(this.HorizontalResolution, this.VerticalResolution);
		}

		#region IEpPrintModel Members

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtResolutionH
		{
			get { return _htResolutionH; }
			set { _htResolutionH = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int HtResolutionV
		{
			get { return _htResolutionV; }
			set { _htResolutionV = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public EpDotSize DotSize
		{
			get { return _dotSize; }
			set { _dotSize = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public int PrintModeNo
		{
			get { return _printModeNo; }
			set { _printModeNo = value; }
		}

		[XmlElement(Namespace = "EpsonSCP")]
		public bool PhotoBlack
		{
			get { return _photoBlack; }
			set { _photoBlack = value; }
		}

		/// <summary>
		/// Not serialized; each read wraps the serialized ChannelConfig field in a new
		/// ExternalFile, or returns null when that field is null.
		/// </summary>
		[XmlIgnore]
		public ICapExternalFile ConfigFile
		{
			get 
			{
				if (ChannelConfig != null)
				{
					return new ExternalFile(ChannelConfig);
				}
				return null;
			}
		}

		#endregion

		/// <summary>
		/// replaces the ConfigFile element
		/// </summary>
		/// <param name="proofType"></param>
		/// <returns></returns>
		public override List<ICapGradation> GetExternalGradations(ProofType proofType)
		{
			List<Gradation> gradations = new List<Gradation>();

			// Contone proofs, and any proof when QuarorioPrintMode is false, use the contone
			// gradations; only a dot proof with QuarorioPrintMode true uses the dot proof set.
			if (proofType == ProofType.ContoneProof || !this.QuarorioPrintMode)
				gradations = ExternalFiles.ContoneFiles.Gradations;
			else
				gradations = ExternalFiles.DotProofFiles.Gradations;

			return gradations.ConvertAll<ICapGradation>(delegate(Gradation grad) { return grad; });
		}

		public override ICapExternalFile GetExternalDistortion(ProofType proofType)
		{
			// A dot proof with QuarorioPrintMode false takes the contone distortion file; every
			// other combination uses the base class result.
			if (!this.QuarorioPrintMode && proofType == ProofType.DotProof)
				return ExternalFiles.ContoneFiles.Distortions;
			else
				return base.GetExternalDistortion(proofType);
		}
	}
}
