/*
 * Holds one workflow's image scaling, mirroring, channel inversion and media box settings as plain
 * fields behind the IImageProcessing properties. Two scaling groups sit side by side, an absolute
 * one measured in CurrentScalingUnit and a percentage one, and each group has its own per-edge
 * flags, values and ScaleOption. The copy constructor is the only code that moves values between
 * instances, and it copies field by field.
 */
using QUARORIO.BasicTypes.Types;
using System;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Types
{
    /// <summary>
    /// Image scaling, mirroring, channel inversion and media box settings for a workflow.
    /// </summary>
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public class ImageProcessing : SyncItemBase, IImageProcessing
    {
        /// <summary>
        /// These three flags have no initializer, so a new instance starts with scaling, mirroring
        /// and channel inversion all off.
        /// </summary>
        private bool _UseScaling;
        private bool _Mirror;
        private bool _InvertChannels;
        //serializing
        private LargeImage _LargerThanPaper = LargeImage.ResizeImageDependingPrintOutSize;
        /// <summary>
        /// The absolute group starts in mm with both edges enabled at 100 and the scale option, so
        /// turning on UseScaling alone already has values to work with.
        /// </summary>
        private ScalingUnit _CurrentScalingUnit = ScalingUnit.mm;
        private bool _UseScalingShortEdge = true;
        private Double _ScalingShortEdge = 100;
        private bool _UseScalingLongEdge = true;
        private Double _ScalingLongEdge = 100;
        private ScaleOption _CurrentScalingMethod = ScaleOption.scale;
        /// <summary>
        /// The percentage group keeps separate fields from the absolute group, so changing one
        /// group's values or method leaves the other's untouched.
        /// </summary>
        private bool _UsePercentageScalingShortEdge = true;
        private Double _PercentageScalingShortEdge = 100;
        private bool _UsePercentageScalingLongEdge = true;
        private Double _PercentageScalingLongEdge = 100;
        private ScaleOption _CurrentPercentageScalingMethod = ScaleOption.scale;
        /// <summary>
        /// Media box defaults to ArtBox unless a copy or a setter replaces it.
        /// </summary>
        private QUARORIO.CPTypes.BoundingBoxType _MediaBox = QUARORIO.CPTypes.BoundingBoxType.ArtBox;

        /// <summary>
        /// Leaves every field at its initializer default.
        /// </summary>
        public ImageProcessing()
        {
        }

		/// <summary>
		/// <para>Scale constructor.</para>
		/// <para>Performs a 'Shallow' copy on 
		/// <see cref="IImageProcessing"/> source.</para></summary>
		/// <param name="source">Valid instance of image processing class.</param>
		public ImageProcessing(IImageProcessing source) : this()
		{
			//serializing
            this._LargerThanPaper = source.LargerThanPaper;
            // Source must not be null, since the first read already dereferences it. Each of the
            // sixteen fields declared here is assigned from source, so a new field must be added
            // here too, or copies keep its default. State held in SyncItemBase is not taken from
            // source by this constructor.
            this._UseScaling = source.UseScaling;
            this._CurrentScalingUnit = source.CurrentScalingUnit;
            this._UseScalingShortEdge = source.UseScalingShortEdge;
            this._ScalingShortEdge = source.ScalingShortEdge;
            this._UseScalingLongEdge = source.UseScalingLongEdge;
            this._ScalingLongEdge = source.ScalingLongEdge;
            this._CurrentScalingMethod = source.CurrentScalingMethod;
            this._UsePercentageScalingShortEdge = source.UsePercentageScalingShortEdge;
            this._PercentageScalingShortEdge = source.PercentageScalingShortEdge;
            this._UsePercentageScalingLongEdge = source.UsePercentageScalingLongEdge;
            this._PercentageScalingLongEdge = source.PercentageScalingLongEdge;
            this._CurrentPercentageScalingMethod = source.CurrentPercentageScalingMethod;
            this._Mirror = source.Mirror;
            this._InvertChannels = source.InvertChannels;
            this._MediaBox = source.MediaBox;
		}
        #region IImageProcessing Members

        /// <summary>
        /// Each property below is a direct get and set on its field, with no range or consistency
        /// checks, so negative, zero or NaN edge values are stored as given and no property changes
        /// another.
        /// </summary>
        public LargeImage LargerThanPaper
        {
            get { return _LargerThanPaper; }
            set { _LargerThanPaper = value; }
        }

        public bool UseScaling
        {
            get { return _UseScaling; }
            set { _UseScaling = value; }
        }

        public ScalingUnit CurrentScalingUnit
        {
            get { return _CurrentScalingUnit; }
            set { _CurrentScalingUnit = value; }
        }

        public bool UseScalingShortEdge
        {
            get { return _UseScalingShortEdge; }
            set { _UseScalingShortEdge = value; }
        }

        public Double ScalingShortEdge
        {
            get { return _ScalingShortEdge; }
            set { _ScalingShortEdge = value; }
        }

        public bool UseScalingLongEdge
        {
            get { return _UseScalingLongEdge; }
            set { _UseScalingLongEdge = value; }
        }

        public Double ScalingLongEdge
        {
            get { return _ScalingLongEdge; }
            set { _ScalingLongEdge = value; }
        }

        public ScaleOption CurrentScalingMethod
        {
            get { return _CurrentScalingMethod; }
            set { _CurrentScalingMethod = value; }
        }

        public bool UsePercentageScalingShortEdge
        {
            get { return _UsePercentageScalingShortEdge; }
            set { _UsePercentageScalingShortEdge = value; }
        }

        public Double PercentageScalingShortEdge
        {
            get { return _PercentageScalingShortEdge; }
            set { _PercentageScalingShortEdge = value; }
        }

        public bool UsePercentageScalingLongEdge
        {
            get { return _UsePercentageScalingLongEdge; }
            set { _UsePercentageScalingLongEdge = value; }
        }

        public Double PercentageScalingLongEdge
        {
            get { return _PercentageScalingLongEdge; }
            set { _PercentageScalingLongEdge = value; }
        }

        public ScaleOption CurrentPercentageScalingMethod
        {
            get { return _CurrentPercentageScalingMethod; }
            set { _CurrentPercentageScalingMethod = value; }
        }

        public bool Mirror
        {
            get { return _Mirror; }
            set { _Mirror = value; }
        }

        public bool InvertChannels
        {
            get { return _InvertChannels; }
            set { _InvertChannels = value; }
        }

        /// <summary>
        /// MediaBox takes its type from QUARORIO.CPTypes, referenced through the relative name
        /// CPTypes here, and is stored unchanged.
        /// </summary>
        public CPTypes.BoundingBoxType MediaBox
        {
            get { return _MediaBox; }
            set { _MediaBox = value; }
        }

        #endregion
    }
}
