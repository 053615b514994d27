/*
 * Keeps the alert-email settings (a recipient address and a set of on/off alert switches) stored
 * in the info table, and reports changes to them by e-mail after a quiet delay. Each setter writes
 * its value to the info table and passes a localized name to OnSystemAlertEmailChanged. That
 * method toggles the name in a pending list guarded by _propertyLockObject and starts a 15-second
 * Windows Forms timer. On each tick the list is copied and cleared, and SendEmail hands the copy
 * to a new CPSystemAlertChangedEmailSender, which stays in _statusEmailSenders until its
 * ProcessingFinished event removes and disposes it. Init must run first to load stored values;
 * loading sets the fields directly, so it neither writes back nor queues anything.
 */
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.SystemAlertEmail;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace QUARORIO.CP.Emailing
{
	public class SystemAlertEmail : ISystemAlertEmail
	{
		private readonly CPTypes.System.ICPSystem _cpSystem;
		/// <summary>
		/// A Windows Forms timer raises Tick on the thread running the message loop, so draining
		/// the pending list and starting SendEmail happen there. The constructor only configures
		/// it; the first queued change starts it.
		/// </summary>
		private readonly System.Windows.Forms.Timer _propertyChangedTimer;
		/// <summary>
		/// Holds localized display names of settings changed since the last drain. A name is
		/// present only when its setting changed an odd number of times in that window.
		/// </summary>
		private List<string> _propertiesChanged;

		/// <summary>
		/// Guards _statusEmailSenders only; this class never holds it together with
		/// _propertyLockObject.
		/// </summary>
		private readonly object _syncObject = new object();
		/// <summary>
		/// Guards _propertiesChanged only, shared between the setters and the timer tick.
		/// </summary>
		private readonly object _propertyLockObject = new object();

		public SystemAlertEmail(CPTypes.System.ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;
			_propertiesChanged = new List<string>();
			_propertyChangedTimer = new System.Windows.Forms.Timer();
			// 15000 ms gives a 15-second window between starting the timer and the tick that
			// collects every name queued so far.
			_propertyChangedTimer.Interval = 15000;
			_propertyChangedTimer.Tick += new EventHandler(_propertyChangedTimer_Tick);
		}

		/// <summary>
		/// The Priority values on the displayed settings run from 11 down to 1 in declaration
		/// order, while every QUARORIOEnumGroup shares Priority 5.
		/// </summary>
		[QUARORIODisplay("To E-mail Address", "System Alert Email", "To E-mail Address.",  ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_ToEmailAdress", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_ToEmailAdressDescription", Priority = 11)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public string ToEmailAddressDisplay
		{
			get
			{
				return _toEmailAddress;
			}
			// Setter used for edits through the display, and the only path that validates the
			// address or warns about SMTP.
			set
			{
				// The && short-circuits, so an unchanged value is neither validated nor written.
				// An invalid value shows a warning inside ValidateEmailData and keeps the old
				// address. Null or empty passes validation, which clears the address.
				if (this._toEmailAddress != value && ValidateEmailData(value))
				{
					_toEmailAddress = value;
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "ToEmailAddress", _toEmailAddress);
                    // The warning appears after the address is already saved and queued, so it
                    // does not block the change. Clearing the address never warns.
                    if (string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.SmtpServer) && !string.IsNullOrEmpty(_toEmailAddress))
                    {
                        MessageBox.Show(Resources.SystemAlertEmail_Configure_SMTP_Address_MessageBox, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    OnSystemAlertEmailChanged(Resources.SystemAlertEmail_ToEmailAdress);
                }
			}
		}
		private string _toEmailAddress;
		/// <summary>
		/// Stores and queues like ToEmailAddressDisplay but skips validation and the SMTP warning.
		/// UpdateSystemAlertEmail assigns the address through this property, and it has no try
		/// block, so a failing write propagates to the caller.
		/// </summary>
		public string ToEmailAddress
		{
			get
			{
				return _toEmailAddress;
			}
			set
			{
				if (this._toEmailAddress != value)
				{
					_toEmailAddress = value;
					_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "ToEmailAddress", _toEmailAddress);
					OnSystemAlertEmailChanged(Resources.SystemAlertEmail_ToEmailAdress);
				}
			}
		}

		[QUARORIODisplay("Scheduled Environment Backup Failed", "System Alert Email", "Scheduled Environment Backup Failed.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_ScheduledEnvironmentBackupFailed", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_ScheduledEnvironmentBackupFailedDescription", Priority = 10)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool ScheduledEnvironmentBackupFailed
		{
			get
			{
				return _scheduledEnvironmentBackupFailed;
			}
			set
			{
				// All the bool setters follow this pattern. The field changes before the write, so
				// if WriteInfo throws, the new value stays in memory unsaved. Because the
				// notification follows the write inside the try, nothing is queued either; the
				// exception is logged, not rethrown.
				if (this._scheduledEnvironmentBackupFailed != value)
				{
					_scheduledEnvironmentBackupFailed = value;
					try
					{
						// bool.ToString yields "True" or "False" whatever the culture, and
						// LoadValuesFromDb reads these back with bool.TryParse.
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "ScheduledEnvironmentBackupFailed", _scheduledEnvironmentBackupFailed.ToString(CultureInfo.InvariantCulture));
                        OnSystemAlertEmailChanged(Resources.SystemAlertEmail_ScheduledEnvironmentBackupFailed);
                    }
                    catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _scheduledEnvironmentBackupFailed;

		[QUARORIODisplay("Printer in Status 'Ink Cartridge Empty'", "System Alert Email", "Printer in Status 'Ink Cartridge Empty'.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_PrinterInStatusInkCartridgeEmpty", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_PrinterInStatusInkCartridgeEmptyDescription", Priority = 9)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool PrinterInStatusInkCartridgeEmpty
		{
			get
			{
				return _printerInStatusInkCartridgeEmpty;
			}
			set
			{
				if (this._printerInStatusInkCartridgeEmpty != value)
				{
					_printerInStatusInkCartridgeEmpty = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "PrinterInStatusInkCartridgeEmpty", _printerInStatusInkCartridgeEmpty.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_PrinterInStatusInkCartridgeEmpty);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _printerInStatusInkCartridgeEmpty;

		[QUARORIODisplay("Printer in Status 'Media Out'", "System Alert Email", "Printer in Status 'Media Out'.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_PrinterInStatusMediaOut", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_PrinterInStatusMediaOutDescription", Priority = 8)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool PrinterInStatusMediaOut
		{
			get
			{
				return _printerInStatusMediaOut;
			}
			set
			{
				if (this._printerInStatusMediaOut != value)
				{
					_printerInStatusMediaOut = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "PrinterInStatusMediaOut", _printerInStatusMediaOut.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_PrinterInStatusMediaOut);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _printerInStatusMediaOut;

		[QUARORIODisplay("Job in Status 'Printer Not Calibrated'", "System Alert Email", "Job in Status 'Printer Not Calibrated'.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_JobInStatusPrinterNotCalibrated", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_JobInStatusPrinterNotCalibratedDescription", Priority = 7)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool JobInStatusPrinterNotCalibrated
		{
			get
			{
				return _jobInStatusPrinterNotCalibrated;
			}
			set
			{
				if (this._jobInStatusPrinterNotCalibrated != value)
				{
					_jobInStatusPrinterNotCalibrated = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "JobInStatusPrinterNotCalibrated", _jobInStatusPrinterNotCalibrated.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_JobInStatusPrinterNotCalibrated);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _jobInStatusPrinterNotCalibrated;

		[QUARORIODisplay("Job in Status 'Error'", "System Alert Email", "Job in Status 'Error'.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_JobInStatusError", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_JobInStatusErrorDescription", Priority = 6)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool JobInStatusError
		{
			get
			{
				return _jobInStatusError;
			}
			set
			{
				if (this._jobInStatusError != value)
				{
					_jobInStatusError = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "JobInStatusError", _jobInStatusError.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_JobInStatusError);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _jobInStatusError;

		[QUARORIODisplay("Unrecognized File in Hotfolder", "System Alert Email", "Unrecognized File in Hotfolder.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_UnrecognizedFileInHotfolder", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_UnrecognizedFileInHotfolderDescription", Priority = 5)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool UnrecognizedFileInFolder
		{
			get
			{
				return _unrecognizedFileInFolder;
			}
			set
			{
				if (this._unrecognizedFileInFolder != value)
				{
					_unrecognizedFileInFolder = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "UnrecognizedFileInFolder", _unrecognizedFileInFolder.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_UnrecognizedFileInHotfolder);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _unrecognizedFileInFolder;

		[QUARORIODisplay("Media Mismatch", "System Alert Email", "Send E-mail in case of media mismatch between job and printer.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_JobAndPrinterMediaMismatch", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_JobAndPrinterMediaMismatchDescription", Priority = 4)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool MediaMismatchBetweenPrinterAndJob
		{
			get
			{
				return _mediaMismatchBetweenPrinterAndJob;
			}
			set
			{
				if (this._mediaMismatchBetweenPrinterAndJob != value)
				{
					_mediaMismatchBetweenPrinterAndJob = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "MediaMismatchBetweenPrinterAndJob", _mediaMismatchBetweenPrinterAndJob.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_JobAndPrinterMediaMismatch);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _mediaMismatchBetweenPrinterAndJob;

		/// <summary>
		/// Unlike the other switches, this one sits in the "System Alert Email Hidden" enum group.
		/// It is also not a parameter of UpdateSystemAlertEmail, so only its own setter changes it
		/// after loading.
		/// </summary>
		[QUARORIODisplay("Calibration Statistics", "System Alert Email", "Sends e-mail report of Calibration Statistics.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_CalibrationStatistics", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_CalibrationStatisticsDescription", Priority = 3)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email Hidden" }, Priority = 5)]
		public bool CalibrationStatistics
		{
			get
			{
				return _calibrationStatistics;
			}
			set
			{
				if (this._calibrationStatistics != value)
				{
					_calibrationStatistics = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "CalibrationStatistics", _calibrationStatistics.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_CalibrationStatistics);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _calibrationStatistics;

		[QUARORIODisplay("Jobs with Failed ProofControl Inline Verification", "System Alert Email", "Sends an e-mail notification with proof verification information if verification has failed.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_ProofVerification_Failed", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_ProofVerification_FailedDescription", Priority = 2)]
		[QUARORIOEnumGroup(new string[] {"System Alert Email" }, Priority = 5)]
		public bool ProofVerificationFailed
		{
			get
			{
				return _proofVerificationFailed;
			}
			set
			{
				if (this._proofVerificationFailed != value)
				{
					_proofVerificationFailed = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "ProofVerificationFailed", _proofVerificationFailed.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_ProofVerification_Failed);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _proofVerificationFailed;

		[QUARORIODisplay("Jobs with Passed ProofControl Inline Verification", "System Alert Email", "Sends an e-mail notification with proof verification information if verification has passed.", ResourceType = typeof(Resources),
		DisplayNameSearchValue = "SystemAlertEmail_ProofVerification_Passed", CategoryNameSearchValue = "SystemAlertEmail",
		DisplayDescriptionSearchValue = "SystemAlertEmail_ProofVerification_PassedDescription", Priority = 1)]
		[QUARORIOEnumGroup(new string[] { "System Alert Email" }, Priority = 5)]
		public bool ProofVerificationPassed
		{
			get
			{
				return _proofVerificationPassed;
			}
			set
			{
				if (this._proofVerificationPassed != value)
				{
					_proofVerificationPassed = value;
					try
					{
						_cpSystem.SystemPools.InfoTablePool.WriteInfo("SystemAlertEmail", "ProofVerificationPassed", _proofVerificationPassed.ToString(CultureInfo.InvariantCulture));
						OnSystemAlertEmailChanged(Resources.SystemAlertEmail_ProofVerification_Passed);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
					}
				}
			}
		}
		private bool _proofVerificationPassed;

		/// <summary>
		/// Senders still processing; the reference here keeps each one alive until
		/// FinishAnEmailProcessing removes and disposes it.
		/// </summary>
		private List<CPSystemAlertChangedEmailSender> _statusEmailSenders = new List<CPSystemAlertChangedEmailSender>();

		/// <summary>
		/// Toggles rather than adds. Example: JobInStatusError goes false to true, so its name is
		/// added; if it goes back to false before the tick, the name is removed and that setting is
		/// left out of the next e-mail.
		/// </summary>
		private void OnSystemAlertEmailChanged(string propertyName)
		{
			lock (_propertyLockObject)
			{
				if (!_propertiesChanged.Contains(propertyName))
				{
					_propertiesChanged.Add(propertyName);
				}
				else
				{
					_propertiesChanged.Remove(propertyName);
				}
			}

			// Runs even when the toggle removed the name. The tick then finds an empty list and
			// sends nothing.
			_propertyChangedTimer.Start();
		}

		/// <summary>
		/// Until this runs, the fields hold their defaults: a null address and every switch false.
		/// </summary>
		public void Init()
		{
			LoadValuesFromDb();
		}

		/// <summary>
		/// Assigns through the setters, so only values that differ are persisted and queued; a call
		/// with all-equal values sends nothing. CalibrationStatistics is left unchanged. An
		/// exception from the ToEmailAddress write skips every later assignment and is logged here.
		/// </summary>
		public void UpdateSystemAlertEmail(string toEmailAddress, bool scheduledEnvironmentBackupFailed, bool printerInStatusInkCartridgeEmpty, bool printerInStatusMediaOut, 
			bool jobInStatusPrinterNotCalibrated, bool jobInStatusError, bool unrecognizedFileInFolder, bool mediaMismatchBetweenPrinterAndJob,
			bool proofVerificationFailed, bool proofVerificationPassed)
		{
			try
			{
				ToEmailAddress = toEmailAddress;
				ScheduledEnvironmentBackupFailed = scheduledEnvironmentBackupFailed;
				PrinterInStatusInkCartridgeEmpty = printerInStatusInkCartridgeEmpty;
				PrinterInStatusMediaOut = printerInStatusMediaOut;
				JobInStatusPrinterNotCalibrated = jobInStatusPrinterNotCalibrated;
				JobInStatusError = jobInStatusError;
				UnrecognizedFileInFolder = unrecognizedFileInFolder;
				MediaMismatchBetweenPrinterAndJob = mediaMismatchBetweenPrinterAndJob;
				ProofVerificationFailed = proofVerificationFailed;  
				ProofVerificationPassed = proofVerificationPassed;  
			}
			catch (Exception ex)
			{
				Logging.LogException(ex);
			}

		}

		private void SendEmail(List<string> propertiesChanged)
		{
			// Update the language for this thread
			LanguageUtil.SetThreadLanguage();

            // Declared outside the try so the catch can clean up a sender that was created before
            // the failure.
            CPSystemAlertChangedEmailSender newStatusEmailSender = null;
			try
			{
				newStatusEmailSender = new CPSystemAlertChangedEmailSender(_cpSystem);
				newStatusEmailSender.ProcessingFinished += new EventHandler(newStatusEmailSender_ProcessingFinished);
				// Added before StartProcessing so a ProcessingFinished raised during or right
				// after start finds the sender in the list to remove.
				lock (_syncObject)
				{
					_statusEmailSenders.Add(newStatusEmailSender);
				}
				newStatusEmailSender.StartProcessing(propertiesChanged);
			}
			catch (Exception ex)
			{
                Logging.LogException(ex);
				// A failure in the constructor leaves this null, and nothing needs undoing.
				// Otherwise the handler, the list entry and the sender itself are released,
				// mirroring FinishAnEmailProcessing.
				if (newStatusEmailSender != null)
				{
					// Nested try so a failure while cleaning up is logged instead of escaping the
					// method.
					try
					{
						// A new delegate for the same instance method compares equal to the one
						// added, so -= removes the earlier subscription.
						newStatusEmailSender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
						lock (_syncObject)
						{
							if (_statusEmailSenders.Contains(newStatusEmailSender))
							{
								_statusEmailSenders.Remove(newStatusEmailSender);
							}
						}
						newStatusEmailSender.Dispose();
					}
					catch (Exception ex2)
					{
						Logging.LogException(ex2);
					}
				}
			}
		}

		private void _propertyChangedTimer_Tick(object sender, EventArgs e)
		{
			// Stopped first so each batch gets one tick. A change queued after this point starts
			// the timer again for a fresh 15-second window.
			_propertyChangedTimer.Stop();

			List<string> propertiesChanged = new List<string>();

			// Copies and clears under the lock, then sends outside it, so setters on other threads
			// are not held up while sending. The sender gets its own list, unaffected by later
			// changes.
			lock (_propertyLockObject)
			{
				if (_propertiesChanged.Count > 0)
				{
					propertiesChanged.AddRange(_propertiesChanged);
					_propertiesChanged.Clear();
				}
			}

			// An empty list, as left by a toggle that cancelled out, produces no e-mail.
			if (propertiesChanged.Count > 0)
			{
				SendEmail(propertiesChanged);
			}
		}

		private void newStatusEmailSender_ProcessingFinished(object sender, EventArgs e)
		{
			FinishAnEmailProcessing(sender);
		}

		/// <summary>
		/// Runs when a sender reports that it has finished. A sender of another type is ignored.
		/// </summary>
		private void FinishAnEmailProcessing(object sender)
		{
			CPSystemAlertChangedEmailSender emailSender = sender as CPSystemAlertChangedEmailSender;

			if (emailSender != null)
			{
				emailSender.ProcessingFinished -= new EventHandler(newStatusEmailSender_ProcessingFinished);
				lock (_syncObject)
				{
					// The Contains check lets a sender that is already gone from the list still be
					// unsubscribed and disposed.
					if (_statusEmailSenders.Contains(emailSender))
					{
						_statusEmailSenders.Remove(emailSender);
					}
				}
				emailSender.Dispose();
			}
		}

		/// <summary>
		/// Each key is read on its own. A failed read, or a value that does not parse, leaves that
		/// field at its current value. A single try covers all of them, so an exception partway
		/// through skips the remaining keys and is only logged.
		/// </summary>
		private void LoadValuesFromDb()
		{
			try
			{
				string value = string.Empty;
				QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "ToEmailAddress", out value);
				if (result.Succeeded)
				{
					// Taken as stored, without ValidateEmailData, so loading never shows a warning
					// even for an address the display setter would reject.
					_toEmailAddress = value;
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "ScheduledEnvironmentBackupFailed", out value);
				if (result.Succeeded)
				{
					bool scheduledEnvironmentBackupFailed = false;
					// bool.TryParse ignores case and surrounding whitespace, so "True", "true" and
					// " False " parse, while "yes" or "1" fail and keep the current value.
					if (bool.TryParse(value, out scheduledEnvironmentBackupFailed))
					{
						_scheduledEnvironmentBackupFailed = scheduledEnvironmentBackupFailed;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "PrinterInStatusInkCartridgeEmpty", out value);
				if (result.Succeeded)
				{
					bool printerInStatusInkCartridgeEmpty = false;
					if (bool.TryParse(value, out printerInStatusInkCartridgeEmpty))
					{
						_printerInStatusInkCartridgeEmpty = printerInStatusInkCartridgeEmpty;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "PrinterInStatusMediaOut", out value);
				if (result.Succeeded)
				{
					bool printerInStatusMediaOut = false;
					if (bool.TryParse(value, out printerInStatusMediaOut))
					{
						_printerInStatusMediaOut = printerInStatusMediaOut;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "JobInStatusPrinterNotCalibrated", out value);
				if (result.Succeeded)
				{
					bool jobInStatusPrinterNotCalibrated = false;
					if (bool.TryParse(value, out jobInStatusPrinterNotCalibrated))
					{
						_jobInStatusPrinterNotCalibrated = jobInStatusPrinterNotCalibrated;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "JobInStatusError", out value);
				if (result.Succeeded)
				{
					bool jobInStatusError = false;
					if (bool.TryParse(value, out jobInStatusError))
					{
						_jobInStatusError = jobInStatusError;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "UnrecognizedFileInFolder", out value);
				if (result.Succeeded)
				{
					bool unrecognizedFileInFolder = false;
					if (bool.TryParse(value, out unrecognizedFileInFolder))
					{
						_unrecognizedFileInFolder = unrecognizedFileInFolder;
					}
				}

				// CalibrationStatistics is loaded here even though UpdateSystemAlertEmail never
				// sets it.
				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "CalibrationStatistics", out value);
				if (result.Succeeded)
				{
					bool calibrationStatistics = false;
					if (bool.TryParse(value, out calibrationStatistics))
					{
						_calibrationStatistics = calibrationStatistics;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "MediaMismatchBetweenPrinterAndJob", out value);
				if (result.Succeeded)
				{
					bool mediaMismatchBetweenPrinterAndJob = false;
					if (bool.TryParse(value, out mediaMismatchBetweenPrinterAndJob))
					{
						_mediaMismatchBetweenPrinterAndJob = mediaMismatchBetweenPrinterAndJob;
					}
				}	
				 
				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "ProofVerificationFailed", out value);
				if (result.Succeeded)
				{
					bool proofVerificationFailed = false;
					if (bool.TryParse(value, out proofVerificationFailed))
					{
						_proofVerificationFailed = proofVerificationFailed;
					}
				}

				result = _cpSystem.SystemPools.InfoTablePool.ReadInfo("SystemAlertEmail", "ProofVerificationPassed", out value);
				if (result.Succeeded)
				{
					bool proofVerificationPassed = false;
					if (bool.TryParse(value, out proofVerificationPassed))
					{
						_proofVerificationPassed = proofVerificationPassed;
					}
				}
			}
			catch (Exception ex)
			{
				Logging.LogException(ex);
			}
		}

		/// <summary>
		/// Returns true for null, empty or matching input. Otherwise it shows a modal warning and
		/// returns false, and ToEmailAddressDisplay then keeps the old address.
		/// </summary>
		private bool ValidateEmailData(string emailAddress)
		{
			bool valid = true;
			Regex emailCheckRegex = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*([,;]\s*\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)*$");

			// Null or empty counts as valid so the address can be cleared without a warning.
			if (!string.IsNullOrEmpty(emailAddress) && !emailCheckRegex.IsMatch(emailAddress))
			{
				MessageBox.Show(Resources.SystemAlertEmail_EmailNotValid, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				valid = false;
			}

			return valid;
		}
	}
}
