/*
 * Turns a job XML document into a read-only print-job object that the print service reads through
 * the ICp05PrintJobXml interfaces. CreateFromXml runs XmlSerializer over the whole document, which
 * fills the nested image, strip, page and settings types. Each Printer element is read by its own
 * ReadXml, which keeps the raw XML and reads fields by XPath. CreateFromXml then turns the XML
 * fragments saved on the first printer into hardware, caliset, file-out, advanced-paper and
 * multi-layer objects. Most typed values exposed through the interfaces come from that second
 * step, so objects built any other way leave them unset.
 */
namespace QUARORIO.PrnService.Common.CpAction
{
	using System;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Serialization;
	using System.Globalization;
	using System.Collections.Generic;
	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Common.CpAction;
	using QUARORIO.CPTypes;

	using QUARORIO.BasicTypes.Types;
    using QUARORIO.CPTypes.Types;
    using QUARORIO.CPTypes.Classes;
	using QUARORIO.BasicTypes.States;
	using QUARORIO.Tools.XML;
	using QUARORIO.PrnShared.Api.Capabilities;
	using QUARORIO.PrnShared.Common.Serialization;

	/// <summary>
	/// Root type for the serializer: the job document's element is read into this class, and each
	/// serialized array shares its backing field with the matching read-only interface getter.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "JobXML")]
	public class Cp05PrintJobDeserialized : ICp05PrintJobXml
	{
		#region Helper Implementations
		/// <summary>
		/// Printer settings read by hand rather than by XmlSerializer. ReadXml fills the inherited
		/// Cp05PrintJobXmlHwSettings members, and some of those members are raw XML fragments that
		/// CreateFromXml parses later.
		/// </summary>
		public class Printer : Cp05PrintJobXmlHwSettings, IXmlSerializable
		{
			/// <summary>
			/// Returning null from GetSchema is the usual IXmlSerializable convention.
			/// </summary>
			public XmlSchema GetSchema() { return null; }

			/// <summary>
			/// Custom deserializer
			/// </summary>
			/// <param name="reader">The stream to get the data from.</param>
			public void ReadXml(XmlReader reader)
			{

				// ReadOuterXml consumes the whole Printer element with its children and moves the
				// reader past it, which the serializer needs before it can go on to the next
				// sibling. The raw text is also kept.
				this.PrinterXmlUnparsed = reader.ReadOuterXml();

				// Parsing the captured text again gives a document whose root is the Printer
				// element, so every XPath below is relative to that element.
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(this.PrinterXmlUnparsed);

				// Name is required: if the node is missing, InnerText on null throws
				// NullReferenceException. The same holds for every SelectSingleNode(...).InnerText
				// or .OuterXml call below that is not wrapped in GetInnerTextOrNull.
				this.PrinterName = doc.DocumentElement.SelectSingleNode("Name").InnerText;

				// A single resolution value is stored on both axes, read with the invariant
				// culture, so "720.5" always parses with a dot.
				this.ProcessResolution = new Resolution();
				ProcessResolution.Vertical = ProcessResolution.Horizontal = 
                    Convert.ToDouble(doc.DocumentElement.SelectSingleNode("Settings/Resolution").InnerText,
                    CultureInfo.InvariantCulture);

				// The unit element's text must match this exact fixed string for dpi. Any other
				// text, including different letter case, gives ppm.
				ProcessResolution.unit = 
                    doc.DocumentElement.SelectSingleNode("Settings/ResolutionUnit").InnerText == "7075B751-7EE7-49FA-8AC1-9C8B120DDBC7" ? 
                    Resolution.Units.dpi : 
                    Resolution.Units.ppm;

                #region PrintMode
                // PrintMode is optional and stays Guid.Empty when the node is absent. If the node
                // is present, its text must be a valid Guid, or the Guid constructor throws
                // FormatException.
                PrintMode = Guid.Empty;
				XmlNode printMode = doc.DocumentElement.SelectSingleNode("Settings/PrinterSpecifics/PrintMode");

				if (printMode != null)
				{
					PrintMode = new Guid(printMode.InnerText);
				}

                #endregion

                // The PrinterCal element is required, even though its text may be empty.
                PrinterCaliFileName = doc.DocumentElement.SelectSingleNode("Extra/PrinterCal").InnerText;

				// The ProofStyle element must exist. Unparsable text falls back to 1. For example,
				// "3" gives (ProofType)3, while "abc" leaves proofValue at 1. The integer is cast
				// without checking that it matches a defined member.
				int proofStyle = 0;
                int proofValue = 1;
                if (Int32.TryParse(doc.DocumentElement.SelectSingleNode("Extra/ProofStyle").InnerText, out proofStyle))
                {
                    proofValue = proofStyle;
                }
                ProofStyle = (ProofType)proofValue;

                // PaperPath is optional, and a missing node falls back to the fixed text
                // "PrinterDefault".
                PaperPath = GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/PaperPath"));
				if (PaperPath == null)
				{
					PaperPath = "PrinterDefault";
				}

				// A missing PaperOrientation node falls back to "Portrait".
				PaperOrientation = GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/PaperOrientation"));
				if (PaperOrientation == null)
				{
					PaperOrientation = "Portrait";
				}

				// A missing node gives null, and Convert.ToBoolean(null) is false. Text present
				// must be "True" or "False" in any letter case, or a FormatException is thrown.
				HorzBorderless = Convert.ToBoolean(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/HorzBorderless")));
				VerticalBorderless = Convert.ToBoolean(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/VerticalBorderless")));
				// The hardware-settings subtree is kept as XML and turned into an object in
				// CreateFromXml. This node is required.
				HwJobSettingsXml = doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/InterfaceSerializerOfIcpPrintJobHwSettings").OuterXml;

				#region Maintenance
				// Maintenance values are optional. A missing node yields false or 0, because
				// Convert.ToBoolean and Convert.ToInt32 return their default for null.
				NozzlePattern2 = Convert.ToBoolean(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/Maintenance/NozzlePattern2")), CultureInfo.InvariantCulture);

				// The element is NozzleTestFrequency while the property is NozzleCheckFrequency,
				// and the element CheckAndCleanFrequency feeds CleanHeadsFrequency.
				NozzleCheckFrequency = Convert.ToInt32(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/Maintenance/NozzleTestFrequency")), CultureInfo.InvariantCulture);

				CleanHeadsFrequency = Convert.ToInt32(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/Maintenance/CheckAndCleanFrequency")), CultureInfo.InvariantCulture);
				#endregion Maintenance

				// The caliset subtree sits under Settings, not Extra. It is kept as XML and turned
				// into the single caliset entry in CreateFromXml.
				HwCalisetSettingsXml = doc.DocumentElement.SelectSingleNode("Settings/PrinterSpecifics/InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings").OuterXml;

				// Paper name and size are required. Width and height are read in whatever unit the
				// document uses and are scaled at the end of ReadXml.
				PaperName = doc.DocumentElement.SelectSingleNode("Paper/Type/Name").InnerText;
				PaperSizeWidth = Convert.ToDouble(doc.DocumentElement.SelectSingleNode("Paper/Size/Width").InnerText, CultureInfo.InvariantCulture);
				PaperSizeHeight = Convert.ToDouble(doc.DocumentElement.SelectSingleNode("Paper/Size/Height").InnerText, CultureInfo.InvariantCulture);

				// At least one of HasSheet and HasRoll must be true. If both are false, reading
				// stops here with an exception, so none of the later fields are set.
				if (!Convert.ToBoolean(doc.DocumentElement.SelectSingleNode("Type/HasSheet").InnerText, CultureInfo.InvariantCulture) &&
					!Convert.ToBoolean(doc.DocumentElement.SelectSingleNode("Type/HasRoll").InnerText, CultureInfo.InvariantCulture))
				{
					throw new Exception("The printer type does not have neither sheet nor roll.");
				}

				SheetMarginLeft = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMarginLeft")), CultureInfo.InvariantCulture);
				SheetMarginRight = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMarginRight")), CultureInfo.InvariantCulture);
				SheetMarginTop = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMarginTop")), CultureInfo.InvariantCulture);
				SheetMarginBottom = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMarginBottom")), CultureInfo.InvariantCulture);
				SheetMaxWidth = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMaxWidth")), CultureInfo.InvariantCulture);
				SheetMaxHeight = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/SheetMaxHeight")), CultureInfo.InvariantCulture);

				RollMarginLeft = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/RollMarginLeft")), CultureInfo.InvariantCulture);
				RollMarginRight = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/RollMarginRight")), CultureInfo.InvariantCulture);
				RollMarginTop = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/RollMarginTop")), CultureInfo.InvariantCulture);
				RollMarginBottom = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/RollMarginBottom")), CultureInfo.InvariantCulture);
				RollMaxWidth = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/RollMaxWidth")), CultureInfo.InvariantCulture);

				BorderlessMarginLeft = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/BorderlessMarginLeft")), CultureInfo.InvariantCulture);
				BorderlessMarginRight = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/BorderlessMarginRight")), CultureInfo.InvariantCulture);
				BorderlessMarginTop = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/BorderlessMarginTop")), CultureInfo.InvariantCulture);
				BorderlessMarginBottom = Convert.ToDouble(GetInnerTextOrNull(doc.DocumentElement.SelectSingleNode("Type/BorderlessMarginBottom")), CultureInfo.InvariantCulture);

				// Roll and UserDefined are required and must hold boolean text.
				Roll = Convert.ToBoolean(doc.DocumentElement.SelectSingleNode("Paper/Size/Roll").InnerText, CultureInfo.InvariantCulture);
				UserDefined = Convert.ToBoolean(doc.DocumentElement.SelectSingleNode("Paper/Size/UserDefined").InnerText, CultureInfo.InvariantCulture);
				// The file-out simulation subtree is required and is kept as XML for
				// CreateFromXml.
				FileOutSimulationXml = doc.DocumentElement.SelectSingleNode("Extra/PrinterSpecifics/FileOutSimulation").OuterXml;

				// LayerJobs is optional. Without it, LayerJobsXml is not assigned here.
				XmlNode layerJobs = doc.DocumentElement.SelectSingleNode("LayerJobs");
				if (layerJobs != null)
				{
					LayerJobsXml = layerJobs.OuterXml;
				}

				// The AdvancedPaperType element must exist. Empty text leaves AdvancedPaperXml
				// unassigned, and CreateFromXml then checks the deserialized result for null.
				string APTypeString = doc.DocumentElement.SelectSingleNode("Paper/AdvancedPaperType").InnerText;
				if (!String.IsNullOrEmpty(APTypeString))
				{
                    // Type is in format "AssemblyName,TypeName". To retain backwards compatibility, we need to
                    // have a <InterfaceSerializerOfIcpAdvancedPaper> element with an assembly attribute
                    // referring to the assembly (QUARORIO.PrnShared).
                    string assemblyName = "QUARORIO.PrnShared";
                    // For example, type text "Asm.Paper,Asm" gives an opening tag with
                    // assembly="QUARORIO.PrnShared" and type="Asm.Paper,Asm". The AdvancedPaper
                    // children are then inserted unchanged, followed by the closing tag. The type
                    // text is not escaped, so it must not contain quotes or other markup
                    // characters.
                    this.AdvancedPaperXml = string.Format("<InterfaceSerializerOfIcpAdvancedPaper assembly=\"{0}\" type=\"{1}\">", assemblyName, APTypeString);
                    this.AdvancedPaperXml += doc.DocumentElement.SelectSingleNode("Paper/AdvancedPaper").InnerXml;
                    this.AdvancedPaperXml += "</InterfaceSerializerOfIcpAdvancedPaper>";
                }

				// HOTFIX cc2.4 doesn't transfer paper size in mm, so we have to do the conversion.
				if (doc.DocumentElement.SelectSingleNode("Paper/Size/Unit/ID").InnerText != "316a57fc-eb02-4396-b56a-c7ece96b9617")
				{
					// This runs last, after both values have been read. For example, a width of 24
					// becomes 609.6 and a height of 36 becomes 914.4. When the unit ID equals the
					// fixed string, the values are kept as read.
					this.PaperSizeWidth = PaperSizeWidth * 25.4;
					this.PaperSizeHeight = PaperSizeHeight * 25.4;
				}
			}

			/// <summary>
			/// Maps a missing node to null, so the Convert calls above can apply their defaults
			/// instead of failing on InnerText.
			/// </summary>
			private static String GetInnerTextOrNull(XmlNode n)
			{
				if (n == null)
				{
					return null;
				}
				return n.InnerText;
			}

			/// <summary>
			/// The job is only ever read, never written back. Serializing a Printer throws.
			/// </summary>
			public void WriteXml(XmlWriter writer)
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Helper class to store settings of the job.
		/// </summary>
		public class JobSettingsHelperClass
		{
			/// <summary>
			/// XmlSerializer fills these fields from child elements with the same names. JobName,
			/// JobNumber, JobCopies and Purpose on the outer class read them back.
			/// </summary>
			public String jobName;
			public Int32 copies;
			public PrintJobPurpose purpose;
			public String jobNumber;
		}

		/// <summary>
		/// Contains all strips which this class shows
		/// </summary>
		public class CpJobStrip : IcpJobStrip
		{
			/// <summary>
			/// One array backs both the serializer-facing StripsSerialized and the read-only
			/// interface Strips, so both always see the same strips.
			/// </summary>
			private CpImage.CpStrip[] _strips = null;

			/// <summary>
			/// The strip collection of this job strip.
			/// </summary>
			[XmlElement(ElementName = "Strip")]
			public CpImage.CpStrip[] StripsSerialized { get { return this._strips; } set { this._strips = value; } }

            /// <summary>
            /// The strip collection of this job strip.
            /// </summary>
            [XmlIgnore]
            public IcpStrip[] Strips { get { return this._strips; } }

			/// <summary>
			/// The color managment
			/// </summary>
			[XmlElement(ElementName = "ColorProcessStandard")]
			public CpImage.CpColorManagement ColorManagement;

			/// <summary>
			/// A list of channels
			/// </summary>
			[XmlElement]
			public CpImage.CpChannel[] Channels;

			/// <summary>
			/// MX takes precedence: if MX is in use, its Contone is returned even when MXN is also
			/// in use. If neither is in use, the result is String.Empty.
			/// </summary>
			[XmlIgnore]
			public String ContoneProfile
			{
				get
				{
					if (this.ColorManagement.MX.InUse)
					{
						return this.ColorManagement.MX.Contone;
					}
					else if (this.ColorManagement.MXN.InUse)
					{
						return this.ColorManagement.MXN.Contone;
					}
					else
					{
						return String.Empty;
					}
				}
			}

			/// <summary>
			/// Uses the same MX-then-MXN selection as ContoneProfile, applied to DotProof.
			/// </summary>
			[XmlIgnore]
			public String DotProofProfile
			{
				get
				{
					if (this.ColorManagement.MX.InUse)
					{
						return this.ColorManagement.MX.DotProof;
					}
					else if (this.ColorManagement.MXN.InUse)
					{
						return this.ColorManagement.MXN.DotProof;
					}
					else
					{
						return String.Empty;
					}
				}
			}

            /// <summary>
            /// Builds one XML fragment per spot colour, in two passes. All synthesized Multi ICC
            /// entries come first, followed by the channels that already carry a Spotcolor element.
            /// </summary>
            [XmlIgnore]
            public String[] SpotColors
            {
                get
                {
                    List<String> spotColors = new List<string>();
                    // Enabled channels with no Spotcolor whose name starts with "Multi ICC:" get a
                    // fragment built from channel fields. StartsWith uses the current culture
                    // here.
                    Array.ForEach<CpImage.CpChannel>(
                        Array.FindAll(Channels, ch => ch.Spotcolor == null && ch.channelName.StartsWith("Multi ICC:") && ch.Enabled),
                        s => 
                        {
                            // Values are concatenated into the markup unescaped. A channel name
                            // such as "Multi ICC: Red" becomes the colorName text verbatim.
                            spotColors.Add("<Spotcolor>" +
                                "<channelId>" + s.idChannel + "</channelId>" +
                                "<channelColor>" + s.color + "</channelColor>" +
                                "<colorName>" + s.channelName + "</colorName>" +
                                "</Spotcolor>");
                        });
                    // Enabled channels with a Spotcolor reuse its captured XML. Disabled channels
                    // appear in neither pass.
                    Array.ForEach<CpImage.CpChannel>(
                        Array.FindAll(Channels, ch => ch.Spotcolor != null && ch.Enabled),
                        s => 
                        {
                            // The stored fragment is parsed again so that channelId and
                            // channelColor can be appended as the last children of its root
                            // element. The original element name and children are kept.
                            XmlDocument xmldoc = new XmlDocument();
                            xmldoc.LoadXml(s.Spotcolor.OuterXml);

                            XmlNode child = xmldoc.CreateNode(XmlNodeType.Element, "channelId", "");
                            child.InnerText = s.idChannel;
                            xmldoc.DocumentElement.AppendChild(child);

                            child = xmldoc.CreateNode(XmlNodeType.Element, "channelColor", "");
                            child.InnerText = s.color;
                            xmldoc.DocumentElement.AppendChild(child);

                            spotColors.Add(xmldoc.OuterXml);
                        });
                    return spotColors.ToArray();
                }
            }

            /// <summary>
            /// Returns the index channel definition of this strip.
            /// </summary>
            [XmlIgnore]
            public IndexChannelDefinition IndexChannelDefinition { get { return this.IndexChannel; } }

			/// <summary>
			/// A index channel
			/// </summary>
			[XmlElement]
			public IndexChannelDefinition IndexChannel;
		}

		/// <summary>
		/// Image entry of the job. Its channel and colour-management data mirror CpJobStrip, but
		/// SpotColors here returns the stored fragments without the added channel elements.
		/// </summary>
		public class CpImage : IcpImage
		{
			#region Image
			private Guid _id;
			private Guid _stdid;
			private String _marketingText;
			private Boolean _isQUARORIOQuality;
			private String _pciString;
			/// <summary>
			/// Shared by StripsSerialized and the interface Strips, the same way as in CpJobStrip.
			/// </summary>
			private CpImage.CpStrip[] _strips = null;

			[XmlElement(ElementName = "Strip")]
			public CpImage.CpStrip[] StripsSerialized { get { return this._strips; } set { this._strips = value; } }

            [XmlElement(ElementName = "idImage")]
			public Guid Id { get { return _id; } set { _id = value; } }

			/// <summary>
			/// Without an XmlElement name this maps from an element called ColorManagement, while
			/// CpJobStrip reads the same type from ColorProcessStandard.
			/// </summary>
			public CpImage.CpColorManagement ColorManagement;

			[XmlElement]
			public CpImage.CpChannel[] Channels;

			[XmlElement]
			public Guid StandardID { get { return _stdid; } set { _stdid = value; } }

			/// <summary>
			/// Prefers MX over MXN, falling back to String.Empty, exactly as in CpJobStrip.
			/// </summary>
			[XmlIgnore]
			public String ContoneProfile
			{
				get
				{
					if (this.ColorManagement.MX.InUse)
					{
						return this.ColorManagement.MX.Contone;
					}
					else if (this.ColorManagement.MXN.InUse)
					{
						return this.ColorManagement.MXN.Contone;
					}
					else
					{
						return String.Empty;
					}
				}
			}

			/// <summary>
			/// Same MX-then-MXN choice, for DotProof.
			/// </summary>
			[XmlIgnore]
			public String DotProofProfile
			{
				get
				{
					if (this.ColorManagement.MX.InUse)
					{
						return this.ColorManagement.MX.DotProof;
					}
					else if (this.ColorManagement.MXN.InUse)
					{
						return this.ColorManagement.MXN.DotProof;
					}
					else
					{
						return String.Empty;
					}
				}
			}

			[XmlElement]
			public String PCILabelMarketingText { get { return _marketingText; } set { _marketingText = value; } }

			[XmlElement]
			public Boolean IsQUARORIOQuality { get { return _isQUARORIOQuality; } set { _isQUARORIOQuality = value; } }

			[XmlElement]
			public String PCIConformanceLevelString { get { return _pciString; } set { _pciString = value; } }

			/// <summary>
			/// Includes disabled channels too. Each entry is the raw captured Spotcolor XML, so no
			/// channelId or channelColor is added.
			/// </summary>
			[XmlIgnore]
			public String[] SpotColors { get { return Array.ConvertAll<CpImage.CpChannel, String>(Array.FindAll(Channels, ch => ch.Spotcolor != null), s => s.Spotcolor.OuterXml); } }

			/// <summary>
			/// Same as SpotColors but only for channels whose enabled flag is true.
			/// </summary>
			[XmlIgnore]
			public String[] EnabledSpotColorChannels { get { return Array.ConvertAll<CpImage.CpChannel, String>(Array.FindAll(Channels, ch => ch.Spotcolor != null && ch.Enabled), s => s.Spotcolor.OuterXml); } }

            [XmlIgnore]
            public IcpStrip[] Strips { get { return this._strips; } }

			#region ColorManagement
			/// <summary>
			/// Holds two alternative profile sets. Each carries its own InUse flag, which the
			/// profile getters test in MX-then-MXN order.
			/// </summary>
			public class CpColorManagement
			{
				public CpMX MX;

				public CpMXN MXN;

				#region Helper Implementations
				public class CpMX
				{
					public String Contone;

					public String DotProof;

					public Boolean InUse;
				}

				public class CpMXN
				{
					public String Contone;

					public String DotProof;

					public Boolean InUse;
				}

				#endregion
			}

			#endregion

			#region Channels

			/// <summary>
			/// Element names are case-sensitive: the flag is read from lowercase "enabled", and the
			/// other fields use their field names as element names.
			/// </summary>
			public class CpChannel
			{
				[XmlElement]
				public CpSpotColor Spotcolor;
				[XmlElement]
				public String idChannel;
				[XmlElement]
				public String color;
				[XmlElement]
				public String channelName;
				[XmlElement(ElementName = "enabled")]
				public Boolean Enabled;
			}

			#endregion

			#region Params

			public class CpParams
			{
				public CpImage.CpPreview Preview;
			}

			/// <summary>
			/// The filter is exposed to the print service through IcpMeasureParams, via
			/// CpStrip.MeasureParameter.
			/// </summary>
			public class CpMeasureParams : IcpMeasureParams
			{
				private StandardProofControlFilter _preferedSoftwareFilter;
				public StandardProofControlFilter PreferedSoftwareFilter
				{
					get { return _preferedSoftwareFilter; }
					set { _preferedSoftwareFilter = value; }
				}
			}

			/// <summary>
			/// CpPreview and CpPreviewImages exist to mirror the nesting Params/Preview/Images,
			/// which is where a strip's channels and index channel are found.
			/// </summary>
			public class CpPreview
			{
				public CpPreviewImages Images;
			}

			public class CpPreviewImages
			{
				[XmlElement]
				public CpImage.CpChannel[] Channels;
				[XmlElement]
				public IndexChannelDefinition IndexChannel;
			}

			#endregion

			#endregion

			#region Strip
			/// <summary>
			/// Strip entry, shared by images and job strips. Unlike those, it reads its channels
			/// and index channel from Params.Preview.Images.
			/// </summary>
			public class CpStrip : IcpStrip
			{
				private Guid _id;

				[XmlElement(ElementName = "ID")]
				public Guid Id { get { return _id; } set { _id = value; } }

				public CpImage.CpParams Params;

				public CpImage.CpMeasureParams MeasureParams;

				[XmlIgnore]
				public IcpMeasureParams MeasureParameter { get { return MeasureParams; } }

				[XmlIgnore]
				public String[] SpotColors
				{
					// Builds the same fragments in the same order as CpJobStrip.SpotColors, taking
					// the channels from Params.Preview.Images.Channels.
					get
					{
						List<String> spotColors = new List<string>();
						Array.ForEach<CpImage.CpChannel>(
							Array.FindAll(Params.Preview.Images.Channels, ch => ch.Spotcolor == null && ch.channelName.StartsWith("Multi ICC:") && ch.Enabled),
							s => 
							{
								spotColors.Add("<Spotcolor>" +
									"<channelId>" + s.idChannel + "</channelId>" +
									"<channelColor>" + s.color + "</channelColor>" +
									"<colorName>" + s.channelName + "</colorName>" +
									"</Spotcolor>");
							});
						Array.ForEach<CpImage.CpChannel>(
							Array.FindAll(Params.Preview.Images.Channels, ch => ch.Spotcolor != null && ch.Enabled),
							s => 
							{
								XmlDocument xmldoc = new XmlDocument();
								xmldoc.LoadXml(s.Spotcolor.OuterXml);

								XmlNode child = xmldoc.CreateNode(XmlNodeType.Element, "channelId", "");
								child.InnerText = s.idChannel;
								xmldoc.DocumentElement.AppendChild(child);

								child = xmldoc.CreateNode(XmlNodeType.Element, "channelColor", "");
								child.InnerText = s.color;
								xmldoc.DocumentElement.AppendChild(child);

								spotColors.Add(xmldoc.OuterXml);
							});
						return spotColors.ToArray();
					}
				}

				[XmlIgnore]
				public IndexChannelDefinition IndexChannelDefinition
				{
					get
					{
						// Walks the chain Params, Preview, Images, IndexChannel and returns null
						// if any link is missing.
						if (this.Params != null && this.Params.Preview != null && this.Params.Preview.Images != null && this.Params.Preview.Images.IndexChannel != null)
						{
							return this.Params.Preview.Images.IndexChannel;
						}

						return null;
					}
				}
			}
			#endregion

			#region Serializer implementation
			/// <summary>
			/// Keeps a Spotcolor element as raw XML, so the SpotColors getters can return it or
			/// parse it again and extend it.
			/// </summary>
			public class CpSpotColor : IXmlSerializable
			{
				public String OuterXml;

				public void ReadXml(XmlReader reader)
				{
					// Consumes the whole element and advances the reader, as the serializer
					// requires.
					this.OuterXml = reader.ReadOuterXml();
				}

				public void WriteXml(XmlWriter writer)
				{

				}

				public XmlSchema GetSchema()
				{
					return null;
				}
			}

			#endregion
		}
		#endregion

		#region Data
		/// <summary>
		/// The serializer reads and writes through these properties. The interface getters Images,
		/// JobStrips and Pages return the same arrays.
		/// </summary>
		[XmlElement(ElementName = "Images")]
		public CpImage[] ImageSerialized { get { return this._images; } set { this._images = value; } }

		[XmlElement(ElementName = "JobStrip")]
		public CpJobStrip[] JobStripsSerialized { get { return this._jobStrips; } set { this._jobStrips = value; } }

		[XmlElement]
		public CpPage[] Pages { get { return this._pages; } set { this._pages = value; } }

		/// <summary>
		/// Every Printer element is read, but CreateFromXml and SpreadHwSettings only use index 0,
		/// so at least one printer is required.
		/// </summary>
		public Printer[] Printers;

		public JobSettingsHelperClass Settings;

	  public CpCutJob CuttingCombinedData;

		[XmlElement(ElementName = "MeasureJob")] public CpMeasureJob MeasurementJob;

		private LengthUnit _usedUnit;

		/// <summary>
		/// Setting parses the name with ignoreCase true, and an unknown name throws
		/// ArgumentException. Getting returns the enum member's name, and Enum.GetName returns null
		/// for a value with no named member.
		/// </summary>
		public string usedUnit { get { return System.Enum.GetName(typeof(LengthUnit), _usedUnit); } set { _usedUnit = (LengthUnit)System.Enum.Parse(typeof(LengthUnit), value, true); } }

		private CpImage[] _images = null;

		private CpJobStrip[] _jobStrips = null;

		private CpPage[] _pages = null;
		#endregion

		[XmlIgnore]
		IcpPage[] ICp05PrintJobXml.Pages { get { return this._pages; } }

		/// <summary>
		/// Exposes the first printer's hand-read settings directly, so its fields such as the paper
		/// size already hold the values scaled in ReadXml.
		/// </summary>
		[XmlIgnore]
		public Cp05PrintJobXmlHwSettings SpreadHwSettings { get { return this.Printers[0]; } }

		#region Deserialize Implementation

		[XmlIgnore]
		public String JobXmlUnparsed { get { return this._jobXmlUnparsed; } }

		[XmlIgnore]
		public IcpPrintJobHwSettings HwSettings { get { return this._hwSettings; } }

		[XmlIgnore]
		public IcpPrintJobPageCalisetHwSettings[] CalisetHwSettings { get { return this._hwCaliset; } }

		/// <summary>
		/// These four read from Settings, so they need the Settings element to have been
		/// deserialized.
		/// </summary>
		[XmlIgnore]
		public String JobName { get { return this.Settings.jobName; } }

		[XmlIgnore]
		public String JobNumber { get { return this.Settings.jobNumber; } }

		[XmlIgnore]
		public Int32 JobCopies { get { return this.Settings.copies; } }

		[XmlIgnore]
		public PrintJobPurpose Purpose { get { return this.Settings.purpose; } }

		/// <summary>
		/// These three fields are assigned only in CreateFromXml, so they stay null on instances
		/// deserialized any other way.
		/// </summary>
		private String _jobXmlUnparsed;

		private IcpPrintJobHwSettings _hwSettings;

		private IcpPrintJobPageCalisetHwSettings[] _hwCaliset;
		#endregion

		#region FileOut + AdvancedPaper support

		private IcpFileOutSimulation _fileOutSettings;
		private IcpAdvancedPaper _advancedPaper;

		[XmlIgnore]
		public IcpFileOutSimulation FileOutSettings { get { return this._fileOutSettings; } }
		[XmlIgnore]
		public IcpAdvancedPaper AdvancedPaper { get { return this._advancedPaper; } }
		[XmlIgnore]
		public LengthUnit PageSizeUnit { get { return this._usedUnit; } }
		#endregion

		#region ServiceClass
		[XmlIgnore]
		public IcpCutJob CutJob { get { return CuttingCombinedData; } }

		[XmlIgnore]
		public IcpMeasureJob MeasureJob { get { return MeasurementJob; } }

		[XmlIgnore]
		public IcpImage[] Images { get { return this._images; } }

		[XmlIgnore]
		public IcpJobStrip[] JobStrips { get { return this._jobStrips; } }

		[XmlIgnore]
		public IcpMultiLayer MultiLayer
		{
			get
			{
				// Created lazily and cached, so callers always get an object. The first call after
				// a null field creates an empty CpMultiLayer and keeps it.
				if (this._multiLayer == null)
				{
					this._multiLayer = new CpMultiLayer();
				}

				return this._multiLayer;
			}
		}

		private IcpMultiLayer _multiLayer;

		#endregion

		#region Static Methods
		/// <summary>
		/// Creates an Cp05PrintJobDeserialized object from xml.
		/// </summary>
		/// <param name="jobXml4Printimage"></param>
		/// <returns></returns>
		public static Cp05PrintJobDeserialized CreateFromXml(String jobXml4Printimage)
		{
			// Deserializing the whole document first runs Printer.ReadXml, which captures the XML
			// fragments that the following steps read from Printers[0].
			Cp05PrintJobDeserialized slave = Helper.XmlFragment2Object<Cp05PrintJobDeserialized>(jobXml4Printimage);
			slave._jobXmlUnparsed = jobXml4Printimage;

			InterfaceSerializerOfIcpPrintJobHwSettings printJobHwSettings =
				Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobHwSettings>(slave.Printers[0].HwJobSettingsXml);
			// The typed hardware settings are the Node held by the wrapper that was parsed from
			// the first printer's fragment.
			slave._hwSettings = printJobHwSettings.Node;

			// Only one caliset entry is ever produced, taken from the first printer.
			slave._hwCaliset = new IcpPrintJobPageCalisetHwSettings[1];

			InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings printJobPageCalisetHwSettings =
				Helper.XmlFragment2Object<InterfaceSerializerOfIcpPrintJobPageCalisetHwSettings>(slave.Printers[0].HwCalisetSettingsXml);
			slave._hwCaliset[0] = printJobPageCalisetHwSettings.Node;

			slave._fileOutSettings = Helper.XmlFragment2Object<CpFileOutSimulation>(slave.Printers[0].FileOutSimulationXml);

			var ns = Helper.XmlFragment2Object<InterfaceSerializerOfIcpAdvancedPaper>(slave.Printers[0].AdvancedPaperXml);
			// Missing or empty advanced-paper data leaves AdvancedPaper null rather than failing
			// here.
			slave._advancedPaper = ns != null ? ns.Node : null;

			// Whatever this returns is stored directly, and the MultiLayer getter replaces a null
			// result with an empty instance on first access.
			slave._multiLayer = Helper.XmlFragment2Object<CpMultiLayer>(slave.Printers[0].LayerJobsXml);

			return slave;
		}

		#endregion
	}
}
