/*
 * Print mode type for the "RolandLEC" namespace. It holds UV lamp strings and a public ColorMode
 * field, and derives its gloss and white flags from that field.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{

    [XmlRoot(ElementName = "PrintMode", Namespace = "RolandLEC")]
    public class RlPrintMode : RlPrintModeBase, IRlBasePrintMode
    {
        private string _uvLamp;
        private string _uvLampPosition;
        /// <summary>
        /// A public field, so XmlSerializer reads and writes it like a property; the flags below
        /// and GetColorMode all read it.
        /// </summary>
        public RlColorModeEnum ColorMode;

        public string UVLamp
        {
            get { return _uvLamp; }
            set { _uvLamp = value; }
        }
        
        public string UVLampPosition
        {
            get { return _uvLampPosition; }
            set { _uvLampPosition = value; }
        }

        [XmlIgnore]
        public Boolean Gloss
        {
            get
            {
                // True for the matte, gloss and emboss modes and their doubled forms; the white
                // modes give false.
                return ColorMode == RlColorModeEnum.CMYKMatte || ColorMode == RlColorModeEnum.Matte || ColorMode == RlColorModeEnum.Gloss || ColorMode == RlColorModeEnum.Emboss ||
                    ColorMode == RlColorModeEnum.CMYKMatteMatte || ColorMode == RlColorModeEnum.MatteMatte || ColorMode == RlColorModeEnum.GlossGloss || ColorMode == RlColorModeEnum.EmbossEmboss;
            }
        }

        [XmlIgnore]
        public override Boolean HasExtraGloss
        {
            get
            {
                // Needs exactly five output channels as well as a gloss-type color mode.
                if (OutputChannels == 5)
                    return Gloss;
                return false;
            }
        }

        [XmlIgnore]
        public override Boolean HasExtraWhite
        {
            get
            {
                return ColorMode == RlColorModeEnum.CMYKWhiteWhite || ColorMode == RlColorModeEnum.WhiteWhiteCMYK || ColorMode == RlColorModeEnum.WhiteWhite || ColorMode == RlColorModeEnum.WhiteWhiteReverse;
            }
        }

        /// <summary>
        /// Hides the base method with new, so this value is returned only through an RlPrintMode
        /// reference.
        /// </summary>
        public new RlColorModeEnum GetColorMode()
        {
            return ColorMode;
        } 
    }

}
