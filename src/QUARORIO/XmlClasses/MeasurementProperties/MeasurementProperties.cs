/*
 * Maps the MeasurementProperties XML document to objects for XmlSerializer. The root element holds
 * the device name, the software filter and a Settings element whose only value is the UV flag. All
 * child elements are unqualified, so they are written without a namespace prefix. Each property
 * only stores its value in the matching private field, so reading a document fills the fields and
 * writing one emits them.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.MeasurementProperties
{
    /// <remarks>
    /// The MeasurementProperties XML of a calibration: the measuring device, its software filter
    /// and its settings.
    /// </remarks>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class MeasurementProperties {

        private string deviceField;

        private string softwareFilterField;

        /// <summary>
        /// When Settings is null the serializer leaves the Settings element out. A document without
        /// that element leaves it null, so code that reads UV must check Settings first.
        /// </summary>
        private MeasurementPropertiesSettings settingsField;

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Device {
            get {
                return this.deviceField;
            }
            set {
                this.deviceField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SoftwareFilter {
            get {
                return this.softwareFilterField;
            }
            set {
                this.softwareFilterField = value;
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MeasurementPropertiesSettings Settings {
            get {
                return this.settingsField;
            }
            set {
                this.settingsField = value;
            }
        }
    }

    /// <remarks/>
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class MeasurementPropertiesSettings {

        /// <summary>
        /// Written as "true" or "false"; a Settings element without a UV child leaves it false.
        /// </summary>
        private bool uVField;

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool UV {
            get {
                return this.uVField;
            }
            set {
                this.uVField = value;
            }
        }
    }
}
