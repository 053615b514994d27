/*
 * Static helpers that query a job's element tree: its frames, the strips and labels in them, and
 * the colour-process XML. Most walk job.ReadOnlyChildsList directly or delegate frame tests to
 * FrameUtil. The printable-area routine subtracts label and strip add-ons at the top and left.
 * ReadCompleteJob loads a job and its frames from the database and joins them. The
 * measurement-filter routine picks a filter from the active strips, ordered by position, and falls
 * back to the device named in the job's printer settings.
 */
namespace QUARORIO.CacheStructure.Utilities
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Xml;

    using QUARORIO.BasicTypes.Types;
    using QUARORIO.CPTypes.QuarorioResult;
	using QUARORIO.CPTypes.ImagePlacement;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.Caching.Interfaces;
	using QUARORIO.Tools;

    [ComVisible(false)]
	public static class JobUtil
	{
		public static bool IsRipJob( IJob job )
		{
			foreach( IJobElement child in job.ReadOnlyChildsList )
			{
				IFrame frame = child as IFrame;
				if( frame != null && FrameUtil.IsRipFrame( frame ) )
				{
					return true;
				}
			}
			return false;
		}

		public static bool ContainsImageFrameSubtree( IJob job )
		{
			foreach( IJobElement child in job.ReadOnlyChildsList )
			{
				if( FrameUtil.IsImageFrame( child ) )
				{
					return true;
				}
			}
			return false;
		}

		public static Rectangle GetImageFrameUnion( IJob job )
		{
			return FrameUtil.GetImageFrameUnion( job.ReadOnlyChildsList );
		}

		/// <summary>
		/// Zero for a job without image frames; otherwise local now minus the job's creation time.
		/// </summary>
		public static TimeSpan GetJobAge( IJob job )
		{
			if( !FrameUtil.HasImageFrames( job ) )
			{
				return TimeSpan.Zero;
			}
			DateTime currentTime = DateTime.Now;
			DateTime created = job.Created;
			return currentTime - created;
		}

		/// <summary>
		/// Sums over image frames only, adding frameDistance once per frame. Example: widths 100
		/// and 50 with distance 5 give 105 + 55 = 160.
		/// </summary>
		public static double GetJobFrameWidth( IJob job, double frameDistance )
		{
			double framesWidthValue = 0;

			FrameUtil.GetImageFrames( job ).ForEach( delegate( IJobElement f )
			{
				framesWidthValue += ( f as IFrame ).Layout.Width + frameDistance;
			} );

			return framesWidthValue;
		}

		/// <summary>
		/// Covers every frame child, not only image frames, and pads both sides by frameDistance.
		/// Example: a 100 x 50 frame with distance 5 adds 105 * 55 = 5775.
		/// </summary>
		public static double GetJobFrameArea( IJob job, double frameDistance )
		{
			double frameArea = 0;

			foreach( IJobElement child in job.ReadOnlyChildsList )
			{
				IFrame frame = child as IFrame;
				if( frame != null )
				{
					ILayout JobFrameLayout = frame.Layout;

					frameArea += ( JobFrameLayout.Width + frameDistance ) * ( JobFrameLayout.Height + frameDistance );
				}
			}

			return frameArea;
		}

		/// <summary>
		/// Subtracts top add-ons from the height, then left add-ons from the width, writing into
		/// printableArea; the left pass is skipped if the top pass fails.
		/// </summary>
		public static IQuarorioResult DecreasePrintableAreaByJobAddons( IJob iJob, IUnitPool unitPool, ref RectangleF printableArea )
		{
			IQuarorioResult result = DecreasePrintableAreaByJobAddons( iJob, ref printableArea, unitPool, LabelStripPosition.Top );
			if( !result.Succeeded )
			{
				return result;
			}
			result = DecreasePrintableAreaByJobAddons( iJob, ref printableArea, unitPool, LabelStripPosition.cspLeft );
			return result;
		}

		private static IQuarorioResult DecreasePrintableAreaByJobAddons( IJob iJob, ref RectangleF printableArea, IUnitPool unitPool, LabelStripPosition position )
		{
			if( iJob == null )
			{
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
			}

			double stripWidth = 0.0;
			double stripHeight = 0.0;
			double stripWidthTotal = 0.0;
			double stripHeightTotal = 0.0;

			foreach( IJobElement jobElement in iJob.ReadOnlyChildsList )
			{
				// Only job strip frames and job label frames count. The side they sit on is read
				// from the strip or label that is the frame's first child, and stays cspNone when
				// that child is neither.
				FrameType frameType = FrameTool.GetFrameType( jobElement as IFrame );

				if( ( frameType == FrameType.JobStripFrame ) || ( frameType == FrameType.JobLabelFrame ) )
				{
					LabelStripPosition locationPositionOfLabelStrip = LabelStripPosition.cspNone;

					switch( frameType )
					{
						case FrameType.JobStripFrame:
							IJobStrip jobStrip = ( ( jobElement as IFrame ).ReadOnlyChildsList[ 0 ] ) as IJobStrip;
							if( jobStrip != null )
							{
								locationPositionOfLabelStrip = jobStrip.Position;
							}
							break;
						case FrameType.JobLabelFrame:
							ILabel label = ( ( jobElement as IFrame ).ReadOnlyChildsList[ 0 ] ) as ILabel;
							if( label != null )
							{
								locationPositionOfLabelStrip = label.Position;
							}
							break;
						default:
							break;
					}

					// Each pass collects add-ons on its own side only, so a label on the left is
					// ignored in the top pass.
					if( locationPositionOfLabelStrip == position )
					{
						if( ( locationPositionOfLabelStrip == LabelStripPosition.Top ) || ( locationPositionOfLabelStrip == LabelStripPosition.cspLeft ) )
						{
							stripWidth = jobElement.Layout.Width;
							stripHeight = jobElement.Layout.Height;

							switch( locationPositionOfLabelStrip )
							{
								case LabelStripPosition.cspNone:
								case LabelStripPosition.cspRight:
								case LabelStripPosition.cspBottom:
								default:
									break;
								case LabelStripPosition.Top:
									// Top add-ons reserve their height plus the add-on gap for
									// their own length unit; left add-ons reserve only their
									// width, with no gap. Example: two top labels of height 10
									// with a gap of 2 reduce the height by 24.
									stripHeightTotal += stripHeight + ImagePlacement.GetJobAddOnsGap( unitPool.GetLengthUnit( jobElement.Layout.UnitID ) );
									break;
								case LabelStripPosition.cspLeft:
									stripWidthTotal += stripWidth;
									break;
							}
						}
						else
						{
							Trace.TraceError( string.Format( "{0}: {1}: {2}", "JobUtil", "DecreasePrintableAreaByJobAddons", string.Format( "DecreasePrintableAreaByJobAddons: Unable to decrease printable area for {0} placed elements!", locationPositionOfLabelStrip.ToString() ) ) );
						}
					}
				}
			}

			// RectangleF is a struct passed by ref, so this writes straight into the caller's
			// rectangle.
			if( position == LabelStripPosition.Top )
			{
				printableArea.Height -= ( float )stripHeightTotal;
			}

			if( position == LabelStripPosition.cspLeft )
			{
				printableArea.Width -= ( float )stripWidthTotal;
			}

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// completeJob is set only on success; on any failure it stays null and the result names
		/// the failing step.
		/// </summary>
		public static IQuarorioResult ReadCompleteJob( Guid jobId, ICPDatabase db,
			IJobTreeAccessor jobTreeAccessor, out IJob completeJob )
		{
			completeJob = null;
			if( jobId == Guid.Empty || db == null || jobTreeAccessor == null )
			{
				return QuarorioResultFactory.GetError( QuarorioResultType.NoParameter );
			}

			IJob job = null;
			if( !db.DBGUI.ReadJob( jobId, out job ) )
			{
                job = null;
            }
			
            if( job == null )
			{
				return QuarorioResultFactory.GetError( QuarorioResultType.EntityReadFailed );
			}

			List<IFrame> jobFrames = new List<IFrame>();
			if( !db.Entities.Frames.ReadFrames( jobId, out jobFrames ) )
			{
				return QuarorioResultFactory.GetError( QuarorioResultType.FrameReadFailed );
			}

			// A job with no frames still succeeds and is returned without frames; frames are
			// attached only when some were read.
			if( jobFrames.Count > 0 )
			{
				IQuarorioResult result = jobTreeAccessor.AddFramesToJob( job, jobFrames );
				if( !result.Succeeded )
				{
					return result;
				}
			}

			completeJob = job;
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Reads only the job itself, without its frames. Returns null when the job cannot be read.
		/// </summary>
		public static IJob RetrieveJobWithoutFrames( Guid jobId, QUARORIO.Db.IDbGUI dbGui )
		{
			IJob job = null;
			// An empty id or a null dbGui returns null before ReadJob is called.
			if( jobId == Guid.Empty || dbGui == null || !dbGui.ReadJob( jobId, out job ) )
			{
				return null;
			}
			return job;
		}

		public static StandardProofControlFilter GetMeasurementDeviceFilterForJob( IJob job )
		{
			List<ActiveStrip> activStrips = new List<ActiveStrip>();

			foreach( IJobElement jobElement in job.ReadOnlyChildsList )
			{
				if( !( jobElement is IFrame ) )
				{
					Trace.TraceInformation( "frame type: " + jobElement.GetType() );
					continue;
				}
				IFrame frame = ( IFrame )jobElement;
				foreach( IJobElement stripElement in frame.ReadOnlyChildsList )
				{
					if( stripElement is IStrip && ( ( IStrip )stripElement ).Active )
					{
						// Strip offsets are relative to their frame, so the frame offset is added
						// to get a job-level position for sorting.
						activStrips.Add( new ActiveStrip { TotalOffsetX = jobElement.Layout.OffsetX + stripElement.Layout.OffsetX, TotalOffsetY = jobElement.Layout.OffsetY + stripElement.Layout.OffsetY, PreferedSoftwareFilter = ( ( IStrip )stripElement ).PreferedSoftwareFilter } );
					}
					if( stripElement is IJobStrip && ( ( IJobStrip )stripElement ).Active )
					{
						activStrips.Add( new ActiveStrip { TotalOffsetX = jobElement.Layout.OffsetX + stripElement.Layout.OffsetX, TotalOffsetY = jobElement.Layout.OffsetY + stripElement.Layout.OffsetY, PreferedSoftwareFilter = ( ( IJobStrip )stripElement ).PreferedSoftwareFilter } );
					}
				}
			}
			// After sorting, strips with larger Y come first, and within equal Y those with larger
			// X. The first strip with a defined preferred filter wins. Example: strips at Y 10 and
			// Y 200 are tried in the order 200, then 10.
			activStrips.Sort( IsPositionedBefore );

			StandardProofControlFilter measurementFilter = StandardProofControlFilter.NotDefined;
			foreach( ActiveStrip activeStrip in activStrips )
			{
				if( activeStrip.PreferedSoftwareFilter != StandardProofControlFilter.NotDefined )
				{
					measurementFilter = activeStrip.PreferedSoftwareFilter;
					break;
				}
			}
			// No strip states a preference, so the filter follows the expected measurement device
			// in the printer settings.
			if( measurementFilter == StandardProofControlFilter.NotDefined )
			{
				measurementFilter = ConvertToFilter( GetMeasurementDeviceType( job ) );
			}
			return measurementFilter;
		}

		/// <summary>
		/// True as soon as any frame holds an active strip or job strip; non-frame children are
		/// skipped.
		/// </summary>
		public static bool IsStripActivated( IJob job )
		{
			foreach( IJobElement jobElement in job.ReadOnlyChildsList )
			{
				if( jobElement is IFrame )
				{
					IFrame frame = ( IFrame )jobElement;
					foreach( IJobElement stripElement in frame.ReadOnlyChildsList )
					{
						if( stripElement is IStrip && ( ( IStrip )stripElement ).Active )
						{
							return true;
						}

                        if (stripElement is IJobStrip && ((IJobStrip)stripElement).Active)
                        {
                            return true;
                        }
                    }
				}
			}
			return false;
		}

		public static bool IsILS20InPrinter( IJob job )
		{
			InternalMeasurementDevices measurementType = GetMeasurementDeviceType( job );
			if( measurementType == InternalMeasurementDevices.ILSonPrinter || measurementType == InternalMeasurementDevices.ILSonPrinterSingleScan )
			{
				return true;
			}
			return false;
		}

		#region private Helpers
		/// <summary>
		/// Single-scan and dual-scan device variants, inline or not, map to the same filter;
		/// devices without a mapping give NotDefined.
		/// </summary>
		private static StandardProofControlFilter ConvertToFilter( InternalMeasurementDevices measurementDevice )
		{
			switch( measurementDevice )
			{
				case InternalMeasurementDevices.NoDevice:
					return StandardProofControlFilter.NotDefined;
				case InternalMeasurementDevices.ILSonPrinter:
					return StandardProofControlFilter.ILCOnPrinter;
				case InternalMeasurementDevices.ILSonPrinterSingleScan:
					return StandardProofControlFilter.ILCOnPrinterSingleScan;
				case InternalMeasurementDevices.ILC:
					return StandardProofControlFilter.ILC;
				case InternalMeasurementDevices.Standard:
				case InternalMeasurementDevices.StandardInLine:
					return StandardProofControlFilter.SingleScan;
				case InternalMeasurementDevices.StandardDualScan:
				case InternalMeasurementDevices.StandardDualScanInLine:
					return StandardProofControlFilter.DualScan;
				default:
					return StandardProofControlFilter.NotDefined;
			}
		}

		/// <summary>
		/// Comparison for List.Sort with CompareTo negated, so the order is descending: Y decides
		/// first, X breaks ties, and equal positions compare as 0.
		/// </summary>
		private static int IsPositionedBefore( ActiveStrip stripA, ActiveStrip stripB )
		{
			if( stripA.TotalOffsetY == stripB.TotalOffsetY )
			{
				return -stripA.TotalOffsetX.CompareTo( stripB.TotalOffsetX );
			}
			return -stripA.TotalOffsetY.CompareTo( stripB.TotalOffsetY );
		}

		private static InternalMeasurementDevices GetMeasurementDeviceType( IJob job )
		{
			InternalMeasurementDevices result = InternalMeasurementDevices.NoDevice;
			XmlDocument doc = new XmlDocument();
			// PrinterAdvanced must hold well-formed XML, because LoadXml throws XmlException
			// otherwise.
			doc.LoadXml( job.ColorProcess.PrinterAdvanced );

			// The path is relative to the root element. If the node is missing, the result stays
			// NoDevice; if it is present, its text is matched to the enum names ignoring case.
			XmlNode deviceNode = doc.DocumentElement.SelectSingleNode( @"JobSettings/ExpectedMeasurementDevice/MeasurementDevice" );
			if( deviceNode != null )
			{
				Enum.TryParse( deviceNode.InnerText, true, out result );
			}
			return result;
		}
		#endregion
	}

	/// <summary>
	/// Job-level position and preferred filter of one active strip, collected and sorted by
	/// GetMeasurementDeviceFilterForJob.
	/// </summary>
	internal class ActiveStrip
	{
		public double TotalOffsetX { get; set; }

		public double TotalOffsetY { get; set; }

		public StandardProofControlFilter PreferedSoftwareFilter { get; set; }
	}
}
