#region ReSharper Settings

// ReSharper disable FunctionComplexityOverflow
// ReSharper disable InconsistentNaming
// ReSharper disable PossiblyMistakenUseOfParamsMethod
// ReSharper disable UnusedParameter.Local

#endregion

#region Using Directives

using global::BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.CPTypes.Types;
using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

#region Usings

using QUARORIO.ExportImport;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Scheduler;

#endregion

#endregion

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
	/// <summary>
	/// Saves a set of miscellaneous system settings into an XML fragment whose root element is
	/// Diverse, and applies them again from such a fragment. Backup creates a new document in
	/// _xmlDocument. Each Create helper then adds its own group of child elements through
	/// CreateXmlNode. Next, the folder and file path nodes are passed through
	/// UpdateFilePathForSingleNode, and the document is returned. Restore first hands the
	/// EnvironmentBackup/Diverse fragment to RestoreArchivedFiles and loads the XML it produces
	/// into _xmlDocument; each Restore helper then reads its group by name and writes the values
	/// into the system objects, the database or the info table. Both directions report progress
	/// with CalculateProgress, set the log item's result and raise a finished event.
	/// </summary>
	public class QuarorioBackupRestoreDiverse : QuarorioBaseBackupRestoreTask
	{
		#region Fields

		private const String _serviceAddressAppSettingsKeyConstStr = "ColorProofServiceAddress";
		private const String _servicePortAppSettingsKeyConstStr = "ColorProofServicePort";
		private const String _transferServicePortAppSettingsKeyConstStr = "ColorProofTransferServicePort";
		private const String _temporaryDirectoryAppSettingsKeyConstStr = "TemporaryDirectory";

		/// <summary>
		/// Working document shared by both directions. Backup replaces it with a new document
		/// rooted at Diverse, and Restore replaces it with the loaded effective XML. Every Create
		/// and Restore helper reads or writes this field, so a helper may only run after one of
		/// those two assignments has happened.
		/// </summary>
		private XmlDocument _xmlDocument;

		#endregion

		#region Constructors

		public QuarorioBackupRestoreDiverse (CPTypes.System.ICPSystem cpSystem, IRemovedEntitiesHandler removedEntitiesHandler)
			: base (cpSystem, removedEntitiesHandler)
		{
			// The task name is set once here on the inherited log item, so the started and
			// finished events and every later log entry of this task carry it.
			_logItem.TaskName = Localized.Resources.Properties.Resources.SysBcpRst_Diverse_task_name;
		}

		#endregion

		#region Backup

		/// <summary>
		/// A new document is built on each call, so nothing from an earlier backup or restore
		/// carries over. Groups appear under Diverse in the order of the Create calls, because
		/// CreateXmlNode appends a group element the first time its name is used. exportedFiles is
		/// never filled here and is handed to the finished event empty.
		/// </summary>
		public override XmlDocument Backup()
		{
			OnBackupStarted(new BackupRestoreJobStartedEventArgs(_logItem.TaskName, _logItem.ID));
			List<String> exportedFiles = new List<String>();
			_xmlDocument = new XmlDocument();
			XmlNode root = _xmlDocument.CreateElement("Diverse");
			_xmlDocument.AppendChild(root);

			// The remote calibration wizard settings write into the root node itself, before any
			// named group exists. On restore the same settings object is given the whole loaded
			// document instead of a single group.
			_cpSystem.DefaultRemoteCaliWizardSettings.SetXmlNode(root);

			#region Automatic Image Placement to xml

			CreateAutomaticImagePlacementXml();

			#endregion

			// Progress is reported only at fixed checkpoints (33, then 66, then 100 as the third
			// argument), not once per group.
			CalculateProgress(0, 100, 33);

			#region Environment Backup Scheduler to xml

			CreateEnvironmentBackupSchedulerXml();

			#endregion

			#region Clean Up Settings to xml

			CreateDefaultCleanUpSettingsXml();

			#endregion

			#region Default View Settings to xml

			CreateDefaultViewSettingsXml();

			#endregion

			#region SMTP Settings to xml

			CreateSystemAlertEmailXml();

			#endregion

			#region Job Report Settings

			CreateJobReportSettings();

			#endregion

			#region SystemDefaultsXml

			CreateDefaultSettingsXml();

			#endregion

			#region ICCDefaultsXml

			CreateIccDefaultsXml();

			#endregion

			#region ImportFolder

			CreateManualImportFolderXml();

			#endregion

			#region RipSettings

			CreateRipSettingsXml();

			#endregion

			#region ScalingXml

			CreateScalingXml();

			#endregion

			#region Units

			CreateUnitsXml();

			#endregion

			CalculateProgress(0, 100, 66);

			#region ProductivityXml
			CreateProductivityXml();
			#endregion

			#region History Center

			CreateHistoryCenterXml();

			#endregion

			#region Color Proof Update Center

			CreateColorProofUpdateCenterXml();

			#endregion

			CreateProofReportXml();

			#region ProofControlAddOn Settings

			CreateProofControlAddOnSettingsXml();

			#endregion

			#region ConnectServerSettings

			CreateConnectServerXml();

			#endregion

			#region PapFiles

			CreatePapFilesXml();

			#endregion

			#region Statistics

			CreateStatisticsXml();

			#endregion

			CreateShowWarningsSettingsXml();
			CreateMeasurementOutputDataFolderSettingsXml();

			// Path handling runs only after every group has been written, because both methods
			// locate their nodes by XPath from the document. UpdateFolderPathNodes covers
			// directory values and UpdateFilePathNodes covers file values, and the two pass
			// different boolean arguments.
			UpdateFolderPathNodes();
			UpdateFilePathNodes();

			CalculateProgress(0, 100, 100);

			LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_Diverse_Bcp_success_msg);
			// The result is taken after the success entry is logged, so it covers every log entry
			// of this run.
			_logItem.TaskResult = CheckLogItemFinalResult();
			OnBackupFinished(new BackupRestoreJobFinishedEventArgs(_logItem, exportedFiles));

			return _xmlDocument;
		}

		/// <summary>
		/// Only the Diverse element of a full environment backup is handed to RestoreArchivedFiles'
		/// folder counterpart; SelectSingleNode returns null when the document has no such element.
		/// </summary>
		public override void RestoreFolders(XmlDocument restoreXmlDoc, List<UnrestorablePathNodeItem> unrestorableFoldersNodeList)
		{
			RestoreArchivedFolders(restoreXmlDoc.SelectSingleNode("EnvironmentBackup/Diverse"), unrestorableFoldersNodeList);
		}

		/// <summary>
		/// The flag is written in Boolean.ToString form, True or False, which RestoreStatistics
		/// reads back with Boolean.Parse.
		/// </summary>
		private void CreateStatisticsXml()
		{
			String parentName = "UsageStatistics";
			CreateXmlNode(parentName, "Statistics", _cpSystem.SystemDefaults.SendUserStatistics.ToString());
		}

		/// <summary>
		/// The distances are written with the invariant number format, so 2.5 stays 2.5 on a
		/// machine whose decimal separator is a comma. RestoreImagePlacementDB parses them with the
		/// same format, which keeps the round trip independent of either machine's culture.
		/// </summary>
		private void CreateAutomaticImagePlacementXml()
		{
			String parentName = "ImagePlacement";
			CreateXmlNode(parentName, "DistanceX", _cpSystem.ImagePlacement.DistanceX.ToString(NumberFormatInfo.InvariantInfo));
			CreateXmlNode(parentName, "DistanceY", _cpSystem.ImagePlacement.DistanceY.ToString(NumberFormatInfo.InvariantInfo));
			CreateXmlNode(parentName, "ImageMovementStep", _cpSystem.ImagePlacement.ImageMovementStep.ToString(NumberFormatInfo.InvariantInfo));
		}

		/// <summary>
		/// Stores the schedule values and the backup folder. A folder value that starts with the
		/// *FileSystem*\ prefix is first passed to ReplaceAcronymWithBaseDir together with the
		/// database common object, so the backup holds that helper's result rather than the
		/// prefixed text.
		/// </summary>
		private void CreateEnvironmentBackupSchedulerXml()
		{
			String parentName = "EnvironmentBackupScheduler";
			CreateXmlNode(parentName, "AutomaticCreationOfEnvironmentBackup", _cpSystem.EnvironmentBackupSchedulerIntervals.AutomaticCreationOfEnvironmentBackup.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "RepeatWeekInterval", _cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval.ToString(NumberFormatInfo.InvariantInfo));
			// SelectedDays is written through its own ToString, and
			// RestoreEnvironmentBackupSchedulerDB rebuilds it with the SelectedDaysInWeek string
			// constructor. The two formats must therefore stay compatible with each other.
			CreateXmlNode(parentName, "SelectedDays", _cpSystem.EnvironmentBackupSchedulerIntervals.SelectedDays.ToString());
			// The non-localized start time is used both here and on restore, so the stored text is
			// not the culture-formatted form.
			CreateXmlNode(parentName, "StartAt", _cpSystem.EnvironmentBackupSchedulerIntervals.NonLocalizedStartAt);
			String backupFolder = _cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolder;

			if (backupFolder.StartsWith("*FileSystem*\\"))
			{
				backupFolder = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(backupFolder, _cpSystem.SystemDB.DBCommon);
			}

			CreateXmlNode(parentName, "BackupFolder", backupFolder);
		}

		/// <summary>
		/// The enum values are written by name and the counts in invariant form.
		/// RestoreDefaultCleanUpSettingsDB requires all four elements and parses the enums ignoring
		/// case.
		/// </summary>
		private void CreateDefaultCleanUpSettingsXml()
		{
			String parentName = "DefaultCleanupSettings";

			CreateXmlNode(parentName, "JobCleanupMode", _cpSystem.SystemDefaults.JobCleanupMode.ToString());
			CreateXmlNode(parentName, "CleanupCountValue", _cpSystem.SystemDefaults.CleanupCountValue.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "CleanupTimeValue", _cpSystem.SystemDefaults.CleanupTimeValue.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "CleanupTimeUnit", _cpSystem.SystemDefaults.CleanupTimeUnit.ToString());
		}

		/// <summary>
		/// Each alert flag is stored as True or False. On restore the address and the first six
		/// flags are required, while the last three flags default to false when their elements are
		/// missing.
		/// </summary>
		private void CreateSystemAlertEmailXml()
		{
			String parentName = "SystemAlertEmail";
			CreateXmlNode(parentName, "ToEmailAddress", _cpSystem.SystemAlertEmail.ToEmailAddress);
			CreateXmlNode(parentName, "ScheduledEnvironmentBackupFailed", _cpSystem.SystemAlertEmail.ScheduledEnvironmentBackupFailed.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "PrinterInStatusInkCartridgeEmpty", _cpSystem.SystemAlertEmail.PrinterInStatusInkCartridgeEmpty.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "PrinterInStatusMediaOut", _cpSystem.SystemAlertEmail.PrinterInStatusMediaOut.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "JobInStatusPrinterNotCalibrated", _cpSystem.SystemAlertEmail.JobInStatusPrinterNotCalibrated.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "JobInStatusError", _cpSystem.SystemAlertEmail.JobInStatusError.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "UnrecognizedFileInFolder", _cpSystem.SystemAlertEmail.UnrecognizedFileInFolder.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "MediaMismatchBetweenPrinterAndJob", _cpSystem.SystemAlertEmail.MediaMismatchBetweenPrinterAndJob.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ProofVerificationFailed", _cpSystem.SystemAlertEmail.ProofVerificationFailed.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ProofVerificationPassed", _cpSystem.SystemAlertEmail.ProofVerificationPassed.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Several element names differ from the property names; for example LoggerTime is stored
		/// as TimeLimitForReport and LoggerMaxNumberOfEntries as MaximumNumberOfJobsInReportFile.
		/// RestoreJobReportSettings reads these element names and writes each value under its own
		/// info table key.
		/// </summary>
		private void CreateJobReportSettings()
		{
			String parentName = "JobReportSettings";

			CreateXmlNode(parentName, "JobReportCleanup", _cpSystem.SystemDefaults.LoggerEntriesMethod.ToString());
			CreateXmlNode(parentName, "JobReportFolder", _cpSystem.SystemDefaults.LoggerFilePath);
			CreateXmlNode(parentName, "MaximumNumberOfJobsInReportFile", _cpSystem.SystemDefaults.LoggerMaxNumberOfEntries.ToString());
			CreateXmlNode(parentName, "TimeLimitForReport", _cpSystem.SystemDefaults.LoggerTime.ToString());
			CreateXmlNode(parentName, "TimeUnitForReport", _cpSystem.SystemDefaults.LoggerTimeUnits.ToString());
			CreateXmlNode(parentName, "BackupReport", _cpSystem.SystemDefaults.LoggerEnableBackup.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// RestoreDefaultViewSettingsDB requires the first four values written here and treats the
		/// rest as optional. It also looks for a CloseAutoCaliWizardOnSuccess element, which this
		/// method does not write, so for a backup made here that setting restores as false.
		/// </summary>
		private void CreateDefaultViewSettingsXml()
		{
			String parentName = "DefaultViewSettings";

			CreateXmlNode(parentName, "ImagePreviewQuality", _cpSystem.DefaultViewSettings.ImagePreviewQuality.ToString());
			CreateXmlNode(parentName, "ExpandAllEntriesInJobList", _cpSystem.DefaultViewSettings.ExpandAllEntriesInJobList.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ExpandAllEntriesInHistoryList", _cpSystem.DefaultViewSettings.ExpandAllEntriesInHistoryList.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "EnableSoftProof", _cpSystem.DefaultViewSettings.EnableSoftProof.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ManualOneBitMirror", _cpSystem.DefaultViewSettings.ManualOneBitMirror.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ManualOneBitInvert", _cpSystem.DefaultViewSettings.ManualOneBitInvert.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "ManualLandingPage", _cpSystem.DefaultViewSettings.ManualLandingPage);
			CreateXmlNode(parentName, "ManualChannelMapping", _cpSystem.DefaultViewSettings.ManualChannelMapping);
			CreateXmlNode(parentName, "DefaultSpotColorSettingsFromPDf", _cpSystem.DefaultViewSettings.DefaultSpotColorSettingsFromPDf.ToString());
		}

		private void CreateShowWarningsSettingsXml()
		{
			String parentName = "ShowWarningToUserSettings";
			// Written with plain ToString; on restore it is applied only if it parses as a
			// Boolean.
			CreateXmlNode(parentName, "ShowWarningsAboutNetworkQualityToUser", _cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser.ToString());
		}

		/// <summary>
		/// infoObj is reused as the out target for every lookup. Each branch therefore reads only
		/// the value set by its own successful GetAppConfigObject call.
		/// </summary>
		private void CreateDefaultSettingsXml()
		{
			String parentName = "SystemDefaults";
			Object infoObj = null;

			// Each entry is written only when the config lookup succeeds. Restore skips any
			// entry that is missing.
			if (_cpSystem.SystemDefaults.GetAppConfigObject("PostProcess", out infoObj))
			{
				// A value that starts with the *FileSystem*\ prefix is passed through
				// ReplaceAcronymWithBaseDir; any other value is stored through its ToString
				// unchanged. The same treatment repeats for the five keys that follow.
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "PostProcess", infoObj.ToString());
			}

			if (_cpSystem.SystemDefaults.GetAppConfigObject("DefaultJobTemplates", out infoObj))
			{
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "DefaultJobTemplates", infoObj.ToString());
			}

			if (_cpSystem.SystemDefaults.GetAppConfigObject("CalibrationJobTemplates", out infoObj))
			{
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "CalibrationJobTemplates", infoObj.ToString());
			}

			if (_cpSystem.SystemDefaults.GetAppConfigObject("WorkflowDefaults", out infoObj))
			{
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "WorkflowDefaults", infoObj.ToString());
			}

			if (_cpSystem.SystemDefaults.GetAppConfigObject("SpotColors", out infoObj))
			{
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "SpotColors", infoObj.ToString());
			}

			if (_cpSystem.SystemDefaults.GetAppConfigObject("ColorManagement", out infoObj))
			{
				if (infoObj.ToString().StartsWith("*FileSystem*\\"))
				{
					infoObj = CommonHelpers.CommonHelpers.ReplaceAcronymWithBaseDir(infoObj.ToString(), _cpSystem.SystemDB.DBCommon);
				}
				CreateXmlNode(parentName, "ColorManagement", infoObj.ToString());
			}

			// The instance id is stored only when the info table read succeeds and yields
			// non-blank text. RestoreDefaultSettingsDB writes it back only when the backup comes
			// from a machine with the same name.
			String colorProofId = String.Empty;
			if (_cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemDefaults", "ColorProofInstanceId", out colorProofId).Succeeded &&
				!String.IsNullOrWhiteSpace(colorProofId))
			{
				CreateXmlNode(parentName, "ColorProofInstanceId", colorProofId);
			}
		}

		private void CreateIccDefaultsXml()
		{
			String parentName = "IccDefaults";

			// Stored by enum name. On restore, text that cannot be parsed falls back to Adobe.
			CreateXmlNode(parentName, "IccEngine", _cpSystem.SystemDefaults.ICCDefaults.ICCEngine.ToString());
		}


		private void CreateManualImportFolderXml()
		{
			String parentName = "ManualImportFolder";
			// The null-conditional access passes null as the value when the engine has no import
			// folder. The cast requires the export/import engine to implement
			// IExportImportEngineWf, as RestoreManualImportFolderDB also does.
			CreateXmlNode(parentName, "ManualImportFolder", ((IExportImportEngineWf)_cpSystem.ExportImportEngine).ImportFolderPath?.FullName);
		}

		private void CreateRipSettingsXml()
		{
			// Most rip values come from AdvancedRipProperties, but DontRipPhotoshopEps comes from
			// RipProperties itself. Restore writes each value back to the same object it was read
			// from.
			IAdvancedRipProperties rip = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties;
			String parentName = "RipSettings";

			CreateXmlNode(parentName, "AllowDefaultFont", rip.AllowDefaultFont.ToString(CultureInfo.InvariantCulture));
			CreateXmlNode(parentName, "DefaultFontName", rip.DefaultFontName);
			CreateXmlNode(parentName, "RipOutputFolder", rip.RipOutputFolder);
			CreateXmlNode(parentName, "DefaultFontDirectory", rip.DefaultFontDirectory);
			CreateXmlNode(parentName, "DefaultRGB", rip.DefaultRGB);
			CreateXmlNode(parentName, "DefaultCMYK", rip.DefaultCMYK);
			CreateXmlNode(parentName, "DontRipPhotoshopEps", _cpSystem.SystemDefaults.RipProperties.DontRipPhotoshopEps.ToString(CultureInfo.InvariantCulture));
		}

		private void CreateScalingXml()
		{
			String parentName = "Scaling";
			CreateXmlNode(parentName, "ScalingMethod", _cpSystem.SystemDefaults.ScaleType.ToString());
		}

		private void CreateProofReportXml()
		{
			String parentName = "ProofReport";
			// Both elements are optional on restore, where a missing flag means false and a
			// missing format means an empty string.
			CreateXmlNode(parentName, "ActivateProofReport", _cpSystem.SystemDefaults.ActivateProofReport.ToString());
			CreateXmlNode(parentName, "OutputFormat", _cpSystem.SystemDefaults.OutputFormat);
		}

		private void CreateColorProofUpdateCenterXml()
		{
			String parentName = "ColorProofUpdateCenter";

			// All values here are restored by RestoreColorProofUpdateCenterDB, which also looks
			// for a SyncUseEnhancedProfilingGlobal element that is not written here. For backups
			// made by this method, that flag therefore restores as false.
			CreateXmlNode(parentName, "SyncOpenColorServer", _cpSystem.SystemDefaults.SyncOpenColorServer);
			CreateXmlNode(parentName, "SyncOpenColorKeywords", _cpSystem.SystemDefaults.SyncOpenColorKeywords);

			CreateXmlNode(parentName, "ColorProofUpdateCenterAutomaticallyInstallUpdates", _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallyInstallUpdates.ToString());
			CreateXmlNode(parentName, "ColorProofUpdateCenterSelectedDays", _cpSystem.SystemDefaults.ColorProofUpdateCenterSelectedDays.ToString());
			CreateXmlNode(parentName, "ColorProofUpdateCenterAutomaticallySearchUpdates", _cpSystem.SystemDefaults.ColorProofUpdateCenterAutomaticallySearchUpdates.ToString());

			CreateXmlNode(parentName, "ColorProofUpdateCenterFileUpdateSourceFolder", _cpSystem.SystemDefaults.ColorProofUpdateCenterFileUpdateSourceFolder);
			CreateXmlNode(parentName, "ColorProofUpdateCenterFTPAddress", _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPAddress);
			CreateXmlNode(parentName, "ColorProofUpdateCenterFTPUsername", _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPUsername);
			CreateXmlNode(parentName, "ColorProofUpdateCenterFTPPassword", _cpSystem.SystemDefaults.ColorProofUpdateCenterFTPPassword);
		}

        private void CreateProductivityXml()
        {
            String parentName = "Productivity";

            // Written with ToString and restored with TryParse, so text that cannot be parsed
            // restores as false.
            CreateXmlNode(parentName, "IsAutoReassignPrinterOn", _cpSystem.SystemDefaults.IsAutoReassignPrinterOn.ToString());
            CreateXmlNode(parentName, "IsHoldOnDuplicateOn", _cpSystem.SystemDefaults.IsHoldOnDuplicateOn.ToString());
        }

		private void CreateHistoryCenterXml()
		{
			String parentName = "HistoryCenter";
			// On restore, this value is applied only if it parses as an integer; otherwise the
			// current period is kept.
			CreateXmlNode(parentName, "HistoryCenterCleanupPeriodWeeks", _cpSystem.SystemDefaults.HistoryCenterCleanupPeriodWeeks.ToString());
		}

		private void CreateUnitsXml()
		{
			String parentName = "Units";

			// All three unit names are required on restore and are parsed ignoring case.
			CreateXmlNode(parentName, "LengthUnit", _cpSystem.SystemDefaults.DefaultUnit.ToString());
			CreateXmlNode(parentName, "ResolutionUnit", _cpSystem.SystemDefaults.DefaultResolutionUnit.ToString());
			CreateXmlNode(parentName, "ScreenUnit", _cpSystem.SystemDefaults.DefaultScreenUnit.ToString());
		}

		private void CreatePapFilesXml()
		{
			// Each file in the systems papers folder becomes its own File element; a system folder
			// without a papers folder has no paper files to list.
			// Restore does not read these elements back.
			String parentName = "PapFiles";
			String papFilesPath = String.Empty;
			QUARORIO.Util.Interfaces.PathType type = 0;

			// The location papers under the translator's SystemPath is converted to absolute form
			// in papFilesPath. If that leaves an empty string, Directory.Exists returns false and
			// no File elements are written.
			_cpSystem.PathTranslator.TranslateToAbsolutePath(Path.Combine(_cpSystem.PathTranslator.SystemPath, "papers"), ref papFilesPath, ref type);

			// Directory.GetFiles returns full paths of the top-level files only, so files inside
			// subfolders of papers are not listed. Each full path later passes through
			// UpdateFilePathForSingleNode as its own node.
			foreach (var file in Directory.Exists(papFilesPath) ? Directory.GetFiles(papFilesPath) : new string[0])
			{
				CreateXmlNode(parentName, "File", file);
			}
		}

		/// <summary>
		/// Copies each CP05Connector entry from the info table into the backup as plain text. Only
		/// the active flag gets a default: an empty value becomes False, so UpdateFilePathNodes can
		/// find the flag element and parse it. The other entries are written with whatever ReadInfo
		/// leaves in the out variable.
		/// </summary>
		private void CreateConnectServerXml()
		{
			String parentName = "ConnectSettings";

			String isCP05ConnectorActive = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "IsCP05ConnectorActive", out isCP05ConnectorActive);
			if (String.IsNullOrEmpty(isCP05ConnectorActive))
			{
				isCP05ConnectorActive = Boolean.FalseString;
			}
			CreateXmlNode(parentName, "IsCP05ConnectorActive", isCP05ConnectorActive);

			String strConnectorDescription = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "ConnectorDescription", out strConnectorDescription);
			CreateXmlNode(parentName, "ConnectorDescription", strConnectorDescription);

			String cp05ConnectorServerName = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "ServerName", out cp05ConnectorServerName);
			CreateXmlNode(parentName, "ServerName", cp05ConnectorServerName);

			String cp05ConnectorServerPort = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "ServerPort", out cp05ConnectorServerPort);
			CreateXmlNode(parentName, "ServerPort", cp05ConnectorServerPort);

			String cp05ConnectrorDisconnectAfter = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "DisconnectAfter", out cp05ConnectrorDisconnectAfter);
			CreateXmlNode(parentName, "DisconnectAfter", cp05ConnectrorDisconnectAfter);

			String cp05ConnectorUseAuthentication = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "UseAuthentication", out cp05ConnectorUseAuthentication);
			CreateXmlNode(parentName, "UseAuthentication", cp05ConnectorUseAuthentication);

			String cp05ConnectorAuthenticationType = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "AuthenticationType", out cp05ConnectorAuthenticationType);
			CreateXmlNode(parentName, "AuthenticationType", cp05ConnectorAuthenticationType);

			String cp05ConnectorSecurityDomain = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "SecurityDomain", out cp05ConnectorSecurityDomain);
			CreateXmlNode(parentName, "SecurityDomain", cp05ConnectorSecurityDomain);

			String cp05ConnectorSecurityLogin = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "SecurityLogin", out cp05ConnectorSecurityLogin);
			CreateXmlNode(parentName, "SecurityLogin", cp05ConnectorSecurityLogin);

			String cp05ConnectorSecurityPassword = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "SecurityPassword", out cp05ConnectorSecurityPassword);
			CreateXmlNode(parentName, "SecurityPassword", cp05ConnectorSecurityPassword);

			String cp05ConnectorNumberOfJobs = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "NumberOfJobs", out cp05ConnectorNumberOfJobs);
			CreateXmlNode(parentName, "NumberOfJobs", cp05ConnectorNumberOfJobs);

			String cp05ConnectorSystemLogFile = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "SystemLogFile", out cp05ConnectorSystemLogFile);
			CreateXmlNode(parentName, "SystemLogFile", cp05ConnectorSystemLogFile);

			String cp05ConnectorSaveSystemLogFile = String.Empty;
			_cpSystem.SystemPools.InfoTablePool.ReadInfo("CP05Connector", "SaveSystemLogFile", out cp05ConnectorSaveSystemLogFile);
			CreateXmlNode(parentName, "SaveSystemLogFile", cp05ConnectorSaveSystemLogFile);
		}

		private void CreateProofControlAddOnSettingsXml()
		{
			String parentName = "ProofControlAddOn";

			// Collects settings from five proof-control objects into one group. Enum values are
			// written by name. IsoNorm2016 is written in lower case and is not read by
			// RestoreProofControlAddOnSettings.
			CreateXmlNode(parentName, "SetCalibrationToOutdated", _cpSystem.ProofControlledJobEvaluationActionSettings.SetCalibrationForProofControlledJobToOutdated.ToString());
			CreateXmlNode(parentName, "SetPrinterToPaused", _cpSystem.ProofControlledJobEvaluationActionSettings.SetPrinterToPaused.ToString());

			CreateXmlNode(parentName, "OutputPath", _cpSystem.ProofControlOutputSettings.ProofControlOutputPath);
			CreateXmlNode(parentName, "ColorDifferenceMetric", _cpSystem.ProofControlOutputSettings.ProofControlDefaultMetric.ToString());
			CreateXmlNode(parentName, "IsoNorm2016", _cpSystem.ProofControlOutputSettings.ISONormVersion2016.ToString().ToLower());


			CreateXmlNode(parentName, "DirectPrintingLogoImage", _cpSystem.ProofControlLabelSettings.DirectLabelPrintingLogoImage);
			CreateXmlNode(parentName, "DirectPrintingMode", _cpSystem.ProofControlLabelSettings.DirectLabelPrintingMode.ToString());

			CreateXmlNode(parentName, "ExternalPrintingLogoImage", _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingLogoImage);
			CreateXmlNode(parentName, "ExternalPrintingMode", _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingMode.ToString());
			// A spooler equal to the localized None text, compared ignoring case, is stored as the
			// fixed word None, so the backup does not depend on the interface language. Any other
			// spooler name is stored unchanged. Restore passes the stored text straight to the
			// label settings.
			String onShortName = _cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler;
			if (String.Equals(
				_cpSystem.ProofControlLabelSettings.ExternalLabelPrintingSpooler,
				Localized.Resources.Properties.Resources.ProofControlSettings_Spooler_None,
				StringComparison.InvariantCultureIgnoreCase))
			{
				onShortName = "None";
			}
			CreateXmlNode(parentName, "ExternalPrintingSpooler", onShortName);

			CreateXmlNode(parentName, "ReportPrintingLogoImage", _cpSystem.ProofControlReportSettings.ReportPrintingLogoImage);
			// The same None substitution applies to the report spooler, compared against the same
			// localized text.
			String rpsShortName = _cpSystem.ProofControlReportSettings.ReportPrintingSpooler;
			if (String.Equals(
				_cpSystem.ProofControlReportSettings.ReportPrintingSpooler,
				Localized.Resources.Properties.Resources.ProofControlSettings_Spooler_None,
				StringComparison.InvariantCultureIgnoreCase))
			{
				rpsShortName = "None";
			}
			CreateXmlNode(parentName, "ReportPrintingSpooler", rpsShortName);

			// The two color differences are written with ToString in the current culture, and
			// RestoreProofControlAddOnSettings parses them with Double.TryParse, also in the
			// current culture.
			CreateXmlNode(parentName, "MaximumColorDifference", _cpSystem.ProofControlSpotColorsAndOpenColorSettings.MaximumColorDifference.ToString());
			CreateXmlNode(parentName, "AverageColorDifference", _cpSystem.ProofControlSpotColorsAndOpenColorSettings.AverageColorDifference.ToString());
			CreateXmlNode(parentName, "ValidationResult", _cpSystem.ProofControlSpotColorsAndOpenColorSettings.ValidationResult.ToString());
		}

		private void CreateMeasurementOutputDataFolderSettingsXml()
		{
			// On restore, a missing element falls back to disabled cleanup and 60 days.
			CreateXmlNode("MeasurementOutputDataFolder", "EnableMeasurementOutputDataCleanup", _cpSystem.SystemDefaults.IsMeasurementOutputDataCleanupEnabled.ToString());
			CreateXmlNode("MeasurementOutputDataFolder", "MeasurementOutputDataCleanupPeriodDays", _cpSystem.SystemDefaults.MeasurementOutputDataCleanupPeriodDays.ToString());
		}

		/// <summary>
		/// Finds the group among the root's direct children by name and creates it on first use.
		/// Every call appends a new child, so repeated calls with the same nodeName add sibling
		/// elements rather than overwrite. For example, calls for Units/LengthUnit and then
		/// Units/ResolutionUnit produce one Units element with two children. The document must
		/// already have a root element, which Backup creates before any helper runs.
		/// </summary>
		private void CreateXmlNode(String parentNodeName, String nodeName, String value)
		{
			XmlNode parentNode = null, childNode = null;

			//Naming convention: In case two tags from under root node have same names,
			//these will be distinctly identified from their parent tag names (parentNodeName)

			//Create the Parent Tag, if it doesnot already exist
			if (_xmlDocument.DocumentElement.SelectSingleNode(parentNodeName) == null)
			{
				parentNode = _xmlDocument.CreateElement(parentNodeName);
				_xmlDocument.DocumentElement.AppendChild(parentNode);
			}

			//Select the parent element
			parentNode = _xmlDocument.DocumentElement.SelectSingleNode(parentNodeName);

			childNode = _xmlDocument.CreateElement(nodeName);
			// Assigning InnerText stores the value as text, so characters such as & or < in a path
			// are escaped when the document is written out.
			childNode.InnerText = value;
			parentNode.AppendChild(childNode);
		}

		/// <summary>
		/// The XPaths start with Diverse because they are evaluated from the document, not from the
		/// root element. Every node gets true as the last argument; the backup folder, the
		/// update-center source folder and the job report folder also get true as the third
		/// argument, while the other folders get false. HotFolderSettings and DownloadFtpSettings
		/// are not written by this class, so those lookups yield null here.
		/// </summary>
		private void UpdateFolderPathNodes()
		{
			String manualImportFolderXpath = "Diverse/ManualImportFolder/ManualImportFolder";
			String ripOutputFolderXpath = "Diverse/RipSettings/RipOutputFolder";
			String defaultFontFolderXpath = "Diverse/RipSettings/DefaultFontDirectory";
			String hotFolderXpath = "Diverse/HotFolderSettings/HotFolderPath";
			String proofControlOutputXpath = "Diverse/ProofControlAddOn/OutputPath";
			String downloadFtpHotFolderXpath = "Diverse/DownloadFtpSettings/FtpDownloadHotFolderPath";
			String backupFolderXpath = "Diverse/EnvironmentBackupScheduler/BackupFolder";
			String colorProofUpdateCenterFileUpdateSourceFolderXPath = "Diverse/ColorProofUpdateCenter/ColorProofUpdateCenterFileUpdateSourceFolder";
			String jobReportFolderXPath = "Diverse/JobReportSettings/JobReportFolder";

			XmlNode importFolder = _xmlDocument.SelectSingleNode(manualImportFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, importFolder, false, true);

			XmlNode ripOutputFolder = _xmlDocument.SelectSingleNode(ripOutputFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, ripOutputFolder, false, true);

			XmlNode defaultFontFolder = _xmlDocument.SelectSingleNode(defaultFontFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, defaultFontFolder, false, true);

			XmlNode hotFolder = _xmlDocument.SelectSingleNode(hotFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, hotFolder, false, true);

			XmlNode proofControlOutputFolder = _xmlDocument.SelectSingleNode(proofControlOutputXpath);
			UpdateFilePathForSingleNode(_xmlDocument, proofControlOutputFolder, false, true);

			XmlNode downloadHotFolderPath = _xmlDocument.SelectSingleNode(downloadFtpHotFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, downloadHotFolderPath, false, true);

			XmlNode backupFolder = _xmlDocument.SelectSingleNode(backupFolderXpath);
			UpdateFilePathForSingleNode(_xmlDocument, backupFolder, true, true);

			XmlNode colorProofUpdateCenterFileUpdateSourceFolder = _xmlDocument.SelectSingleNode(colorProofUpdateCenterFileUpdateSourceFolderXPath);
			UpdateFilePathForSingleNode(_xmlDocument, colorProofUpdateCenterFileUpdateSourceFolder, true, true);

			XmlNode jobReportFolder = _xmlDocument.SelectSingleNode(jobReportFolderXPath);
			UpdateFilePathForSingleNode(_xmlDocument, jobReportFolder, true, true);
		}

		/// <summary>
		/// File-valued nodes are passed with true and then false, the reverse of the folder case.
		/// Every PapFiles/File element is handled on its own. EmailSettings is not a group written
		/// by this class, so the Contacts lookup yields null.
		/// </summary>
		private void UpdateFilePathNodes()
		{
			String selectedDefaultsXpath = "Diverse/SystemDefaults/WorkflowDefaults";
			String colorManagementXpath = "Diverse/SystemDefaults/ColorManagement";
			String postProcessXpath = "Diverse/SystemDefaults/PostProcess";
			String spotColorXpath = "Diverse/SystemDefaults/SpotColors";
			String defaultJobTemplatesXpath = "Diverse/SystemDefaults/DefaultJobTemplates";
			String calibrationJobTemplatesXpath = "Diverse/SystemDefaults/CalibrationJobTemplates";
			String isCP05ConnectorActiveXpath = "Diverse/ConnectSettings/IsCP05ConnectorActive";
			String cp05ConnectorSystemLogFileXPath = "Diverse/ConnectSettings/SystemLogFile";
			String defaultCmykTiffXpath = "Diverse/RipSettings/DefaultCMYK";
			String defaultRgbTiffXpath = "Diverse/RipSettings/DefaultRGB";
			String directPrintinLogoImagegXpath = "Diverse/ProofControlAddOn/DirectPrintingLogoImage";
			String externalPrintingLogoImageXpath = "Diverse/ProofControlAddOn/ExternalPrintingLogoImage";
			String reportPrintingLogoImageXpath = "Diverse/ProofControlAddOn/ReportPrintingLogoImage";
			String emailSettingsContacts = "Diverse/EmailSettings/Contacts";
			var papList = _xmlDocument.SelectNodes("Diverse/PapFiles/File");

			foreach (XmlNode filePathNode in papList)
			{
				UpdateFilePathForSingleNode(_xmlDocument, filePathNode, true, false);
			}

			XmlNode emailSettings = _xmlDocument.SelectSingleNode(emailSettingsContacts);
			UpdateFilePathForSingleNode(_xmlDocument, emailSettings, true, false);

			XmlNode selectedDefaultts = _xmlDocument.SelectSingleNode(selectedDefaultsXpath);
			UpdateFilePathForSingleNode(_xmlDocument, selectedDefaultts, true, false);

			XmlNode colorManagement = _xmlDocument.SelectSingleNode(colorManagementXpath);
			UpdateFilePathForSingleNode(_xmlDocument, colorManagement, true, false);

			XmlNode postProcess = _xmlDocument.SelectSingleNode(postProcessXpath);
			UpdateFilePathForSingleNode(_xmlDocument, postProcess, true, false);

			XmlNode spotColors = _xmlDocument.SelectSingleNode(spotColorXpath);
			UpdateFilePathForSingleNode(_xmlDocument, spotColors, true, false);

			XmlNode defaultJobTemplates = _xmlDocument.SelectSingleNode(defaultJobTemplatesXpath);
			UpdateFilePathForSingleNode(_xmlDocument, defaultJobTemplates, true, false);

			XmlNode calibrationJobTemplates = _xmlDocument.SelectSingleNode(calibrationJobTemplatesXpath);
			UpdateFilePathForSingleNode(_xmlDocument, calibrationJobTemplates, true, false);

			XmlNode defaultCmykTiffXpathNode = _xmlDocument.SelectSingleNode(defaultCmykTiffXpath);
			UpdateFilePathForSingleNode(_xmlDocument, defaultCmykTiffXpathNode, true, false);

			XmlNode defaultRgbTiffXpathNode = _xmlDocument.SelectSingleNode(defaultRgbTiffXpath);
			UpdateFilePathForSingleNode(_xmlDocument, defaultRgbTiffXpathNode, true, false);

			XmlNode isCP05ConnectorActiveXpathNode = _xmlDocument.SelectSingleNode(isCP05ConnectorActiveXpath);
			Boolean isCP05ConnectorActive = true;

			// The connector log file path is passed on only when the flag text parses as True.
			// CreateConnectServerXml makes sure the flag element exists by writing False when the
			// stored flag is empty.
			if (Boolean.TryParse(isCP05ConnectorActiveXpathNode.InnerText, out isCP05ConnectorActive))
			{
				if (isCP05ConnectorActive)
				{
					// Update the file path to point to current system path only if the connector is enabled as there are other settings which can be configured 
					// while the connector is not enabled and these would have also to be preserved
					XmlNode cp05ConnectorSystemLogFileXPathNode = _xmlDocument.SelectSingleNode(cp05ConnectorSystemLogFileXPath);
					UpdateFilePathForSingleNode(_xmlDocument, cp05ConnectorSystemLogFileXPathNode, true, false);
				}
			}

			XmlNode directPrintingLogoImagegXpathNode = _xmlDocument.SelectSingleNode(directPrintinLogoImagegXpath);
			UpdateFilePathForSingleNode(_xmlDocument, directPrintingLogoImagegXpathNode, true, false);

			XmlNode externalPrintingLogoImageXpathNode = _xmlDocument.SelectSingleNode(externalPrintingLogoImageXpath);
			UpdateFilePathForSingleNode(_xmlDocument, externalPrintingLogoImageXpathNode, true, false);

			XmlNode reportPrintingLogoImageXpathNode = _xmlDocument.SelectSingleNode(reportPrintingLogoImageXpath);
			UpdateFilePathForSingleNode(_xmlDocument, reportPrintingLogoImageXpathNode, true, false);
		}
		#endregion

		#region Restore
		/// <summary>
		/// Returns false when restoreXmlDoc is null or when the archived-file restore fails. The
		/// error message is logged only in the null case; in both cases the log result is set and
		/// the finished event is raised. An exception thrown by a group helper leaves this method,
		/// so later groups are not applied and the finished event is not raised.
		/// </summary>
		public override Boolean Restore(XmlDocument restoreXmlDoc)
		{
			CalculateProgress(0, 100, 0);
			List<String> importedJobNames = new List<String>();
			Boolean isSucceeded = restoreXmlDoc != null;

			if (isSucceeded)
			{
				// First, restore the archived files (xml and zip) and point the XmlDocument to the restored xml. 
				// After the XmlDocument is pointed to the restored file system,
				// the restore methods just have to read the data from the XmlDocument
				String effectiveXml;
				String envBackupMachineName = String.Empty;

				isSucceeded = RestoreArchivedFiles(restoreXmlDoc.SelectSingleNode("EnvironmentBackup/Diverse").OuterXml,
					out effectiveXml);

				// The machine name of the backup source is read from the full backup, outside the
				// Diverse fragment. It stays empty when the element is missing, and it decides
				// whether RestoreDefaultSettingsDB carries over the instance id.
				var envBackupMachineNameNode = restoreXmlDoc.SelectSingleNode("EnvironmentBackup/RemoteSites/MachineName");

				if (envBackupMachineNameNode != null)
				{
					envBackupMachineName = envBackupMachineNameNode.InnerText;
				}

				if (isSucceeded)
				{
					_xmlDocument = new XmlDocument();
					// Every group helper from here on reads this loaded document, not
					// restoreXmlDoc; LoadXml throws if effectiveXml is not well-formed XML.
					_xmlDocument.LoadXml(effectiveXml);

					#region Restore Statistics

					RestoreStatistics();

					#endregion

					CalculateProgress(0, 100, 10);

					#region Restore Automatic Image Placement to DB

					RestoreImagePlacementDB();

					#endregion
					CalculateProgress(0, 100, 15);

					#region Restore Environment Backup Scheduler to DB

					RestoreEnvironmentBackupSchedulerDB();

					#endregion

					CalculateProgress(0, 100, 20);

					#region Restore Clean Up Settings to DB

					RestoreDefaultCleanUpSettingsDB();

					#endregion

					CalculateProgress(0, 100, 25);

					#region Restore Default View Settings to DB

					RestoreDefaultViewSettingsDB();

					#endregion

					CalculateProgress(0, 100, 30);

					#region Restore System Defaults settings to DB

					RestoreDefaultSettingsDB(envBackupMachineName);

					#endregion

					CalculateProgress(0, 100, 40);

					#region Restore ICC Defaults settings to DB

					RestoreIccDefaultsDB();

					#endregion

					CalculateProgress(0, 100, 50);

					#region Restore SMTP Settings to DB

					RestoreSystemAlertEmail();

					#endregion

					CalculateProgress(0, 100, 55);

					#region Restore Job Report Settings

					RestoreJobReportSettings();

					#endregion

					CalculateProgress(0, 100, 60);

					#region Restore Manual Import Folder to DB

					RestoreManualImportFolderDB();

					#endregion

					CalculateProgress(0, 100, 65);

					#region RestoreDefaultRemoteCaliWizardCheckboxSettings to DB

					// The wizard settings object receives the whole effective document, matching
					// Backup, where it wrote into the root node itself.
					_cpSystem.DefaultRemoteCaliWizardSettings.Restore(_xmlDocument);

					#endregion

					CalculateProgress(0, 100, 70);

					#region Restore Rip Settings to Db

					RestoreRipSettingsDB();

					#endregion

					CalculateProgress(0, 100, 75);

					#region Restore Scaling to Db

					RestoreScalingDB();

					#endregion

					CalculateProgress(0, 100, 80);

					#region Restore Units Setting to DB

					RestoreUnitsDB();

					#endregion

                    #region Restore Productivity Setting to DB
                    RestoreProductivityDB();
                    #endregion

					#region Restore History Center Settings to Db

					RestoreHistoryCenterSettings();

					#endregion

					#region Restore Color Proof Update Center Setting to DB

					RestoreColorProofUpdateCenterDB();

					#endregion

					RestoreProofReportDB();

					CalculateProgress(0, 100, 90);

					#region Restore ProofControlAddOn Settings

					RestoreProofControlAddOnSettings();

					#endregion

					RestoreMeasurementOutputDataFolderSettings();

					CalculateProgress(0, 100, 95);

					#region Restore ConnectServerSettings

					RestoreConnectServerSettings();

					#endregion

					CalculateProgress(0, 100, 96);

					CalculateProgress(0, 100, 98);

					RestoreShowWarningsSettings();

					CalculateProgress(0, 100, 100);

					LogSuccess(Localized.Resources.Properties.Resources.SysBcpRst_Diverse_Rst_success_msg);
				}
			}
			else
			{
				LogError(Localized.Resources.Properties.Resources.SysBcpRst_Diverse_Rst_failed_msg);
			}

			// This runs on every path that returns, so the log result is set and the finished
			// event is raised; importedJobNames is never filled and is always passed empty.
			_logItem.TaskResult = CheckLogItemFinalResult();
			CalculateProgress(0, 100, 100);
			OnRestoreFinished(new BackupRestoreJobFinishedEventArgs(_logItem, importedJobNames));

			return isSucceeded;
		}

		private void RestoreStatistics()
		{
			// The whole group is optional. When the group is present, Statistics must exist and
			// must hold True or False; Boolean.Parse ignores case and surrounding whitespace.
			XmlNode statisticsNode = _xmlDocument.DocumentElement["UsageStatistics"];

			if (statisticsNode != null)
			{
				Boolean statisticsValue = Boolean.Parse(statisticsNode["Statistics"].InnerText);
				_cpSystem.SystemDefaults.UpdateUserStatistics(statisticsValue);
			}
		}

		private void RestoreImagePlacementDB()
		{
			// No presence check is made here, so the ImagePlacement group and all three of its
			// elements must exist in the backup. The numbers are parsed with the invariant format
			// used when they were written.
			XmlElement automaticEle = _xmlDocument.DocumentElement["ImagePlacement"];

			Double distX = Double.Parse(
			automaticEle["DistanceX"].InnerText,
			 		NumberFormatInfo.InvariantInfo);

			Double distY = Double.Parse(
				 automaticEle["DistanceY"].InnerText,
				 NumberFormatInfo.InvariantInfo);

			Double imageMovementStep = Double.Parse(
				 automaticEle["ImageMovementStep"].InnerText,
				 NumberFormatInfo.InvariantInfo);

			_cpSystem.SystemDefaults.UpdateImagePlacement(distX, distY, imageMovementStep);
		}

		private void RestoreEnvironmentBackupSchedulerDB()
		{
			String parentNodeName = "EnvironmentBackupScheduler";

			XmlNode parentNode = _xmlDocument.DocumentElement[parentNodeName];

			// The group is optional; when it is present, all five elements are required.
			if (parentNode != null)
			{
				XmlNode repeatEveryWeekElem = parentNode["RepeatWeekInterval"];
				_cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval = Convert.ToInt32(repeatEveryWeekElem.InnerText);

				// The week interval is clamped into 1..52 after it is assigned: a stored 0 becomes
				// 1, 60 becomes 52, and 4 stays 4.
				if (_cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval < 1)
				{
					_cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval = 1;
				}

				if (_cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval > 52)
				{
					_cpSystem.EnvironmentBackupSchedulerIntervals.RepeatWeekInterval = 52;
				}

				XmlNode selectedDaysElem = parentNode["SelectedDays"];
				// Rebuilds the day selection from the text produced by SelectedDays.ToString at
				// backup time.
				_cpSystem.EnvironmentBackupSchedulerIntervals.SelectedDays = new SelectedDaysInWeek(selectedDaysElem.InnerText);

				XmlNode startAtElem = parentNode["StartAt"];
				_cpSystem.EnvironmentBackupSchedulerIntervals.NonLocalizedStartAt = startAtElem.InnerText;

				XmlNode backupFolderElem = parentNode["BackupFolder"];
				_cpSystem.EnvironmentBackupSchedulerIntervals.BackupFolder = backupFolderElem.InnerText;

				XmlNode automaticBackupCreationElem = parentNode["AutomaticCreationOfEnvironmentBackup"];
				// Convert.ToBoolean accepts True or False in any case and throws on other text.
				_cpSystem.EnvironmentBackupSchedulerIntervals.AutomaticCreationOfEnvironmentBackup = Convert.ToBoolean(automaticBackupCreationElem.InnerText);
			}
		}

		private void RestoreDefaultCleanUpSettingsDB()
		{
			// All four elements are required. The enum names are parsed ignoring case, and the
			// counts are parsed with Int32.Parse in the current culture.
			XmlElement clenupElemnt = _xmlDocument.DocumentElement["DefaultCleanupSettings"];

			XmlNode jobCleanupModeElemt = clenupElemnt["JobCleanupMode"];
			JobCleanupMode jobCleanupMode = (JobCleanupMode)Enum.Parse(typeof(JobCleanupMode), jobCleanupModeElemt.InnerText, true);

			int cleanupCountValue = Int32.Parse(clenupElemnt["CleanupCountValue"].InnerText);
			int cleanupTimeValue = Int32.Parse(clenupElemnt["CleanupTimeValue"].InnerText);

			XmlNode cleanupTimeUnitElemt = clenupElemnt["CleanupTimeUnit"];
			DayTimeUnit cleanupTimeUnit = (DayTimeUnit)Enum.Parse(typeof(DayTimeUnit), cleanupTimeUnitElemt.InnerText, true);

			_cpSystem.SystemDefaults.UpdateDefaultCleanUpSettings(
				jobCleanupMode,
				cleanupCountValue,
				cleanupTimeValue,
				cleanupTimeUnit);
		}

		private void RestoreSystemAlertEmail()
		{
			String parentNodeName = "SystemAlertEmail";
			XmlNode parentNode = _xmlDocument.DocumentElement[parentNodeName];

			if (parentNode != null)
			{
				String toEmailAddress = parentNode["ToEmailAddress"].InnerText;
				Boolean scheduledEnvironmentBackupFailed = Boolean.Parse(parentNode["ScheduledEnvironmentBackupFailed"].InnerText);
				Boolean printerInStatusInkCartridgeEmpty = Boolean.Parse(parentNode["PrinterInStatusInkCartridgeEmpty"].InnerText);
				Boolean printerInStatusMediaOut = Boolean.Parse(parentNode["PrinterInStatusMediaOut"].InnerText);
				Boolean jobInStatusPrinterNotCalibrated = Boolean.Parse(parentNode["JobInStatusPrinterNotCalibrated"].InnerText);
				Boolean jobInStatusError = Boolean.Parse(parentNode["JobInStatusError"].InnerText);
				Boolean unrecognizedFileInFolder = Boolean.Parse(parentNode["UnrecognizedFileInFolder"].InnerText);
				// The last three flags are optional. Each one keeps its false default when its
				// element is missing, so backups without them still restore.
				Boolean mediaMismatchBetweenPrinterAndJob = false;
				XmlNode mediaMismatchBetweenPrinterAndJobNode = parentNode["MediaMismatchBetweenPrinterAndJob"];

				if (mediaMismatchBetweenPrinterAndJobNode != null)
				{
					mediaMismatchBetweenPrinterAndJob = Boolean.Parse(mediaMismatchBetweenPrinterAndJobNode.InnerText);
				}

				Boolean proofVerificationFailed = false;
				var proofVerificationFailedNode = parentNode["ProofVerificationFailed"];

				if (proofVerificationFailedNode != null)
				{
					proofVerificationFailed = Boolean.Parse(proofVerificationFailedNode.InnerText);
				}

				Boolean proofVerificationPassed = false;
				var proofVerificationPassedNode = parentNode["ProofVerificationPassed"];
				
				if (proofVerificationPassedNode != null)
				{
					proofVerificationPassed = Boolean.Parse(proofVerificationPassedNode.InnerText);
				}

                _cpSystem.SystemAlertEmail.UpdateSystemAlertEmail(
				 toEmailAddress,
				 scheduledEnvironmentBackupFailed,
				 printerInStatusInkCartridgeEmpty,
				 printerInStatusMediaOut,
				 jobInStatusPrinterNotCalibrated,
				 jobInStatusError,
				 unrecognizedFileInFolder,
				 mediaMismatchBetweenPrinterAndJob,
				 proofVerificationFailed,
				 proofVerificationPassed);
			}
		}

		private void RestoreJobReportSettings()
		{
			String parentNodeName = "JobReportSettings";
			XmlNode parentNode = _xmlDocument.DocumentElement[parentNodeName];

			// Each value is set on SystemDefaults and also written to the SystemDefaults section
			// of the info table. Empty cleanup method, folder or time unit text leaves those
			// settings untouched. Once the group exists, the time limit, the maximum entry count
			// and the backup flag are parsed unconditionally, so those three elements must be
			// present and valid.
			if (parentNode != null)
			{
				String loggerEntriesMethod = parentNode["JobReportCleanup"].InnerText;

				if (!String.IsNullOrEmpty(loggerEntriesMethod))
				{
					_cpSystem.SystemDefaults.LoggerEntriesMethod = (EntriesMethod)Enum.Parse(typeof(EntriesMethod), loggerEntriesMethod, true);
					// The info table key is DeleteEntriesMethod, and the stored text is the parsed
					// enum's name. Text written in lower case in the backup is therefore stored in
					// the enum's own spelling.
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "DeleteEntriesMethod", _cpSystem.SystemDefaults.LoggerEntriesMethod.ToString());
				}

				String loggerFilePath = parentNode["JobReportFolder"].InnerText;

				if (!String.IsNullOrEmpty(loggerFilePath))
				{
					_cpSystem.SystemDefaults.LoggerFilePath = loggerFilePath;
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerFilePath", _cpSystem.SystemDefaults.LoggerFilePath);
				}

				XmlNode loggerTimeNode = parentNode["TimeLimitForReport"];
				_cpSystem.SystemDefaults.LoggerTime = Int32.Parse(loggerTimeNode.InnerText);
				_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerTime", _cpSystem.SystemDefaults.LoggerTime.ToString());

				String loggerTimeUnits = parentNode["TimeUnitForReport"].InnerText;

				if (!String.IsNullOrEmpty(loggerTimeUnits))
				{
					_cpSystem.SystemDefaults.LoggerTimeUnits = (TimeUnits)Enum.Parse(typeof(TimeUnits), loggerTimeUnits, true);
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerTimeUnits", _cpSystem.SystemDefaults.LoggerTimeUnits.ToString());
				}

				XmlNode loggerMaxNoOfEntriesNode = parentNode["MaximumNumberOfJobsInReportFile"];
				_cpSystem.SystemDefaults.LoggerMaxNumberOfEntries = Int32.Parse(loggerMaxNoOfEntriesNode.InnerText);
				// The info table key here is MaxNumberOfEntries, not the element name, so both
				// names must be kept in step with the code that reads this key.
				_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "MaxNumberOfEntries", _cpSystem.SystemDefaults.LoggerMaxNumberOfEntries.ToString());

				XmlNode loggerEnableBackupNode = parentNode["BackupReport"];
				_cpSystem.SystemDefaults.LoggerEnableBackup = Boolean.Parse(loggerEnableBackupNode.InnerText);
				_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "LoggerEnableBackup", _cpSystem.SystemDefaults.LoggerEnableBackup.ToString());
			}
		}

		private void RestoreDefaultViewSettingsDB()
		{
			String parentNodeName = "DefaultViewSettings";
			XmlElement imePrevEle = _xmlDocument.DocumentElement[parentNodeName];
			// EnableSoftProof, both expand flags and ImagePreviewQuality are required. Every later
			// value is optional, with a false or empty default.
			Boolean enableSoftProof = Boolean.Parse(imePrevEle["EnableSoftProof"].InnerText);
			Boolean expandAllEntriesInJobList = Boolean.Parse(imePrevEle["ExpandAllEntriesInJobList"].InnerText);
			Boolean expandAllEntriesInHistoryList = Boolean.Parse(imePrevEle["ExpandAllEntriesInHistoryList"].InnerText);
			String imagePreviewQuality = imePrevEle["ImagePreviewQuality"].InnerText;
			// CreateDefaultViewSettingsXml does not write this element, so the setting is false
			// unless the element is present.
			XmlNode closeAutoCaliWizardOnSuccessNode = imePrevEle["CloseAutoCaliWizardOnSuccess"];
			Boolean closeAutoCaliWizardOnSuccess = false;

			if (closeAutoCaliWizardOnSuccessNode != null)
			{
				closeAutoCaliWizardOnSuccess = Boolean.Parse(closeAutoCaliWizardOnSuccessNode.InnerText);
			}

			Boolean oneBitMirrorState = false;
			XmlNode oneBitMirrorStateNode = imePrevEle["ManualOneBitMirror"];

			if (oneBitMirrorStateNode != null)
			{
				oneBitMirrorState = Boolean.Parse(oneBitMirrorStateNode.InnerText);
			}

			Boolean oneBitInvertState = false;
			XmlNode oneBitInvertStateNode = imePrevEle["ManualOneBitInvert"];

			if (oneBitInvertStateNode != null)
			{
				oneBitInvertState = Boolean.Parse(oneBitInvertStateNode.InnerText);
			}

			String landingPageState = String.Empty;
			XmlNode landingPageStateNode = imePrevEle["ManualLandingPage"];

			if (landingPageStateNode != null)
			{
				landingPageState = landingPageStateNode.InnerText;
			}

			String channelMapping = String.Empty;
			XmlNode channelMappingNode = imePrevEle["ManualChannelMapping"];

			if (channelMappingNode != null)
			{
				channelMapping = channelMappingNode.InnerText;
			}

			XmlNode defaultSpotColorSettingsFromPDfNode = imePrevEle["DefaultSpotColorSettingsFromPDf"];
			Boolean defaultSpotColorSettingsFromPDf = false;

			if (defaultSpotColorSettingsFromPDfNode != null)
			{
				// Only this flag uses TryParse, so unparsable text also becomes false. The other
				// optional flags use Parse and throw on text other than True or False.
				Boolean.TryParse(defaultSpotColorSettingsFromPDfNode.InnerText, out defaultSpotColorSettingsFromPDf);
			}

			_cpSystem.DefaultViewSettings.UpdateViewSettings(
				enableSoftProof,
				expandAllEntriesInJobList,
				expandAllEntriesInHistoryList,
				imagePreviewQuality,
				closeAutoCaliWizardOnSuccess,
				oneBitMirrorState,
				oneBitInvertState,
				landingPageState,
				channelMapping,
				defaultSpotColorSettingsFromPDf);
		}

		private void RestoreDefaultSettingsDB(String sourceMachineId)
		{
			String parentNodeName = "SystemDefaults";
			// Each entry is optional. PostProcess and DefaultJobTemplates are written to the
			// database through DBCommon.WriteDbInfo, while the remaining four go to the info table
			// pool. Every value is first passed through ReplaceBaseDirWithAcronym.
			XmlNode parentNode = _xmlDocument.DocumentElement[parentNodeName];
			XmlNode innerNode = null;

			// At backup time each SystemDefaults entry is only written when GetAppConfigObject
			// succeeds. A missing entry is skipped and keeps its current value.
			innerNode = parentNode["PostProcess"];
			String portString;
			if (innerNode != null)
			{
				portString = ReplaceBaseDirWithAcronym(innerNode.InnerText);
				_cpSystem.SystemDB.DBCommon.WriteDbInfo(parentNodeName, "PostProcess", portString);
			}

			innerNode = parentNode["DefaultJobTemplates"];
			if (innerNode != null)
			{
				// The template file named in the backup is checked, and possibly rewritten on
				// disk, before its path is stored.
				CheckForDefaultJobTemplateInvalidFilePaths(innerNode.InnerText);
				portString = ReplaceBaseDirWithAcronym(innerNode.InnerText);
				_cpSystem.SystemDB.DBCommon.WriteDbInfo(parentNodeName, "DefaultJobTemplates", portString);
			}

			// These four entries share one code path; adding a key to this array restores it the
			// same way.
			foreach (String entryName in new String[] { "CalibrationJobTemplates", "WorkflowDefaults", "SpotColors", "ColorManagement" })
			{
				innerNode = parentNode[entryName];
				if (innerNode != null)
				{
					String entryValue = ReplaceBaseDirWithAcronym(innerNode.InnerText);
					_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, entryName, entryValue);
				}
			}

			// The instance id is carried over only when the backup was taken on a machine with the
			// same name, compared ignoring case. A backup from host A restored on host B keeps B's
			// current id.
			if (!String.IsNullOrWhiteSpace(sourceMachineId) 
				&& sourceMachineId.Equals(Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
			{
				XmlNode colorProofIdNode = parentNode["ColorProofInstanceId"];

				if (colorProofIdNode != null)
				{
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemDefaults", "ColorProofInstanceId", colorProofIdNode.InnerText);
				}
			}
		}

		//during restore process, in case the job template path is invalid, fix it pointing to the default JT path on the current machine
		private void CheckForDefaultJobTemplateInvalidFilePaths(String defaultJobTemplatesFilePath)
		{
			// Loads the template file and checks two image path locations, one directly under
			// Label and one under Job/Label. The file is rewritten only if at least one node
			// changed.
			XmlDocument doc = new XmlDocument();

			try
			{
				doc.Load(defaultJobTemplatesFilePath);
				// Both calls run before the check, so the second path is examined even when the
				// first one was already replaced.
				Boolean isLabelJobTemplateChanged = ReplaceInvalidFilePath(doc, "/JobTemplateParams/JobTemplate/JobElementDefaults/Label/LabelElements/LabelElement/ImagePathName");
				Boolean isJobJobTemplateChanged = ReplaceInvalidFilePath(doc, "/JobTemplateParams/JobTemplate/JobElementDefaults/Job/Label/LabelElements/LabelElement/ImagePathName");

				if (isLabelJobTemplateChanged || isJobJobTemplateChanged)
				{
					// FileMode.Create truncates the existing file, so the rewritten document fully
					// replaces the old content.
					using (var fileStream = new FileStream(defaultJobTemplatesFilePath, FileMode.Create, FileAccess.Write))
					using (var writer = XmlWriter.Create(fileStream))
					{
						doc.WriteTo(writer);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, such as a missing file or invalid XML, is logged and swallowed. The
				// caller then still stores the path, and the restore goes on.
				Logging.LogException(ex);
			}
		}

		//checks if the Xpath file path points to a valid file, if not, then replaces the file path with the default file
		//returns true if the original xml doc has changed
		private Boolean ReplaceInvalidFilePath(XmlDocument doc, String xpath)
		{
			Boolean isChanged = false;

			if (doc != null && !String.IsNullOrEmpty(xpath))
			{
				// SelectSingleNode returns only the first match, so only the first LabelElement on
				// each path is examined; other label elements keep their paths.
				XmlNode node = doc.SelectSingleNode(xpath);

				if (node != null)
				{
					String filePath = node.InnerText;

					// Only rooted paths are compared; relative paths are left as they are.
					if (Path.IsPathRooted(filePath))
					{
						//check if the path points to the current machine Base path, if not - replace the filePath with the default filePath
						String machineBasePath = BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite();

						// The test is a case-sensitive substring search for the suite app-data
						// path anywhere in the path. For example, with D:\Suite as that path,
						// C:\Suite\Images\a.jpg does not contain it, so it is replaced by
						// D:\Suite\Images\QUARORIOLogo.jpg.
						if (!filePath.Contains(machineBasePath))
						{
							filePath = Path.Combine(machineBasePath, Path.Combine("Images", "QUARORIOLogo.jpg"));// default logo file
							node.InnerText = filePath;
							isChanged = true;
						}
					}
				}
			}

			return isChanged;
		}

		private void RestoreIccDefaultsDB()
		{
			XmlNode xmlNode = _xmlDocument.DocumentElement.SelectSingleNode("IccDefaults/IccEngine");
			ICCEngine iccEngine = ICCEngine.Adobe;

			try
			{
				// A missing node throws here as well, inside the try, so both a missing element
				// and an unknown name fall back to Adobe.
				iccEngine = (ICCEngine)Enum.Parse(typeof(ICCEngine), xmlNode.InnerText, true);
			}
			catch (Exception) { } // If the value can't be parsed, the default is used

			_cpSystem.SystemDefaults.UpdateIccEngine(iccEngine);
		}

		private void RestoreManualImportFolderDB()
		{
			// The element is required; its text is handed to the export/import engine unchanged.
			XmlNode xmlNode = _xmlDocument.DocumentElement.SelectSingleNode("ManualImportFolder/ManualImportFolder");
			((IExportImportEngineWf)_cpSystem.ExportImportEngine).UpdateManualImportFolder(xmlNode.InnerText);
		}

		private void RestoreRipSettingsDB()
		{
			String parentNodeName = "RipSettings";
			XmlNode parentNode = _xmlDocument.DocumentElement[parentNodeName];
			IAdvancedRipProperties rip = _cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties;
			XmlNode innerNode = parentNode["AllowDefaultFont"];
			// Each value is first written to the RipSettings section of the info table and then
			// assigned to the live property. The raw text is therefore already stored if the
			// following Boolean.Parse throws.
			_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "AllowDefaultFont", innerNode.InnerText);
			rip.AllowDefaultFont = Boolean.Parse(innerNode.InnerText);

			innerNode = parentNode["DefaultFontName"];
			_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DefaultFontName", innerNode.InnerText);
			rip.DefaultFontName = innerNode.InnerText;

			innerNode = parentNode["DefaultFontDirectory"];
			if (innerNode != null)
			{
				_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DefaultFontDirectory", innerNode.InnerText);
				rip.DefaultFontDirectory = innerNode.InnerText;
			}
			else
			{
				//for backward compatibility we also try to get it with the old name DefaultFontFolder
				innerNode = parentNode["DefaultFontFolder"];
				if (innerNode != null)
				{
					_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DefaultFontDirectory", innerNode.InnerText);
					rip.DefaultFontDirectory = innerNode.InnerText;
				}
			}
			// The output folder is restored only if the directory exists on this machine, its
			// root's attributes do not include ReadOnly, and IsReadOnlyFolder can create and
			// delete a probe directory. Otherwise both the info table and the property keep their
			// current values.
			innerNode = parentNode["RipOutputFolder"];
			DirectoryInfo directoryInfo = new DirectoryInfo(innerNode.InnerText);
			if (directoryInfo.Exists)
			{
				// Attributes.ToString lists the set flags separated by commas, so Contains finds
				// ReadOnly even in a combined value such as ReadOnly, Directory.
				if (!(directoryInfo.Root.Attributes.ToString().Contains("ReadOnly")) && !IsReadOnlyFolder(directoryInfo.FullName))
				{
					_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "RipOutputFolder", innerNode.InnerText);
					rip.RipOutputFolder = innerNode.InnerText;
				}
			}

			innerNode = parentNode["DefaultRGB"];
			_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DefaultRGB", innerNode.InnerText);
			rip.DefaultRGB = innerNode.InnerText;

			innerNode = parentNode["DefaultCMYK"];
			_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DefaultCMYK", innerNode.InnerText);
			rip.DefaultCMYK = innerNode.InnerText;

			innerNode = parentNode["DontRipPhotoshopEps"];
			_cpSystem.SystemPools.InfoTablePool.WriteInfo(parentNodeName, "DontRipPhotoshopEps", innerNode.InnerText);
			_cpSystem.SystemDefaults.RipProperties.DontRipPhotoshopEps = Boolean.Parse(innerNode.InnerText);
		}

		private void RestoreProofReportDB()
		{
			Boolean activateProofReport = false;
			String outputFormat = string.Empty;

			// Both elements are optional; the settings are applied in one call even when both are
			// missing, which resets them to false and an empty format.
			XmlNode activateProofReportNode = _xmlDocument.DocumentElement.SelectSingleNode("ProofReport/ActivateProofReport");

			if (activateProofReportNode != null)
			{
				activateProofReport = Boolean.Parse(activateProofReportNode.InnerText);
			}

			XmlNode outputFormatNode = _xmlDocument.DocumentElement.SelectSingleNode("ProofReport/OutputFormat");

			if (outputFormatNode != null)
			{
				outputFormat = outputFormatNode.InnerText;
			}

			_cpSystem.SystemDefaults.UpdateProofReportSettings(activateProofReport, outputFormat);
		}

		private void RestoreColorProofUpdateCenterDB()
		{
			String syncOpenColorServerAddress = string.Empty;
			String syncOpenColorKeywords = string.Empty;
			Boolean syncUseEnhancedProfilingGlobal = false;
			String colorProofUpdateCenterFileUpdateSourceFolder = string.Empty;
			String colorProofUpdateCenterFTPAddress = string.Empty;
			String colorProofUpdateCenterFTPUsername = string.Empty;
			String colorProofUpdateCenterFTPPassword = string.Empty;
			Boolean colorProofUpdateCenterAutomaticallySearchUpdates = false;
			Boolean colorProofUpdateCenterAutomaticallyInstallUpdates = false;
			// Every element is optional, with an empty or false default. The day selection falls
			// back to a SelectedDaysInWeek built with its parameterless constructor. The flags use
			// Boolean.Parse and throw on text other than True or False.
			SelectedDaysInWeek colorProofUpdateCenterSelectedDays = null;

			XmlNode syncOpenColorServerAddressNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/SyncOpenColorServer");
			if (syncOpenColorServerAddressNode != null)
			{ syncOpenColorServerAddress = syncOpenColorServerAddressNode.InnerText; }

			XmlNode syncOpenColorKeywordsNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/SyncOpenColorKeywords");
			if (syncOpenColorKeywordsNode != null)
			{ syncOpenColorKeywords = syncOpenColorKeywordsNode.InnerText; }

			XmlNode syncUseEnhancedProfilingGlobalNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/SyncUseEnhancedProfilingGlobal");
			if (syncUseEnhancedProfilingGlobalNode != null)
			{ syncUseEnhancedProfilingGlobal = Boolean.Parse(syncUseEnhancedProfilingGlobalNode.InnerText); }

			XmlNode colorProofUpdateCenterAutomaticallySearchUpdatesNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterAutomaticallySearchUpdates");
			if (colorProofUpdateCenterAutomaticallySearchUpdatesNode != null)
			{ colorProofUpdateCenterAutomaticallySearchUpdates = Boolean.Parse(colorProofUpdateCenterAutomaticallySearchUpdatesNode.InnerText); }

			XmlNode colorProofUpdateCenterAutomaticallyInstallUpdatesNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterAutomaticallyInstallUpdates");
			if (colorProofUpdateCenterAutomaticallyInstallUpdatesNode != null)
			{ colorProofUpdateCenterAutomaticallyInstallUpdates = Boolean.Parse(colorProofUpdateCenterAutomaticallyInstallUpdatesNode.InnerText); }

			XmlNode colorProofUpdateCenterFileUpdateSourceFolderNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterFileUpdateSourceFolder");
			if (colorProofUpdateCenterFileUpdateSourceFolderNode != null)
			{ colorProofUpdateCenterFileUpdateSourceFolder = colorProofUpdateCenterFileUpdateSourceFolderNode.InnerText; }

			XmlNode colorProofUpdateCenterFTPAddressNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterFTPAddress");
			if (colorProofUpdateCenterFTPAddressNode != null)
			{ colorProofUpdateCenterFTPAddress = colorProofUpdateCenterFTPAddressNode.InnerText; }

			XmlNode colorProofUpdateCenterFTPUsernameNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterFTPUsername");
			if (colorProofUpdateCenterFTPUsernameNode != null)
			{ colorProofUpdateCenterFTPUsername = colorProofUpdateCenterFTPUsernameNode.InnerText; }

			XmlNode colorProofUpdateCenterFTPPasswordNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterFTPPassword");
			if (colorProofUpdateCenterFTPPasswordNode != null)
			{ colorProofUpdateCenterFTPPassword = colorProofUpdateCenterFTPPasswordNode.InnerText; }

			XmlNode colorProofUpdateCenterFTPSelectedDaysNode = _xmlDocument.DocumentElement.SelectSingleNode("ColorProofUpdateCenter/ColorProofUpdateCenterSelectedDays");
			colorProofUpdateCenterSelectedDays = colorProofUpdateCenterFTPSelectedDaysNode != null ?
														new SelectedDaysInWeek(colorProofUpdateCenterFTPSelectedDaysNode.InnerText) :
														new SelectedDaysInWeek();

			_cpSystem.SystemDefaults.UpdateColorProofUpdateCenter(
				colorProofUpdateCenterFileUpdateSourceFolder,
				colorProofUpdateCenterFTPAddress,
				colorProofUpdateCenterFTPUsername,
				colorProofUpdateCenterFTPPassword,
				syncOpenColorServerAddress,
				syncOpenColorKeywords,
				syncUseEnhancedProfilingGlobal,
				colorProofUpdateCenterAutomaticallySearchUpdates,
				colorProofUpdateCenterAutomaticallyInstallUpdates,
				colorProofUpdateCenterSelectedDays);
		}

        private void RestoreProductivityDB()
        {
            bool isAutoReassignPrinterOn = false;
            bool isHoldOnDuplicateOn = false;

            var isAutoReassignPrinterOnNode = _xmlDocument.DocumentElement.SelectSingleNode("Productivity/IsAutoReassignPrinterOn");
            if (isAutoReassignPrinterOnNode != null)
            {
                // TryParse sets the out value to false when it fails, so both missing and
                // unparsable text restore as false.
                Boolean.TryParse(isAutoReassignPrinterOnNode.InnerText, out isAutoReassignPrinterOn);
            }

            var isHoldOnDuplicateOnNode = _xmlDocument.DocumentElement.SelectSingleNode("Productivity/IsHoldOnDuplicateOn");
            if (isHoldOnDuplicateOnNode != null)
            {
                Boolean.TryParse(isHoldOnDuplicateOnNode.InnerText, out isHoldOnDuplicateOn);
            }
            
            _cpSystem.SystemDefaults.UpdateProductivity(isAutoReassignPrinterOn, isHoldOnDuplicateOn);
        }

		private void RestoreHistoryCenterSettings()
		{
			XmlNode historyCenterCleanupPeriodWeeksNode = _xmlDocument.DocumentElement.SelectSingleNode("HistoryCenter/HistoryCenterCleanupPeriodWeeks");

			// The history period is applied only if the element exists and parses as an integer;
			// otherwise the current period stays, with no default applied.
			if (historyCenterCleanupPeriodWeeksNode != null)
			{
				int historyCenterCleanupPeriodWeeks;

				if (Int32.TryParse(historyCenterCleanupPeriodWeeksNode.InnerText, out historyCenterCleanupPeriodWeeks))
				{
					_cpSystem.SystemDefaults.UpdateHistoryCenterSettings(historyCenterCleanupPeriodWeeks);
				}
			}
		}

		private void RestoreShowWarningsSettings()
		{
			XmlNode showWarningsAboutNetworkQualityToUserNode = _xmlDocument.DocumentElement.SelectSingleNode("ShowWarningToUserSettings/ShowWarningsAboutNetworkQualityToUser");

			if (showWarningsAboutNetworkQualityToUserNode != null)
			{
				Boolean showWarningsAboutNetworkQualityToUser;

				// The same pattern applies here: unparsable or missing text leaves the current
				// warning setting unchanged.
				if (Boolean.TryParse(showWarningsAboutNetworkQualityToUserNode.InnerText, out showWarningsAboutNetworkQualityToUser))
				{
					_cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser = showWarningsAboutNetworkQualityToUser;
				}
			}
		}

		private void RestoreScalingDB()
		{
			XmlNode xmlNode = _xmlDocument.DocumentElement.SelectSingleNode("Scaling/ScalingMethod");
			// The element is required, and the name is parsed ignoring case.
			ScaleOption scaleType = (ScaleOption)Enum.Parse(typeof(ScaleOption), xmlNode.InnerText, true);

			_cpSystem.SystemDefaults.UpdateScalingMethod(scaleType);
		}

		private void RestoreUnitsDB()
		{
			// All three unit elements are required, and every name is parsed ignoring case.
			XmlElement unitEle = _xmlDocument.DocumentElement["Units"];

			XmlNode lengthEle = unitEle["LengthUnit"];
			LengthUnit length = (LengthUnit)Enum.Parse(
				typeof(LengthUnit), lengthEle.InnerText, true);

			XmlNode resolutionEle = unitEle["ResolutionUnit"];
			ResolutionUnit resolution = (ResolutionUnit)Enum.Parse(
				typeof(ResolutionUnit), resolutionEle.InnerText, true);

			XmlNode screenEle = unitEle["ScreenUnit"];
			ScreenSizeUnit screen = (ScreenSizeUnit)Enum.Parse(
				typeof(ScreenSizeUnit), screenEle.InnerText, true);

			_cpSystem.SystemDefaults.UpdateDefaultUnits(
				length,
				resolution,
				screen);
		}

		private void RestoreConnectServerSettings()
		{
			XmlNode connectServer = _xmlDocument.DocumentElement.SelectSingleNode("ConnectSettings");

			// Backups without ConnectSettings leave the connector entries untouched. Once the
			// group is present, each element is expected, and its text, even when empty, is
			// written to the CP05Connector section unchanged.
			if (connectServer == null)
			{
				return;
			}

			XmlNode isCP05ConnectorActive = connectServer.SelectSingleNode("IsCP05ConnectorActive");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "IsCP05ConnectorActive", isCP05ConnectorActive.InnerText);

			XmlNode connectorDescription = connectServer.SelectSingleNode("ConnectorDescription");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "ConnectorDescription", connectorDescription.InnerText);

			XmlNode cp05ConnectorServerName = connectServer.SelectSingleNode("ServerName");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "ServerName", cp05ConnectorServerName.InnerText);

			XmlNode cp05ConnectorServerPort = connectServer.SelectSingleNode("ServerPort");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "ServerPort", cp05ConnectorServerPort.InnerText);

			XmlNode cp05ConnectorDisconnectAfter = connectServer.SelectSingleNode("DisconnectAfter");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "DisconnectAfter", cp05ConnectorDisconnectAfter.InnerText);

			XmlNode cp05ConnectorUseAuthentication = connectServer.SelectSingleNode("UseAuthentication");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "UseAuthentication", cp05ConnectorUseAuthentication.InnerText);

			XmlNode cp05ConnectorAuthenticationType = connectServer.SelectSingleNode("AuthenticationType");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "AuthenticationType", cp05ConnectorAuthenticationType.InnerText);

			XmlNode cp05ConnectorSecurityDomain = connectServer.SelectSingleNode("SecurityDomain");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "SecurityDomain", cp05ConnectorSecurityDomain.InnerText);

			XmlNode cp05ConnectorSecurityLogin = connectServer.SelectSingleNode("SecurityLogin");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "SecurityLogin", cp05ConnectorSecurityLogin.InnerText);

			XmlNode cp05ConnectorSecurityPassword = connectServer.SelectSingleNode("SecurityPassword");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "SecurityPassword", cp05ConnectorSecurityPassword.InnerText);

			XmlNode cp05ConnectorNumberOfJobs = connectServer.SelectSingleNode("NumberOfJobs");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "NumberOfJobs", cp05ConnectorNumberOfJobs.InnerText);

			XmlNode cp05ConnectorSystemLogFile = connectServer.SelectSingleNode("SystemLogFile");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "SystemLogFile", cp05ConnectorSystemLogFile.InnerText);

			XmlNode cp05ConnectorSaveSystemLogFile = connectServer.SelectSingleNode("SaveSystemLogFile");
			_cpSystem.SystemPools.InfoTablePool.WriteInfo("CP05Connector", "SaveSystemLogFile", cp05ConnectorSaveSystemLogFile.InnerText);
		}

		private void RestoreProofControlAddOnSettings()
		{
			XmlNode proofControlAddOnNode = _xmlDocument.DocumentElement["ProofControlAddOn"];

			// A missing group returns before any proof-control setting is touched. Inside the
			// group every element is optional. Parse failures are logged and replaced by the
			// default, so one bad value does not stop the rest of the restore.
			if (proofControlAddOnNode == null)
			{
				return;
			}

			XmlNode setCalibrationToOutdatedNode = proofControlAddOnNode["SetCalibrationToOutdated"];
			bool setCalibrationToOutdated = false;

			if (setCalibrationToOutdatedNode != null)
			{
				try
				{
					setCalibrationToOutdated = Boolean.Parse(setCalibrationToOutdatedNode.InnerText);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode setPrinterToPausedNode = proofControlAddOnNode["SetPrinterToPaused"];
			bool setPrinterToPaused = false;

			if (setPrinterToPausedNode != null)
			{
				try
				{
					setPrinterToPaused = Boolean.Parse(setPrinterToPausedNode.InnerText);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode outputPathNode = proofControlAddOnNode["OutputPath"];
			string outputPath = string.Empty;

			if (outputPathNode != null)
			{
				outputPath = outputPathNode.InnerText;
			}

			// metric storing
			ColorDifferenceMetric metric = ColorDifferenceMetric.DeltaE2000;
			XmlNode defaultMetricNode = proofControlAddOnNode["ColorDifferenceMetric"];
			if (defaultMetricNode != null)
			{
				try
				{
					// The metric and the validation result are parsed case-sensitively, while the
					// two printing modes are parsed ignoring case.
					metric = (ColorDifferenceMetric)Enum.Parse(typeof(ColorDifferenceMetric), defaultMetricNode.InnerText);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode maximumColorDiffNode = proofControlAddOnNode["MaximumColorDifference"];
			// with default max value
			double maximumColorDifference = ProofControlSpotColorsAndOpenColorSettings.DEFAULT_MAX_VALUE;

			if (maximumColorDiffNode != null)
			{
				// Double.TryParse uses the current culture and sets the out value to 0 when it
				// fails. The DEFAULT_MAX_VALUE default therefore survives only when the element is
				// missing; unparsable text gives 0.
				Double.TryParse(maximumColorDiffNode.InnerText, out maximumColorDifference);
			}

			XmlNode averageColorDifferenceNode = proofControlAddOnNode["AverageColorDifference"];
			// with default avg value
			double averageColorDifference = ProofControlSpotColorsAndOpenColorSettings.DEFAULT_AVG_VALUE;

			if (averageColorDifferenceNode != null)
			{
				// The same rule applies here: a missing element keeps DEFAULT_AVG_VALUE, while
				// unparsable text gives 0.
				Double.TryParse(averageColorDifferenceNode.InnerText, out averageColorDifference);
			}

			XmlNode validationResultNode = proofControlAddOnNode["ValidationResult"];
			ProofControlAddOnValidationResult validationResult = ProofControlAddOnValidationResult.None;

			if (validationResultNode != null)
			{
				try
				{
					validationResult = (ProofControlAddOnValidationResult)Enum.Parse(typeof(ProofControlAddOnValidationResult), validationResultNode.InnerText);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode directPrintingLogoImageNode = proofControlAddOnNode["DirectPrintingLogoImage"];
			string directPrintingLogoImage = string.Empty;

			if (directPrintingLogoImageNode != null)
			{
				directPrintingLogoImage = directPrintingLogoImageNode.InnerText;
			}

			XmlNode directPrintingModeNode = proofControlAddOnNode["DirectPrintingMode"];
			// 0 is the enum's zero value and is used when the element is missing or cannot be
			// parsed; the external mode below uses the same fallback.
			ProofControlAddOnProcessingMode directPrintingMode = 0;

			if (directPrintingModeNode != null)
			{
				try
				{
					directPrintingMode = (ProofControlAddOnProcessingMode)Enum.Parse(typeof(ProofControlAddOnProcessingMode), directPrintingModeNode.InnerText, true);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode externalPrintingLogoImageNode = proofControlAddOnNode["ExternalPrintingLogoImage"];
			string externalPrintingLogoImage = string.Empty;

			if (externalPrintingLogoImageNode != null)
			{
				externalPrintingLogoImage = externalPrintingLogoImageNode.InnerText;
			}

			XmlNode externalPrintingModeNode = proofControlAddOnNode["ExternalPrintingMode"];
			ProofControlAddOnProcessingMode externalPrintingMode = 0;

			if (externalPrintingModeNode != null)
			{
				try
				{
					externalPrintingMode = (ProofControlAddOnProcessingMode)Enum.Parse(typeof(ProofControlAddOnProcessingMode), externalPrintingModeNode.InnerText, true);
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
				}
			}

			XmlNode externalPrintingSpoolerNode = proofControlAddOnNode["ExternalPrintingSpooler"];
			string externalPrintingSpooler = string.Empty;

			if (externalPrintingSpoolerNode != null)
			{
				// The stored spooler text is used as is, so a None written by backup arrives here
				// as that literal word.
				externalPrintingSpooler = externalPrintingSpoolerNode.InnerText;
			}

			XmlNode reportPrintingLogoImageNode = proofControlAddOnNode["ReportPrintingLogoImage"];
			string reportPrintingLogoImage = string.Empty;

			if (reportPrintingLogoImageNode != null)
			{
				reportPrintingLogoImage = reportPrintingLogoImageNode.InnerText;
			}

			XmlNode reportPrintingSpoolerNodeNode = proofControlAddOnNode["ReportPrintingSpooler"];
			string reportPringingSpooler = string.Empty;

			if (reportPrintingSpoolerNodeNode != null)
			{
				reportPringingSpooler = reportPrintingSpoolerNodeNode.InnerText;
			}

			// The update calls run only after every value is gathered, so each settings object
			// receives its full set in one call. The same metric goes to both the output settings
			// and the spot color settings.
			_cpSystem.ProofControlledJobEvaluationActionSettings.UpdateProofControlledJobEvaluationActionSettings(setCalibrationToOutdated, setPrinterToPaused);
			_cpSystem.ProofControlOutputSettings.UpdateProofControlOutputSettings(outputPath, metric);
			_cpSystem.ProofControlLabelSettings.UpdateProofControlLabelSettings(
				directPrintingLogoImage,
				directPrintingMode,
				externalPrintingLogoImage,
				externalPrintingMode,
				externalPrintingSpooler
			);
			_cpSystem.ProofControlReportSettings.UpdateProofControlReportSettings(
				reportPrintingLogoImage,
				reportPringingSpooler
			);
			_cpSystem.ProofControlSpotColorsAndOpenColorSettings.UpdateSpotColorsAndOpenColorSettings(
				maximumColorDifference,
				averageColorDifference,
				metric,
				validationResult
			);

		}

		private void RestoreMeasurementOutputDataFolderSettings()
		{
			// The defaults are cleanup disabled and 60 days. TryParse sets its out value to false
			// or 0 when it fails, so unparsable text gives those values instead of the defaults;
			// for example, a period of abc restores as 0 days.
			Boolean enableMeasurementOutputDataCleanup = false;
			int measurementOutputDataCleanupPeriodDays = 60;

			XmlNode enableMeasurementOutputDataCleanupNode = _xmlDocument.DocumentElement.SelectSingleNode("MeasurementOutputDataFolder/EnableMeasurementOutputDataCleanup");

			if (enableMeasurementOutputDataCleanupNode != null)
			{
				Boolean.TryParse(enableMeasurementOutputDataCleanupNode.InnerText, out enableMeasurementOutputDataCleanup);
			}

			XmlNode measurementOutputDataCleanupPeriodDaysNode = _xmlDocument.DocumentElement.SelectSingleNode("MeasurementOutputDataFolder/MeasurementOutputDataCleanupPeriodDays");

			if (measurementOutputDataCleanupPeriodDaysNode != null)
			{
				Int32.TryParse(measurementOutputDataCleanupPeriodDaysNode.InnerText, out measurementOutputDataCleanupPeriodDays);
			}

			_cpSystem.SystemDefaults.UpdateMeasurementOutputDataFolderSettings(enableMeasurementOutputDataCleanup, measurementOutputDataCleanupPeriodDays);
		}

		/// <summary>
		/// If the specified folder has ReadOnly property, the file is then written into it.
		/// This is needed when the Import/Exp is running under Cloud (Azure). 
		/// When Azure platform deploys an applicaton, it creates a folder with ReadOnly property , from where the deployed exe is distributed.
		/// The folder is in : 
		///     %LOCALAPPDATA%\Apps\2.0
		/// the observed folders are:
		///     %LOCALAPPDATA%\Apps\2.0\AXDVMDVG.QWO\I27XLEOF.V99\ClrH..tion_4buj3p1uuynkbcppn5snpyyt5u
		///    
		/// </summary>
		/// <param name="path">The path parameter.</param>
		/// <returns>Returns true if the specified path has ReadOnly property.</returns>
		private Boolean IsReadOnlyFolder(string path)
		{
			Boolean isReadOnly = false;

			// The probe name is path followed directly by a new GUID string, with no separator.
			// For C:\Out, the probe is therefore a directory named C:\Out plus the GUID text,
			// created in the parent of C:\Out.
			var directoryInfo = new DirectoryInfo(string.Format(path + Guid.NewGuid().ToString(), new object[] { }));

			try
			{
				directoryInfo.Create();
				directoryInfo.Delete();
			}
			catch
			{
				// Any exception from creating or deleting the probe counts as read-only and logs a
				// warning that names the path. A probe that is created but cannot be deleted also
				// ends up here.
				isReadOnly = true;
				LogWarning(string.Format(QuarorioExportImportResource.SysBcpRst_ReadOnlyFolderWarrning_msg, path));
			}

			return isReadOnly;
		}

		#endregion
	}
}
