using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;

namespace QUARORIO.Nesting
{
	/// <summary>
	/// Nesting template that delegates nesting decisions to its nesting strategy.
	/// </summary>
	[Serializable, ComVisible(false)]
	public class NestingTemplate : QUARORIO.CP.Proxy.SyncItemBase, IVisited, QUARORIO.Nesting.INestingTemplate
	{
		#region Constants
		/// <summary>
		/// The prefix names the class so this error can be told apart from the strategy's own null
		/// check message.
		/// </summary>
		private const string INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR = "NestingTemplate: Invalid context complete check parameter!";
		#endregion

		#region Fields
		/// <summary>
		/// Each new template gets a new ID; the copy constructor replaces it with the source ID.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private String _name = String.Empty;
		private bool _isVisibleToClients = true;
		private INestingStrategy _strategy;
		private Boolean _holdFinishedJob;
		private String _Message = String.Empty;
		private Boolean _isJobControlStripDefinitionUsed = true;
		private Boolean _isJobLabelDefinitionUsed = true;
		private Boolean _isMeasurableAreaUsedForNestingInternalStrips;
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public NestingTemplate() { }

		/// <summary>
		/// Because of the default argument, a call with no arguments still uses the parameterless
		/// constructor, and this one needs an explicit value.
		/// </summary>
		public NestingTemplate(Boolean isMeasurableAreaUsedForNestingInternalStrips = false)
		{
			_isMeasurableAreaUsedForNestingInternalStrips = isMeasurableAreaUsedForNestingInternalStrips;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="other"></param>
		public NestingTemplate(NestingTemplate other)
		{
			// The copy keeps the same ID, so the original and the copy compare as the same
			// template by ID.
			ID = other.ID;
			IsVisibleToClients = other.IsVisibleToClients;
			_holdFinishedJob = other.HoldFinishedJob;
			Message = other.Message;
			Name = other.Name;
			_isJobControlStripDefinitionUsed = other.IsJobControlStripDefinitionUsed;
			_isJobLabelDefinitionUsed = other.IsJobLabelDefinitionUsed;
			_isMeasurableAreaUsedForNestingInternalStrips = other.IsMeasurableAreaUsedForNestingInternalStrips;

			//Strategy's sometimes don't exist because OnDemand Strategies have been previously removed
			if (other.Strategy != null)
			{
				// The strategy copies itself through GetCopy, and an unknown type leaves Strategy
				// null.
				Strategy = other.Strategy.GetCopy(other.Strategy);
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets Job template id.
		/// </summary>
		public Guid ID { get { return _id; } set { _id = value; } }

		/// <summary>
		/// Gets or sets template name.
		/// </summary>
		public System.String Name { get { return _name; } set { _name = value; } }

		/// <summary>
		/// Gets or sets message that appears when jobs with this task are being listed
		/// </summary>
		public System.String Message { get { return _Message; } set { _Message = value; } }

		/// <summary>
		/// Gets or sets Nesting strategy.
		/// </summary>
		[XmlIgnore]
		public INestingStrategy Strategy { get { return _strategy; } set { _strategy = value; } }
		/// <summary>
		/// The interface-typed Strategy cannot be XML serialised directly, so this wrapper writes
		/// it as the NestingStrategy element.
		/// </summary>
		[XmlElement("NestingStrategy")]
		public InterfaceSerializerFree<INestingStrategy> StrategySerialize
		{
			get { return new InterfaceSerializerFree<INestingStrategy>(_strategy); }
			set { _strategy = value.Node; }
		}
		
		/// <summary>
		/// Checks wheter nesting process is complete.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>True if nesting process is complete. False otherwise.</returns>
		public System.Boolean IsComplete(INestingStrategyEnv env)
		{
			if (env == null)
				throw new Exception(INVALID_CONTEXT_COMPLETE_CHECK_PARAM_STR);

			// An empty job is only traced; the strategy still decides whether the job is complete.
			if (env.Job.ReadOnlyChildsList.Count == 0)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "IsComplete", "Job has no frames."));
			}

			// _strategy is used without a null check, so a template without a strategy throws here
			// and in the methods that forward to it.
			if (_strategy.IsComplete(env) == false)
				return false;

			return true;
		}

		/// <summary>
		/// If nesting process is in progress this function can be used to obtain its completion status.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Nesting process completion in percent.</returns>
		public System.Int16 GetProgress(INestingStrategyEnv env)
		{
			return _strategy.GetProgress(env);
		}

		/// <summary>
		/// If nesting process is in progress this function can return its completion as text.
		/// </summary>
		/// <param name="env">Nesting strategy context.</param>
		/// <returns>Current nesting process status.</returns>
		public System.String GetStatusMessage(INestingStrategyEnv env)
		{
			return _strategy.GetStatusMessage(env);
		}

		/// <summary>
		/// Returns requirement for layout to fit into
		/// </summary>
		/// <param name="transformationXML">Output parameter. Contains xml structure with image transformation requirements.</param>
		/// <returns>IQuarorioResult containing success status.</returns>
		public IQuarorioResult GetLayoutRequirements(out String transformationXML)
		{
			return _strategy.GetLayoutRequirements(out transformationXML);
		}
		#endregion

		#region Inherited

		/// <summary>
		/// Gets or sets if Job Template is visible for clients
		/// </summary>
		public bool IsVisibleToClients { get { return _isVisibleToClients; } set { _isVisibleToClients = value; } }

		/// <summary>
		/// Gets or sets if Job has to be put on hold if it finished printing to alow assosiated proofer to switch profile if necesery
		/// to be done after job is printed already
		/// </summary>
		public Boolean HoldFinishedJob { get { return _holdFinishedJob; } set { _holdFinishedJob = value; } }
		#endregion

		/// <summary>
		/// Returns a deep copy of the object
		/// </summary>
		/// <returns></returns>
		public INestingTemplate GetCopy()
		{
			NestingTemplate obj = new NestingTemplate(this);
			return obj;
		}

		/// <summary>
		/// Returns true if the external control strip definition should be used for processing jobs
		/// </summary>
		public System.Boolean IsJobControlStripDefinitionUsed { get { return _isJobControlStripDefinitionUsed; } set { _isJobControlStripDefinitionUsed = value; } }

		/// <summary>
		/// Returns true if the external job label definition should be used for processing jobs
		/// </summary>
		public System.Boolean IsJobLabelDefinitionUsed { get { return _isJobLabelDefinitionUsed; } set { _isJobLabelDefinitionUsed = value; } }

		/// <summary>
		/// Gets or sets whether to use measurable area or image job area for nesting internal strips
		/// </summary>
		public System.Boolean IsMeasurableAreaUsedForNestingInternalStrips { get { return _isMeasurableAreaUsedForNestingInternalStrips; } set { _isMeasurableAreaUsedForNestingInternalStrips = value; } }

		#region IVisited Members

		IQuarorioResult IVisited.Accept(IVisitor visitor)
		{
			// Calls through the interface always throw.
			throw new Exception("Critical Error: Not longer used because of proxy problems");
		}

		#endregion

		#region Static Functions

		/// <summary>
		/// Gets whether the specified nesting template is using one image
		/// optimized strategy.
		/// </summary>
		/// <param name="template">The nesting template which is to be
		/// checked.</param>
		/// <returns>True if it is, false otherwise.</returns>
		public static Boolean IsOneImagePerJob(INestingTemplate template)
		{
            // Every failure path returns true, so a missing template, a failed call or a missing
            // node is treated as one image per job.
            Boolean ret = true;
			if (template == null)
			{
				return ret;
			}

			string transformations = string.Empty;
			if (!template.GetLayoutRequirements(out transformations).Succeeded || string.IsNullOrEmpty(transformations))
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", "NestingTemplate", "IsOneImagePerJob", "Getting layout requirements failed."));
				return ret;
			}

			string isOneImagePerJob =
				new QUARORIO.Tools.XML.FastXMLReader(transformations).GetFirstNodeValue("NestingStrategyTransformations|IsOneImagePerJob");
			if (String.IsNullOrEmpty(isOneImagePerJob))
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", "NestingTemplate", "IsOneImagePerJob", "Getting IsOneImagePerJob node from xml failed."));
				return ret;
			}

            // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws on anything
            // else.
            ret = XmlConvert.ToBoolean(isOneImagePerJob);
            return ret;
		}
		#endregion
	}
}
