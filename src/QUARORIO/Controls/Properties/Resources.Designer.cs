namespace QUARORIO.Controls.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUARORIO.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static System.Drawing.Bitmap Accept_Disabled
        {
            get
            {
                object obj = ResourceManager.GetObject("Accept_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AddNewContactFormTitle
        {
            get
            {
                return ResourceManager.GetString("AddNewContactFormTitle", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap background
        {
            get
            {
                object obj = ResourceManager.GetObject("background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap Cancel_Enabled
        {
            get
            {
                object obj = ResourceManager.GetObject("Cancel_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ColapseIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ColapseIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap collapse
        {
            get
            {
                object obj = ResourceManager.GetObject("collapse", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap CollapseIcon_Smaller
        {
            get
            {
                object obj = ResourceManager.GetObject("CollapseIcon_Smaller", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EditEmailContactFormTitle
        {
            get
            {
                return ResourceManager.GetString("EditEmailContactFormTitle", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap EmailAddBtnImg
        {
            get
            {
                object obj = ResourceManager.GetObject("EmailAddBtnImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string EmailContactsFormbtnAdd
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormbtnAdd", resourceCulture);
            }
        }

        public static string EmailContactsFormbtnCancel
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormbtnCancel", resourceCulture);
            }
        }
        
        public static string EmailContactsFormbtnDelete
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormbtnDelete", resourceCulture);
            }
        }
        
        public static string EmailContactsFormbtnEdit
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormbtnEdit", resourceCulture);
            }
        }
        
        public static string EmailContactsFormbtnOk
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormbtnOk", resourceCulture);
            }
        }
        
        public static string EmailContactsFormColumnBcc
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormColumnBcc", resourceCulture);
            }
        }
        
        public static string EmailContactsFormColumnCc
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormColumnCc", resourceCulture);
            }
        }
        
        public static string EmailContactsFormColumnName
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormColumnName", resourceCulture);
            }
        }
        
        public static string EmailContactsFormColumnTo
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormColumnTo", resourceCulture);
            }
        }
        
        public static string EmailContactsFormDeleteContactConfirmMsg
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormDeleteContactConfirmMsg", resourceCulture);
            }
        }
        
        public static string EmailContactsFormlblName
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormlblName", resourceCulture);
            }
        }
        
        public static string EmailContactsFormTitle
        {
            get
            {
                return ResourceManager.GetString("EmailContactsFormTitle", resourceCulture);
            }
        }
        
        public static string EmailContactsInvalidEmailAddress
        {
            get
            {
                return ResourceManager.GetString("EmailContactsInvalidEmailAddress", resourceCulture);
            }
        }
        
        public static string EmailContactsNameAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("EmailContactsNameAlreadyExist", resourceCulture);
            }
        }
        
        public static string EmailContactsNameOrAddressMissing
        {
            get
            {
                return ResourceManager.GetString("EmailContactsNameOrAddressMissing", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ErrorIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ErrorIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ErrorImg
        {
            get
            {
                object obj = ResourceManager.GetObject("ErrorImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap expand
        {
            get
            {
                object obj = ResourceManager.GetObject("expand", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ExpandIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("ExpandIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ExpandIcon_Smaller
        {
            get
            {
                object obj = ResourceManager.GetObject("ExpandIcon_Smaller", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap export_job_type_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("export_job_type_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Friday
        {
            get
            {
                return ResourceManager.GetString("Friday", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap QUARORIOCombo
        {
            get
            {
                object obj = ResourceManager.GetObject("QUARORIOCombo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap QUARORIOComboDisabled
        {
            get
            {
                object obj = ResourceManager.GetObject("QUARORIOComboDisabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap QUARORIOSpin
        {
            get
            {
                object obj = ResourceManager.GetObject("QUARORIOSpin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Bitmap QUARORIOSpin_disabled
        {
            get
            {
                object obj = ResourceManager.GetObject("QUARORIOSpin_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));

            }
        }

        public static System.Drawing.Bitmap Group
        {
            get
            {
                object obj = ResourceManager.GetObject("Group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static System.Drawing.Icon HandPassive
        {
            get
            {
                object obj = ResourceManager.GetObject("HandPassive", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        public static string ImageListControl_Page
        {
            get
            {
                return ResourceManager.GetString("ImageListControl_Page", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap imgDots
        {
            get
            {
                object obj = ResourceManager.GetObject("imgDots", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap imgError
        {
            get
            {
                object obj = ResourceManager.GetObject("imgError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap imginfo
        {
            get
            {
                object obj = ResourceManager.GetObject("imginfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap imgInfo2
        {
            get
            {
                object obj = ResourceManager.GetObject("imgInfo2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap imgWarning
        {
            get
            {
                object obj = ResourceManager.GetObject("imgWarning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap import_job_type_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("import_job_type_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string messageGroupError
        {
            get
            {
                return ResourceManager.GetString("messageGroupError", resourceCulture);
            }
        }
        
        public static string messageGroupInformation
        {
            get
            {
                return ResourceManager.GetString("messageGroupInformation", resourceCulture);
            }
        }
        
        public static string messageGroupWarning
        {
            get
            {
                return ResourceManager.GetString("messageGroupWarning", resourceCulture);
            }
        }
        
        public static string MessageInvalidValueTitle
        {
            get
            {
                return ResourceManager.GetString("MessageInvalidValueTitle", resourceCulture);
            }
        }
        
        public static string messageMissingComboBoxDefaulValue
        {
            get
            {
                return ResourceManager.GetString("messageMissingComboBoxDefaulValue", resourceCulture);
            }
        }
        
        public static string messageMissingComboBoxDefaulValueTitle
        {
            get
            {
                return ResourceManager.GetString("messageMissingComboBoxDefaulValueTitle", resourceCulture);
            }
        }
        
        public static string MessageValueGreaterThanMaximum
        {
            get
            {
                return ResourceManager.GetString("MessageValueGreaterThanMaximum", resourceCulture);
            }
        }
        
        public static string MessageValueLessThanMinimum
        {
            get
            {
                return ResourceManager.GetString("MessageValueLessThanMinimum", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon minus
        {
            get
            {
                object obj = ResourceManager.GetObject("minus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string MJM_ImageListView_HeaderText_Error_HeaderText
        {
            get
            {
                return ResourceManager.GetString("MJM_ImageListView_HeaderText_Error.HeaderText", resourceCulture);
            }
        }
        
        public static string MJM_ImageListView_HeaderText_ImageNumber_HeaderText
        {
            get
            {
                return ResourceManager.GetString("MJM_ImageListView_HeaderText_ImageNumber.HeaderText", resourceCulture);
            }
        }
        
        public static string MJM_ImageListView_HeaderText_Name_HeaderText
        {
            get
            {
                return ResourceManager.GetString("MJM_ImageListView_HeaderText_Name.HeaderText", resourceCulture);
            }
        }
        
        public static string MJM_ImageListView_HeaderText_Page_HeaderText
        {
            get
            {
                return ResourceManager.GetString("MJM_ImageListView_HeaderText_Page.HeaderText", resourceCulture);
            }
        }
        
        public static string Monday
        {
            get
            {
                return ResourceManager.GetString("Monday", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon plus
        {
            get
            {
                object obj = ResourceManager.GetObject("plus", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrinterError
        {
            get
            {
                object obj = ResourceManager.GetObject("PrinterError", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrinterHold
        {
            get
            {
                object obj = ResourceManager.GetObject("PrinterHold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrinterNeedsCalibration
        {
            get
            {
                object obj = ResourceManager.GetObject("PrinterNeedsCalibration", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrinterReady
        {
            get
            {
                object obj = ResourceManager.GetObject("PrinterReady", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap PrinterWaitingForPaperChange
        {
            get
            {
                object obj = ResourceManager.GetObject("PrinterWaitingForPaperChange", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ProofControlledJobFailed_Icon_18x18
        {
            get
            {
                object obj = ResourceManager.GetObject("ProofControlledJobFailed_Icon_18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ProofControlledJobFailedWrongConstraints_Icon_18x18
        {
            get
            {
                object obj = ResourceManager.GetObject("ProofControlledJobFailedWrongConstraints_Icon_18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap ProofControlledJobPassed_Icon_18x18
        {
            get
            {
                object obj = ResourceManager.GetObject("ProofControlledJobPassed_Icon_18x18", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PropertyGridBooleanRow_Value_No
        {
            get
            {
                return ResourceManager.GetString("PropertyGridBooleanRow_Value_No", resourceCulture);
            }
        }
        
        public static string PropertyGridBooleanRow_Value_Off
        {
            get
            {
                return ResourceManager.GetString("PropertyGridBooleanRow_Value_Off", resourceCulture);
            }
        }
        
        public static string PropertyGridBooleanRow_Value_On
        {
            get
            {
                return ResourceManager.GetString("PropertyGridBooleanRow_Value_On", resourceCulture);
            }
        }
        
        public static string PropertyGridBooleanRow_Value_Yes
        {
            get
            {
                return ResourceManager.GetString("PropertyGridBooleanRow_Value_Yes", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon rotatell
        {
            get
            {
                object obj = ResourceManager.GetObject("rotatell", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon rotatelr
        {
            get
            {
                object obj = ResourceManager.GetObject("rotatelr", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon rotateul
        {
            get
            {
                object obj = ResourceManager.GetObject("rotateul", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon rotateur
        {
            get
            {
                object obj = ResourceManager.GetObject("rotateur", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string Saturday
        {
            get
            {
                return ResourceManager.GetString("Saturday", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SortHS
        {
            get
            {
                object obj = ResourceManager.GetObject("SortHS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap StartUtility
        {
            get
            {
                object obj = ResourceManager.GetObject("StartUtility", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string Sunday
        {
            get
            {
                return ResourceManager.GetString("Sunday", resourceCulture);
            }
        }
        
        public static string Thursday
        {
            get
            {
                return ResourceManager.GetString("Thursday", resourceCulture);
            }
        }
        
        public static string Tuesday
        {
            get
            {
                return ResourceManager.GetString("Tuesday", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap WarningIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("WarningIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Wednesday
        {
            get
            {
                return ResourceManager.GetString("Wednesday", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon zoomDisable
        {
            get
            {
                object obj = ResourceManager.GetObject("zoomDisable", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon zoomin
        {
            get
            {
                object obj = ResourceManager.GetObject("zoomin", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static System.Drawing.Icon zoomout
        {
            get
            {
                object obj = ResourceManager.GetObject("zoomout", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
