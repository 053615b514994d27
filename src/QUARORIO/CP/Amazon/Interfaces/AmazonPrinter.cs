using QUARORIO.CP.Amazon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Facade over an overview part and a detail part, which are sent to the service by separate
    /// mutations. The property setters route each value to the part that owns it. cpId and
    /// printerId are written to both parts so that each part carries its own key.
    /// </summary>
    public class AmazonPrinter : IAmazonEntity
    {
        [JsonIgnore]
        public AmazonPrinterOverview Overview;
        [JsonIgnore]
        public AmazonPrinterDetail Detail;

        /// <summary>
        /// Both parts are created here so the forwarding properties never hit a null part. The
        /// detail lists start empty.
        /// </summary>
        public AmazonPrinter()
        {
            Overview = new AmazonPrinterOverview();
            Detail = new AmazonPrinterDetail();
        }
        /// <summary>
        /// Copies through the part copy constructors. The list containers are new, but the CaliSet,
        /// Ink and Media items they hold are shared with the source.
        /// </summary>
        public AmazonPrinter(AmazonPrinter p)
        {
            Overview = new AmazonPrinterOverview(p.Overview);
            Detail = new AmazonPrinterDetail(p.Detail);
        }

        /// <summary>
        /// Exposes printerId under the IAmazonEntity key name. It is ignored in JSON so the id is
        /// not serialized twice.
        /// </summary>
        [JsonIgnore]
        public Guid Id { get { return printerId; } }

        public string cpId
        {
            set
            {
                Overview.cpId = value;
                Detail.cpId = value;
            }
            get { return Overview.cpId; }
        }

        public Guid printerId
        {
            set
            {
                Overview.printerId = value;
                Detail.printerId = value;
            }
            get { return Overview.printerId; }
        }


        public String name
        {
            set { Overview.name = value; }
            get { return Overview.name; }
        }
        public String site
        {
            set { Overview.site = value; }
            get { return Overview.site; }
        }
        public String status
        {
            set { Overview.status = value; }
            get { return Overview.status; }
        }
        public String media
        {
            set { Overview.media = value; }
            get { return Overview.media; }
        }
        /// <summary>
        /// A null assignment is stored as Guid.Empty, so after setting null the getter returns
        /// Guid.Empty, never null.
        /// </summary>
        public Guid? mediaId
        {
            set { Overview.mediaId = value ?? Guid.Empty; }
            get { return Overview.mediaId; }
        }
        public bool isCalibrated
        {
            set { Overview.isCalibrated = value; }
            get { return Overview.isCalibrated; }
        }
        [JsonIgnore]
        public DateTime PrinterLastCalibrationDate
        {
            set { Overview.PrinterLastCalibrationDate = value; }
            get { return Overview.PrinterLastCalibrationDate; }
        }
        /// <summary>
        /// String form of PrinterLastCalibrationDate. Setting it parses the text, and getting it
        /// formats the date as round-trip UTC.
        /// </summary>
        public String lastCalibrationDate
        {
            set { Overview.lastCalibrationDate = value; }
            get { return Overview.lastCalibrationDate; }
        }
        public String mediaSize
        {
            set { Detail.mediaSize = value; }
            get { return Detail.mediaSize; }
        }
        /// <summary>
        /// As with mediaId, a null assignment is stored as Guid.Empty.
        /// </summary>
        public Guid? mediaSizeId
        {
            set { Detail.mediaSizeId = value ?? Guid.Empty; }
            get { return Detail.mediaSizeId; }
        }
        public String printerType
        {
            set { Detail.printerType = value; }
            get { return Detail.printerType; }
        }
        public String errorMessage
        {
            set { Detail.errorMessage = value; }
            get { return Detail.errorMessage; }
        }

        public List<CaliSet> caliSets
        {
            set { Detail.caliSets = value; }
            get { return Detail.caliSets; }
        }
        public List<Ink> inks
        {
            set { Detail.inks = value; }
            get { return Detail.inks; }
        }
        public String inkSet
        {
            set { Detail.inkSet = value; }
            get { return Detail.inkSet; }
        }
        public List<Media> medias
        {
            set { Detail.medias = value; }
            get { return Detail.medias; }
        }

        /// <summary>
        /// Return a map with all information about the current printer object
        /// </summary>
        /// <returns>return a map of key value pair with the values of the printer object</returns>
        public Dictionary<string, string> GetKeyValues()
        {
            // Double quotes are escaped so the values can be embedded in a quoted message string.
            // A null value stays null and is dropped below like an empty one.
            var keyMap = new Dictionary<string, string>
            {
                { "printerId", printerId.ToString() },
                { "name", name?.Replace("\"", "\\\"") },
                { "status", status?.Replace("\"", "\\\"") },
                { "site", site?.Replace("\"", "\\\"") },
                { "media", media?.Replace("\"", "\\\"") },
                { "isCalibrated", isCalibrated.ToString() },
                { "lastCalibrationDate", lastCalibrationDate },
                { "mediaSize", mediaSize?.Replace("\"", "\\\"") },
                { "errorMessage", !string.IsNullOrEmpty(errorMessage)? errorMessage.Replace("\"", "\\\""): errorMessage},
                { "printerType", printerType},
                { "inkSet", inkSet},
            };     
            // Each nested item is flattened under a prefix built from its own id or name. The
            // doubled braces keep a literal {0} in the template, which AddToMap fills with a
            // number to keep keys unique.
            medias.ForEach(m => AddToMap(keyMap, m.GetKeyValues(), $"media{{0}}_{m.id}"));
            inks.ForEach(m => AddToMap(keyMap, m.GetKeyValues(), $"inks{{0}}_{m.InkName}"));
            caliSets.ForEach(m => AddToMap(keyMap, m.GetKeyValues(), $"caliSets{{0}}_{m.Name}"));
            // The loop runs over a copy because removing entries from the dictionary being
            // enumerated would throw.
            var originalKeyMap = new Dictionary<string, string>(keyMap);
            foreach (var pair in originalKeyMap)
            {
                // Null or empty values are dropped, so an empty field and a missing field produce
                // the same map.
                if (string.IsNullOrEmpty(pair.Value))
                {
                    _ = keyMap.Remove(pair.Key);
                }
            }

            return keyMap;
        }
        /// <summary>
        /// Add all items from a given map to an existing key map.
        /// Items are added using a given key prefix that will be formated with the '{0}' number
        /// it's ensured that the keys added will be unique from the existing ones in the keyMap by
        /// increasing the number until a unique prefix is found.
        /// </summary>
        /// <param name="keyMap">map used to contain all the values</param>
        /// <param name="newMap">map to add all the values from</param>
        /// <param name="prefixTemplate">prefix to be used to make keys unique</param>
        private void AddToMap(Dictionary<string, string> keyMap, Dictionary<string, string> newMap, string prefixTemplate)
        {
            // Tries prefix numbers 0, 1, 2 … until none of the new keys clashes with an existing
            // one. For example, two media with the same id get media0_<id> and media1_<id>. The
            // whole item is then added under that one prefix.
            var map = newMap.ToList();
            int index = -1;
            string prefix = string.Empty;
            do
            {
                index++;
                prefix = string.Format(prefixTemplate, index);
            }
            while (map.Exists(k => keyMap.ContainsKey(prefix + k.Key)));
            map.ForEach(p => keyMap.Add(prefix + p.Key, p.Value));
        }
        /// <summary>
        /// Used to determine if the calling object is the same as the given object
        /// Method is big because all the values are considered and not just a subset
        /// since any change need to be detected and sended over the wire.
        /// </summary>
        /// <param name="obj"> object to comapre with, gets cast to AmazonPrinter </param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equality compares the flattened key maps, so any field difference, including one
            // inside nested lists, makes two printers unequal.
            var otherPrinter = obj as AmazonPrinter;
            if (otherPrinter == null)
            {
                return false;
            }
            try
            {
                var keyMap = GetKeyValues();
                var mapToCheck = otherPrinter.GetKeyValues();
                
                //recursive compare the values in both maps to check for different values.
                foreach(var pair in mapToCheck)
                {
                    if(!keyMap.ContainsKey(pair.Key))
                    { 
                        return false;
                    }
                    if(keyMap[pair.Key] != pair.Value)
                    {
                        return false;
                    }
                }

                //check for removals of values in keymap
                foreach(var pair in keyMap)
                {
                    if(!mapToCheck.ContainsKey(pair.Key))
                    {
                        return false;
                    }
                }
            }
            catch(Exception e)
            {
                // If building either map throws, for example on a size id repeated within a media,
                // the error is logged and the printers are treated as equal.
                global::BasicTools.Logging.Logging.Log(e);
                return true;
            }
            

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the hashes of the key map entries in an order-independent way, so equal
            // printers get matching hash codes.
            return unchecked(GetKeyValues().Aggregate(0, (h, p) => h ^ (p.Key.GetHashCode() * 31 + p.Value.GetHashCode())));
        }


        public class CaliSet
        {
            public CaliSet() { }
            public CaliSet(CaliSet caliSet)
            {
                Name = caliSet.Name;
                Calibrated = caliSet.Calibrated;
                CaliSetDetail = caliSet.CaliSetDetail;
                State = caliSet.State;
            }
            public String Name { get; set; }
            public Boolean Calibrated { get; set; }
            public Guid CaliSetDetail { get; set; }
            /// <summary>
            /// A null State is written as an empty string, and the printer map then drops that key.
            /// </summary>
            public AmazonCalibrationState State { get; set; }

            public Dictionary<string, string> GetKeyValues()
            {
                return new Dictionary<string, string>
                {
                    { "Name", Name },
                    { "Calibrated", Calibrated.ToString()},
                    { "CaliSetDetail", CaliSetDetail.ToString()},
                    { "State", State != null ?  State.ToString() : "" },
                };
            }

        }
        public class Ink
        {
            public String InkName { get; set; }
            public int InkPercentage { get; set; }

            public Dictionary<string, string> GetKeyValues()
            {
                return new Dictionary<string, string>
                {
                    { "InkName", InkName },
                    { "InkPercentage", InkPercentage.ToString() },
                };
            }
        }

        public class MediaSize
        {
            public String Name;
            public Guid id;

            public MediaSize() { }
            public MediaSize(MediaSize s)
            {
                Name = s.Name;
                id = s.id;
            }

            public Dictionary<string, string> GetKeyValues()
            {
                var keyMap = new Dictionary<string, string>
                {
                    { "Name",  Name},
                    { "id",  id.ToString()},
                };
                return keyMap;
            }
        }
        /// <summary>
        /// Media object and it's size object
        /// </summary>
        public class Media
        {
            public Guid id;
            public String Name;
            public List<MediaSize> Sizes;
            public Media()
            {
                Sizes = new List<MediaSize>();
            }
            public Media(Media m)
            {
                id = m.id;
                Name = m.Name;
                // The new list holds the same MediaSize instances as the source.
                Sizes = new List<MediaSize>(m.Sizes);
            }

            public Dictionary<string, string> GetKeyValues()
            {
                var keyMap = new Dictionary<string, string>
                {
                    { "id",  id.ToString()},
                    { "Name", Name?.ToString()},
                };
                // Size keys combine the size id with the field name, so duplicate size ids inside
                // one media would throw on Add.
                Sizes.ForEach(m => {
                    foreach (var pair in m.GetKeyValues())
                    {
                        keyMap.Add($"size_{m.id}{pair.Key}",  pair.Value);
                    }   
                });
                return keyMap;
            }

        }
        public class AmazonPrinterOverview
        {
            /// <summary>
            /// MinValue marks a printer that has never been calibrated.
            /// </summary>
            public AmazonPrinterOverview() { PrinterLastCalibrationDate = DateTime.MinValue; }
            public AmazonPrinterOverview(AmazonPrinterOverview p)
            {
                cpId = p.cpId;
                printerId = p.printerId;
                name = p.name;
                status = p.status;
                site = p.site;
                media = p.media;
                mediaId = p.mediaId;
                isCalibrated = p.isCalibrated;
                PrinterLastCalibrationDate = p.PrinterLastCalibrationDate;
            }

            public string lastCalibrationDate
            {
                set
                {
                    // DateTime.Parse throws on null or on text it cannot parse.
                    PrinterLastCalibrationDate = DateTime.Parse(value);
                }
                // Always returned in UTC ISO 8601 round-trip form, for example
                // 2020-01-02T03:04:05.0000000Z.
                get { return PrinterLastCalibrationDate.ToUniversalTime().ToString("o"); }
            }

            public string cpId;
            public Guid printerId;
            public String name;
            public String site;
            public String status;
            public String media;
            public Guid mediaId;
            public bool isCalibrated;
            [JsonIgnore]
            public DateTime PrinterLastCalibrationDate;
        }
        public class AmazonPrinterDetail
        {
            public AmazonPrinterDetail()
            {
                caliSets = new List<CaliSet>();
                inks = new List<Ink>();
                medias = new List<Media>();
            }
            public AmazonPrinterDetail(AmazonPrinterDetail p)
            {
                cpId = p.cpId;
                printerId = p.printerId;
                mediaSize = p.mediaSize;
                mediaSizeId = p.mediaSizeId;
                errorMessage = p.errorMessage;
                printerType = p.printerType;
                caliSets = new List<CaliSet>(p.caliSets);
                inks = new List<Ink>(p.inks);
                inkSet = p.inkSet;
                // Like the other lists, medias gets a new container holding the same items.
                medias = new List<Media>(p.medias);
            }
            public String errorMessage
            {
                set { _errorMessage = value; }
                // Empty text is reported as null, so serialization and GetKeyValues treat it the
                // same as no message.
                get { return !string.IsNullOrEmpty(_errorMessage) ? _errorMessage : null; }
            }

            public string cpId;
            public Guid printerId;
            public String mediaSize;
            public Guid mediaSizeId;
            public String printerType;
            public List<CaliSet> caliSets;
            public List<Ink> inks;
            public String inkSet;
            public List<Media> medias;
            private string _errorMessage;
        }
    }
}
