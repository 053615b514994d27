using System;


namespace DbSetup.Migration.Data
{
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class RelatedEntity : Entity, IConversionData
    {
        private string relationField;


        

        public Guid TheRelationID
        {
            get
            {
                return new Guid(Relation);
            }
        }
        public string Relation {
            get {
                return this.relationField;
            }
            set {
                this.relationField = value;
            }
        }

        private Entity _related;
        public Entity Related
        {
            get
            {
                return _related;
            }
            set
            {
                _related = value;
                Relation = value.ID;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Entity : IConversionData
    {
        private string idField;

        private string typeField;

        private string descriptionField;

        private string sourceField;
        private string targetField;


        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }

        public string Target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }


        public Guid TheID
        {
            get
            {
                return new Guid(ID);
            }
            set
            {
                ID = value.ToString();
            }
        }

        public Guid SourceID
        {
            get
            {
                return new Guid(Source);
            }
            set
            {
                Source =value.ToString();
            }
        }
        public Guid TargetID
        {
            get
            {
                return new Guid(Target);
            }
            set
            {
                Target = value.ToString();
            }
        }
        public EntityType EntityType
        {
            get
            {
                return (EntityType)Enum.Parse(typeof(EntityType), Type);
            }
            set
            {
                Type = value.ToString();
            }
        }

        public override string ToString()
        {
            return Type + " " + Source + " -> " + Target;
        }
    }
    public class Conversion : IConversionData
    {
    }
}
