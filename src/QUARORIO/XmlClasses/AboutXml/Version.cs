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
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class version
    {
        #region Fields

        private int noProductField;

        private int noVersionField;

        private int noReleaseField;

        #endregion

        #region Properties

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noProduct
        {
            get { return noProductField; }
            set { noProductField = value; }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noVersion
        {
            get { return noVersionField; }
            set { noVersionField = value; }
        }

        /// <remarks/>
        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int noRelease
        {
            get { return noReleaseField; }
            set { noReleaseField = value; }
        }

        #endregion

        /// <summary>
        /// ToString Method for version
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string versionFormat = "{0}.{1}.{2}.0";
            string outVersion;
            outVersion = String.Format(versionFormat, this.noProductField, this.noVersionField, this.noReleaseField);
            return outVersion;
        }
    }
}
