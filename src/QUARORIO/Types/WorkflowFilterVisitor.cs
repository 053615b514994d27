/*
 * Fills in missing checksum and profile name data on the ICC profile filters of a workflow's
 * filter templates. Start checks the element and hands it to VisitChildPttern.VisitChild, which
 * calls back into the Visit methods. Only VisitFilterTemplate does any work; the other Visit
 * methods return success. For each filter whose checksum is still 0, the interop ICC wrapper is
 * given the profile file and a rendering intent code, and then asked for XML whose Checksum and
 * ICCProfileName nodes are written back into the filter.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

using QUARORIO.Tools.XML;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Workflow;
using System.Diagnostics;
using QUARORIO.Nesting;

namespace QUARORIO.Types
{
	#region workflow filter visitor

	/// <summary>
	/// Visitor class that examines all filters within a specific workflow.
	/// It will fill the checksum field and the ICC profile name of the ICC profile filters.
	/// </summary>
	[ComVisible(false)]
	class WorkflowFilterVisitor : QUARORIO.Caching.Interfaces.IVisitorLauncher<IWorkflowElement>, QUARORIO.Workflow.IVisitor
	{
		#region Variables
		private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
		/// <summary>
		/// Taken from cpSystem.Interop once in the constructor, so every profile in
		/// VisitFilterTemplate goes through the same interop object.
		/// </summary>
		private QUARORIO.CPInterop.IInterop _interop;
		#endregion //Variables

		#region Constructor

		internal WorkflowFilterVisitor(QUARORIO.CPTypes.System.ICPSystem cpSystem)
		{
			if (cpSystem == null)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "WorkflowFilterVisitor", "Variable cpSystem is null."));
			}
			
			_interop = cpSystem.Interop;
			_cpSystem = cpSystem;
		}
		#endregion //Constructor

		#region IVisitor Implementation

		/// <summary>
		/// A null element, or one that is not IVisited, comes back as an error result rather than a
		/// thrown exception; anything else is dispatched and its result is returned unchanged.
		/// </summary>
		public IQuarorioResult Start(IWorkflowElement workflow)
		{
			if (workflow == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("workflow element"));
			}
			if (!(workflow is IVisited))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("workflow interface"));
			}
			
			return VisitChildPttern.VisitChild(this, workflow);
		}

		#endregion

		#region IVisited Implementation

		public IQuarorioResult VisitWorkflow(QUARORIO.Workflow.WorkflowDef workflow)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitFilterTemplate(QUARORIO.Workflow.FilterTemplate filterTemplate)
		{
			QuarorioResultFactory.GetSuccess();
			foreach (IICCProfileFilter iccProp in filterTemplate.ICCProfileCollection)
			{
				// A checksum of 0 marks a profile that has not been read yet; nonzero ones are
				// skipped, so a filled profile is not sent to the wrapper again.
				if (iccProp.CheckSum == 0)
				{
					// GetXml takes no profile argument, so the file set here and the intent set
					// below are what it describes; both must be set before it is called.
					_interop.QUARORIOIccProcessingWrapper.Set(iccProp.ICCProfileFile);
					
					// Any enum value not listed in the switch keeps this 0, which is the same code
					// used for absolute colorimetric.
					int colorIntent = 0;

					switch (iccProp.RenderingIntent)
					{
						case ICCRenderingIntent.None:
							colorIntent = 1;
							break;
						case ICCRenderingIntent.icPerceptual:
							colorIntent = 2;
							break;
						case ICCRenderingIntent.icRelativeColorimetric:
							colorIntent = 3;
							break;
						case ICCRenderingIntent.icSaturation:
							colorIntent = 5;
							break;
						case ICCRenderingIntent.icAbsoluteColorimetric:
							colorIntent = 0;
							break;
						case ICCRenderingIntent.Default:
							colorIntent = 4;
							break;
					}

					_interop.QUARORIOIccProcessingWrapper.SetRenderingIntentUse(colorIntent);
					
					string xmlStr = string.Empty;
					_interop.QUARORIOIccProcessingWrapper.GetXml(out xmlStr);
					
					// An empty reply leaves the filter as it was, with checksum 0, so it is tried
					// again on the next visit.
					if (!string.IsNullOrEmpty(xmlStr))
					{
						XmlDocument doc = new XmlDocument();
						doc.LoadXml(xmlStr);

						string colorPlateName = XmlTool.ReadXmlNode(doc.DocumentElement, "Checksum");
						// Parse expects plain decimal digits, such as "123456"; other text throws
						// out of this method.
						iccProp.CheckSum = UInt64.Parse(colorPlateName);

						// The variable is reused here and holds the profile name.
						colorPlateName = XmlTool.ReadXmlNode(doc.DocumentElement, "ICCProfileName");					
						iccProp.ICCProfileName = colorPlateName;
					}
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitHotfolder(QUARORIO.Workflow.Hotfolder hotfolder)
		{
			return QuarorioResultFactory.GetSuccess();
		}
		public IQuarorioResult VisitNestingTemplate(NestingTemplate nestingTemplate)
		{
			return QuarorioResultFactory.GetSuccess();
		}
		#endregion
	}
	#endregion
}
