/*
 * Holds one color preprocess setting per color space (CMYK, RGB, Gray, LAB, Multi), plus a
 * conversion type and a print condition ICC file name, as a syncable item. Each color space has
 * two properties over the same field. The first is an XmlIgnore interface property for code. The
 * second wraps the field in InterfaceSerializerFree, which XmlSerializer uses: its getter supplies
 * the wrapper when writing and its setter takes the wrapper's Node when reading. The copy
 * constructor builds fresh ColorPreprocess objects from the source's values instead of sharing its
 * references.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Tools.XML;

namespace QUARORIO.Types
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ColorPreprocessSet : SyncItemBase, IColorPreprocessSet
    {
        /// <summary>
        /// Defaults to Smart for a set created without a source.
        /// </summary>
        private ConversionType _CurrentConversionType = ConversionType.Smart;
        //serializing
        private IColorPreprocess _cmyk = new ColorPreprocess();
        private IColorPreprocess _rgb = new ColorPreprocess();
        private IColorPreprocess _gray = new ColorPreprocess();
        private IColorPreprocess _lab = new ColorPreprocess();
        private IColorPreprocess _multi = new ColorPreprocess();
        /// <summary>
        /// Starts empty rather than null, so a default set can itself be the source of the copy
        /// constructor, whose String.Copy throws on null.
        /// </summary>
        private string _PrintConditionICCFileName = String.Empty;

        public ColorPreprocessSet()
        {
        }

		/// <summary>
		/// <para>Copy constructor.</para>
		/// <para>Performs a 'Deep' copy on 
		/// <see cref="IColorPreprocessSet"/> source.</para></summary>
		/// <param name="source">Instance of color preprocess set.</param>
		public ColorPreprocessSet(IColorPreprocessSet source) : this()
		{
			// A null source leaves the parameterless defaults: Smart conversion, five new
			// ColorPreprocess objects and an empty file name.
			if (source != null)
			{
				this.CurrentConversionType = source.CurrentConversionType;
				//serializing
				this._cmyk = new ColorPreprocess(source.CMYK);
				// Each color space gets a new ColorPreprocess constructed from the source's value
				// rather than the source's reference; CMYK just above is handled the same way.
				this._rgb = new ColorPreprocess(source.RGB);
				this._gray = new ColorPreprocess(source.Gray);
				this._lab = new ColorPreprocess(source.LAB);
				this._multi = new ColorPreprocess(source.Multi);
			    // String.Copy returns a distinct string instance; it throws ArgumentNullException
			    // if the source's file name is null.
			    this.PrintConditionICCFileName = String.Copy(source.PrintConditionICCFileName);
			}
		}

        /// <summary>
        /// Gets or sets current conversion type
        /// </summary>
        public ConversionType CurrentConversionType
        {
            get { return _CurrentConversionType; }
            set { _CurrentConversionType = value; }
        }

        #region Colors
        /// <summary>
        /// Hidden from XmlSerializer because it cannot serialize an interface-typed member;
        /// CMYKSerialize carries this value instead.
        /// </summary>
        [XmlIgnore]
        public IColorPreprocess CMYK {
            get { return _cmyk; }
            set { _cmyk = value; }
        }

        /// <summary>
        /// The getter returns a new wrapper around the current field on every call, so editing the
        /// returned wrapper's content does not replace the field; only the setter does. The setter
        /// dereferences value, so assigning null throws NullReferenceException.
        /// </summary>
        [XmlElement("CMYK", typeof(InterfaceSerializerFree<IColorPreprocess>))]
        [SyncParentIgnore]
        public InterfaceSerializerFree<IColorPreprocess> CMYKSerialize
        {
            get
            {
                return new InterfaceSerializerFree<IColorPreprocess>(_cmyk);
            }
            set
            {
                this._cmyk = value.Node;
            }
        }

        [XmlIgnore]
        public IColorPreprocess RGB
        {
            get { return _rgb; }
            set { _rgb = value; }
        }

        /// <summary>
        /// Same wrapper pattern as CMYKSerialize, for the RGB field.
        /// </summary>
        [XmlElement("RGB", typeof(InterfaceSerializerFree<IColorPreprocess>))]
        [SyncParentIgnore]
        public InterfaceSerializerFree<IColorPreprocess> RGBSerialize
        {
            get
            {
                return new InterfaceSerializerFree<IColorPreprocess>(_rgb);
            }
            set
            {
                this._rgb = value.Node;
            }
        }

        [XmlIgnore]
        public IColorPreprocess Gray
        {
            get { return _gray; }
            set { _gray = value; }
        }

        /// <summary>
        /// Same wrapper pattern as CMYKSerialize, for the Gray field.
        /// </summary>
        [XmlElement("Gray", typeof(InterfaceSerializerFree<IColorPreprocess>))]
        [SyncParentIgnore]
        public InterfaceSerializerFree<IColorPreprocess> GraySerialize
        {
            get
            {
                return new InterfaceSerializerFree<IColorPreprocess>(_gray);
            }
            set
            {
                this._gray = value.Node;
            }
        }

        [XmlIgnore]
        public IColorPreprocess LAB
        {
            get { return _lab; }
            set { _lab = value; }
        }

        /// <summary>
        /// Same wrapper pattern as CMYKSerialize, for the LAB field.
        /// </summary>
        [XmlElement("LAB", typeof(InterfaceSerializerFree<IColorPreprocess>))]
        [SyncParentIgnore]
        public InterfaceSerializerFree<IColorPreprocess> LABSerialize
        {
            get
            {
                return new InterfaceSerializerFree<IColorPreprocess>(_lab);
            }
            set
            {
                this._lab = value.Node;
            }
        }

        [XmlIgnore]
        public IColorPreprocess Multi
        {
            get { return _multi; }
            set { _multi = value; }
        }

        /// <summary>
        /// Same wrapper pattern as CMYKSerialize, for the Multi field.
        /// </summary>
        [XmlElement("Multi", typeof(InterfaceSerializerFree<IColorPreprocess>))]
        [SyncParentIgnore]
        public InterfaceSerializerFree<IColorPreprocess> MultiSerialize
        {
            get
            {
                return new InterfaceSerializerFree<IColorPreprocess>(_multi);
            }
            set
            {
                this._multi = value.Node;
            }
        }
        #endregion

        /// <summary>
        /// Not marked XmlIgnore, so XmlSerializer writes it as a plain element, as it does
        /// CurrentConversionType.
        /// </summary>
        public string PrintConditionICCFileName
        {
            get { return _PrintConditionICCFileName; }
            set { _PrintConditionICCFileName = value; }
        }
    }
}
