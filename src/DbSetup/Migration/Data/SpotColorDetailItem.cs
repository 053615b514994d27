/*
 * Wraps one spot color detail row as a bucket item keyed by spot color, version, set type, profile
 * file size and selected spot color. A static table of known file sizes, loaded once from a
 * resource, supplies the size without touching the disk; other files are measured under
 * AppDataPath. CompareTo ranks the items within a key by creator, conversion count, link count and
 * ItemID, and so picks the bucket's Reference.
 */
using System;
using DbSetup;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.IO;
using System.Collections.Generic;

namespace DbSetup.Migration.Data
{
    class SpotColorDetailItem : BucketItem, IComparable
    {
        const string _keyDef4 = "{0}_{1}_{2}_{3}_{4}";
        const string _keyDef3 = "{0}_{1}_{2}_{3}";
        private Guid _spotColor;
        private string _version;
        private string _inputPath;
        
        private int _convCount;
        /// <summary>
        /// Maps a lowercased relative path to its file size; it is shared by all instances and
        /// filled by the static constructor.
        /// </summary>
        private static Dictionary<string, long> s_knownFileSizes;
        private Guid _creator;
        static SpotColorDetailItem()
        {
         s_knownFileSizes = new Dictionary<string, long>();
        // Each resource line must be "path;size". A bad number, a missing part or a repeated path
        // throws, and a throw here fails the initialization of the type.
        foreach (string line in DbSetup.Properties.Resources.SpotColorDb3Sizes_5_3_1.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = line.Split(new string[] { ";" },StringSplitOptions.RemoveEmptyEntries);
            long len = long.Parse(parts[1]);
            s_knownFileSizes.Add(parts[0].ToLower(), len);
        }
    
        }

        private string _itemType = "Db3File";
        public SpotColorDetailItem(Guid itemId , DataRow row,Guid container, int linkCount, int convCount)
            : base( itemId,EntityType.SpotColorDetails)
        {
            _spotColor = new Guid(row["SpotColor"].ToString());
            
            _version = row["Version"].ToString();
            // An empty SpotSetType keeps the Db3File default.
            if (!string.IsNullOrEmpty(row["SpotSetType"].ToString()))
            {
                _itemType = row["SpotSetType"].ToString();
            }
            _inputPath = row["InputPath"].ToString();
            _creator = new Guid(row["Creator"].ToString());
            _links = linkCount;
            _convCount = convCount;
            _container = container;
            _selectedSpotColor = row["SelectedSpotColor"].ToString();
            // Init comes last because CreateKey reads _inputPath and _itemType through
            // GetProfileInfo.
            Init();
        }

        public Guid Creator
        {
            get
            {
                return _creator;
            }
        }
        private int _links;
        public int Links
        {
            get { return _links; }
        }
        private Guid _container;
        public Guid Container
        {
            get
            {
                return _container;
            }
        }
        private string _selectedSpotColor;
        public string SelectedSpotColor 
        {
            get 
            { 
                return _selectedSpotColor; 
            }
        }

        /// <summary>
        /// Within one key, an item whose creator is not QuarorioCreator ranks ahead of one that is.
        /// The remaining ties rank more conversions first, then more links, then lower ItemID.
        /// </summary>
        public int CompareTo(object obj)
        {
            SpotColorDetailItem d = obj as SpotColorDetailItem;
            if (d == null)
                return -1;
            int n = this.Key.CompareTo(d.Key);
            if (n != 0)
                return n;
            n = _creator.CompareTo( d.Creator);
            // Two different creators, neither of them QuarorioCreator, fall through to the count
            // comparisons.
            if (n != 0)
            {
              if (_creator == BucketItem.QuarorioCreator)
              {
                  return 1;
              }
              else if (d.Creator == BucketItem.QuarorioCreator)
              {
                  return -1;
              }
            }
            
          // The arguments are reversed so that higher counts sort first: this item with 5
          // conversions against one with 2 gives 2.CompareTo(5), which is -1.
          n =  d._convCount.CompareTo(_convCount);
            if (n != 0)
                return n;
            n = d.Links.CompareTo(_links);
            if (n != 0)
                return n;


            // ItemID is the last tie-break, so two items compare equal only when they also share
            // an ItemID.
            n = ItemID.CompareTo(d.ItemID);
            return n;
        }
        public override string ToString()
        {
            string man = string.Empty;
            if (_creator == BucketItem.QuarorioCreator)
            {
                man = "QUARORIO ";
            }
            else
            {
                man = "CUM ";
            }
             man +=ItemID.ToString() + " (" + _convCount.ToString() + " " + Links.ToString() + ")"; 
             return man;
        }
        
        /// <summary>
        /// Strips the *FileSystem* marker to get a relative path. A path in the known-size table
        /// takes its size from there; otherwise the marker is replaced by AppDataPath and the
        /// file's length is read.
        /// </summary>
        public void GetProfileInfo(out string type, out string num, out string profileName)
        {
            
            try {
                string relativePath = _inputPath.Replace("*FileSystem*", "");
                if (s_knownFileSizes.ContainsKey(relativePath.ToLower()))
                {
                    type = _itemType;
                    num = s_knownFileSizes[relativePath.ToLower()].ToString();
                    profileName = _inputPath.Replace("*FileSystem*", "");
                    return;
                }
                 
            // Example: "*FileSystem*\x\a.db3" is not in the table and its file holds 1234 bytes,
            // which gives type Db3File, num "1234" and profileName "\x\a.db3".
            FileInfo fileInfo = new FileInfo(_inputPath.Replace("*FileSystem*", AppDataPath));

            long length = fileInfo.Length;
            

                type =  _itemType;
                num =  length.ToString();
                profileName = relativePath;
                return;
            }
            catch (Exception ex)
            {
                MigrationBase.StaticErrorTrace("SpotColorDetailItem.GetProfileInfo" + ex.Message);
            }
            // On any failure num becomes a fresh GUID, so the key is unique and the item stands in
            // a bucket of its own.
            type = "unknown";
            num = Guid.NewGuid().ToString();
            profileName = "unknown";
        }
        protected override string CreateKey()
        {

            string type, num, profileName;
            GetProfileInfo(out type,out num,out profileName);
            // Example: spot color S, version "2", type Db3File, size 1234 and selected color "Red"
            // give "S_2_Db3File_1234_Red".
            return string.Format(_keyDef4,_spotColor.ToString(),
                 _version, type,num,_selectedSpotColor);
        }
    }
}
