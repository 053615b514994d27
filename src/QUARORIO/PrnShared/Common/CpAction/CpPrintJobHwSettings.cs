/*
 * Holds a print job's per-page hardware settings, keeps each page setting pointing back to this
 * job-level object, and forwards printer matching to every page. For XML, the interface-typed
 * array is exposed through wrapper objects that XmlSerializer can handle, and reading through that
 * property restores the back links.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction
{
    [Serializable]
    public class CpPrintJobHwSettings : IcpPrintJobHwSettings {
        /// <summary>
        /// Ignored by XmlSerializer, which cannot serialize interface types; HwPageSettingsXml
        /// carries the same data.
        /// </summary>
        [XmlIgnore]
        public IcpPrintJobPageHwSettings[] HwPageSettings 
        {
            get { return hwPageSettings; }
            set
            {
                // Each page setting gets HwJobSettings set to this object, so it can reach the
                // job-level settings.
                hwPageSettings = value;
                foreach (IcpPrintJobPageHwSettings setting in hwPageSettings) {
                    setting.HwJobSettings = this;
                }
            }
        }
        private IcpPrintJobPageHwSettings[] hwPageSettings;

        public void MeetPrinter(IConfiguredPrinter printer) {
            foreach (IcpPrintJobPageHwSettings setting in hwPageSettings) {
                setting.MeetPrinter( printer );
            }
        }

        public InterfaceSerializerOfIcpPrintJobPageHwSettings[] HwPageSettingsXml
        {
            get
            {
                return Array.ConvertAll(
                    hwPageSettings,
                    delegate (IcpPrintJobPageHwSettings s)
                    {
                        return new InterfaceSerializerOfIcpPrintJobPageHwSettings(s);
                    }
                );
            }
            set 
            {
                // Unwraps each serializer's Node into the array, then restores the back link as
                // the HwPageSettings setter does.
                hwPageSettings = Array.ConvertAll(
                    value,
                    delegate (InterfaceSerializerOfIcpPrintJobPageHwSettings s)
                    {
                        return s.Node;
                    }
                );
                if (hwPageSettings != null) {
                    foreach(IcpPrintJobPageHwSettings setting in hwPageSettings) {
                        setting.HwJobSettings = this;
                    }
                }
            }
        }

        [Serializable]
        public class InterfaceSerializerOfIcpPrintJobPageHwSettings : Tools.XML.InterfaceSerializerFromPrnShared<IcpPrintJobPageHwSettings> {
            /// <summary>
            /// The parameterless constructor lets XmlSerializer create instances when reading.
            /// </summary>
            public InterfaceSerializerOfIcpPrintJobPageHwSettings() { }
            public InterfaceSerializerOfIcpPrintJobPageHwSettings( IcpPrintJobPageHwSettings node ) : base(node) { }
        }
    }
}
