using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnShared.Printer
{
    /// <summary>
    /// A print mode as read from a printer's capability XML (elements in the "PrnTypes" namespace):
    /// resolution, channels, bit depth, direction and the external files for the proof types.
    /// Derived printers override what their modes compute instead of store; the resolutions and
    /// output channels are read under the element names each printer's mode gives them.
    /// </summary>
    [XmlType(Namespace = "PrnTypes")]
    public class PrintMode : ICapPrintmode, ICapExternalGradations, ICapExternalDistortions, ICloneable
    {
        private Guid _id;
        private string _name;
        private int _horizontalResolution;
        private int _verticalResolution;
        private int _inputChannels;
        private int _outputChannels;
        private int _outputBitDepth;
        private BiDirection _biDir;
        private bool _quarorioPrintMode;
        private bool _useLinearization;
        private bool _useSharperDots;
        private ProfileExtensionType _requiredCaliType;
        private ExternalFiles _externalFiles;
        private bool _dpEnabled;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlIgnore]
        public virtual int HorizontalResolution
        {
            get { return _horizontalResolution; }
            set { _horizontalResolution = value; }
        }

        [XmlIgnore]
        public virtual int VerticalResolution
        {
            get { return _verticalResolution; }
            set { _verticalResolution = value; }
        }

        public virtual int InputChannels
        {
            get { return _inputChannels; }
            set { _inputChannels = value; }
        }

        [XmlIgnore]
        public virtual int OutputChannels
        {
            get { return _outputChannels; }
            set { _outputChannels = value; }
        }

        /// <summary>
        /// Bits per output channel and pixel (1 for halftone output, 16 or 24 for contone data).
        /// </summary>
        public int OutputBitDepth
        {
            get { return _outputBitDepth; }
            set { _outputBitDepth = value; }
        }

        public BiDirection BiDir
        {
            get { return _biDir; }
            set { _biDir = value; }
        }

        public virtual bool QuarorioPrintMode
        {
            get { return _quarorioPrintMode; }
            set { _quarorioPrintMode = value; }
        }

        public virtual bool UseLinearization
        {
            get { return _useLinearization; }
            set { _useLinearization = value; }
        }

        public bool UseSharperDots
        {
            get { return _useSharperDots; }
            set { _useSharperDots = value; }
        }

        public virtual ProfileExtensionType RequiredCaliType
        {
            get { return _requiredCaliType; }
            set { _requiredCaliType = value; }
        }

        /// <summary>
        /// true if the mode can print dot proofs.
        /// </summary>
        public virtual bool DpEnabled
        {
            get { return _dpEnabled; }
            set { _dpEnabled = value; }
        }

        /// <summary>
        /// true if dot proofs can be made with the mode: it is enabled for them and names dot proof files.
        /// </summary>
        [XmlIgnore]
        public bool DpAvailable
        {
            get { return DpEnabled && ExternalFiles != null && ExternalFiles.DotProofFiles != null; }
        }

        /// <summary>
        /// Gradation, distortion and pattern files of the contone and dot proof processing.
        /// </summary>
        public virtual ExternalFiles ExternalFiles
        {
            get { return _externalFiles; }
            set { _externalFiles = value; }
        }

        /// <summary>
        /// One shared instance per input/output channel pair, so modes with the same channels compare
        /// equal by reference.
        /// </summary>
        [XmlIgnore]
        public ICapChannelCount ChannelCount
        {
            get { return ChannelCountValue.Get(InputChannels, OutputChannels); }
        }

        /// <summary>
        /// The resolution the image is processed at: the lower of both axes.
        /// </summary>
        public virtual double ProcessingResolutionDpi(ProofType forProofStyle)
        {
            return Math.Min(HorizontalResolution, VerticalResolution);
        }

        /// <summary>
        /// Version of the processing chain; 0 is the chain of the modes that do not state another one.
        /// </summary>
        public virtual int ProcessingChainVersion(ProofType forProofStyle)
        {
            return 0;
        }

        /// <summary>
        /// The gradations of the proof type (dot proof files for dot proofs, contone files otherwise);
        /// empty when the mode names no files.
        /// </summary>
        public virtual List<ICapGradation> GetExternalGradations(ProofType proofType)
        {
            List<Gradation> gradations = null;
            if (ExternalFiles != null)
            {
                if (proofType == ProofType.DotProof)
                    gradations = ExternalFiles.DotProofFiles == null ? null : ExternalFiles.DotProofFiles.Gradations;
                else
                    gradations = ExternalFiles.ContoneFiles == null ? null : ExternalFiles.ContoneFiles.Gradations;
            }
            return gradations == null ? new List<ICapGradation>() : gradations.ConvertAll<ICapGradation>(g => g);
        }

        /// <summary>
        /// The distortion file of the proof type, null when the mode names none.
        /// </summary>
        public virtual ICapExternalFile GetExternalDistortion(ProofType proofType)
        {
            if (ExternalFiles == null)
                return null;
            if (proofType == ProofType.DotProof)
                return ExternalFiles.DotProofFiles == null ? null : ExternalFiles.DotProofFiles.Distortions;
            return ExternalFiles.ContoneFiles == null ? null : ExternalFiles.ContoneFiles.Distortions;
        }

        /// <summary>
        /// Shallow copy; the external files are shared with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        private sealed class ChannelCountValue : ICapChannelCount
        {
            private static readonly Dictionary<long, ChannelCountValue> s_values = new Dictionary<long, ChannelCountValue>();

            private readonly int _input;
            private readonly int _output;

            private ChannelCountValue(int input, int output)
            {
                _input = input;
                _output = output;
            }

            public static ICapChannelCount Get(int input, int output)
            {
                long key = ((long)input << 32) | (uint)output;
                lock (s_values)
                {
                    ChannelCountValue value;
                    if (!s_values.TryGetValue(key, out value))
                    {
                        value = new ChannelCountValue(input, output);
                        s_values.Add(key, value);
                    }
                    return value;
                }
            }

            public int InputChannels { get { return _input; } }

            public int OutputChannels { get { return _output; } }
        }
    }
}
