using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace QUARORIO.Caching.Preview
{
    /// <summary>
    /// Makes the RGB preview of one image or strip type: the raw preview stored in the database is
    /// read once, kept in memory or in a file of the preview folder (as WriteToHD says), and handed
    /// with the soft proof settings to the preview service, which converts it and calls back.
    /// </summary>
    public class RGBImagePreviewMaker : IPreview, IDisposable
    {
        private const int SmallPreviewLimit = 100 * 1024;

        private readonly IDbCommon _db;
        private Guid _id;
        private bool _isStrip;
        private readonly WriteToHD _writeToHD;
        private readonly object _lock = new object();
        private readonly HashSet<Guid> _requestedIDs = new HashSet<Guid>();
        private byte[] _rawImage;
        private string _rawImageFile;

        private RGBImagePreviewMaker(IDbCommon db, Guid id, bool isStrip, WriteToHD writeToHD)
        {
            _db = db;
            _id = id;
            _isStrip = isStrip;
            _writeToHD = writeToHD;
        }

        /// <summary>
        /// A maker for the database's images or strip types; InitPreview names the one to show.
        /// </summary>
        public RGBImagePreviewMaker(ICPDatabase systemDB)
            : this(systemDB.DBCommon, Guid.Empty, false, WriteToHD.NEVER)
        {
        }

        public static RGBImagePreviewMaker CreateForImage(IDbCommon db, Guid imageID, WriteToHD writeToHD)
        {
            return new RGBImagePreviewMaker(db, imageID, false, writeToHD);
        }

        /// <summary>
        /// All strips of one strip type share the raw preview of that type; it stays in memory.
        /// </summary>
        public static RGBImagePreviewMaker CreateForStrip(IDbCommon db, Guid stripTypeID)
        {
            return new RGBImagePreviewMaker(db, stripTypeID, true, WriteToHD.NEVER);
        }

        public IQuarorioResult GetImageRGBPreview(string softProofXML, string imageTreeXML, RotateFlipType rotateFlip, Size finalSize, PreviewPartCreatedDelegate onReady, bool highPriority, bool isPureImagePreview)
        {
            AdditionalImageInfo tag = AdditionalImageInfo.CreateForImage(highPriority, _id, Guid.Empty);
            return RequestPreview(_id, softProofXML, imageTreeXML, rotateFlip, finalSize, tag, onReady, highPriority);
        }

        public IQuarorioResult GetStripRGBPreview(Guid stripID, Guid frameID, string softProofXML, string imageTreeXML, RotateFlipType rotateFlip, Size finalSize, PreviewPartCreatedDelegate onReady, bool highPriority)
        {
            AdditionalImageInfo tag = AdditionalImageInfo.CreateForStrip(highPriority, stripID, frameID, _id);
            return RequestPreview(stripID, softProofXML, imageTreeXML, rotateFlip, finalSize, tag, onReady, highPriority);
        }

        /// <summary>
        /// Uses the given raw preview instead of the one stored in the database.
        /// </summary>
        public void InitPreview(byte[] inRawImage)
        {
            lock (_lock)
            {
                DropRawImage();
                StoreRawImage(inRawImage);
            }
        }

        /// <summary>
        /// Switches to the image or (for a strip frame) strip type id and reads its raw preview
        /// from the database; NotFound when there is none.
        /// </summary>
        public IQuarorioResult InitPreview(Guid id, FrameType frameType)
        {
            lock (_lock)
            {
                DropRawImage();
                _id = id;
                _isStrip = frameType == FrameType.JobStripFrame;
                if (LoadRawImage() == null)
                    return QuarorioResultFactory.GetWarning(QuarorioResultType.NotFound);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public bool CancelPreviewRequest(PreviewPartCreatedDelegate onReady)
        {
            Guid[] requested;
            lock (_lock)
            {
                requested = new Guid[_requestedIDs.Count];
                _requestedIDs.CopyTo(requested);
            }
            bool cancelled = false;
            foreach (Guid requestID in requested)
                cancelled |= PreviewServiceSingleton.ServiceInstance.CancelPreview(requestID, onReady);
            return cancelled;
        }

        /// <summary>
        /// Forgets the raw preview; the next request reads it from the database again.
        /// </summary>
        public IQuarorioResult Clear()
        {
            lock (_lock)
            {
                DropRawImage();
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public void Dispose()
        {
            lock (_lock)
            {
                DropRawImage();
                _requestedIDs.Clear();
            }
        }

        private IQuarorioResult RequestPreview(Guid requestID, string softProofXML, string imageTreeXML, RotateFlipType rotateFlip, Size finalSize, AdditionalImageInfo tag, PreviewPartCreatedDelegate onReady, bool highPriority)
        {
            byte[] rawImage;
            lock (_lock)
            {
                rawImage = LoadRawImage();
                if (rawImage == null)
                    return QuarorioResultFactory.GetWarning(QuarorioResultType.NotFound);
                _requestedIDs.Add(requestID);
            }
            PreviewServiceSingleton.ServiceInstance.GetPreview(new RGBPreviewParams(requestID, rawImage, false, imageTreeXML, softProofXML,
                rotateFlip, finalSize, tag, null, onReady, highPriority));
            return QuarorioResultFactory.GetSuccess();
        }

        private byte[] LoadRawImage()
        {
            if (_rawImage != null)
                return _rawImage;
            if (_rawImageFile != null && File.Exists(_rawImageFile))
                return File.ReadAllBytes(_rawImageFile);

            byte[] data;
            int size;
            bool found = _isStrip ? _db.GetStripPreview(_id, out data, out size) : _db.GetPreview(_id, out data, out size);
            if (!found || data == null || size <= 0)
                return null;
            if (data.Length != size)
                Array.Resize(ref data, size);
            StoreRawImage(data);
            return data;
        }

        /// <summary>
        /// ALWAYS keeps the raw preview in a file, ABOVE100K when it is larger than 100 KB,
        /// LOWRESOURCES in a 32-bit process; NEVER (and every other case) keeps it in memory.
        /// </summary>
        private void StoreRawImage(byte[] data)
        {
            if (data == null)
                return;
            bool toFile = _writeToHD == WriteToHD.ALWAYS
                || (_writeToHD == WriteToHD.ABOVE100K && data.Length > SmallPreviewLimit)
                || (_writeToHD == WriteToHD.LOWRESOURCES && !Environment.Is64BitProcess);
            if (!toFile)
            {
                _rawImage = data;
                return;
            }
            string folder = PreviewServiceSingleton.ServiceInstance.PreviewPath;
            Directory.CreateDirectory(folder);
            _rawImageFile = Path.Combine(folder, _id.ToString() + ".raw");
            File.WriteAllBytes(_rawImageFile, data);
        }

        private void DropRawImage()
        {
            _rawImage = null;
            if (_rawImageFile != null)
            {
                try
                {
                    File.Delete(_rawImageFile);
                }
                catch (IOException ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
                _rawImageFile = null;
            }
        }
    }
}
