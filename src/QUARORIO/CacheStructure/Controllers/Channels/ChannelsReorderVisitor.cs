/*
 * Walks a job tree and, for each image that shares a channel ID with a reference channel list,
 * rewrites the print orders of that image's channels according to one PrintOrderChangeRequest.
 * Start hands the element to VisitChildPattern.VisitChild, which calls back into the Visit
 * methods: root, job and frame recurse through IterateChilds, images go to VisitImage, and strips
 * are completed by ImageAddOnHelper using the frame being visited at that moment. For moves such
 * as Top, Up, Down and Bottom, UpdateCertainPrintOrders first closes gaps in the orders, then
 * gathers profile-based bounds in GatherConstraintsEx, computes the target order and shifts the
 * other unrelated channels around it. The constructor is protected, so instances come from the two
 * factory methods or a subclass; only Create sets the strip pool and can pick the open-color
 * subclass.
 */
#define TRACE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;
using QUARORIO.CacheStructure.JobManagers;

using BasicTools.Logging;

namespace QUARORIO.CacheStructure.Controllers.Channels {
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
	//=========================================================================================
	internal class ChannelsReorderVisitor : QUARORIO.Caching.Interfaces.IVisitorLauncher<QUARORIO.Caching.Interfaces.IJobElement>
	, IVisitor
	{
		#region member variables
		/// <summary>
		/// Set only by Create, where it also decides whether the open-color subclass is built;
		/// Start walks from the element passed to it, not from this field.
		/// </summary>
		internal IJobElement _startNodeJobElement;
		/// <summary>
		/// The requested move that VisitImage branches on; None never gets this far because both
		/// factories return null for it.
		/// </summary>
		internal PrintOrderChangeRequest _printOrderMoveRequest;
		/// <summary>
		/// An image is handled only when one of its channels has the same ID as one of these; the
		/// image's own channel object is the one that gets changed.
		/// </summary>
		private IList<IChannel> _referenceChannels;
		/// <summary>
		/// Non-null only while a frame's children are visited, so a strip reached outside any frame
		/// is completed with a null frame.
		/// </summary>
		private IFrame _currentFrame;
		/// <summary>
		/// Taken from the system pools in Create; CreateImageVisitor leaves it null.
		/// </summary>
		private IStripPool _stripPool;
		#endregion

		#region construction
		/// <summary>
		/// Protected so that instances are built through the factories below, which fill the
		/// private fields, or by a subclass.
		/// </summary>
		protected ChannelsReorderVisitor() {
		}
		//---------------------------------------------------------
		internal static IVisitorLauncher<IJobElement> CreateImageVisitor(IList<IChannel> channels, PrintOrderChangeRequest reorderRequestType) {
			if (channels == null) {
				return null;
			}

			if (reorderRequestType == PrintOrderChangeRequest.None) {
				return null;
			}


			ChannelsReorderVisitor visitor = new ChannelsReorderVisitor() {
				_referenceChannels = channels,
				_printOrderMoveRequest = reorderRequestType
			};
			return (visitor);
		}
		//---------------------------------------------------------
		internal static IVisitorLauncher<IJobElement> Create(IList<IChannel> channels, IJobElement startNodeJobElement, PrintOrderChangeRequest reorderRequestType, ICPSystem cpSystem) {
			if (channels == null || startNodeJobElement == null) {
				return null;
			}

			if (reorderRequestType == PrintOrderChangeRequest.None) {
				return null;
			}

			ChannelsReorderVisitor visitor;

			if (ChannelsManager.IsOpenColorContext(startNodeJobElement, channels, false)) {
				visitor = new OpenColorChannelsReorderVisitor(cpSystem);
			} else {
				visitor = new ChannelsReorderVisitor();
			}

			visitor._referenceChannels = channels;
			visitor._startNodeJobElement = startNodeJobElement;
			visitor._printOrderMoveRequest = reorderRequestType;
			visitor._stripPool = ((IMainPools)cpSystem.SystemPools).StripPool;
			return (visitor);
		}
		#endregion

		#region IVisitorLauncher Members

		public IQuarorioResult Start(IJobElement jobElement) {
			// The TRACE define at the top keeps this call compiled in; it writes only when the
			// switch level is exactly Info, so a Verbose level does not print it.
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".Start()");

			// A null start is treated as nothing to do and reported as success.
			if (jobElement == null) {
				return QuarorioResultFactory.GetSuccess();
			}

			// VisitChildPattern calls back into the Visit method that matches the element's type.
			return (VisitChildPattern.VisitChild(this, jobElement));
		}

		public IQuarorioResult VisitJobRoot(JobRoot jobRoot) {
			return (IterateChilds(jobRoot));
		}

		public IQuarorioResult VisitJob(Job job) {
			return (IterateChilds(job));
		}

		public IQuarorioResult VisitFrame(Frame frame) {
			// Remembered so strips below this frame are completed against it; the field is cleared
			// once IterateChilds returns, whatever its result.
			_currentFrame = frame;
			IQuarorioResult result = IterateChilds(frame);
			_currentFrame = null;
			return (result);
		}

		//==========================
		// normal images
		//==========================
		public virtual IQuarorioResult VisitImage(ImageDef image) {
			IChannel relatedChannel = ExtractRelatedChannel(image);

			// Images with no channel from the reference list are left alone and still count as
			// success.
			if (relatedChannel == null) {
				//no handling of tiles here
				return (QuarorioResultFactory.GetSuccess());
			}

			// Consolidate goes to ImageTreeBuilder, process-color updates pin the matching CMYK
			// channel, and every other request, such as Top, Up, Down or Bottom, takes the full
			// reorder.
			if (_printOrderMoveRequest == PrintOrderChangeRequest.Consolidate) {
				//case only used internally, e.g. when changing the value type
				ImageTreeBuilder.UpdatePrintOrder(image, true);
			} else if (_printOrderMoveRequest == PrintOrderChangeRequest.UpdateForProcesssColor) {
				UpdateCertainProcessPrintOrders(image, relatedChannel);
			} else {
				UpdateCertainPrintOrders(image, relatedChannel);
			}

			return (QuarorioResultFactory.GetSuccess());
		}

		public IQuarorioResult VisitStrip(Strip strip) {
			// A strip's result is always success, since CompleteSpotStrip returns nothing to
			// check.
			CompleteSpotStrip(strip);
            return (QuarorioResultFactory.GetSuccess());
        }

		/// <summary>
		/// Job strips and labels carry no channels to reorder here, so they succeed at once.
		/// </summary>
		public IQuarorioResult VisitJobStrip(JobStrip jobStrip) {
			return (QuarorioResultFactory.GetSuccess());
		}

		public IQuarorioResult VisitLabel(Label label) {
			return (QuarorioResultFactory.GetSuccess());
		}

		#endregion

		/// <summary>
		/// Elements that do not implement IChilds are leaves. Children are visited in list order
		/// and the walk stops at the first failed result, which is returned; later siblings are not
		/// visited.
		/// </summary>
		private IQuarorioResult IterateChilds(IJobElement jobElement) {
			if (jobElement is IChilds) {
				foreach (IJobElement candidate in ((IChilds)jobElement).ReadOnlyChildsList) {
					IQuarorioResult result = VisitChildPattern.VisitChild(this, candidate);
					if (result.Succeeded == false) {
						return (result);
					}
				}
			}

			return (QuarorioResultFactory.GetSuccess());
		}

		/// <summary>
		/// Scans the image's channels in order and returns the first one whose ID appears in the
		/// reference list, or null. With 4 image channels and 2 reference channels that is at most
		/// 8 ID comparisons.
		/// </summary>
		internal IChannel ExtractRelatedChannel(ImageDef image) {
			foreach (IChannel channel in image.Channels) {
				foreach (IChannel referenceChannel in this._referenceChannels) {
					if (channel.ID == referenceChannel.ID) {
						return channel;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Pairs channels with children by position: channel i takes the name of child i when that
		/// child is an IImage. It needs at least as many children as channels, since the index is
		/// not checked against the child count.
		/// </summary>
		private void UpdateChannelName(ref ImageDef image) {
			if (image == null || image.ReadOnlyChildsList.Count == 0) {
				return;
			}

			int nameIndex = 0;

			foreach (IChannel channel in image.Channels) {
				IImage childImage = image.ReadOnlyChildsList[nameIndex] as IImage;
				if (childImage != null) {
					channel.ChannelName = childImage.Name;
				}
				nameIndex++;
			}
		}

		/// <summary>
		/// Only the channel with the requested ID changes: cyan becomes 0, magenta 1, yellow 2 and
		/// black 3; any other color keeps its order.
		/// </summary>
		private void UpdateCertainProcessPrintOrders(ImageDef image, IChannel changedUIChannel) {
			foreach (IChannel channel in image.Channels) {
				if (channel.ID == changedUIChannel.ID) {
					switch (channel.ColorDefinition.ChannelColor) {
					case ChannelType.Cyan:
						channel.ColorDefinition.PrintOrder = 0;
						break;
					case ChannelType.Magenta:
						channel.ColorDefinition.PrintOrder = 1;
						break;
					case ChannelType.Yellow:
						channel.ColorDefinition.PrintOrder = 2;
						break;
					case ChannelType.Black:
						channel.ColorDefinition.PrintOrder = 3;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Moves one channel in four stages: close gaps in the orders, gather bounds from the color
		/// process's proof profile, compute the target order, then shift the channels without a
		/// profile relation so the moved channel fits. Positive orders follow the profile channels,
		/// negative ones come before the process, and the profile block starts at zero.
		/// </summary>
		private void UpdateCertainPrintOrders(ImageDef image, IChannel reorderedUIChannel) {
			//channels const separated need a different handling due to the complete different number of channel set
			if (image.SourceImageDescription.BitsPerChannel == 1 || image.SourceImageDescription.BitsPerChannel == 8) {
				// One- and eight-bit images use the variant that adds the count of missing CMYK
				// colors to non-negative spot orders.
				FindAndResolvePrintOrderGapSeparated(image.Channels);
			} else {
				FindAndResolvePrintOrderGaps(image.Channels);
			}

			int oldPrintOrder = 0;
			PrintOrderChangeRequest request = _printOrderMoveRequest;

			// Read after the gap fix, so the old order is the normalized one.
			oldPrintOrder = reorderedUIChannel.ColorDefinition.PrintOrder;

			int highestProofProfileFileChannelPrintOrder = 0;
			int highestPrintOrder = 0;
			IList<IChannel> channelsWithNoProofProfileFileRelation = new List<IChannel>();
			IList<IChannel> channelsSpotAfter = new List<IChannel>();
			IList<IChannel> channelsWithProofProfileFileRelation = new List<IChannel>();
			IList<IChannel> channelsSpotBeforeProcess = new List<IChannel>();
			IList<IChannel> channelsWhiteBeforeProcess = new List<IChannel>();
			int csaLower = int.MinValue;
			int csaUpper = int.MinValue;
			int cwppLower = int.MinValue;
			int cwppUpper = int.MinValue;
			int csbpLower = int.MinValue;
			int csbpUpper = int.MinValue;
			int cwbLower = int.MinValue;
			int cwbUpper = int.MinValue;
			// The lists are passed in empty because GatherConstraintsEx appends to them; each int
			// bound comes back as int.MinValue when no channel falls in its group.
			GatherConstraintsEx(
				image.ColorProcess,
				image.Channels,
				oldPrintOrder,
				ref highestProofProfileFileChannelPrintOrder,
				ref highestPrintOrder,
				ref channelsWithNoProofProfileFileRelation,
				ref channelsSpotAfter,
				ref csaLower,
				ref csaUpper,
				ref channelsWithProofProfileFileRelation,
				ref cwppLower,
				ref cwppUpper,
				ref channelsSpotBeforeProcess,
				ref csbpLower,
				ref csbpUpper,
				ref channelsWhiteBeforeProcess,
				ref cwbLower,
				ref cwbUpper);

			int po = int.MaxValue;
			IChannel chWithLowestPO = null;

			// Finds the channel with the smallest order; on a tie the first one in channel order
			// wins. The list is not empty, because it contains reorderedUIChannel.
			foreach (IChannel ch in image.Channels) {
				if (ch.ColorDefinition.PrintOrder < po) {
					po = ch.ColorDefinition.PrintOrder;
					chWithLowestPO = ch;
				}
			}

			// One below the lowest pre-process order, or -1 when there are none. With spot-before
			// orders -3 and -1 and a white-before order of -1, csbpLower is -3 and ciHigher is -4.
			// In the base GatherConstraintsEx every white-before channel is also a spot-before
			// channel, so csbpLower is never above cwbLower.
			int ciHigher = -1;//nothing found
			if (csbpLower != int.MinValue && cwbLower != int.MinValue) {
				ciHigher = Math.Min(csbpLower, cwbLower) - 1;
			} else if (csbpLower != int.MinValue) {
				ciHigher = csbpLower - 1;
			} else if (cwbLower != int.MinValue) {
				ciHigher = cwbLower - 1;
			}

			int printOrder = 0;
			switch (request) {
			// Top goes just above the pre-process channels; a channel that already has the lowest
			// order keeps it.
			case PrintOrderChangeRequest.Top:
				printOrder = ciHigher;
				if (chWithLowestPO.ID == reorderedUIChannel.ID) {
					//already '0'
					printOrder = chWithLowestPO.ColorDefinition.PrintOrder;
				}
				break;
			// Up steps one lower, but not past ciHigher. A positive channel that would land inside
			// the profile block jumps to -1 instead: with highestProof 3, old order 5 gives 4,
			// while old order 4 gives 3 and becomes -1.
			case PrintOrderChangeRequest.Up:
				printOrder = oldPrintOrder - 1;
				if (printOrder < ciHigher) {
					printOrder = ciHigher;
				}
				if (printOrder <= highestProofProfileFileChannelPrintOrder && oldPrintOrder > 0) {
					printOrder = -1;
				}

				if (chWithLowestPO.ID == reorderedUIChannel.ID) {
					printOrder = chWithLowestPO.ColorDefinition.PrintOrder;
				}
				break;
			// Down steps one higher, capped at highestPrintOrder; stepping from -1 onto 0 skips
			// the profile block, so with highestProof 3 the target becomes 4.
			case PrintOrderChangeRequest.Down:
				printOrder = oldPrintOrder + 1;
				if (printOrder > highestPrintOrder) {
					printOrder = highestPrintOrder;
				} else if (printOrder == 0) {
					printOrder = highestProofProfileFileChannelPrintOrder + 1;
				}

				break;
			// Bottom takes highestPrintOrder, plus one when the channel comes from a negative
			// order: with highestProof 3 and two spots after that is 5, or 6 from a negative
			// order.
			case PrintOrderChangeRequest.Bottom:
				printOrder = highestPrintOrder;
				if (oldPrintOrder < 0) {
					printOrder++;
				}
				break;
			}

			if (oldPrintOrder == printOrder) {
				reorderedUIChannel.ColorDefinition.PrintOrder = printOrder;
			}

			// Only channels without a profile relation are shifted, and any channel sharing the
			// moved channel's current order, including the moved one itself, is skipped.
			switch (request) {
			case PrintOrderChangeRequest.Top:
				foreach (IChannel channel in channelsWithNoProofProfileFileRelation) {
					if (channel.ColorDefinition.PrintOrder == reorderedUIChannel.ColorDefinition.PrintOrder) {
						continue;
					}

					// Moving a positive channel out closes its gap, so later spot orders at or
					// above the profile end drop by one; moving a negative channel closes the gap
					// among the negatives below it.
					if (oldPrintOrder > 0) {
						//case color channel -> move spot ciannels up
						if (channel.ColorDefinition.PrintOrder > -1 && channel.ColorDefinition.PrintOrder >= cwppUpper && channel.ColorDefinition.PrintOrder > oldPrintOrder) {
							channel.ColorDefinition.PrintOrder--;
						}
					} else if (oldPrintOrder < 0) {
						//case minus, which has to be moved
						if (channel.ColorDefinition.PrintOrder < 0 && channel.ColorDefinition.PrintOrder < oldPrintOrder) {
							channel.ColorDefinition.PrintOrder++;
						}
					}
				}

				int work = reorderedUIChannel.ColorDefinition.PrintOrder;
				reorderedUIChannel.ColorDefinition.PrintOrder = printOrder;
				// A negative channel moved to the top of several negatives takes the lowest order.
				// With A at -3, B at -2 and C at -1, moving C shifts A to -2 and B to -1, then C
				// takes -3.
				if (po < 0 && chWithLowestPO.ID != reorderedUIChannel.ID && work < 0) {
					reorderedUIChannel.ColorDefinition.PrintOrder = po;
					return;
				}
				break;
			case PrintOrderChangeRequest.Up:
				foreach (IChannel channel in channelsWithNoProofProfileFileRelation) {
					if (channel.ColorDefinition.PrintOrder == reorderedUIChannel.ColorDefinition.PrintOrder) {
						continue;
					}

					// Within the positive range the channel at the target order moves up by one,
					// so the two swap: old 5 and target 4 turn the channel at 4 into 5.
					if (oldPrintOrder > 0 && printOrder > 0) {
						if (channel.ColorDefinition.PrintOrder > -1 && channel.ColorDefinition.PrintOrder == printOrder) {
							channel.ColorDefinition.PrintOrder++;
						}
					} else if (oldPrintOrder < 0 && printOrder < 0) {
						// The same swap within the negatives: old -1 and target -2 turn the
						// channel at -2 into -1.
						if (channel.ColorDefinition.PrintOrder < 0 && channel.ColorDefinition.PrintOrder == printOrder) {
							channel.ColorDefinition.PrintOrder++;
						}
					} else if (reorderedUIChannel.ColorDefinition.PrintOrder > 0 && printOrder < 0) {
						//case down and minus not already on zero -> make way for minus to 0
						if (channel.ColorDefinition.PrintOrder > 0 && channel.ColorDefinition.PrintOrder > oldPrintOrder) {
							// A positive channel crossing to -1: positives after its old slot drop
							// by one and every negative drops by one, which frees -1.
							channel.ColorDefinition.PrintOrder--;
						} else if (channel.ColorDefinition.PrintOrder < 0) {
							channel.ColorDefinition.PrintOrder--;
						}
					} else {
						// Any other pair, such as an order of zero on either side, leaves the
						// channel as it is and traces an error once per channel.
						Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateCertainPrintOrdersEx", "invalid transition"));
					}
				}
				reorderedUIChannel.ColorDefinition.PrintOrder = printOrder;
				break;

			case PrintOrderChangeRequest.Down:
				foreach (IChannel channel in channelsWithNoProofProfileFileRelation) {
					if (channel.ColorDefinition.PrintOrder == reorderedUIChannel.ColorDefinition.PrintOrder) {
						continue;
					}

					// Down mirrors Up: the channel at the target moves back by one, so old 4 and
					// target 5 turn the channel at 5 into 4; in the negatives target -2 turns -2
					// into -3.
					if (oldPrintOrder > 0 && printOrder > 0) {
						if (channel.ColorDefinition.PrintOrder > -1 && channel.ColorDefinition.PrintOrder == printOrder) {
							channel.ColorDefinition.PrintOrder--;
						}
					} else if (oldPrintOrder < 0 && printOrder < 0) {
						if (channel.ColorDefinition.PrintOrder < 0 && channel.ColorDefinition.PrintOrder == printOrder) {
							channel.ColorDefinition.PrintOrder--;
						}
					} else if (oldPrintOrder < 0 && printOrder > 0) {
						//case minus already on zero -> make way down
						if (channel.ColorDefinition.PrintOrder > 0) {
							// A negative channel jumping past the profile block: every positive
							// order rises to make room at the target, and every other negative
							// rises by one to fill the freed slot.
							channel.ColorDefinition.PrintOrder++;
						} else if (channel.ColorDefinition.PrintOrder < 0) {
							channel.ColorDefinition.PrintOrder++;
						}
					} else {
						Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "UpdateCertainPrintOrdersEx", "invalid transition"));
					}
				}

				reorderedUIChannel.ColorDefinition.PrintOrder = printOrder;
				break;
			case PrintOrderChangeRequest.Bottom:
				foreach (IChannel channel in channelsWithNoProofProfileFileRelation) {
					if (channel.ColorDefinition.PrintOrder == reorderedUIChannel.ColorDefinition.PrintOrder) {
						continue;
					}

					// The same gap closing as Top, since the moved channel leaves its place for
					// the end.
					if (oldPrintOrder > 0) {
						//case color channel -> move spot ciannels up
						if (channel.ColorDefinition.PrintOrder > -1 && channel.ColorDefinition.PrintOrder >= cwppUpper && channel.ColorDefinition.PrintOrder > oldPrintOrder) {
							channel.ColorDefinition.PrintOrder--;
						}
					} else if (oldPrintOrder < 0) {
						//case minus, which has to be moved
						if (channel.ColorDefinition.PrintOrder < 0 && channel.ColorDefinition.PrintOrder < oldPrintOrder) {
							channel.ColorDefinition.PrintOrder++;
						}
					}
				}

				reorderedUIChannel.ColorDefinition.PrintOrder = printOrder;
				break;
			}
		}

		//<Trace-Methods>
		private void TraceChannelOrder(string headline, ICollection<IChannel> channels) {
			int count = 0;
			foreach (IChannel channel in channels) {
				count++;
			}
		}
		//</Trace-Methods>

		private void FindAndResolvePrintOrderGaps(ICollection<IChannel> channels) {
			try {
				// Maps each print order to the index of its first channel. A repeated order makes
				// Add throw ArgumentException, which is caught so the first entry stays, and it is
				// logged only when outside 0 to 3.
				Dictionary<int, int> po2irMapping = new Dictionary<int, int>();
				int index = 0;
				int min = int.MaxValue;
				int max = int.MinValue;

				foreach (IChannel ch in channels) {
					try {
						po2irMapping.Add(ch.ColorDefinition.PrintOrder, index);
					} catch (ArgumentException) {
						if (ch.ColorDefinition.PrintOrder < 0 || ch.ColorDefinition.PrintOrder > 3) {
							Logging.LogMessage(String.Format("FindAndResolvePrintOrderGap doubled print order {0}", ch.ColorDefinition.PrintOrder));
							/// no problem CMYKX ordering contains multiple spots and CMYK as last channel
						}
					} catch (Exception ex) {
						Logging.LogException(ex);
					}
				
					if (ch.ColorDefinition.PrintOrder < min) {
						min = ch.ColorDefinition.PrintOrder;
					}

					if (ch.ColorDefinition.PrintOrder > max) {
						max = ch.ColorDefinition.PrintOrder;
					}

					index++;
				}

				// A span equal to the channel count means no gap: orders -1, 0, 1, 2 on four
				// channels are left alone.
				if ((max - min + 1) == channels.Count) {
					//do not touch
					//found no errors
					return;
				}

				// Non-process channels take the rank of their print order as their new order, and
				// C, M, Y and K are never touched.
				Dictionary<int, int> ir2poMapping = RanksOfPrintOrders(po2irMapping.Keys);

				foreach (IChannel ch in channels) {
					if (ch.ColorDefinition.ChannelColor != ChannelType.Cyan &&
						ch.ColorDefinition.ChannelColor != ChannelType.Magenta &&
						ch.ColorDefinition.ChannelColor != ChannelType.Yellow &&
						ch.ColorDefinition.ChannelColor != ChannelType.Black) {
						// Example: orders -5, -2, 0, 3, 7 on non-process channels become -2, -1,
						// 0, 1, 2. A CMYK channel keeps its order even though its key was ranked.
						ch.ColorDefinition.PrintOrder = ir2poMapping[ch.ColorDefinition.PrintOrder];
					}
					index++;
				}
			} catch (Exception ex) {
				// Any failure is logged and swallowed, so channels renumbered before it keep their
				// new orders.
				Logging.LogException(ex);
			}
		}


		/// <summary>
		/// The same renumbering as FindAndResolvePrintOrderGaps, but when some CMYK colors are
		/// present the number of missing ones is added to the non-negative ranks.
		/// </summary>
		private void FindAndResolvePrintOrderGapSeparated(ICollection<IChannel> channels) {
			try {
				Dictionary<int, int> po2irMapping = new Dictionary<int, int>();
				int index = 0;
				int min = int.MaxValue;
				int max = int.MinValue;
				bool isCyan = false;
				bool isMagenta = false;
				bool isYellow = false;
				bool isBlack = false;
				bool isVariable = false;
				foreach (IChannel ch in channels) {
					try {
						po2irMapping.Add(ch.ColorDefinition.PrintOrder, index);
					} catch (ArgumentException) {
						if (ch.ColorDefinition.PrintOrder < 0 || ch.ColorDefinition.PrintOrder > 3) {
							Logging.LogMessage(String.Format("FindAndResolvePrintOrderGapSeparated doubled print order {0}", ch.ColorDefinition.PrintOrder));
							/// no problem CMYKX ordering contains multiple spots and CMYK as last channel
						}
					} catch (Exception ex) {
						Logging.LogException(ex);
					}

					if (ch.ColorDefinition.PrintOrder < min) {
						min = ch.ColorDefinition.PrintOrder;
					}

					if (ch.ColorDefinition.PrintOrder > max) {
						max = ch.ColorDefinition.PrintOrder;
					}

					index++;

					if (ch.ColorDefinition.ChannelColor == ChannelType.Cyan) {
						isCyan = true;
						isVariable = true;
					} else if (ch.ColorDefinition.ChannelColor == ChannelType.Magenta) {
						isMagenta = true;
						isVariable = true;
					} else if (ch.ColorDefinition.ChannelColor == ChannelType.Yellow) {
						isYellow = true;
						isVariable = true;
					} else if (ch.ColorDefinition.ChannelColor == ChannelType.Black)
					{
						isBlack = true;
						isVariable = true;
					}
				}

				// Missing-color count: with cyan and black only, 4 minus 2 gives 2; with no CMYK
				// channel it stays 0.
				int printOrderAdder = 0;
				if (isVariable == true) {
					printOrderAdder = 4;
					if (isCyan == true) {
						printOrderAdder--;
					}

					if (isMagenta == true) {
						printOrderAdder--;
					}

					if (isYellow == true) {
						printOrderAdder--;
					}

					if (isBlack == true) {
						printOrderAdder--;
					}
				}

				// No gap when the orders start at the adder and span the channel count, or when
				// the span equals the count plus the adder.
				if (min == printOrderAdder) {
					if ((max -min + 1) == channels.Count ) {
						//do not touch
						//found no errors
						return;
					}
				} else {
					if ((max - min + 1) == (channels.Count + printOrderAdder)) {
						//do not touch
						//found no errors
						return;
					}
				}

				if ((max - min + 1) == (channels.Count + printOrderAdder)) {
					//do not touch
					//found no errors
					return;
				}




				Dictionary<int, int> ir2poMapping = RanksOfPrintOrders(po2irMapping.Keys);

				foreach (IChannel ch in channels) {
					if (ch.ColorDefinition.ChannelColor != ChannelType.Cyan &&
						ch.ColorDefinition.ChannelColor != ChannelType.Magenta &&
						ch.ColorDefinition.ChannelColor != ChannelType.Yellow &&
						ch.ColorDefinition.ChannelColor != ChannelType.Black) {
						ch.ColorDefinition.PrintOrder = ir2poMapping[ch.ColorDefinition.PrintOrder];
						if (ch.ColorDefinition.PrintOrder >= 0) {
							// Example with C at 0, K at 1 and a spot at 5: span 6 is not 3 plus 2,
							// the spot's rank is 2, and the adder moves it to 4; negative ranks
							// are not shifted.
							ch.ColorDefinition.PrintOrder += printOrderAdder;
						}
					}
					index++;
				}
			} catch (Exception ex) {
				Logging.LogException(ex);
			}
		}

		/// <summary>
		/// Maps each print order to its sorted rank, with negative orders counting down from -1
		/// and the others counting up from 0.
		/// </summary>
		private static Dictionary<int, int> RanksOfPrintOrders(IEnumerable<int> printOrders) {
			// Keys must be distinct, as dictionary keys are, because ToDictionary throws on a
			// duplicate. Example: -4, -1, 2, 9 have ranks 0 to 3, minus 2 negatives, so they map
			// to -2, -1, 0, 1.
			int negativeCount = printOrders.Count(key => key < 0);
			return printOrders.OrderBy(key => key).Select((key, rank) => new { key, rank }).ToDictionary(pair => pair.key, pair => pair.rank - negativeCount);
		}

		/// <summary>
		/// True as soon as one channel with a color definition and color values has the white ink
		/// that ContainsProcessWhite looks for; a null sequence gives false.
		/// </summary>
		private bool ContainsSomeTintedWhite(IEnumerable<IChannel> channels) {
			if (channels == null) {
				return (false);
			}

			foreach (IChannel ch in channels) {
				if (ch.ColorDefinition != null && ch.ColorDefinition.ColorVal != null) {
					//if ch is real channel
					if (ContainsProcessWhite(ch.ColorDefinition.ColorVal) == true) {
						return (true);
					}
				}
			}

			return (false);
		}

		//==================================
		private static bool ContainsProcessWhite(IList<ColorVal> iList) {
			if (iList == null) {
				return (false);
			}

			bool contains = false;
			foreach (ColorVal cv in iList) {
				if (cv is ColorValForLayer) {
					contains = ((ColorValForLayer)cv).HasInk("devu::white");
					if (contains == true) {
						break;
					}
				}
			}

			return (contains);
		}

#region UnitTesting
		/// <summary>
		/// Virtual so tests or subclasses can supply the bounds. Image channels are paired with the
		/// color process's proof-profile channels, then sorted into groups: channels with a
		/// relation, channels without one, positive unrelated channels as spots after the process,
		/// and negative white or custom channels as pre-process channels. The lists are appended to
		/// and never cleared.
		/// </summary>
		virtual internal void GatherConstraintsEx(IColorProcessStandard colorProcessStandard, IEnumerable<IChannel> Channelss, int oldPrintOrder, ref int highestProofProfileFileChannelPrintOrder, ref int highestPrintOrder, ref IList<IChannel> channelsWithNoProofProfileFileRelation, ref IList<IChannel> channelsSpotAfter, ref int csaLower, ref int csaUpper, ref IList<IChannel> channelsWithProofProfileFileRelation, ref int cwppLower, ref int cwppUpper, ref IList<IChannel> channelsSpotBeforeProcess, ref int csbpLower, ref int csbpUpper, ref IList<IChannel> channelsWhiteBeforeProcess, ref int cwbLower, ref int cwbUpper)
		{
			ProfileCOMInfo profileCOMInfo = ImageTool.ExtractProfileInfo(colorProcessStandard);

			IList<IChannel> OutParams = new List<IChannel>();
			IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
			jobTreeAccessor.CreateProofProfileChannelCollectionIgnoreDevu(profileCOMInfo.OutParams, out OutParams, true);
			IDictionary<int, IList<int>> proofProfileFileChannelRelations = new Dictionary<int, IList<int>>();
			// The relation dictionary is read by channel position below, so it relies on keys 0,
			// 1, 2 and so on for the image channels.
			jobTreeAccessor.MapImageChannelsToProfileChannels(Channelss, OutParams, ref proofProfileFileChannelRelations);


			int outParamsCounter = 0;

			highestPrintOrder = int.MinValue;


			int currentPrintOrder = 0;

			csaLower = int.MinValue;
			csaUpper = int.MinValue;

			cwppLower = int.MinValue;
			cwppUpper = int.MinValue;

			csbpLower = int.MinValue;
			csbpUpper = int.MinValue;

			cwbLower = int.MinValue;
			cwbUpper = int.MinValue;

			List<int> channelsWhiteBeforeProcessPOs = new List<int>();
			List<int> channelsSpotBeforeProcessPOs = new List<int>();


			foreach (IChannel channel in Channelss) {
				bool isNoRelation = true;

				// A channel counts as related when its position has a non-empty list of profile
				// channels; positions past the dictionary's size are unrelated.
				if (outParamsCounter < proofProfileFileChannelRelations.Count) {
					if (proofProfileFileChannelRelations[outParamsCounter].Count > 0) {
						channelsWithProofProfileFileRelation.Add(channel);
						isNoRelation = false;
					}
				}

				// Orders above 1000 are read as the moved channel's old order.
				if (channel.ColorDefinition.PrintOrder > 1000) {
					currentPrintOrder = oldPrintOrder;
				} else {
					currentPrintOrder = channel.ColorDefinition.PrintOrder;
				}

				if (highestPrintOrder < currentPrintOrder) {
					highestPrintOrder = highestPrintOrder + 1;
				}


				// A negative channel containing process white is both white-before and
				// spot-before, a negative custom channel is only spot-before, and other negative
				// channels join neither.
				if (currentPrintOrder < 0) {
					if (ContainsProcessWhite(channel.ColorDefinition.ColorVal) == true) {
						channelsWhiteBeforeProcess.Add(channel);
						channelsWhiteBeforeProcessPOs.Add(currentPrintOrder);

						//channels not contributing to output devu::white
						channelsSpotBeforeProcess.Add(channel);
						channelsSpotBeforeProcessPOs.Add(currentPrintOrder);
					} else if (channel.ColorDefinition.ChannelColor == ChannelType.Custom) {
						//channels not contributing to output devu::custom
						channelsSpotBeforeProcess.Add(channel);
						channelsSpotBeforeProcessPOs.Add(currentPrintOrder);
					}
				}

				if (isNoRelation == true) {
					channelsWithNoProofProfileFileRelation.Add(channel);
					// Unrelated channels at order zero count with the process and are not spots
					// after.
					if (currentPrintOrder > 0) {
						//ignore same as process
						channelsSpotAfter.Add(channel);
					}
				}

				outParamsCounter++;
			}

			highestProofProfileFileChannelPrintOrder = -1;
			foreach (IChannel channel in channelsWithProofProfileFileRelation) {
				if (channel.ColorDefinition.PrintOrder > 1000) {
					currentPrintOrder = oldPrintOrder;
				} else {
					currentPrintOrder = channel.ColorDefinition.PrintOrder;
				}

				if (highestProofProfileFileChannelPrintOrder < currentPrintOrder) {
					highestProofProfileFileChannelPrintOrder = highestProofProfileFileChannelPrintOrder + 1;
				}
			}

			// The final bounds come from the profile channel count: 4 profile channels and 2 spots
			// after give highestProof 3, highestPrintOrder 5, spots after 4 to 5 and profile
			// channels 0 to 3.
			highestProofProfileFileChannelPrintOrder = OutParams.Count -1;
			highestPrintOrder = highestProofProfileFileChannelPrintOrder + channelsSpotAfter.Count;

			csaLower = highestProofProfileFileChannelPrintOrder + 1;
			csaUpper = highestPrintOrder;

			cwppLower = 0;
			cwppUpper = highestProofProfileFileChannelPrintOrder;

			// Pre-process bounds are the smallest and largest collected orders; with none they
			// stay int.MinValue.
			if (channelsWhiteBeforeProcessPOs.Count > 0) {
				channelsWhiteBeforeProcessPOs.Sort();
				cwbLower = 0;
				cwbUpper = 0;
				cwbLower = channelsWhiteBeforeProcessPOs[0];
				cwbUpper = channelsWhiteBeforeProcessPOs[channelsWhiteBeforeProcessPOs.Count - 1];
			}

			if (channelsSpotBeforeProcessPOs.Count > 0) {
				channelsSpotBeforeProcessPOs.Sort();
				csbpLower = 0;
				csbpUpper = 0;
				csbpLower = channelsSpotBeforeProcessPOs[0];
				csbpUpper = channelsSpotBeforeProcessPOs[channelsSpotBeforeProcessPOs.Count - 1];
			}
		}
#endregion

		private void CompleteSpotStrip(Strip strip) {
			// A new helper is built per strip from the current frame, which is null outside a
			// frame, and the strip pool, which only Create sets.
			ImageAddOnHelper helper = new ImageAddOnHelper(this._currentFrame, this._stripPool);
			helper.CompleteSpotStrip(strip);
		}
	}
}
