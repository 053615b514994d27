/*
 * Holds the settings of a disk input folder (path, file filters, accepted image types, screening
 * values, PostScript options and an optional virtual printer) and turns them into an Input XML
 * document and back. Most property setters store a new value and then call ExecuteChangedEvent,
 * which raises InputChangedEvent unless FireChangedEvent has been switched off.
 * LoadFromXML(string) parses the text and hands the root node either to the full loader, which
 * calls Reset first, or to LoadFromXMLWorkflow, which replaces only the image types, combinations
 * and recursion depth. Validate checks the loaded or edited state before use, and the nested
 * ScreenInput, FilterItem and ImageType classes are the element types stored in the untyped
 * ArrayList fields.
 */
using System;
using System.Collections;
using QUARORIO.BasicTypes.Definitions;
using System.Xml;
using System.Diagnostics;
using System.IO;
using QUARORIO.BasicTypes.Types;
using System.Web;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Workflow
{
	/// <summary>
	/// Scalar setters return early when the value is unchanged, so listeners see only real changes;
	/// collection setters and LoadFromXML raise the event on every call.
	/// </summary>
	public class WorkflowInputParams : ParamsBase
	{
		#region events
		/// <summary>
		/// Raised with this instance as argument by ExecuteChangedEvent and once at the end of each
		/// LoadFromXML(string, bool) call, in both cases only while _fireChangedEvent is true.
		/// </summary>
		public event ParamsChangedDelegate InputChangedEvent;
		#endregion

		#region variables
		private Guid _typeID = Guid.Empty; //   WorkflowID
		/// <summary>
		/// Holds ImageType items; Native true marks entries saved under VirtualImages, false those
		/// saved under Images.
		/// </summary>
		private ArrayList _imageFormats = new ArrayList(); //	VirtualImages,Images,Combinations
		/// <summary>
		/// When false, no setter and no load raises InputChangedEvent; the field itself is never
		/// saved or loaded.
		/// </summary>
		private bool _fireChangedEvent = true;
		private int _priority = 3;
		private bool _pluggedRip = true;
		private string _path = string.Empty;
		private string _inputMessage = string.Empty;
		private int _timeOut = 3;
		/// <summary>
		/// -1 means unset: SaveToXML omits the SepCount element for it and the loader falls back to
		/// -1 when the element is missing.
		/// </summary>
		private int _sepCount = -1;


		/// <summary>
		/// Holds FilterItem objects; SaveToXML casts each entry, so any other element type makes
		/// saving fail and return false.
		/// </summary>
		private ArrayList _filters = new ArrayList(); //   Filters
		private ArrayList _patterns = new ArrayList(); //   Patterns
		/// <summary>
		/// Holds ScreenInput items; the constructor fills it with five defaults, but Reset empties
		/// it and a load refills it only from colorInfo elements.
		/// </summary>
		private ArrayList _screenParams = new ArrayList(); //   ScreenParams
		private bool _pdf_x1_x1a_x3 = true;
		private bool _blackOverprint = true;
		private bool _optimizeGradient = true;
		private bool _fontSubstitution = true;
		private bool _ignorePSColorMan = true;
		private int _memoryUsage = 32;

		private PDFPageCoding _pdfPageCoding = PDFPageCoding.pcFlate;
		private PDFImageCoding _pdfImageCoding = PDFImageCoding.icFlate;

		/// <summary>
		/// These three lists have only getters, so callers edit them in place, and such edits raise
		/// no change event.
		/// </summary>
		private List<Types.ColorSpace> _colorSpaceFilters = new List<Types.ColorSpace>();
		private List<Types.ChannelDepth> _channelDepthFilters = new List<Types.ChannelDepth>();
		private List<EmbeddedIccHelper> _embeddedIccFilter = new List<EmbeddedIccHelper>();
		private int _ordinal = 1;
		private string _alias = "";
		private bool _windowsNTPrinter = true;
		private string _ppdFile = "";
		/// <summary>
		/// Starts as the value of the temp environment variable, which is null when that variable
		/// is not set; Reset replaces it with an empty string instead.
		/// </summary>
		private string _outFolder = Environment.GetEnvironmentVariable("temp");

		#endregion

		#region ClassVariables

		private int _recursive;
		private bool _ignoreCreated;
		private bool _ignoreModified;
		private bool _cmykOverprint;
		private Types.PDFBoundingBoxes _pdfBoundingBox;
		private bool _useVirtualPrinter;
		private bool _appleTalkPrinter;
		private bool _windowsNTAppleTalkShared;

		#endregion

		#region ClassPublicProperties

		/// <summary>
		/// Guid.Empty stands for no workflow: SaveToXML leaves out the WorkflowID element for it
		/// and the loader keeps Guid.Empty when that element's text is empty.
		/// </summary>
		public Guid TypeID
		{
			get { return _typeID; }
			set
			{
				if (_typeID == value) return;
				_typeID = value;
				ExecuteChangedEvent();
			}
		}

		/// <summary>
		/// Replaces the whole list and always raises the event, even when the same list is passed;
		/// adding items through the getter raises nothing.
		/// </summary>
		public ArrayList ImageFormats
		{
			get { return _imageFormats; }
			set
			{
				_imageFormats = value;
				ExecuteChangedEvent();
			}
		}

		/// <summary>
		/// Callers can set this to false around a batch of changes and raise a single notification
		/// afterwards through ExecuteChangedEvent.
		/// </summary>
		public bool FireChangedEvent
		{
			get { return _fireChangedEvent; }
			set { _fireChangedEvent = value; }
		}

		public int Priority
		{
			get { return _priority; }
			set
			{
				if (_priority == value) return;
				_priority = value;
				ExecuteChangedEvent();
			}
		}

		/// <summary>
		/// Unlike most setters this one never raises the change event; the value is saved as the
		/// Plugged attribute of the PostScript element.
		/// </summary>
		public bool PluggedRip
		{
			get { return _pluggedRip; }
			set { _pluggedRip = value; }
		}

		public string Path
		{
			get { return _path; }
			set
			{
				if (_path == value) return;
				_path = value;
				ExecuteChangedEvent();
			}
		}

		public string InputMessage
		{
			get { return _inputMessage; }
			set
			{
				if (_inputMessage == value) return;
				_inputMessage = value;
				ExecuteChangedEvent();
			}
		}

		public int Recursive
		{
			get { return _recursive; }
			set
			{
				if (_recursive == value) return;
				_recursive = value;
				ExecuteChangedEvent();
			}
		}

		public int TimeOut
		{
			get { return _timeOut; }
			set
			{
				if (_timeOut == value) return;
				_timeOut = value;
				ExecuteChangedEvent();
			}
		}

		public int SepCount
		{
			get { return _sepCount; }
			set
			{
				if (_sepCount == value) return;
				_sepCount = value;
				ExecuteChangedEvent();
			}
		}

		public ArrayList Filters
		{
			get { return _filters; }
			set
			{
				_filters = value;
				ExecuteChangedEvent();
			}
		}

		public ArrayList Patterns
		{
			get { return _patterns; }
			set
			{
				_patterns = value;
				ExecuteChangedEvent();
			}
		}

		public ArrayList ScreenParams
		{
			get { return _screenParams; }
			set
			{
				_screenParams = value;
				ExecuteChangedEvent();
			}
		}

		public bool IgnoreCreated
		{
			get { return _ignoreCreated; }
			set
			{
				if (_ignoreCreated == value) return;
				_ignoreCreated = value;
				ExecuteChangedEvent();
			}
		}

		public bool IgnoreModified
		{
			get { return _ignoreModified; }
			set
			{
				if (_ignoreModified == value) return;
				_ignoreModified = value;
				ExecuteChangedEvent();
			}
		}

		public bool Pdf_x1_x1a_x3
		{
			get { return _pdf_x1_x1a_x3; }
			set
			{
				if (_pdf_x1_x1a_x3 == value) return;
				_pdf_x1_x1a_x3 = value;
				ExecuteChangedEvent();
			}
		}

		public bool CmykOverprint
		{
			get { return _cmykOverprint; }
			set
			{
				if (_cmykOverprint == value) return;
				_cmykOverprint = value;
				ExecuteChangedEvent();
			}
		}

		public bool BlackOverprint
		{
			get { return _blackOverprint; }
			set
			{
				if (_blackOverprint == value) return;
				_blackOverprint = value;
				ExecuteChangedEvent();
			}
		}

		public bool OptimizeGradient
		{
			get { return _optimizeGradient; }
			set
			{
				if (_optimizeGradient == value) return;
				_optimizeGradient = value;
				ExecuteChangedEvent();
			}
		}

		public bool FontSubstitution
		{
			get { return _fontSubstitution; }
			set
			{
				if (_fontSubstitution == value) return;
				_fontSubstitution = value;
				ExecuteChangedEvent();
			}
		}

		public bool IgnorePSColorMan
		{
			get { return _ignorePSColorMan; }
			set
			{
				if (_ignorePSColorMan == value) return;
				_ignorePSColorMan = value;
				ExecuteChangedEvent();
			}
		}

		public int MemoryUsage
		{
			get { return _memoryUsage; }
			set
			{
				if (_memoryUsage == value) return;
				_memoryUsage = value;
				ExecuteChangedEvent();
			}
		}

		public Types.PDFBoundingBoxes PdfBoundingBox
		{
			get { return _pdfBoundingBox; }
			set
			{
				if (_pdfBoundingBox == value) return;
				_pdfBoundingBox = value;
				ExecuteChangedEvent();
			}
		}

		public PDFPageCoding PdfPageCoding
		{
			get { return _pdfPageCoding; }
			set
			{
				if (_pdfPageCoding == value) return;
				_pdfPageCoding = value;
				ExecuteChangedEvent();
			}
		}

		public PDFImageCoding PdfImageCoding
		{
			get { return _pdfImageCoding; }
			set
			{
				if (_pdfImageCoding == value) return;
				_pdfImageCoding = value;
				ExecuteChangedEvent();
			}
		}

		public List<EmbeddedIccHelper> EmbeddedIccFilter
		{
			get { return _embeddedIccFilter; }
		}

		public List<Types.ColorSpace> ColorSpaceFilters
		{
			get { return _colorSpaceFilters; }
		}

		public List<Types.ChannelDepth> ChannelDepthFilters
		{
			get { return _channelDepthFilters; }
		}

		/// <summary>
		/// Stores the value without raising the change event; it is saved as
		/// AdditionalFilters/Ordinal and read back with a default of 1.
		/// </summary>
		public int Ordinal
		{
			get { return _ordinal; }
			set
			{
				_ordinal = value;
			}
		}

		public bool UseVirtualPrinter
		{
			get { return _useVirtualPrinter; }
			set
			{
				if (_useVirtualPrinter == value) return;
				_useVirtualPrinter = value;
				ExecuteChangedEvent();
			}
		}

		public string Alias
		{
			get { return _alias; }
			set
			{
				if (_alias == value) return;
				_alias = value;
				ExecuteChangedEvent();
			}
		}

		public bool AppleTalkPrinter
		{
			get { return _appleTalkPrinter; }
			set
			{
				if (_appleTalkPrinter == value) return;
				_appleTalkPrinter = value;
				ExecuteChangedEvent();
			}
		}

		public bool WindowsNTPrinter
		{
			get { return _windowsNTPrinter; }
			set
			{
				if (_windowsNTPrinter == value) return;
				_windowsNTPrinter = value;
				ExecuteChangedEvent();
			}
		}

		public string PpdFile
		{
			get { return _ppdFile; }
			set
			{
				if (_ppdFile == value) return;
				_ppdFile = value;
				ExecuteChangedEvent();
			}
		}

		public bool WindowsNTAppleTalkShared
		{
			get { return _windowsNTAppleTalkShared; }
			set
			{
				if (_windowsNTAppleTalkShared == value) return;
				_windowsNTAppleTalkShared = value;
				ExecuteChangedEvent();
			}
		}

		public string OutFolder
		{
			get { return _outFolder; }
			set
			{
				if (_outFolder == value) return;
				_outFolder = value;
				ExecuteChangedEvent();
			}
		}
		#endregion


		#region Constructors & destructors

		/// <summary>
		/// Seeds _screenParams with the four process channels and a spot channel, so a fresh
		/// instance saves five colorInfo entries.
		/// </summary>
		public WorkflowInputParams()
		{
			InitScreenParams();
		}

		#endregion

		#region ParamsBase implementation

		/// <summary>
		/// Full load: delegates with onlyWorkflow false, so every field is reset and then read from
		/// the document.
		/// </summary>
		public override bool LoadFromXML(string strXML)
		{
			return LoadFromXML(strXML, false);
		}

		/// <summary>
		/// Writes the fields as nested elements under a single Input root; on any exception it
		/// traces the message, returns false and leaves strXML unchanged.
		/// </summary>
		public override bool SaveToXML(ref string strXML)
		{
			try
			{
				using (Tools.XML.XmlTextWriterString writer = new QUARORIO.Tools.XML.XmlTextWriterString())
				{
					writer.WriteStartElement("Input");
					// TypeID is written only when set, matching the loader, which keeps Guid.Empty
					// when the element has no text.
					if (_typeID != Guid.Empty)
					{
						writer.WriteElementString("WorkflowID", _typeID.ToString());
					}
					writer.WriteElementString("Priority", _priority.ToString());

					writer.WriteStartElement("Disk");
					writer.WriteElementString("Path", _path);
					writer.WriteElementString("Recursive", _recursive.ToString());
					writer.WriteElementString("TimeOut", _timeOut.ToString());
					// SepCount is written only when it differs from -1, the value the loader
					// assumes when the element is absent.
					if (_sepCount != -1)
					{
						writer.WriteElementString("SepCount", _sepCount.ToString());
					}
					writer.WriteStartElement("Filters");
					// Writes two passes so all included filters precede all excluded ones; for
					// example the list [A excluded, B included] is saved as Filter B,
					// ExcludeFilter A and reloads as [B, A].
					if (_filters.Count > 0)
					{
						for (int i = 0; i < _filters.Count; i++)
						{
							FilterItem item = (FilterItem)_filters[i];
							if (!item.Excluded)
								writer.WriteElementString("Filter", item.Filter.ToString());
						}
						for (int i = 0; i < _filters.Count; i++)
						{
							FilterItem item = (FilterItem)_filters[i];
							if (item.Excluded)
								writer.WriteElementString("ExcludeFilter", item.Filter.ToString());
						}
					}
					writer.WriteEndElement();

					// Both this loop and the Images loop walk _imageFormats and split it by
					// Native, so the combined list is stored as two separate element groups.
					writer.WriteStartElement("VirtualImages");
					for (int i = 0; i < _imageFormats.Count; i++)
					{
						ImageType type = (ImageType)_imageFormats[i];
						if (type.Native)
						{
							writer.WriteStartElement("VirtualImage");
							writer.WriteElementString("TypeCLSID", type.ID.ToString());
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();

					// The Images element stays open until after Combinations, which therefore ends
					// up nested inside Images; the loader reads it back as Images|Combinations.
					writer.WriteStartElement("Images");
					for (int i = 0; i < _imageFormats.Count; i++)
					{
						ImageType type = (ImageType)_imageFormats[i];
						if (!type.Native)
						{
							writer.WriteStartElement("Image");
							writer.WriteElementString("TypeCLSID", type.ID.ToString());
							writer.WriteEndElement();
						}
					}
					// Each pattern is cast to string, matching the loader, which fills _patterns
					// with the strings from ReadXmlNodeArray.
					writer.WriteStartElement("Combinations");
					for (int i = 0; i < _patterns.Count; i++)
					{
						writer.WriteElementString("combinationID", (string)_patterns[i]);
					}
					writer.WriteEndElement();
					// Closes Images; the following AdditionalFilters, InitParams and Advanced
					// elements are still written inside Disk.
					writer.WriteEndElement();

					// Ordinal and the color-space and channel-depth lists are written even when
					// empty, while EmbeddedICCs is written only when there is at least one entry.
					writer.WriteStartElement("AdditionalFilters");
					writer.WriteElementString("Ordinal", _ordinal.ToString());

					writer.WriteStartElement("ColorSpaceFilters");
					foreach (var colorSpace in _colorSpaceFilters)
					{
						writer.WriteElementString("ColorSpaceFilter", colorSpace.ToString());
					}
					writer.WriteEndElement();

					writer.WriteStartElement("ChannelDepthFilters");
					foreach (var channeldepth in _channelDepthFilters)
					{
						writer.WriteElementString("ChannelDepthFilter", channeldepth.ToString());
					}
					writer.WriteEndElement();

					if(_embeddedIccFilter.Count > 0)
					{
						writer.WriteStartElement("EmbeddedICCs");
						foreach (var embeddedIccHelper in _embeddedIccFilter)
						{
							writer.WriteStartElement("EmbeddedICC");
							writer.WriteElementString("IccProfile", embeddedIccHelper.FileName);
							// Properties is inserted as raw markup without escaping; the loader
							// looks for an IccProfileProperties child inside EmbeddedICC, so
							// reloading depends on that text supplying one.
							writer.WriteRaw(embeddedIccHelper.Properties);
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();

					// Each ScreenInput becomes one colorInfo element; enum values are written by
					// name and parsed back by name through Enum.Parse when loading.
					writer.WriteStartElement("InitParams");
					writer.WriteStartElement("DotProof");
					for (int i = 0; i < _screenParams.Count; i++)
					{
						ScreenInput input = (ScreenInput)_screenParams[i];
						writer.WriteStartElement("colorInfo");

						writer.WriteElementString("auto", input.Auto.ToString());
						writer.WriteElementString("color", input.Channel.ToString());

						writer.WriteStartElement("Descreening");
						writer.WriteElementString("angle", XmlConvert.ToString(input.Angle));
						writer.WriteElementString("lpcm", XmlConvert.ToString(input.Lpcm));
						writer.WriteElementString("sharp", input.Sharp.ToString());
						writer.WriteElementString("rasterState", input.RasterState.ToString());
						writer.WriteStartElement("DescSearchMode");
						writer.WriteElementString("HFSearchMode", input.HotFolderSearchMode.ToString());
						writer.WriteEndElement();
						writer.WriteEndElement();

						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteStartElement("PostScript");
					// This attribute is what the loader reads back with a default of false when
					// the PostScript element or the attribute is missing.
					writer.WriteAttributeString("Plugged", _pluggedRip.ToString());
					writer.WriteElementString("PDF_X1_X1a_X3", _pdf_x1_x1a_x3.ToString());
					writer.WriteElementString("CMYKOverprint", _cmykOverprint.ToString());
					writer.WriteElementString("BlackOverprint", _blackOverprint.ToString());
					writer.WriteElementString("OptimizeGradient", _optimizeGradient.ToString());
					writer.WriteElementString("FontSubstitution", _fontSubstitution.ToString());
					writer.WriteElementString("Ignore_PS_CM", _ignorePSColorMan.ToString());
					writer.WriteElementString("MemoryUsage", _memoryUsage.ToString());
					// The bounding box and both coding enums are written as their integer values,
					// and the loader casts the integers straight back to the enum types.
					writer.WriteElementString("PDFBoundingBox", ((int)_pdfBoundingBox).ToString());

					writer.WriteElementString("PageCoding", ((int)_pdfPageCoding).ToString());
					writer.WriteElementString("ImageCoding", ((int)_pdfImageCoding).ToString());
					writer.WriteEndElement();
					writer.WriteEndElement();

					writer.WriteStartElement("Advanced");
					writer.WriteElementString("ignoreCreated", _ignoreCreated.ToString());
					writer.WriteElementString("ignoreModified", _ignoreModified.ToString());
					writer.WriteEndElement();
					writer.WriteEndElement();
					// The VirtualPrinter element exists only when the flag is set; on load its
					// mere presence sets _useVirtualPrinter to true and its absence sets it to
					// false.
					if (_useVirtualPrinter)
					{
						writer.WriteStartElement("VirtualPrinter");
						writer.WriteElementString("Alias", _alias);
						writer.WriteStartElement("Params");
						// Only _windowsNTPrinter decides the two printer flags, and they are
						// written as opposites; with both fields false in memory the output is
						// WindowsNTPrinter true and AppleTalkPrinter false.
						if (_windowsNTPrinter)
						{
							writer.WriteElementString("WindowsNTPrinter", "true");
							writer.WriteElementString("AppleTalkPrinter", "false");
						}
						else
						{
							writer.WriteElementString("WindowsNTPrinter", "false");
							writer.WriteElementString("AppleTalkPrinter", "true");
						}
						// An empty PPD path is omitted; the loader then reads the missing element
						// as an empty string.
						if (_ppdFile != string.Empty)
						{
							writer.WriteElementString("PPDFile", _ppdFile);
						}
						writer.WriteElementString("WindowsNTAppleTalkShared",
							_windowsNTAppleTalkShared.ToString());
						writer.WriteEndElement();
						writer.WriteElementString("OutFolder", _outFolder);
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.Close();
					// The XML string is taken after Close, once all the open elements have been
					// ended and written out.
					strXML = writer.GetXml();
				}
				return true;
			}
			catch (Exception e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SaveToXML",
					e.Message));
				return false;
			}
		}

		/// <summary>
		/// Fails on the first unmet rule: the input path must be an existing directory, and at
		/// least one image type, one color space and one channel depth must be chosen.
		/// </summary>
		public override bool Validate()
		{
			if (!Directory.Exists(_path))
			{
				return false;
			}

			if (_imageFormats.Count == 0)
			{
				return false;
			}

			if (_colorSpaceFilters.Count == 0)
			{
				return false;
			}

			if (_channelDepthFilters.Count == 0)
			{
				return false;
			}

			// Each ICC entry needs a file name, and the name must point to an existing file when
			// the entry has no properties text; entries that carry properties are not checked on
			// disk.
			if(_embeddedIccFilter.Count > 0)
			{
				foreach (var embeddedIccHelper in _embeddedIccFilter)
				{
					if (string.IsNullOrEmpty(embeddedIccHelper.FileName))
					{
						return false;
					}
					if (string.IsNullOrEmpty(embeddedIccHelper.Properties))
					{
						if (!File.Exists(embeddedIccHelper.FileName))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		#endregion

		#region Standart methods
		/// <summary>
		/// Parse failures and a missing root element return false before any field is touched and
		/// without raising the event; otherwise the chosen loader runs and the event fires once,
		/// whatever that loader returned.
		/// </summary>
		public bool LoadFromXML(string strXML, bool onlyWorkflow)
		{
			XmlDocument xmlDoc = new XmlDocument();
			XmlNode xmlNode = null;
			try
			{
				xmlDoc.LoadXml(strXML);
				xmlNode = xmlDoc.DocumentElement;
			}
			catch (XmlException e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "LoadFromXML",
					e.Message));
				return false;
			}
			if (xmlNode == null)
			{
				return false;
			}
			bool res = false;
			if (onlyWorkflow)
			{
				res = LoadFromXMLWorkflow(xmlNode);
			}
			else
			{
				res = LoadFromXML(xmlNode);
			}
			// One notification covers the whole load, because the loaders assign fields directly
			// instead of going through the property setters.
			if (_fireChangedEvent && InputChangedEvent != null) InputChangedEvent(this);
			return res;
		}

		/// <summary>
		/// Public so callers that edit the lists through their getters, or that batched changes
		/// with FireChangedEvent off, can notify listeners themselves.
		/// </summary>
		public void ExecuteChangedEvent()
		{
			if (_fireChangedEvent && InputChangedEvent != null) InputChangedEvent(this);
		}
		#endregion

		#region Helper methods

		/// <summary>
		/// Returns false when any read throws, such as a malformed GUID, double or enum name;
		/// fields read before that point keep their new values and later ones keep their reset
		/// values.
		/// </summary>
		protected bool LoadFromXML(XmlNode rootNode)
		{
			// Reset leaves priority, SepCount, Ordinal, the PostScript values and the plugged flag
			// untouched; all of these except priority are read only inside the Disk block and keep
			// earlier values when Disk is absent.
			Reset();
			try
			{
				string temp = Tools.XML.XmlTool.ReadXmlNode(rootNode, "WorkflowID");
				// An empty WorkflowID leaves _typeID at the Guid.Empty that Reset set.
				if (temp.Length > 0)
				{
					_typeID = XmlConvert.ToGuid(temp);
				}
				// Priority falls back to 3 when missing; per the helper name, the path for each
				// element is resolved relative to the given node.
				_priority = Tools.XML.XmlTool.ReadXmlNodeInt(rootNode, "Priority", 3);
				XmlNode virtualPrinter = Tools.XML.XmlTool.GetXmlNode(rootNode, "VirtualPrinter");
				if (virtualPrinter != null)
				{
					_useVirtualPrinter = true;
					_alias = Tools.XML.XmlTool.ReadXmlNode(virtualPrinter, "Alias");
					_appleTalkPrinter = Tools.XML.XmlTool.ReadXmlNodeBool(virtualPrinter,
						"Params|AppleTalkPrinter", false);
					// When reading, both printer flags default to false, although SaveToXML always
					// writes exactly one of them as true.
					_windowsNTPrinter = Tools.XML.XmlTool.ReadXmlNodeBool(virtualPrinter,
						"Params|WindowsNTPrinter", false);
					_ppdFile = Tools.XML.XmlTool.ReadXmlNode(virtualPrinter,
						"Params|PPDFile");
					_windowsNTAppleTalkShared = Tools.XML.XmlTool.ReadXmlNodeBool(
						virtualPrinter, "Params|WindowsNTAppleTalkShared", false);
					_outFolder = Tools.XML.XmlTool.ReadXmlNode(virtualPrinter,
						"OutFolder");
					XmlNode images = Tools.XML.XmlTool.GetXmlNode(virtualPrinter,
						"Params|Images");
				}
				else
				{
					_useVirtualPrinter = false;
				}
				// Everything below depends on the Disk element; without it the path, filters,
				// image types and screening lists stay empty as Reset left them.
				XmlNode disk = Tools.XML.XmlTool.GetXmlNode(rootNode, "Disk");
				if (disk != null)
				{
					_path = Tools.XML.XmlTool.ReadXmlNode(disk, "Path");
					_timeOut = Tools.XML.XmlTool.ReadXmlNodeInt(disk, "TimeOut", 3);
					// The -1 default mirrors SaveToXML, which leaves the element out when the
					// value is -1.
					_sepCount = Tools.XML.XmlTool.ReadXmlNodeInt(disk, "SepCount", -1);

					XmlNode filtersNode = Tools.XML.XmlTool.GetXmlNode(disk, "Filters");
					if (filtersNode != null)
					{
						// filters
						List<string> filters = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeArray(filtersNode, "Filter");
						// Included filters are appended before excluded ones, matching the order
						// in which SaveToXML writes them.
						for (int i = 0; i < filters.Count; i++)
						{
							_filters.Add(new FilterItem(filters[i], false));
						}
						List<string> excludedFilters = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeArray(filtersNode, "ExcludeFilter");
						for (int i = 0; i < excludedFilters.Count; i++)
						{
							_filters.Add(new FilterItem(excludedFilters[i], true));
						}
					}

					_recursive = Tools.XML.XmlTool.ReadXmlNodeInt(disk, "Recursive", 0);

					// virtual Images
					XmlNode node = Tools.XML.XmlTool.GetXmlNode(disk, "VirtualImages|VirtualImage");
					// Walks siblings from the first VirtualImage and stops at the first sibling
					// with another name or at the end of the parent.
					while (node != null && node.Name == "VirtualImage")
					{
						string typeClsid = Tools.XML.XmlTool.ReadXmlNode(node, "TypeCLSID");
						_imageFormats.Add(new ImageType(XmlConvert.ToGuid(typeClsid), true));
						node = node.NextSibling;
					}

					// Images
					node = Tools.XML.XmlTool.GetXmlNode(disk, "Images|Image");
					while (node != null && node.Name == "Image")
					{
						string typeClsid = Tools.XML.XmlTool.ReadXmlNode(node, "TypeCLSID");
						_imageFormats.Add(new ImageType(XmlConvert.ToGuid(typeClsid), false));
						node = node.NextSibling;
					}

					// AdditionalFilters
					_ordinal = Tools.XML.XmlTool.ReadXmlNodeInt(disk, "AdditionalFilters|Ordinal", 1);

					// The extracted text is parsed by name with Enum.Parse, so an unknown name
					// throws and the catch below turns the whole load into false.
					List<string> additionalFilters = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeArray(
						Tools.XML.XmlTool.GetXmlNode(disk, "AdditionalFilters|ColorSpaceFilters"),
						"ColorSpaceFilter");
					for (int i = 0; i < additionalFilters.Count; i++)
					{
						var colorSpace = additionalFilters[i];
						_colorSpaceFilters.Add((QUARORIO.CPTypes.Types.ColorSpace)Enum.Parse(typeof(QUARORIO.CPTypes.Types.ColorSpace), colorSpace));
					}

					// AdditionalFilters
					additionalFilters = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeArray(
						Tools.XML.XmlTool.GetXmlNode(disk, "AdditionalFilters|ChannelDepthFilters"),
						"ChannelDepthFilter");
					for (int i = 0; i < additionalFilters.Count; i++)
					{
						var channelDepth = additionalFilters[i];
						_channelDepthFilters.Add((QUARORIO.CPTypes.Types.ChannelDepth)Enum.Parse(typeof(QUARORIO.CPTypes.Types.ChannelDepth), channelDepth));
					}

					// Walks EmbeddedICC siblings the same way as the image lists, pairing each
					// profile name with the text of its properties child.
					var embeddedIccNode = Tools.XML.XmlTool.GetXmlNode(disk, "AdditionalFilters|EmbeddedICCs|EmbeddedICC");
					while (embeddedIccNode != null && embeddedIccNode.Name == "EmbeddedICC")
					{
						string iccProfileFilter = Tools.XML.XmlTool.ReadXmlNode(embeddedIccNode, "IccProfile");
						string iccPropertiesFile = Tools.XML.XmlTool.GetXmlNodeString(embeddedIccNode, "IccProfileProperties");
						_embeddedIccFilter.Add(new EmbeddedIccHelper(iccProfileFilter, iccPropertiesFile));
						embeddedIccNode = embeddedIccNode.NextSibling;
					}

					// Combinations
					XmlNode images = Tools.XML.XmlTool.GetXmlNode(disk, "Images|Combinations");
					// The combinations node is found under Images, where SaveToXML nests it.
					_patterns.AddRange(Tools.XML.XmlTool.ReadXmlNodeArray(images, "combinationID"));

					// ScreeningParams
					node = Tools.XML.XmlTool.GetXmlNode(disk, "InitParams|DotProof|colorInfo");
					// Screening entries are rebuilt from the document alone, so a document without
					// colorInfo elements leaves _screenParams empty rather than restoring the
					// constructor defaults.
					while (node != null && node.Name == "colorInfo")
					{
						ScreenInput input = new ScreenInput();

						input.Auto = Tools.XML.XmlTool.ReadXmlNodeBool(node, "auto", true);
						// The color element is required in practice: an empty or unknown name
						// makes Enum.Parse throw and the load return false.
						input.Channel = (QUARORIO.BasicTypes.Types.ChannelType)Enum.Parse(typeof(QUARORIO.BasicTypes.Types.ChannelType),
							Tools.XML.XmlTool.ReadXmlNode(node, "color"));

						XmlNode child = Tools.XML.XmlTool.GetXmlNode(node, "Descreening");
						if (child != null)
						{
							input.Angle = XmlConvert.ToDouble(Tools.XML.XmlTool.ReadXmlNode(child, "angle"));
							input.Lpcm = XmlConvert.ToDouble(Tools.XML.XmlTool.ReadXmlNode(child, "lpcm"));
							input.Sharp = Tools.XML.XmlTool.ReadXmlNodeInt(child, "sharp", 0);
							input.RasterState = (SptType)Enum.Parse(typeof(SptType),
								Tools.XML.XmlTool.ReadXmlNode(child, "rasterState"));
							string searchMode = Tools.XML.XmlTool.ReadXmlNode(child, "DescSearchMode|HFSearchMode");
							// The search mode is optional and keeps the ScreenInput default when
							// the element text is empty, while the raster state must always parse.
							if (searchMode.Length > 0)
							{
								input.HotFolderSearchMode = (HFSearchMode)Enum.Parse(typeof(HFSearchMode),
									searchMode);
							}
						}
						_screenParams.Add(input);
						node = node.NextSibling;
					}
					XmlNode postscript = Tools.XML.XmlTool.GetXmlNode(disk, "InitParams|PostScript");
					// The attribute is read directly from Disk, so the plugged flag becomes false
					// whenever the PostScript element is missing.
					_pluggedRip = QUARORIO.Tools.XML.XmlTool.ReadXmlNodeAttributeBool(disk, "InitParams|PostScript", "Plugged", false);
					if (postscript != null)
					{
						_pdf_x1_x1a_x3 = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "PDF_X1_X1a_X3", true);
						_cmykOverprint = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "CMYKOverprint", false);
						_blackOverprint = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "BlackOverprint", true);
						_optimizeGradient = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "OptimizeGradient", true);
						_fontSubstitution = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "FontSubstitution", true);
						_ignorePSColorMan = Tools.XML.XmlTool.ReadXmlNodeBool(postscript, "Ignore_PS_CM", true);
						_memoryUsage = Tools.XML.XmlTool.ReadXmlNodeInt(postscript, "MemoryUsage", 32);
						// A missing bounding box reads as 0 and is cast without a range check, so
						// any integer in the document becomes the stored enum value.
						_pdfBoundingBox = (Types.PDFBoundingBoxes)Tools.XML.XmlTool.ReadXmlNodeInt(postscript, "PDFBoundingBox", 0);

						_pdfPageCoding = (PDFPageCoding)Tools.XML.XmlTool.ReadXmlNodeInt(postscript, "PageCoding", (int)PDFPageCoding.pcFlate);
						_pdfImageCoding = (PDFImageCoding)Tools.XML.XmlTool.ReadXmlNodeInt(postscript, "ImageCoding", (int)PDFImageCoding.icFlate);
					}
					_ignoreCreated = Tools.XML.XmlTool.ReadXmlNodeBool(disk, "Advanced|ignoreCreated", false);
					_ignoreModified = Tools.XML.XmlTool.ReadXmlNodeBool(disk, "Advanced|ignoreModified", false);
				}
			}
			catch (Exception e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "LoadFromXML",
					e.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Partial load for the workflow part only: image types, combinations and recursion depth
		/// are replaced and every other field keeps its value.
		/// </summary>
		protected bool LoadFromXMLWorkflow(XmlNode rootNode)
		{
			// Only these two lists are cleared, so a failure part way through leaves them partly
			// filled.
			_imageFormats.Clear();
			_patterns.Clear();
			try
			{
				XmlNode disk = Tools.XML.XmlTool.GetXmlNode(rootNode, "Disk");
				if (disk == null)
				{
					// A missing Disk element is reported through the catch below, which traces the
					// message and returns false.
					throw new Exception("Wrong HotFolder XML Settings!");
				}
				_recursive = Tools.XML.XmlTool.ReadXmlNodeInt(disk, "Recursive", 0);
				XmlNode node;
				// virtual images
				for (node = Tools.XML.XmlTool.GetXmlNode(disk, "VirtualImages|VirtualImage");
					node != null && node.Name == "VirtualImage";
					node = node.NextSibling)
				{
					_imageFormats.Add(new ImageType(
						XmlConvert.ToGuid(Tools.XML.XmlTool.ReadXmlNode(node, "TypeCLSID")),
						true));
				}
				// images
				for (node = Tools.XML.XmlTool.GetXmlNode(disk, "Images|Image");
					node != null && node.Name == "Image";
					node = node.NextSibling)
				{
					_imageFormats.Add(new ImageType(
						XmlConvert.ToGuid(Tools.XML.XmlTool.ReadXmlNode(node, "TypeCLSID")),
						false));
				}
				// combinations
				node = Tools.XML.XmlTool.GetXmlNode(disk, "Images|Combinations");
				if (node != null)
				{
					_patterns.AddRange(
						Tools.XML.XmlTool.ReadXmlNodeArray(node, "combinationID"));
				}
			}
			catch (Exception e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}",
					GetType().ToString(), "LoadFromXMLWorkflow",
					e.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Restores defaults before a full load; only the fields listed here are reset, and the
		/// output folder becomes an empty string rather than the constructor's temp value.
		/// </summary>
		protected void Reset()
		{
			_typeID = Guid.Empty;
			_path = string.Empty;
			_inputMessage = string.Empty;
			_recursive = 0;
			_timeOut = 3;
			_filters.Clear();
			_imageFormats.Clear();
			_patterns.Clear();
			_ignoreCreated = false;
			_ignoreModified = false;
			_alias = String.Empty;
			_useVirtualPrinter = false;
			_appleTalkPrinter = false;
			_windowsNTPrinter = true;
			_ppdFile = String.Empty;
			_windowsNTAppleTalkShared = false;
			_outFolder = String.Empty;
			// The default screening entries are not restored here; only the constructor adds them
			// through InitScreenParams.
			_screenParams.Clear();

			_colorSpaceFilters.Clear();
			_channelDepthFilters.Clear();
			_embeddedIccFilter.Clear();
		}

		/// <summary>
		/// Replaces the list with five entries at 60 lpcm, angle 0 and auto on: cyan, magenta,
		/// yellow and black use the screen raster state and the preferred search mode, while the
		/// spot entry uses the default raster state.
		/// </summary>
		protected void InitScreenParams()
		{
			_screenParams.Clear();
			var ciInput = new ScreenInput();
			ciInput.Channel = ChannelType.Cyan;
			ciInput.RasterState = SptType.sptScreen;
			ciInput.Lpcm = 60.0d;
			ciInput.Angle = 0.0d;
			ciInput.Auto = true;
			ciInput.HotFolderSearchMode = HFSearchMode.SearchPreferred;
			_screenParams.Add(ciInput);
			var meInput = new ScreenInput();
			meInput.Channel = ChannelType.Magenta;
			meInput.RasterState = SptType.sptScreen;
			meInput.Lpcm = 60.0d;
			meInput.Angle = 0.0d;
			meInput.Auto = true;
			meInput.HotFolderSearchMode = HFSearchMode.SearchPreferred;
			_screenParams.Add(meInput);
			var yeInput = new ScreenInput();
			yeInput.Channel = ChannelType.Yellow;
			yeInput.RasterState = SptType.sptScreen;
			yeInput.Lpcm = 60.0d;
			yeInput.Angle = 0.0d;
			yeInput.Auto = true;
			yeInput.HotFolderSearchMode = HFSearchMode.SearchPreferred;
			_screenParams.Add(yeInput);
			var ke = new ScreenInput();
			ke.Channel = ChannelType.Black;
			ke.RasterState = SptType.sptScreen;
			ke.Lpcm = 60.0d;
			ke.Angle = 0.0d;
			ke.Auto = true;
			ke.HotFolderSearchMode = HFSearchMode.SearchPreferred;
			_screenParams.Add(ke);
			// The spot entry does not set the search mode, so it keeps whatever default
			// ScreenInput gives it.
			var spotInput = new ScreenInput();
			spotInput.Channel = ChannelType.Spotchannel;
			spotInput.RasterState = SptType.DefaultSpt;
			spotInput.Lpcm = 60.0d;
			spotInput.Angle = 0.0d;
			spotInput.Auto = true;
			_screenParams.Add(spotInput);
		}

		#endregion


		#region Nested classes

		/// <summary>
		/// One colorInfo entry of the DotProof section; the fields map to the elements noted beside
		/// them and carry no change notification of their own.
		/// </summary>
		public class ScreenInput
		{
			private bool _auto = true; //   colorInfo/auto
			private QUARORIO.BasicTypes.Types.ChannelType _channel; //   colorInfo/color
			//   colorInfo/Descreening
			private double _angle;
			/// <summary>
			/// Fresh instances start at 60 lpcm, the same value InitScreenParams sets for every
			/// default channel.
			/// </summary>
			private double _lpcm = 60.0d;
			private int _sharp;
			private SptType _rasterState;
			private HFSearchMode _hfSearchMode;


			private void Reset()
			{
				_auto = true;
				_channel = ChannelType.None;
				_angle = 0.0d;
				_lpcm = 60.0d;
				_sharp = 0;
				_rasterState = SptType.sptScreen;
				_hfSearchMode = HFSearchMode.SearchPreferred;
			}

			public bool Auto
			{
				get { return _auto; }
				set { _auto = value; }
			}

			public QUARORIO.BasicTypes.Types.ChannelType Channel
			{
				get { return _channel; }
				set { _channel = value; }
			}

			public double Angle
			{
				get { return _angle; }
				set { _angle = value; }
			}

			public double Lpcm
			{
				get { return _lpcm; }
				set { _lpcm = value; }
			}

			public int Sharp
			{
				get { return _sharp; }
				set { _sharp = value; }
			}

			public SptType RasterState
			{
				get { return _rasterState; }
				set { _rasterState = value; }
			}

			public HFSearchMode HotFolderSearchMode
			{
				get { return _hfSearchMode; }
				set { _hfSearchMode = value; }
			}
		}

		/// <summary>
		/// One file filter string; Excluded decides whether it is saved as Filter or as
		/// ExcludeFilter, and the loader rebuilds it with the matching flag.
		/// </summary>
		public class FilterItem
		{
			private bool _excluded = false;
			private string _filter = string.Empty;

			public FilterItem(string filter, bool excluded)
			{
				_filter = filter;
				_excluded = excluded;
			}

			public string Filter
			{
				get { return _filter; }
				set { _filter = value; }
			}

			public bool Excluded
			{
				get { return _excluded; }
				set { _excluded = value; }
			}
		}

		/// <summary>
		/// One accepted image type identified by a GUID; Native decides whether it is saved as a
		/// VirtualImage or an Image entry, and the loaders set it from that element name.
		/// </summary>
		public class ImageType
		{
			private Guid _id = Guid.Empty;
			private bool _native = false;

			public ImageType()
			{
			}

			public ImageType(Guid id, bool native)
			{
				_id = id;
				_native = native;
			}

			public Guid ID
			{
				get { return _id; }
				set { _id = value; }
			}
			public bool Native
			{
				get { return _native; }
				set { _native = value; }
			}
		}

		#endregion
	}
}
