// The layout preview renderer is not part of this program, so this is a plain stand-in: every
// request is refused, which the clients already handle (a mail then goes out without a preview),
// and no label preview is drawn.
using System;
using System.Drawing;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Preview
{
    /// <summary>
    /// Asks the preview renderer for job, image and label previews on behalf of one client (a
    /// mail sender, the proof control export …); finished previews come back through onChange.
    /// The label XML itself comes from the labels tool.
    /// </summary>
    public class PreviewRequestor : IPreviewRequestor
    {
        private const string NoRenderer = "No preview renderer available.";

        private readonly ICPSystem _cpSystem;
        private readonly EventHandler<LayoutPreviewEventArgs> _onChange;
        private readonly IMainCache _mainCache;
        private readonly string _clientName;
        private readonly bool _fastAreaPreview;

        public PreviewRequestor(ICPSystem sys, EventHandler<LayoutPreviewEventArgs> onChange, IMainCache mainCache, string clientName, bool fastAreaPreview)
        {
            _cpSystem = sys;
            _onChange = onChange;
            _mainCache = mainCache;
            _clientName = clientName;
            _fastAreaPreview = fastAreaPreview;
        }

        #region IPreviewRequestor

        public IQuarorioResult CreateJobPreview(Guid id)
        {
            return QuarorioResultFactory.GetCustomError(NoRenderer);
        }

        /// <summary>
        /// No request is ever running, so there is nothing to cancel.
        /// </summary>
        public IQuarorioResult CancelJobPreview()
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult CreateImagePreview(Guid id)
        {
            return QuarorioResultFactory.GetCustomError(NoRenderer);
        }

        public Size MaxJobPreviewSize { private get; set; }

        public bool JobPreviewAlways { get; set; }

        public bool HistoryItems { get; set; }

        public bool EnableSoftProof { get; set; }

        public void Dispose()
        {
        }

        #endregion

        #region Label previews

        /// <summary>
        /// Image based (V1) label: without the renderer no preview is drawn (null).
        /// </summary>
        public static UniqueBitmap GetLabelPreviewV1(ILabel label)
        {
            return null;
        }

        /// <summary>
        /// Label drawn from its XML inside the parent layout (V2): without the renderer no preview
        /// is drawn (null).
        /// </summary>
        public static UniqueBitmap GetLabelPreviewV2(ILabel label, string labelXml, ILayout parentImageLayout)
        {
            return null;
        }

        /// <summary>
        /// The XML of the label as the labels tool writes it.
        /// </summary>
        public static string GetLabelXml(IJob job, IImage image, ILabel label, ICPSystem cpSystem, bool withDeclaration, bool isJobLabel)
        {
            return cpSystem.LabelsTool.GetLabelXmlWithoutDeclaration(label);
        }

        #endregion
    }
}
