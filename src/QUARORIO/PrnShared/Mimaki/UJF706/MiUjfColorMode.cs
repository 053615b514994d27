/*
 * Describes one UJF-706 color mode read from XML and exposes it through the color-mode and channel
 * capability interfaces. Mirror and forced-UV flags are stored as Flag values parsed from strings
 * and read back as bools, and the plane mask string becomes a per-channel integer mask.
 * ChannelConfig yields the config file, and PrintModeFilesRef names which MiExternalFiles set a
 * print mode should use; MiExternalFiles adds the name attribute that this reference matches.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Types;
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    [XmlRoot(ElementName = "ColorMode", Namespace = "Mimaki")]
    public class MiUjfColorMode : ICapColorMode, ICapChannelCount, ICapChannelConfig
    {
        [XmlElement(ElementName = "Name")]
        public MiColorModeEnum ColorMode;

        private Guid _id = Guid.Empty;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlIgnore]
        public string Name
        {
            get { return ColorMode.GetLabelForEnumItem(); }
        }

        [XmlIgnore]
        public string ShortName
        {
            // Casts by numeric value, so the short-description enum must line up member for member
            // with MiColorModeEnum.
            get { return ((MiColorModeShortDescEnum)ColorMode).GetLabelForEnumItem(); }
        }

        protected Flag _horizontalMirror;

        /// <summary>
        /// Flag converts both to string and to bool, so one field serves the XML string here and
        /// the bool getter below; the setter goes through Flag.Parse.
        /// </summary>
        [XmlElement(ElementName = "HorizontalMirror")]
        public string HorizontalMirrorStr
        {
            get { return _horizontalMirror;}
            set { _horizontalMirror = QUARORIO.PrnShared.Common.Types.Flag.Parse(value); }
        }

        protected Flag _verticalMirror;

        [XmlElement(ElementName = "VerticalMirror")]
        public string VerticalMirrorStr
        {
            get { return _verticalMirror;}
            set { _verticalMirror = QUARORIO.PrnShared.Common.Types.Flag.Parse(value); }
        }
        
        [XmlIgnore]
        public bool HorizontalMirror
        {
            get { return _horizontalMirror;}
        }

        [XmlIgnore]
        public bool VerticalMirror
        {
            get { return _verticalMirror;}
        }

        public MiPrintDir FlatPrintDirection;

        public string PlaneMask;

        [XmlIgnore]
        public bool BiDir
        {
            get { return false; }
        }

        [XmlIgnore]
        public bool Gloss
        {
            // True for exactly CMYKLcLmCl and Cl.
            get { return (ColorMode == MiColorModeEnum.CMYKLcLmCl || ColorMode == MiColorModeEnum.Cl); }
        }
        
        [XmlIgnore]
        public int[] ChannelMask
        {
            get
            {
                // Each character becomes its digit value, so "110101" gives [1,1,0,1,0,1]; a
                // non-digit gives -1, and a null PlaneMask throws.
                return Array.ConvertAll(PlaneMask.ToCharArray(), c => (int)Char.GetNumericValue(c));
            }
        }

        protected Flag _forceUV;
        [XmlElement(ElementName = "ForceUvCuring")]
        public string ForceUvStr
        {
            get { return _forceUV; }
            set { _forceUV = Common.Types.Flag.Parse(value); }
        }
        [XmlIgnore]
        public bool ForceUV
        {
            get { return _forceUV;}
        }

        [XmlIgnore]
        public int InputChannels
        {
            // Only 6 maps to 4; 7 and every other count, including the default 0, map to 5.
            get { return  OutputChannels == 6 ? 4 : 5; } // For 6 color - 4 ink values, for 7 color - 5 ink values
        }

        private int _outputChannels = 0;

        public int OutputChannels
        {
            get { return _outputChannels; }
            set { _outputChannels = value; }
        }

        public string ChannelConfig = string.Empty;
        
        protected string _printModeFilesRef;
        [XmlElement(ElementName = "ExternalFilesRef")]
        public string PrintModeFilesRef
        {
            get { return _printModeFilesRef; }
            set { _printModeFilesRef = value; }
        }

        public ICapChannelCount ChannelCount
        {
            // The object implements ICapChannelCount itself, so it returns itself.
            get { return this; }
        }

        [XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            get
            {
                // An empty ChannelConfig, the default, means no config file.
                if (!string.IsNullOrEmpty(ChannelConfig))
                    return new Printer.ExternalFile(ChannelConfig);

                return null;
            }
        }
    }

    public class MiExternalFiles : Printer.ExternalFiles
    {
        private string _name;

        /// <summary>
        /// Matched against MiUjfColorMode.PrintModeFilesRef when MiUjfPrintMode picks its files.
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }

}
