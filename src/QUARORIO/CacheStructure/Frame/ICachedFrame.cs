using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Types;
using System;
using QUARORIO.Caching.JobListView;

namespace QUARORIO.CacheStructure.Frame
{
	/// <summary>
	/// Cached view of one frame. JobID names the owning job, whose FrameIDsSorted lists frame IDs.
	/// </summary>
	public interface ICachedFrame: IListProperties
	{
		/// <summary>
		/// the id of the frame
		/// </summary>
		Guid FrameID { get; }

		/// <summary>
		/// the frame object in the cache
		/// </summary>
		IFrame Frame { get; }

		/// <summary>
		/// Gets the type of the frame
		/// </summary>
		FrameType TypeOfFrame { get; }
		
		/// <summary>
		/// the image preview
		/// </summary>
		IPreview ImagePreview { get; }

		/// <summary>
		/// the id of the job of the frame
		/// </summary>
		Guid JobID { get; }
	}
}
