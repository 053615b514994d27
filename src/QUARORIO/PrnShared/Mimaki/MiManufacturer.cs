/*
 * Root of the Mimaki XML configuration, holding one JV model and one UJF model under their own
 * element names and presenting both through Models.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki
{
    [Serializable]
    [XmlRoot(ElementName = "Manufacturer", Namespace = "Mimaki")]
    public class MiManufacturer : Manufacturer
    {
        #region Fields & Properties

        private Model _miUvModel;

        [XmlElement(ElementName = "MiJvModel", Type = typeof(JV33.MiJvModel))]
        public Model MiJvModel
        {
            get { return _miUvModel; }
            set { _miUvModel = value; }
        }

        private Model _miUjfModel;

        [XmlElement(ElementName = "MiUjfModel", Type = typeof(UJF706.MiUjfModel))]
        public Model MiUjfModel
        {
            get { return _miUjfModel; }
            set { _miUjfModel = value; }
        }

        #endregion


        [XmlIgnore]
        public override Model[] Models
        {
            // Builds a new two-element array on each call, JV first; a model absent from the XML
            // stays null in it. The setter discards input, and XmlIgnore keeps this member out of
            // serialization.
            get { return new[] { MiJvModel, MiUjfModel }; }
            set { }
        }
    }
}
