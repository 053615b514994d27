/*
 * Maps a module list to and from XML for the pool. ModuleSerializer only hands a ModuleList to the
 * project's generic XML serializer and casts the result back. ModuleList holds a time string and
 * the modules. Each Module keeps a name, a state and an info string in the XML. Its live status
 * object and process id are marked XmlIgnore, so they never survive a round trip.
 */
namespace QUARORIO.Pool.Data
{
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using QUARORIO.Tools.XML;

    public static class ModuleSerializer
    {
        public static string GetXml(ModuleList data)
        {
            // The derived module's extra public fields are written as elements because the base
            // class lists that type in XmlInclude.
            return GenericXmlTypeClassSerializer.SaveXmlToString(data);
        }

        public static ModuleList Create(string xml)
        {
            // The cast throws if the XML's root does not deserialize to a ModuleList.
            return (ModuleList)GenericXmlTypeClassSerializer.LoadXmlFromString(xml);
        }
    }

    [XmlRoot(ElementName = "ModuleList")]
    public class ModuleList
    {
        [XmlElement("Time")]
        public string Time { get; set; }

        /// <summary>
        /// Each module is written as its own repeated Module element directly under the root, with
        /// no wrapping list element.
        /// </summary>
        [XmlElement("Module")]
        public List<Module> Modules { get; set; }
    }

    /// <summary>
    /// XmlInclude lets the serializer read and write the derived module type through a Module-typed
    /// list entry.
    /// </summary>
    [XmlInclude(typeof(AmazonModule))]
    public class Module
    {
        [XmlIgnore]
        private int _processID = -1;

        /// <summary>
        /// The parameterless constructor is required by XmlSerializer. Process id -1 is the value a
        /// module keeps until one is assigned.
        /// </summary>
        public Module()
        {
            _processID = -1;
        }

        public Module(string name, ServiceStateEnum state, QUARORIO.ServiceTools.ServerMonitorStatus info):this()
        {
            this.Name = name;
            this.State = state;
            this.Info = info;
        }

        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("State")]
        public ServiceStateEnum State { get; set; }

        /// <summary>
        /// The live status object is not serialized. InfoString carries the text form under the
        /// Info element instead.
        /// </summary>
        [XmlIgnore]
        public QUARORIO.ServiceTools.ServerMonitorStatus Info { get; set; }
        
        [XmlIgnore]
        public int ProcessID 
        {
            get 
            {
                return _processID;
            }
            set 
            {
                _processID = value;
            }
        }

        private string _infoString;
        [XmlElement("Info")]
        public string InfoString 
        {
            get 
            {
                return _infoString;
            }
            set 
            {
                _infoString = value;
            }
        }
    }

    public class AmazonModule : Module
    {
        //info/status
        public string AwsUserId;
        public string AwsIotThingName;
        public string AwsAccessKey;
        public string AwsSecretKey;
        public string AwsToken;
        public string AwsJobSyncUri;
        public string AwsIdToken;
        public string SettingsJson;
        // Non-empty while the companion is refreshing the credentials.
        public string IsRefreshing;
        public AmazonModule()
        {
        }

        /// <summary>
        /// Copies the name, state, live info and process id from a plain module. InfoString is not
        /// copied and stays null.
        /// </summary>
        public AmazonModule(Module module)
            :base(module.Name, module.State, module.Info )            
        {
            base.ProcessID = module.ProcessID;
        }
    }

}
