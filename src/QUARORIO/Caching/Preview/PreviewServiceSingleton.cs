/*
 * Provides one process-wide preview service, created on first access, that turns raw image buffers
 * into colour-converted RGB previews on a single background thread. Callers submit requests keyed
 * by image ID: a request for an ID that is still queued is folded into the queued one. Otherwise
 * it is queued as high or low priority. The worker dequeues a request and builds one converted
 * image (or an error placeholder) under the request's ParamsLock. It then runs every phase-2
 * transformation on that image and hands each OnReady subscriber its own bitmap through
 * CloneController. Cancellation removes a subscriber's handler, and ShutDown stops the worker and
 * empties the temp preview folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using QUARORIO.Cache.Interface;

namespace QUARORIO.Caching.Preview
{
    using Image = global::System.Drawing.Image;
    using BasicTools = global::BasicTools;
	/// <summary>
	/// The only way in is ServiceInstance; the private constructor below keeps the holder class
	/// itself from being instantiated.
	/// </summary>
	[global::BasicTools.Logging.Log("Preview")]
    public class PreviewServiceSingleton
	{
		public static IPreviewService ServiceInstance
		{
			get
			{
				// Double-checked locking: the unlocked test avoids taking the lock on every call,
				// and the second test inside the lock stops two threads that both saw null from
				// each creating a service (and a worker thread).
				if (s_previewService == null)
				{
					lock (s_syncRoot)
					{
						if (s_previewService == null)
						{
							s_previewService = new PreviewService();
						}
					}
				}

				return s_previewService;
			}
		}
		private static PreviewService s_previewService;
		private static readonly object s_syncRoot = new object();
		private PreviewServiceSingleton()
		{

		}

		[global::BasicTools.Logging.Log("Preview")]
		private class PreviewService : global::BasicTools.TraceBase<PreviewService>, IPreviewService
		{
			/// <summary>
			/// Guards _requests and both queues; every read or write of them happens inside
			/// lock(_lockObject).
			/// </summary>
			private readonly object _lockObject;
			/// <summary>
			/// Queues hold only image IDs; _requests holds the live request for each ID, so an ID
			/// whose entry was removed or replaced is stale and is skipped at dequeue time.
			/// </summary>
			private readonly Queue<Guid> _highPriorityRequests;
			private readonly Queue<Guid> _lowPriorityRequests;
			private readonly Dictionary<Guid, RGBPreviewParams> _requests;
			private readonly Thread _previewWorker;
			private readonly AutoResetEvent _queueFilled;
			private readonly ManualResetEvent _stopWorker;
		
			private readonly string _previewPath;
			public PreviewService()
			{
				_lockObject = new object();
				_highPriorityRequests = new Queue<Guid>();
				_lowPriorityRequests = new Queue<Guid>();
				_requests = new Dictionary<Guid, RGBPreviewParams>();
				_queueFilled = new AutoResetEvent(false);
				_stopWorker = new ManualResetEvent(false);
				// If the "temp" variable is unset, the null result concatenates to just the
				// separator, giving a folder under the drive root; the folder is not created here.
				_previewPath = Path.Combine(Path.Combine(Environment.GetEnvironmentVariable("temp") + Path.DirectorySeparatorChar, "QUARORIO_Preview"));

				// The worker starts with the service and runs until ShutDown sets _stopWorker.
				_previewWorker = new Thread(_previewWorker_DoWork);
				_previewWorker.Start();
				
			}

			public string PreviewPath { get => _previewPath; }

			void IPreviewService.GetPreview(RGBPreviewParams previewParams)
			{
				if (previewParams == null)
				{
					Trace(BasicTools.Logging.TraceLevels.Warning, "Preview params not available!");
					return;
				}
				RGBPreviewParams oldRequest = null;

				lock (_lockObject)
				{
					// No queued request for this ID, so the new one is queued as is.
					if (!_requests.TryGetValue(previewParams.ImageID, out oldRequest))
					{
						EnqueueNewRequest(previewParams);
						return;
					}
				}

				RGBPreviewParams mergedRequest = null;
				bool retry = false;
				// The old request's ParamsLock is also held by the worker while it processes a
				// request, so this blocks until any processing of oldRequest finishes.
				lock (oldRequest.ParamsLock)
				{
					bool stillQueued;
					lock (_lockObject)
					{
						RGBPreviewParams current;
						// Re-check under _lockObject: between the first lookup and acquiring
						// ParamsLock the worker may have dequeued oldRequest (DequeueRequest
						// removes it from _requests), or it may have been cancelled or replaced.
						stillQueued = _requests.TryGetValue(previewParams.ImageID, out current) && current == oldRequest;
					}
					TraceIf(oldRequest.Cancelled, BasicTools.Logging.TraceLevels.Error,
						 "Request Cancelled");

					if (!stillQueued)
					{
						// Modifying a request that is already dequeued would have no effect, so
						// the call is repeated and will either enqueue afresh or merge into
						// whatever is queued now.
						retry = true;
					}
					else if (oldRequest.SuperseedsPhase1Of(previewParams))
					{
						Trace(BasicTools.Logging.TraceLevels.Verbose, "Adding new client to existing request. " +
							 previewParams.ImageID.ToString());
						// The queued request already covers the new request's phase-1 work, so
						// only its phase-2 parameters are added and the existing queue entry is
						// reused.
						oldRequest.ExtendPhase2Params(previewParams);
					}
					else
					{
						Trace(BasicTools.Logging.TraceLevels.Verbose, "Adding new merged request with old and new clients " +
							previewParams.ImageID.ToString());

						TraceIf(oldRequest.RawImageData.Length > previewParams.RawImageData.Length, BasicTools.Logging.TraceLevels.Error, "new buffer is smaller that old one!");

						// The merged request is enqueued below; it overwrites the dictionary
						// entry, so the old queued ID becomes a duplicate that DequeueRequest
						// resolves to the merged object.
						mergedRequest = RGBPreviewParams.MergeParamsets(oldRequest, previewParams);
					}
				}


				if (retry)
				{
					((IPreviewService)this).GetPreview(previewParams);
					return;
				}

				if (mergedRequest != null)
				{
					lock (_lockObject)
					{
						EnqueueNewRequest(mergedRequest);
					}
				}
			}

			bool IPreviewService.CancelPreview(System.Guid imageID, PreviewPartCreatedDelegate readyEventHandler)
			{
				// Check if request is in progress
				RGBPreviewParams request;
				lock (_lockObject)
				{
					// Returns false when nothing is queued for the ID, including when the worker
					// has already dequeued the request for processing.
					if (!_requests.TryGetValue(imageID, out request))
					{
						return false;
					}
				}

				TraceIf(request == null, BasicTools.Logging.TraceLevels.Error, "Request is null");
				TraceIf(request != null, BasicTools.Logging.TraceLevels.Verbose, "Request canceled");

				bool cancelRequest = false;
				// Cancel request:
				lock (request.ParamsLock)
				{
					// 1. Cancel this Phase2 params
					foreach (RGBPreviewPhase2Params phase2 in request.Phase2)
					{
						// Delegate.Remove removes the last occurrence of the handler from each
						// invocation list, leaving null when it was the only one.
						phase2.OnReady = (PreviewPartCreatedDelegate)Delegate.Remove(phase2.OnReady, readyEventHandler);
					}
					// 2. Remove phase2 params supporting 0 subscriber
					request.Phase2.RemoveAll(x => x.OnReady == null);
					// 3. Check if there is any subscriber left:
					if (request.Phase2.Count == 0)
					{
						// With no phase-2 entries left, Cancelled makes ProcPreviewRequest skip or
						// stop the request even if the worker has already picked it up.
						cancelRequest = true;
						request.Cancelled = true;
					}
				}
				// If request is totally canceled then remove it
				if (cancelRequest)
				{
					lock (_lockObject)
					{
						_requests.Remove(imageID);
					}
				}
				return true;
			}

			void IPreviewService.ShutDown()
			{
				// Signal the worker and wait for it to exit, so no request is still writing
				// preview output while the folder is being cleaned.
				_stopWorker.Set();
				_previewWorker.Join();

				// clean up temp files
				try
				{
					if (Directory.Exists(_previewPath))
					{
						string[] files = Directory.GetFiles(_previewPath);
						foreach (String file in files)
						{
							try
							{
								// A file that cannot be deleted is skipped so the rest of the
								// folder is still cleaned.
								File.Delete(file);
							}
							catch (Exception )
							{
							}
						}
					}
				}
				catch (Exception ex)
				{
					Trace(ex, "Error while preview temp file clean up");
				}
			}

			private void _previewWorker_DoWork()
			{
				WaitHandle[] eventArray = new WaitHandle[] { _stopWorker, _queueFilled };
				int nResult;

				// WaitAny returns the index of the signalled handle: 0 is _stopWorker, 1 is
				// _queueFilled; the stop handle comes first so it wins when both are set.
				while ((nResult = WaitHandle.WaitAny(eventArray)) >= 0)
				{
					if (nResult == 0)		//	_stopThread
						break;
					if (nResult == 1)     //	request queue filled
					{
							try
							{
								// Drains the queues completely after one signal, checking the stop
								// event between requests so ShutDown waits for at most the current
								// request.
								while (!_stopWorker.WaitOne(0))
								{
									RGBPreviewParams nextRequest = null;

									lock (_lockObject)
									{
										nextRequest = DequeueRequest();
									}

									if (nextRequest == null)
										break;

									// Holding ParamsLock while processing makes GetPreview and
									// CancelPreview wait for this request instead of editing its
									// phase-2 list mid-iteration.
									lock (nextRequest.ParamsLock)
									{
										try
										{
											ProcPreviewRequest (nextRequest);
										}
										catch (Exception ex)
										{
											Trace(ex, "Preview Worker thread problem");
										}
									}
								}
							}
							catch (Exception ex)
							{
								Trace(ex, "Preview Worker thread problem");
							}
					}
				}
			}
			/// <summary>
			/// Must be called with _lockObject held. High-priority IDs are served first; an ID
			/// whose current request is no longer high priority is moved to the low queue, and IDs
			/// with no dictionary entry are dropped.
			/// </summary>
			private RGBPreviewParams DequeueRequest()
			{
				while (_highPriorityRequests.Count > 0)
				{
					Guid nextKey = _highPriorityRequests.Dequeue();
					RGBPreviewParams request;
					if (_requests.TryGetValue(nextKey, out request))
					{
						if (request.HighPriority)
						{
							// Removing the entry makes later duplicate IDs in either queue stale,
							// so one request is processed only once.
							_requests.Remove(nextKey);
							return request;
						}
						_lowPriorityRequests.Enqueue(nextKey);
					}
				}

				while (_lowPriorityRequests.Count > 0)
				{
					Guid nextKey = _lowPriorityRequests.Dequeue();
					RGBPreviewParams request;
					if (_requests.TryGetValue(nextKey, out request))
					{
						_requests.Remove(nextKey);
						return request;
					}
				}

				return null;
			}

			/// <summary>
			/// Must be called with _lockObject held. The event is set only when the queues go from
			/// empty to one entry. Example: empty queues, enqueue A (count 1, Set), enqueue B
			/// (count 2, no Set); the worker, woken by A, drains both because it loops until
			/// DequeueRequest returns null.
			/// </summary>
			private void  EnqueueNewRequest(RGBPreviewParams previewParams)
			{
				Trace(BasicTools.Logging.TraceLevels.Verbose, "EnqueueNewRequest " + previewParams.ImageID.ToString() + " : 1 + " + _requests.Count.ToString() + ", HighPrio: " + previewParams.HighPriority.ToString() + " " + previewParams.RawImageData.Length.ToString());
				
				_requests [previewParams.ImageID] = previewParams;

				if (previewParams.HighPriority)
				{
					_highPriorityRequests.Enqueue(previewParams.ImageID);
				}
				else
				{
					_lowPriorityRequests.Enqueue(previewParams.ImageID);
				}

				// well enough this cause only worker thread is alive
				if (_lowPriorityRequests.Count + _highPriorityRequests.Count == 1)
				{
					_queueFilled.Set();
				}
			}
			private void ProcPreviewRequest(RGBPreviewParams prevRequest)
			{
				string TRACESTR = "ProcPreviewRequest() " + prevRequest.ImageID.ToString();

				Trace(BasicTools.Logging.TraceLevels.Verbose, TRACESTR);

				// Nothing to render when every subscriber was removed or the request was
				// cancelled.
				if (prevRequest.Phase2.Count == 0 ||
					prevRequest.Cancelled)
					return; // nothing to do
				Color paperTint = Color.White;	

				// paperTint comes back from the colour conversion and travels with the image as
				// its paper tint; it stays White if conversion fails before setting it.
				Image myImageHiRes = CreateNewRGBImage(prevRequest, ref paperTint);
				if (myImageHiRes == null)
				{
					// A failed conversion still notifies subscribers, with the error placeholder
					// image instead.
					myImageHiRes = CreateDummyRGBImage();
					if (myImageHiRes == null)
						return;
				}

				// The controller owns the converted image and disposes it, the current phase-2
				// result and any leftover clone when the loop ends.
				using (CloneController cloneController = new CloneController (myImageHiRes, paperTint))
				{
						foreach (RGBPreviewPhase2Params phase2 in prevRequest.Phase2)
						{
								// Checked before each phase-2 entry so a cancellation arriving
								// from CancelPreview stops the remaining work.
								if (prevRequest.Cancelled)
									return;

								// send to Phase2 Render function 
								UniqueBitmap outputBitmap = cloneController.GetPhase2Image(prevRequest, phase2);
								if (outputBitmap != null)
								{
									// Notify Event Subscribers with final image
									if (phase2.PrevCreatedDelegate != null)
									{
											// preview phase 1 (basic transformated preview with original tint color)
											phase2.PrevCreatedDelegate(outputBitmap, prevRequest, phase2, cloneController.GetPhase1Image());
									}
									if (phase2.OnReady != null)
									{
										// Each handler is invoked separately so that each gets its
										// own bitmap.
										Delegate[] invokeArray = phase2.OnReady.GetInvocationList();
										Trace(BasicTools.Logging.TraceLevels.Verbose, TRACESTR + " notify " + invokeArray.Length.ToString() + " clients");
										foreach (Delegate handler in invokeArray)
										{
											PreviewPartCreatedDelegate target = (PreviewPartCreatedDelegate)handler;
											// Each handler gets its own bitmap from
											// PeelCloneToConsume; if it leaves ImageConsumed
											// false, the bitmap is handed back and given to the
											// next handler instead of making a new clone.
											PreviewPartCreatedEventArgs args = new PreviewPartCreatedEventArgs(cloneController.PeelCloneToConsume());
											target(this, args);

											if (!args.ImageConsumed)
												cloneController.ReturnUnusedClone(args.PreviewImage);
										}
									}
								}
								else
									Trace(BasicTools.Logging.TraceLevels.Warning, "final image is null");
						}
				}

			Trace(BasicTools.Logging.TraceLevels.Verbose,  TRACESTR + " done");
			}


			private Image CreateDummyRGBImage()
			{
				try
				{
					// A 500x500 light yellow bitmap with the system error icon, used when the real
					// preview cannot be produced.
					Bitmap rgbImage = new Bitmap(500, 500);
					using (Graphics g = Graphics.FromImage(rgbImage))
					{
						g.FillRectangle(Brushes.LightGoldenrodYellow, 0, 0, 500, 500);
						Rectangle r = new Rectangle(50, 50, 100, 100);
						g.DrawIconUnstretched(SystemIcons.Error, r);
					}

					return rgbImage;
				}
				catch (Exception ex)
				{
					BasicTools.Logging.Logging.LogException(ex);
				}
				return null;
			}

			private static Image CreateNewRGBImage(RGBPreviewParams p, ref Color paperTint)
			{
				BasicTools.TraceBase<PreviewService>.StaticTrace(BasicTools.Logging.TraceLevels
					 .Verbose, "CreateNewRGBImage " + p.RawImageData.Length.ToString());
				byte[] rawImageData = p.RawImageData;
				try
				{
					if (rawImageData == null)
						return null;

					Bitmap convertedImage = null;
					// With alpha, conversion yields separate RGB and alpha buffers; if the alpha
					// buffer is null, convertedImage stays null and the caller falls back to the
					// placeholder.
					if (p.UseAlpha)
					{
						byte[] rawConvertedImageData, rawConvertedAImageData;
						QUARORIO.CPTypes.WrapperFactorySingleton.Factory.ColorConvertPreviewA(p.SoftProofXML, p.ImageTreeXML, rawImageData.Length, rawImageData, 0, out rawConvertedImageData, out rawConvertedAImageData, out paperTint);
						Bitmap mergedBitmap = null;
						if (rawConvertedAImageData != null)
						{
							MergeRGBWithAlpha(rawConvertedImageData, rawConvertedAImageData, out mergedBitmap);
						}

						if (mergedBitmap != null)
							convertedImage = mergedBitmap;
					}
					else
					{
						byte[] convertedImageData;
						QUARORIO.CPTypes.WrapperFactorySingleton.Factory.ColorConvertPreview(p.SoftProofXML, p.ImageTreeXML, rawImageData.Length, rawImageData, 0, out convertedImageData, out paperTint);
						if (convertedImageData != null)
						{
							// The converted buffer is decoded as an encoded image stream, not as
							// raw pixels.
							convertedImage = new Bitmap(new MemoryStream(convertedImageData));
						}
					}

					return convertedImage;
				}
				catch (Exception ex)
				{
					BasicTools.Logging.Logging.LogException(ex);
				}
				return null;
			}


			private static void MergeRGBWithAlpha(byte[] rawConvertedImageData, byte[] rawConvertedAImageData, out Bitmap mergedBitmap)
			{
				BasicTools.TraceBase<PreviewService>.StaticTrace(BasicTools.Logging.TraceLevels
					.Verbose, "MergeRGBWithAlpha: " + rawConvertedImageData.Length.ToString() + " " + rawConvertedAImageData.Length.ToString());

				Bitmap highResImage = new Bitmap(new MemoryStream(rawConvertedImageData));


				BasicTools.TraceBase<PreviewService>.StaticTrace(BasicTools.Logging.TraceLevels
					.Verbose, "MergeRGBWithAlpha highResImage: " + highResImage.Height.ToString() + " " + highResImage.Width.ToString());
				try
				{
					mergedBitmap = null;

					// A 32-bit ARGB target the same size as the decoded RGB image receives colour
					// plus alpha.
					Bitmap bmResult = new Bitmap(highResImage.Width, highResImage.Height, PixelFormat.Format32bppArgb);

					MakeTransparent(highResImage, rawConvertedAImageData, bmResult);

					mergedBitmap = bmResult;

					highResImage.Dispose();
				}
				catch (Exception ex)
				{
					BasicTools.Logging.Logging.LogException(ex);

					// alpha is a nice to have.
					mergedBitmap = highResImage;
				}
			}

			private static void MakeTransparent(
				 Bitmap bmSrc, byte[] rawConvertedAImageData, Bitmap bmDest)
			{
				// Mismatched sizes or formats are only traced; the copy below still runs on the
				// assumption of a 24bpp source and a 32bpp ARGB destination of equal size.
				BasicTools.TraceBase<PreviewService>.StaticTraceIf(bmDest.Width != bmSrc.Width ||
										bmDest.Height != bmSrc.Height ||
										bmDest.PixelFormat != PixelFormat.Format32bppArgb ||
										bmSrc.PixelFormat != PixelFormat.Format24bppRgb,
										BasicTools.Logging.TraceLevels.Error, "MakeTransparent invalid input data");

				unsafe
				{
					if (bmSrc == null)
						return;
					if (bmDest == null)
						return;

					BitmapData bmDestData = bmDest.LockBits(new Rectangle(0, 0,
								bmDest.Width, bmDest.Height),
							ImageLockMode.ReadWrite, bmDest.PixelFormat);
					BitmapData bmSrcData = bmSrc.LockBits(new Rectangle(0, 0,
								bmSrc.Width, bmSrc.Height),
							ImageLockMode.ReadWrite, bmSrc.PixelFormat);

					// Calculate paddings
					int offsetSrc = bmSrcData.Stride - 3 * bmSrc.Width;
					// Rows are padded to the stride. Example: width 5 at 24bpp uses 15 bytes,
					// stride 16, so 1 padding byte is skipped per source row; at 32bpp rows are
					// normally unpadded.
					int offsetDest = bmDestData.Stride - 4 * bmDest.Width;

					// The raw data for the alpha channel in 
					// rawConvertedAImageData begins at index 1 and
					// is taken from every third byte after that
					int aiOff = 1;

					IntPtr SourcePtr = bmDestData.Scan0;
					IntPtr SourcePtra = bmSrcData.Scan0;
					byte* DestPtr = (byte*)(void*)SourcePtr;
					byte* SrcPtr = (byte*)(void*)SourcePtra;

					int height = bmDest.Height;
					int width = bmDest.Width;
					for (int nY = 0; nY < height; nY++)
					{
						for (int nX = 0; nX < width; nX++)
						{
							// In GDI+ memory both formats store blue, green, red first, so the
							// three colour bytes copy straight across and the fourth destination
							// byte is alpha.
							DestPtr[0] = SrcPtr[0];
							DestPtr[1] = SrcPtr[1];
							DestPtr[2] = SrcPtr[2];
							// alpha comes from other buffer
							DestPtr[3] = rawConvertedAImageData[aiOff];

							DestPtr += 4;
							SrcPtr += 3;

							// advance by 3 bytes
							aiOff += 3;
						}
						DestPtr += offsetDest;
						SrcPtr += offsetSrc;
					}

					bmDest.UnlockBits(bmDestData);
					bmSrc.UnlockBits(bmSrcData);
				}
			}

			/// <summary>
			/// Hands out bitmaps for one request while keeping the converted root image intact for
			/// later phase-2 entries and for the phase-1 callback. Calls must follow the order
			/// GetPhase2Image, then PeelCloneToConsume and optionally ReturnUnusedClone once per
			/// OnReady handler.
			/// </summary>
			private class CloneController : IDisposable
			{
				private readonly Image _root;
				private readonly Guid _rootBitmapID;
				private readonly Color? _rootPaperTint;

				private Image _phase2;
				private Guid _phase2BitmapID;
				private Color? _phase2PaperTint;

				private Image _lastClone;
				private int _remainingConsumer;

				public CloneController(Image root, Color? rootPaperTint)
				{
					_root = root;
					_rootBitmapID = Guid.NewGuid();
					_rootPaperTint = rootPaperTint;
				}
				public UniqueBitmap GetPhase1Image()
				{
					return new UniqueBitmap(_root, _rootBitmapID, _rootPaperTint);
				}
				public UniqueBitmap GetPhase2Image(RGBPreviewParams p, RGBPreviewPhase2Params phase2)
				{
					// Before the next transformation, the previous phase-2 result and any returned
					// clone are disposed, unless one of them is the root itself.
					if(_lastClone != null && _lastClone != _phase2 && _lastClone != _root)
					{
						_lastClone.Dispose();
						_lastClone = null;
					}
					if(_phase2 != null && _phase2 != _root)
					{
						_phase2.Dispose();
					}

					_phase2 = Phase2Transform.PerformPhase2Transformation(_root, p.HighPriority, 
						phase2, "GetPhase2Image " + p.ImageID.ToString());

					// When the transformation returns the root unchanged it shares the root's ID;
					// clones handed out later carry this ID too.
					_phase2BitmapID = _phase2 == _root ? _rootBitmapID : Guid.NewGuid();
					_phase2PaperTint = _rootPaperTint;

					// Number of OnReady handlers still to be served, used to give the last one the
					// phase-2 image itself instead of a copy.
					_remainingConsumer = phase2.OnReady == null || _phase2 == null ? 0 : phase2.OnReady.GetInvocationList().Length;

					if(_phase2 != null)
					{
						return new UniqueBitmap(_phase2, _phase2BitmapID, _phase2PaperTint);
					}
					return null;
				}
				public UniqueBitmap PeelCloneToConsume()
				{
					Image cloneToConume = null;
					// A bitmap a previous handler returned unused is reused before any new clone
					// is made.
					if(_lastClone != null)
					{
						cloneToConume = _lastClone;
						_lastClone = null;
					}
					else if (_remainingConsumer == 1 && _phase2 != _root)
					{
						// The last consumer gets the original phase-2 image without copying; this
						// is skipped when it is the root, which must survive for later entries.
						// Example: three handlers that all consume get clone, clone, original.
						cloneToConume = _phase2;
						_phase2 = null;
					}
					else
					{
						cloneToConume = (Image)_phase2.Clone();
						if (cloneToConume != null)
						{
							// The Tag is copied into a new AdditionalImageInfo so each clone
							// carries its own image info.
							cloneToConume.Tag = new AdditionalImageInfo((AdditionalImageInfo)_phase2.Tag);
						}
					}
					_remainingConsumer--;
					
					if(cloneToConume != null)
					{
						return new UniqueBitmap(cloneToConume, _phase2BitmapID, _phase2PaperTint);
					}
					return null;
				}
				public void ReturnUnusedClone(Image unused)
				{
					// Only one returned bitmap is kept; an earlier one is disposed unless it is
					// shared with the phase-2 image or the root.
					if (_lastClone != null && _lastClone != _phase2 && _lastClone != _root)
					{
						_lastClone.Dispose();
					}
					_lastClone = unused;
				}
				public void Dispose()
				{
					if (_lastClone != null && _lastClone != _phase2 && _lastClone != _root)
					{
						_lastClone.Dispose();
						_lastClone = null;
					}
					if (_phase2 != null && _phase2 != _root)
					{
						_phase2.Dispose();
						_phase2 = null;
					}
					// The root is disposed last, after anything that could share it has been
					// checked against it.
					_root.Dispose();
				}
			}
		}
		/// <summary>
		/// Its parameters match the arguments ProcPreviewRequest passes to PrevCreatedDelegate: the
		/// phase-2 image, the request, the phase-2 entry and the untransformed phase-1 image.
		/// </summary>
		public delegate void RGBPreviewCreatedDelegate(UniqueBitmap finalmage, RGBPreviewParams p, RGBPreviewPhase2Params phase2, UniqueBitmap phase1Image);
	}
}
