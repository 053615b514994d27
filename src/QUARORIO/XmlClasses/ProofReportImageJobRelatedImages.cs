namespace QUARORIO.XmlClasses
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ProofReportImageJobRelatedImages
    {
        /// <remarks/>
        public string Identifier;

        /// <remarks/>
        public string Name;

        public void Fill(QUARORIO.Caching.Interfaces.IImage apiImage)
        {
            this.Name = apiImage.Name;

            if (apiImage.SourceImageDescription.ProcessDefinition != null)
                this.Identifier = apiImage.SourceImageDescription.ProcessDefinition.Identifier;
        }
    }
}
