/*
 * Pattern file reference whose identifier is the element text, rebuilt as an ExternalFileId when
 * XmlSerializer assigns it; Id stays null until then.
 */
using QUARORIO.BasicTools.ExternalFiles;
using System;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Printer
{
    public class Pattern
    {
        [XmlText(Type = typeof(string))]
        public string SerializationContent
        {
            get { return _id.ToString(); }
            set
            {
                _id = new ExternalFileId(value);
            }
        }

        IExternalFileId _id;

        [XmlIgnore]
        public IExternalFileId Id { get { return _id; } }
    }
}
