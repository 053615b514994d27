/*
 * Describes requests for RGB previews and applies the final per-output transform to a rendered
 * image. An RGBPreviewParams holds the phase-1 inputs for one image (raw data, image tree XML,
 * soft-proof XML, alpha and priority flags) plus a list of RGBPreviewPhase2Params, each giving a
 * rotate/flip, a requested size, a tag and callbacks. When requests for the same image meet,
 * MergeParamsets builds a combined instance: it ORs the flags, folds the phase-2 lists together by
 * merging entries that EqualPhase2 matches, and marks both inputs Cancelled.
 * Phase2Transform.PerformPhase2Transformation then applies one phase-2 entry to a rendered image
 * by resizing or cloning it, then rotating or flipping it, and tagging the result with
 * AdditionalImageInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using QUARORIO.Cache.Interface;

using QUARORIO.BasicTypes; 

namespace QUARORIO.Caching.Preview
{
    /// <summary>
    /// Metadata stored in Image.Tag for a preview. Every id defaults to Guid.Empty, and the
    /// single-flag public constructor sets only the high-res flag.
    /// </summary>
    public class AdditionalImageInfo
    {
        private Guid _imageID = Guid.Empty;
        private readonly bool _isHighResPreview;
        private Guid _stripTypeId = Guid.Empty;
        private Guid _frameID = Guid.Empty;


        /// <summary>
        /// Leaves the strip type empty. CreateForLabel builds the same values, and only
        /// CreateForStrip sets a strip type.
        /// </summary>
        public static AdditionalImageInfo CreateForImage(bool isHighResPreview, Guid imageID,Guid frameID)
        {
            return new AdditionalImageInfo(isHighResPreview, imageID, frameID, Guid.Empty);
        }

        public static AdditionalImageInfo CreateForLabel(bool isHighResPreview, Guid imageID, Guid frameID)
        {
            return new AdditionalImageInfo(isHighResPreview, imageID, frameID, Guid.Empty);
        }

        public static AdditionalImageInfo CreateForStrip(bool isHighResPreview, Guid imageID, Guid frameID, Guid stripTypeId)
        {
            return new AdditionalImageInfo(isHighResPreview, imageID, frameID, stripTypeId);
        }

        public AdditionalImageInfo(bool isHighResPreview)
        {
            _isHighResPreview = isHighResPreview;
        }

        private AdditionalImageInfo(bool isHighResPreview, Guid imageID, Guid frameID, Guid stripTypeId)
        {
            _isHighResPreview = isHighResPreview;
            _imageID = imageID;
            _frameID = frameID;
            _stripTypeId = stripTypeId;
        }

        /// <summary>
        /// Copy constructor. Phase2Transform uses it so that the result image gets its own tag
        /// instance instead of sharing one with its source.
        /// </summary>
        public AdditionalImageInfo(AdditionalImageInfo source)
        {
            _imageID = source._imageID;
            _isHighResPreview = source._isHighResPreview;
            _stripTypeId = source._stripTypeId;
            _frameID = source._frameID;
        }

        /// <summary>
        /// Copies every id but replaces the high-res flag. Phase2Transform uses this to stamp the
        /// resolution that was actually produced.
        /// </summary>
        public AdditionalImageInfo(AdditionalImageInfo source, bool isHighResPreview)
        {
            _imageID = source._imageID;
            _isHighResPreview = isHighResPreview;
            _stripTypeId = source._stripTypeId;
            _frameID = source._frameID;
        }

        public bool IsHighResPreview
        {
            get { return _isHighResPreview; }
        }

        public Guid ImageID
        {
            get { return _imageID; }
        }

        public Guid StripTypeID
        {
            get { return _stripTypeId; }
        }

        public Guid FrameID
        {
            get { return _frameID; }
        }
    }

    /// <summary>
    /// One requested output of a preview: its orientation, its target size, the tag it carries, and
    /// the callbacks to run when it is ready.
    /// </summary>
    public class RGBPreviewPhase2Params
    {
        private readonly Size _size = Size.Empty;
        private readonly RotateFlipType _rotateFlip;
        private readonly AdditionalImageInfo _tag =null;
        /// <summary>
        /// Public and readonly. MergeParamsets chains these delegates from two equal requests so
        /// that every caller is notified.
        /// </summary>
        public readonly PreviewServiceSingleton.RGBPreviewCreatedDelegate PrevCreatedDelegate;
        private PreviewPartCreatedDelegate _onReady;

        public RGBPreviewPhase2Params(RotateFlipType rotateFlip, Size size, AdditionalImageInfo tag, PreviewServiceSingleton.RGBPreviewCreatedDelegate prevCreatedDelegate, PreviewPartCreatedDelegate onReady)
        {
            _rotateFlip = rotateFlip;
            _size = size;
            _tag = tag;
            PrevCreatedDelegate = prevCreatedDelegate;
            _onReady = onReady;
        }

        public RotateFlipType RotateFlip
        {
            get { return _rotateFlip; }
        }

        public Size Size
        {
            get { return _size; }
        }

        public AdditionalImageInfo Tag
        {
            get { return _tag; }
        }

        public PreviewPartCreatedDelegate OnReady
        {
            get { return _onReady; }
            set { _onReady = value; }
        }

        /// <summary>
        /// Rotation is applied after resizing, so the requested size, given in output orientation,
        /// is transposed first for 90/270-degree turns. Example: a request of 200x100 with
        /// Rotate90FlipNone becomes 100x200; fitting a 400x800 image gives factors 0.25 and 0.25,
        /// which yields 100x200, and rotation then gives 200x100.
        /// </summary>
        public Size CalculateResizeTarget(Size imageSize)
        {
            return GetAdjustedSize(RotateFlipSize(_size, _rotateFlip), imageSize);
        }

        /// <summary>
        ///     Known preview size might have been passed in Polling interface, even if service is loaded -
        ///     check resize factor to identify lowres preview requests reliably before service loads image
        /// </summary>
        public static Size GetExpectedSize(RotateFlipType rotateFlip, Size requested, Size phase1ImageSize)
        {
            Size rotated = RotateFlipSize(phase1ImageSize, rotateFlip);
            return GetAdjustedSize(requested, rotated);
        }

        /// <summary>
        /// Compares only geometry and tag ids. The high-res flag and the callbacks are ignored, so
        /// requests from different callers for the same output count as equal and get merged.
        /// </summary>
        public bool EqualPhase2(RGBPreviewPhase2Params other)
        {
            if (other == null)
                return false;
            if (_rotateFlip != other._rotateFlip)
                return false;
            if (_size != other._size)
                return false;
            if (_tag.FrameID != other._tag.FrameID)
                return false;
            if (_tag.ImageID != other._tag.ImageID)
                return false;
            if (_tag.StripTypeID != other._tag.StripTypeID)
                return false;

            return true;
        }

        /// <summary>
        /// Delegate.Combine puts the old invocation list ahead of the new one, so earlier
        /// subscribers are called first, and a null on either side yields the other delegate.
        /// Geometry and tag come from newSet.
        /// </summary>
        public static RGBPreviewPhase2Params MergeParamsets(RGBPreviewPhase2Params oldSet, RGBPreviewPhase2Params newSet)
        {
            PreviewServiceSingleton.RGBPreviewCreatedDelegate prevCreatedDelegate =
                (PreviewServiceSingleton.RGBPreviewCreatedDelegate)
                    Delegate.Combine(oldSet.PrevCreatedDelegate, newSet.PrevCreatedDelegate);
            PreviewPartCreatedDelegate onReadyDelegate = (PreviewPartCreatedDelegate)Delegate.Combine(oldSet.OnReady, newSet.OnReady);

            return new RGBPreviewPhase2Params(newSet._rotateFlip, newSet._size, newSet._tag, prevCreatedDelegate, onReadyDelegate);
        }

        #region Helpers

        /// <summary>
        /// In RotateFlipType, odd enum values are the 90 and 270 degree variants, with or without a
        /// flip, and they swap width and height. Even values keep the axes as they are.
        /// </summary>
        private static Size RotateFlipSize(Size orig, RotateFlipType rotateFlip)
        {
            switch ((int) rotateFlip % 2)
            {
                case 1: //transposed
                    return new Size(orig.Height, orig.Width);
                default:
                    return orig;
            }
        }

        /// <summary>
        /// Fits the image into the request while keeping its aspect ratio, and never upscales. A
        /// width or height of 0 or -1 means that side is unconstrained. Example: a request of 300x0
        /// against a 1200x800 image gives a factor of 0.25, so the result is 300x200.
        /// </summary>
        private static Size GetAdjustedSize(Size requested, Size imageSize)
        {
            bool noHeight = (requested.Height == -1) || (requested.Height == 0);
            bool noWidth = (requested.Width == -1) || (requested.Width == 0);

            if (noHeight)
            {
                if (noWidth) return imageSize;
                if (requested.Width < imageSize.Width)
                {
                    double resizeFactor = (double)requested.Width / imageSize.Width;
                    return new Size(requested.Width, (int)Math.Round(resizeFactor * imageSize.Height));
                }
                return imageSize;
            }

            if (noWidth)
            {
                if (requested.Height < imageSize.Height)
                    return new Size((int)Math.Round(requested.Height / (double)imageSize.Height * imageSize.Width), requested.Height);
                return imageSize;
            }

            // The image already fits in both dimensions, so it keeps its own size.
            if (requested.Width >= imageSize.Width && requested.Height >= imageSize.Height) return imageSize;

            double resizeFactorY = (double)requested.Height / imageSize.Height;
            double resizeFactorX = (double)requested.Width / imageSize.Width;

            // The smaller factor wins so that both sides fit. Example: a request of 300x300
            // against 1200x800 gives Y 0.375 and X 0.25, so X is used and the result is 300x200.
            return resizeFactorY < resizeFactorX
                   ? new Size((int)Math.Round(resizeFactorY * imageSize.Width), requested.Height)
                   : new Size(requested.Width, (int)Math.Round(resizeFactorX * imageSize.Height));
        }

        #endregion
    }

    /// <summary>
    ///     Represents a complete task to create a highres preview: Phase0: load raw data, build imageTree, phase1: 
    /// </summary>
    public class RGBPreviewParams
    {
        public readonly Guid ImageID;
        private readonly bool _highPriority;
        private readonly bool _useAlpha;
        /// <summary>
        /// All outputs to be derived from a single phase-1 render of this image.
        /// </summary>
        private readonly List<RGBPreviewPhase2Params> _phase2 = new List<RGBPreviewPhase2Params>();

        /// <summary>
        /// Chains to the private constructor for the phase-1 fields and then records this request
        /// as the first phase-2 entry.
        /// </summary>
        public RGBPreviewParams(Guid imageID, byte[] rawImageData, bool useAlpha, string imageTreeXML, string softProofXML, 
            RotateFlipType rotateFlip, Size size, AdditionalImageInfo tag, PreviewServiceSingleton.RGBPreviewCreatedDelegate prevCreatedDelegate, PreviewPartCreatedDelegate onReady,
            bool highPriority): this(imageID,rawImageData,useAlpha,imageTreeXML, softProofXML, highPriority)
        {
            _phase2.Add(new RGBPreviewPhase2Params(rotateFlip, size, tag, prevCreatedDelegate, onReady));
        }

        /// <summary>
        /// Allow to synchronize against polling API request threads being
        /// redirected to late-comming phase1 params sets
        /// </summary>
        public object ParamsLock = new object();
        public readonly byte[] RawImageData;
        public readonly string ImageTreeXML;
        /// <summary>
        /// Unlike the other phase-1 inputs, this field is writable.
        /// </summary>
        public string SoftProofXML;

        private RGBPreviewParams(Guid imageID, byte[] rawImageData, bool useAlpha, string imageTreeXML, string softProofXML, bool highPriority)
        {
            ImageID = imageID;
            _highPriority = highPriority;
            RawImageData = rawImageData;
            _useAlpha = useAlpha;
            ImageTreeXML = imageTreeXML;
            SoftProofXML = softProofXML;
        }

        public bool HighPriority
        {
            get { return _highPriority; }
        }

        public bool UseAlpha
        {
            get { return _useAlpha; }
        }

        /// <summary>
        /// Set to true by MergeParamsets and ExtendPhase2Params to mark an instance whose work has
        /// moved into another instance.
        /// </summary>
        private bool _cancelled;
        public bool Cancelled
        {
            get
            {
                return _cancelled;
            }
            set
            {
                _cancelled = value;
            }
        }
        public List<RGBPreviewPhase2Params> Phase2 { get { return _phase2; } }

        /// <summary>
        /// True when this request's phase-1 result can stand in for other's. Ids, tree XML and
        /// soft-proof XML must match. This request must have at least other's priority and must use
        /// alpha if other does. If this has no raw data, other must have none either; if both have
        /// data, the bytes must be equal. Raw data here and none in other still counts as a match,
        /// so the test is one-directional.
        /// </summary>
        public bool SuperseedsPhase1Of(RGBPreviewParams other)
        {
            if (other == null) return false;
            if (ImageID != other.ImageID) return false;
            if (!_highPriority && other._highPriority) return false;
            if (ImageTreeXML!= other.ImageTreeXML) return false;
            if (SoftProofXML != other.SoftProofXML) return false;
            if (!_useAlpha && other._useAlpha) return false;
            if(RawImageData==null && other.RawImageData!=null) return false;
            if (RawImageData != null && other.RawImageData != null)
            {
                if (RawImageData.Length != other.RawImageData.Length) return false;
                if (!RawImageData.SequenceEqual(other.RawImageData))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// If either side is null, the other side is returned as it is and nothing is cancelled.
        /// </summary>
        public static RGBPreviewParams MergeParamsets(RGBPreviewParams oldSet, RGBPreviewParams newSet)
        {
            if (oldSet == null)
                return newSet;

            if (newSet == null)
                return oldSet;

            // Keeps new soft-proof XML unless it is empty or the old one is longer. Example: old
            // length 120 and new length 80 keeps the old value.
            string softProofXML = newSet.SoftProofXML;
            if (string.IsNullOrEmpty(softProofXML))
            {
                softProofXML = oldSet.SoftProofXML;
            }
            else if (!string.IsNullOrEmpty(oldSet.SoftProofXML) && oldSet.SoftProofXML.Length > softProofXML.Length)
            {
                softProofXML = oldSet.SoftProofXML;
            }
            // Raw data, image tree and id come from newSet, while alpha and priority are ORed, so
            // the merged request never loses either flag.
            RGBPreviewParams re = new RGBPreviewParams(newSet.ImageID, newSet.RawImageData, newSet._useAlpha || oldSet._useAlpha, newSet.ImageTreeXML, softProofXML, oldSet._highPriority || newSet._highPriority);
            // Old entries are copied first and new ones are merged into them, so matching outputs
            // combine their callbacks instead of being rendered twice.
            re._phase2.AddRange(oldSet._phase2);

            re.ExtendPhase2Params(newSet._phase2);

            //since we return a new combined instance, cancel the old ones
            oldSet.Cancelled = true;
            newSet.Cancelled = true;
            return re;
        }

        /// <summary>
        /// Folds another request's outputs into this instance in place and cancels that request.
        /// Phase-1 fields and flags are left untouched.
        /// </summary>
        public void ExtendPhase2Params(RGBPreviewParams newSet)
        {
            ExtendPhase2Params(newSet._phase2);
            newSet.Cancelled = true;
        }
        /// <summary>
        /// Each entry that equals an existing one is replaced by the merged pair; any other entry
        /// is appended. Appended entries are searched too, so duplicates within newP2set also
        /// merge.
        /// </summary>
        private void ExtendPhase2Params(List<RGBPreviewPhase2Params> newP2set)
        {
            foreach (RGBPreviewPhase2Params newP2 in newP2set)
            {
                int findIndex = _phase2.FindIndex(x => x.EqualPhase2(newP2));
                if (findIndex >= 0)
                {
                    RGBPreviewPhase2Params oldP2 = _phase2[findIndex];
                    _phase2[findIndex] = RGBPreviewPhase2Params.MergeParamsets(oldP2, newP2);
                }
                else
                {
                    _phase2.Add(newP2);
                }
            }
        }

        public override string ToString()
        {
            return ImageID.ToString() + " " + ImageTreeXML;
        }
    }
}

namespace QUARORIO.Caching.Preview
{
    using QUARORIO.CPTypes;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using QUARORIO.Cache.Interface;
    using System;
    using global::BasicTools.Logging;
    using QUARORIO.BasicTypes; 

    [Log("Preview")]
    internal class Phase2Transform: global::BasicTools.TraceBase<Phase2Transform>    
    {
        /// <summary>
        /// Performs rotation or resize operations. Assigns new tag to result. The created Image object gets its own life, and still needs to be disposed.
        /// </summary>
        public static Image PerformPhase2Transformation(Image rgbImage, bool isHighResPreview, RGBPreviewPhase2Params phase2, string logContext)
        {
            // Any exception is logged with the given context and null is returned, so callers must
            // handle a null image.
            try
            {
                // The caller's input image has its Tag overwritten here, including on the path
                // that returns the input unchanged.
                AdditionalImageInfo imageInfo = new AdditionalImageInfo(phase2.Tag, isHighResPreview);
                rgbImage.Tag = imageInfo;

                Image result = null;
                // With no rotation and no size, the input instance itself is returned rather than
                // a copy.
                if ((phase2.RotateFlip == RotateFlipType.RotateNoneFlipNone) && phase2.Size.IsEmpty)
                {
                    result = rgbImage;
                    return result;
                }

                if (!phase2.Size.IsEmpty)
                {
                    Size resize = phase2.CalculateResizeTarget(rgbImage.Size);

                    // A target with a zero side, for example from an image of zero size, falls
                    // back to a plain clone.
                    if (resize.Height != 0 && resize.Width != 0)
                    {
                        result = ResizeAndCloneImage(rgbImage, resize.Width, resize.Height);
                    }
                    else
                    {
                        result = (Image)rgbImage.Clone();
                    }
                }
                else
                {
                    result = (Image)rgbImage.Clone();
                }

                // ResizeAndCloneImage returns null when drawing fails.
                if (result == null)
                {
                    return null;
                }

                // A separate tag copy keeps the result from sharing a tag object with the input.
                result.Tag = new AdditionalImageInfo(imageInfo);

                // Rotation comes after resizing, which is why CalculateResizeTarget transposes the
                // request for quarter turns.
                if (phase2.RotateFlip != RotateFlipType.RotateNoneFlipNone)
                {
                    result.RotateFlip(phase2.RotateFlip);
                }

                return result;
            }
            catch (Exception e)
            {
                Logging.Log(e, ColorProofProductThread.CloudServices, logContext);
                return null;
            }
        }

        /// <summary>
        /// Draws the whole source image, scaled, onto a new 32bpp ARGB bitmap of the target size.
        /// The Graphics object is disposed here and the bitmap belongs to the caller. On an
        /// exception it logs and returns null.
        /// </summary>
        private static Image ResizeAndCloneImage(Image image, int width, int height)
        {
            try
            {
                Image result = new Bitmap(width, height, PixelFormat.Format32bppArgb);

                using (Graphics graphics = Graphics.FromImage(result))
                {
                    graphics.CompositingMode = CompositingMode.SourceOver;
                    Rectangle sourceRectangle = new Rectangle(0, 0, image.Width, image.Height);
                    Rectangle destinationRectangle = new Rectangle(0, 0, width, height);
                    graphics.DrawImage(image, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
                }

                return result;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return null;
            }
        }
    }
}
