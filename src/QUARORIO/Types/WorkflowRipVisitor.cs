/*
 * Brings the rip settings of a workflow into a consistent state: its screen set, its channel list
 * and its output mode. Start first resolves proxy elements to the workflow they belong to, then
 * dispatches through VisitChildPttern, and only VisitWorkflow acts. It first resolves the screen
 * set, falling back to the pool's first set, and fills an empty channel list. The new list holds
 * four CMYK channels plus four cloned copies that become numbered spot channels. A list that is
 * not empty only has its spot channels renamed. ChangeWorkflowDefaultRipProperties then adjusts
 * separation properties for the proof standard, and when the output mode is None it clears the
 * screen set and the channels.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using System.Runtime.InteropServices;
using System.Drawing;
using QUARORIO.CPTypes.QuarorioResult;
using System.Xml;
using QUARORIO.Workflow;
using IVisited = QUARORIO.Workflow.IVisited;
using System.Collections;
using System.Diagnostics;
using QUARORIO.CP.Proxy;
using QUARORIO.Localized.Resources;

namespace QUARORIO.Types
{
	#region workflow rip visitor

	/// <summary>
	/// Visitor class that walks through the rip settings of a workflow and examines certain behaviours
	/// The rules are:
	///  - the screen set is validated and, if the rip channels are empty, CMYK and spot channels are added
	///  - if the rip output mode is none, the screen set and the rip channels are cleared
	/// </summary>
	[ComVisible(false)]
	[Log("Rip")]
	class WorkflowRipVisitor : TraceBase<WorkflowRipVisitor>, QUARORIO.Caching.Interfaces.IVisitorLauncher<IWorkflowElement>, QUARORIO.Workflow.IVisitor
	{
		#region Variables
		private const string ARGUMENT_NULL_EXCEPTION_PARAM = "workflow interface";
		private readonly Guid _pdfFilter = new Guid("19463b3b-efba-414e-8e89-b2407c25781e");
		private readonly Guid _psFilter = new Guid("7e8b17e5-54e8-47ef-a1fb-66c60466f59c");

		private ICPSystem mCpSystem;
		#endregion //Variables


		#region Constructor
		
		internal WorkflowRipVisitor(ICPSystem iCpSystem)
		{
			mCpSystem = iCpSystem;
		}
		#endregion //Constructor

		#region IVisitor Implementation

		public IQuarorioResult Start(IWorkflowElement iWorkflow)
		{
			// Anything that is not itself an IWorkflow is treated as a proxy and replaced by the
			// workflow above it. That lookup can yield null, and a null element gets the
			// CantPerformInitializeOrStartProcess error below.
			if (!(iWorkflow is IWorkflow))
			{
				iWorkflow = GetWfFromProxyArgs(iWorkflow);
			}

			IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.CantPerformInitializeOrStartProcess);
			if (iWorkflow != null)
			{
				if (!(iWorkflow is IVisited))
				{
					result = QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(ARGUMENT_NULL_EXCEPTION_PARAM));
				}
				else
				{

					result = VisitChildPttern.VisitChild(this, iWorkflow);
				}
			}
			return result;
			
		}
		#endregion
	
		#region IVisited Implementation

		public IQuarorioResult VisitHotfolder(QUARORIO.Workflow.Hotfolder iHotfolder)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitWorkflow(QUARORIO.Workflow.WorkflowDef iWorkflow)
		{
			IQuarorioResult result = null;
	
			// UpdateWorkflowScreenSets returns success whenever it returns, so the separation step
			// below runs after it.
			result = UpdateWorkflowScreenSets(iWorkflow);
			if(!result.Succeeded)
				return result;
			
			result = ChangeWorkflowDefaultRipProperties(iWorkflow);
			
			return result;
		}

		public IQuarorioResult VisitFilterTemplate(QUARORIO.Workflow.FilterTemplate iFilterTemplate)
		{
			return QuarorioResultFactory.GetSuccess();
		}
		public IQuarorioResult VisitNestingTemplate(QUARORIO.Nesting.NestingTemplate iNestingTemplate)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion
		#region Private Methods

		private IQuarorioResult UpdateWorkflowScreenSets(QUARORIO.Workflow.WorkflowDef iWorkflow)
		{
			Trace(TraceLevels.Verbose, "UpdateWorkflowScreenSets: "+iWorkflow.Name);	
			// A null result means the stored ID is not in the pool, and the first set in
			// ScreenSetList is used instead. With an empty pool the rip settings are left
			// untouched and success is still returned.
			IScreenSet screenSet = mCpSystem.SystemPools.ScreenSetPool.GetScreenSet(iWorkflow.RipSettings.ScreenSet);
			if (screenSet == null)
			{
				foreach (IScreenSet set in mCpSystem.SystemPools.ScreenSetPool.ScreenSetList)
				{
					screenSet = set;
					break;
				}
			}

			if (screenSet != null)
			{
				iWorkflow.RipSettings.ScreenSet = screenSet.SetID;
				// An empty channel list is rebuilt from scratch. A list that is not empty keeps
				// its channels, and only the names and colors of its spot channels are refreshed.
				if (iWorkflow.RipSettings.RipChannels.Count == 0)
				{
					AddScreenSetChannels(iWorkflow, screenSet);
					// Add an additional set of channels - this time cloned ones
					iWorkflow.RipSettings.AddRipScreenSetChannel(iWorkflow.RipSettings.RipChannels[0].GetClonedChannel(true));
					// Together with the clone of channel 0 above, these clones take indices 4 to
					// 7, which UpdateSpotColorChannels names as spot channels 1 to 4.
					iWorkflow.RipSettings.AddRipScreenSetChannel(iWorkflow.RipSettings.RipChannels[1].GetClonedChannel(true));
					iWorkflow.RipSettings.AddRipScreenSetChannel(iWorkflow.RipSettings.RipChannels[2].GetClonedChannel(true));
					iWorkflow.RipSettings.AddRipScreenSetChannel(iWorkflow.RipSettings.RipChannels[3].GetClonedChannel(true));
					// With true, the new spot channels also take dot form and resolution from
					// screen channel 0, and angle and frequency from the matching screen channel.
					UpdateSpotColorChannels(iWorkflow, screenSet, GetAngleValues(screenSet), true);

					// Only this rebuild path syncs the workflow through SyncReflector; the else
					// branch does not.
					Caching.Controllers.SyncReflector.DoSync(iWorkflow);
				}
				else
				{
					UpdateCmykScreenSetChannels(iWorkflow, screenSet);
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}
		
		private void AddScreenSetChannels(QUARORIO.Workflow.WorkflowDef iWorkflow, IScreenSet iScreenSet)
		{
			// The screen set must hold at least four channels. Each of the first four is cloned
			// and inserted at positions 0 to 3, ahead of any channels already present.
			for (int i = 0; i < 4; i++)
			{
				IScreenSetChannel channel = iScreenSet.ScreenChannelList[i].GetClonedChannel(true);
				iWorkflow.RipSettings.InsertRipScreenSetChannel(i, channel);
			}

			// Sets the Channel name
			if (iWorkflow.RipSettings.RipChannels.Count >= 4)
			{
				// Channel names come from System.Drawing colors; for example, Color.Cyan.Name is
				// "Cyan".
				iWorkflow.RipSettings.RipChannels[0].ShowColor = Color.Cyan;
				iWorkflow.RipSettings.RipChannels[0].ChannelName = Color.Cyan.Name;
				iWorkflow.RipSettings.RipChannels[1].ShowColor = Color.Magenta;
				iWorkflow.RipSettings.RipChannels[1].ChannelName = Color.Magenta.Name;
				iWorkflow.RipSettings.RipChannels[2].ShowColor = Color.Yellow;
				iWorkflow.RipSettings.RipChannels[2].ChannelName = Color.Yellow.Name;
				iWorkflow.RipSettings.RipChannels[3].ShowColor = Color.Black;
				iWorkflow.RipSettings.RipChannels[3].ChannelName = Color.Black.Name;
			}
		}
		
		private void UpdateCmykScreenSetChannels(QUARORIO.Workflow.WorkflowDef iWorkflow, IScreenSet iScreenSet)
		{
			// Only the spot channel names and colors are refreshed here, because the update flag
			// is false. The CMYK channels are not touched, and the refresh is skipped when either
			// list has fewer than four channels.
			if (iWorkflow.RipSettings.RipChannels.Count >= 4 && iScreenSet.ScreenChannelList.Count >= 4)
			{
				ArrayList angleValues = GetAngleValues(iScreenSet);
				UpdateSpotColorChannels(iWorkflow, iScreenSet, angleValues, false);
			}
		}
		
		/// <summary>
		/// Channels at index 4 and up are spot channels numbered from 1, so index 4 is spot 1 and
		/// index 6 is spot 3. With iUpdateAll, channel i reads screen channel i-4, so the screen
		/// set needs at least i-3 channels. The angle is replaced only when it is not one of the
		/// set's angles, and the frequency is copied only in XPlate mode.
		/// </summary>
		private void UpdateSpotColorChannels(QUARORIO.Workflow.WorkflowDef iWorkflow, IScreenSet iScreenSet, ArrayList iAngleValues, bool iUpdateAll)
		{
			if (iWorkflow.RipSettings.RipChannels.Count > 4)
			{
				for (int i = 4; i < iWorkflow.RipSettings.RipChannels.Count; i++)
				{
					int number = i - 3;
					iWorkflow.RipSettings.RipChannels[i].ChannelName = string.Format(QUARORIO.Localized.Resources.Properties.Resources.SpotColorName, number.ToString());
					iWorkflow.RipSettings.RipChannels[i].ShowColor = Color.Pink;
					if (iUpdateAll)
					{
						iWorkflow.RipSettings.RipChannels[i].DotForm = iScreenSet.ScreenChannelList[0].DotForm;
						iWorkflow.RipSettings.RipChannels[i].Resolution = iScreenSet.ScreenChannelList[0].Resolution;
						if (!IsAngleValueValid(iWorkflow.RipSettings.RipChannels[i], iAngleValues))
						{
							iWorkflow.RipSettings.RipChannels[i].NominalScreenAngle = iScreenSet.ScreenChannelList[i - 4].NominalScreenAngle;
						}
						if (iWorkflow.RipSettings.RipOutputMode == RipOutputMode.XPlate)
						{
							iWorkflow.RipSettings.RipChannels[i].NominalScreenFrequency = iScreenSet.ScreenChannelList[i - 4].NominalScreenFrequency;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Collects the distinct nominal angles in first-seen order. For example, channels at 15,
		/// 75, 0, 45 and 45 give [15, 75, 0, 45]. The values are boxed doubles compared by exact
		/// equality.
		/// </summary>
		private ArrayList GetAngleValues(IScreenSet iScreenSet)
		{
			ArrayList values = new ArrayList();
			foreach (IScreenSetChannel channel in iScreenSet.ScreenChannelList)
			{
				bool available = false;
				foreach (object obj in values)
				{
					if ((double)obj == channel.NominalScreenAngle)
					{
						available = true;
					}
				}
				
				if (!available)
				{
					values.Add(channel.NominalScreenAngle);
				}
			}
			return values;
		}
		
		/// <summary>
		/// True when the channel's angle exactly equals one of the collected angles; an empty list
		/// gives false.
		/// </summary>
		private bool IsAngleValueValid(IScreenSetChannel iChannel, ArrayList iAngleValues)
		{
			bool result = false;
			foreach (object obj in iAngleValues)
			{
				if ((double)obj == iChannel.NominalScreenAngle)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		private IQuarorioResult ChangeWorkflowDefaultRipProperties(IWorkflow workflow)
		{
			Trace(TraceLevels.Verbose, "ChangeWorkflowDefaultRipProperties: "+workflow.Name);

			WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

			//check the configured rip mode and change if not available
			var standard = mCpSystem.SystemPools.StdPool.GetStandardIfSupportedByInstalledPrinters(workflow.ColorManagementSettings.ProofStandardID);
			IQuarorioResult result = QUARORIO.CPTypes.Helpers.RipPropertiesTool.ChangeRipSeparationProperties(workflow, standard);
			if (!result.Succeeded)
			{
				return result;
			}

			// This check comes after the separation properties are changed, so a mode that call
			// set to None also clears the screen set and the channels.
			if (workflow.RipSettings.RipOutputMode == RipOutputMode.None)
			{	
				workflow.RipSettings.ScreenSet = Guid.Empty;
				workflow.RipSettings.RipChannels.Clear();
			}
			
			return result;
		}

		/// <summary>
		/// Empty input returns empty without parsing. Otherwise the XML must have an MX root with a
		/// Contone child, because a missing node makes SelectSingleNode return null and InnerText
		/// then throws.
		/// </summary>
		private static string GetMxProfileName(string mxXmlStr)
		{
			if (mxXmlStr == string.Empty) return string.Empty;

			XmlDocument mMxXmlDoc = new XmlDocument();
			mMxXmlDoc.LoadXml(mxXmlStr);

			return mMxXmlDoc.SelectSingleNode(@"/MX/Contone").InnerText;
		}

		/// <summary>
		/// Same pattern as GetMxProfileName, reading the text of /ICC/Input instead.
		/// </summary>
		private static string GetICCProfileName(string ICCxmlStr)
		{
			if (ICCxmlStr == string.Empty) return string.Empty;

			XmlDocument mICCXmlDoc = new XmlDocument();
			mICCXmlDoc.LoadXml(ICCxmlStr);

			return mICCXmlDoc.SelectSingleNode(@"/ICC/Input").InnerText;
		}

        ///<summary>IWorkflows Proxies are not direct child of IWorkflow. This method figures out what is the parent workflow.</summary>
        private IWorkflow GetWfFromProxyArgs(object proxyValRoot)
        {
            IWorkflow iWorkflow;
            iWorkflow = proxyValRoot as IWorkflow;
            if (iWorkflow == null)
            {
                // Climbs the parent chain recursively until an IWorkflow is found; a null parent
                // at any level ends the climb with null.
                object parent = ProxyUtil.ExtractParent(proxyValRoot);
                if (parent != null)
                {
                    iWorkflow = parent as IWorkflow;
                    if (iWorkflow == null)
                        return GetWfFromProxyArgs(parent);
                }
            }

            return iWorkflow;
        }

		#endregion
	}
	#endregion
}
