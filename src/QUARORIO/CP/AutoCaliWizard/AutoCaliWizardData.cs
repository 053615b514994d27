/*
 * Holds the state of one automatic calibration wizard session: a list of per-iteration profiles,
 * the thresholds those profiles are checked against, the chart, and progress and status values
 * with their change events. The list starts with the process's start profile, and
 * SetupForNewCaliIteration appends one profile per further iteration, so the last entry is the
 * current calibration profile and iteration n maps to index n-1. Status and progress setters raise
 * their events only when the value actually changes, while the user-command methods only fire
 * events for subscribers to act on. On Dispose, or from the finalizer, every iteration profile's
 * file and the session description are zipped into a timestamped archive in the temp folder. The
 * temporary profiles are then deleted, and only the newest 100 archives are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.IO.Packaging;
using QUARORIO.Printers;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools;
using BasicTools;
using BasicTools.Logging;


namespace QUARORIO.CP.AutoCaliWizard
{
	[Log("AutoCaliWizard")]
	public class AutoCaliWizardData : TraceBase<AutoCaliWizardData>, IAutoCaliWizardData, IDisposable
	{

										/// <summary>
										/// Error text that SetupForNewCaliIteration returns when
										/// the next iteration's profile cannot be created.
										/// </summary>
										private const string FAILED_TO_CREATE_NEXT_ITERATIONS_PROFILE_INSTANCE_STR =
												"Internal Error: Failed to create next iterations profile instance. (cscx, cp_mxc)";

										#region Private Member Fields

										/// <summary>
										/// Search pattern DeleteOldArchives uses; it must match the
										/// names produced by _archiveNameFormat, or new archives
										/// would never be pruned.
										/// </summary>
										private const string _archiveNamePattern = "CaliIterations_*.zip";
										/// <summary>
										/// Second-resolution timestamps make names sort in time
										/// order, but two archives written within the same second
										/// get the same name, and Package.Open with OpenOrCreate
										/// then reopens the existing file.
										/// </summary>
										private const string _archiveNameFormat = "CaliIterations_{0:yyyyMMddHHmmss}.zip";
										/// <summary>
										/// Used both as the root element of the description XML
										/// and, with ".xml" added, as that part's name in the
										/// archive.
										/// </summary>
										private const string _descriptionName = "SessionDescription";
										private const string _descriptionFileName = _descriptionName + ".xml";
										/// <summary>
										/// Number of most recent archives DeleteOldArchives leaves
										/// in the temp folder.
										/// </summary>
										private const int _keepRecentArchives = 100;

										#endregion

										/// <summary>
										/// Seeding the list with the start profile means it is
										/// never empty, so CalibrationProfile can read the last
										/// entry from the start. Both threshold dictionaries are
										/// replaced by the process's own, and the maintenance
										/// function is taken only when a maintenance step exists;
										/// otherwise it keeps its default until set.
										/// </summary>
										public AutoCaliWizardData(IAutoCaliProcess autoCaliProc, Dictionary<string, string> sessionDescription)
										{
												_displayParams = autoCaliProc;
												_iterationProfiles.Add(autoCaliProc.StartProfile);
												_thresholds = autoCaliProc.Thresholds;
												_preLinThresholds = autoCaliProc.PreLinThresholds;
												_chart = autoCaliProc.PrintStep.Chart;
												_caliSWFilter = autoCaliProc.PrintStep.CaliSWFilter;
												_sessionDescription = sessionDescription;
												if (autoCaliProc.MaintenanceStep != null)
												{
																_maintenanceFct = autoCaliProc.MaintenanceStep.MaintenanceFct;
												}
										}

										#region destructor

										/// <summary>
										/// The finalizer runs the same archiving and cleanup as
										/// Dispose; the isDisposed flag stops that work from
										/// running twice when Dispose was already called.
										/// </summary>
										~AutoCaliWizardData()
										{
												this.Dispose();
										}

										#endregion
										#region IDisposable Members

										/// <summary>
										/// Guard that makes Dispose run its work at most once.
										/// </summary>
										private bool isDisposed = false;

										public void Dispose()
										{
												if (!isDisposed)
												{
																// The flag is set before any work, so a failure
																// part-way through is not retried by a later call or
																// by the finalizer.
																isDisposed = true;

																try
																{
																				Trace(TraceLevels.Verbose, "Dispose");
																				if (_iterationProfiles != null)
																				{
																								// Archiving must come before the deletions below,
																								// because ArchiveFiles skips any file that no longer
																								// exists.
																								ArchiveFiles(_iterationProfiles.ConvertAll(x => x.FileName), _sessionDescription);
																								foreach (IProfile iter in _iterationProfiles)
																								{
																												ProfileUtil.DeleteTemporary(iter, _logCategoryName);
																								}

																								// Pruning runs after the new archive is written, so
																								// the new archive counts toward the 100 kept.
																								DeleteOldArchives();
																				}
																}
																catch (Exception e)
																{
																				// Any exception is logged and swallowed, so a failed
																				// archive also skips the remaining deletions and
																				// pruning.
																				Trace(e, "Dispose");
																}
												}
										}

										/// <summary>
										/// Deletes the oldest archives so that at most
										/// _keepRecentArchives remain. Directory.GetFiles throws if
										/// the temp subfolder is missing; Dispose catches that.
										/// </summary>
										private static void DeleteOldArchives()
										{
												string tempDir = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");
												string[] archives = Directory.GetFiles(tempDir, _archiveNamePattern, SearchOption.TopDirectoryOnly);

												if (archives.Length > _keepRecentArchives)
												{
																// archives are sorted by name by default, which corresponds to chronological order,
																// but not for instance, if clock has been set back

																DateTime[] timestamps = Array.ConvertAll(archives, fileName => Directory.GetLastWriteTime(fileName));
																// Array.Sort with a keys array reorders archives in
																// step with their write times, oldest first.
																Array.Sort(timestamps, archives);

																// With 103 archives, last is 103 - 100 = 3, so
																// indices 0 to 2, the three oldest, are deleted.
																for (int last = archives.Length - _keepRecentArchives, i = 0; i < last; i++)
																{
																				File.Delete(archives[i]);
																}
												}
										}

										/// <summary>
										/// Builds one zip package holding a description XML part
										/// and one part for each existing file. Parts are addressed
										/// only by file name.
										/// </summary>
										private static void ArchiveFiles(IEnumerable<string> files, Dictionary<string, string> sessionDescription)
										{
												string arch = Path.Combine(Path.GetTempPath(), "QUARORIO_Temp");
												// The name uses local time, matching the pattern
												// DeleteOldArchives searches for in the same folder.
												arch = Path.Combine(arch, string.Format(_archiveNameFormat, DateTime.Now));

												using (Package package = Package.Open(arch, FileMode.OpenOrCreate))
												{
																// The relative name becomes the part URI
																// "/SessionDescription.xml" inside the package.
																Uri documentUri = PackUriHelper.CreatePartUri(new Uri(_descriptionFileName, UriKind.Relative));
																PackagePart documentPart = package.CreatePart(documentUri, "text/xml", CompressionOption.Normal);

																using (Stream writeStream = documentPart.GetStream())
																{
																				XmlWriterSettings settings = new XmlWriterSettings();
																				settings.Indent = true;

																				using (XmlWriter w = XmlWriter.Create(writeStream, settings))
																				{
																								w.WriteStartDocument();
																								w.WriteStartElement(_descriptionName);

																								// Each dictionary entry becomes one child element,
																								// with the key as element name and the value as
																								// text, so keys must be valid XML names or the
																								// writer throws.
																								foreach (var item in sessionDescription)
																								{
																												w.WriteElementString(item.Key, item.Value);
																								}

																								w.WriteEndElement();
																								w.WriteEndDocument();
																				}
																}

																foreach (string file in files)
																{
																				// Files that no longer exist are skipped silently
																				// rather than failing the archive.
																				if (File.Exists(file))
																				{
																								// Only the file name is kept, so two files with the
																								// same name in different folders map to one part.
																								// The existing-part check below lets the later one
																								// replace the earlier.
																								string fileNameNoDir = ".\\" + Path.GetFileName(file);
																								Uri partUri = PackUriHelper.CreatePartUri(new Uri(fileNameNoDir, UriKind.Relative));

																								// Delete the part if it already exists.
																								if (package.PartExists(partUri))
																								{
																												package.DeletePart(partUri);
																								}

																								// Create the new part
																								PackagePart part = package.CreatePart(partUri, System.Net.Mime.MediaTypeNames.Application.Octet, CompressionOption.Normal);

																								// Copy the source file into the compressed part
																								using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
																								{
																												// The part stream is disposed before the next file,
																												// which writes the compressed data into the package.
																												using (Stream dest = part.GetStream())
																												{
																																fileStream.CopyTo(dest);
																												}
																								}
																				}
																}
												}
										}

										#endregion

										/// <summary>
										/// Appends a fresh profile for the next iteration. The new
										/// profile is created by calling CreateNew on the current
										/// calibration profile, which is the last list entry.
										/// </summary>
										internal IQuarorioResult SetupForNewCaliIteration()
										{
												//Set up new profile for next iteration.
												IProfile nextIterationProfile = CalibrationProfile.CreateNew();

												// On failure nothing is changed: the list, the
												// iteration counter and the chart all stay as they
												// were.
												if (nextIterationProfile == null)
												{
																return QuarorioResultFactory.GetCustomError(FAILED_TO_CREATE_NEXT_ITERATIONS_PROFILE_INSTANCE_STR);
												}
												else
												{
																_iterationProfiles.Add(nextIterationProfile);
												}

												// The counter stays in step with the list. After two
												// successful calls the list holds 3 profiles and
												// CalibrationIteration is 3, so
												// GetIterationProfile(3) returns the newest one.
												_calibrationIteration++;
												// The chart is cleared so the new iteration's
												// measurement starts without the previous
												// iteration's data.
												_chart.Reset();

												return QuarorioResultFactory.GetSuccess();
										}

										/// <summary>
										/// Raises CaliIterationComplete only when there are
										/// subscribers. Callers decide when an iteration counts as
										/// complete.
										/// </summary>
										public void NotifyIterationComplete()
										{
												if (_caliIterationComplete != null)
												{
																Trace(TraceLevels.Verbose, "### triggering Cali Iteration COMPLETE");
																_caliIterationComplete(this, new EventArgs());
												}
										}

										#region Progress

										/// <summary>
										/// Shared by both CurrentProgress and CurrentProgressHint,
										/// so a handler cannot tell which one changed and should
										/// read both.
										/// </summary>
										private EventHandler<EventArgs> _progressUpdate;

										public event EventHandler<EventArgs> ProgressUpdate
										{
												add { _progressUpdate += value; }
												remove { _progressUpdate -= value; }
										}

										private int _currentProgress = 0;
										private ProgressHint _currentProgressHint = ProgressHint.InVisible;

										/// <summary>
										/// Assigning the same value again raises no ProgressUpdate,
										/// so listeners see only real changes.
										/// </summary>
										public int CurrentProgress
										{
												get { return _currentProgress; }
												set
												{
																if (_currentProgress != value)
																{
																				_currentProgress = value;
																				if (_progressUpdate != null)
																				{
																								_progressUpdate(this, new EventArgs());
																				}
																}
												}
										}

										public ProgressHint CurrentProgressHint
										{
												get { return _currentProgressHint; }
												set
												{
																if (_currentProgressHint != value)
																{
																				_currentProgressHint = value;
																				if (_progressUpdate != null)
																				{
																								_progressUpdate(this, new EventArgs());
																				}
																}
												}
										}

										#endregion

										/// <summary>
										/// Returns the profile of a 1-based iteration, or null when
										/// out of range. With 3 profiles, 1 to 3 return entries and
										/// 0 or 4 return null.
										/// </summary>
										public IProfile GetIterationDisplayData(int iIteration)
										{
												IProfile result = null;

												if (iIteration > 0 && iIteration <= _iterationProfiles.Count)
												{
																result = this.GetIterationProfile(iIteration);
												}

												return result;
										}

										/// <summary>
										/// Exposes the process object passed to the constructor,
										/// viewed through its display-parameter interface.
										/// </summary>
										public IAutoCaliWizardDisplayParams DisplaySettings
										{
												get
												{
																return _displayParams;
												}
										}

										/// <summary>
										/// Stored only; setting it raises no event.
										/// </summary>
										private string _caliProcessError = string.Empty;
										public string CaliProcessError
										{
												get
												{
																return _caliProcessError;
												}
												set
												{
																_caliProcessError = value;
												}
										}

										private CaliProcessStatus _calibrationProcessStatus = CaliProcessStatus.Unknown;
										private EventHandler<EventArgs> _calibrationProcessUpdate;
										/// <summary>
										/// ProcessUpdate fires only on a real change, so setting
										/// the same status twice notifies once.
										/// </summary>
										public CaliProcessStatus CalibrationProcessStatus
										{
												get
												{
																return _calibrationProcessStatus;
												}
												set
												{
																if (_calibrationProcessStatus != value)
																{
																				_calibrationProcessStatus = value;
																				if (_calibrationProcessUpdate != null)
																				{
																								Trace(TraceLevels.Verbose, "### triggering Calibration PROCESS Status");
																								_calibrationProcessUpdate(this, new EventArgs());
																				}
																}
												}
										}

										public event EventHandler<EventArgs> CalibrationProcessUpdate
										{
												add { _calibrationProcessUpdate += value; }
												remove { _calibrationProcessUpdate -= value; }
										}

										private EventHandler<EventArgs> _caliProcessCanceled;

										/// <summary>
										/// Raises CalibrationCanceled through EventsHelper rather
										/// than the explicit null checks used elsewhere in this
										/// class.
										/// </summary>
										public void SendCancellationFinished()
										{
												EventsHelper.Fire(_caliProcessCanceled, this, EventArgs.Empty);
										}

										public event EventHandler<EventArgs> CalibrationCanceled
										{
												add { _caliProcessCanceled += value; }
												remove { _caliProcessCanceled -= value; }
										}

										/// <summary>
										/// Filled from the process's maintenance step in the
										/// constructor when that step exists, and freely
										/// replaceable afterwards.
										/// </summary>
										public MaintenanceFunctions MaintenanceFct
										{
												get { return _maintenanceFct; }
												set { _maintenanceFct = value; }
										}

										/// <summary>
										/// Pre-check values are plain storage; changing them raises
										/// no event.
										/// </summary>
										private bool _autoCaliPreCheckEnable;
										private bool _autoCaliPreCheckBelowThreshold;
										private double _autoCaliPreCheckAvrgDelta;

										public bool IsAutoCaliPreCheckEnabled
										{
												get { return _autoCaliPreCheckEnable; }
												set { _autoCaliPreCheckEnable = value; }
										}

										public bool IsAutoCaliPreCheckBelowThreshold
										{
												get { return _autoCaliPreCheckBelowThreshold; }
												set { _autoCaliPreCheckBelowThreshold = value; }
										}

										public double AutoCaliPreCheckAvrgDelta
										{
												get { return _autoCaliPreCheckAvrgDelta; }
												set { _autoCaliPreCheckAvrgDelta = value; }
										}

										public int PreLinearisationIteration
										{
												get { return _preLinearisationIteration; }
										}

										private AutoCalibrationStates _preLinIterationStatus = AutoCalibrationStates.Unknown;
										/// <summary>
										/// Same change-only notification pattern as
										/// CalibrationIterationStatus, but for the
										/// pre-linearisation phase.
										/// </summary>
										public AutoCalibrationStates PreCaliIterationStatus
										{
												get { return _preLinIterationStatus; }
												set
												{
																if (_preLinIterationStatus != value)
																{
																				_preLinIterationStatus = value;
																				if (_PreCaliIterationUpdate != null)
																				{
																								Trace(TraceLevels.Verbose, "### triggering Pre-Calibration ITERATION Status");
																								_PreCaliIterationUpdate(this, new EventArgs());
																				}
																}
												}
										}

										/// <summary>
										/// Looking up a key with no entry in the dictionary throws
										/// KeyNotFoundException. A threshold of double.MaxValue
										/// means the value is unchecked and returns true without
										/// touching PreLinearisationProfile, which must be set for
										/// any other threshold.
										/// </summary>
										public bool IsPreLinearisationValueWithinThreshold(string valueKey)
										{
												// Check if there is any threshold for this value. (double.MaxValue defined if not)
												if (double.MaxValue == _preLinThresholds[valueKey])
												{
																return true;
												}

												// Rounding to two decimals decides borderline cases:
												// with threshold 1.00, an error of 1.004 rounds to
												// 1.00 and passes, while 1.006 rounds to 1.01 and
												// fails.
												double errorVal = Math.Round(PreLinearisationProfile.MeasureState.ErrorValues[valueKey], 2);
												double threshold = _preLinThresholds[valueKey];

												return (errorVal <= threshold);
										}


										/// <summary>
										/// Set from outside. Nothing here fills it, so it stays
										/// null until assigned.
										/// </summary>
										private IProfile _preLinProfile = null;
										public IProfile PreLinearisationProfile
										{
												get { return _preLinProfile; }
												set { _preLinProfile = value; }
										}

										/// <summary>
										/// Can be replaced through the setter.
										/// SetupForNewCaliIteration resets whichever chart is
										/// current at that time.
										/// </summary>
										private IMeasureableChart _chart;
										public IMeasureableChart Chart
										{
												get { return _chart; }
												set { _chart = value; }
										}

										private StandardProofControlFilter _caliSWFilter;
										public StandardProofControlFilter CaliSWFilter
										{
												get { return _caliSWFilter; }
										}

										public event EventHandler<EventArgs> PreCaliIterationUpdate
										{
												add { _PreCaliIterationUpdate += value; }
												remove { _PreCaliIterationUpdate -= value; }
										}

										public event EventHandler<EventArgs> PreCaliIterationComplete
										{
												add { _PreCaliIterationComplete += value; }
												remove { _PreCaliIterationComplete -= value; }
										}

										private EventHandler<EventArgs> _PreCaliIterationUpdate;
										private EventHandler<EventArgs> _PreCaliIterationComplete;

										/// <summary>
										/// Raises PreCaliIterationComplete only when there are
										/// subscribers, like NotifyIterationComplete does for
										/// calibration.
										/// </summary>
										public void NotifyPreLinIterationComplete()
										{
												if (_PreCaliIterationComplete != null)
												{
																Trace(TraceLevels.Verbose, "### triggering Pre Lin Iteration COMPLETE");
																_PreCaliIterationComplete(this, new EventArgs());
												}
										}

										/// <summary>
										/// Index i holds the profile of iteration i+1, and index 0
										/// is the start profile. This class only ever adds entries.
										/// </summary>
										private List<IProfile> _iterationProfiles = new List<IProfile>();
										private int _preLinearisationIteration = 1;
										private int _calibrationIteration = 1;
										/// <summary>
										/// A value of -1 means no iteration has been selected yet.
										/// </summary>
										private int _selectedIteration = -1;

										public int CalibrationIteration
										{
												get
												{
																return _calibrationIteration;
												}
										}

										public int SelectedIteration
										{
												get
												{
																return _selectedIteration;
												}
										}

										/// <summary>
										/// Stores the value without a range check, so callers
										/// should pass a number that GetIterationProfile accepts.
										/// It then raises IterationSelected.
										/// </summary>
										public void SelectCalibrationIteration(int iIteration)
										{
												_selectedIteration = iIteration;

												if (IterationSelected != null)
												{
																IterationSelected(this, new EventArgs());
												}
										}

										private EventHandler<EventArgs> _caliIterationUpdate;
										private EventHandler<EventArgs> _caliIterationComplete;

										private AutoCalibrationStates _calibrationIterationStatus = AutoCalibrationStates.Unknown;
										/// <summary>
										/// Raises CaliIterationUpdate only when the status actually
										/// changes.
										/// </summary>
										public AutoCalibrationStates CalibrationIterationStatus
										{
												get { return _calibrationIterationStatus; }
												set
												{
																if (_calibrationIterationStatus != value)
																{
																				_calibrationIterationStatus = value;
																				if (_caliIterationUpdate != null)
																				{
																								Trace(TraceLevels.Verbose, "### triggering Calibration ITERATION Status");
																								_caliIterationUpdate(this, new EventArgs());
																				}
																}
												}
										}

										/// <summary>
										/// The newest iteration's profile. Because the constructor
										/// adds the start profile and nothing removes entries,
										/// Count - 1 is never negative.
										/// </summary>
										public IProfile CalibrationProfile
										{
												get { return _iterationProfiles[_iterationProfiles.Count - 1]; }
										}

										/// <summary>
										/// Converts the 1-based iteration to a list index:
										/// iteration 1 gives index 0, the start profile.
										/// Out-of-range values give null instead of throwing.
										/// </summary>
										public IProfile GetIterationProfile(int iteration)
										{
												IProfile iterationProfile = null;
												int iProfileIndex = iteration - 1;

												if (iProfileIndex > -1 && iProfileIndex < _iterationProfiles.Count)
												{
																iterationProfile = _iterationProfiles[iProfileIndex];
												}

												return iterationProfile;
										}

										/// <summary>
										/// These initial dictionaries are replaced in the
										/// constructor by the process's threshold dictionaries.
										/// </summary>
										private Dictionary<string, double> _thresholds = new Dictionary<string, double>();
										private Dictionary<string, double> _preLinThresholds = new Dictionary<string, double>();

										/// <summary>
										/// Same rule as the pre-linearisation check, including the
										/// double.MaxValue sentinel and rounding to two decimals,
										/// but applied to the newest calibration profile.
										/// </summary>
										public bool IsValueWithinThreshold(string valueKey)
										{
												// Check if there is any threshold for this value. (double.MaxValue defined if not)
												if (double.MaxValue == _thresholds[valueKey])
												{
																return true;
												}

												double errorVal = Math.Round(CalibrationProfile.MeasureState.ErrorValues[valueKey], 2);
												double threshold = _thresholds[valueKey];

												return (errorVal <= threshold);
										}

										public event EventHandler<EventArgs> CaliIterationUpdate
										{
												add { _caliIterationUpdate += value; }
												remove { _caliIterationUpdate -= value; }
										}

										public event EventHandler<EventArgs> CaliIterationComplete
										{
												add { _caliIterationComplete += value; }
												remove { _caliIterationComplete -= value; }
										}

										/// <summary>
										/// A field-like event, raised only from
										/// SelectCalibrationIteration.
										/// </summary>
										public event EventHandler<EventArgs> IterationSelected;

										private EventHandler<EventArgs> _onUserPauseEvent;
										private EventHandler<EventArgs> _onUserResumeEvent;
										private EventHandler<EventArgs> _onUserCancelEvent;
										private EventHandler<EventArgs> _onUserRetryEvent;
										private EventHandler<EventArgs> _onUserFinishEvent;

										/// <summary>
										/// The user-command methods here take no action of their
										/// own; they only raise the matching event, and subscribers
										/// carry out the pause, resume, cancel, retry or finish.
										/// </summary>
										public void RequestPause()
										{
												EventsHelper.Fire(_onUserPauseEvent, this, EventArgs.Empty);
										}

										public void ResumeCalibration()
										{
												EventsHelper.Fire(_onUserResumeEvent, this, EventArgs.Empty);
										}

										public void CancelCurrentState()
										{
												EventsHelper.Fire(_onUserCancelEvent, this, EventArgs.Empty);
										}

										public void RetryCurrentState()
										{
												EventsHelper.Fire(_onUserRetryEvent, this, EventArgs.Empty);
										}

										public void Finish()
										{
												EventsHelper.Fire(_onUserFinishEvent, this, EventArgs.Empty);
										}

										public event EventHandler<EventArgs> OnUserPauseEvent
										{
												add { _onUserPauseEvent += value; }
												remove { _onUserPauseEvent -= value; }
										}

										public event EventHandler<EventArgs> OnUserResumeEvent
										{
												add { _onUserResumeEvent += value; }
												remove { _onUserResumeEvent -= value; }
										}

										public event EventHandler<EventArgs> OnUserRetryEvent
										{
												add { _onUserRetryEvent += value; }
												remove { _onUserRetryEvent -= value; }
										}

										public event EventHandler<EventArgs> OnUserCancelEvent
										{
												add { _onUserCancelEvent += value; }
												remove { _onUserCancelEvent -= value; }
										}

										public event EventHandler<EventArgs> OnUserFinishEvent
										{
												add { _onUserFinishEvent += value; }
												remove { _onUserFinishEvent -= value; }
										}

										private IAutoCaliWizardDisplayParams _displayParams;
										/// <summary>
										/// Session identity and the auto-close flags are plain
										/// storage with no events; nothing in this class reads
										/// them.
										/// </summary>
										private Guid _sessionID;
										private bool _autoCloseOnSuccess;
										private bool _autoCloseOnError;
										private Dictionary<string, string> _sessionDescription;

										private MaintenanceFunctions _maintenanceFct;

										#region IAutoCaliWizardData Members

										public Guid SessionID
										{
												get
												{
																return _sessionID;
												}
												set
												{
																_sessionID = value;
												}
										}

										public bool AutoCloseOnSuccess
										{
												get
												{
																return _autoCloseOnSuccess;
												}
												set
												{
																_autoCloseOnSuccess = value;
												}
										}

										public bool AutoCloseOnError
										{
												get
												{
																return _autoCloseOnError;
												}
												set
												{
																_autoCloseOnError = value;
												}
										}

										#endregion
		}
}
