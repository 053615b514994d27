/*
 * Generates and stores raw previews for job images. StartImagePreviewMaker walks each job's frames
 * and each frame's images, fetches the image's tree XML from the job accessor, and runs a
 * RawPreviewMaker on it; the first failing result stops the walk and is returned.
 * StartFramePreviewMakwer does the same for a single frame but creates fresh DB handles first. The
 * reset, set and get methods pass straight through to the system database's common store.
 */
using System;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Preview;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CP.Preview
{
	[Log("Preview")]
	internal class Preview : TraceBase<Preview>, ICPPreview
	{
		private ICPSystem _cpSystem;
		public Preview(ICPSystem system)
		{
			_cpSystem = system;
		}

		public IRawPreviewMaker CreateRawPreviewMaker(Guid imageID, string imageXML, string pageNumber)
		{
			return new RawPreviewMaker(_cpSystem, imageID, imageXML, pageNumber);
		}

		public IQuarorioResult StartImagePreviewMaker(List<IJob> jobs)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();

			foreach (var job in jobs)
			{
				// TraceIf only logs; a null job is skipped explicitly.
				TraceIf(job == null, TraceLevels.Error, "job has no childs");
				if (job == null)
				{
					continue;
				}
				// A job without a child list ends the whole walk and returns the last result, so
				// any jobs after it are not processed.
				if (job.ReadOnlyChildsList == null)
				{
					return result;
				}

				foreach (IJobElement element in job.ReadOnlyChildsList)
				{
					var frame = element as IFrame;
					if (frame == null)
					{
						continue;
					}

					foreach (IJobElement child in frame.ReadOnlyChildsList)
					{
						var image = child as IImage;
						if (image == null)
						{
							continue;
						}

						string treeXml;
						result = _cpSystem.JobAccessor.GetImageTreeXml(image, out treeXml);
						if (!result.Succeeded)
						{
							return result;
						}

						// This path goes through the interface factory method and the
						// parameterless Run, unlike the frame path.
						result = CreateRawPreviewMaker(image.ID, treeXml, image.PageNumber).Run();
						if (!result.Succeeded)
						{
							return result;
						}
					}
				}
			}

			return result;
		}

		public IQuarorioResult StartFramePreviewMakwer(IFrame frame)
		{
			// Only the first image child gets a preview; a frame with no image counts as success.
			IImage frameImage = new List<IJobElement>(frame.ReadOnlyChildsList).Find(i => i is IImage) as IImage;
			if (frameImage == null)
			{
				return QuarorioResultFactory.GetSuccess();
			}
			string treeXml;
			var result = _cpSystem.JobAccessor.GetImageTreeXml(frameImage, out treeXml);
			if (!result.Succeeded)
			{
				return result;
			}
			IDbGUI dbGUI = null;
			IDbCommon dbCommon = null;
			// Both handles are filled by ref; only dbCommon is passed on to Run, together with the
			// sync manager.
			_cpSystem.SystemCreatorNewDB(ref dbGUI, ref dbCommon);
			RawPreviewMaker ipm = new RawPreviewMaker(_cpSystem, frameImage.ID, treeXml, frameImage.PageNumber);
			result = ipm.Run(_cpSystem.SyncManager, dbCommon);
			if (!result.Succeeded)
			{
				return result;
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public bool ResetPreview(Guid imageId)
		{
			// A reset is a SetPreview with a null buffer and size 0.
			return _cpSystem.SystemDB.DBCommon.SetPreview(imageId, null, 0);
		}

		public bool SetPreview(Guid imageId, byte[] data, int size)
		{
			return _cpSystem.SystemDB.DBCommon.SetPreview(imageId, data, size);
		}

		public bool GetPreview(Guid id, out byte[] data, out int size)
		{
			return _cpSystem.SystemDB.DBCommon.GetPreview(id, out data, out size);
		}
	}
}
