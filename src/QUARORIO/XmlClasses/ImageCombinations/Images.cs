using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.ImageCombinations
{
    /// <remarks>
    /// The Images XML the image tools return when they combine loose files into images: one
    /// Image element per combined image.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Images {

        /// <remarks/>
        [XmlElementAttribute("Image", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ImagesImage[] Image { get; set; }
    }

    /// <remarks>
    /// One combined image: its main file (with the files of its sub-images) and its colours.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class ImagesImage {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ImagesImageFiles files { get; set; }

        /// <remarks>The image type ID as the element's text.</remarks>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Xml.XmlNode[] TypeID { get; set; }

        /// <remarks>1 for a native file, as the element's text.</remarks>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Xml.XmlNode[] isNative { get; set; }

        /// <remarks>1 when the image has one file, as the element's text.</remarks>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Xml.XmlNode[] hasOneFile { get; set; }

        /// <remarks>1 for a multi-channel image, as the element's text.</remarks>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Xml.XmlNode[] multiCh { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ImagesImagePageParams pageParams { get; set; }

        /// <remarks>Each colour element with its content (its text is the colour, e.g. "CMYK:Cyan").</remarks>
        [XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItemAttribute("color", typeof(System.Xml.XmlNode[]), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
        public System.Xml.XmlNode[][] colors { get; set; }
    }

    /// <remarks>The page of a multi-page file the image comes from.</remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class ImagesImagePageParams {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int pageNumber { get; set; }
    }

    /// <remarks/>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class ImagesImageFiles {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public t_ImageFileHierachyFile file { get; set; }
    }

    /// <remarks>
    /// A list of image files, each possibly with files of its own.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    public class t_ImageFileHierachy {

        /// <remarks/>
        [XmlElementAttribute("file", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public t_ImageFileHierachyFile[] files { get; set; }
    }

    /// <remarks>
    /// One image file: its path, the image information XML the image tools read from it, the
    /// password of a protected file, and the files that belong to it.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    public class t_ImageFileHierachyFile {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FileName { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Password { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ImageInfo { get; set; }

        /// <remarks>
        /// The same image information XML as ImageInfo.
        /// </remarks>
        [XmlIgnoreAttribute()]
        public string ImageInfoXml {
            get {
                return this.ImageInfo;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public t_ImageFileHierachy SubImages { get; set; }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public t_ImageFileHierachy files { get; set; }
    }
}
