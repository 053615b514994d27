/*
 * Holds the proof control report settings, a logo image path and a spooler name, which are shown
 * in a property editor through the display attributes and saved through IDbCommon. The
 * parameterless constructor only sets defaults and gives no database access, so saving needs the
 * IDbCommon constructor. UpdateProofControlReportSettings writes both values and copies them into
 * the object only when both writes succeed. GetSpoolerList builds the spooler choices that
 * SourceName names on ReportPrintingSpooler.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlReportSettings : IProofControlReportSettings
    {
        #region Members
        /// <summary>
        /// Database communication class 
        /// </summary>
        private readonly IDbCommon _dbCommon;

        private string _reportPrintingLogoImage;
        private string _reportPrintingSpooler;

        #endregion Members

        #region Constructors

        public ProofControlReportSettings()
        {
            _reportPrintingLogoImage = String.Empty;
            // The default spooler is the same resource text as the first GetSpoolerList entry, so
            // the initial value matches an item in the choice list.
            _reportPrintingSpooler = Resources.ProofControlSettings_Spooler_None;
        }

        public ProofControlReportSettings(IDbCommon dbCommon) : this()
        {
            // A null database object is rejected here instead of failing later in
            // UpdateProofControlReportSettings.
            if (dbCommon == null)
            {
                throw new ArgumentNullException(@"dbCommon");
            }
            _dbCommon = dbCommon;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The file name editor offers the FileFilter image types; the setter stores any string
        /// without checking that the file exists.
        /// </summary>
        [Editor(typeof(FileNameEditor), typeof(UITypeEditor))]
        [QUARORIODisplay("Logo Image for Report", "Report Printing", "Logo image for report printing.",
                    ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_LogoImageForReport",
                    CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_ReportPrinting", DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_LogoImageForReport_DirectPrinting",
                    FileFilter = "All Logo Files|*.bmp;*.jpg;*.tif;*.png;*.gif|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png|GIF (*.gif)|*.gif",
                    Priority = (ushort)2)]
        [QUARORIOEnumGroup(new string[] { @"Report Printing" }, Priority = (ushort)4)]
        public string ReportPrintingLogoImage
        {
            get 
            { 
                return _reportPrintingLogoImage; 
            }
            set
            {
                _reportPrintingLogoImage = value;
            }
        }

        /// <summary>
        /// Spooler ffor printing report
        /// </summary>
        [QUARORIODisplay("Report Printing Spooler", "Report Printing", "Choose spooler for report printing.", 
                    ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_ReportPrintingSpooler",
                    CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_ReportPrinting",DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_ReportPrintingSppoler",
                    SourceName = "GetSpoolerList", Priority = (ushort)1)]
        [QUARORIOEnumGroup(new string[] { @"Report Printing" }, Priority = (ushort)4)]
        public string ReportPrintingSpooler
        {
            get
            {
                return _reportPrintingSpooler;
            }
            set
            {
                // Stored as given; a name that is not among the installed printers is not rejected
                // here.
                _reportPrintingSpooler = value;
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        ///  Writes the report settings to the database and takes them over on success
        /// </summary>
        public bool UpdateProofControlReportSettings(string reportPrintingLogoImage, string reportPrintingSpooler)
        {
            var success1 = false;
            var success2 = false;
            if (_dbCommon != null)
            {
                // Both values are written before either result is checked, under section
                // ProofControl with the keys ReportLogo and ReportSpooler.
                success1 = _dbCommon.WriteDbInfo("ProofControl", "ReportLogo", reportPrintingLogoImage);
                success2 = _dbCommon.WriteDbInfo("ProofControl", "ReportSpooler", reportPrintingSpooler);
            }
            else
            {
                // Reached when the parameterless constructor was used.
                throw new ArgumentException("ProofControlReportSettings->DbCommon not set.");
            }

            bool success = (success1 & success2);

            // The fields change only when both writes succeed. If the logo write succeeds and the
            // spooler write fails, the method returns false and keeps the old values in memory,
            // while the database already holds the new logo.
            if (success1 & success2)
            {
                _reportPrintingLogoImage = reportPrintingLogoImage;
                _reportPrintingSpooler = reportPrintingSpooler;
            }

            return success;
        }

        /// <summary>
        /// Returns a list with installed spooler systems
        /// </summary>
        public QUARORIOPropertyItemCollection GetSpoolerList(object target, PropertyInfo property)
        {
            // The target and property arguments are not used here.
            var spoolerList = new QUARORIOPropertyItemCollection();

            // Add item for none selected spooler
            spoolerList.Add(Resources.ProofControlSettings_Spooler_None, Resources.ProofControlSettings_Spooler_None);

            try
            {
                // Get all spooler installed on this machine and add names as items
                foreach (String printer in global::System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    // Each installed printer name is passed for both arguments.
                    spoolerList.Add(printer, printer);
                }
            }
            catch (Exception e)
            {
                // If enumerating printers fails, the error is traced, and the returned list still
                // holds the none entry and any names added before the failure.
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "GetSpoolerList", "Spooler list can't be loaded (e.g. service is not started). Inner message: " + e.Message));
            }

            return spoolerList;
        }
        #endregion Methods
    }
}
