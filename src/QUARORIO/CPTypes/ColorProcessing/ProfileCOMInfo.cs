using System;
using System.Collections.Generic;
using System.Security;
using System.Diagnostics;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Reads the properties of one colour profile (ICC, MX, MXC, MXN) through the interop profile
    /// access of the wrapper factory and keeps the result in OutParams. It holds one profile at a
    /// time.
    /// </summary>
    public class ProfileCOMInfo : IProfileCOMInfo
    {
        private readonly IProductInfo _productInfo;
        private InputParams _inParams;
        private OutputParams _outParams;

        public ProfileCOMInfo(IProductInfo productInfo)
        {
            _productInfo = productInfo;
            _inParams = new InputParams();
            _outParams = new OutputParams();
        }

        public InputParams InParams
        {
            get { return _inParams; }
        }

        public OutputParams OutParams
        {
            get { return _outParams; }
        }

        /// <summary>
        /// Reads the profile. False when no file name is given, no wrapper factory exists yet or the
        /// profile access returns nothing; OutParams is then reset. True means OutParams holds what
        /// was read; callers still check OutParams.IsValid.
        /// </summary>
        public bool GetProfileInfo(string fileName)
        {
            _inParams.FilePathName = fileName;

            IWrapperFactory factory = WrapperFactorySingleton.Factory;
            OutputParams result = null;
            if (!string.IsNullOrEmpty(fileName) && factory != null)
            {
                try
                {
                    result = factory.GetProfileParams(_inParams);
                }
                catch (Exception ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetProfileInfo", ex.Message));
                }
            }

            if (result == null)
            {
                _inParams.FilePathName = string.Empty;
                _outParams.Reset();
                return false;
            }

            // The factory caches its results, so a copy is kept: MakeProfileLicCheck set on this
            // instance must not change what other readers of the same profile see.
            _outParams = result.Copy();
            return true;
        }

        //---------------------------------------------------
        // InputParams
        //---------------------------------------------------
        public class InputParams
        {
            private string _filePathName = string.Empty;

            public string FilePathName
            {
                get { return _filePathName; }
                set { _filePathName = value ?? string.Empty; }
            }

            /// <summary>
            /// The request as XML; the wrapper factory also uses it as the key of its cache.
            /// </summary>
            public string SaveToXML()
            {
                return "<ProfileParams><FilePathName>" + SecurityElement.Escape(_filePathName) + "</FilePathName></ProfileParams>";
            }
        }

        //---------------------------------------------------
        // OutputParams
        //---------------------------------------------------
        public class OutputParams
        {
            private bool _isValid;
            private bool _hasValidLic;
            private uint _checksum;
            private ProfileType _typeOfProfile;
            private ICCProfileInfo _iccInfo = new ICCProfileInfo();
            private MxProfileInfo _mxInfo = new MxProfileInfo();
            private IDictionary<int, string> _profileColorsCollection = new Dictionary<int, string>();
            private IList<SourceInk> _sourceInks = new List<SourceInk>();

            /// <summary>
            /// When set, a profile counts as valid only if its licence check passed as well.
            /// </summary>
            public bool MakeProfileLicCheck { get; set; }

            public bool IsValid
            {
                get { return _isValid && (!MakeProfileLicCheck || _hasValidLic); }
                set { _isValid = value; }
            }

            public bool HasValidLic
            {
                get { return _hasValidLic; }
                set { _hasValidLic = value; }
            }

            /// <summary>
            /// Checksum of the profile data as reported by the profile access.
            /// </summary>
            public uint Checksum
            {
                get { return _checksum; }
                set { _checksum = value; }
            }

            public uint GetChecksum()
            {
                return _checksum;
            }

            public ProfileType TypeOfProfile
            {
                get { return _typeOfProfile; }
                set { _typeOfProfile = value; }
            }

            public ICCProfileInfo IccInfo
            {
                get { return _iccInfo; }
                set { _iccInfo = value; }
            }

            public MxProfileInfo MxInfo
            {
                get { return _mxInfo; }
                set { _mxInfo = value; }
            }

            /// <summary>
            /// Output channel number to colour name of the profile.
            /// </summary>
            public IDictionary<int, string> ProfileColorsCollection
            {
                get { return _profileColorsCollection; }
                set { _profileColorsCollection = value; }
            }

            public IList<SourceInk> SourceInks
            {
                get { return _sourceInks; }
                set { _sourceInks = value; }
            }

            /// <summary>
            /// Full path of the profile file read.
            /// </summary>
            public string FullProfileName { get; set; }

            public QUARORIO.ColorDomain.DeviceType DeviceTypeForReferenceColorDomain { get; set; }

            public double ImageSetterResolution { get; set; }

            public void Reset()
            {
                _isValid = false;
                _hasValidLic = false;
                _checksum = 0;
                _typeOfProfile = default(ProfileType);
                _iccInfo = new ICCProfileInfo();
                _mxInfo = new MxProfileInfo();
                _profileColorsCollection = new Dictionary<int, string>();
                _sourceInks = new List<SourceInk>();
                MakeProfileLicCheck = false;
                FullProfileName = null;
                DeviceTypeForReferenceColorDomain = default(QUARORIO.ColorDomain.DeviceType);
                ImageSetterResolution = 0d;
            }

            internal OutputParams Copy()
            {
                return (OutputParams)MemberwiseClone();
            }

            //---------------------------------------------------
            public class SourceInk
            {
                public string InkName { get; set; }
                public string DataSource { get; set; }
                public ChannelType ProfileChannelType { get; set; }

                /// <summary>
                /// Screen angle in degrees the ink was characterised with.
                /// </summary>
                public double ScreenAngle { get; set; }

                /// <summary>
                /// Screen ruling in LPI the ink was characterised with.
                /// </summary>
                public double ScreenRuling { get; set; }

                /// <summary>
                /// How the ink is screened (its screen type).
                /// </summary>
                public ScreenState InkUsage { get; set; }
            }

            //---------------------------------------------------
            public class ICCProfileInfo
            {
                private IDictionary<int, string> _iccInputColorsCollection = new Dictionary<int, string>();
                private IDictionary<int, InputColorValues> _iccInputColorsValuesCollection = new Dictionary<int, InputColorValues>();
                private IDictionary<Guid, string> _printers = new Dictionary<Guid, string>();
                private IDictionary<Guid, string> _media = new Dictionary<Guid, string>();
                private IDictionary<string, string> _printModes = new Dictionary<string, string>();

                public ColorSpace CS { get; set; }

                /// <summary>
                /// The name (description) the profile gives itself.
                /// </summary>
                public string ProfileName { get; set; }

                /// <summary>
                /// Checksum of the profile data, as OutputParams.Checksum.
                /// </summary>
                public uint Checksum { get; set; }

                public ProfileExtensionType Extension { get; set; }
                public StandardProofControlFilter MeasuringMode { get; set; }
                public bool IsDeviceLink { get; set; }
                public bool IsMxn { get; set; }
                public bool IsMxnExt { get; set; }
                public bool IsMxd { get; set; }
                public bool IsMxdExt { get; set; }

                /// <summary>
                /// Input channel number to channel name of a multi-colour profile.
                /// </summary>
                public IDictionary<int, string> ICCInputColorsCollection
                {
                    get { return _iccInputColorsCollection; }
                    set { _iccInputColorsCollection = value; }
                }

                public IDictionary<int, InputColorValues> ICCInputColorsValuesCollection
                {
                    get { return _iccInputColorsValuesCollection; }
                    set { _iccInputColorsValuesCollection = value; }
                }

                /// <summary>
                /// Printer types the profile was made for (ID to name).
                /// </summary>
                public IDictionary<Guid, string> Printers
                {
                    get { return _printers; }
                    set { _printers = value; }
                }

                public IDictionary<Guid, string> Media
                {
                    get { return _media; }
                    set { _media = value; }
                }

                /// <summary>
                /// Keyed by the print-mode string of a calibration binding.
                /// </summary>
                public IDictionary<string, string> PrintModes
                {
                    get { return _printModes; }
                    set { _printModes = value; }
                }

                public bool ColorSpaceInMultiColourICCProfile(ColorSpace cs)
                {
                    return ColorSpaceInMultiColourICCProfileChannels(_iccInputColorsCollection, cs);
                }

                /// <summary>
                /// True when every channel of the colour space is among the input channels of the
                /// multi-colour profile, so a colour of that space is not ambiguous there. Names are
                /// compared without case; colour spaces without fixed channels never match.
                /// </summary>
                public static bool ColorSpaceInMultiColourICCProfileChannels(IDictionary<int, string> iccInputColorsCollection, ColorSpace cs)
                {
                    if (iccInputColorsCollection == null)
                    {
                        return false;
                    }

                    string[] channels;
                    switch (cs)
                    {
                        case ColorSpace.csCMYK:
                            channels = new[] { "cyan", "magenta", "yellow", "black" };
                            break;
                        case ColorSpace.csRGB:
                            channels = new[] { "red", "green", "blue" };
                            break;
                        case ColorSpace.csGray:
                            channels = new[] { "black" };
                            break;
                        default:
                            return false;
                    }

                    List<string> profileChannels = new List<string>();
                    foreach (string name in iccInputColorsCollection.Values)
                    {
                        if (name != null)
                        {
                            profileChannels.Add(name.Trim().ToLowerInvariant());
                        }
                    }

                    foreach (string channel in channels)
                    {
                        if (!profileChannels.Contains(channel))
                        {
                            return false;
                        }
                    }
                    return true;
                }

                //---------------------------------------------------
                /// <summary>
                /// The target values of one input colour of the profile.
                /// </summary>
                public class InputColorValues
                {
                    private List<Fulcrum> _fulcrums = new List<Fulcrum>();

                    public List<Fulcrum> Fulcrums
                    {
                        get { return _fulcrums; }
                    }

                    /// <summary>
                    /// The reference (target) Lab the profile holds for this input colour.
                    /// </summary>
                    public global::QUARORIO.BasicTypes.Definitions.Lab LabReference { get; set; }

                    /// <summary>
                    /// Whether the printer reaches the reference colour.
                    /// </summary>
                    public bool inGamut { get; set; }

                    public class Fulcrum
                    {
                        private List<ColorVal> _colorValues = new List<ColorVal>();

                        public List<ColorVal> ColorValues
                        {
                            get { return _colorValues; }
                        }

                        /// <summary>
                        /// The Lab target of the profile at these channel values.
                        /// </summary>
                        public global::QUARORIO.BasicTypes.Definitions.Lab Lab { get; set; }

                        public static explicit operator global::QUARORIO.BasicTypes.Definitions.Lab(Fulcrum fulcrum)
                        {
                            return fulcrum.Lab;
                        }
                    }
                }
            }

            //---------------------------------------------------
            public class MxProfileInfo
            {
                private IList<Guid> _printerTypeCollectionSupportingSharperDotsMethod = new List<Guid>();

                public MxProfileType MXProfileType { get; set; }

                /// <summary>
                /// Checksum of the profile data, as OutputParams.Checksum.
                /// </summary>
                public uint Checksum { get; set; }

                public ProfileExtensionType Extension { get; set; }
                public ColorSpace InputCS { get; set; }
                public ColorSpace OutputCS { get; set; }
                public InkColorDomainFactoryBase.ColorSpaceTypes MxcOutColorSpace { get; set; }
                public bool IsMx3Ext { get; set; }
                public bool IsMx4Ext { get; set; }
                public bool IsMx5Ext { get; set; }
                public bool IsMxCExt { get; set; }
                public bool IsValidCali { get; set; }
                public bool UsePrinterCalibration { get; set; }

                /// <summary>
                /// Paper tint as C, M, Y, K.
                /// </summary>
                public double[] PaperTintCmyk { get; set; }

                public IList<Guid> PrinterTypeCollectionSupportingSharperDotsMethod
                {
                    get { return _printerTypeCollectionSupportingSharperDotsMethod; }
                    set { _printerTypeCollectionSupportingSharperDotsMethod = value; }
                }
            }
        }
    }
}
