using System;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Printer paper.
    /// </summary>
    public interface IPrinterPaper : IAdvancedPaperSettingsProvider,IPropertyProviderBuilder, IPropertyInstanceProvider
    {
        /// <summary>
        /// Gets the ID.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// Printer Type id.
        /// </summary>
        Guid PrinterTypeID { get; set; }

        /// <summary>
        /// Paper id.
        /// </summary>
        Guid PaperTypeID { get; set; }

        /// <summary>
        /// Printer id.
        /// </summary>
        Guid PrinterID { get; set; }

        /// <summary>
        /// The Advanced Paper Settings data, serialized in an XML string.
        /// </summary>
        string AdvancedSettingsXml { get; }
        
        /// <summary>
        /// Printer paper access right.
        /// </summary>
        PrinterPaperAccessRight AccessRight { get; set; }

        /// <summary>
        /// Returns True if Reset is available, otherwise False.
        /// </summary>
        bool IsResetAvailable();
        /// <summary>
        /// Returns True, if the property values are valid.
        /// </summary>
        bool IsValid();
        /// <summary>
        /// Resets all the properties to the data, which has been read from the database.
        /// </summary>
        void Reset();
        /// <summary>
        /// Save the values. 
        /// </summary>
        /// <returns>-System.Boolean.
        /// <para>True, if the values are saved correctly.</para>
        /// </returns>
        bool Save();

        /// <summary>
        /// Tells the interface to begin/end media configuration.
        /// </summary>
        void BeginMediaConfiguration();
        /// <summary>
        /// Closes the configuration opened by BeginMediaConfiguration. The two calls form a pair,
        /// so every Begin needs a matching End. Reset reloads the values from the database, and
        /// Save stores them; neither call takes the place of End.
        /// </summary>
        void EndMediaConfiguration();
    }

    /// <summary>
    /// Access right for the printer paper.
    /// </summary>
    public enum PrinterPaperAccessRight
    {
        /// <summary>
        /// PrinterPaperAccessRight - Read Write
        /// </summary>
        ReadWrite,

        /// <summary>
        /// PrinterPaperAccessRight - Read Only
        /// </summary>
        ReadOnly
    }
}
