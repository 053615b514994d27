using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using QUARORIO.CPTypes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CP.Standard;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// PreprocessSerializer(Adapter Class)
    /// The adapter class is used for XmlSerialization of a IColorPreprocess. Since the
    /// .NET XmlSerializer is not able to serialize a interface it is required to use this class for 
    /// serialization. This wrapper is passed to the constructor of XmlSerializer.
    /// When serializing the framework accesses this class and its IXmlSerializable methods are called.
    /// IXmlSerializable is declared by .NET class System.Xml.Serialization.IXmlSerializable
    /// </summary>
    public class PreprocessSerializer : IXmlSerializable
    {
        #region Constructor
        private IColorPreprocess _colorPreprocess = new ColorPreprocess();

        public PreprocessSerializer()
        { }

        public PreprocessSerializer(IColorPreprocess colorPreprocess)
        {
            this._colorPreprocess = colorPreprocess;
        }
        #endregion

        #region Property
        /// <summary>
        /// Getter for object that should be serialized
        /// </summary>
        public IColorPreprocess ColorPreprocess
        {
            get { return _colorPreprocess; }
        }
        #endregion

        #region Method

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Converts an object from XML to .NET object Interface IColorPreprocess
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(XmlReader reader)
        {

            // A missing or zero count means the element holds no preprocess data, and the default
            // preprocess is kept. The wrapper element is skipped in that case.
            string colorPreprocessCountStr = reader.GetAttribute("ColorPreprocessCount");
            int cppCnt = 0;
            if (!string.IsNullOrEmpty(colorPreprocessCountStr))
            {
                cppCnt = XmlConvert.ToInt32(colorPreprocessCountStr);
            }
            if (cppCnt == 0)
            {
                reader.Skip();
                return;
            }

            //
            // Deserialize ColorPreprocess
            //
            InterfaceSerializerFree<IColorPreprocess> serializer = new InterfaceSerializerFree<IColorPreprocess>(_colorPreprocess);
            // The first child element is the common-use preprocess; its result is replaced once
            // the domain-specific items are read.
            reader.ReadStartElement();
            serializer.ReadXml(reader);
            _colorPreprocess = serializer.Node;
            IColorPreprocess colorPreprocessItem = _colorPreprocess;

            //
            // Deserialize ColorPreprocess for specific color domain
            //
            for (int i = 0; i < cppCnt; i++)
            {
                string keyValue = reader.GetAttribute("ColorDomain");
                var preprocessItem = new ColorPreprocess() as IColorPreprocess;

                // create object
                serializer = new InterfaceSerializerFree<IColorPreprocess>(preprocessItem);
                serializer.ReadXml(reader);

                ((IColorPreprocess)preprocessItem).Key = keyValue;

                // Each node is wrapped in a new ColorPreprocess so that no instance created by the
                // serializer becomes a link in the chain.
                if (i == 0)
                {
                    _colorPreprocess = new ColorPreprocess(serializer.Node);
                    colorPreprocessItem = _colorPreprocess;
                }
                else
                {
                    colorPreprocessItem.nextItem = new ColorPreprocess(serializer.Node);
                    colorPreprocessItem = colorPreprocessItem.nextItem;
                }
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Converts a .NET object IColorPreprocess to Xml
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            // A null preprocess writes no count attribute, so reading it back falls into the
            // zero-count path.
            if (_colorPreprocess == null)
            {
                return;
            }

            int cntColorConversion = 0;
            IColorPreprocess colorPreprocessItem = _colorPreprocess;

            // count
            while (colorPreprocessItem != null)
            {
                cntColorConversion++;
                colorPreprocessItem = colorPreprocessItem.nextItem;
            }

            // count color conversion object
            writer.WriteAttributeString("ColorPreprocessCount", cntColorConversion.ToString());

            // write preprocess for common use
            writer.WriteStartElement("PreprocessForCommonUse");
            
            InterfaceSerializerFree<IColorPreprocess> serializer = new InterfaceSerializerFree<IColorPreprocess>(_colorPreprocess);
            serializer.WriteXml(writer);

            writer.WriteEndElement();

            // serialize preprocess for specific color domain
            colorPreprocessItem = _colorPreprocess;
            while (colorPreprocessItem != null)
            {
                // An empty key is written as "default". ReadXml then restores it as "default", not
                // as empty.
                string keyValue = string.IsNullOrEmpty(colorPreprocessItem.Key) ? "default" : colorPreprocessItem.Key;

                writer.WriteStartElement("PreprocessForSpecificColorDomain");
                writer.WriteAttributeString("ColorDomain", keyValue);

                serializer = new InterfaceSerializerFree<IColorPreprocess>(colorPreprocessItem);
                serializer.WriteXml(writer);

                writer.WriteEndElement();

                colorPreprocessItem = colorPreprocessItem.nextItem;
            }
        }

        #endregion
    }
}
