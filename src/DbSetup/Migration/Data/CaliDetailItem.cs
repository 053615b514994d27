/*
 * Wraps one calibration container detail row as a bucket item. Its key is built from the related
 * entity, the measurement device and a hash of the settings XML. Ordering within a bucket follows
 * the same container-first rule as CaliBindingItem.
 */
using System;
using DbSetup;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.Xml;

namespace DbSetup.Migration.Data
{
    class CaliDetailItem : BucketItem,IComparable
    {
        const string _keyDef = "{0}_{1}_{2}";
        private Guid _target;
        private Guid _container;
        private string _properties;
        private Guid _entity;
        
        public CaliDetailItem(DataRow row, Entity entity)
            : base(new Guid(row["ID"].ToString()),EntityType.PrinterCaliContainerDetails)
        {
            _properties = row["MeasurementProperties"].ToString();
            _container = new Guid(row["Container"].ToString());
            _entity = entity.TheID;
            _target = entity.TargetID;
            Init();
        }
        public Guid Target { get { return _target; } }
        public Guid Container { get { return _container; } }
        public string Properties { get { return _properties;} }
        public Guid Entity { get { return _entity; } }

        protected override string CreateKey()
        {
            string device = string.Empty;
            string settings = string.Empty;
            // Any failure in parsing or reading sets device to this item's fresh ID, which makes
            // the key unique, so the item gets a bucket of its own.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(_properties);
                device = QUARORIO.Tools.XML.XmlTool.ReadXmlNode(doc,
                    "MeasurementProperties|Device");
                QUARORIO.Tools.XML.XmlTool.ExtractSubXml(_properties,
                    "Settings", out settings);
            }
            catch (Exception)
            {
                device = this.ID.ToString();
                settings = string.Empty;
            }
            // Settings are compared by the hash of their lowercased text, so different settings
            // whose hashes collide share a key; string hashes are meaningful only within one
            // process.
            string s = settings.ToLower().GetHashCode().ToString();
            // Example: entity E, device "D1" and hash H give "E_D1_H".
            return string.Format(_keyDef,_entity.ToString(), device, s);
        }

         public int CompareTo(object obj)
        {
            CaliDetailItem d = obj as CaliDetailItem;
            if (d == null)
                return -1;
            int k = this.Key.CompareTo(d.Key);
            if (k != 0)
                return k;
            // An item whose container is this item's target sorts ahead; remaining ties sort by
            // ItemID.
            if (_target == Container)
            {
                if (d.Container != _target)
                    return -1;
            }
            else
            {
                if (d.Container == _target)
                    return 1;
            }
            return this.ItemID.CompareTo(d.ItemID);
        }       
    }
}
