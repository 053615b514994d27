/*
 * Wraps one printer calibration row as a bucket item whose key is only its calibration state, so
 * all such items fall into at most three buckets.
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
    class PrinterCaliItem : BucketItem,IComparable
    {
        
        public const string Calibrated = "Calibrated";
        public const string NotCalibrated = "NotCalibrated";

        private string _properties;

        public PrinterCaliItem(DataRow row, Entity entity)
            : base(new Guid(row["ID"].ToString()),EntityType.PrinterCali)
        {
            _properties = row["Properties"].ToString();
            Init();
        }
        public string Properties { get { return _properties; } }


        /// <summary>
        /// A true CalibrationOutdated value gives NotCalibrated, and false, passed as the default,
        /// gives Calibrated. XML that fails to load or read gives "unknown".
        /// </summary>
        protected override string CreateKey()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(_properties);
                bool calibrationOutdated = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeBool(doc,
                    "Properties|CalibrationOutdated", false);
                return calibrationOutdated ? NotCalibrated : Calibrated;
            }
            catch (Exception)
            {
                return "unknown";
            }
        }

       /// <summary>
       /// Ordering uses only the key, so the items in one bucket compare equal.
       /// </summary>
       public int CompareTo(object obj)
        {
            if ((!(obj is PrinterCaliItem)))
                return -1;
            return this.Key.CompareTo((obj as PrinterCaliItem).Key);
        }
    }
}
