using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace PelreVan.JobTemplateParams
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class JobTemplateParams
    {
        private bool isCaliWizardJobField;

        private JobTemplateParamsCalibrationSettings calibrationSettingsField;

        private LayoutProperties layoutField;

        private bool autoDeleteImageField;

        private int priorityField;

        private int copiesField;

        private bool paperTintSimulationField;

        private bool gaplessPaperTintSimulationField;

        private CleanupBackupParams cleanupBackupParamsField;

        private JobSettingsProperties jobSettings;

        private QUARORIO.CPTypes.Types.StandardProofControlFilter _preferedSoftwareFilter;

        public JobTemplateParams()
        {
            this.priorityField = 5;
            this.copiesField = 1;
            this.paperTintSimulationField = true;
            this.gaplessPaperTintSimulationField = true;
            this._preferedSoftwareFilter = QUARORIO.CPTypes.Types.StandardProofControlFilter.NotDefined;
        }

        /// <remarks/>
        public bool IsCaliWizardJob
        {
            get
            {
                return this.isCaliWizardJobField;
            }
            set
            {
                this.isCaliWizardJobField = value;
            }
        }

        /// <remarks/>
        public JobTemplateParamsCalibrationSettings CalibrationSettings
        {
            get
            {
                return this.calibrationSettingsField;
            }
            set
            {
                this.calibrationSettingsField = value;
            }
        }

        /// <remarks/>
        public LayoutProperties Layout
        {
            get
            {
                return this.layoutField;
            }
            set
            {
                this.layoutField = value;
            }
        }

        /// <remarks/>
        public bool AutoDeleteImage
        {
            get
            {
                return this.autoDeleteImageField;
            }
            set
            {
                this.autoDeleteImageField = value;
            }
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(5)]
        public int Priority
        {
            get
            {
                return this.priorityField;
            }
            set
            {
                this.priorityField = value;
            }        
        }

        /// <remarks/>
        [DefaultValue(1)]
        public int Copies
        {
            get
            {
                return this.copiesField;
            }
            set
            {
                this.copiesField = value;
            }
        }

        /// <remarks/>
        [DefaultValue(true)]
        public bool PaperTintSimulation
        {
            get
            {
                return this.paperTintSimulationField;
            }
            set
            {
                this.paperTintSimulationField = value;
            }
        }

        /// <remarks/>
        [DefaultValue(true)]
        public bool GaplessPaperTintSimulation
        {
            get
            {
                return this.gaplessPaperTintSimulationField;
            }
            set
            {
                this.gaplessPaperTintSimulationField = value;
            }
        }

        /// <remarks/>
        public CleanupBackupParams CleanupBackupParams
        {
            get
            {
                return this.cleanupBackupParamsField;
            }
            set
            {
                this.cleanupBackupParamsField = value;
            }
        }

        /// <remarks/>
        public JobSettingsProperties JobSettings
        {
            get
            {
                return this.jobSettings;
            }
            set
            {
                this.jobSettings = value;
            }
        }

        /// <remarks/>
        public QUARORIO.CPTypes.Types.StandardProofControlFilter PreferedSoftwareFilter
        {
            get
            {
                return this._preferedSoftwareFilter;
            }
            set
            {
                this._preferedSoftwareFilter = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class JobTemplateParamsCalibrationSettings
    {
        private string caliFileNamePathField;

        private string caliContainerIDField;

        private string calibrationPrintLabelField;

        private string printerCaliIDField;

        /// <remarks/>
        public string CaliFileNamePath
        {
            get
            {
                return this.caliFileNamePathField;
            }
            set
            {
                this.caliFileNamePathField = value;
            }
        }

        /// <remarks/>
        public string CaliContainerID
        {
            get
            {
                return this.caliContainerIDField;
            }
            set
            {
                this.caliContainerIDField = value;
            }
        }

        /// <remarks/>
        public string CaliContainerBinding { get; set; }

        /// <remarks/>
        public string CaliContainerRule { get; set; }

        /// <remarks/>
        public string CaliContainerCustomizedRule { get; set; }

        /// <remarks/>
        public string CalibrationPrintLabel
        {
            get
            {
                return this.calibrationPrintLabelField;
            }
            set
            {
                this.calibrationPrintLabelField = value;
            }     
        }

        /// <remarks/>
        public string PrinterCaliID
        {
            get
            {
                return this.printerCaliIDField;
            }
            set
            {
                this.printerCaliIDField = value;
            }
        }

        /// <remarks/>
        public string UseBackgroundGenerationInfoFromCali { get; set; } = string.Empty;

        /// <remarks/>
        public string CustomBackground { get; set; } = string.Empty;

        /// <remarks/>
        public string CustomBackgroundIntensity { get; set; } = string.Empty;

        /// <remarks/>
        public string PrelinJobType { get; set; } = string.Empty;
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CleanupBackupParams
    {
        private bool deleteFileField;

        private int deleteFileTimeField;

        private string deleteFileTimeUnitField;

        private bool doBackupField;

        private string destinationFolderField;

        private string backupPrefixField;

        private string backupSuffixField;

        private bool overwriteField;

        private bool deleteFromBackupFolderField;

        private int backupDeleteFileTimeField;

        private string backupDeleteFileTimeUnitField;

        public CleanupBackupParams()
        {
            this.deleteFileField = false;
            this.deleteFileTimeField = 60;
            this.deleteFileTimeUnitField = "Minutes";
            this.doBackupField = false;
            this.overwriteField = false;
            this.deleteFromBackupFolderField = false;
            this.backupDeleteFileTimeField = 24;
            this.backupDeleteFileTimeUnitField = "Hours";
        }

        /// <remarks/>
        public bool DeleteFile
        {
            get
            {
                return this.deleteFileField;
            }
            set
            {
                this.deleteFileField = value;
            }
        }

        /// <remarks/>
        public int DeleteFileTime
        {
            get
            {
                return this.deleteFileTimeField;
            }
            set
            {
                this.deleteFileTimeField = value;
            }
        }

        /// <remarks/>
        public string DeleteFileTimeUnit
        {
            get
            {
                return this.deleteFileTimeUnitField;
            }
            set
            {
                this.deleteFileTimeUnitField = value;
            }
        }

        /// <remarks/>
        public bool DoBackup
        {
            get
            {
                return this.doBackupField;
            }
            set
            {
                this.doBackupField = value;
            }
        }

        /// <remarks/>
        public string DestinationFolder
        {
            get
            {
                return this.destinationFolderField;
            }
            set
            {
                this.destinationFolderField = value;
            }
        }

        /// <remarks/>
        public string BackupPrefix
        {
            get
            {
                return this.backupPrefixField;
            }
            set
            {
                this.backupPrefixField = value;
            }
        }

        /// <remarks/>
        public string BackupSuffix
        {
            get
            {
                return this.backupSuffixField;
            }
            set
            {
                this.backupSuffixField = value;
            }
        }

        /// <remarks/>
        public bool Overwrite
        {
            get
            {
                return this.overwriteField;
            }
            set
            {
                this.overwriteField = value;
            }
        }

        /// <remarks/>
        public bool DeleteFromBackupFolder
        {
            get
            {
                return this.deleteFromBackupFolderField;
            }
            set
            {
                this.deleteFromBackupFolderField = value;
            }
        }

        /// <remarks/>
        public int BackupDeleteFileTime
        {
            get
            {
                return this.backupDeleteFileTimeField;
            }
            set
            {
                this.backupDeleteFileTimeField = value;
            }
        }

        /// <remarks/>
        public string BackupDeleteFileTimeUnit
        {
            get
            {
                return this.backupDeleteFileTimeUnitField;
            }
            set
            {
                this.backupDeleteFileTimeUnitField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LayoutProperties
    {
        private bool autoRotateField;

        private string positionField;

        private double offsetXField;

        private double offsetYField;

        private string offsetUnitField;

        public LayoutProperties()
        {
            this.autoRotateField = true;
            this.offsetXField = 0D;
            this.offsetYField = 0D;
        }

        /// <remarks/>
        public bool AutoRotate
        {
            get
            {
                return this.autoRotateField;
            }
            set
            {
                this.autoRotateField = value;
            }
        }

        /// <remarks/>
        public string Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        /// <remarks/>
        public double OffsetX
        {
            get
            {
                return this.offsetXField;
            }
            set
            {
                this.offsetXField = value;
            }
        }

        /// <remarks/>
        public double OffsetY
        {
            get
            {
                return this.offsetYField;
            }
            set
            {
                this.offsetYField = value;
            }
        }

        /// <remarks/>
        public string OffsetUnit
        {
            get
            {
                return this.offsetUnitField;
            }
            set
            {
                this.offsetUnitField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class JobSettingsProperties
    {
        private string purpose;

        public JobSettingsProperties()
        {
        }

        /// <remarks/>
        public string Purpose
        {
            get
            {
                return this.purpose;
            }
            set
            {
                this.purpose = value;
            }
        }
    }
}
