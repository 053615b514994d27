/*
 * Settings for remote calibration wizard support: an enable flag and a port. They are read from
 * XML by Restore, written by SetXmlNode, checked by Validate and saved per property name.
 */
using System.Xml;

namespace QUARORIO.CPTypes.CaliWizard
{
    public interface IRemoteCaliWizardSettings
    {
        bool EnableRemoteCaliwizardSupport { get; set; }

        int RemoteCaliWizardPort { get; set; }

        bool HasProperty(string name);

        bool PropertyChangeNeedsRestart(string name);

        bool Save(string propertyName);

        bool Restore(XmlNode mainNode);

        XmlNode SetXmlNode(XmlNode mainNode);

        bool Validate(XmlNode mainNode);
    }
}
