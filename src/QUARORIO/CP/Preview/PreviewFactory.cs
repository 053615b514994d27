/*
 * Builds preview objects that share one system instance. It creates raw preview makers with save
 * and rip options, frame tree preview items through EnhancedPreviewItemFactory, and label preview
 * bitmaps through PreviewRequestor.
 */
using System;
using QUARORIO.CP.Asynchronous;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Preview
{
	public class PreviewFactory : IPreviewFactory
	{
		private ICPSystem _cpSystem;

		public PreviewFactory(ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;
		}

		#region IPreviewFactory
		public IRawPreviewMakerEx CreateRawPreviewMaker(Guid imageID, string imageTreeXml, string pageNumber, bool saveInDb, IRipProperties ripProperties)
		{
			return new RawPreviewMaker(_cpSystem, imageID, imageTreeXml, pageNumber, saveInDb, ripProperties);
		}

		public IFrameTreePreviewItem CreateFrameTreePreviewItem(IFrame frame, EventHandler<LayoutPreviewEventArgs> onChange, float parentX, float parentY)
		{
			return EnhancedPreviewItemFactory.Create(_cpSystem, frame, onChange, parentX, parentY);
		}

		public UniqueBitmap GetLabelPreview(IJob job, IImage image, ILabel label, ILayout parentImageLayout, bool isJobLabel)
		{
			// Image-based labels use the V1 path, which needs only the label. Every other design
			// version uses V2, which needs label XML built from the job, image and system, plus
			// the parent image layout.
			if (label.DesignVersion == QUARORIO.BasicTypes.Types.LabelDesignVersion.ImageBasedLabel)
			{
				return PreviewRequestor.GetLabelPreviewV1(label);
			}

			return PreviewRequestor.GetLabelPreviewV2(label, PreviewRequestor.GetLabelXml(job, image, label, _cpSystem, false, isJobLabel), parentImageLayout);
		}
		#endregion
	}
}
