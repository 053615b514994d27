/*
 * Describes strip previews and lets several strips share one preview maker. StripConfiguration
 * holds the immutable inputs and derives a cache ID from the strip type and the two XML strings;
 * StripCreationParams pairs a caller's strip ID with such a configuration. StripPreviewHolder
 * creates an RGB preview maker for the configuration's strip type, tracks the strip IDs that use
 * it, requests previews with its stored settings and passes finished parts whose strip type
 * matches to a callback until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools;
using QUARORIO.Db;
using IDbCommon = QUARORIO.Db.IDbCommon;

namespace QUARORIO.CP.Preview
{
    public class StripConfiguration
    {
        #region fields

        private readonly Guid _stripCacheID = Guid.Empty;
        private readonly Guid _stripTypeID = Guid.Empty;
        private readonly Size _size = Size.Empty;
        private readonly string _softProofXml = string.Empty;
        private readonly string _imageTreeXml = string.Empty;
        private readonly RotateFlipType _rotateFlipType; 
        #endregion fields

        #region Constructor

        /// <summary>
        /// Deterministic: the same strip type and XML always give the same ID. The Guid's text form
        /// and both strings are joined without a separator, a null soft-proof XML counts as empty,
        /// and rotation and size are left out, so configurations that differ only in those share a
        /// cache ID. The first 16 bytes of the hash form the Guid; a shorter hash leaves the
        /// remaining bytes zero.
        /// </summary>
        public static Guid CreateStripID(Guid stripTypeID, string imageTreeXml, string softProofXml)
        {
            byte[] bytes = HashTool.GetHashFromString_SHA1(stripTypeID + imageTreeXml + (softProofXml ?? string.Empty));
            byte[] b = new byte[16];
            int minLength = Math.Min(bytes.Length, b.Length);

            Array.Copy(bytes, b, minLength);

            return new Guid(b);
        }

        public StripConfiguration(Guid stripTypeID, string imageTreeXml, string softProofXml, RotateFlipType rotateFlipType, Size size)
        {
            _stripCacheID = CreateStripID(stripTypeID, imageTreeXml, softProofXml);
            _stripTypeID = stripTypeID;
            _rotateFlipType = rotateFlipType;

            _softProofXml = softProofXml;
            _imageTreeXml = imageTreeXml;
            _size = size;
        }

        #endregion Constructor

        #region Properties

        public Guid StripCacheID
        {
            get { return _stripCacheID; }
        }

        public Guid StripTypeID
        {
            get { return _stripTypeID; }
        }

        public Size StripSize
        {
            get { return _size; }
        }

        public RotateFlipType RotateFlipType
        {
            get { return _rotateFlipType; }
        }

        public string SoftProofXml
        {
            get { return _softProofXml; }
        }

        public string ImageTreeXml
        {
            get { return _imageTreeXml; }
        }

        #endregion Properties
    }

    public class StripCreationParams
    {

        private readonly StripConfiguration _config;
        private readonly Guid _stripID;

        /// <summary>
        /// stripID is kept as given, separate from the cache ID the configuration derives from its
        /// inputs.
        /// </summary>
        public StripCreationParams(Guid stripID, Guid stripTypeID, string imageTreeXml, string softProofXml, RotateFlipType rotateFlipType, Size size)
        {
            _stripID = stripID;
            _config = new StripConfiguration(stripTypeID, imageTreeXml, softProofXml, rotateFlipType, size);
        }

        public Guid StripID
        {
            get { return _stripID; }
        }

        public StripConfiguration Config
        {
            get { return _config; }
        }


    }

    public class StripPreviewHolder : IDisposable
    {
        private readonly HashSet<Guid> _stripIds = new HashSet<Guid>();

        private readonly QUARORIO.Caching.Preview.RGBImagePreviewMaker _preview;
        private readonly StripConfiguration _config;

        #region Constructor

        public delegate void SendImageDelegate(PreviewPartCreatedEventArgs e);
        private readonly SendImageDelegate _sendImageCallback;

        public StripPreviewHolder(IDbCommon dbCommon, SendImageDelegate sendImageCallback, StripConfiguration config)
        {
            _sendImageCallback = sendImageCallback;
            _config = config;

            _preview = Caching.Preview.RGBImagePreviewMaker.CreateForStrip(dbCommon, _config.StripTypeID);
        }

        #endregion Constructor

        #region Properties

        public StripConfiguration Config
        {
            get { return _config; }

        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Only StripID is taken from original; the XML and rotation come from this holder's own
        /// configuration and the size from finalSize. RGBStripIsReady is handed over as the
        /// completion callback.
        /// </summary>
        public IQuarorioResult GetRGBPreview(Size finalSize, bool highPriority, StripCreationParams original, Guid frameID)
        {
            return _preview.GetStripRGBPreview(original.StripID, frameID, _config.SoftProofXml, _config.ImageTreeXml, _config.RotateFlipType, finalSize, RGBStripIsReady, highPriority);
        }

        /// <summary>
        /// Kept in a set, so adding an ID that is already present counts once.
        /// </summary>
        public void AddUsage(Guid stripId)
        {
            lock (_stripIds)
            {
                _stripIds.Add(stripId);
            }
        }

        /// <summary>
        /// Returns true when no strip IDs remain, so the caller can tell the holder is unused;
        /// removing an unknown ID changes nothing but still reports whether the set is empty.
        /// </summary>
        public bool RemoveUsage(Guid stripId)
        {
            lock (_stripIds)
            {
                _stripIds.Remove(stripId);
                return _stripIds.Count <= 0;
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Only parts for this holder's strip type reach the callback; parts of other strip types
        /// return false without being forwarded.
        /// </summary>
        private bool RGBStripIsReady(object sender, PreviewPartCreatedEventArgs e)
        {
            bool isMyJob = e.Info.StripTypeID == _config.StripTypeID;
            if (!isMyJob) return false;

            _sendImageCallback(e);

            return true;
        }

        #endregion Private methods

        #region IDisposable Members

        /// <summary>
        /// Unregisters RGBStripIsReady from the preview maker before disposing it.
        /// </summary>
        public void Dispose()
        {
            _preview.CancelPreviewRequest(RGBStripIsReady);
            ((IDisposable)_preview).Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
