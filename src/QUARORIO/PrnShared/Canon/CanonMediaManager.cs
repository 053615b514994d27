using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace QUARORIO.PrnShared.Canon
{
    public partial class CanonMediaManager : IDisposable
    {
        public static int DbRGB;
        public static int DbCMYK;
        private string _modelName;
        private string _pathToDb;
        unsafe private byte* _mediaData;
        private Dictionary<String, CanonDataMedia>[] _mediaList;

        unsafe public CanonMediaManager(string modelName)
        {
            this._modelName = modelName;
            this._mediaData = null;

            // Slot 0 stays null: the list is indexed directly by dbType, which is only ever DbRGB
            // (1) or DbCMYK (2). Any other dbType fails in the methods that index it.
            this._mediaList = new Dictionary<string, CanonDataMedia>[3];

            this._mediaList[1] = new Dictionary<string, CanonDataMedia>();
            this._mediaList[2] = new Dictionary<string, CanonDataMedia>();
        }

        unsafe private void TerminateMediaLib()
        {
            if (_mediaData != null)
            {
                // The library is terminated before its buffer is freed, because it still works on
                // that memory. The pointer is then nulled so a second Dispose does nothing.
                Module1.IPFML_Terminate(_mediaData);
                Module1._aligned_free(_mediaData);

                _mediaData = null;
            }
        }

        private void Cleanup()
        {
            this.TerminateMediaLib();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool InitMediaLib()
        {
            string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string separator = @"\";

            // The database folder is looked for next to the executing assembly, for example
            // "C:\App\IPFMLDB\".
            string pathToDb = path + separator + "IPFMLDB" + separator;
            return InitMediaLib(pathToDb);
        }

        /// <summary>
        /// Starts the native Canon media library (IPFML) on the database in pathToDb. That library
        /// is not present here, so it does not start (false) and every query gives an empty result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool InitMediaLib(string pathToDb)
        {
            this._pathToDb = pathToDb;
            return false;
        }

        /// <summary>
        /// Reads the media of the database dbType into the list; only reached once the native
        /// library has started, which it does not here, so nothing is read.
        /// </summary>
        private void GetMedia(string locale, int dbType)
        {
        }

        /// <summary>
        /// The processing tables of a paper and print mode, from the native library. It is not
        /// present here: none are found and the list stays empty.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetTables(ushort paperType, ushort paperTypeEx, ushort printQuality, ushort optimizeFlag, ushort inputResolutionId, ref List<byte[]> tableList)
        {
            return false;
        }

        public void FreeMediaList()
        {
            this._mediaList[1].Clear();
            this._mediaList[2].Clear();
        }

        public IDictionary<String, CanonDataMedia> GetMediaList(string pLocale, int dbType)
        {
            if (!this.CheckMediaLibStatus(pLocale, dbType))
            {
                return new Dictionary<string, CanonDataMedia>();
            }

            // This returns the cached dictionary itself, so callers share it with later calls, and
            // FreeMediaList empties it.
            return this._mediaList[dbType];
        }

        public IList<CanonQualityAndRes> GetPrintmodesForMedia(string pLocale, int dbType, string mediaName)
        {
            CanonDataMedia pRet = null;

            if (!this.CheckMediaLibStatus(pLocale, dbType))
            {
                return new List<CanonQualityAndRes>();
            }

            pRet = null;

            if (this._mediaList[dbType].TryGetValue(mediaName, out pRet))
            {
                return pRet.MediaList;
            }

            return new List<CanonQualityAndRes>();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe private bool CheckMediaLibStatus(string locale, int dbType)
        {
            // The native media library is started lazily on first use. If it cannot start, callers
            // get an empty result instead of an exception.
            if ((_mediaData == null) && !InitMediaLib())
            {
                return false;
            }

            // An empty list is taken to mean not loaded yet, so a database that really holds no
            // media is queried again on every call.
            if (this._mediaList[dbType].Count == 0)
            {
                this.GetMedia(locale, dbType);
            }

            return true;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            this.Cleanup();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        static CanonMediaManager()
        {
            DbCMYK = 2;
            DbRGB = 1;
        }
    }
}
