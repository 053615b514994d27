namespace QUARORIO.CPTools.Controls.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp;
                    if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons) {
                        temp = new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-FlatIcons", typeof(Resources).Assembly);
                    } else {
                        temp = new global::System.Resources.ResourceManager("QUARORIO.CP.Properties.Resources-Default", typeof(Resources).Assembly);
                    }
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0296_Bild_Entfernen {
            get {
                object obj = ResourceManager.GetObject("_0296_Bild_Entfernen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0296_Bild_Hinzufuegen {
            get {
                object obj = ResourceManager.GetObject("_0296_Bild_Hinzufuegen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_addprinterdia_add_mediasize {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_addprinterdia_add_mediasize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_sys_papers_media_add {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_sys_papers_media_size {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_sys_papers_media_size", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_system_duplicate {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_system_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_calibrationsets {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_calibrationsets", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_calisetdia_measurement {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_calisetdia_measurement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_calisetdia_properties {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_calisetdia_properties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_colormanagement {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_colormanagement", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_proofstanddia_rules {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_proofstanddia_rules", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_proofverification {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_proofverification", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_070612_tab_spotcolorset_properties {
            get {
                object obj = ResourceManager.GetObject("_0320_070612_tab_spotcolorset_properties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_07612_tab_import {
            get {
                object obj = ResourceManager.GetObject("_0320_07612_tab_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_error {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_hold {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_printing {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_printing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_ready {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_ready", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_ripping {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_ripping", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_waiting_for_nesting {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_waiting_for_nesting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0320_Printqueue_waiting_for_paper_change {
            get {
                object obj = ResourceManager.GetObject("_0320_Printqueue_waiting_for_paper_change", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0389_080430_Image_Preview {
            get {
                object obj = ResourceManager.GetObject("_0389_080430_Image_Preview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0389_44er_Icons_01a_tm_1 {
            get {
                object obj = ResourceManager.GetObject("_0389_44er_Icons_01a_tm_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0389_44er_Icons_01a_tm_2 {
            get {
                object obj = ResourceManager.GetObject("_0389_44er_Icons_01a_tm_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _0389_44er_Icons_01a_tm_3 {
            get {
                object obj = ResourceManager.GetObject("_0389_44er_Icons_01a_tm_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _availablePrintingInkTabPageCtrl {
            get {
                object obj = ResourceManager.GetObject("_availablePrintingInkTabPageCtrl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _databaseConnectionTabPageCtrl {
            get {
                object obj = ResourceManager.GetObject("_databaseConnectionTabPageCtrl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _infoBtn_Picture {
            get {
                object obj = ResourceManager.GetObject("_infoBtn_Picture", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap _printingConditionTabPageCtrl {
            get {
                object obj = ResourceManager.GetObject("_printingConditionTabPageCtrl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Accept_Enabled {
            get {
                object obj = ResourceManager.GetObject("Accept_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap activate_all {
            get {
                object obj = ResourceManager.GetObject("activate_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap activate_all_disabled {
            get {
                object obj = ResourceManager.GetObject("activate_all_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Selected Items: {0}.
        /// </summary>
        public static string ActivationDialog_NumberOfSelectedItems {
            get {
                return ResourceManager.GetString("ActivationDialog_NumberOfSelectedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string AddCaliSetDialog_Filter_All {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Filter_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Calibration Sets.
        /// </summary>
        public static string AddCaliSetDialog_Filter_CustomCalis {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Filter_CustomCalis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QUARORIO Calibration Sets.
        /// </summary>
        public static string AddCaliSetDialog_Filter_QUARORIOCalis {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Filter_QUARORIOCalis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installed Printers.
        /// </summary>
        public static string AddCaliSetDialog_Filter_InstalledPrinterCalis {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Filter_InstalledPrinterCalis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Set.
        /// </summary>
        public static string AddCaliSetDialog_Header_CaliSet {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Header_CaliSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string AddCaliSetDialog_Header_Select {
            get {
                return ResourceManager.GetString("AddCaliSetDialog_Header_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Arrows_Down_icon {
            get {
                object obj = ResourceManager.GetObject("Arrows_Down_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Arrows_Left_icon {
            get {
                object obj = ResourceManager.GetObject("Arrows_Left_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Arrows_Right_icon {
            get {
                object obj = ResourceManager.GetObject("Arrows_Right_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Arrows_Up_icon {
            get {
                object obj = ResourceManager.GetObject("Arrows_Up_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap background {
            get {
                object obj = ResourceManager.GetObject("background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap backgroundSmall {
            get {
                object obj = ResourceManager.GetObject("backgroundSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap backgroundSmallOff {
            get {
                object obj = ResourceManager.GetObject("backgroundSmallOff", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Beschnittenes_Format_Aussen {
            get {
                object obj = ResourceManager.GetObject("Beschnittenes_Format_Aussen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Beschnittenes_Format_Innen {
            get {
                object obj = ResourceManager.GetObject("Beschnittenes_Format_Innen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Beschnittenes_Format_Rahmen {
            get {
                object obj = ResourceManager.GetObject("Beschnittenes_Format_Rahmen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bildformat_Aussen {
            get {
                object obj = ResourceManager.GetObject("Bildformat_Aussen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bildformat_Innen {
            get {
                object obj = ResourceManager.GetObject("Bildformat_Innen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bildformat_Papiertinte {
            get {
                object obj = ResourceManager.GetObject("Bildformat_Papiertinte", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bildformat_Rahmen {
            get {
                object obj = ResourceManager.GetObject("Bildformat_Rahmen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Bildformat_Rahmen1 {
            get {
                object obj = ResourceManager.GetObject("Bildformat_Rahmen1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop marker over this node will move them to the beginning of this node.
        /// </summary>
        public static string BindingNodeToolTipText {
            get {
                return ResourceManager.GetString("BindingNodeToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Btn_DotProof {
            get {
                object obj = ResourceManager.GetObject("Btn_DotProof", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Btn_Hand {
            get {
                object obj = ResourceManager.GetObject("Btn_Hand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Btn_PickColor {
            get {
                object obj = ResourceManager.GetObject("Btn_PickColor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Btn_Select {
            get {
                object obj = ResourceManager.GetObject("Btn_Select", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string ButtonAddToolTipText {
            get {
                return ResourceManager.GetString("ButtonAddToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ButtonDeleteToolTipText {
            get {
                return ResourceManager.GetString("ButtonDeleteToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        public static string ButtonDuplicateToolTipText {
            get {
                return ResourceManager.GetString("ButtonDuplicateToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        public static string ButtonEditToolTipText {
            get {
                return ResourceManager.GetString("ButtonEditToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate print condition.
        /// </summary>
        public static string ButtonGeneratePCstandardToolTipText {
            get {
                return ResourceManager.GetString("ButtonGeneratePCstandardToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show help.
        /// </summary>
        public static string ButtonHelpToolTipText {
            get {
                return ResourceManager.GetString("ButtonHelpToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string ButtonResetToolTipText {
            get {
                return ResourceManager.GetString("ButtonResetToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set as reference print setting.
        /// </summary>
        public static string ButtonSetAsReferenceToolTipText {
            get {
                return ResourceManager.GetString("ButtonSetAsReferenceToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration  Set Container either null or empty ..
        /// </summary>
        public static string CaliContainerIsNullOrEmpty {
            get {
                return ResourceManager.GetString("CaliContainerIsNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available Printing Condition.
        /// </summary>
        public static string CaliSetCtrl_CaliSetList_Header {
            get {
                return ResourceManager.GetString("CaliSetCtrl_CaliSetList_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close Wizard.
        /// </summary>
        public static string CancelPage_CloseWizardText {
            get {
                return ResourceManager.GetString("CancelPage_CloseWizardText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimization cycle was canceled. You can resume or abort the optimization..
        /// </summary>
        public static string CancelPage_InfoText {
            get {
                return ResourceManager.GetString("CancelPage_InfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume.
        /// </summary>
        public static string CancelPage_ResumeWizardText {
            get {
                return ResourceManager.GetString("CancelPage_ResumeWizardText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelToolStripButtonAndMenuItemImportedDlgText {
            get {
                return ResourceManager.GetString("CancelToolStripButtonAndMenuItemImportedDlgText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A change in the loaded printer paper will approximately reduce the printers color space size by {0}%!  Continue?.
        /// </summary>
        public static string ChangePrinterPaperDialogMessage {
            get {
                return ResourceManager.GetString("ChangePrinterPaperDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete currently selected rules.
        /// </summary>
        public static string ChannelMappingRules_DeleteRule {
            get {
                return ResourceManager.GetString("ChannelMappingRules_DeleteRule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ChannelTableItemCut_White_image {
            get {
                object obj = ResourceManager.GetObject("ChannelTableItemCut_White_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ChannelViewColorComboBoxCellCut_ScissorCellICon {
            get {
                object obj = ResourceManager.GetObject("ChannelViewColorComboBoxCellCut_ScissorCellICon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        public static string ChannelViewGradationComboBoxCell_DoOpenGradationFileDialog_AllFilesFilter {
            get {
                return ResourceManager.GetString("ChannelViewGradationComboBoxCell_DoOpenGradationFileDialog_AllFilesFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRTFile (*.prt)|*.prt|PRT-Diag File (*.prt4)|*.prt4|ICC profiles (*.icc, *.icm)|*.icc;*.icm|All files (*.*)|*.*.
        /// </summary>
        public static string ChannelViewGradationComboBoxCell_DoOpenGradationFileDialog_GradationFileFilter {
            get {
                return ResourceManager.GetString("ChannelViewGradationComboBoxCell_DoOpenGradationFileDialog_GradationFileFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CheckCali {
            get {
                object obj = ResourceManager.GetObject("CheckCali", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap chImg {
            get {
                object obj = ResourceManager.GetObject("chImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap collapse {
            get {
                object obj = ResourceManager.GetObject("collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Color_Manager_About {
            get {
                object obj = ResourceManager.GetObject("Color_Manager_About", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MXD:.
        /// </summary>
        public static string ColorManagement_Channel_MxdNamePrefix {
            get {
                return ResourceManager.GetString("ColorManagement_Channel_MxdNamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MXN:.
        /// </summary>
        public static string ColorManagement_Channel_MxnNamePrefix {
            get {
                return ResourceManager.GetString("ColorManagement_Channel_MxnNamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MXU:.
        /// </summary>
        public static string ColorManagement_Channel_MxUnmanagedNamePrefix {
            get {
                return ResourceManager.GetString("ColorManagement_Channel_MxUnmanagedNamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dgl. Gray.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDglGray {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDglGray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Black.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgBlack {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgBlack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blue.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgBlue {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CMYK value.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgCMYKValue {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgCMYKValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyan.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgCyan {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgCyan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Green.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgGreen {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAB value.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgLABValue {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgLABValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magenta.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgMagenta {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgMagenta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Red.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotCOlorDlgRed {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotCOlorDlgRed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yellow.
        /// </summary>
        public static string ComboBoxItemText_DefineSpotColorDlgYellow {
            get {
                return ResourceManager.GetString("ComboBoxItemText_DefineSpotColorDlgYellow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap comlink_finish {
            get {
                object obj = ResourceManager.GetObject("comlink_finish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap comlink_print {
            get {
                object obj = ResourceManager.GetObject("comlink_print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CP05_icon_i_Information_Enabled {
            get {
                object obj = ResourceManager.GetObject("CP05_icon_i_Information_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap deactivate_all {
            get {
                object obj = ResourceManager.GetObject("deactivate_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Dialog_Status_error_16x16 {
            get {
                object obj = ResourceManager.GetObject("Dialog_Status_error_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Dialog_Status_warning_16x16 {
            get {
                object obj = ResourceManager.GetObject("Dialog_Status_warning_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Serial Number to Dongle.
        /// </summary>
        public static string DongleSerialNumber_AddCaption {
            get {
                return ResourceManager.GetString("DongleSerialNumber_AddCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Dongle serial number.
        /// </summary>
        public static string DongleSerialNumber_EditCaption {
            get {
                return ResourceManager.GetString("DongleSerialNumber_EditCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dongle serial number can not be empty.
        /// </summary>
        public static string DongleSerialNumber_EmptySerialNumber {
            get {
                return ResourceManager.GetString("DongleSerialNumber_EmptySerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dongle serial number already exist.
        /// </summary>
        public static string DongleSerialNumber_SerialNumberExist {
            get {
                return ResourceManager.GetString("DongleSerialNumber_SerialNumberExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial number must be 10 digits long.
        /// </summary>
        public static string DongleSerialNumber_TooMuchDigits {
            get {
                return ResourceManager.GetString("DongleSerialNumber_TooMuchDigits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dongle serial number can contain white spaces.
        /// </summary>
        public static string DongleSerialNumber_WrongCharacters {
            get {
                return ResourceManager.GetString("DongleSerialNumber_WrongCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to delete the serial number &quot;{0}&quot; from the selected dongle ?.
        /// </summary>
        public static string DongleSerialNumbersDialog_DeleteMessage {
            get {
                return ResourceManager.GetString("DongleSerialNumbersDialog_DeleteMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to move to.
        /// </summary>
        public static string DragEnterMsgToUserMoveTo {
            get {
                return ResourceManager.GetString("DragEnterMsgToUserMoveTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Duplicate Binding.
        /// </summary>
        public static string ErrorDuplicateBindings {
            get {
                return ResourceManager.GetString("ErrorDuplicateBindings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: No Bindings.
        /// </summary>
        public static string ErrorNoBindings {
            get {
                return ResourceManager.GetString("ErrorNoBindings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: Undefined Binding.
        /// </summary>
        public static string ErrorUndefinedBinding {
            get {
                return ResourceManager.GetString("ErrorUndefinedBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EskoLogo {
            get {
                object obj = ResourceManager.GetObject("EskoLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap expand {
            get {
                object obj = ResourceManager.GetObject("expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap False_Enabled {
            get {
                object obj = ResourceManager.GetObject("False_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Filter {
            get {
                object obj = ResourceManager.GetObject("Filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the flow to upload the files...
        /// </summary>
        public static string FlowIsMissing {
            get {
                return ResourceManager.GetString("FlowIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FrontPrintmode {
            get {
                object obj = ResourceManager.GetObject("FrontPrintmode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the FTP host name...
        /// </summary>
        public static string FtpHostNameIsMissing {
            get {
                return ResourceManager.GetString("FtpHostNameIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string FtpUploadControl_HeaderFileName {
            get {
                return ResourceManager.GetString("FtpUploadControl_HeaderFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string FtpUploadControl_HeaderFileSize {
            get {
                return ResourceManager.GetString("FtpUploadControl_HeaderFileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string FtpUploadControl_HeaderStatus {
            get {
                return ResourceManager.GetString("FtpUploadControl_HeaderStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP address.
        /// </summary>
        public static string FtpUploadControl_HeaderTargetAddress {
            get {
                return ResourceManager.GetString("FtpUploadControl_HeaderTargetAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload date.
        /// </summary>
        public static string FtpUploadControl_HeaderUploadedDate {
            get {
                return ResourceManager.GetString("FtpUploadControl_HeaderUploadedDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gamut file for selected calibration set is not available.
        ///Either no gamut file is included in the calibration set or the gamut file for the
        ///selected color mode (process or spot color) is not available..
        /// </summary>
        public static string GamutFileInNotAvailableForChoosenCalibrationSetSelectPRinterPageErrorMsg {
            get {
                return ResourceManager.GetString("GamutFileInNotAvailableForChoosenCalibrationSetSelectPRinterPageErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GamutViewerImage19x19 {
            get {
                object obj = ResourceManager.GetObject("GamutViewerImage19x19", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GamutViewerImage19x19_Disabled {
            get {
                object obj = ResourceManager.GetObject("GamutViewerImage19x19_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap GamutViewerImage22x22 {
            get {
                object obj = ResourceManager.GetObject("GamutViewerImage22x22", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap general_16x16px_search {
            get {
                object obj = ResourceManager.GetObject("general_16x16px_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap QUARORIO_ProofMedia_RGB_rz {
            get {
                object obj = ResourceManager.GetObject("QUARORIO_ProofMedia_RGB_rz", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QUARORIO Open-Color.
        /// </summary>
        public static string QUARORIOOpenColorStripNodeName {
            get {
                return ResourceManager.GetString("QUARORIOOpenColorStripNodeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap i_list_8x8_locked_readonly {
            get {
                object obj = ResourceManager.GetObject("i_list_8x8_locked_readonly", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap i_list_8x8_locked_readonly_selected {
            get {
                object obj = ResourceManager.GetObject("i_list_8x8_locked_readonly_selected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap icon_16x16px_CuttingChannel {
            get {
                object obj = ResourceManager.GetObject("icon_16x16px_CuttingChannel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color:.
        /// </summary>
        public static string ImageAddOnes_LabelsControl_Color {
            get {
                return ResourceManager.GetString("ImageAddOnes_LabelsControl_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_Color {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cutformat:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_CutFormat {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_CutFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imageformat:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_ImageFormat {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_ImageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long edge:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_LongEdge {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_LongEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual crop mark:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_ManualCrop {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_ManualCrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Middleline:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_MiddleLine {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_MiddleLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short edge:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_ShortEdge {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_ShortEdge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string ImageAddOnes_MarkerControl_Type {
            get {
                return ResourceManager.GetString("ImageAddOnes_MarkerControl_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string ImageAddOnes_PaperTintArea_Type {
            get {
                return ResourceManager.GetString("ImageAddOnes_PaperTintArea_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap imgDots {
            get {
                object obj = ResourceManager.GetObject("imgDots", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap imgError {
            get {
                object obj = ResourceManager.GetObject("imgError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap imgInfo {
            get {
                object obj = ResourceManager.GetObject("imgInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap imgInfo1 {
            get {
                object obj = ResourceManager.GetObject("imgInfo1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap imgWarning {
            get {
                object obj = ResourceManager.GetObject("imgWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ImportCaliFromFileIcon {
            get {
                object obj = ResourceManager.GetObject("ImportCaliFromFileIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap info_collapse {
            get {
                object obj = ResourceManager.GetObject("info_collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap info_expand {
            get {
                object obj = ResourceManager.GetObject("info_expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap info16 {
            get {
                object obj = ResourceManager.GetObject("info16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Infostatus_cancelled_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_cancelled_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Infostatus_finished_small {
            get {
                object obj = ResourceManager.GetObject("Infostatus_finished_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Job_hold {
            get {
                object obj = ResourceManager.GetObject("Job_hold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Job_print {
            get {
                object obj = ResourceManager.GetObject("Job_print", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap JobDefaults_SetAsDefault {
            get {
                object obj = ResourceManager.GetObject("JobDefaults_SetAsDefault", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1}pt.
        /// </summary>
        public static string LabelPageCtrl_FontDisplayFormat {
            get {
                return ResourceManager.GetString("LabelPageCtrl_FontDisplayFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap labels_edit {
            get {
                object obj = ResourceManager.GetObject("labels_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap labels_remove {
            get {
                object obj = ResourceManager.GetObject("labels_remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QUARORIO Spot Colors.
        /// </summary>
        public static string LIL_QUARORIOSpotColorSet {
            get {
                return ResourceManager.GetString("LIL_QUARORIOSpotColorSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you do not want the chosen &apos;Spot Colors&apos; to be available in the &apos;Job Inspector&apos; or &apos;Preferences Editor&apos; you can uncheck the check box in &apos;Proof&apos;..
        /// </summary>
        public static string MatchSpotColorDescription {
            get {
                return ResourceManager.GetString("MatchSpotColorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cycle.
        /// </summary>
        public static string MatchSpotColorIterationPage_IterationList_ColumnCycle {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPage_IterationList_ColumnCycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        public static string MatchSpotColorIterationPage_IterationList_ColumnOk {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPage_IterationList_ColumnOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overview.
        /// </summary>
        public static string MatchSpotColorIterationPage_IterationList_ColumnOverview {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPage_IterationList_ColumnOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color difference for selected spot colors:.
        /// </summary>
        public static string MatchSpotColorIterationPageColorDiffFormula {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageColorDiffFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you do not want to save the former optimizations select &apos;Roll back&apos;. Notice that all optimization cycles before will not be saved..
        /// </summary>
        public static string MatchSpotColorIterationPageDescription {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details (DE2000).
        /// </summary>
        public static string MatchSpotColorIterationPageDetailsButton {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageDetailsButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select this option to store the optimization result in the currently set printing condition. After clicking &apos;Save&apos; your new color values are available for proofing..
        /// </summary>
        public static string MatchSpotColorIterationPageFinishOptimization {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageFinishOptimization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you do not want to save the new calculations but use them only temporarily click &apos;Use Temporarily&apos;. The selected &apos;Spot Colors&apos; will be available as long as the current job is open. They will not be available for other jobs..
        /// </summary>
        public static string MatchSpotColorIterationPageFinishOptimizationInfo {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageFinishOptimizationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Further optimization cylces for &apos;{0}&apos; (cycle {1} / {2}).
        /// </summary>
        public static string MatchSpotColorIterationPageFurtherOptimizaiton {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageFurtherOptimizaiton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mark &apos;Standard&apos; (reference) and  color the selected spot color to be optimized. Alter the single or complete color of the selected color in the &apos;Edit&apos; box according to the changes you would like to achieve..
        /// </summary>
        public static string MatchSpotColorIterationPageFurtherOptimizationInfo {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageFurtherOptimizationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match selected Spot Colors.
        /// </summary>
        public static string MatchSpotColorIterationPageTitle {
            get {
                return ResourceManager.GetString("MatchSpotColorIterationPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic optimization is a time saving option that loops until the desired accuracy is reached.
        ///Please note that conflicts may occur  if there are overlaid colors. In that case manual optimization is recommended. .
        /// </summary>
        public static string MatchSpotColorPageAutomaticOptimizationInfo {
            get {
                return ResourceManager.GetString("MatchSpotColorPageAutomaticOptimizationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic optimization (recommended).
        /// </summary>
        public static string MatchSpotColorPageAutomaticOptimizationRadioButton {
            get {
                return ResourceManager.GetString("MatchSpotColorPageAutomaticOptimizationRadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color tolerance in dE2000.
        /// </summary>
        public static string MatchSpotColorPageColorTolerance {
            get {
                return ResourceManager.GetString("MatchSpotColorPageColorTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Define accuracy for matching spot colors. An accuracy level of 2.0 should be sufficient for most applications..
        /// </summary>
        public static string MatchSpotColorPageInfo {
            get {
                return ResourceManager.GetString("MatchSpotColorPageInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual optimization is a sophisticated option that enables you to choose the colors to be optimzed and to define the accuracy for each color..
        /// </summary>
        public static string MatchSpotColorPageManualOptimizationInfo {
            get {
                return ResourceManager.GetString("MatchSpotColorPageManualOptimizationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual optimization.
        /// </summary>
        public static string MatchSpotColorPageManualOptimizationRadioButton {
            get {
                return ResourceManager.GetString("MatchSpotColorPageManualOptimizationRadioButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maximum number of optimization cycles.
        /// </summary>
        public static string MatchSpotColorPageMaximumNumberOfCycles {
            get {
                return ResourceManager.GetString("MatchSpotColorPageMaximumNumberOfCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Optimization mode.
        /// </summary>
        public static string MatchSpotColorPageOptimizationMode {
            get {
                return ResourceManager.GetString("MatchSpotColorPageOptimizationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Match Spot Colors.
        /// </summary>
        public static string MatchSpotColorTitle {
            get {
                return ResourceManager.GetString("MatchSpotColorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Errors in configuration.
        /// </summary>
        public static string messageGroupError {
            get {
                return ResourceManager.GetString("messageGroupError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info about configuration.
        /// </summary>
        public static string messageGroupInformation {
            get {
                return ResourceManager.GetString("messageGroupInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warnings about configuration.
        /// </summary>
        public static string messageGroupWarning {
            get {
                return ResourceManager.GetString("messageGroupWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Beide_Kanten_Aussen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Beide_Kanten_Aussen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Beide_Kanten_Innen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Beide_Kanten_Innen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Beide_Kanten_Linie {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Beide_Kanten_Linie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Lange_Kante_Aussen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Lange_Kante_Aussen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Lange_Kante_Innen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Lange_Kante_Innen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Lange_Kante_Linie {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Lange_Kante_Linie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Schmale_Kante_Aussen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Schmale_Kante_Aussen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Schmale_Kante_Innen {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Schmale_Kante_Innen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Mittellinie_Schmale_Kante_Linie {
            get {
                object obj = ResourceManager.GetObject("Mittellinie_Schmale_Kante_Linie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recently Used.
        /// </summary>
        public static string MRUComboBoxTitle {
            get {
                return ResourceManager.GetString("MRUComboBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiImage {
            get {
                object obj = ResourceManager.GetObject("MultiImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiImage12x12 {
            get {
                object obj = ResourceManager.GetObject("MultiImage12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiMxdImage_12x12 {
            get {
                object obj = ResourceManager.GetObject("MultiMxdImage_12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiMxdImage_19x19 {
            get {
                object obj = ResourceManager.GetObject("MultiMxdImage_19x19", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiMxnImage {
            get {
                object obj = ResourceManager.GetObject("MultiMxnImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MultiMxnImage_12x12 {
            get {
                object obj = ResourceManager.GetObject("MultiMxnImage_12x12", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_44x44px_ComputerConnection {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_ComputerConnection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_44x44px_JobDefaults {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_JobDefaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_44x44px_PrintingCondition {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_PrintingCondition", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_44x44px_PrintingInks {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_PrintingInks", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap nav_44x44px_PrintSettings {
            get {
                object obj = ResourceManager.GetObject("nav_44x44px_PrintSettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the location for the upload...
        /// </summary>
        public static string NetworkLocationIsMissing {
            get {
                return ResourceManager.GetString("NetworkLocationIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ping reply delay.
        /// </summary>
        public static string NetworkQuality_PingDelay {
            get {
                return ResourceManager.GetString("NetworkQuality_PingDelay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ping timeout.
        /// </summary>
        public static string NetworkQuality_PingTimeout {
            get {
                return ResourceManager.GetString("NetworkQuality_PingTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No remote site defined.
        /// </summary>
        public static string NoRemoteSiteDefined {
            get {
                return ResourceManager.GetString("NoRemoteSiteDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a remote site name.
        /// </summary>
        public static string NoRemoteSiteName {
            get {
                return ResourceManager.GetString("NoRemoteSiteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find any similarity within the pictures..
        /// </summary>
        public static string OneBitPreviewFormNoSuitableAreaFoundPictureMessage {
            get {
                return ResourceManager.GetString("OneBitPreviewFormNoSuitableAreaFoundPictureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not show grid picture since specified patch size or grid size has a to high value for current image/screening resolution..
        /// </summary>
        public static string OneBitPreviewFormNotAbleToShowGridPictureMessage {
            get {
                return ResourceManager.GetString("OneBitPreviewFormNotAbleToShowGridPictureMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OpenColorRefresh {
            get {
                object obj = ResourceManager.GetObject("OpenColorRefresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Pantone_Live_4007 {
            get {
                object obj = ResourceManager.GetObject("Pantone_Live_4007", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop marker over this node will move them to the beginning of this node.
        /// </summary>
        public static string PaperTypeNodeToolTipText {
            get {
                return ResourceManager.GetString("PaperTypeNodeToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passwords do not match.
        /// </summary>
        public static string PasswordMismatch {
            get {
                return ResourceManager.GetString("PasswordMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No password specified.
        /// </summary>
        public static string PasswordMissing {
            get {
                return ResourceManager.GetString("PasswordMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combination Setup.
        /// </summary>
        public static string PatternRecognitionWizard_Combination {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_Combination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static string PatternRecognitionWizard_Finish {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string PatternRecognitionWizard_Next {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern Recognition.
        /// </summary>
        public static string PatternRecognitionWizard_Title {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unrecognized Files.
        /// </summary>
        public static string PatternRecognitionWizard_UnrecognizedFiles {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_UnrecognizedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable string part with any character (*).
        /// </summary>
        public static string PatternRecognitionWizard_VariableStringAnyCharacterAllFilesDescription {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_VariableStringAnyCharacterAllFilesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable string part fixed length (? and/or #).
        /// </summary>
        public static string PatternRecognitionWizard_VariableStringFixedLengthAllFilesDescription {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_VariableStringFixedLengthAllFilesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analyzing the Fixstring completed. Error while analyzing the Varstring.
        /// </summary>
        public static string PatternRecognitionWizard_VariableStringFixedLengthDescription {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_VariableStringFixedLengthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable string part variable length (@).
        /// </summary>
        public static string PatternRecognitionWizard_VariableStringVariableLengthDescription {
            get {
                return ResourceManager.GetString("PatternRecognitionWizard_VariableStringVariableLengthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PrinterNeedsCalibration {
            get {
                object obj = ResourceManager.GetObject("PrinterNeedsCalibration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop marker over this node will move them to the end of this node.
        /// </summary>
        public static string PrinterTypeNodeToolTipText {
            get {
                return ResourceManager.GetString("PrinterTypeNodeToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Layer (not editable).
        /// </summary>
        public static string PrintLayersMainLayerName {
            get {
                return ResourceManager.GetString("PrintLayersMainLayerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ProofMedia_4c {
            get {
                object obj = ResourceManager.GetObject("ProofMedia_4c", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ready_icon {
            get {
                object obj = ResourceManager.GetObject("ready_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SiteName already exists. Please choose another or discard operation..
        /// </summary>
        public static string RemoteSiteNameAlreadyExist {
            get {
                return ResourceManager.GetString("RemoteSiteNameAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote site name is longer than 250 characters already. In order to set area under site, first change remote site name..
        /// </summary>
        public static string RemoteSiteNameLengthExceed {
            get {
                return ResourceManager.GetString("RemoteSiteNameLengthExceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently the used FTP host is not reachable.
        ///You can verify this here &lt;{0}&gt;
        ///
        ///Please specify a valid FTP host name...
        /// </summary>
        public static string RemoteSiteSendToDlg_WarningInfo_FtpUnreachable {
            get {
                return ResourceManager.GetString("RemoteSiteSendToDlg_WarningInfo_FtpUnreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currently the used network location &apos;{0}&apos; is not accessable..
        /// </summary>
        public static string RemoteSiteSendToDlg_WarningInfo_NetworkLocationUnreachable {
            get {
                return ResourceManager.GetString("RemoteSiteSendToDlg_WarningInfo_NetworkLocationUnreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Averaged dE2000&quot;.
        /// </summary>
        public static string ResultDetailsDialog_AveragedE {
            get {
                return ResourceManager.GetString("ResultDetailsDialog_AveragedE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Maximum dE2000&quot;.
        /// </summary>
        public static string ResultDetailsDialog_MaximumdE {
            get {
                return ResourceManager.GetString("ResultDetailsDialog_MaximumdE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Gamut.
        /// </summary>
        public static string ResultDetailsDialog_ResultTable_ColumnTextInGamut {
            get {
                return ResourceManager.GetString("ResultDetailsDialog_ResultTable_ColumnTextInGamut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ResultDetailsDialog_ResultTable_ColumnTextName {
            get {
                return ResourceManager.GetString("ResultDetailsDialog_ResultTable_ColumnTextName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReversePrintmode {
            get {
                object obj = ResourceManager.GetObject("ReversePrintmode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Right_Enabled {
            get {
                object obj = ResourceManager.GetObject("Right_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap search_display_clear {
            get {
                object obj = ResourceManager.GetObject("search_display_clear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap search_display_search {
            get {
                object obj = ResourceManager.GetObject("search_display_search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following page is used to choose a printer..
        /// </summary>
        public static string SelectPrinterPage_Description {
            get {
                return ResourceManager.GetString("SelectPrinterPage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select printer and print setting for the job..
        /// </summary>
        public static string SelectPrinterPage_Info {
            get {
                return ResourceManager.GetString("SelectPrinterPage_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded Media:.
        /// </summary>
        public static string SelectPrinterPage_LoadedMedia {
            get {
                return ResourceManager.GetString("SelectPrinterPage_LoadedMedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If  your printer is not listed above add it by opening the &apos;Options&apos; and clicking &apos;Edit/Add Printer &amp; Ink/Paper&apos;..
        /// </summary>
        public static string SelectPrinterPage_PrintSettingsInfo {
            get {
                return ResourceManager.GetString("SelectPrinterPage_PrintSettingsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Printer:.
        /// </summary>
        public static string SelectPrinterPage_SelectPrinter {
            get {
                return ResourceManager.GetString("SelectPrinterPage_SelectPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Print Setting:.
        /// </summary>
        public static string SelectPrinterPage_SelectPrintSettings {
            get {
                return ResourceManager.GetString("SelectPrinterPage_SelectPrintSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Printer.
        /// </summary>
        public static string SelectPrinterPage_Title {
            get {
                return ResourceManager.GetString("SelectPrinterPage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please setup a proof standard rule. Select the printer that will be the basis of this proof setup. Finally create your new proof standard..
        /// </summary>
        public static string SelectProofStandardPageInformation {
            get {
                return ResourceManager.GetString("SelectProofStandardPageInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load MX Profile.
        /// </summary>
        public static string SelectProofStandardPageLoadMxProfileButton {
            get {
                return ResourceManager.GetString("SelectProofStandardPageLoadMxProfileButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer color space used for proofing:.
        /// </summary>
        public static string SelectProofStandardPageMainDescription {
            get {
                return ResourceManager.GetString("SelectProofStandardPageMainDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The choice of the printer in this rule determines which paper and ink combination the customer will receive.
        ///The gamut of the following combination will be displayed during the following proof..
        /// </summary>
        public static string SelectProofStandardPageMainInfo {
            get {
                return ResourceManager.GetString("SelectProofStandardPageMainInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Printer.
        /// </summary>
        public static string SelectProofStandardPageMainTitle {
            get {
                return ResourceManager.GetString("SelectProofStandardPageMainTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching available standards for gamut shown. Please select another per printer.
        /// </summary>
        public static string SelectProofStandardPageNoAvailableProofStandards {
            get {
                return ResourceManager.GetString("SelectProofStandardPageNoAvailableProofStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected proof standard will be considered to be covered during the following proof..
        /// </summary>
        public static string SelectProofStandardPageStandardInfo {
            get {
                return ResourceManager.GetString("SelectProofStandardPageStandardInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Name.
        /// </summary>
        public static string SelectSpotColorsPage_ColumnHeaderColorName {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_ColumnHeaderColorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Gamut.
        /// </summary>
        public static string SelectSpotColorsPage_ColumnHeaderInGamut {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_ColumnHeaderInGamut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available.
        /// </summary>
        public static string SelectSpotColorsPage_ColumnHeaderInPatches {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_ColumnHeaderInPatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection.
        /// </summary>
        public static string SelectSpotColorsPage_ColumnHeaderSelection {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_ColumnHeaderSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select spot colors below. The &apos;Spot Colors&apos; you select may be linked to areas of your design (e.g. Pantone 123) so please make sure they are properly used in the files..
        /// </summary>
        public static string SelectSpotColorsPage_Description {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If &apos;Spot Colors&apos; of your design are not exactly matching your printing condition you can optimize them here. (Selected spot colors set to &apos;Reference&apos; (ref = 100%) will be ignored as you have selected them as appropriate. All others will be optimized).
        /// </summary>
        public static string SelectSpotColorsPage_Info {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No search result.
        /// </summary>
        public static string SelectSpotColorsPage_NoSearchResults {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_NoSearchResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string SelectSpotColorsPage_ProgressBar_Loading {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_ProgressBar_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Results: {0} &apos;Spot Colors&apos;.
        /// </summary>
        public static string SelectSpotColorsPage_SearchResultsInfo {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_SearchResultsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected: {0} &apos;Spot Colors&apos;.
        /// </summary>
        public static string SelectSpotColorsPage_SelectedInfo {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_SelectedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Proof Mode.
        /// </summary>
        public static string SelectSpotColorsPage_SelectProofMode {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_SelectProofMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available Spot Colors.
        /// </summary>
        public static string SelectSpotColorsPage_SelectSpotColors {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_SelectSpotColors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spot Colors.
        /// </summary>
        public static string SelectSpotColorsPage_Title {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total: {0} colors.
        /// </summary>
        public static string SelectSpotColorsPage_Total {
            get {
                return ResourceManager.GetString("SelectSpotColorsPage_Total", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string SpotColorIterationWizard_Back {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string SpotColorIterationWizard_Cancel {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string SpotColorIterationWizard_Close {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resume.
        /// </summary>
        public static string SpotColorIterationWizard_Resume {
            get {
                return ResourceManager.GetString("SpotColorIterationWizard_Resume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StandardDialog_TabButton_ProofControl {
            get {
                object obj = ResourceManager.GetObject("StandardDialog_TabButton_ProofControl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StandardIcon {
            get {
                object obj = ResourceManager.GetObject("StandardIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Set.
        /// </summary>
        public static string Standards_CalibrationSet_ButtonText {
            get {
                return ResourceManager.GetString("Standards_CalibrationSet_ButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StartAutoCaliWizard {
            get {
                object obj = ResourceManager.GetObject("StartAutoCaliWizard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StartCali {
            get {
                object obj = ResourceManager.GetObject("StartCali", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StartWhiteLin {
            get {
                object obj = ResourceManager.GetObject("StartWhiteLin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap state2_finish_32 {
            get {
                object obj = ResourceManager.GetObject("state2_finish_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap status_32x32_Printer_NotCalibrated {
            get {
                object obj = ResourceManager.GetObject("status_32x32_Printer_NotCalibrated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap status_8x8_Printer_NotCalibrated {
            get {
                object obj = ResourceManager.GetObject("status_8x8_Printer_NotCalibrated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ImageStrip (default).
        /// </summary>
        public static string StripDefaultType_ImageStrip {
            get {
                return ResourceManager.GetString("StripDefaultType_ImageStrip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JobStrip (default).
        /// </summary>
        public static string StripDefaultType_JobStrip {
            get {
                return ResourceManager.GetString("StripDefaultType_JobStrip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sum {
            get {
                object obj = ResourceManager.GetObject("Sum", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap system_export {
            get {
                object obj = ResourceManager.GetObject("system_export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap system_import {
            get {
                object obj = ResourceManager.GetObject("system_import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tab_addprinter_advanced_settings {
            get {
                object obj = ResourceManager.GetObject("tab_addprinter_advanced_settings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tab_dia_print_generalsettings {
            get {
                object obj = ResourceManager.GetObject("tab_dia_print_generalsettings", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tab_proofstandard_colormanage {
            get {
                object obj = ResourceManager.GetObject("tab_proofstandard_colormanage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tab_proofstandard_properites {
            get {
                object obj = ResourceManager.GetObject("tab_proofstandard_properites", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Add {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_CancelJob {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_CancelJob", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Delete {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Duplicate {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Edit {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Export {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Help {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Import {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Import", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_NewProofControlStandard {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_NewProofControlStandard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_ReferencePrintSetting {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_ReferencePrintSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_16x16px_Refresh {
            get {
                object obj = ResourceManager.GetObject("tb_16x16px_Refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32_ToggleDeactivateCalisets {
            get {
                object obj = ResourceManager.GetObject("tb_32x32_ToggleDeactivateCalisets", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32_ToggleDeactivateCalisets1 {
            get {
                object obj = ResourceManager.GetObject("tb_32x32_ToggleDeactivateCalisets1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32p_ISO {
            get {
                object obj = ResourceManager.GetObject("tb_32x32p_ISO", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32p_Rule {
            get {
                object obj = ResourceManager.GetObject("tb_32x32p_Rule", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Add {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Cancel {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Collapse {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Delete {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Duplicate {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Edit {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Edit_Orange {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Edit_Orange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Expand {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_GamutViewer {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_GamutViewer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveBottom {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveBottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveBottom_Disabled {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveBottom_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveLeft {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveLeft_Disabled {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveLeft_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveRight {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveRight_Disabled {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveRight_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveTop {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_MoveTop_Disabled {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_MoveTop_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_NewProofControlStandard {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_NewProofControlStandard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_ReferencePrintSetting {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_ReferencePrintSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_Save {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_Save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tb_32x32px_ShowHelp {
            get {
                object obj = ResourceManager.GetObject("tb_32x32px_ShowHelp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TIP {
            get {
                object obj = ResourceManager.GetObject("TIP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tree_16x16px_duplicate {
            get {
                object obj = ResourceManager.GetObject("tree_16x16px_duplicate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tree_16x16px_invalidated {
            get {
                object obj = ResourceManager.GetObject("tree_16x16px_invalidated", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tree_16x16px_ready_ok {
            get {
                object obj = ResourceManager.GetObject("tree_16x16px_ready_ok", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tree_16x16px_undefined {
            get {
                object obj = ResourceManager.GetObject("tree_16x16px_undefined", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to undefined.
        /// </summary>
        public static string Undefined {
            get {
                return ResourceManager.GetString("Undefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All jobs from the selected item on will be updated. His may take a while..
        /// </summary>
        public static string UpdateLabelInfoText {
            get {
                return ResourceManager.GetString("UpdateLabelInfoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hint:  Entering wrong login data cause reading error since a few filesystems and FTP server implementations will respond very slowly to too many unsuccessfull login trials..
        /// </summary>
        public static string UploadLoginPage_InfoLabel {
            get {
                return ResourceManager.GetString("UploadLoginPage_InfoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string ValidationResultViewCtrl_ColumnTitle_Description {
            get {
                return ResourceManager.GetString("ValidationResultViewCtrl_ColumnTitle_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        public static string ValidationResultViewCtrl_ColumnTitle_Order {
            get {
                return ResourceManager.GetString("ValidationResultViewCtrl_ColumnTitle_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap wizard_icon {
            get {
                object obj = ResourceManager.GetObject("wizard_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You may upload several jobs at once to the same destination. 
        ///Since all jobs will be downloaded from your hotfolder on a QUARORIO ColorProof server, 
        ///after upload you can access Color Diffusion service to accelerate this process..
        /// </summary>
        public static string WizardPageFurtherInformation {
            get {
                return ResourceManager.GetString("WizardPageFurtherInformation", resourceCulture);
            }
        }
    }
}
