/*
 * Checks for, downloads and installs product patches and setups. Execute runs as a scheduled task:
 * it looks up a patch first and a setup second, classifies the result with CalculateUpdateType,
 * stores it in the info table, pre-downloads the installer into the temp folder and sets the
 * "CloseCP" flag. CheckForCP_CloseEvent later reads that flag, re-checks any skipped version, asks
 * the user and installs. ManualTrigger runs the same check and prompt on demand. Installing
 * verifies the download's MD5 against the published hash, closes the application and starts the
 * patch installer on the downloaded file.
 */
using BasicTools;
using BasicTools.Logging;
using BasicTools.Version;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Registry;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;

namespace QUARORIO.CP.ProductUpdate
{
	[Log("Updates")]
	public class ProductUpdate : TraceBase<ProductUpdate>, ITask
	{
		const string INSTALL_PATCH_EXE_NAME = "CPInstallPatch.exe";

		private ICPSystem _system;
		private VersionReader _versionReader;

		/// <summary>
		/// Hash value meaning no checksum is published; DownloadThePatch then skips both hash
		/// comparisons, and the legacy patch lookup always sets it.
		/// </summary>
		private const string UNSUPPORTEDHASH = "notsupported";

		/// <summary>
		/// AskForUpdate maps Patch and PatchSetup to the update dialog, and Setup and SetupNotifier
		/// to the upgrade dialog.
		/// </summary>
		private enum UpdateType
		{
			None,
			Patch,
			PatchSetup,
			Setup,
			SetupNotifier
		}

		/// <summary>
		/// Overwritten by the registration result in Start. When false, GetProductUpdate uses the
		/// legacy patch lookup and Stop skips unregistration.
		/// </summary>
		private bool ProductUpdateV2Enabled = true;

		/// <summary>
		/// Every value of ProductUpdateType, used for both registration and unregistration.
		/// </summary>
		readonly System.Collections.Generic.List<ProductUpdateData.ProductUpdateType> ProductUpdateTypes = System.Enum
			.GetValues(typeof(ProductUpdateData.ProductUpdateType))
			.Cast<ProductUpdateData.ProductUpdateType>().ToList();

		#region Public / Scheduling
		public
			ProductUpdate(ICPSystem system)
		{
			this._system = system;
			this._versionReader = new VersionReader();
		}
		#endregion

		public void Start()
		{
			// The if governs only the assignment below it. Registration is tried only while still
			// enabled, and a failed registration turns the newer lookup off for the life of this
			// object.
			if (ProductUpdateV2Enabled)
			// RegisterProductUpdate
			ProductUpdateV2Enabled = ProductUpdateInfo.RegisterProductUpdate(ProductUpdateTypes.ToArray(), _versionReader.ProductVersion);
		}

		public void Stop()
		{
			if (ProductUpdateV2Enabled) ProductUpdateInfo.UnregisterProductUpdate(ProductUpdateTypes.ToArray());
		}

		/// <summary>
		/// The as-cast yields null when the product info does not implement IProductUpdateInfo.
		/// </summary>
		IProductUpdateInfo ProductUpdateInfo => _system.ProductInfo as IProductUpdateInfo;

		public ProductUpdateData GetCurrentUpdate()
		{
			string updatesAvailable;
			_system.SystemPools.InfoTablePool.ReadInfo("CheckForUpdates", "UpdatesAvailable", out updatesAvailable);
			return ProductUpdateData.Create(updatesAvailable);
		}

		private void SetCurrentUpdate(ProductUpdateData pu)
		{
			// Null clears the stored update by writing an empty string.
			string updatesAvailable = (pu != null) ? pu.GetXml() : string.Empty;
			_system.SystemPools.InfoTablePool.WriteInfo("CheckForUpdates", "UpdatesAvailable", updatesAvailable);
		}

		public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Execute(ISchedulerEventArgs ea)
		{
			try
			{
				Trace(TraceLevels.Verbose, "Execute ProductUpdate");

				ProductUpdateData pui = CheckAvailableUpdates();

				UpdateType type = CalculateUpdateType(pui);
				if (type == UpdateType.None)
				{
					Trace(TraceLevels.Info, "Updates are NOT available.");
					return QuarorioResultFactory.GetSuccess();
				}

				// Only a found update is stored. CheckAvailableUpdates has already cleared the old
				// entry, so a None result leaves the store empty.
				SetCurrentUpdate(pui);

				// These types get their installer downloaded ahead of time, so InstallUpdate can
				// reuse the file when its hash still matches.
				if (type == UpdateType.Patch || type == UpdateType.PatchSetup || type == UpdateType.Setup)
				{
					var downloadResult = DownloadThePatch(pui);
					if (!downloadResult.Succeeded)
					{
						Trace(downloadResult);
						// On a download failure the error is traced and CloseCP is not set, so no
						// prompt follows from this run.
						return QuarorioResultFactory.GetSuccess();
					}
				}

				// This flag is read by CheckForCP_CloseEvent, which prompts the user and then
				// clears it.
				var res = _system.SystemPools.InfoTablePool.WriteInfo("CheckForUpdates", "CloseCP", "yes");
				Trace(TraceLevels.Info, "Updating DB for CloseCP :" + res.Succeeded.ToString());



			}
			catch (Exception ex)
			{
				Trace(ex, "ProductUpdate Scheduled Execute");
			}
			// Exceptions are only traced, so the scheduler always receives success.
			return QuarorioResultFactory.GetSuccess();
		}

		public void ManualTrigger(AppForm app)
		{
			try
			{
				ProductUpdateData pui = CheckAvailableUpdates();

				UpdateType type = CalculateUpdateType(pui);
				if (type != UpdateType.None)
				{
					SetCurrentUpdate(pui);
				}

				// The dialog is shown even for None; because the call is manual, AskForUpdate then
				// reports that no update was found.
				if (AskForUpdate(type, false, pui, app))
				{
					InstallUpdate(app, pui);
				}
			}
			catch (Exception ex)
			{
				Trace(ex, "ProductUpdate manual execute");
				MessageBox.Show(Resources.QUARORIO_ColorProofIsUpToDate,
				   "Check ColorProof update failed", MessageBoxButtons.OK);
			}
		}

		public void CheckForCP_CloseEvent(AppForm app, ProductUpdateData pui)
		{
			Trace(TraceLevels.Verbose, "************ ColorProof-EventFromSchedulerTask ************");

			string res2 = string.Empty;
			_system.SystemPools.InfoTablePool.ReadInfo("CheckForUpdates", "CloseCP", out res2);
			// An empty flag means no update has been found since the flag was last cleared.
			if (string.IsNullOrEmpty(res2))
			{
				// restart event, no data ready.
				return;
			}

			// event received
			// is there an update still available?
			if (res2.ToLower().Equals("yes"))
			{
				res2 = string.Empty;
				// The skip key is per product type; a Patch update reads "PatchVersionToSkip",
				// because concatenating an enum appends its name.
				_system.SystemPools.InfoTablePool.ReadInfo("CheckForUpdates", pui.ProductType+"VersionToSkip", out res2);
				Trace(TraceLevels.Verbose, "Scheduler event for new patch updates.");
				Trace(TraceLevels.Verbose, "VersionToSkip : " + res2);
				Version versionToSkip;
				// Without a stored skip version, the pui passed in is used unchanged; with one, a
				// fresh lookup of the same type replaces it.
				if (!string.IsNullOrEmpty(res2) && Version.TryParse(res2, out versionToSkip))
				{
					//is Version to install?
					pui = GetProductUpdate(pui.ProductType);
					if (pui != null && versionToSkip.CompareTo(pui.GetVersion()) < 0)
					{
						Trace(TraceLevels.Verbose, "Production Version > VersiontoSkip ");
					}
					else
					{
						// Production Version < = Version to Skip -> no Updates
						// Version is already skipped
						pui = null;
					}
				}

				UpdateType type = CalculateUpdateType(pui);

				// Passing true suppresses the "no update found" message when the result is None.
				if (AskForUpdate(type, true, pui, app))
				{
					InstallUpdate(app, pui);
				}
				// Cleared after the prompt returns, so the same finding does not prompt again on
				// the next event.
				_system.SystemPools.InfoTablePool.WriteInfo("CheckForUpdates", "CloseCP", "");
			}
		}


		/// <summary>
		/// Returns None when there is no update, the type is neither Patch nor Setup, the version
		/// is missing, or the version is not newer than the running one. A newer Patch is always
		/// offered. A Setup within the same major.minor needs no license check. A Setup for another
		/// major.minor needs both entitlement and a maintenance license.
		/// </summary>
		private UpdateType CalculateUpdateType(ProductUpdateData pui)
		{
			if (pui == null || !pui.HasUpdate())
			{
				return UpdateType.None;
			}

			if (pui.ProductType != ProductUpdateData.ProductUpdateType.Setup && pui.ProductType != ProductUpdateData.ProductUpdateType.Patch)
			{
				return UpdateType.None;
			}

			Version nextVersion = pui.GetVersion();
			if (nextVersion == null)
			{
				return UpdateType.None;
			}

			Trace(TraceLevels.Info, string.Format("cur_Version: {0}\tproduction_Version: {1}", _versionReader.ProductVersion, pui.GetVersion()));

			// Check if patch or setup are some version after the actual version
			if (_versionReader.ProductVersion.CompareTo(pui.GetVersion()) >= 0)
			{
				// no update
				return UpdateType.None;
			}

			if (pui.ProductType == ProductUpdateData.ProductUpdateType.Patch)
			{
				// define : here no long any license check
				// patches will be only available with the previously installed updates (and current entitlements)
				Trace(TraceLevels.Info, "Patch Update is available.");
				return UpdateType.Patch;
			}

			if (_versionReader.ProductVersion.Major == nextVersion.Major && _versionReader.ProductVersion.Minor == nextVersion.Minor)
			{
				Trace(TraceLevels.Info, "Update is available.");
				if (_versionReader.ProductVersion.Build != nextVersion.Build)
				{
					return UpdateType.Setup;
				}
				else
				{
					return UpdateType.PatchSetup;
				}
			}

			// update to new release - check licenses
			if (!pui.IsEntitled)
			{
				Trace(TraceLevels.Verbose, "Update has no entitlement");
				return UpdateType.None;
			}

			// check if the the maint licence for the found product version exists
			string maintLicName = string.Format("Version {0}.{1}", nextVersion.Major, nextVersion.Minor);
			Boolean isLicAvailable = (_system.ProductInfo as IProductUpdateInfo).IsLicenseAvailable(maintLicName);

			if (!isLicAvailable)
			{
				Trace(TraceLevels.Verbose, "License for Update is not available.");
				return UpdateType.None;
			}

			Trace(TraceLevels.Info, "Setup Update is available.");
			return UpdateType.Setup;
		}


		private void TrackEvent(AutoPatchTrackInfo info)
		{
			// Nothing is tracked when there is no update data, as after a check that found
			// nothing.
			if (info == null || info.TargetProductVersion == null)
			{
				return;
			}

			EventName eventName = (info.TargetProductVersion.ProductType == ProductUpdateData.ProductUpdateType.Setup) ? EventName.Product_Update : EventName.Product_Patch;
			_system.Revulytics.TrackEvent(EventGroup.ModalDialog, eventName, info);
		}

		private bool CheckRunningCaliWizard()
		{
			// Loops while the wizard is running: OK checks again, and Cancel aborts the install.
			while (_system.SystemResourceManager.IsCaliWizardRunning())
			{
				DialogResult dlgResult = MessageBox.Show(Resources.QUARORIO_NewVersionInstallation_CaliWizardWarning, _system.ProductInfo.ProductCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
				if (dlgResult == DialogResult.Cancel)
				{
					return false;
				}
			}
			return true;
		}

		private bool AskForUpdate(UpdateType dialogType, bool autoTriggered, ProductUpdateData pui, AppForm app)
		{
			var info = new AutoPatchTrackInfo
			{
				CurrentProductVersion = _versionReader.ProductVersion.ToString(),
				NotifierCause = autoTriggered ? NotifierCause.AUTOMATIC_UPDATE_SEARCH : NotifierCause.MANUAL_UPDATE_SEARCH,
				TargetProductVersion = pui
			};

			Trace(TraceLevels.Verbose, "AskForUpdate: " + dialogType);
			// This default covers None, where no dialog is shown, so the method returns false
			// without recording a skip.
			MsgBoxResult missTypedResult = MsgBoxResult.Unchecked_No;
			switch (dialogType)
			{
				case UpdateType.Patch:
				case UpdateType.PatchSetup:
					info.NotifierType = NotifierType.UPDATE;
					missTypedResult = ProductUpdateDialog.ShowProductUpdateDialog(pui, true, info);
					break;
				case UpdateType.Setup:
				case UpdateType.SetupNotifier:
					info.NotifierType = NotifierType.UPGRADE;
					missTypedResult = ProductUpdateDialog.ShowProductUpdateDialog(pui, true, info);
					break;
				case UpdateType.None:
					if (!autoTriggered)
					{
						MessageBox.Show(string.Format("{0}\r\n{1}", QUARORIO.CP.Properties.Resources.SearchUpdates_NotFound_MB, QUARORIO.CP.Properties.Resources.SearchUpdates_UpToDate_MB),
							QUARORIO.CP.Properties.Resources.SearchUpdates_Title, MessageBoxButtons.OK);
					}
					break;
			}

			Trace(TraceLevels.Verbose, "AskForUpdate User Answer: " + missTypedResult);

			TrackEvent(info);
			// Both Yes results proceed; the checkbox matters only for a No.
			if (missTypedResult == MsgBoxResult.Checked_Yes || missTypedResult == MsgBoxResult.Unchecked_Yes)
			{
				if (dialogType == UpdateType.Setup || dialogType == UpdateType.SetupNotifier)
				{
					// Setup installs require admin mode before continuing, while patch installs do
					// not.
					app.EnsureAdminMode();
				}

				if (!CheckRunningCaliWizard())
					return false;

				return true;
			}

			// A No with the box checked stores this version as skipped for its product type, and
			// CheckForCP_CloseEvent compares against that value.
			if (missTypedResult == MsgBoxResult.Checked_No)
			{
				Trace(TraceLevels.Verbose, "Skip update: " + pui.ProductType + " " + pui.Version);
				_system.SystemPools.InfoTablePool.WriteInfo("CheckForUpdates", pui.ProductType + "VersionToSkip", pui.Version);
			}

			return false;
		}

		private void InstallUpdate(AppForm app, ProductUpdateData pui)
		{
			// Reuses the file Execute already downloaded when its hash matches; otherwise the file
			// is downloaded again.
			var downloadResult = DownloadThePatch(pui);
			if (!downloadResult.Succeeded)
			{
				MessageBox.Show(downloadResult.UserMessage,
					"Download of ColorProof updates failed.", MessageBoxButtons.OK);
				return;
			}

			Trace(TraceLevels.Verbose, "Trying to shutdown CP.");

			// The installer is expected next to the running assembly. The registry "Application"
			// value is the fallback, and its directory is taken.
			String pathPatchExe = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);//usually the installpath
			if (string.IsNullOrEmpty(pathPatchExe))
			{
				Trace(TraceLevels.Verbose, "Reading data from Reg." + pathPatchExe);
				pathPatchExe = RegTool.ReadRegistryStringLocalMachine(@"SOFTWARE\QUARORIO\System", "Application", string.Empty);
				pathPatchExe = Path.GetDirectoryName(pathPatchExe);
			}
			pathPatchExe = Path.Combine(pathPatchExe, INSTALL_PATCH_EXE_NAME);
			Trace(TraceLevels.Verbose, "Path: " + pathPatchExe);

			ProcessStartInfo psi = new ProcessStartInfo();
			psi.FileName = Path.GetFileName(pathPatchExe);
			psi.WorkingDirectory = Path.GetDirectoryName(pathPatchExe);
			// The path is quoted so a temp path containing spaces stays one argument.
			psi.Arguments = "\"" + GetLocalUpdateFile() + "\"";
			Trace(TraceLevels.Verbose, "Trying to shutdown CP.");
			// Clears the skip entry for this product type before installing.
			_system.SystemPools.InfoTablePool.WriteInfo("CheckForUpdates", pui.ProductType + "VersionToSkip", "");
			// The application is closed first, and only then is the installer started with the
			// downloaded file.
			app.CloseWithoutConfirmations();
			Process p = Process.Start(psi);
		}

		#region Private Helper
		private string GetLocalUpdateFile()
		{
			// A fixed name in the temp folder is shared by Execute and InstallUpdate, so each
			// download replaces the previous file.
			return Path.Combine(Path.GetTempPath(), "ColorProofUpdate.exe");
		}

		private string GetCheckum(string filename)
		{
			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(filename))
				{
					var hash = md5.ComputeHash(stream);
					// Produces lowercase hex with no dashes; bytes 0xAB, 0x01 become "ab01".
					return BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
				}
			}
		}

		private IQuarorioResult DownloadThePatch(ProductUpdateData pui)
		{
			try
			{
				// A missing hash aborts before any download. UNSUPPORTEDHASH passes this check and
				// disables both comparisons below.
				if (string.IsNullOrEmpty(pui.Hash))
				{
					return QuarorioResultFactory.GetCustomError("Missing checksum");
				}

				string cpSchedulerPath = GetLocalUpdateFile();
				string hash = string.Empty;
				// An existing file whose hash matches is reused; any other existing file is
				// deleted before downloading.
				if (File.Exists(cpSchedulerPath))
				{
					hash = GetCheckum(cpSchedulerPath);
					if (pui.Hash != UNSUPPORTEDHASH && hash.ToLower() == pui.Hash.ToLower())
					{
						Trace(TraceLevels.Info, "Setup already downloaded.");
						return QuarorioResultFactory.GetSuccess();
					}
					File.Delete(cpSchedulerPath);
				}

				Trace(TraceLevels.Info, "Downloading the patch: " + pui.Url);

				Uri uri = new Uri(pui.Url);
				WebClient webClient = new WebClient();
				webClient.DownloadFile(uri, cpSchedulerPath);

				hash = GetCheckum(cpSchedulerPath);
				// A mismatching file stays on disk; the next call finds it, sees the hash differ,
				// and deletes it before downloading again.
				if (pui.Hash != UNSUPPORTEDHASH && hash.ToLower() != pui.Hash.ToLower())
				{
					return QuarorioResultFactory.GetCustomError("Download checksum error");
				}

				Trace(TraceLevels.Info, "Downloaded the patch.");
				return QuarorioResultFactory.GetSuccess();
			}
			catch (Exception ex)
			{
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
		}

		private ProductUpdateData CheckAvailableUpdates()
			{
				string isUpdateEnableSetting = string.Empty;
				_system.SystemPools.InfoTablePool.ReadInfo("Defaults", "IsUpdateEnabled", out isUpdateEnableSetting);
				bool isUpdateEnable = false;
				// A missing or unparsable "IsUpdateEnabled" setting counts as enabled; only text
				// that bool.TryParse reads as false turns checks off.
				if (!bool.TryParse(isUpdateEnableSetting, out isUpdateEnable))
				{
					isUpdateEnable = true;
				}

				// When updates are disabled, this empty object is returned instead of null.
				ProductUpdateData pui = new ProductUpdateData();
				if (isUpdateEnable)
				{
					// check for patch
					pui = GetProductUpdate(ProductUpdateData.ProductUpdateType.Patch);
					if (pui == null || !pui.HasUpdate())
					{
						// check for setup
						pui = GetProductUpdate(ProductUpdateData.ProductUpdateType.Setup);
					}
				}

				// reset last notification
				SetCurrentUpdate(null);

				return pui;
			}

			private ProductUpdateData GetProductUpdate(ProductUpdateData.ProductUpdateType updateType)
			{
				Trace(TraceLevels.Verbose, "GetProductUpdate: " + updateType);
				ProductUpdateData pui = null;
				if (ProductUpdateV2Enabled)
				{
					// informational (for patch / update / notify)
					pui = ProductUpdateInfo.GetProductUpdate(updateType);
				}
				else
				{
					// legacy patch lookup
					if (updateType != ProductUpdateData.ProductUpdateType.Patch) return null;
					pui = GetLatestPatchUpdate();
				}

				// The ?. lets each message be built when pui is null, because the arguments are
				// evaluated before TraceIf tests its condition.
				TraceIf(pui != null && pui.HasUpdate(), TraceLevels.Info, "Update version: " + pui?.Version);
				TraceIf(pui != null && pui.HasUpdate(), TraceLevels.Info, "Update URL: " + pui?.Url);
				TraceIf(pui == null || !pui.HasUpdate(), TraceLevels.Info, "No update found.");

				return pui;
			}
			#endregion

			private ProductUpdateData GetLatestPatchUpdate()
			{
				//Get the Amazon profile bucket from PS
				try
				{
					string amazonProfile = _system.AmazonService.Settings.AmazonProfileBucket;
					String url = @"https://" + amazonProfile + @"/setup/cp/" + _versionReader.BaseLineVersionStr + @"+x64/PatchInfo.xml";
					var pui = new ProductUpdateData();
					pui.ProductType = ProductUpdateData.ProductUpdateType.Patch;
					pui.details.Baselineversion = _versionReader.BaseLineVersionStr;
					// Legacy patches count as entitled and carry no checksum, so their downloads
					// are not hash-checked.
					pui.details.isEntitled = true;
					pui.details.Hash = UNSUPPORTEDHASH;

					Trace(TraceLevels.Info, "Expected Path for Patch :" + url);

					XmlDocument doc = new XmlDocument();
					// DTDs in the fetched XML are ignored while loading.
					using (XmlReader reader = XmlReader.Create(url, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
					{
						doc.Load(reader);
					}
					if (doc == null)
						return null;

					// A missing node leaves its field unset on the returned object.
					XmlNode node = doc.SelectSingleNode("SetupInfo/PatchInfo/Version");
					if (node != null) pui.Version = node.InnerText.Trim();

					node = doc.SelectSingleNode("SetupInfo/PatchInfo/URL");
					if (node != null) pui.details.PatchUrl = node.InnerText.Trim();

					return pui;
				}
				catch (Exception e)
				{
					// Any failure, including a file that does not exist, returns null, which
					// callers treat as no update.
					Trace(e, "Patch does not exist");
					return null;
				}
			}
	}
}
