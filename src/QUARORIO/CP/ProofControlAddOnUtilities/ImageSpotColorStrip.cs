/*
 * Collects the spot colors of one image's measurement strip for proof-control export. The
 * constructor walks the strip's enabled channels and builds a SpotSetInfo for each usable one,
 * holding CMYK values, a reference Lab, the gamut state and the name of the linked profile or spot
 * color database. Multi ICC colors take their Lab from the image's M profile. Spot colors from
 * certain databases take it from their color definition and may add per-tint targets read from
 * XML. Limits and the validation result are copied from the system's proof-control settings, and
 * GetSerialized turns the finished object into XML that is stored under the name GetXmlName
 * returns.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Tools.XML;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using static QUARORIO.CP.ProofControlAddOnUtilities.SpotSetInfo;

namespace QUARORIO.CP.ProofControlAddOnUtilities {
    /// <summary>
    /// Holds one spot color entry of the strip as a plain settable record, filled by the
    /// ImageSpotColorStrip constructor and serialized along with it.
    /// </summary>
    public class SpotSetInfo {
        private string _spotColorName;
        private string _spotColorSetName;
        private string _nameOfLinkedDb3;
        /// <summary>
        /// Reference Lab of the color; stays unset for a multi ICC color whose name has no match
        /// among the profile's input colors.
        /// </summary>
        private Lab _labValues;
        private CMYK _cmyk;
        private string _deviceType;
        private InGamutEnum _inGamut;
        private bool _hasReferenceData;

        /// <summary>
        /// Per-tint targets parsed from the color definition's XML; null when there is no XML, no
        /// value element, or parsing failed.
        /// </summary>
        private System.Collections.Generic.List<SpotTargets> _spotTargets;

        public SpotSetInfo() {
        }

        /// <summary>
        /// Undefined is the first member, so a new entry reports it until a profile match sets
        /// InGamut or OutGamut; SPC spot colors never set it and keep Undefined.
        /// </summary>
        public enum InGamutEnum {
            Undefined,
            InGamut,
            OutGamut,
        }

        public string SpotColorName {
            get { return _spotColorName; }
            set { _spotColorName = value; }
        }

        public string SpotColorSetName {
            get { return _spotColorSetName; }
            set { _spotColorSetName = value; }
        }

        public string DeviceType {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        public string NameOfLinkedDb3 {
            get { return _nameOfLinkedDb3; }
            set { _nameOfLinkedDb3 = value; }
        }

        public InGamutEnum InGamut {
            get { return _inGamut; }
            set { _inGamut = value; }
        }

        public Lab LabValues {
            get { return _labValues; }
            set { _labValues = value; }
        }

        public CMYK CMYK {
            get { return _cmyk; }
            set { _cmyk = value; }
        }

        public bool HasReferenceData {
            get { return _hasReferenceData; }
            set { _hasReferenceData = value; }
        }

        public System.Collections.Generic.List<SpotTargets> TargetValues {
            get { return _spotTargets; }
            set { _spotTargets = value; }
        }
    }

    public class ImageSpotColorStrip : ImageStrip {
        private System.Collections.Generic.List<SpotSetInfo> _spotSets;
        private string _fileName;
        private ProfileCOMInfo _profileComInfo;
        /// <summary>
        /// Integer code of the difference metric as mapped in the constructor: 0 DeltaE_2000, 1
        /// DeltaE_94, 2 DeltaE_CMC, 3 BackingDeltaE, 4 FrontBackDeltaE.
        /// </summary>
        private int _colorDifferenceMetric;

        /// <summary>
        /// Limits and the validation result are copied once from the system settings at
        /// construction, not taken from the strip.
        /// </summary>
        private double _maxColorDifference;
        private double _avgColorDifference;
        private QUARORIO.CPTypes.ProofControlAddOnValidationResult _validationResult;

        /// <summary>
        /// Leaves the spot list, file name and limits at their defaults; only the profile reader is
        /// created.
        /// </summary>
        public ImageSpotColorStrip() {
            _profileComInfo = new ProfileCOMInfo((QUARORIO.CPTypes.ProductInfo.IProductInfo)null);
        }

        public ImageSpotColorStrip(QUARORIO.Caching.Interfaces.IJob job, QUARORIO.CPTypes.System.ICPSystem cpSystem,
            QUARORIO.Caching.Interfaces.IImage image, QUARORIO.Caching.Interfaces.IStrip strip, string fileName,
            string serialNumber) :
            base(job, cpSystem, image, serialNumber) {
            _profileComInfo = new ProfileCOMInfo((QUARORIO.CPTypes.ProductInfo.IProductInfo)null);

            _maxColorDifference = _cpSystem.ProofControlSpotColorsAndOpenColorSettings.MaximumColorDifference;
            _avgColorDifference = _cpSystem.ProofControlSpotColorsAndOpenColorSettings.AverageColorDifference;
            _validationResult = _cpSystem.ProofControlSpotColorsAndOpenColorSettings.ValidationResult;

            var colorDifferenceMetric = strip.DifferenceMetric;
            // A metric outside these five cases leaves the code at its default 0, the same value
            // as DeltaE_2000.
            switch (colorDifferenceMetric) {
                case QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE_2000:
                    _colorDifferenceMetric = 0;
                    break;
                case QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE_94:
                    _colorDifferenceMetric = 1;
                    break;
                case QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.DeltaE_CMC:
                    _colorDifferenceMetric = 2;
                    break;
                case QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.BackingDeltaE:
                    _colorDifferenceMetric = 3;
                    break;
                case QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric.FrontBackDeltaE:
                    _colorDifferenceMetric = 4;
                    break;
            }

            MeasuringDevice = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasurementDevice);
            TypeOfTheStrip = strip.TypeOfStrip.ToString();
            StripName = strip.Name;
            ProofMode = GetProofType(image.ColorProcess.ProofType);
            _spotSets = new System.Collections.Generic.List<SpotSetInfo>();
            // Job names of length 8 containing "Job_" are dropped from the file name: job
            // "Job_0042" with fileName "7" gives "Job_7.xml", while job "Press" gives
            // "Press_7.xml".
            if (job.Name.Contains("_")) {
                if (job.Name.Contains("Job_") && job.Name.Length == 8) {
                    _fileName = "Job_" + fileName + ".xml";
                }
                else {
                    _fileName = job.Name + "_" + fileName + ".xml";
                }
            }
            else {
                _fileName = job.Name + "_" + fileName + ".xml";
            }

            // Declared outside the loop but reset before each profile lookup, so a channel does
            // not carry over the previous channel's profile name.
            var cProfile = string.Empty;
            // Disabled channels and channels that are neither multi ICC nor a supported spot color
            // add no entry, so the list can be shorter than the channel list or empty.
            foreach (var channel in strip.Channels) {
                if (channel.Enabled) {
                    // For a multi ICC channel the color definition is taken from the image channel
                    // with the same name, not from the strip channel; without a match the channel
                    // is skipped.
                    if (channel.ChannelName.StartsWith("Multi ICC: ")) {
                        var colorDefinitionFromImage = GetColorDefinitionFromImage(image, channel);
                        if (colorDefinitionFromImage != null) {
                            var spotSetInfo = new SpotSetInfo();
                            var cmyk = new CMYK();
                            // Only C, M, Y and K values are copied; other channel types are
                            // ignored, and a channel that is absent keeps the value a new CMYK
                            // starts with.
                            foreach (var colorVal in colorDefinitionFromImage.ColorVal) {
                                if (colorVal.ChType == ChannelType.ChannelType_C) {
                                    cmyk.c = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_Y) {
                                    cmyk.y = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_M) {
                                    cmyk.m = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_K) {
                                    cmyk.k = colorVal.ChannelValue;
                                }
                            }

                            spotSetInfo.CMYK = cmyk;
                            // The prefix is removed so the name can be compared with the profile's
                            // input color names below, e.g. "Multi ICC: Orange" becomes "Orange".
                            spotSetInfo.SpotColorName = colorDefinitionFromImage.ColorName.Replace("Multi ICC: ", string.Empty);
                            spotSetInfo.SpotColorSetName = string.Empty;
                            if (image != null && image.ColorProcess != null) {
                                // Takes the first profile of type M as IMXN; First throws when the
                                // image has no such profile.
                                var imx =
                                    image.ColorProcess.Profiles.First(item => item.ProfileType == QUARORIO.CPTypes.ColorProcessing.ProfileType.M)
                                        as IMXN;
                                cProfile = string.Empty;
                                // The dot-proof profile is used only when one is set and ProofType
                                // is 0; otherwise the contone profile is read.
                                if (!string.IsNullOrEmpty(imx.DotProofProfile) && image.ColorProcess.ProofType == 0) {
                                    cProfile = imx.DotProofProfile;
                                }
                                else {
                                    cProfile = imx.ContoneProfile;
                                }
                                try {
                                    // The single reader is reused for every channel, and its
                                    // OutParams are read right after this call.
                                    _profileComInfo.GetProfileInfo(cProfile);
                                    if (_profileComInfo.OutParams != null && _profileComInfo.OutParams.IsValid &&
                                        _profileComInfo.OutParams.IccInfo != null &&
                                        _profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection != null) {
                                        foreach (var kvp in _profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection) {
                                            // The key is the input channel number; its name is matched, ignoring case; the first match wins and ends
                                            // the search, and with no match the entry keeps no Lab
                                            // values, HasReferenceData false and InGamut
                                            // Undefined.
                                            if (_profileComInfo.OutParams.IccInfo.ICCInputColorsCollection[kvp.Key].ToLower() == spotSetInfo.SpotColorName.ToLower()) {
                                                spotSetInfo.LabValues = new Lab(
                                                    _profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection[kvp.Key]
                                                        .LabReference.L,
                                                    _profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection[kvp.Key]
                                                        .LabReference.a,
                                                    _profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection[kvp.Key]
                                                        .LabReference.b);
                                                spotSetInfo.HasReferenceData = true;
                                                // The device type comes from the profile's reference
                                                // color domain, not from the channel.
                                                spotSetInfo.DeviceType =
                                                    _profileComInfo.OutParams.DeviceTypeForReferenceColorDomain.ToString();
                                                if (_profileComInfo.OutParams.IccInfo.ICCInputColorsValuesCollection[kvp.Key].inGamut) {
                                                    spotSetInfo.InGamut = InGamutEnum.InGamut;
                                                }
                                                else {
                                                    spotSetInfo.InGamut = InGamutEnum.OutGamut;
                                                }
                                                break;
                                            }
                                        }
                                    }

                                    // Only the file name is kept; if anything above throws, the
                                    // exception is logged and cProfile still holds the full path.
                                    cProfile = Path.GetFileName(cProfile);
                                }
                                catch (Exception ex) {
                                    Logging.LogException(ex);
                                }

                                // Set only when the image has a color process; the entry is added
                                // in either case.
                                spotSetInfo.NameOfLinkedDb3 = cProfile;
                            }
                            _spotSets.Add(spotSetInfo);
                        }
                    }
                    else if (channel.ColorDefinition.ChannelColor == QUARORIO.BasicTypes.Types.ChannelType.SPC) {
                        if (channel.ColorDefinition.SpotColorDbType == SpotDbType.InDesign ||
                            channel.ColorDefinition.SpotColorDbType == SpotDbType.Xrite_i1 ||
                            channel.ColorDefinition.SpotColorDbType == SpotDbType.XRite_Export_XML) {
                            var spotSetInfo = new SpotSetInfo();
                            var cmyk = new CMYK();
                            foreach (var colorVal in channel.ColorDefinition.ColorVal) {
                                if (colorVal.ChType == ChannelType.ChannelType_C) {
                                    cmyk.c = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_Y) {
                                    cmyk.y = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_M) {
                                    cmyk.m = colorVal.ChannelValue;
                                }
                                else if (colorVal.ChType == ChannelType.ChannelType_K) {
                                    cmyk.k = colorVal.ChannelValue;
                                }
                            }
                            // Here the reference Lab always counts as present, and the gamut state
                            // stays Undefined.
                            spotSetInfo.LabValues = channel.ColorDefinition.GetTargetLab();
                            spotSetInfo.HasReferenceData = true;
                            spotSetInfo.SpotColorName = channel.ColorDefinition.ColorName;
                            spotSetInfo.SpotColorSetName = channel.ColorDefinition.SpotColorDbSetName;
                            spotSetInfo.NameOfLinkedDb3 = Path.GetFileName(channel.ColorDefinition.SpotColorDbPath);
                            spotSetInfo.DeviceType = channel.ColorDefinition.DeviceType.ToString();
                            spotSetInfo.CMYK = cmyk;
                            // ValueNode is read as XML with a SpotColorRead root holding value
                            // elements, each with an index and an optional targetLab of L, a and
                            // b.
                            if (!string.IsNullOrEmpty(channel.ColorDefinition.ValueNode)) {
                                try {
                                    var strData = String.Empty;
                                    var xDocument = new XmlDocument();
                                    xDocument.LoadXml(channel.ColorDefinition.ValueNode);

                                    // If SpotColorRead is missing, SelectSingleNode returns null
                                    // and the next call throws, which the catch below turns into
                                    // null targets.
                                    var addInNodes =
                                        xDocument.SelectSingleNode("SpotColorRead").SelectNodes("value");
                                    // With no value elements TargetValues stays null rather than
                                    // becoming an empty list.
                                    if (addInNodes.Count > 0) {
                                        spotSetInfo.TargetValues = new System.Collections.Generic.List<SpotTargets>();
                                    }

                                    foreach (XmlNode addInNode in addInNodes) {
                                        SpotTargets spotTargets = new SpotTargets();

                                        strData = XmlTool.ReadXmlNode(addInNode, "index");
                                        // XmlConvert parses in XML Schema format, independent of
                                        // the current culture, so "0.5" parses and "0,5" throws.
                                        spotTargets.Index = XmlConvert.ToDouble(strData);

                                        spotTargets.Target = null;
                                        XmlNode xTargetLab = XmlTool.GetXmlNode(addInNode, "targetLab");
                                        if (xTargetLab != null) {
                                            strData = XmlTool.ReadXmlNode(xTargetLab, "L");
                                            double lValueTarget = XmlConvert.ToDouble(strData);

                                            strData = XmlTool.ReadXmlNode(xTargetLab, "a");
                                            double aValueTarget = XmlConvert.ToDouble(strData);

                                            strData = XmlTool.ReadXmlNode(xTargetLab, "b");
                                            double bValueTarget = XmlConvert.ToDouble(strData);

                                            // An all-zero Lab counts as no target: 0/0/0 leaves
                                            // Target null, while 50/0/0 gives Lab(50, 0, 0).
                                            if ((Math.Abs(lValueTarget) + Math.Abs(aValueTarget) + Math.Abs(bValueTarget)) > 0) {
                                                spotTargets.Target = new Lab(lValueTarget, aValueTarget, bValueTarget);
                                            }
                                        }

                                        spotSetInfo.TargetValues.Add(spotTargets);
                                    }
                                }
                                catch (Exception ex) {
                                    // Any parse error discards the targets already collected for
                                    // this color, but the color itself is still added below.
                                    Logging.Log(ex);
                                    spotSetInfo.TargetValues = null;
                                }
                            }

                            _spotSets.Add(spotSetInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the definition of the first image channel whose name matches, ignoring case;
        /// returns null when none matches or when the definition is not a ColorDefinition.
        /// </summary>
        private QUARORIO.CPTypes.ColorDefinition.ColorDefinition GetColorDefinitionFromImage(QUARORIO.Caching.Interfaces.IImage image,
            QUARORIO.Caching.Interfaces.IChannel channel) {
            foreach (var item in image.Channels) {
                if (item.ChannelName.ToLower() == channel.ChannelName.ToLower()) {
                    return (item.ColorDefinition as QUARORIO.CPTypes.ColorDefinition.ColorDefinition);
                }
            }
            return null;
        }

        /// <summary>
        /// Exposes the integer code set in the constructor, not the metric enum.
        /// </summary>
        public int ColorDifferenceMetric {
            get { return _colorDifferenceMetric; }
            set { _colorDifferenceMetric = value; }
        }

        public double MaximumColorDifference {
            get { return _maxColorDifference; }
            set { _maxColorDifference = value; }
        }

        public double AverageColorDifference {
            get { return _avgColorDifference; }
            set { _avgColorDifference = value; }
        }

        public QUARORIO.CPTypes.ProofControlAddOnValidationResult ValidationResult {
            get { return _validationResult; }
            set { _validationResult = value; }
        }

        public System.Collections.Generic.List<SpotSetInfo> SpotSet {
            get { return _spotSets; }
            set { _spotSets = value; }
        }

        /// <summary>
        /// Serializes this instance with the generic XML serializer for ImageSpotColorStrip.
        /// </summary>
        public override string GetSerialized() {
            return GenericXmlClassSerializer<ImageSpotColorStrip>.SaveXmlToString(this);
        }

        /// <summary>
        /// Returns the name built in the constructor; it is null after the parameterless
        /// constructor.
        /// </summary>
        public override string GetXmlName() {
            return _fileName;
        }
    }
}
