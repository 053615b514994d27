using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    using Job = QUARORIO.Caching.JobElements.Job;
	internal partial class LayoutMoveLeftRightVisitor : IVisitorLauncher<IJob>, IVisitor
	{
		private AlignmentMode _alignmentMode;
		private IList<IJobElement> _selectedFrames;

		public LayoutMoveLeftRightVisitor(IJob jobRoot, AlignmentMode alignmentMode, IList<IJobElement> selectedFrames)
		{
			_alignmentMode = alignmentMode;
			_selectedFrames = selectedFrames;
		}

		public IQuarorioResult Start(IJob job)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
			if (job == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
			if (!(job is Caching.Interfaces.IVisited))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job interface"));
			if (!(job is Job))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job interface"));
			return VisitChildPattern.VisitChild(this, job);
		}

		public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
		{
			if (job == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();

			if (_alignmentMode == AlignmentMode.Left)
			{
				// Frames are handled nearest the target edge first, so frames already moved leave
				// room checks correct for those behind them.
				foreach (IJobElement selectedFrame in _selectedFrames.OrderBy(x => x.Layout.OffsetX))
				{
					// cycle from 0 until the original layout offset 
					for (int i = 0; i < selectedFrame.Layout.OffsetX; i++)
					{
						// check if moving offset to "i" position does not intersect other frames.
						if (!FrameDoesNotOverlapOtherFrames(job, selectedFrame, i))
							continue;

						// moving offset results in frame not overlapping others.
						// set x-offset to a given "i-th" position
						selectedFrame.Layout.OffsetX = i;
						break;
					}
				}
			}
			else if (_alignmentMode == AlignmentMode.Right)
			{
				foreach (IJobElement selectedFrame in _selectedFrames.OrderByDescending(x => x.Layout.OffsetX))
				{
					// cycle from the rightmost position down to the original layout offset of the selected frame
					for (int i = (int)(job.Layout.Width - selectedFrame.Layout.Width); i > selectedFrame.Layout.OffsetX; i--)
					{
						// check if moving offset to "i" position does not intersect other frames.
						if (!FrameDoesNotOverlapOtherFrames(job, selectedFrame, i))
							continue;

						// moving offset results in frame not overlapping others.
						// set x-offset to a given "i-th" position
						selectedFrame.Layout.OffsetX = i;
						break;
					}
				}
			}

			return result;
		}

		private bool FrameDoesNotOverlapOtherFrames(Job job, IJobElement frame, int newOffset)
		{
			// get the frame rectangle
			var frameRect = RectUtil.GetRectFromLayout(frame);
			// The layout rectangle is in hundredths of the layout unit, so offset 5 becomes X =
			// 500.
			frameRect.X = newOffset * 100;
			// get all frames in the job
			foreach (var f in job.ReadOnlyChildsList)
			{
				// Only frame children take part in the overlap test.
				if (!(f is IFrame)) continue;

				// skip the frame itself
				if (f.ID == frame.ID)
					continue;

				// check if other frame intersects 
				var innerRect = RectUtil.GetRectFromLayout(f);
				if (innerRect.IntersectsWith(frameRect))
					return false;
			}
			return true;
		}
	}
}
