/*
 * Maps the XML documents served by an HP large-format printer's web access pages onto classes for
 * XmlSerializer, and fetches and parses one such document. GetHPZStatus builds a request URL from
 * a host name and a request type, downloads the body with one shared HttpClient and deserializes
 * it as a Serviceability root. Most leaf elements are modeled as a class with a string value
 * attribute, the element's text, and sometimes a units attribute. As a result every number, time
 * and identifier reaches callers as unparsed text. HPRequestType turns a request type into the
 * page name used in the URL.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace QUARORIO.PrnService.Driver.HP.LFP.WebAccess
{
    /// <summary>
    /// Ink amount printed: the amount is in the value attribute and its measure in units, both kept
    /// as strings, while any text inside the element lands in Text. The XmlRoot name and IsNullable
    /// only matter when this class is itself the document root; as a nested property the element
    /// name comes from that property's XmlElement attribute.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "INK_PRINTED", IsNullable = true)]
    public class INKPRINTED
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Same value-plus-units shape as INK_PRINTED, so a length reported as value 1.5 with units m
    /// arrives as the two strings "1.5" and "m" that callers must combine and convert themselves.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "MEDIA_LENGTH", IsNullable = true)]
    public class MEDIALENGTH
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Job name with no units attribute; the name may appear as the value attribute, as element
    /// text, or both, and each is kept separately.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "JOB_NAME", IsNullable = true)]
    public class JOBNAME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Identifier held as a string in Value and Text; nothing here checks that it is numeric.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "ID", IsNullable = true)]
    public class ID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// The UUID is not parsed into a Guid, so a malformed value deserializes without error and only
    /// fails where a caller converts it.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "UUID", IsNullable = true)]
    public class UUID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Same value and text pair as UUID, under its own element name.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "LOCAL_UUID", IsNullable = true)]
    public class LOCALUUID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Sequence number kept as text, so ordering by Value compares strings: "10" sorts before "9"
    /// unless both are converted to numbers first.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "SEQUENCE", IsNullable = true)]
    public class SEQUENCE
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "QUEUE_ID", IsNullable = true)]
    public class QUEUEID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Whatever type string the printer sends is accepted, since nothing here restricts it to a
    /// fixed set.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "TYPE", IsNullable = true)]
    public class TYPE
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "USER_DEFINED", IsNullable = true)]
    public class USERDEFINED
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PROJECT_ID", IsNullable = true)]
    public class PROJECTID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "APPLICATION_ID", IsNullable = true)]
    public class APPLICATIONID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Account, application and project identifiers all share the plain value and text shape and
    /// are stored as free text.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "ACCOUNT_ID", IsNullable = true)]
    public class ACCOUNTID
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Timestamps stay strings in whatever format the printer uses, so the caller picks the parser
    /// and culture.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "TIMESTAMP", IsNullable = true)]
    public class TIMESTAMP
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Arrival, printing and start-printing times use the same value and text shape as TIMESTAMP
    /// and are likewise left unparsed.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "ARRIVAL_TIMESTAMP", IsNullable = true)]
    public class ARRIVALTIMESTAMP
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PRINTING_TIMESTAMP", IsNullable = true)]
    public class PRINTINGTIMESTAMP
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "START_PRINTING_TIME", IsNullable = true)]
    public class STARTPRINTINGTIME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Job state as reported by the printer; HOLD_REASON is a separate sibling class, not nested
    /// inside this one.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "JOB_STATUS", IsNullable = true)]
    public class JOBSTATUS
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "HOLD_REASON", IsNullable = true)]
    public class HOLDREASON
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "USER_NAME", IsNullable = true)]
    public class USERNAME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Used both as a standalone element and as the SOURCE child of MEDIA_INFO, so one class
    /// deserializes both occurrences.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "SOURCE", IsNullable = true)]
    public class SOURCE
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Unlike the other value and text classes, this one also reads a mono attribute; XmlSerializer
    /// matches attributes by name, so their order in the document does not matter.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "INK_COVERAGE_CATEGORY", IsNullable = true)]
    public class INKCOVERAGECATEGORY
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "mono")]
        public string Mono { get; set; }
    }

    /// <summary>
    /// Print quality and the following print type are plain value and text pairs with no units.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PRINT_QUALITY", IsNullable = true)]
    public class PRINTQUALITY
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PRINT_TYPE", IsNullable = true)]
    public class PRINTTYPE
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// PAGES, COPIES and REQUESTED_COPIES are counts held as strings; comparing copies against
    /// requested copies needs both converted to numbers first.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PAGES", IsNullable = true)]
    public class PAGES
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "COPIES", IsNullable = true)]
    public class COPIES
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "REQUESTED_COPIES", IsNullable = true)]
    public class REQUESTEDCOPIES
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Printing time carries units next to value, so a value of 90 could mean seconds or minutes
    /// depending on the units string.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PRINTING_TIME", IsNullable = true)]
    public class PRINTINGTIME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Scanned area and scanned length follow the same value-plus-units layout as printing time.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "SCANNED_AREA", IsNullable = true)]
    public class SCANNEDAREA
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "SCANNED_LENGTH", IsNullable = true)]
    public class SCANNEDLENGTH
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Describes media only through attributes; with no Text property, any text inside NAME is
    /// skipped during deserialization instead of being stored.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "NAME", IsNullable = true)]
    public class NAME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "vendor-name")]
        public string VendorName { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "media-name")]
        public string MediaName { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "class")]
        public string Class { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "id")]
        public string Id { get; set; }
    }

    /// <summary>
    /// Quantity and the following PRINTED are value-plus-units pairs used as children of
    /// MEDIA_INFO.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "QUANTITY", IsNullable = true)]
    public class QUANTITY
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "PRINTED", IsNullable = true)]
    public class PRINTED
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// WIDTH and LENGTH have no units attribute of their own; the only units in this group sit on
    /// the enclosing SIZE.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "WIDTH", IsNullable = true)]
    public class WIDTH
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(ElementName = "LENGTH", IsNullable = true)]
    public class LENGTH
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }
    }

    /// <summary>
    /// Width and length are child elements while units is an attribute of SIZE itself, so reading a
    /// size in a given unit needs SIZE.Units together with WIDTH.Value and LENGTH.Value.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "SIZE", IsNullable = true)]
    public class SIZE
    {
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "WIDTH", IsNullable = true)]
        public WIDTH WIDTH { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "LENGTH", IsNullable = true)]
        public LENGTH LENGTH { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "units")]
        public string Units { get; set; }
    }

    /// <summary>
    /// Groups name, quantity, printed amount, size and source for one medium; any child missing
    /// from the document leaves its property null, so nested reads such as SIZE.WIDTH.Value need
    /// null checks at each step.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "MEDIA_INFO", IsNullable = true)]
    public class MEDIAINFO
    {
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "NAME", IsNullable = true)]
        public NAME NAME { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "QUANTITY", IsNullable = true)]
        public QUANTITY QUANTITY { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "PRINTED", IsNullable = true)]
        public PRINTED PRINTED { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "SIZE", IsNullable = true)]
        public SIZE SIZE { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "SOURCE", IsNullable = true)]
        public SOURCE SOURCE { get; set; }
    }

    /// <summary>
    /// Because CONSUME is a List marked with XmlElement, repeated CONSUME elements sit directly
    /// under INK_INFO with no wrapper element and are collected in document order; with no CONSUME
    /// elements the list may stay null.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "INK_INFO", IsNullable = true)]
    public class INKINFO
    {
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "INK_USED", IsNullable = true)]
        public INKUSED INKUSED { get; set; }
        [System.Xml.Serialization.XmlElementAttribute(ElementName = "CONSUME", IsNullable = true)]
        public List<CONSUME> CONSUME { get; set; }
    }

    /// <summary>
    /// One ink consumption entry with all data in attributes: ink type, color and quantity, each a
    /// string.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "CONSUME")]
    public class CONSUME
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "ink-type")]
        public string InkType { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "color")]
        public string Color { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "quantity")]
        public string Quantity { get; set; }
    }

    /// <summary>
    /// Root type of every document returned by GetHPZStatus; sections absent from a given response
    /// stay null.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Serviceability", IsNullable = true)]
    public class Serviceability
    {
        /// <summary>
        /// One HttpClient shared by every call, created when the type is first initialized rather
        /// than once per request.
        /// </summary>
        private static readonly System.Net.Http.HttpClient httpClient = Remoting.Connection.PrinterHttpClient.GetHttpsClient();

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Timestamp", IsNullable = true)]
        public Timestamp Timestamp { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Current_Printer_Configuration", IsNullable = true)]
        public CurrentPrinterConfiguration CurrentPrinterConfiguration { get; set; }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Printer_Status", IsNullable = true)]
        public PrinterStatus PrinterStatus { get; set; }

        /// <summary>
        /// Maps the JOBS_ACCOUNTING_INFO element onto the accounting section of the document.
        /// </summary>
        [System.Xml.Serialization.XmlElement("JOBS_ACCOUNTING_INFO", IsNullable = true)]
        public JobsAccountingInfo JobsAccountingInfo { get; set; }

        /// <summary>
        /// Version is read from the root element's version attribute, again as a string.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "version")]
        public string Version { get; set; }
  
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Text { get; set; }

        /// <summary>
        /// Builds the page URL, awaits the GET and then the body, and deserializes the body into a
        /// Serviceability. Exceptions from the request or from XmlSerializer propagate to the
        /// caller; XmlSerializer throws InvalidOperationException for a body that is not a
        /// Serviceability document. jobId is only used for open_accounting.
        /// </summary>
        public static async System.Threading.Tasks.Task<Serviceability> GetHPZStatus(
           string hostname,
           HP.LFP.WebAccess.HPRequestType.RequestType fileType,
           Guid jobId = default(Guid))
        {
            var url = String.Empty;
            // Only open_status and open_accounting build a URL; other request types take the
            // default branch and leave url unchanged.
            switch (fileType)
            {
                case HPRequestType.RequestType.open_status:
                    // The host name goes between the scheme and the fixed webAccess path, followed
                    // by the page name from GetRequestType and the .xml extension.
                    url = "http://" + hostname + "/hp/device/webAccess/"
                        + HPRequestType.GetRequestType(fileType)
                        + ".xml";
                    break;
                case HPRequestType.RequestType.open_accounting:
                    // Same path as open_status plus a uuid query value; string.Format renders the
                    // Guid in its default form of 32 hex digits split by hyphens.
                    url = string.Format(
                        "http://{0}/hp/device/webAccess/{1}.xml?uuid={2}",
                        hostname,
                        HPRequestType.GetRequestType(fileType),
                        jobId
                    );
                    break;
                default:
                    break;
            }

            // UriBuilder turns the assembled string into the Uri passed to GetAsync.
            var uriBuilder = new UriBuilder(url);
            var response = await httpClient.GetAsync(uriBuilder.Uri);
            var xml = await response.Content.ReadAsStringAsync();

            // XmlSerializer built from a Type alone is cached by the framework, so repeated calls
            // reuse the generated serializer rather than regenerating it.
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(Serviceability));

            // The StringReader is disposed whether Deserialize returns or throws.
            using (var reader = new System.IO.StringReader(xml))
            {
                return (Serviceability)serializer.Deserialize(reader);
            }
        }
    }

    public static class HPRequestType
    {
        /// <summary>
        /// Each Description matches its member's own name, so GetRequestType yields the same text
        /// either way; changing a Description changes the page name requested.
        /// </summary>
        public enum RequestType
        {
            [Description("open_status")]
            open_status,
            [Description("open_accounting")]
            open_accounting,
            [Description("open_usage")]
            open_usage,
            [Description("open_media")]
            open_media
        }

       
        /// <summary>
        /// Reflects on the enum member named by option and returns its Description, falling back to
        /// the member name when none is present. option must be a named member: for an undefined
        /// value such as (RequestType)9, ToString gives "9", GetMember returns an empty array, and
        /// fi[0] throws IndexOutOfRangeException.
        /// </summary>
        public static string GetRequestType(RequestType option)
        {
            string description = option.ToString();
            var fi = option.GetType().GetMember(option.ToString());
            
            // GetCustomAttributes returns an array typed to DescriptionAttribute, so the pattern
            // match succeeds and the Length check guards the read of the first element.
            if (fi[0].GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] attributes && attributes.Length>0)
                return attributes[0].Description;

            return description;
        }
    }
}
