/*
 * Wraps one printer calibration binding row as a bucket item. Its key joins printer type, paper
 * type and the lowercased name, so bindings that differ only in settings, hardware or container
 * share a bucket. CompareTo then decides which of them becomes the bucket's Reference.
 */
using System;
using DbSetup;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;

namespace DbSetup.Migration.Data
{
    class CaliBindingItem : BucketItem,IComparable
    {
        const string _keyDef = "{0}_{1}_{2}";
        private string _name;
        private Guid _target;
        private Guid _container;
        private Guid _paperType;
        private Guid _printerType;
        private string _settings;
        private string  _hardware;

        /// <summary>
        /// Each GUID column is parsed with new Guid, which throws FormatException on text that is
        /// not a GUID.
        /// </summary>
        public CaliBindingItem(DataRow row, Entity related)
            : base(new Guid(row["ID"].ToString()),
                      EntityType.PrinterCaliContainerBindings)
        {

            _name = row["Name"].ToString();
            _paperType = new Guid(row["PaperType"].ToString());
            _printerType = new Guid(row["PrinterType"].ToString());
            _settings = row["Settings"].ToString();
            _hardware = row["Hardware"].ToString();
            _container = new Guid(row["Container"].ToString());
            _target = related.TargetID;
            Init();
        }

        public string Name
        {
            get { return _name; }
        }
        public Guid Target
        {
            get { return _target; }
        }
        public Guid Container { get { return _container; } }
        public Guid PaperType { get { return _paperType; }}
        public Guid PrinterType { get { return _printerType; } }
        public string Settings { get { return _settings; } }
        public string Hardware { get { return _hardware; } }

        /// <summary>
        /// Example: printer type P, paper type Q and name "Glossy A" give "P_Q_glossy a", with each
        /// GUID in its default hyphenated form.
        /// </summary>
        protected override string CreateKey()
        {
           
            string name = _name.ToLower();
            return string.Format(_keyDef, _printerType.ToString(),
                _paperType.ToString(),name);
        }

       
        
        public int CompareTo(object obj)
        {
            CaliBindingItem item = obj as CaliBindingItem;
            if (item == null)
                return -1;
            int n = this.Key.CompareTo(item.Key);
            if (n != 0)
                return n;
            // Within one key, an item whose container equals this item's target ranks first. The
            // other item's container is also checked against this item's target, and remaining
            // ties sort by ItemID ascending.
            if (_target == Container)
            {
                if (item.Container != _target)
                    return -1;
            }
            else
            {
                if (item.Container == _target)
                    return 1;
            }
            return this.ItemID.CompareTo(item.ItemID);
        }
    }
}
