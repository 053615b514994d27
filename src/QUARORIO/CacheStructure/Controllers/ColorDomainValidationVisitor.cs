/*
 * Checks that the colour files, profiles and spot colours used under a job element all resolve to
 * the same colour-domain device type, and builds a per-element report of what was found. Validate
 * stores the start element and runs Start. HandlePreVisit creates the result, the device-type list
 * and an evaluation tree that mirrors the element hierarchy. The Visit...Intern overrides find
 * their element's node in that tree by type and ID, add text lines to it and append each device
 * type found. HandlePostVisit compares all collected types, adds an error or an informational
 * entry, and serialises the tree to XML. _startNode must be set before Start runs, because
 * HandlePreVisit reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.JobElements;

using System.Xml;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.System;
using System.IO;
using QUARORIO.ColorDomain;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;


namespace QUARORIO.CacheStructure.Controllers
{
	internal class ColorDomainValidationVisitor : GenerousVisitorBase<ColorDomainValidationVisitor>, IVisitorLauncher<IJobElement>, IValidator<IJobElement>
	{

		#region Fields

		IProductInfo _productInfo;

		IPrinterProfileAccess _profileAccess;

		IPrinterPool _printerPool;

		/// <summary>
		/// Handed back through Validate; HandlePostVisit adds its consistency entry to this
		/// result's errors list.
		/// </summary>
		IValidatorResult<IJobElement> _valRes;
		IJobElement _startNode;
		/// <summary>
		/// Every device type found during one walk, in the order found; HandlePostVisit compares
		/// each against the first.
		/// </summary>
		IList<QUARORIO.ColorDomain.DeviceType> _deviceTypeCollection;

		/// <summary>
		/// Root of the report tree, with one node per job element; nodes are matched later by
		/// runtime type and ID.
		/// </summary>
		JobElementEvaluationsTreeNode _evaluationTree;
		/// <summary>
		/// Stays empty until CreateXmlForEvaluationTree runs at the end of a visit.
		/// </summary>
		string _evaluationTreeXml = string.Empty;

		/// <summary>
		/// The counter is tested after it is incremented, so GetDeviceTypeFromCSC reads at most
		/// this value plus one lines: 11.
		/// </summary>
		static int s_maxLineToRead = 10;
		/// <summary>
		/// Lines starting with this mark are parameter lines in a measurement file header.
		/// </summary>
		static string s_cscParamStartIdentifier = "%";
		/// <summary>
		/// Key of the parameter line whose remainder names the device type.
		/// </summary>
		static string s_cscParamDeviceTypeIdentifier = "DEVCALSTD";

		#endregion
	
		#region Constructor


		internal ColorDomainValidationVisitor(IProductInfo productInfo, IPrinterProfileAccess profileAccess, IPrinterPool printerPool)
			:base()
		{
			_profileAccess = profileAccess;
			_printerPool = printerPool;
			_productInfo = productInfo;
		}


		#endregion

		#region IValidator<IJobElement> Members


		/// <summary>
		/// Appends _valRes to valResults, so valResults must not be null; the visit result is
		/// returned unchanged.
		/// </summary>
		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			_startNode = jobElement;
			_result = this.Start(jobElement);
			valResults.Add(_valRes);
			return _result;
		}

		public Validatorgroup Group
		{
			get
			{
				return Validatorgroup.ColorDomainValidation;
			}
		}

		#endregion

		public JobElementEvaluationsTreeNode EvaluationTree
		{
			get
			{
				return _evaluationTree;
			}
		}

		public string EvaluationTreeXml
		{
			get
			{
				return _evaluationTreeXml;
			}
		}

		#region overriden members

		/// <summary>
		/// The tree is built for the whole subtree up front, so the visit overrides only look nodes
		/// up and never add them.
		/// </summary>
		protected override IQuarorioResult HandlePreVisit()
		{
			//initialize objects
			_valRes = new ValidationResult<IJobElement>(_startNode, UpdateGroup.Independent);
			_deviceTypeCollection = new List<QUARORIO.ColorDomain.DeviceType>();
			_evaluationTree = new JobElementEvaluationsTreeNode();
			
			//get tree for all childs
			MakeResultTree(_startNode, _evaluationTree);

			return QuarorioResultFactory.GetSuccess();
		}

		protected override IQuarorioResult HandlePostVisit()
		{
			//check collection if consistent all elements should use the same device type color domain

			bool result = true;
			// Example: types [A, A, B] fail at index 2 and add the default error; [A, A] add an
			// entry with Rank Message that names A; an empty list adds nothing. Starting at index
			// 0 compares the first entry with itself, which always matches.
			if(_deviceTypeCollection.Count > 0)
			{
				QUARORIO.ColorDomain.DeviceType type = _deviceTypeCollection[0];
				for(int i=0 ; i < _deviceTypeCollection.Count; i++)
				{
					if(_deviceTypeCollection[i] != type)
					{
						result = false;
						break;
					}
				}
			}
			if(!result)
			{
				// The constructor defaults give an inconsistent-colour-domain description with
				// Rank Error.
				ColorDomainError<IJobElement> err = new ColorDomainError<IJobElement>(_startNode);
				_valRes.errors.Add(err);
			}
			else if(_deviceTypeCollection.Count > 0)
			{
				// The same error type is reused for the success note; overwriting Description and
				// Rank turns it into an informational message.
				ColorDomainError<IJobElement> err = new ColorDomainError<IJobElement>(_startNode);
				string text = string.Format("color consistency check done, device type color domain is always  {0}", _deviceTypeCollection[0].ToString());

				err.Description = text;
				err.Rank = MsgRank.Message;
				_valRes.errors.Add(err);
			}

			//create xml of tree for selected node
			CreateXmlForEvaluationTree();

			return QuarorioResultFactory.GetSuccess();
		}

		protected override IQuarorioResult VisitJobIntern(QUARORIO.Caching.JobElements.Job job)
		{
			// The node comes from the tree built by MakeResultTree; the name shown falls back to
			// SerialNumber when Name is empty.
			JobElementEvaluationsTreeNode curEvalNode = GetEvalNodeForJobTreeNode(job, _evaluationTree);
			curEvalNode.ElementName = string.IsNullOrEmpty(job.Name) ? job.SerialNumber : job.Name;

			if(job.ColorProcess != null)
			{
				string profileFile = string.Empty;
				string iccFile = string.Empty;

				// A custom process carries its own calibration file; otherwise the printer pool
				// resolves it from the printer and the calibration container ID.
				if (job.ColorProcess.IsCustom)
				{
					profileFile = job.ColorProcess.Calibration;
					iccFile = job.ColorProcess.PrinterICC;
				}
				else
				{
					_printerPool.GetPrinterCalibrationFile(job.Printer, job.ColorProcess.CaliContainerID, out profileFile, out iccFile);
				}
	
				//evaluate Cali File 
				string viewname = "Calibration";
				// The same calibration file is evaluated twice, once as a profile and once for its
				// gamut, so it can add two device types.
				EvalFile(curEvalNode, viewname, profileFile);

				//evaluate CAli File Gamut
				viewname = "Gamut";
				EvalGamutFile(curEvalNode, viewname, profileFile);
			}

			return QuarorioResultFactory.GetSuccess();
		}

		protected override IQuarorioResult VisitJobStripIntern(QUARORIO.Caching.JobElements.JobStrip jobStrip)
		{
			JobElementEvaluationsTreeNode curEvalNode = GetEvalNodeForJobTreeNode(jobStrip, _evaluationTree);
			curEvalNode.ElementName = jobStrip.Name;

			// The gamut is checked only for internally measured job strips that name a gamut file.
			if(jobStrip.MeasureInternal && !string.IsNullOrEmpty(jobStrip.GamutFile))
			{
				//evaluate Strip Measure
				string viewname = "Gamut";
				EvalGamutFile(curEvalNode, viewname, jobStrip.GamutFile);
			}

			// Only colour strips whose process uses an MX profile have their profiles evaluated.
			if(jobStrip.TypeOfStrip == StripType.Colorstrip)
			{
				if(jobStrip.ColorProcess != null && jobStrip.ColorProcess.TypeOfProfile == ProfileType.MxProfile)
				{
					//evaluate Color Process
					QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorStandard = jobStrip.ColorProcess as QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard;
					EvaluateStandard(curEvalNode, colorStandard);
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}

        protected override IQuarorioResult VisitImageIntern(QUARORIO.Caching.JobElements.ImageDef image)
        {
            JobElementEvaluationsTreeNode curEvalNode = GetEvalNodeForJobTreeNode(image, _evaluationTree);
			curEvalNode.ElementName = image.Name;

			// As with strips, the gamut is evaluated only when measured internally and a gamut
			// file is named.
			if(image.MeasureInternal && !string.IsNullOrEmpty(image.GamutFile))
			{
				//evaluate Strip Measure
				string viewname = "Gamut";
				EvalGamutFile(curEvalNode, viewname, image.GamutFile);
			}

			//evaluate Color Process
			QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorStandard = image.ColorProcess as QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard;
			// Any image colour process implementing IColorProcessStandard is evaluated, whatever
			// its profile type; EvaluateStandard chooses the files by type.
			if(colorStandard != null)
			{
				EvaluateStandard(curEvalNode, colorStandard);
			}

			//evaluate spot colors
			EvalSpotColors(curEvalNode, "SpotColor", image.Channels);

            return QuarorioResultFactory.GetSuccess();
        }

		protected override IQuarorioResult VisitStripIntern(QUARORIO.Caching.JobElements.Strip strip)
		{
			JobElementEvaluationsTreeNode curEvalNode = GetEvalNodeForJobTreeNode(strip, _evaluationTree);
			curEvalNode.ElementName = strip.Name;

			// Plain strips contribute only their gamut.
			if(strip.MeasureInternal && !string.IsNullOrEmpty(strip.GamutFile))
			{
				//evaluate Strip Measure
				string viewname = "Gamut";
				EvalGamutFile(curEvalNode, viewname, strip.GamutFile);
			}

			return QuarorioResultFactory.GetSuccess();
		}

		#endregion


		#region private members

		/// <summary>
		/// Returns sRGB when the path is empty, the file is missing, no device-type line is found,
		/// or the value does not parse. Example: "% DEVCALSTD value" loses every "%", trims to
		/// "DEVCALSTD value", drops the key and parses "value" case-insensitively. A later matching
		/// line overrides an earlier one.
		/// </summary>
		private QUARORIO.ColorDomain.DeviceType GetDeviceTypeFromCSC(string cscFile)
		{
			//check CSC there should be a TAG describing the device type
			QUARORIO.ColorDomain.DeviceType result = QUARORIO.ColorDomain.DeviceType.sRGB; //default

			if(!string.IsNullOrEmpty(cscFile) && File.Exists(cscFile))
			{
				//open file reader and read the first lines 
				using (StreamReader sr = File.OpenText(cscFile))
				{
					string check = string.Empty;
					int lineRead = 0;
					// Reading also stops at the first blank line, not only at end of file.
					while(!string.IsNullOrEmpty(check = sr.ReadLine()))
					{
						if(check.StartsWith(s_cscParamStartIdentifier))
						{
							//try to find device type line
							string curLine = check.Replace("%","");
							curLine = curLine.Trim();

							if(curLine.StartsWith(s_cscParamDeviceTypeIdentifier))
							{
								QUARORIO.ColorDomain.DeviceType devType = QUARORIO.ColorDomain.DeviceType.sRGB;
								try
								{
									// The key is removed wherever it appears in the line.
									curLine = curLine.Replace(s_cscParamDeviceTypeIdentifier,"");
									curLine = curLine.Trim();
									
									devType = (QUARORIO.ColorDomain.DeviceType)Enum.Parse(typeof(QUARORIO.ColorDomain.DeviceType), curLine, true);
								}
								catch(ArgumentException)
								{
									devType = QUARORIO.ColorDomain.DeviceType.sRGB;
								}

								result = devType;
							}
						}

						lineRead = lineRead + 1;

						if(lineRead > s_maxLineToRead)
						{
							break;
						}
					}
				}
			}

			
			
			return result;
	
		}

		
		/// <summary>
		/// get device type of mxc file
		/// </summary>
		private void EvalFile(JobElementEvaluationsTreeNode nodeEvaluationTree, string viewName, string fileName)
		{
			// The suffix test is case-sensitive. Such files take their device type from the
			// MeasurementDeviceType element of the measure device specification XML, falling back
			// to sRGB on any failure. A null MxcData records nothing.
			if(fileName != null && fileName.EndsWith("mxc"))
			{
				MxcData mxc = _profileAccess.GetMxcData(fileName);

				if (mxc == null)
					return;

				string fileNameOnly = fileName;
				try
				{
					// FileInfo.Name drops the directory; if it throws, the full path is shown
					// instead.
					fileNameOnly = new FileInfo(fileName).Name;
				}
				catch
				{
				}
				
				QUARORIO.ColorDomain.DeviceType domain = QUARORIO.ColorDomain.DeviceType.sRGB;

				try
				{
					System.Xml.XmlDocument xmldoc = new XmlDocument();
					// A null resolver stops loading from fetching external resources referenced by
					// the XML.
					xmldoc.XmlResolver = null;
					xmldoc.LoadXml(mxc.MeasureDeviceSpecification);
					XmlNode nodeType = XmlTool.GetXmlNode(xmldoc.DocumentElement, "MeasurementDeviceType");

					domain = (QUARORIO.ColorDomain.DeviceType)Enum.Parse(typeof(QUARORIO.ColorDomain.DeviceType), nodeType.InnerText, true);
				}
				catch(Exception)
				{
					//fall thru								
				}

				//create view
				if(nodeEvaluationTree.EvaluationCollection == null)
				{
					nodeEvaluationTree.EvaluationCollection = new List<string>();
				}
				nodeEvaluationTree.EvaluationCollection.Add(string.Format("{0}: {1} Device Type {2}", viewName, fileNameOnly, domain));

				// The fallback sRGB is recorded too when parsing failed, so an unreadable
				// specification still counts in the consistency check.
				_deviceTypeCollection.Add(domain);

				return;
			}

			//get profile color domain if avail
			if(!string.IsNullOrEmpty(fileName))
			{
				var copr = _profileAccess.GetProfileParams(_productInfo, fileName);
				//set type
				_deviceTypeCollection.Add(copr.DeviceTypeForReferenceColorDomain);


				string fileNameOnly = fileName;

				try
				{
					fileNameOnly = new FileInfo(fileName).Name;
				}
				catch
				{
					fileNameOnly = fileName;
				}

				//create view
				if(nodeEvaluationTree.EvaluationCollection == null)
				{
					nodeEvaluationTree.EvaluationCollection = new List<string>();
				}
				// An empty file name is shown as "-".
				nodeEvaluationTree.EvaluationCollection.Add(string.Format("{0}: {1} Device Type {2}", viewName, string.IsNullOrEmpty(fileNameOnly)?"-":fileNameOnly,
					copr.DeviceTypeForReferenceColorDomain));
			}
		}

		/// <summary>
		/// Spot channels are handled in print order. Each adds a line such as "SpotColor 2
		/// &lt;name&gt;: Device Type &lt;type&gt;", records its type, then evaluates its gamut
		/// under "SpotColor 2 &lt;name&gt; Gamut". Other channel types are ignored.
		/// </summary>
		private void EvalSpotColors(JobElementEvaluationsTreeNode nodeEvaluationTree, string viewName, IEnumerable<IChannel> channels)
		{
			// Sorting a copied list leaves the caller's channel order untouched.
			List<IChannel> channelList = new List<IChannel>(channels);
			channelList.Sort(new QUARORIO.CacheStructure.Controllers.Comparers.ComparePrintOrder());
			foreach(IChannel chan in channelList)
			{
				if(chan.ColorDefinition.ChannelColor == ChannelType.Spotcolor)
				{
					//evaluate spot color names
					string spotname = chan.ColorDefinition.ColorName;
					QUARORIO.ColorDomain.DeviceType domain = chan.ColorDefinition.DeviceType;
					if(nodeEvaluationTree.EvaluationCollection == null)
					{
						nodeEvaluationTree.EvaluationCollection = new List<string>();
					}
					nodeEvaluationTree.EvaluationCollection.Add(string.Format("{0} {1}: Device Type {2}",(viewName+" "+chan.ColorDefinition.PrintOrder.ToString()),spotname,domain));

					_deviceTypeCollection.Add(domain);

					//evaluate gamut if avail
					EvalGamutFile(nodeEvaluationTree, (viewName + " " + chan.ColorDefinition.PrintOrder.ToString() + " " + chan.ColorDefinition.ColorName + " Gamut"), chan.ColorDefinition.SpotColorGamut);
				}
			}
		}

		/// <summary>
		/// An empty name records nothing. A .csc name is read directly; an .mxc name records one
		/// line and one type per device specification. Any other name is resolved through
		/// GetGammutFile to a measurement file whose header is then read.
		/// </summary>
		private void EvalGamutFile(JobElementEvaluationsTreeNode nodeEvaluationTree, string viewName, string fileName)
		{
			string gammutfile = string.Empty;

			if(string.IsNullOrEmpty(fileName))
			{
				return;
			}
			
			//have a gamut file to evaluate file , could be also a multi device measurement
			if(fileName.EndsWith("csc"))
			{
				gammutfile = fileName;
			}
			else if(fileName.EndsWith("mxc"))
			{
				//evaluate Gamut Definition 
				MxcData mxc = _profileAccess.GetMxcData(fileName);
				// A null MxcData falls through with an empty path, so the end of the method
				// records the default sRGB.
				if(mxc != null)
				{
					string fileNameOnly = fileName;
					try
					{
						fileNameOnly = new FileInfo(fileName).Name;
					}
					catch
					{
					}

					//create view
					if (nodeEvaluationTree.EvaluationCollection == null)
					{
						nodeEvaluationTree.EvaluationCollection = new List<string>();
					}

					foreach (KeyValuePair<string, QUARORIO.ColorDomain.DeviceType> specInfos in mxc.DeviceSpecifications)
					{
						_deviceTypeCollection.Add(specInfos.Value);
						// The format puts the specification key before the device type: "{view}:
						// {file} {key} Device Type {type}".
						nodeEvaluationTree.EvaluationCollection.Add(string.Format("{0}: {1} {3} Device Type {2}", viewName, string.IsNullOrEmpty(fileNameOnly) ? "-" : fileNameOnly, specInfos.Value.ToString(), specInfos.Key));
					}
					return;
				}
			}
			else
			{
				//asking the printer profile access for measuredata
				try
				{
					string strGammutFile = string.Empty;
					// If the lookup throws, nothing is recorded.
					try {
						strGammutFile = _profileAccess.GetGammutFile(fileName);
					}
					catch {
						return;
					}

					// An empty lookup result falls through with an empty path and records the
					// default sRGB; a non-empty path naming a missing file records nothing.
					if(!string.IsNullOrEmpty(strGammutFile))
					{
						try{
							gammutfile = Path.GetFullPath(strGammutFile);
						}
						catch(Exception ex)
						{
							global::BasicTools.Logging.Logging.LogException(ex);
						}
						//get csc if its not a mxc is a csc file
						if(!(File.Exists(strGammutFile)))
						{
							//file not found do nothing
							return;
						}
					}

				}
				catch
				{
					return;
				}
			}

			// For a .csc name or a resolved measurement file, the type is read from the file's
			// parameter header.
			QUARORIO.ColorDomain.DeviceType dom = GetDeviceTypeFromCSC(gammutfile);

			string fileNameOnly2 = gammutfile;
			try
			{
				fileNameOnly2 = new FileInfo(gammutfile).Name;
			}
			catch
			{
				fileNameOnly2 = gammutfile;
			}

			//create view
			if(nodeEvaluationTree.EvaluationCollection == null)
			{
				nodeEvaluationTree.EvaluationCollection = new List<string>();
			}
			nodeEvaluationTree.EvaluationCollection.Add(string.Format("{0}: {1} Device Type {2}", viewName, fileNameOnly2, dom));

			//set type
			_deviceTypeCollection.Add(dom);
		}

		/// <summary>
		/// MX profiles: contone and dotproof are each evaluated as a profile and as a gamut. ICC:
		/// input and output as profiles only. MxN: contone and dotproof as profiles only. Other
		/// profile types add nothing.
		/// </summary>
		private void EvaluateStandard(JobElementEvaluationsTreeNode nodeEvaluationTree, QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorProcessStandard)
		{
			ProfileType profType = colorProcessStandard.TypeOfProfile;

			switch(profType)
			{
					//IMX Profile
				case ProfileType.MxProfile :
					QUARORIO.CPTypes.ColorProcessing.IMX mx = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;
					//contone profile
					string key = "Contone Profile";
					string value = mx.ContoneProfile;
					EvalFile(nodeEvaluationTree, key, value);

					//contone profile gamut
					key = "Contone Profile Gamut";
					EvalGamutFile(nodeEvaluationTree, key, value);

					//dotproof profile
                    key = "Dotproof Profile";
					value = mx.DotProofProfile;
					EvalFile(nodeEvaluationTree, key , value);

					//dotproof profile gamut
                    key = "Dotproof Profile Gamut";
					EvalGamutFile(nodeEvaluationTree, key, value);
					break;
					//IICC Profile
				case ProfileType.ICCProfile :
					QUARORIO.CPTypes.ColorProcessing.IICC iccProfiles = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC;

					string viewname = "ICC Profile";
					string inputprofile = iccProfiles.InputProfile;
					EvalFile(nodeEvaluationTree, viewname, inputprofile);

					viewname = "ICC Output Profile";
					string outputProfile = iccProfiles.OutputProfile;
					EvalFile(nodeEvaluationTree, viewname, outputProfile);
					break;

					// MxN
				case ProfileType.MxnProfile:
					QUARORIO.CPTypes.ColorProcessing.IMXN mxn = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;
					string kname = "MxN Contone Profile";
					string kvalue = mxn.ContoneProfile;
					EvalFile(nodeEvaluationTree, kname, kvalue);

					kname = "MxN Dotproof Profile";
					kvalue = mxn.DotProofProfile;
					EvalFile(nodeEvaluationTree, kname, kvalue);
					break;
			}
		}

		/// <summary>
		/// Mirrors the element tree depth-first, with one node per element in child order. Childs
		/// stays null for elements without children. The name taken from FilePathName is a default
		/// that the visit overrides replace.
		/// </summary>
		private void MakeResultTree(IJobElement startNode, JobElementEvaluationsTreeNode startEvalNode)
		{
			startEvalNode.ElementID = startNode.ID;
			if(!string.IsNullOrEmpty(startNode.FilePathName))
			{
				startEvalNode.ElementName = (new FileInfo(startNode.FilePathName)).Name;
			}
            startEvalNode.ElementType = startNode.GetType();
			startEvalNode.ElementTypeName = startNode.GetType().Name;

			//walk childs
			if(startNode is IChilds)
			{
				IChilds chs = (IChilds)startNode;
				foreach(IJobElement jel in chs.ReadOnlyChildsList)
				{
					JobElementEvaluationsTreeNode newNode = new JobElementEvaluationsTreeNode();
					if(startEvalNode.Childs == null)
					{
						startEvalNode.Childs = new List<JobElementEvaluationsTreeNode>();
					}
					startEvalNode.Childs.Add(newNode);

					MakeResultTree(jel, newNode);
				}
			}
		}

		/// <summary>
		/// Serialises the whole tree under the "Results" root. ElementType and ElementID are marked
		/// XmlIgnore, so the XML carries only the type name, element name, checks and subelements.
		/// </summary>
		private void CreateXmlForEvaluationTree()
		{
			//serialize to string
			//create xml structure
			StringBuilder sb = new StringBuilder();
			using ( XmlWriter xmlWriter = XmlWriter.Create(sb) )
			{
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(_evaluationTree.GetType());
				ser.Serialize(xmlWriter, _evaluationTree);
				xmlWriter.Flush();
			}

			_evaluationTreeXml = sb.ToString();
		}

		/// <summary>
		/// Depth-first search that returns the first node whose recorded runtime type and ID both
		/// equal the element's. Returns null when either argument is null or nothing matches.
		/// </summary>
		private JobElementEvaluationsTreeNode GetEvalNodeForJobTreeNode (IElement node, JobElementEvaluationsTreeNode evalNode)
		{
			if(node == null || evalNode == null)
			{
				return null;
			}

			if(node.GetType() == evalNode.ElementType && node.ID == evalNode.ElementID)
			{
				//this is the node to find
				return evalNode;
			}
			else
			{
				//walk rest
				if(evalNode.Childs != null)
				{
					foreach(JobElementEvaluationsTreeNode jel in evalNode.Childs)
					{
						JobElementEvaluationsTreeNode result = null;
						result = GetEvalNodeForJobTreeNode(node, jel);
						if(result != null)
						{
							return result;
						}
					}
				}
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Carries a fixed priority of 1000 and the Independent update group, with the start
		/// element as its item.
		/// </summary>
		[Serializable]
		internal class ColorDomainError<T> : ErrorBase<T> where T : IElement
		{
			public ColorDomainError(T item) : base(item)
			{
				_groupID = UpdateGroup.Independent;
				_msgRank = MsgRank.Error;
				_description = "internal message: inconsistent color domain used";
				_priority = 1000;
				_item = item;
			}
		}

	}

	/// <summary>
	/// ElementType and ElementID are used only to find nodes during the visit and are left out of
	/// the XML.
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlRoot("Results")]
	public class JobElementEvaluationsTreeNode
	{
		[System.Xml.Serialization.XmlIgnore]
		public Type ElementType;
		[System.Xml.Serialization.XmlElement("Type")]
		public string ElementTypeName;
		[System.Xml.Serialization.XmlIgnore]
		public Guid ElementID;
		[System.Xml.Serialization.XmlElement("Name")]
		public string ElementName;
		[System.Xml.Serialization.XmlArray("Evaluations")]
		[System.Xml.Serialization.XmlArrayItem("Check")]
		public List<string> EvaluationCollection;
		[System.Xml.Serialization.XmlArray("Subelements")]
		[System.Xml.Serialization.XmlArrayItem("Element")]
		public List<JobElementEvaluationsTreeNode> Childs;
	}

}
