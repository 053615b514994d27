using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace QUARORIO.XmlClasses.Updates
{
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Updates
    {
        /// <remarks/>
        [XmlElementAttribute("Update")]
        public UpdatesUpdate[] Update {
            get {
                return this.updateField;
            }
            set {
                this.updateField = value;
            }
        }

		#region Fields

		private UpdatesUpdate[] updateField;

		#endregion
	}

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true)]
    public class UpdatesUpdate {

        /// <remarks/>
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        public uint Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }

		#region Fields

		private string idField;

		private uint actionField;

		#endregion
	}
}
