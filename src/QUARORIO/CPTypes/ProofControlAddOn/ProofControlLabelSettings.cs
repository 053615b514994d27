/*
 * Holds the label-printing options for proofers that print labels directly and for proofers that
 * need an external label printer, and exposes them to a property editor through display and editor
 * attributes. Property setters change only the in-memory fields. UpdateProofControlLabelSettings
 * writes all five values under the ProofControl section and copies them into the fields only when
 * every write reports success. GetSpoolerList supplies the choices for the spooler property, which
 * names it through SourceName. Persisting requires the constructor that takes an IDbCommon,
 * because an instance built with the parameterless constructor has no database and its update call
 * throws.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms.Design;

using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlLabelSettings : IProofControlLabelSettings
    {
        #region Private fields

        /// <summary>
        /// Stays null when the parameterless constructor is used; being readonly, it can only be
        /// assigned in a constructor.
        /// </summary>
        private readonly IDbCommon _dbCommon;

        private string _directLabelPrintingLogoImage;
        private ProofControlAddOnProcessingMode _directLabelPrintingMode;
        private string _externalLabelPrintingLogoImage;
        private ProofControlAddOnProcessingMode _externalLabelPrintingMode;
        private string _externalLabelPrintingSpooler;
        #endregion

        #region Class constructors

        /// <summary>
        /// Sets defaults: no logo, mode Always for both printing paths, and the localized "none"
        /// spooler, which is also the first entry GetSpoolerList offers, so a fresh instance
        /// already holds a selectable value.
        /// </summary>
        public ProofControlLabelSettings()
        {
            _directLabelPrintingLogoImage = string.Empty;
            _directLabelPrintingMode = ProofControlAddOnProcessingMode.Always;
            _externalLabelPrintingLogoImage = string.Empty;
            _externalLabelPrintingMode = ProofControlAddOnProcessingMode.Always;
            _externalLabelPrintingSpooler = Resources.ProofControlSettings_Spooler_None;
        }

        /// <summary>
        /// Chains to the parameterless constructor so the defaults are set first; a null database
        /// is rejected here, which guarantees that instances built this way can persist.
        /// </summary>
        public ProofControlLabelSettings(IDbCommon dbCommon) : this()
        {
            if (dbCommon == null)
            {
                throw new ArgumentNullException("dbCommon");
            }

            this._dbCommon = dbCommon;
        }

        #endregion

        //####################################################################################
        #region Direct Printing Settings

        [Editor(typeof(FileNameEditor), typeof(UITypeEditor)),
            QUARORIODisplay("Logo Image for Label", "Proofer Supporting Direct Label Printing", "Logo image for label printed on proofer that supports direct label printing.",
                       ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_LogoImageForLabel",
                       CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_DirectLabelPrinting",
                       DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_LogoImageForLabel_DirectPrinting",
                       FileFilter = @"All Logo Files|*.bmp;*.jpg;*.tif;*.png;*.gif|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png|GIF (*.gif)|*.gif",
                       Priority = 1),
            QUARORIOEnumGroup(new[] { "Proofer Supporting Direct Label Printing" }, Priority = 2)]
        public string DirectLabelPrintingLogoImage
        {
            get { return _directLabelPrintingLogoImage; }
            set { _directLabelPrintingLogoImage = value; }
        }

        [QUARORIODisplay("Print Label Automatically on Proofer", "Proofer Supporting Direct Label Printing", "Choose mode of automatically label printing on proofer that supports direct label printing.",
                        ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_PrintingMode_DirectPrinting",
                        CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_DirectLabelPrinting",
                        DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_PrintingMode_DirectPrinting",
                        Priority = 2), 
            QUARORIOEnumGroup(new[] { "Proofer Supporting Direct Label Printing" }, Priority = 2)]
        public ProofControlAddOnProcessingMode DirectLabelPrintingMode
        {
            get { return _directLabelPrintingMode; }
            set { _directLabelPrintingMode = value; }
        }

        #endregion


        //####################################################################################
        #region External Printing Settings

        [Editor(typeof (FileNameEditor), typeof (UITypeEditor)),
            QUARORIODisplay("Logo Image for Label", "Proofer Not Supporting Direct Label Printing", "Logo image for label printed on proofer that not supports direct label printing.",
                       ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_LogoImageForLabel",
                       CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_ExternalLabelPrinting",
                       DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_LogoImageForLabel_ExternalPrinting",
                       FileFilter = @"All Logo Files|*.bmp;*.jpg;*.tif;*.png;*.gif|BMP (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png|GIF (*.gif)|*.gif",
                       Priority = 2),            
            QUARORIOEnumGroup(new[] { "Proofer Not Supporting Direct Label Printing" }, Priority = 3)]
        public string ExternalLabelPrintingLogoImage
        {
            get { return _externalLabelPrintingLogoImage; }
            set { _externalLabelPrintingLogoImage = value; }
        }

        [QUARORIODisplay("Print Label Automatically on External Label Printer", "Proofer Not Supporting Direct Label Printing", "Choose mode of automatically label printing on proofer that not supports direct label printing.",
                        ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_PrintingMode_ExternalPrinting",
                        CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_ExternalLabelPrinting",
                        DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_PrintingMode_ExternalPrinting",
                        Priority = 3), 
            QUARORIOEnumGroup(new[] { "Proofer Not Supporting Direct Label Printing" }, Priority = 3)]
        public ProofControlAddOnProcessingMode ExternalLabelPrintingMode
        {
            get { return _externalLabelPrintingMode; }
            set { _externalLabelPrintingMode = value; }
        }

        /// <summary>
        /// SourceName names GetSpoolerList below as the provider of the selectable spooler entries.
        /// </summary>
        [QUARORIODisplay("Label Printing Spooler", "Proofer Not Supporting Direct Label Printing", "Choose spooler for label printing.",
                        ResourceType = typeof(Resources), DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_LabelPrintingSpooler",
                        CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_ExternalLabelPrinting",
                        DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_LabelPrintingSppoler", SourceName = "GetSpoolerList",
                        Priority = 1),
            QUARORIOEnumGroup(new[] { "Proofer Not Supporting Direct Label Printing" }, Priority = 3)]
        public string ExternalLabelPrintingSpooler
        {
            get { return _externalLabelPrintingSpooler; }
            set { _externalLabelPrintingSpooler = value; }
        }

        #endregion

        /// <summary>
        /// Writes the five values in a fixed order: direct logo, direct mode, external logo,
        /// external mode, spooler. The modes are written as enum names, and the returned flag is
        /// true only if all five writes succeeded.
        /// </summary>
        public bool UpdateProofControlLabelSettings(string directLabelPrintingLogoImage, ProofControlAddOnProcessingMode directLabelPrintingMode,
                                                    string externalLabelPrintingLogoImage, ProofControlAddOnProcessingMode externalLabelPrintingMode,
                                                    string externalLabelPrintingSpooler)
        {
            bool success;

            // Without a database the method throws before any write, so nothing is persisted and
            // the fields keep their values.
            if (this._dbCommon != null)
            {
                success = _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                               ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDirectLabelLogo, directLabelPrintingLogoImage);

                // The non-short-circuiting &= still performs every later write after a failed one.
                // If the second write returns false, the last three are still written, success
                // ends false, and the fields below are left unchanged.
                success &= _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                               ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailDirectLabelMode, directLabelPrintingMode.ToString());

                success &= _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                               ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelLogo, externalLabelPrintingLogoImage);

                success &= _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                               ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelMode, externalLabelPrintingMode.ToString());

                success &= _dbCommon.WriteDbInfo(ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBTitle,
                                                 ProofControlAddOnSettingsConstants.ProofControlAddOnSettingsDBDetailExternalLabelSpooler,
                                                 externalLabelPrintingSpooler);
            }
            else
            {
                throw new ArgumentException("ProofControlLabelSettings->DbCommon not set.");
            }

            // The in-memory fields are replaced all together or not at all; on any failed write
            // they keep their previous values.
            if (success)
            {
                _directLabelPrintingLogoImage = directLabelPrintingLogoImage;
                _directLabelPrintingMode = directLabelPrintingMode;

                _externalLabelPrintingLogoImage = externalLabelPrintingLogoImage;
                _externalLabelPrintingMode = externalLabelPrintingMode;
                _externalLabelPrintingSpooler = externalLabelPrintingSpooler;
            }

            return success;
        }

        /// <summary>
        /// Builds the spooler choices, using each printer's name as both its key and its shown
        /// text. The localized "none" entry always comes first, so the list is never empty.
        /// </summary>
        public QUARORIOPropertyItemCollection GetSpoolerList(Object target, PropertyInfo property)
        {
            QUARORIOPropertyItemCollection lstItems = new QUARORIOPropertyItemCollection();
            lstItems.Add(Resources.ProofControlSettings_Spooler_None, Resources.ProofControlSettings_Spooler_None);

            // Enumerating installed printers can throw when the print spooler cannot be reached.
            // The error is traced, and the list is returned with the entries added before the
            // failure, at least the "none" entry.
            try
            {
	            foreach (string printer in PrinterSettings.InstalledPrinters)
	            {
	                lstItems.Add(printer, printer);
	            }
            }
            catch (Exception e)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetSpoolerList", "Spooler list can't be loaded (e.g. service is not started). Inner message: " + e.Message));
            }

            return lstItems;
        }
    }
}
