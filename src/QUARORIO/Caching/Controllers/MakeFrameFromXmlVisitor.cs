/*
 * Builds a frame and its children from an XML string. Start rejects null or empty input and hands
 * the work to the nested Booster. Booster converts color definitions, deserializes the Frame node
 * and an optional State. It then loads either an image with optional strips and label, or, without
 * an image, a job strip with an optional label or a lone label. The children are added in a fixed
 * order, and any failure yields an error result with a null frame. The visitor methods do not
 * build anything: five return error results and two throw.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using QUARORIO.Caching.Globals;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Proxy;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Caching.Controllers
{
	/// <summary>
	/// You shoul call Start() to get new Frame with all elements inside
	/// </summary>
	internal class MakeFrameFromXmlVisitor : IVisitorLauncher<string, IFrame>
	{
		#region IVisitorLauncher<string,IFrame> Members
		/// <summary>
		/// retFrame is null on every failure path. On success it holds the frame with its children
		/// already attached.
		/// </summary>
		public CPTypes.QuarorioResult.IQuarorioResult Start(string inParameters, out IFrame retFrame)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
				ToString() + ".Start()");
			retFrame = null;
			if (String.IsNullOrEmpty(inParameters))
			{
				// Empty input is reported through an error result rather than thrown.
				return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Input params"));
			}

			Booster booster = new Booster();

			return booster.Start(inParameters, out retFrame);
		}
		#endregion IVisitorLauncher<string,IFrame> Members

		#region IVisitor Members
		public CPTypes.QuarorioResult.IQuarorioResult VisitJob(JobElements.Job job)
		{
			return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No job visitor"));
		}

		public CPTypes.QuarorioResult.IQuarorioResult VisitFrame(JobElements.Frame frame)
		{
			return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No frame visitor"));
		}

		public CPTypes.QuarorioResult.IQuarorioResult VisitImage(JobElements.ImageDef image)
		{
			return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No image visitor"));
		}

		public CPTypes.QuarorioResult.IQuarorioResult VisitStrip(JobElements.Strip strip)
		{
			return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No strip visitor"));
		}

		public CPTypes.QuarorioResult.IQuarorioResult VisitLabel(JobElements.Label label)
		{
			return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No label visitor"));
		}
		#endregion IVisitor Members

		#region IVisitor Members


		public CPTypes.QuarorioResult.IQuarorioResult VisitJobRoot(JobElements.JobRoot jobRoot)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public CPTypes.QuarorioResult.IQuarorioResult VisitJobStrip(JobElements.JobStrip jobStrip)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		/// <summary>
		/// Reads the frame and its child elements from the XML description
		/// </summary>
		private class Booster : SyncItemBase
		{
			public Booster()
			{
				SetIgnoreProxy(true);
			}

			/// <summary>
			/// Every missing or unreadable piece throws inside the try and is turned into one error
			/// result below. A frame that deserialized but whose children failed is discarded as
			/// well.
			/// </summary>
			public CPTypes.QuarorioResult.IQuarorioResult Start(string inParameters, out IFrame retFrame)
			{
				try
				{
					// Color definitions are converted in the raw string before parsing, so all
					// nodes read below come from the converted text.
					inParameters = CPTypes.ColorDefinition.ColorDefinition.Convert(inParameters);
					XmlDocument document = XmlUtil.GetXmlDocumentFromString(inParameters);
					if (document.DocumentElement == null)
					{
						throw new NullReferenceException("XML document");
					}

					XmlNode frameNode = XmlTool.GetXmlNode(document.DocumentElement, "Frame");
					if (frameNode == null)
					{
						throw new NullReferenceException("Frame node");
					}

					retFrame = (IFrame)GenericXmlTypeClassSerializer.LoadXmlFromNode(frameNode);
					if (retFrame == null)
					{
						throw new NullReferenceException();
					}

					// State is optional: when it is absent or empty, the deserialized frame state
					// stays. A name that is not a FrameState value is only traced, and loading
					// continues.
					string state = XmlTool.ReadXmlNode(document.DocumentElement, "State");
					if (!String.IsNullOrEmpty(state))
					{
						FrameState frameState;
						if (Enum.TryParse(state, out frameState))
						{
							retFrame.State = frameState;
						}
						else
						{
							Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Start", "Failed to convert FrameState"));
						}
					}

					XmlNode imageNode = XmlTool.GetXmlNode(document.DocumentElement, "ImageDef");
					IImage image = null;
					IStrip strip1 = null;
					IStrip strip2 = null;
					IJobStrip jobStrip = null;
					ILabel label = null;

					// Without an ImageDef, the document must hold a JobStrip or a Label. With
					// neither, loading fails as a wrong frame node.
					if (imageNode == null)
					{
						XmlNode jobStripNode = XmlTool.GetXmlNode(document.DocumentElement, "JobStrip");
						if (jobStripNode != null)
						{
							jobStrip = (IJobStrip)GenericXmlTypeClassSerializer.LoadXmlFromNode(jobStripNode);
							if (jobStrip == null)
							{
								throw new NullReferenceException();
							}

							XmlNode labelNode = XmlTool.GetXmlNode(document.DocumentElement, "Label");
							if (labelNode != null)
							{
								label = (ILabel)GenericXmlTypeClassSerializer.LoadXmlFromNode(labelNode);
								if (label == null)
								{
									throw new NullReferenceException();
								}
							}
						}
						else
						{
							XmlNode labelNode = XmlTool.GetXmlNode(document.DocumentElement, "Label");
							if (labelNode != null)
							{
								label = (ILabel)GenericXmlTypeClassSerializer.LoadXmlFromNode(labelNode);
								if (label == null)
								{
									throw new NullReferenceException();
								}
							}
							else
							{
								throw new NullReferenceException("Wrong frame node");
							}
						}
					}
					else
					{
						image = (IImage)GenericXmlTypeClassSerializer.LoadXmlFromNode(imageNode);
						if (image == null)
						{
							throw new NullReferenceException();
						}

						// First throws if any of the three profile types is missing, which sends
						// the load down the error path.
						IMX imBase = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
						IICC icc = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.ICCProfile) as IICC;
						IMXN contone = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

						// Only the profile named by TypeOfProfile stays in use, and the other two
						// are switched off. For example, ICCProfile disables the MX and MXN
						// profiles, and any unlisted type is treated like MxProfile.
						switch (image.ColorProcess.TypeOfProfile)
						{
							case ProfileType.MxnProfile:
								imBase.InUse = false;
								icc.InUse = false;
								break;
							case ProfileType.ICCProfile:
								imBase.InUse = false;
								contone.InUse = false;
								break;
							case ProfileType.MxProfile:
							default:
								icc.InUse = false;
								contone.InUse = false;
								break;
						}

						// A Strips node must yield two strips: the first Strip child and the node
						// after it. A Strips node with only one child fails the whole load.
						XmlNode stripsNode = XmlTool.GetXmlNode(document.DocumentElement, "Strips");
						if (stripsNode != null)
						{
							XmlNode firstStripNode = XmlTool.GetXmlNode(stripsNode, "Strip");
							strip1 = (IStrip)GenericXmlTypeClassSerializer.LoadXmlFromNode(firstStripNode);
							if (strip1 == null)
							{
								throw new NullReferenceException();
							}

							// The next sibling is taken without a name check, so whatever node
							// follows the first Strip is loaded as the second strip.
							XmlNode secondStripNode = firstStripNode.NextSibling;
							if (secondStripNode == null)
							{
								throw new NullReferenceException();
							}

							strip2 = (IStrip)GenericXmlTypeClassSerializer.LoadXmlFromNode(secondStripNode);
							if (strip2 == null)
							{
								throw new NullReferenceException();
							}
						}

						XmlNode labelNode = XmlTool.GetXmlNode(document.DocumentElement, "Label");
						if (labelNode != null)
						{
							label = (ILabel)GenericXmlTypeClassSerializer.LoadXmlFromNode(labelNode);
							if (label == null)
							{
								throw new NullReferenceException();
							}
						}
					}

					// Children are attached in the order image, strip 1, strip 2, job strip,
					// label. A false return from AddChild is reported as an OutOfMemoryException.
					IComposite composite = retFrame;
					if (composite == null)
					{
						throw new NullReferenceException();
					}

					if (image != null && !composite.AddChild((IJobElement)image))
					{
						throw new OutOfMemoryException("Add image");
					}
					if (strip1 != null && !composite.AddChild((IJobElement)strip1))
					{
						throw new OutOfMemoryException("Add strip 1");
					}
					if (strip2 != null && !composite.AddChild((IJobElement)strip2))
					{
						throw new OutOfMemoryException("Add strip 2");
					}
					if (jobStrip != null && !composite.AddChild((IJobElement)jobStrip))
					{
						throw new OutOfMemoryException("Add jobstrip");
					}
					if (label != null && !composite.AddChild((IJobElement)label))
					{
						throw new OutOfMemoryException("Add label");
					}
				}
				catch (Exception exception)
				{
					// A partly built frame is never handed out; the caller only gets the error
					// result.
					retFrame = null;
					return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(exception);
				}
				return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
			}
		}
	}
}
