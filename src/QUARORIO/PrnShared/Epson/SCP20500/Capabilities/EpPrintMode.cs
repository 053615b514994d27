using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.SCP20500.Capabilities
{
	/// <summary>
	/// Print mode read from the capabilities XML; the resolution and channel elements use the
	/// PrnTypes namespace.
	/// </summary>
	[XmlRoot(ElementName="PrintMode", Namespace="EpsonSCP")]
	public class EpPrintMode : Printer.PrintMode, ICapChannelConfig, IEpHtmSallyPrintMode
	{
		#region private fields
		
		private int _htResolutionH;
		private int _htResolutionV;
		private EpDotSize _dotSize;
		private int _printModeNo;
		/// <summary>
		/// Flags that GetMicroWeave combines with OR.
		/// </summary>
		[XmlElement(Namespace="EpsonSCP")]
		public EpMicroWeave[] MicroWeave;
		
		/// <summary>
		/// Flag to activate PhotoBlack inkset
		/// There can be only one of PhotoBlack OR Matte inkset
		/// </summary>
		private bool _photoBlack = false;
		
		/// <summary>
		/// Path of the channel configuration file. When it is null, ConfigFile returns null.
		/// </summary>
		public string ChannelConfig = null;
		
		#endregion
		
		#region public properties
		
		public EpPrintMode()
		{
		}
		
		[XmlElement(Namespace="PrnTypes")]
		public override int OutputChannels
		{
			get { return base.OutputChannels; }
			set { base.OutputChannels = value; }
		}
		
		[XmlElement(Namespace="PrnTypes")]
		public override int HorizontalResolution
		{
			get { return base.HorizontalResolution; }
			set { base.HorizontalResolution = value; }
		}
		
		
		[XmlElement(Namespace="PrnTypes")]
		public override int VerticalResolution
		{
			get { return base.VerticalResolution; }
			set { base.VerticalResolution = value; }
		}
		
		/// <summary>
		/// Maps output channels to input channels: 11 gives 7, and 4 or any other count gives 4.
		/// </summary>
		public override int InputChannels
		{
			get
			{
				switch (OutputChannels)
				{
					case 4:return 4;
					case 11:return 7;
				}
				return 4;
			}
		}
		
		/// <summary>
		/// Always false here, so ProcessingResolutionDpi never takes the halftone branch and the
		/// gradation and distortion choices below always take their non-Quarorio paths.
		/// </summary>
		public override bool QuarorioPrintMode { get { return false; } }
		
		public override ProfileExtensionType RequiredCaliType { get { return ProfileExtensionType.HTM2; } }
		
		/// <summary>
		/// Every proof type uses processing chain version 5.
		/// </summary>
		public override int ProcessingChainVersion(ProofType forProofStyle)
		{
			return 5;
		}
		
		public override double ProcessingResolutionDpi(ProofType forProofStyle)
		{
			//P-558: HTM ICC profile processing chain with typ50 screen to fully simulate resoulition of print mode
			if (forProofStyle == ProofType.DotProof && QuarorioPrintMode)
				return Math.Min(HtResolutionH, HtResolutionV);
			// Uses the smaller axis, for example 720 by 1440 dpi gives 720.
			return Math.Min(HorizontalResolution, VerticalResolution);
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public int HtResolutionH
		{
			get { return _htResolutionH; }
			set { _htResolutionH = value; }
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public int HtResolutionV
		{
			get { return _htResolutionV; }
			set { _htResolutionV = value; }
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public EpDotSize DotSize
		{
			get { return _dotSize; }
			set { _dotSize = value; }
		}
		
		[XmlElement(Namespace="EpsonSCP")]
		public int PrintModeNo
		{
			get { return _printModeNo; }
			set { _printModeNo = value; }
		}
		
		/// <summary>
		/// ORs all micro-weave flags into one value, or 0 when there are none; for example flags 1
		/// and 4 give 5.
		/// </summary>
		public int GetMicroWeave()
		{
			int ret = 0;
			if (MicroWeave != null)
			{
				foreach (EpMicroWeave i in MicroWeave)
					ret |= (int)i;
			}
			return ret;
		}
		
		
		[XmlElement(Namespace="EpsonSCP")]
		public bool PhotoBlack
		{
			get { return _photoBlack; }
			set { _photoBlack = value; }
		}

		[XmlIgnore]
		public ICapExternalFile ConfigFile
		{
			get
			{
				if (ChannelConfig != null)
					return new Printer.ExternalFile(ChannelConfig);
				return null;
			}
		}

		[XmlIgnore]
		public EpColorModeEnum ColorMode
		{
			get
			{
				// Always colour; no other mode is supported here.
				return EpColorModeEnum.Color;
			}
		}

		/// <summary>
		/// This model has no metallic ink.
		/// </summary>
		public bool HasMetallic { get { return false; } }

		public override List<ICapGradation> GetExternalGradations(ProofType proofType)
		{
			var grads = new List<Gradation>();
			// The contone gradations always apply, because QuarorioPrintMode is false.
			if (proofType == ProofType.ContoneProof ||  !QuarorioPrintMode)
				grads = ExternalFiles.ContoneFiles.Gradations;
			else
				grads = ExternalFiles.DotProofFiles.Gradations;
			return grads.ConvertAll<ICapGradation>(grad => grad);
		}

		public override ICapExternalFile GetExternalDistortion(ProofType proofType)
		{
			// Dot proofs without a Quarorio print mode take the contone distortion file; all other
			// cases use the base class.
			if (!QuarorioPrintMode && proofType == ProofType.DotProof )
				return ExternalFiles.ContoneFiles.Distortions;
			return base.GetExternalDistortion(proofType);
		}
		#endregion
	}
}
