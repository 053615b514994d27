/*
 * Holds a strip's ID and an RGB preview maker built from the system database, and fills the
 * preview lazily for one strip type at a time. GetImagePreview remembers the last requested strip
 * type and calls Load only when the type changes. Load and LoadLight both go through LoadIntern,
 * which initializes the preview for that type as a JobStripFrame. A failed load returns null and
 * forgets the type.
 */
#region Using
using System;
using System.Diagnostics;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Preview;
using QUARORIO.CPTypes.Types;
#endregion

namespace QUARORIO.CacheStructure.Strip
{
    public class CachedStrip : ICachedStrip
    {
        #region member vars
        IDbForCache _db;

        IPreview _imagePreview;
        Guid _id = new Guid();
        /// <summary>
        /// Guid.Empty means no strip type is currently loaded into the preview.
        /// </summary>
        Guid _stripTypeID = Guid.Empty;
        #endregion

        #region constructors
        /// <summary>
        /// Both db and its DbForCache must be non-null, and id must be non-empty. Otherwise the
        /// trace lines are written and an exception is thrown.
        /// </summary>
        public CachedStrip(Guid id, IDbForCache db, ICPSystem cpSystem)
        {
            Trace.WriteLineIf(null == db, "null reference passed as parameter for db!");
            Trace.WriteLineIf(Guid.Empty == id, "invalid ID passed!");

            if (db == null || db.DbForCache == null)
            {
                throw new ArgumentNullException();
            }
            if (Guid.Empty == id)
            {
                throw new ArgumentException();
            }

            _id = id;
            _db = db;
            // A single preview maker is created here and reused for every strip type requested
            // later.
            _imagePreview = new RGBImagePreviewMaker(cpSystem.SystemDB);

        }
        #endregion

        #region GetImagePreview
        /// <summary>
        /// Call this methode to
        /// get the preview of the current strip.
        /// </summary>

        public IPreview GetImagePreview(Guid stripTypeID)
        {
            // An empty strip type is rejected, because LoadIntern treats an empty type as nothing
            // to load.
            if (stripTypeID == Guid.Empty)
                throw new ArgumentNullException();

            // Requesting the same type again returns the cached preview without reloading.
            if (_stripTypeID == Guid.Empty || _stripTypeID != stripTypeID)
            {
                this._stripTypeID = stripTypeID;
                // The new type is stored before loading; after a failed load it is cleared so the
                // next call for the same type loads again.
                if (this.Load() == false)
                {
                    this._stripTypeID = Guid.Empty;
                    return null;
                }
            }
            return this._imagePreview;
        }
        #endregion

        #region public properties
        public Guid ID
        {
            get { return _id; }
        }
        #endregion

        #region ICacheItem
        public bool Load()
        {
            bool bReturn = this.LoadIntern();
            return bReturn;
        }

        public bool LoadLight()
        {
            bool bReturn = this.LoadIntern();
            return bReturn;
        }
        private bool LoadIntern()
        {
            // Before any strip type has been set, loading reports success without touching the
            // preview.
            if (_stripTypeID == Guid.Empty)
                return true;

            Trace.WriteLineIf(null == _db, "null reference passed as parameter for db!");
            Trace.WriteLineIf(Guid.Empty == _id, "invalid strip ID passed!");

            // The preview is initialized for the stored strip type; a failure is traced and
            // reported as false.
            IQuarorioResult res = this._imagePreview.InitPreview(this._stripTypeID, FrameType.JobStripFrame);

            if (!res.Succeeded)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "Load", "CachedStrip: Getting RAW image data for the strip preview failed!"));
                return false;
            }

            return true;

        }

        public bool Save()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public LengthUnit CurrentUnit
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
        #endregion ICacheItem

    }
}
