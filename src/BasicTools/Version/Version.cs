using System.Xml.Serialization;
namespace BasicTools.Version
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class version {
        
        private int noProductField;
        
        private int noVersionField;
        
        private int noReleaseField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noProduct {
            get {
                return this.noProductField;
            }
            set {
                this.noProductField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noVersion {
            get {
                return this.noVersionField;
            }
            set {
                this.noVersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noRelease {
            get {
                return this.noReleaseField;
            }
            set {
                this.noReleaseField = value;
            }
        }

        /// <summary>
        /// Writes Version Number as integer string seperated by "." as can be seen in DB
        /// </summary>
        public override string ToString()
        {
            var versionIntString = "{0}.{1}.{2}.0";
            string version = string.Format(versionIntString, 
                this.noProductField, 
                this.noVersionField, 
                this.noRelease);
            return version;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class AboutColorProofVersion {
        
        private string errorHandlingField;
        
        private version versionField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class AboutModule {
        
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string defaultName {
            get {
                return this.defaultNameField;
            }
            set {
                this.defaultNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CLSID {
            get {
                return this.cLSIDField;
            }
            set {
                this.cLSIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ProgID {
            get {
                return this.progIDField;
            }
            set {
                this.progIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string moduleType {
            get {
                return this.moduleTypeField;
            }
            set {
                this.moduleTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorHandling {
            get {
                return this.errorHandlingField;
            }
            set {
                this.errorHandlingField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ColorProof {
            get {
                return this.colorProofField;
            }
            set {
                this.colorProofField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColorProofSpecified {
            get {
                return this.colorProofFieldSpecified;
            }
            set {
                this.colorProofFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ProfileEditor {
            get {
                return this.profileEditorField;
            }
            set {
                this.profileEditorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProfileEditorSpecified {
            get {
                return this.profileEditorFieldSpecified;
            }
            set {
                this.profileEditorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool SpotColorEditor {
            get {
                return this.spotColorEditorField;
            }
            set {
                this.spotColorEditorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpotColorEditorSpecified {
            get {
                return this.spotColorEditorFieldSpecified;
            }
            set {
                this.spotColorEditorFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool RipServer {
            get {
                return this.ripServerField;
            }
            set {
                this.ripServerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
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
    }
}
