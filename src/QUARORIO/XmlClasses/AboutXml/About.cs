using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.AboutXml
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class About {

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string information {
            get {
                return this.informationField;
            }
            set {
                this.informationField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AboutColorProofVersion ColorProofVersion {
            get {
                return this.colorProofVersionField;
            }
            set {
                this.colorProofVersionField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute("module", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public AboutModule[] module {
            get {
                return this.moduleField;
            }
            set {
                this.moduleField = value;
            }
        }

		#region Fields

		private string dateField;

		private string informationField;

		private AboutColorProofVersion colorProofVersionField;

		private AboutModule[] moduleField;
		#endregion
	}

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class AboutColorProofVersion {
        #region Fields
        private string errorHandlingField;

        private version versionField;
        #endregion

        #region Properties

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorHandling {
            get {
                return this.errorHandlingField;
            }
            set {
                this.errorHandlingField = value;
            }
        }
        
        /// <remarks/>
        public version version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        #endregion
	}

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class AboutModule
    {
        #region Fields

        private string defaultNameField;

        private string cLSIDField;

        private string progIDField;

        private string moduleTypeField;

        private string errorHandlingField;

        private bool colorProofField;

        private bool colorProofFieldSpecified;

        private bool profileEditorField;

        private bool profileEditorFieldSpecified;

        private bool spotColorEditorField;

        private bool spotColorEditorFieldSpecified;

        private bool ripServerField;

        private bool ripServerFieldSpecified;

        private version versionField;
        #endregion

        #region Properties

        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string defaultName {
            get {
                return this.defaultNameField;
            }
            set {
                this.defaultNameField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CLSID {
            get {
                return this.cLSIDField;
            }
            set {
                this.cLSIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProgID {
            get {
                return this.progIDField;
            }
            set {
                this.progIDField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string moduleType {
            get {
                return this.moduleTypeField;
            }
            set {
                this.moduleTypeField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorHandling {
            get {
                return this.errorHandlingField;
            }
            set {
                this.errorHandlingField = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ColorProof {
            get {
                return this.colorProofField;
            }
            set {
                this.colorProofField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ColorProofSpecified {
            get {
                return this.colorProofFieldSpecified;
            }
            set {
                this.colorProofFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ProfileEditor {
            get {
                return this.profileEditorField;
            }
            set {
                this.profileEditorField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ProfileEditorSpecified {
            get {
                return this.profileEditorFieldSpecified;
            }
            set {
                this.profileEditorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SpotColorEditor {
            get {
                return this.spotColorEditorField;
            }
            set {
                this.spotColorEditorField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool SpotColorEditorSpecified {
            get {
                return this.spotColorEditorFieldSpecified;
            }
            set {
                this.spotColorEditorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool RipServer {
            get {
                return this.ripServerField;
            }
            set {
                this.ripServerField = value;
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool RipServerSpecified {
            get {
                return this.ripServerFieldSpecified;
            }
            set {
                this.ripServerFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public version version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        #endregion
	}
}
