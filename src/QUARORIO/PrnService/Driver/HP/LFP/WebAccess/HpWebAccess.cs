/*
 * Declares XmlSerializer mappings for two XML documents: a printer status tree rooted at a
 * Printer_Status element, and a job accounting list made of ACCOUNTING_INFO elements. No logic
 * runs here. XmlSerializer reads the attributes by reflection, matches element and attribute names
 * case-sensitively, and fills each property from the node its attribute names. Nested classes are
 * reached only through their parent's properties, so a class's own XmlRoot name matters only when
 * that class is handed to the serializer as the root type. Each property here is either a string
 * or another mapped class, so numbers, units, flags and dates arrive as raw text for callers to
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
namespace QUARORIO.PrnService.Driver.HP.LFP.WebAccess
{
	/// <summary>
	/// Reads one element in two ways: the value attribute goes to Value and the character content
	/// goes to Text. So &lt;Installation_Date value="a"&gt;b&lt;/Installation_Date&gt; gives Value
	/// "a" and Text "b". A missing attribute leaves Value null.
	/// </summary>
	[XmlRoot(ElementName="Installation_Date", IsNullable = true)]
	public class InstallationDate {
		[XmlAttribute(AttributeName="value")]
		public string Value { get; set; }
		[XmlText]
		public string Text { get; set; }
	}

	/// <summary>
	/// Describes one cartridge entry, which repeats under Cartridges. Id, Color and label are
	/// attributes and the rest are child elements. Text picks up any loose character data directly
	/// inside the Cartridge element, not inside its children, so this is a mixed-content mapping.
	/// </summary>
	[XmlRoot(ElementName="Cartridge")]
	public class Cartridge {
		[XmlElement(ElementName="Status", IsNullable = true)]
		public Status1 Status { get; set; }

/// <summary>
/// IsNullable only changes writing. A null property is written as an empty element marked xsi:nil
/// instead of being left out. On reading, a nil element and a missing element both leave the
/// property null.
/// </summary>
[XmlElement(ElementName="Service_Code", IsNullable = true)]
		public string ServiceCode { get; set; }

[XmlElement(ElementName="Product_Number", IsNullable = true)]
		public string ProductNumber { get; set; }

[XmlElement(ElementName="Product_Name", IsNullable = true)]
		public string ProductName { get; set; }

[XmlElement(ElementName="Serial_Number", IsNullable = true)]
		public string SerialNumber { get; set; }

[XmlElement(ElementName="Manufacturer", IsNullable = true)]
		public string Manufacturer { get; set; }

[XmlElement(ElementName="Capacity", IsNullable = true)]
		public string Capacity { get; set; }

/// <summary>
/// InkLevel holds only the text of the amount, and its unit sits in InkUnits. Both have to be read
/// together before the level means anything.
/// </summary>
[XmlElement(ElementName="Ink_Level", IsNullable = true)]
		public string InkLevel { get; set; }

[XmlElement(ElementName="Ink_Units", IsNullable = true)]
		public string InkUnits { get; set; }

/// <summary>
/// Consumed ink is split the same way, with the amount in InkConsumed and the unit in
/// InkConsumedUnits. Nothing here compares it with Ink_Units.
/// </summary>
[XmlElement(ElementName="Ink_Consumed", IsNullable = true)]
		public string InkConsumed { get; set; }

[XmlElement(ElementName="Ink_Consumed_Units", IsNullable = true)]
		public string InkConsumedUnits { get; set; }

[XmlElement(ElementName="NonHP_Ink_Used", IsNullable = true)]
		public string NonHPInkUsed { get; set; }

[XmlElement(ElementName="Installation_Date", IsNullable = true)]
		public InstallationDate InstallationDate { get; set; }

[XmlElement(ElementName="Warranty_Expiration_Date", IsNullable = true)]
		public WarrantyExpirationDate WarrantyExpirationDate { get; set; }

[XmlElement(ElementName="Expiration_Date", IsNullable = true)]
		public ExpirationDate ExpirationDate { get; set; }

[XmlElement(ElementName="Warranty_Status", IsNullable = true)]
		public string WarrantyStatus { get; set; }

/// <summary>
/// Attribute names are case-sensitive. This one is Id while the label attribute is lower-case, so
/// an element that carries id or Label leaves these properties null.
/// </summary>
[XmlAttribute(AttributeName="Id")]
		public string Id { get; set; }

[XmlAttribute(AttributeName="Color")]
		public string Color { get; set; }

[XmlAttribute(AttributeName="label")]
		public string Label { get; set; }

/// <summary>
/// Collects text that sits directly inside Cartridge among its child elements. Text inside a child
/// element never lands here.
/// </summary>
[XmlText]
		public string Text { get; set; }
	}

	[XmlRoot(ElementName="Cartridges", IsNullable = true)]
	public class Cartridges {
		/// <summary>
		/// XmlElement on a list means there is no extra wrapper: each Cartridge child becomes one
		/// list item, in document order. A child marked xsi:nil becomes a null item, so loops over
		/// this list must allow for nulls.
		/// </summary>
		[XmlElement(ElementName="Cartridge", IsNullable = true)]
		public List<Cartridge> Cartridge { get; set; }
	}

	/// <summary>
	/// Unlike Media, the path name is carried in a Value child element rather than an attribute, so
	/// the XML reads &lt;PaperPath_Name&gt;&lt;Value&gt;…&lt;/Value&gt;&lt;/PaperPath_Name&gt;.
	/// </summary>
	[XmlRoot(ElementName="PaperPath_Name", IsNullable = true)]
	public class PaperPathName {
		[XmlElement(ElementName="Value", IsNullable = true)]
		public string Value { get; set; }
	}

	[XmlRoot(ElementName="Paper_Status", IsNullable = true)]
	public class PaperStatus {
		[XmlElement(ElementName="Id", IsNullable = true)]
		public string Id { get; set; }

[XmlElement(ElementName="Description", IsNullable = true)]
		public string Description { get; set; }
	}

	/// <summary>
	/// Maps only the two attributes. Any text or children inside a Media element have no property
	/// and are skipped when read.
	/// </summary>
	[XmlRoot(ElementName="Media", IsNullable = true)]
	public class Media {
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }

[XmlAttribute(AttributeName="mediumId")]
		public string MediumId { get; set; }
	}

	/// <summary>
	/// Adds one more level of nesting, so the selected medium is reached as
	/// PaperPath.MediaTypeSelected.Media, and any step of that chain can be null.
	/// </summary>
	[XmlRoot(ElementName="Media_Type_Selected", IsNullable = true)]
	public class MediaTypeSelected {
		[XmlElement(ElementName="Media", IsNullable = true)]
		public Media Media { get; set; }
	}

	[XmlRoot(ElementName="PaperPath", IsNullable = true)]
	public class PaperPath {
		[XmlElement(ElementName="PaperPath_Name", IsNullable = true)]
		public PaperPathName PaperPathName { get; set; }

[XmlElement(ElementName="Paper_Status", IsNullable = true)]
		public PaperStatus PaperStatus { get; set; }

[XmlElement(ElementName="Media_Type_Selected", IsNullable = true)]
		public MediaTypeSelected MediaTypeSelected { get; set; }

/// <summary>
/// Width, length, format and the inches factor are all kept as text. No unit conversion or numeric
/// check happens here.
/// </summary>
[XmlElement(ElementName="Media_Width", IsNullable = true)]
		public string MediaWidth { get; set; }

[XmlElement(ElementName="Media_Length", IsNullable = true)]
		public string MediaLength { get; set; }

[XmlElement(ElementName="Media_Format", IsNullable = true)]
		public string MediaFormat { get; set; }

[XmlElement(ElementName="Media_Factor_For_Inches", IsNullable = true)]
		public string MediaFactorForInches { get; set; }

[XmlAttribute(AttributeName="Id")]
		public string Id { get; set; }

/// <summary>
/// The XML attribute is lower-case type, while the PaperPath attribute above it is capitalised Id.
/// Both spellings must match the incoming XML exactly.
/// </summary>
[XmlAttribute(AttributeName="type")]
		public string Type { get; set; }

[XmlText]
		public string Text { get; set; }
	}

	/// <summary>
	/// Each repeated PaperPath child goes straight into the list. defaultPaperPathId is read as a
	/// plain string, and nothing here links it to any entry in that list.
	/// </summary>
	[XmlRoot(ElementName="Paper_Loaded_Info", IsNullable = true)]
	public class PaperLoadedInfo {
		[XmlElement(ElementName="PaperPath", IsNullable = true)]
		public List<PaperPath> PaperPath { get; set; }

[XmlAttribute(AttributeName="defaultPaperPathId")]
		public string DefaultPaperPathId { get; set; }

[XmlText]
		public string Text { get; set; }
	}

	[XmlRoot(ElementName="Accessory", IsNullable = true)]
	public class Accessory {
		[XmlElement(ElementName="Name", IsNullable = true)]
		public string Name { get; set; }

[XmlElement(ElementName="Type", IsNullable = true)]
		public string Type { get; set; }

[XmlElement(ElementName="ModelName", IsNullable = true)]
		public string ModelName { get; set; }

[XmlElement(ElementName="PartNumber", IsNullable = true)]
		public string PartNumber { get; set; }

[XmlElement(ElementName="SerialNumber", IsNullable = true)]
		public string SerialNumber { get; set; }

[XmlElement(ElementName="Status", IsNullable = true)]
		public string Status { get; set; }
	}

	[XmlRoot(ElementName="Accessories", IsNullable = true)]
	public class Accessories {
		/// <summary>
		/// Accessory children map the same way as Cartridge entries: one flat list item per
		/// element, and a nil element gives a null item.
		/// </summary>
		[XmlElement(ElementName="Accessory", IsNullable = true)]
		public List<Accessory> Accessory { get; set; }
	}

	/// <summary>
	/// The three thresholds are child elements kept as raw text, and nothing here checks their
	/// ranges.
	/// </summary>
	[XmlRoot(ElementName="ContentThresholds", IsNullable = true)]
	public class ContentThresholds {
		[XmlElement(ElementName="ThresholdColor", IsNullable = true)]
		public string ThresholdColor { get; set; }

[XmlElement(ElementName="ThresholdLDI", IsNullable = true)]
		public string ThresholdLDI { get; set; }

[XmlElement(ElementName="ThresholdHDI", IsNullable = true)]
		public string ThresholdHDI { get; set; }
	}

	[XmlRoot(ElementName="PreventiveMaintenanceKit")]
	public class PreventiveMaintenanceKit {
		[XmlElement(ElementName="Id", IsNullable = true)]
		public string Id { get; set; }

[XmlElement(ElementName="ServiceId", IsNullable = true)]
		public string ServiceId { get; set; }

[XmlElement(ElementName="Description", IsNullable = true)]
		public string Description { get; set; }

[XmlElement(ElementName="Status", IsNullable = true)]
		public string Status { get; set; }

/// <summary>
/// PercentageConsumed is text, so a value such as 75 must be parsed before any numeric comparison.
/// </summary>
[XmlElement(ElementName="PercentageConsumed", IsNullable = true)]
		public string PercentageConsumed { get; set; }

[XmlElement(ElementName="PartNumber", IsNullable = true)]
		public string PartNumber { get; set; }
	}

	/// <summary>
	/// Holds a name-value pair: the name attribute is the key and the element text is the value, so
	/// &lt;Parameter name="x"&gt;5&lt;/Parameter&gt; gives Name "x" and Text "5". Duplicate names
	/// are all kept in the list.
	/// </summary>
	[XmlRoot(ElementName="Parameter")]
	public class Parameter {
		[XmlAttribute(AttributeName="name")]
		public string Name { get; set; }

[XmlText]
		public string Text { get; set; }
	}

	/// <summary>
	/// This class and its list set no IsNullable. Alert's Parameters property does set it, so a
	/// null Parameters object is still written as an xsi:nil element.
	/// </summary>
	[XmlRoot(ElementName="Parameters")]
	public class Parameters {
		/// <summary>
		/// Every Parameter child of the element, in document order.
		/// </summary>
		[XmlElement(ElementName="Parameter")]
		public List<Parameter> Parameter { get; set; }
	}

	[XmlRoot(ElementName="Alert", IsNullable = true)]
	public class Alert {
		[XmlElement(ElementName="AlertID", IsNullable = true)]
		public string AlertID { get; set; }

[XmlElement(ElementName="Timestamp", IsNullable = true)]
		public string Timestamp { get; set; }

/// <summary>
/// Severity and Sequence are strings, so sorting by Sequence needs numeric parsing first, because
/// string order puts "10" before "9".
/// </summary>
[XmlElement(ElementName="Severity", IsNullable = true)]
		public string Severity { get; set; }

[XmlElement(ElementName="Sequence", IsNullable = true)]
		public string Sequence { get; set; }

[XmlElement(ElementName="Parameters", IsNullable = true)]
		public Parameters Parameters { get; set; }
	}

	[XmlRoot(ElementName="Alerts")]
	public class Alerts {
		/// <summary>
		/// Without IsNullable, a null entry in this list is skipped on write instead of being
		/// emitted as a nil Alert element.
		/// </summary>
		[XmlElement(ElementName="Alert")]
		public List<Alert> Alert { get; set; }
	}

	[XmlRoot(ElementName="PreventiveMaintenanceKits", IsNullable = true)]
	public class PreventiveMaintenanceKits {
		[XmlElement(ElementName="PreventiveMaintenanceKit", IsNullable = true)]
		public List<PreventiveMaintenanceKit> PreventiveMaintenanceKit { get; set; }
	}

	[XmlRoot(ElementName="Memory", IsNullable = true)]
	public class Memory {
		/// <summary>
		/// Units and the amount are split between the units attribute and the element text; for
		/// example, units "u" with text "512" gives Units "u" and Text "512". Storage below uses
		/// the same shape.
		/// </summary>
		[XmlAttribute(AttributeName="units")]
		public string Units { get; set; }

[XmlText]
		public string Text { get; set; }
	}

	[XmlRoot(ElementName="Storage", IsNullable = true)]
	public class Storage {
		[XmlAttribute(AttributeName="units")]
		public string Units { get; set; }

[XmlText]
		public string Text { get; set; }
	}

	/// <summary>
	/// Its XmlRoot name applies only when SystemInfo is serialized on its own. Inside a status
	/// document, the System element name comes from the XmlElement on PrinterStatus.
	/// </summary>
	[XmlRoot(ElementName="System", IsNullable = true)]
	public class SystemInfo {
		[XmlElement(ElementName="Locale", IsNullable = true)]
		public string Locale { get; set; }

[XmlElement(ElementName="Memory", IsNullable = true)]
		public Memory Memory { get; set; }

[XmlElement(ElementName="Storage", IsNullable = true)]
		public Storage Storage { get; set; }
	}

	[XmlRoot(ElementName="Calibration", IsNullable = true)]
	public class Calibration {
		[XmlElement(ElementName="Type", IsNullable = true)]
		public string Type { get; set; }

[XmlElement(ElementName="Status", IsNullable = true)]
		public string Status { get; set; }
	}

	[XmlRoot(ElementName="Calibrations", IsNullable = true)]
	public class Calibrations {
		/// <summary>
		/// Each Calibration child becomes one item holding its Type and Status text.
		/// </summary>
		[XmlElement(ElementName="Calibration", IsNullable = true)]
		public List<Calibration> Calibration { get; set; }
	}

	/// <summary>
	/// Marks the root of the status document: a serializer built for this type expects a root
	/// element named Printer_Status. Any section can be missing and is then null, so paths such as
	/// PaperLoadedInfo.PaperPath[0].MediaTypeSelected.Media need a null check at each step. Because
	/// a member is named System, code inside this class that refers to the System namespace must
	/// write global::System.
	/// </summary>
	[XmlRoot(ElementName="Printer_Status", IsNullable = true)]
	public class PrinterStatus
    {
        [XmlElement(ElementName = "PrintEngine", IsNullable = true)]
        public PrintEngine PrintEngine { get; set; }

        [XmlElement(ElementName="Printheads", IsNullable = true)]
		public Printheads Printheads { get; set; }

[XmlElement(ElementName="Cartridges", IsNullable = true)]
		public Cartridges Cartridges { get; set; }

[XmlElement(ElementName="Paper_Loaded_Info", IsNullable = true)]
		public PaperLoadedInfo PaperLoadedInfo { get; set; }

[XmlElement(ElementName="Accessories", IsNullable = true)]
		public Accessories Accessories { get; set; }

[XmlElement(ElementName="ContentThresholds", IsNullable = true)]
		public ContentThresholds ContentThresholds { get; set; }

/// <summary>
/// The display flags are kept as the raw element text with no boolean parsing, so callers see
/// whatever spelling arrives.
/// </summary>
[XmlElement(ElementName="BlockDateAndTimeMenu", IsNullable = true)]
		public string BlockDateAndTimeMenu { get; set; }

[XmlElement(ElementName="ShowApplicationCategories", IsNullable = true)]
		public string ShowApplicationCategories { get; set; }

[XmlElement(ElementName="ShowUserNameInJobAccounting", IsNullable = true)]
		public string ShowUserNameInJobAccounting { get; set; }

[XmlElement(ElementName="ServiceID", IsNullable = true)]
		public string ServiceID { get; set; }

/// <summary>
/// This is the only section here without IsNullable. A null Alerts is omitted entirely on write,
/// while every other null section is written as an xsi:nil element.
/// </summary>
[XmlElement(ElementName="Alerts")]
		public Alerts Alerts { get; set; }

[XmlElement(ElementName="PreventiveMaintenanceKits", IsNullable = true)]
		public PreventiveMaintenanceKits PreventiveMaintenanceKits { get; set; }

[XmlElement(ElementName="ShowUsageMediaPolicy", IsNullable = true)]
		public string ShowUsageMediaPolicy { get; set; }

[XmlElement(ElementName="ShowPixelCoverage", IsNullable = true)]
		public string ShowPixelCoverage { get; set; }

[XmlElement(ElementName="ShowJobAccounting", IsNullable = true)]
		public string ShowJobAccounting { get; set; }

/// <summary>
/// Type here is the SystemInfo class declared in this namespace (element name System).
/// </summary>
[XmlElement(ElementName="System", IsNullable = true)]
		public SystemInfo System { get; set; }

[XmlElement(ElementName="Calibrations", IsNullable = true)]
		public Calibrations Calibrations { get; set; }
	}

    /// <summary>
    /// Maps the second, separate document. With no XmlRoot, a serializer rooted on this type
    /// expects an element named JobsAccountingInfo, and each ACCOUNTING_INFO child becomes one
    /// AccountingInfo in document order.
    /// </summary>
    public class JobsAccountingInfo
    {
        /// <summary>
        /// An ACCOUNTING_INFO element marked xsi:nil is added as a null entry, so code iterating
        /// over job records must skip nulls.
        /// </summary>
        [XmlElement("ACCOUNTING_INFO", IsNullable = true)]
        public List<AccountingInfo> AccountingInfoList { get; set; }
    }

    /// <summary>
    /// Describes one job record in which each field maps to its own class rather than a string.
    /// This lets an element carry attributes such as value alongside its text, as COMMENT, BILLABLE
    /// and PROGRESS do below. A null field means its element was missing or nil.
    /// </summary>
    public class AccountingInfo
    {
        [XmlElement(ElementName = "JOB_NAME", IsNullable = true)]
        public JOBNAME JOBNAME { get; set; }

        [XmlElement(ElementName = "ID", IsNullable = true)]
        public ID ID { get; set; }

        [XmlElement(ElementName = "UUID", IsNullable = true)]
        public UUID UUID { get; set; }

        [XmlElement(ElementName = "LOCAL_UUID", IsNullable = true)]
        public LOCALUUID LOCALUUID { get; set; }

        [XmlElement(ElementName = "QUEUE_ID", IsNullable = true)]
        public QUEUEID QUEUE_ID { get; set; }

        [XmlElement(ElementName = "SEQUENCE", IsNullable = true)]
        public SEQUENCE SEQUENCE { get; set; }

        [XmlElement(ElementName = "TYPE", IsNullable = true)]
        public TYPE TYPE { get; set; }

        [XmlElement(ElementName = "USER_DEFINED", IsNullable = true)]
        public USERDEFINED USERDEFINED { get; set; }

        [XmlElement(ElementName = "PROJECT_ID", IsNullable = true)]
        public PROJECTID PROJECTID { get; set; }

        [XmlElement(ElementName = "APPLICATION_ID", IsNullable = true)]
        public APPLICATIONID APPLICATIONID { get; set; }

        [XmlElement(ElementName = "ACCOUNT_ID", IsNullable = true)]
        public ACCOUNTID ACCOUNTID { get; set; }

        [XmlElement(ElementName = "TIMESTAMP", IsNullable = true)]
        public TIMESTAMP TIMESTAMP { get; set; }

        [XmlElement(ElementName = "ARRIVAL_TIMESTAMP", IsNullable = true)]
        public ARRIVALTIMESTAMP ARRIVALTIMESTAMP { get; set; }

        [XmlElement(ElementName = "PRINTING_TIMESTAMP", IsNullable = true)]
        public PRINTINGTIMESTAMP PRINTINGTIMESTAMP { get; set; }

        [XmlElement(ElementName = "START_PRINTING_TIME", IsNullable = true)]
        public STARTPRINTINGTIME STARTPRINTINGTIME { get; set; }

        [XmlElement(ElementName = "JOB_STATUS", IsNullable = true)]
        public JOBSTATUS JOBSTATUS { get; set; }

        [XmlElement(ElementName = "HOLD_REASON", IsNullable = true)]
        public HOLDREASON HOLDREASON { get; set; }

        [XmlElement(ElementName = "USER_NAME", IsNullable = true)]
        public USERNAME USERNAME { get; set; }

        [XmlElement(ElementName = "SOURCE", IsNullable = true)]
        public SOURCE SOURCE { get; set; }

        [XmlElement(ElementName = "INK_COVERAGE_CATEGORY", IsNullable = true)]
        public INKCOVERAGECATEGORY INKCOVERAGECATEGORY { get; set; }

        [XmlElement(ElementName = "PRINT_QUALITY", IsNullable = true)]
        public PRINTQUALITY PRINTQUALITY { get; set; }

        [XmlElement(ElementName = "PRINT_TYPE", IsNullable = true)]
        public PRINTTYPE PRINTTYPE { get; set; }

        [XmlElement(ElementName = "PAGES", IsNullable = true)]
        public PAGES PAGES { get; set; }

        [XmlElement(ElementName = "COPIES", IsNullable = true)]
        public COPIES COPIES { get; set; }

        [XmlElement(ElementName = "REQUESTED_COPIES", IsNullable = true)]
        public REQUESTEDCOPIES REQUESTEDCOPIES { get; set; }

        [XmlElement(ElementName = "PRINTING_TIME", IsNullable = true)]
        public PRINTINGTIME PRINTINGTIME { get; set; }

        [XmlElement(ElementName = "SCANNED_AREA", IsNullable = true)]
        public SCANNEDAREA SCANNEDAREA { get; set; }

        [XmlElement(ElementName = "SCANNED_LENGTH", IsNullable = true)]
        public SCANNEDLENGTH SCANNEDLENGTH { get; set; }

        [XmlElement(ElementName = "MEDIA_INFO", IsNullable = true)]
        public MEDIAINFO MEDIAINFO { get; set; }

        [XmlElement(ElementName = "INK_INFO", IsNullable = true)]
        public INKINFO INKINFO { get; set; }

        [XmlElement(ElementName = "APPLICATION_INFO", IsNullable = true)]
        public APPLICATIONINFO APPLICATIONINFO { get; set; }

        [XmlElement(ElementName = "PROGRESS", IsNullable = true)]
        public PROGRESS PROGRESS { get; set; }

        [XmlElement(ElementName = "PRINT_QUEUE", IsNullable = true)]
        public PRINTQUEUE PRINTQUEUE { get; set; }

        [XmlElement(ElementName = "NON_WHITE_PIXEL_DENSITY", IsNullable = true)]
        public NONWHITEPIXELDENSITY NONWHITEPIXELDENSITY { get; set; }

        [XmlElement(ElementName = "COLOR_PIXEL_DENSITY", IsNullable = true)]
        public COLORPIXELDENSITY COLORPIXELDENSITY { get; set; }

        [XmlElement(ElementName = "COMMENT", IsNullable = true)]
        public COMMENT COMMENT { get; set; }

        [XmlElement(ElementName = "BILLABLE", IsNullable = true)]
        public BILLABLE BILLABLE { get; set; }
    }

    /// <summary>
    /// Uses the value-attribute-plus-text shape shared by COMMENT, BILLABLE, NONWHITEPIXELDENSITY
    /// and PROGRESS. Both parts are kept, and nothing here chooses between them.
    /// </summary>
    [XmlRoot(ElementName = "COLOR_PIXEL_DENSITY", IsNullable = true)]
    public class COLORPIXELDENSITY
    {
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "COMMENT", IsNullable = true)]
    public class COMMENT
    {
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "BILLABLE", IsNullable = true)]
    public class BILLABLE
    {
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "NON_WHITE_PIXEL_DENSITY", IsNullable = true)]
    public class NONWHITEPIXELDENSITY
    {
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    /// <summary>
    /// Reads only attributes, all lower-case. The index is text, so a queue position has to be
    /// parsed before it is used as a number.
    /// </summary>
    [XmlRoot(ElementName = "PRINT_QUEUE", IsNullable = true)]
    public class PRINTQUEUE
    {
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "index")]
        public string Index { get; set; }
    }

    [XmlRoot(ElementName = "PROGRESS", IsNullable = true)]
    public class PROGRESS
    {
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    /// <summary>
    /// IsNullable is left off this XmlRoot, but only the IsNullable on AccountingInfo's
    /// APPLICATION_INFO property affects a nested element.
    /// </summary>
    [XmlRoot(ElementName = "APPLICATION_INFO")]
    public class APPLICATIONINFO
    {
        /// <summary>
        /// Each APPLICATION child becomes one entry, told apart by its category attribute.
        /// Duplicate categories are all kept.
        /// </summary>
        [XmlElement(ElementName = "APPLICATION", IsNullable = true)]
        public List<APPLICATION> APPLICATION { get; set; }
    }

    /// <summary>
    /// Groups the media and ink amounts for one category. Each amount carries units and value as
    /// separate attributes, so two amounts in different units are not comparable without a
    /// conversion done elsewhere.
    /// </summary>
    [XmlRoot(ElementName = "APPLICATION", IsNullable = true)]
    public class APPLICATION
    {
        [XmlElement(ElementName = "MEDIA_USED", IsNullable = true)]
        public MEDIAUSED MEDIAUSED { get; set; }

        [XmlElement(ElementName = "MEDIA_PRINTED", IsNullable = true)]
        public MEDIAPRINTED MEDIAPRINTED { get; set; }

        [XmlElement(ElementName = "INK_USED", IsNullable = true)]
        public INKUSED INKUSED { get; set; }

        [XmlElement(ElementName = "INK_PRINTED", IsNullable = true)]
        public INKPRINTED INKPRINTED { get; set; }

        [XmlElement(ElementName = "MEDIA_LENGTH", IsNullable = true)]
        public MEDIALENGTH MEDIALENGTH { get; set; }

        [XmlAttribute(AttributeName = "category")]
        public string Category { get; set; }
    }

    /// <summary>
    /// Has no XmlText member, so any text inside INK_USED is skipped on read. Only the units and
    /// value attributes are kept, both as strings.
    /// </summary>
    [XmlRoot(ElementName = "INK_USED")]
    public class INKUSED
    {
        [XmlAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Follows INKUSED's attribute-only shape for the media length used.
    /// </summary>
    [XmlRoot(ElementName = "MEDIA_USED")]
    public class MEDIAUSED
    {
        [XmlAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Follows the same attribute-only shape as MEDIAUSED, this time for printed media, so both
    /// need their own units read before the two values are compared.
    /// </summary>
    [XmlRoot(ElementName = "MEDIA_PRINTED")]
    public class MEDIAPRINTED
    {
        [XmlAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [XmlAttribute(AttributeName = "value")]
        public string Value { get; set; }
    }
}
