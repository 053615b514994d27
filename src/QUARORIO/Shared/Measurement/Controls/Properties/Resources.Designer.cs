namespace QUARORIO.Shared.Measurement.Controls.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp;
					
                    if(global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons)
                    {
                         temp = new global::System.Resources.ResourceManager("QUARORIO.Shared.Measurement.Controls.Properties.Resources-FlatIcons", typeof(Resources).Assembly);
                    }
                    else
                    {
                         temp = new global::System.Resources.ResourceManager("QUARORIO.Shared.Measurement.Controls.Properties.Resources-Default", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Cancel_Enabled {
            get {
                object obj = ResourceManager.GetObject("Cancel_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ColonDelimiterFormat {
            get {
                return ResourceManager.GetString("ColonDelimiterFormat", resourceCulture);
            }
        }
        
        internal static string ControlMeasureChart_FontName {
            get {
                return ResourceManager.GetString("ControlMeasureChart_FontName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon downp_arrow {
            get {
                object obj = ResourceManager.GetObject("downp_arrow", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string Exception {
            get {
                return ResourceManager.GetString("Exception", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Forward_Enabled {
            get {
                object obj = ResourceManager.GetObject("Forward_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string QUARORIOCaliMeasureControl_lblPrintCalibrationChart {
            get {
                return ResourceManager.GetString("QUARORIOCaliMeasureControl_lblPrintCalibrationChart", resourceCulture);
            }
        }
        
        internal static string QuarorioCaliMeasureControl_MaintenanceTab_Header {
            get {
                return ResourceManager.GetString("QuarorioCaliMeasureControl_MaintenanceTab_Header", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureChartControl_makeSingleMeasurementToolStripMenuItem_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureChartControl_makeSingleMeasurementToolStripMenuItem_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureChartControl_SetNotMeasured_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureChartControl_SetNotMeasured_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_AllWasMeasuredReset {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_AllWasMeasuredReset", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnCancel_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnCancel_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnMasureNotMeasured_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnMasureNotMeasured_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnMeasureNext_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnMeasureNext_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnMeasureSingle_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnMeasureSingle_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnMeasuse_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnMeasuse_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_btnRemeasure_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_btnRemeasure_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_ChartPageTab_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_ChartPageTab_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_ContinuteToNext {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_ContinuteToNext", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_CouldNotLoadChart {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_CouldNotLoadChart", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Info_AllMeasured_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Info_AllMeasured_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Info_AllReset_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Info_AllReset_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Info_Canceled_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Info_Canceled_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Info_MeasurementStarting_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Info_MeasurementStarting_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Info_OtherMeasurement_InProgress {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Info_OtherMeasurement_InProgress", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_KeapMeasuredValues {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_KeapMeasuredValues", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_lblInformation_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_lblInformation_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_lblMeasuringPage_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_lblMeasuringPage_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_lblStatusInfo_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_lblStatusInfo_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_MaintenanceControl_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_MaintenanceControl_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_MeasurementGroup_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_MeasurementGroup_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Message_Cancel {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Message_Cancel", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Message_CouldNotLoadSaveChart {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Message_CouldNotLoadSaveChart", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Message_NoPatchSelected {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Message_NoPatchSelected", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_Message_OK {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_Message_OK", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_propertyGrid_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_propertyGrid_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasureControl_tbProperty_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasureControl_tbProperty_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_btnMeasure_Text_Cancel {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_btnMeasure_Text_Cancel", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_btnMeasure_Text_Start {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_btnMeasure_Text_Start", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblInfoemation_Text_InitialValue {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblInfoemation_Text_InitialValue", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblInformation {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblInformation", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblInformation_MeasurementCanceled {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblInformation_MeasurementCanceled", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblInformation_Text_Info_WaitForDryingTime {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblInformation_Text_Info_WaitForDryingTime", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStatusInfo_Text_MeasurementCanceled {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStatusInfo_Text_MeasurementCanceled", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStatusInfo_Text_MeasurementEnded {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStatusInfo_Text_MeasurementEnded", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStautsInfo_Text_InMeasurement {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStautsInfo_Text_InMeasurement", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStautsInfo_Text_InSingleMeasurement {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStautsInfo_Text_InSingleMeasurement", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStautsInfo_Text_No_Device_Connection {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStautsInfo_Text_No_Device_Connection", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_lblStautsInfo_Text_Status_InkDryingTime {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_lblStautsInfo_Text_Status_InkDryingTime", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePageControl_Message_PageMeasured {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePageControl_Message_PageMeasured", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Height_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Height_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Measured_Color_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Measured_Color_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Multiple_Selected_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Multiple_Selected_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_None_Selected_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_None_Selected_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Not_Measured_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Not_Measured_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Position_Color_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Position_Color_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Width_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Width_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_X_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_X_Text", resourceCulture);
            }
        }
        
        internal static string QUARORIOMeasurePatchInfoControl_Y_Text {
            get {
                return ResourceManager.GetString("QUARORIOMeasurePatchInfoControl_Y_Text", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Information_Enabled {
            get {
                object obj = ResourceManager.GetObject("Information_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ItemValueFormat {
            get {
                return ResourceManager.GetString("ItemValueFormat", resourceCulture);
            }
        }
        
        internal static string lblInfo_Text {
            get {
                return ResourceManager.GetString("lblInfo_Text", resourceCulture);
            }
        }
        
        internal static string LineSplitSentenceFormat {
            get {
                return ResourceManager.GetString("LineSplitSentenceFormat", resourceCulture);
            }
        }
        
        internal static string NoMeasurementDeviceCommunicationResultException {
            get {
                return ResourceManager.GetString("NoMeasurementDeviceCommunicationResultException", resourceCulture);
            }
        }
        
        internal static string PageTitle {
            get {
                return ResourceManager.GetString("PageTitle", resourceCulture);
            }
        }
        
        internal static string Recalibration {
            get {
                return ResourceManager.GetString("Recalibration", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon rightp_arrow {
            get {
                object obj = ResourceManager.GetObject("rightp_arrow", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon sel_all_arrow {
            get {
                object obj = ResourceManager.GetObject("sel_all_arrow", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string TitleValuePairFormat {
            get {
                return ResourceManager.GetString("TitleValuePairFormat", resourceCulture);
            }
        }
    }
}
