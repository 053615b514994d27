using System;
using System.Xml.Serialization;

using System.Drawing;
using Win32Util.Types;

namespace QUARORIO.Tools.QUARORIOFont
{
    #region QUARORIOFont
    /// <summary>
    /// Stores a LOGFONT as XML elements through the public properties, so all font state
    /// round-trips through serialization.
    /// </summary>
    [Serializable]
    [XmlRoot("Font")]
    public class QUARORIOFont
    {
        [XmlIgnore]
        public Font AsFont
        {
            get
            {
                // Each read creates a new Font, and the caller owns it and must dispose it. It is
                // made from the fields, as Mono's Font.FromLogFont takes only its own LOGFONT type;
                // a negative height is the character height in pixels.
                FontStyle style = (_logFont.lfWeight >= 700 ? FontStyle.Bold : FontStyle.Regular)
                    | (_logFont.lfItalic != 0 ? FontStyle.Italic : FontStyle.Regular)
                    | (_logFont.lfUnderline != 0 ? FontStyle.Underline : FontStyle.Regular)
                    | (_logFont.lfStrikeOut != 0 ? FontStyle.Strikeout : FontStyle.Regular);
                return new Font(_logFont.lfFaceName, Math.Abs(_logFont.lfHeight), style, GraphicsUnit.Pixel, _logFont.lfCharSet);
            }
        }

        protected LOGFONT _logFont = new LOGFONT();

        
        #region Constructors

        public QUARORIOFont()
        {
            _logFont = new LOGFONT();
            // A negative height selects by character height rather than cell height, here 10
            // logical units.
            _logFont.lfHeight = -10;
            _logFont.lfWidth = 0;
            _logFont.lfEscapement = 0;
            _logFont.lfOrientation = 0;
            _logFont.lfWeight = 400; // 400 = FW_NORMAL, 700 = FW_BOLD
            _logFont.lfItalic = 0;
            _logFont.lfUnderline = 0;
            _logFont.lfStrikeOut = 0;
            _logFont.lfCharSet = 0;
            _logFont.lfOutPrecision = 0; // OUT_DEFAULT_PRECIS
            _logFont.lfClipPrecision = 0; // CLIP_DEFAULT_PRECIS
            _logFont.lfQuality = 0; // DEFAULT_QUALITY
            _logFont.lfPitchAndFamily = 0; // DEFAULT_PITCH | FF_DONTCARE
            _logFont.lfFaceName = "Arial";
        }
        
        public QUARORIOFont(Font font)
        {
            // The field initializer has already created _logFont, which ToLogFont fills.
            font.ToLogFont(_logFont);
        }

        
        public QUARORIOFont(int lfHeight, int lfWidth, int lfEscapement, int lfOrientation, int lfWeight, 
            int lfItalic, int lfUnderline, int lfStrikeOut, int lfCharSet, int lfOutPrecision, 
            int lfClipPrecision, int lfQuality, int lfPitchAndFamily, string faceName
            )
        {
            _logFont.lfHeight = lfHeight;
            _logFont.lfWidth = lfWidth;
            _logFont.lfEscapement = lfEscapement;
            _logFont.lfOrientation = lfOrientation;
            _logFont.lfWeight = lfWeight;
            // The byte casts keep only the low 8 bits, so 256 becomes 0.
            _logFont.lfItalic = (byte)lfItalic;
            _logFont.lfUnderline = (byte)lfUnderline;
            _logFont.lfStrikeOut = (byte)lfStrikeOut;
            _logFont.lfCharSet = (byte)lfCharSet;
            _logFont.lfOutPrecision = (byte)lfOutPrecision;
            _logFont.lfClipPrecision = (byte)lfClipPrecision;
            _logFont.lfQuality = (byte)lfQuality;
            _logFont.lfPitchAndFamily = (byte)lfPitchAndFamily;
            _logFont.lfFaceName = faceName;
        }


        /// <summary>
        /// Copies through the full constructor so the new instance gets its own LOGFONT.
        /// </summary>
        public QUARORIOFont Clone()
        {
            QUARORIOFont quarorioFontCopy = new QUARORIOFont(this._logFont.lfHeight, this._logFont.lfWidth, this._logFont.lfEscapement,
                                            this._logFont.lfOrientation, this._logFont.lfWeight, this._logFont.lfItalic,
                                            this._logFont.lfUnderline, this._logFont.lfStrikeOut, this._logFont.lfCharSet,
                                            this._logFont.lfOutPrecision, this._logFont.lfClipPrecision, this._logFont.lfQuality,
                                            this._logFont.lfPitchAndFamily, this._logFont.lfFaceName);

            return quarorioFontCopy;
        }

        #endregion

        #region Comparison
        /// <summary>
        /// True for null or for any differing LOGFONT field. The face name comparison is
        /// case-sensitive, so "arial" and "Arial" count as different.
        /// </summary>
        public bool IsDifferent(QUARORIOFont font)
        {
            if (font == null)
                return true;

            if (font.LfHeight != this._logFont.lfHeight)
                return true;

            if (font.LfWidth != this._logFont.lfWidth)
                return true;

            if (font.LfEscapement != this._logFont.lfEscapement)
                return true;

            if (font.LfOrientation != this._logFont.lfOrientation)
                return true;

            if (font.LfWeight != this._logFont.lfWeight)
                return true;

            if (font.LfItalic != this._logFont.lfItalic)
                return true;

            if (font.LfUnderline != this._logFont.lfUnderline)
                return true;

            if (font.LfStrikeOut != this._logFont.lfStrikeOut)
                return true;

            if (font.LfCharSet != this._logFont.lfCharSet)
                return true;

            if (font.LfOutPrecision != this._logFont.lfOutPrecision)
                return true;

            if (font.LfClipPrecision != this._logFont.lfClipPrecision)
                return true;

            if (font.LfQuality != this._logFont.lfQuality)
                return true;

            if (font.LfPitchAndFamily != this._logFont.lfPitchAndFamily)
                return true;

            if (font.FaceName != this._logFont.lfFaceName)
                return true;

            return false;
        }
        #endregion

        #region Properties
        [XmlElement("lfHeight")]
        public int LfHeight
        { // specifies the height, in logical units, of the font's character cell or character.
            get { return _logFont.lfHeight; }
            set { _logFont.lfHeight = value; }
        }
        
        [XmlElement("lfWidth")]
        public int LfWidth
        { // specifies the average width, in logical units, of characters in the requested font. If lfWidth is zero, the aspect ratio of the device is matched against the digitized aspect ratio of the available fonts to find the closest match, determined by the absolute value of the difference.
            get { return _logFont.lfWidth; }
            set { _logFont.lfWidth = value; }
        }

        [XmlElement("lfEscapement")]
        public int LfEscapement
        { // specifies the angle, in tenths of degrees, between the escapement vector and the x-axis of the device. 
            get { return _logFont.lfEscapement; }
            set { _logFont.lfEscapement = value; }
        }

        [XmlElement("lfOrientation")]
        public int LfOrientation
        { // specifies the angle, in tenths of degrees, between each character's baseline and the x-axis of the device. 
            get { return _logFont.lfOrientation; }
            set { _logFont.lfOrientation = value; }
        }

        [XmlElement("lfWeight")]
        public int LfWeight
        { // specifies the weight of the font in the range 0 through 1000. For example, 400 is normal and 700 is bold. If this value is zero, a default weight is used.
            get { return _logFont.lfWeight; }
            set { _logFont.lfWeight = value; }
        } 

        [XmlElement("lfItalic")]
        public byte LfItalic
        { // specifies an italic font if set to TRUE.
            get { return _logFont.lfItalic; }
            set { _logFont.lfItalic = value; }
        }

        [XmlElement("lfUnderline")]
        public byte LfUnderline
        { // specifies an underlined font if set to TRUE.
            get { return _logFont.lfUnderline; }
            set { _logFont.lfUnderline = value; }
        }

        [XmlElement("lfStrikeOut")]
        public byte LfStrikeOut
        { // specifies a strikeout font if set to TRUE.
            get { return _logFont.lfStrikeOut; }
            set { _logFont.lfStrikeOut = value; }
        }

        [XmlElement("lfCharSet")]
        public byte LfCharSet
        { // specifies the character set.
            get { return _logFont.lfCharSet; }
            set { _logFont.lfCharSet = value; }
        }

        [XmlElement("lfOutPrecision")]
        public byte LfOutPrecision
        { // specifies the output precision. The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
            get { return _logFont.lfOutPrecision; }
            set { _logFont.lfOutPrecision = value; }
        }
     
        [XmlElement("lfClipPrecision")]
        public byte LfClipPrecision
        { // specifies the clipping precision. The clipping precision defines how to clip characters that are partially outside the clipping region.
            get { return _logFont.lfClipPrecision; }
            set { _logFont.lfClipPrecision = value; }
        }

        [XmlElement("lfQuality")]
        public byte LfQuality
        { // specifies the output quality. The output quality defines how carefully GDI must attempt to match the logical-font attributes to those of an actual physical font.
            get { return _logFont.lfQuality; }
            set { _logFont.lfQuality = value; }
        }

        [XmlElement("lfPitchAndFamily")]
        public byte LfPitchAndFamily
        { // specifies the pitch and family of the font. Two members describe the font pitch and the font family.
            get { return _logFont.lfPitchAndFamily; }
            set { _logFont.lfPitchAndFamily = value; }
        }



        [XmlElement("faceName")]
        public string FaceName
        { // specifies the typeface name of the font. Fonts with the same typeface name but a different character set are still different typefaces.
            get { return _logFont.lfFaceName; }
            set { _logFont.lfFaceName = value; }
        }
        #endregion
    }
    #endregion
}
