/*
 * Provides a paper-status poll for an HP large-format printer and a set of XML-serialization
 * classes for the printer's web-access documents. HPZHwPaperStatusRequest plugs into
 * HwStatusRequest through two overrides: UpdateInterval sets the spacing between refreshes, and
 * DoUpdateStatus runs once that interval has elapsed, gated on connection and cancellation. The
 * WebAccess classes carry XmlSerializer attributes that map XML element and attribute names to
 * properties. Nested types such as PrintEngine→Activity and Printheads→Printhead→Status1 follow
 * the document's nesting. Every value is held as a string or a string wrapper, so no number or
 * date conversion happens during deserialization, and the request class does not use these types.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Common;

using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Uitls;

using QUARORIO.CPTypes;

using BasicTools.Util;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// Request status information from a HP Z6200 printer
    /// </summary>
    public class HPZHwPaperStatusRequest : HwStatusRequest
    {
        /// <summary>
        /// Milliseconds: paper status is refreshed at most every 10 seconds.
        /// </summary>
        private const int _updateInterval = 10000;

        /// <summary>
        /// Nothing here assigns it, so PaperWidth stays 0.
        /// </summary>
        private int _paperWidth = 0;

        #region Overridden methods from HwStatusRequest

        /// <summary>
        /// Overrides the base interval that gates DoUpdateStatus. The value is in milliseconds, so
        /// 10000 allows at most one refresh every 10 seconds.
        /// </summary>
        protected override int UpdateInterval
        {
            // Returns the constant, so every instance shares the same interval.
            get { return _updateInterval; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exposed without a setter, so only code inside this class could change the value callers
        /// read.
        /// </summary>
        public int PaperWidth
        {
            get { return _paperWidth; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// This method is only called when UpdateInterval elapsed.
        /// </summary>
        /// <returns>Returns true in case of successful update</returns>
        protected override bool DoUpdateStatus()
        {        
            // Returns false when disconnected or cancelled and true otherwise, without querying
            // the printer.
            if (!ExecutingOn.IsConnected || ExecutionContext.IsCancelled())
                return false;

            return true;
        }

        #endregion
    }
}

namespace QUARORIO.PrnService.Driver.HP.LFP.WebAccess
{
    /// <summary>
    /// The Current_Printer_Configuration.xml:
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Timestamp", IsNullable = true)]
    public class Timestamp
    {

        /// <summary>
        /// The "value" attribute and the element text are kept apart; either may be missing.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }

        /// <summary>
        /// Holds the element's inner text, so &lt;Timestamp value="a"&gt;b&lt;/Timestamp&gt; yields
        /// Value "a" and Text "b".
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute]
        public string Text { get; set; }
    }

    /// <summary>
    /// Same shape as Timestamp: a value attribute plus inner text for the FW_Date element, both
    /// kept as strings.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("FW_Date", IsNullable = true)]
    public class FWDate
    {

        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [global::System.Xml.Serialization.XmlTextAttribute]
        public string Text { get; set; }
    }

    /// <summary>
    /// Root type for the configuration document. Each property maps one child element by its
    /// underscored XML name, for example Product_Number to ProductNumber.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Current_Printer_Configuration", IsNullable = true)]
    public class CurrentPrinterConfiguration
    {

        /// <summary>
        /// IsNullable = true lets an element marked xsi:nil deserialize as null. When serializing,
        /// a null property is written as an element with xsi:nil rather than being left out.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Product_Number", IsNullable = true)]
        public string ProductNumber { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Serial_Number", IsNullable = true)]
        public string SerialNumber { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Product_Name", IsNullable = true)]
        public string ProductName { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("FW_Version", IsNullable = true)]
        public string FWVersion { get; set; }

        /// <summary>
        /// FW_Date maps to the FWDate wrapper rather than to a string, so both its value attribute
        /// and its text are kept.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("FW_Date", IsNullable = true)]
        public FWDate FWDate { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("MAC_Address", IsNullable = true)]
        public string MACAddress { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("IP_Address", IsNullable = true)]
        public string IPAddress { get; set; }

    }

    /// <summary>
    /// Holds the print engine's current activity as two strings, and appears nested inside
    /// PrintEngine.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Activity", IsNullable = true)]
    public class Activity
    {

        [global::System.Xml.Serialization.XmlElementAttribute("Type", IsNullable = true)]
        public string Type { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Name", IsNullable = true)]
        public string Name { get; set; }
    }

    /// <summary>
    /// Status here is a plain string, unlike the Status element inside Printhead, which maps to the
    /// Status1 type.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("PrintEngine", IsNullable = true)]
    public class PrintEngine
    {

        [global::System.Xml.Serialization.XmlElementAttribute("Status", IsNullable = true)]
        public string Status { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Activity", IsNullable = true)]
        public Activity Activity { get; set; }

        /// <summary>
        /// Kept as a string, so flag-like content is not converted to bool.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("RequireAccountID", IsNullable = true)]
        public string RequireAccountID { get; set; }
    }

    /// <summary>
    /// Named Status1 to avoid a clash with the string Status element of PrintEngine; it maps the
    /// nested Status element of a printhead.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Status", IsNullable = true)]
    public class Status1
    {

        [global::System.Xml.Serialization.XmlElementAttribute("Id", IsNullable = true)]
        public string Id { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Description", IsNullable = true)]
        public string Description { get; set; }
    }

    /// <summary>
    /// Same value-plus-text shape as Timestamp; Printhead uses it for its warranty date.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Warranty_Expiration_Date", IsNullable = true)]
    public class WarrantyExpirationDate
    {

        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [global::System.Xml.Serialization.XmlTextAttribute]
        public string Text { get; set; }
    }

    /// <summary>
    /// Same value-plus-text shape as Timestamp; Printhead uses it for the head's own expiration
    /// date.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Expiration_Date", IsNullable = true)]
    public class ExpirationDate
    {

        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "value")]
        public string Value { get; set; }

        [global::System.Xml.Serialization.XmlTextAttribute]
        public string Text { get; set; }
    }

    /// <summary>
    /// Maps one Printhead element. Child elements become properties, Id and Color come from
    /// attributes, and Text captures loose text content.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Printhead", IsNullable = true)]
    public class Printhead
    {

        /// <summary>
        /// Uses the Status1 class because this Status element has Id and Description children, not
        /// plain text.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Status", IsNullable = true)]
        public Status1 Status { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Health", IsNullable = true)]
        public string Health { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Service_Code", IsNullable = true)]
        public string ServiceCode { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Error_Code", IsNullable = true)]
        public string ErrorCode { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Product_Number", IsNullable = true)]
        public string ProductNumber { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Product_Name", IsNullable = true)]
        public string ProductName { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Serial_Number", IsNullable = true)]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Consumption and time counts arrive as text, with their units in separate elements, so a
        /// caller needs to parse each number together with its matching units field.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Ink_Consumed", IsNullable = true)]
        public string InkConsumed { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Ink_Consumed_Units", IsNullable = true)]
        public string InkConsumedUnits { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Used_With_NonHP_Ink", IsNullable = true)]
        public string UsedWithNonHPInk { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Used_With_Expired_Ink", IsNullable = true)]
        public string UsedWithExpiredInk { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Time_Used", IsNullable = true)]
        public string TimeUsed { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Time_Used_Units", IsNullable = true)]
        public string TimeUsedUnits { get; set; }

        /// <summary>
        /// Dates are kept as raw strings and are not parsed.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Warranty_Expiration_Date", IsNullable = true)]
        public WarrantyExpirationDate WarrantyExpirationDate { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Expiration_Date", IsNullable = true)]
        public ExpirationDate ExpirationDate { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Warranty_Status", IsNullable = true)]
        public string WarrantyStatus { get; set; }

        [global::System.Xml.Serialization.XmlElementAttribute("Max_Recovery_Level", IsNullable = true)]
        public string MaxRecoveryLevel { get; set; }

        /// <summary>
        /// The jam count stays a string; an empty or non-numeric value is kept exactly as received.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Number_Of_Media_Jams", IsNullable = true)]
        public string NumberOfMediaJams { get; set; }

        /// <summary>
        /// Id and Color are attributes of Printhead, not child elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Id")]
        public string Id { get; set; }

        [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Color")]
        public string Color { get; set; }

        /// <summary>
        /// Captures any text written directly inside Printhead alongside its child elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlTextAttribute]
        public string Text { get; set; }
    }

    /// <summary>
    /// Wrapper whose only content is the repeated Printhead list. XmlElement on a List makes the
    /// entries appear directly under Printheads, without an extra container element.
    /// </summary>
    [global::System.Xml.Serialization.XmlRootAttribute("Printheads", IsNullable = true)]
    public class Printheads
    {

        /// <summary>
        /// Each repeated Printhead element becomes one list entry; with none, the list may stay
        /// null.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute("Printhead", IsNullable = true)]
        public System.Collections.Generic.List<Printhead> Printhead { get; set; }
    }
}
