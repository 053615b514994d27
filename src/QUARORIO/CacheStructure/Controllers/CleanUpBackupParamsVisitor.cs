/*
 * Passes an image's cleanup/backup parameters down its tree of child images and records the
 * image/frame pair it started from for synchronisation. Start gets the frame's image and stores
 * that image's parameters as the root. It then hands the image, with this visitor, to
 * VisitChildPattern.VisitChild. VisitImage gives each image a new CleanupBackupParams built from
 * the root and recurses into its child images. AddSyncItemPairs reports the pair that Start
 * recorded.
 */
using System;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
	class CleanUpBackupParamsVisitor : IVisitorLauncher<IFrame>, IVisitor, ISyncVisitor
	{
		#region members

		/// <summary>
		/// Read from the starting image in Start; each image visited afterwards gets its own
		/// CleanupBackupParams built from these.
		/// </summary>
		ICleanupBackupParams	_rootBackupParams;
		/// <summary>
		/// Set in Start only once the frame yields an image; it stays null otherwise, and
		/// AddSyncItemPairs then adds nothing.
		/// </summary>
		SyncItemPair			_syncPair;

		#endregion members


		#region IVisitorLauncher<IFrame> Members

		public IQuarorioResult Start(IFrame frimage)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".Start()");
			
			IQuarorioResult result;
			if(null == frimage)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
			}
			
			result = QuarorioResultFactory.GetSuccess();
			IImage image = Utilities.FrameUtil.GetImageFromFrame(frimage);

			// A frame without an image counts as nothing to do: success is returned and _syncPair
			// stays unset.
			if(null == image)
			{
				return result;
			}

			// The pair is recorded before the parameter checks, so AddSyncItemPairs reports it
			// even when Start then returns an error.
			_syncPair = new SyncItemPair((image as QUARORIO.CP.Proxy.ISyncItem), (frimage as QUARORIO.CP.Proxy.ISyncItem));

			_rootBackupParams = image.ImageFileCleanupBackupParams;

			if(null == _rootBackupParams)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
			}

			if(!(image is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
			}

			result = VisitChildPattern.VisitChild((IVisitor) this, image);
			
			return result;
		}

		#endregion


		#region IVisitor Members

		public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();

			// The visited image itself is overwritten too, including the starting image whose
			// parameters became the root.
			image.ImageFileCleanupBackupParams = new QUARORIO.Caching.JobElements.CleanupBackupParams(_rootBackupParams);

			foreach (IJobElement childElement in image.ReadOnlyChildsList)
			{
				IImage childImage = childElement as IImage;

				// Only children that are images and implement IVisited are walked; other child
				// elements are skipped.
				if ((null == childImage) || !(childImage is IVisited))
				{
					continue;
				}

				result = VisitChildPattern.VisitChild(this, childElement);

				// The first failing child stops the loop and its error is returned; later children
				// keep their old parameters.
				if (result.IsError)
				{
					return result;
				}
			}

			return result;
		}

		public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		/// <summary>
		/// Returns false only if adding to the list throws; a null _syncPair adds nothing and still
		/// returns true.
		/// </summary>
		public bool AddSyncItemPairs(System.Collections.Generic.IList<SyncItemPair> syncList)
		{
			try
			{
				if(null != _syncPair)
				{
					syncList.Add(_syncPair);
				}
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

	}
}
