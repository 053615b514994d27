/*
 * Validates how frames are placed on a job and records warnings in validation results. It covers
 * frames outside the job rectangle, too many image frames, scaled one-bit dot proofs and
 * overlapping frames. When printer and unit pools are available, it also covers internally
 * measured strips outside the printer's measuring area. Validate first adds one result for the
 * root and one per child frame, then attaches each per-frame error to the matching result by
 * object identity, so the per-frame entries must exist before that step. The intersection search
 * is a pairwise pass over children that have active children, and it reports the kinds of the
 * first overlapping pair through ref flags.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// This class checks the validity of a frame regarding placement on the job
	/// </summary>
	internal sealed class LayoutValidator : IValidator<IJobElement>
	{
		#region fields

		/// <summary>
		/// Root element whose child frames are checked; both constructors set it.
		/// </summary>
		IJobElement _rootElement;
		/// <summary>
		/// The printer and unit pools stay null with the one-argument constructor. That skips the
		/// measuring-area checks and the inch widening of the job rectangle.
		/// </summary>
		IPrinterPool _printerPool;
		IUnitPool _unitPool;
		/// <summary>
		/// Limit on image frames; only the four-argument constructor replaces this default.
		/// </summary>
		int _maxImagesInJob = 32767;

		#endregion

		#region Constructor

		/// <summary>
		/// for root job and first added item
		/// </summary>
		public LayoutValidator(IJobElement additionalItem, IUnitPool unitPool, IPrinterPool printerPool, int maxImagesInJob)
		{
			_rootElement = additionalItem;
			_unitPool = unitPool;
			_printerPool = printerPool;
			_maxImagesInJob = maxImagesInJob;
		}

		/// <summary>
		/// for root Job
		/// </summary>
		public LayoutValidator(IJobElement additionalItem)
		{
			_rootElement = additionalItem;
		}
		#endregion

		#region IValidator Members

		/// <summary>
		/// Finds the result whose related item is the same object as the error's item and appends
		/// the error there. It relies on Validate having already added a result for that element.
		/// </summary>
		void AddValidationResult(ErrorBase<IJobElement> error, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			IValidatorResult<IJobElement> valRes = null;

			foreach (IValidatorResult<IJobElement> item in valResults)
			{
				if (item.relatedItem == error.Item)
				{
					valRes = item;
					break;
				}
			}
			valRes.errors.Add(error);
		}

		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(_rootElement, UpdateGroup.MediaAndScreening);
			valResults.Add(valRes);

			try
			{
				Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Validate()");

				IQuarorioResult res = QuarorioResultFactory.GetCustomError(Resources.LayoutValidator);

				// The job rectangle starts at the origin and is enlarged beyond the layout size.
				// Layout sizes that convert to 1000 and 800 give a 1001 by 820 rectangle.
				Rectangle rootRectangle = new Rectangle(0, 0, RectUtil.GetRectInt(_rootElement.Layout.Width) + 1, RectUtil.GetRectInt(_rootElement.Layout.Height) + 20);

				IList<IFrame> outsiderFrames = new List<IFrame>();

				int imagesOnJob = 0;
				foreach (IJobElement childElement in ((IChilds)_rootElement).ReadOnlyChildsList)
				{
					IFrame frame = childElement as IFrame;
					if (frame != null)
					{
						// A result is added for each frame here so that AddValidationResult can
						// later attach outside-job and overlap errors to it.
						IValidatorResult<IJobElement> frameRes = new ValidationResult<IJobElement>(frame, UpdateGroup.Images);
						valResults.Add(frameRes);

						if (!CheckFrameAgainstJobRect(childElement, rootRectangle))
						{
							outsiderFrames.Add(frame);
						}
						if (FrameUtil.IsImageFrame(frame))
						{
							imagesOnJob++;

							IImage image = FrameUtil.GetImageFromFrame(frame);
							if (image != null)
							{
								// ScalingDotProofValidation always returns success, so the loop
								// carries on. Its warnings go into the root result.
								res = ScalingDotProofValidation(image, ref valRes);
								if (!res.Succeeded)
								{
									return res;
								}
							}
						}
					}
				}

				// The count covers only image frames, and the error is added once, on the root
				// result.
				if (imagesOnJob > _maxImagesInJob)
				{
					valRes.errors.Add(new JobFrameError<IJobElement>(_rootElement));
				}

				IList<FrameOutsideJob<IJobElement>> frameLst = new List<FrameOutsideJob<IJobElement>>();

				foreach (IFrame frame in outsiderFrames)
				{
					// The frame is both the reported item and the context from which the message's
					// image name is read.
					FrameOutsideJob<IJobElement> frameError = new FrameOutsideJob<IJobElement>(frame, frame);
					frameLst.Add(frameError);
				}

				// These flags start true and are overwritten by the intersection search only when
				// it finds a pair. With no overlap, the loop below has nothing to process.
				bool type1 = true;
				bool type2 = true;
				bool type3 = true;
				bool type4 = true;

				IList<IJobElement> intersectedElements = new List<IJobElement>();

				// The search is not recursive, so only direct children of the root are compared.
				// It returns on the first overlapping pair and adds the first element of that
				// pair.
				CheckAllChildsForIntersection(_rootElement, false, ref type1, ref type2, ref type3, ref type4, ref intersectedElements);

				FrameOverlap<IJobElement> frameError1 = null;

				foreach (IJobElement intersectedElem in intersectedElements)
				{
					frameError1 = new FrameOverlap<IJobElement>(intersectedElem);

					if (frameError1 != null)
					{
						// Chooses the text from the kinds in the pair. Neither being an image
						// gives the additional-elements text. Exactly one image gives the
						// job-strip text if either element holds a job strip, and otherwise the
						// image-and-additional text. Two images keep the constructor's default
						// text.
						if (!type1 && !type2)
						{
							frameError1.Description = Resources.AdditionalJobElementsOverlapped;
						}
						if ((!type1 && type2) || (type1 && !type2))
						{
							if (type3 || type4)
							{
								frameError1.Description = Resources.ImageAndJobStripOverlapped;
							}
							else
							{
								frameError1.Description = Resources.ImageAndAdditionalJobElementsOverlapped;
							}
						}
						AddValidationResult(frameError1, ref valResults);
					}
				}

				foreach (ErrorBase<IJobElement> error in frameLst)
				{
					AddValidationResult(error, ref valResults);
				}

				// The remaining checks need the printer and unit pools and a root that is a job.
				// Otherwise validation succeeds with the errors gathered so far.
				if ((_rootElement == null) || (_printerPool == null) || (_unitPool == null) || (!(_rootElement is IJob)))
				{
					return QuarorioResultFactory.GetSuccess();
				}

				IPrinterInternalMeasurementDeviceConstraints measureDEvConstraints = null;

				PrinterBase printer = _printerPool.GetPrinter((_rootElement as IJob).Printer);

				if (printer == null)
				{
					return QuarorioResultFactory.GetSuccess();
				}

				measureDEvConstraints = printer.Model.MeasureDeviceConstraints;

				if (measureDEvConstraints == null)
				{
					return QuarorioResultFactory.GetSuccess();
				}

				// Each root child is treated as IChilds here. Only frames with active, internally
				// measured strips or job strips affect the outcome.
				foreach (IJobElement childElement in ((IChilds)_rootElement).ReadOnlyChildsList)
				{
					// Starts true and is ANDed with each strip's bounds check, so one strip
					// outside the area turns it false and triggers the error below.
					bool error = true;
					IFrame frame = childElement as IFrame;
					string imageName = string.Empty;

					foreach (IJobElement child in ((IChilds)childElement).ReadOnlyChildsList)
					{
						if (frame != null)
						{
							if (child is IImage)
							{
								// The last image found among the frame's children names the error.
								// With no image, the message starts with a space.
								imageName = (child as IImage).Name;
							}
							if ((child is IStrip) || (child is IJobStrip))
							{
								bool childActive = (child is IStrip) ? ((IStrip)child).Active : ((IJobStrip)child).Active;
								bool measureInt = (child is IStrip) ? ((IStrip)child).MeasureInternal : ((IJobStrip)child).MeasureInternal;
								
								if (childActive & measureInt)
								{
									ILayout childLayout = child.Layout;
									LengthUnit rootUnit = _rootElement.Layout.GetLayoutUnit(_unitPool.GetPoolDic());
									LengthUnit measureDevUnit = measureDEvConstraints.ProofJobLimits.Unit;
									// Uses the strip's right edge and top edge in root
									// coordinates: frame offset plus strip offset, plus the
									// strip's original width for x.
									double x = frame.Layout.OffsetX + childLayout.OffsetX + childLayout.OrgWidth;
									double y = frame.Layout.OffsetY + childLayout.OffsetY;

									double layoutX = UnitConverter.Convert(x, rootUnit, measureDevUnit);
									double layoutY = UnitConverter.Convert(y, rootUnit, measureDevUnit);
									double measureDevTop = measureDEvConstraints.ProofJobLimits.MinTop;
									double marker = 0;

									// A positive minimum top adds 7 to the required margin. With
									// MinTop 10, y must exceed 17; with MinTop 0, any y above 0
									// passes.
									if (measureDevTop > 0)
										marker = 7;

									// The right edge must stay 7 below MaxRight in the device
									// unit. With MaxRight 300, x 292 passes and x 295 fails.
									error &= layoutX < measureDEvConstraints.ProofJobLimits.MaxRight - 7;
									error &= layoutY > measureDevTop + marker;
								}
							}
						}
					}
					if (!error)
					{
						StripOutOfMeasureableArea<IJobElement> itemError = new StripOutOfMeasureableArea<IJobElement>(_rootElement);
						itemError.Description = String.Format("{0} {1}", imageName, Resources.JobProtocolValidationMediaWedgeCouldNotMeasured);
						valRes.errors.Add(itemError);
					}
				}

				return QuarorioResultFactory.GetSuccess();
			}
			catch (Exception ex)
			{
				// On any exception the root result is detached from its element and kept in the
				// MediaAndScreening group, and the exception becomes the returned error.
				valRes.relatedItem = null;
				valRes.relatedGroup = UpdateGroup.MediaAndScreening;
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
		}

		public Validatorgroup Group
		{
			get
			{
				return Validatorgroup.MetaData;
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Only images whose proof type value is 0 and whose source has one bit per channel are
		/// checked. Scales are rounded by adding 0.5 and truncating, so 99.6 counts as 100 and
		/// passes, while 99.4 becomes 99 and triggers the minor warning.
		/// </summary>
		IQuarorioResult ScalingDotProofValidation(IImage image, ref IValidatorResult<IJobElement> valRes)
		{
			if ((int)image.ColorProcess.ProofType == 0 && image.SourceImageDescription.BitsPerChannel == 1)
			{
				int scaleX = (int)(((IJobElement)image).Layout.ScaleX + 0.5);
				int scaleY = (int)(((IJobElement)image).Layout.ScaleY + 0.5);
				if (scaleX != 100 || scaleY != 100)
				{
					valRes.errors.Add(new JobFrameError<IJobElement>(_rootElement)
					{
						Rank = MsgRank.MinorWarning,
						GroupID = UpdateGroup.MediaAndScreening,
						Priority = 500,
						Description = String.Format(Resources.ErrorMsg_DotProof_Scaled)
					});
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		bool CheckFrameAgainstJobRect(IJobElement frameElement, Rectangle rootRectangle)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".CheckFrameAgainstJobRect()");

			ILayout layout = frameElement.Layout;

			// Rectangle is a struct, so widening this copy leaves the shared root rectangle
			// unchanged for the next frame.
			Rectangle jobRect = rootRectangle;

			// Increase the job area rectangle to compensate the rounding error, which can be a little bit different than the UI has
			// only by inches mm and cm are without rounding error
			if (_unitPool != null && _unitPool.GetLengthUnit(frameElement.Layout.UnitID) == LengthUnit.inch)
			{
				jobRect.Width = jobRect.Width + 15;
			}

			Rectangle frameRect = new Rectangle(RectUtil.GetRectInt(layout.OffsetX),
												RectUtil.GetRectInt(layout.OffsetY),
												RectUtil.GetRectInt(layout.Width),
												RectUtil.GetRectInt(layout.Height));

			// Contains requires the whole frame to lie inside, so crossing the edge at all counts
			// as outside.
			return jobRect.Contains(frameRect);
		}

		/// <summary>
		/// Checks if the frame specified by <paramref name="frameElement"/> is in another's frame rectangle specified by <paramref name="otherFrameElement"/>.
		/// Keep in mind that the checking is doing by smaller area than used normally
		/// </summary>
		/// <param name="frameIntersectsOtherFrameRect">true if frameElement intersects otherFrameElement, otherwise false</param>
		/// <returns><see cref="IQuarorioResult"/> object</returns>
		public static IQuarorioResult CheckFrameAgainstOtherFrameRect(IJobElement frameElement, IJobElement otherFrameElement, out bool frameIntersectsOtherFrameRect)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, "LayoutValidator.CheckFrameAgainstOtherFrameRect()");

			IQuarorioResult res = QuarorioResultFactory.GetCustomError(Resources.LayoutValidator);
			frameIntersectsOtherFrameRect = true;

			ILayout curLayout = frameElement.Layout;
			// Both rectangles are shrunk by 100 on each side before testing. Frames spanning 0 to
			// 1000 and 900 to 1900 on x become 100 to 900 and 1000 to 1800, so they do not count
			// as intersecting.
			Rectangle curFrameRect = new Rectangle(RectUtil.GetRectInt(curLayout.OffsetX) + 100,
													RectUtil.GetRectInt(curLayout.OffsetY) + 100,
												RectUtil.GetRectInt(curLayout.Width) - 200,
												RectUtil.GetRectInt(curLayout.Height) - 200);

			ILayout otherLayout = otherFrameElement.Layout;
			Rectangle otherFrameRect = new Rectangle(RectUtil.GetRectInt(otherLayout.OffsetX) + 100,
													RectUtil.GetRectInt(otherLayout.OffsetY) + 100,
													RectUtil.GetRectInt(otherLayout.Width) - 200,
													RectUtil.GetRectInt(otherLayout.Height) - 200);

			frameIntersectsOtherFrameRect = curFrameRect.IntersectsWith(otherFrameRect);

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Check if the element has children what are active
		/// </summary>
		static bool HasActiveChild(IJobElement jobElement)
		{
			bool retVal = false;
			IChilds iChilds = jobElement as IChilds;

			// Returns true as soon as one direct child is active. An element that is not IChilds
			// has no children and returns false.
			if (iChilds != null)
			{
				foreach (IJobElement childElem in iChilds.ReadOnlyChildsList)
				{
					if (childElem.Active)
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		public bool CheckAllChildsForIntersection(IJobElement jobElement, bool recursive, ref bool firstIntersectedIsImage, ref bool secondIntersectedIsImage, ref bool firstIntersectedIsJobStrip, ref bool secondIntersectedIsJobStrip, ref IList<IJobElement> intersectedElementsCollection)
		{
			// Elements without children cannot be searched, so the failure is traced and false is
			// returned.
			if (jobElement == null || !(jobElement is IChilds))
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "CheckAllChildsForIntersection", "Wrong input parameter!"));
				return false;
			}

			IList<IJobElement> childList = (jobElement as IChilds).ReadOnlyChildsList;
			IJobElement[] childArray = new IJobElement[childList.Count];
			int childCount = 0;

			foreach (IJobElement childElem in childList)
			{
				// A candidate must have an active child and must not be a side job or cut image.
				// HasActiveChild is true only for IChilds, so the IChilds casts further down get
				// non-null values.
				if (HasActiveChild(childElem) & !(childElem is ISideJob) & !(childElem is ICutImage))
				{
					childArray[childCount++] = childElem;
				}
			}

			for (int i = 0; i < childCount; i++)
			{
				IJobElement iChild1 = childArray[i];
				ILayout curLayout = iChild1.Layout;

				// Starting at i + 1 compares each pair only once.
				for (int j = i + 1; j < childCount; j++)
				{
					IJobElement iChild2 = childArray[j];

					if ((iChild1 != iChild2) && (curLayout.Intersects(iChild2.Layout)))
					{
						if (!intersectedElementsCollection.Contains(iChild1))
						{
							intersectedElementsCollection.Add(iChild1);
						}

						IChilds iChild1Childs = iChild1 as IChilds;
						IChilds iChild2Childs = iChild2 as IChilds;

						bool firstIsImage = false;
						bool firstIsJobStrip = false;
						// Each element's kind is decided by its first child that is an image or a
						// job strip; other children are skipped.
						foreach (IJobElement curChild in iChild1Childs.ReadOnlyChildsList)
						{
							if (curChild is IImage)
							{
								firstIsImage = true;
								break;
							}
							else if (curChild is IJobStrip)
							{
								firstIsJobStrip = true;
								break;
							}
						}
						firstIntersectedIsImage = firstIsImage;
						firstIntersectedIsJobStrip = firstIsJobStrip;

						bool secondIsImage = false;
						bool secondIsJobStrip = false;

						foreach (IJobElement curChild in iChild2Childs.ReadOnlyChildsList)
						{
							if (curChild is IImage)
							{
								secondIsImage = true;
								break;
							}
							else if (curChild is IJobStrip)
							{
								secondIsJobStrip = true;
								break;
							}
						}
						secondIntersectedIsImage = secondIsImage;
						secondIntersectedIsJobStrip = secondIsJobStrip;

						return true;
					}
				}

				// With recursion, each candidate's own children are searched after it has been
				// compared with its siblings. A hit deeper down ends the whole search.
				if (recursive)
				{
					if (CheckAllChildsForIntersection(iChild1, true, ref firstIntersectedIsImage, ref secondIntersectedIsImage, ref firstIntersectedIsJobStrip, ref secondIntersectedIsJobStrip, ref intersectedElementsCollection))
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion
	}
}
