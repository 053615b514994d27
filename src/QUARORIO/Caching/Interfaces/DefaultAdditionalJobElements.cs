/*
 * Groups a job's default pieces into one mutable holder: job and image labels, an image frame, two
 * image strips, job strips, sharpening, a color process standard, spot set items, RipResParams
 * keyed by Guid, and a channel ordering method. Each property reads and writes its backing field
 * directly, with no checks or copying. Whoever assigns or fills a value therefore shares that same
 * instance with every later reader.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Types;
using QUARORIO.CPTypes.Image;

using System;
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    public class DefaultAdditionalJobElements
    {
        private Dictionary<System.Guid, RipResParams> _ripResParams;
        private ILabel _defaultJobLabel;
        private List<IJobStrip> _jobStripList;
        private IFrame _defaultFrame;
        private IStrip _defaultStrip1;
        private IStrip _defaultStrip2;
        private ILabel _defaultLabel;
        private IColorProcessStandard _colorProcessStandard;
        private ISharpening _sharpening;
        private IList<ISpotSetItem> _spotSetItems;
        private ChannelOrder.Method _defaultChannelOrderingMethod;

        public DefaultAdditionalJobElements()
        {
            // Only the job strip list and the RipResParams dictionary are created here, so callers
            // can add to those two right away; every other field stays null, or its type's default
            // for the channel ordering method, until set.
            this._jobStripList = new List<IJobStrip>();
            this._ripResParams = new Dictionary<Guid, RipResParams>();
        }

        /// <summary>
        /// The getter hands out the live dictionary, so entries added through it are seen by every
        /// holder of this object; assigning null replaces it for all later readers.
        /// </summary>
        public Dictionary<Guid, RipResParams> DefaultRipResParams
        {
            get { return this._ripResParams; }
            set { this._ripResParams = value; }
        }

        public ILabel DefaultJobLabel
        {
            get { return this._defaultJobLabel; }
            set { this._defaultJobLabel = value; }
        }

        /// <summary>
        /// Like the dictionary, this list is shared by reference, not copied, on both get and set.
        /// </summary>
        public List<IJobStrip> DefaultJobStripList
        {
            get { return this._jobStripList; }
            set { this._jobStripList = value; }
        }
        public IFrame DefaultImageFrame
        {
            get { return this._defaultFrame; }
            set { this._defaultFrame = value; }
        }

        public IStrip DefaultPrimerImageStrip
        {
            get { return this._defaultStrip1; }
            set { this._defaultStrip1 = value; }
        }

        public IStrip DefaultDerivateImageStrip
        {
            get { return this._defaultStrip2; }
            set { this._defaultStrip2 = value; }
        }

        public ILabel DefaultImageLabel
        {
            get { return this._defaultLabel; }
            set { this._defaultLabel = value; }
        }

        public IColorProcessStandard ColorProcessStandard
        {
            get { return this._colorProcessStandard; }
            set { this._colorProcessStandard = value; }
        }

        public ISharpening DefaultSharpening
        {
            get { return this._sharpening; }
            set { this._sharpening = value; }
        }

        /// <summary>
        /// Nothing creates this list here, so it reads as null until a caller assigns one.
        /// </summary>
        public IList<ISpotSetItem> SpotSetItems
        {
            get { return this._spotSetItems; }
            set { this._spotSetItems = value; }
        }

        public ChannelOrder.Method DefaultChannelOrderingMethod
        {
            get { return this._defaultChannelOrderingMethod; }
            set { this._defaultChannelOrderingMethod = value; }
        }
    }
}
