/*
 * Serves the server-side print process as its database access layer: it hands out the next job as
 * XML, records print status, progress and completion, and reads or stores measurement, proof
 * control and side-job data. Each database call runs inside TransactionRepeater.Run, on either a
 * read-only access or a transaction from _factory, and writes are committed only after the step
 * reports success. GetPrintForProcess first lets a JobStateChecker decide whether the job needs
 * user interaction. It saves the checker's pending changes and the resulting job state, and only
 * when no interaction is pending does it build the job XML. SetPrintStatus and EndPrintProcess
 * write the job protocol before they open their own transaction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProofControlAddOn;
using QUARORIO.Db.Entities;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.Measurement;
using QUARORIO.Db.ProofControlAddOn;
using QUARORIO.JobProtocol;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;

namespace QUARORIO.Db
{
    /// <summary>
    /// A light weight print service for the local processing invocation on the server.<br />
    /// </summary>
    public class DbLocalProcessingForPrintService : DbCommonForPrintService, IDbProcessing, IPrnServiceUnitTests
    {
		/// <summary>
		/// Applied as RetryMax on the access objects in GetPrintForProcess; the status-writing
		/// methods use 3 instead.
		/// </summary>
		protected const int _maxDatabaseRetryCount = 10;
		/// <summary>
		/// Applied as CommandTimeOut, in seconds, to the accesses in GetPrintForProcess and the
		/// status-writing methods.
		/// </summary>
		protected const int _allowedNonUIWaitingTime = 60; // sec.
		/// <summary>
		/// Created on the first SetPrintProgress call and reused for all later progress updates.
		/// </summary>
		private QUARORIO.CPTypes.JobProgressTracker.JobProgressTrackerClient _jobProgressServerObject;

		#region ctor(s)
        /// <param name="connectionString">
        /// DbConnection String - must have non-blank entries for server, database, login and password.<br />
        /// Read only connection string means that we will not do updates on the database.
        /// </param>
        public DbLocalProcessingForPrintService(ConnectionStringBase connectionString) :
	        base(null, connectionString ?? throw new ArgumentNullException("connectionString is mandatory"))
        {
            // set GUI language
            LanguageUtil.SetThreadLanguage();

			// Create factory for file access.
			WrapperFactorySingleton.CreateFactory(
															WrapperFactoryInstance.CreateFactory(
																	null,
																	new HFTools()));
		}
        #endregion

		/// <summary>
		/// Returns true only when the job XML step yields no error; warnings still count as
		/// success. It returns false on a failed state check, a pending user action, an XML error
		/// or an exception, and xmlJob then holds the error XML if an error result was written.
		/// </summary>
		bool IDbProcessing.GetPrintForProcess(Guid outputID, ref Guid collectionID, ref string xmlJob)
		{
			try
			{
				// Get Job tree info
				var jobID = Guid.Empty;
				// These locals are declared outside the lambdas so the check can fill them and the
				// later branches can read them.
				WaitForUserActionUseCase waitForUserAction = WaitForUserActionUseCase.Unknown;
				var dedicatedElementNames = new Dictionary<WaitForUserActionUseCase, IList<string>>();
				List<string> missingSpotColors = null;
				IList<string> inconsistentProofProfiles = new List<string>();
				var invalidGradationFile = false;
				ICurrentSystemDefaults currentSystemDefaults = null;
				// Kept outside the lambda so SaveChanges can later persist whatever the checker
				// changed.
				JobStateChecker jsc = null;
				// ReportExceptionAsQuarorioResult turns an exception thrown inside the check into
				// an error result instead of letting it propagate.
				var uiInteractionResult = TransactionRepeater.Run<IQuarorioResult>(TransactionRepeater.ReportExceptionAsQuarorioResult, () =>
				{
					using (var roa = _factory.BeginReadOnlyAccess())
					{
						roa.RetryMax = _maxDatabaseRetryCount;
						roa.CommandTimeOut = _allowedNonUIWaitingTime;

						currentSystemDefaults = UtilityFactory.LoadCurrentSystemDefaults(roa, _pathTranslator);
						// no XSLT needed by backend operations
						var jsce = new JobStateCheckEnvironment(currentSystemDefaults, roa, _unitHlp, this);
						jsc = new JobStateChecker(jsce);
						return jsc.CheckForUserInteraction(outputID, out jobID, out waitForUserAction, ref dedicatedElementNames, out missingSpotColors, ref inconsistentProofProfiles, out invalidGradationFile);
					}
				});
				// This branch covers both an error from the check and a check that produced no job
				// ID; either way the checker's changes are still saved.
				if (uiInteractionResult.IsError || jobID == Guid.Empty)
				{
					// save state if changed - may also be changed during exception in CheckForUserInteraction
					TransactionRepeater.Run<IQuarorioResult>(TransactionRepeater.ReportExceptionAsQuarorioResult, () =>
					{
						using (var tdm = _factory.BeginToDo())
						{
							// save state if changed
							tdm.RetryMax = _maxDatabaseRetryCount;
							tdm.CommandTimeOut = _allowedNonUIWaitingTime;
							var res = jsc.SaveChanges(tdm);
							// The job is moved to WaitForUserAction only when a real job ID is
							// known; with Guid.Empty only SaveChanges runs.
							if (uiInteractionResult.IsError && jobID != Guid.Empty)
							{
								SetJobStateWithUserAction(tdm, jobID, (int)PrintStatus.WaitForUserAction, (int)WaitForUserActionUseCase.Unknown, uiInteractionResult.UserMessage);
							}
							tdm.Commit();
							return res;
						}
					});
					// Replaces xmlJob only if the check result is an error; an empty job ID
					// without an error leaves xmlJob as passed in.
					WriteError(uiInteractionResult, ref xmlJob);
					return false; // pull print next time again to hopefully do different job
				}
				// Any concrete use case stops the job here; the switch chooses the state message
				// and, in two cases, the print status.
				if (waitForUserAction != WaitForUserActionUseCase.Unknown)
				{
					var stateMessage = string.Empty;
					// Stays Undefined for every case that does not set it explicitly.
					var printStatus = PrintStatus.Undefined;
					switch (waitForUserAction)
					{
						case WaitForUserActionUseCase.LargePaperChange:
							stateMessage = Localized.Resources.Properties.Resources.UserAction_ChangePaperLarge;
							break;
						case WaitForUserActionUseCase.SmallPaperChange:
							stateMessage = Localized.Resources.Properties.Resources.UserAction_ChangePaperSmall;
							break;
						case WaitForUserActionUseCase.PaperOrFileNotMatching:
							stateMessage = Localized.Resources.Properties.Resources.UserAction_PaperMismatch;
							break;
						case WaitForUserActionUseCase.CalibratePrinter:
							stateMessage = Localized.Resources.Properties.Resources.UserAction_CalibratePrinter;
							break;
						case WaitForUserActionUseCase.MissingSpotColor:
							// Joins the missing names with ", "; for example, ["A", "B"] gives "A,
							// B", and a null list inserts an empty string into the message.
							var builder = new System.Text.StringBuilder();

							if (missingSpotColors != null)
							{
								foreach (string missingSpotColor in missingSpotColors)
								{
									if (builder.Length > 0)
									{
										builder.Append(", ");
									}
									builder.Append(missingSpotColor);
								}
							}

							stateMessage = string.Format(Localized.Resources.Properties.Resources.SpotColorNotFound, builder.ToString());
							break;
                        case WaitForUserActionUseCase.ScreeningForDotproofControlStrips:

							// Reads the element names the checker stored under this use case in
							// the dictionary passed by ref.
							IList<string> dedicatedElementNamesReceived = dedicatedElementNames[WaitForUserActionUseCase.ScreeningForDotproofControlStrips];
							
							// When no names were received, stateMessage stays empty.
							if (dedicatedElementNamesReceived != null && dedicatedElementNamesReceived.Count > 0)
							{
								stateMessage = string.Format(
								Localized.Resources.Properties.Resources.DotproofStripsWithoutScreens,
								String.Join(string.Format(Localized.Resources.Properties.Resources.CommaDelimiterFormat, "", " "),
								dedicatedElementNamesReceived));
							}
							
							// override, we do not want to show the cause, because technically it is possible to print better than on plotter
							waitForUserAction = WaitForUserActionUseCase.Unknown;
							// Because the use case has been reset to Unknown, the stored state is
							// WaitForUserAction without a specific cause.
							printStatus = PrintStatus.WaitForUserAction;
                            break;
                        case WaitForUserActionUseCase.InconsistentProofProfiles :
							stateMessage = string.Format(Localized.Resources.Properties.Resources.InconsistentProofProfiles,
														String.Join(Localized.Resources.Properties.Resources.CommaDelimiterFormat,
														inconsistentProofProfiles));
							break;
						// No message is set here; the PutOnHold status routes the save below to
						// SetJobStateWithPutOnHold instead of SetJobStateWithUserAction.
						case WaitForUserActionUseCase.ScreenTypePlausibility:
							// override, we do not want to show the cause, because technically it is possible to print the chosen screen type
							waitForUserAction = WaitForUserActionUseCase.Unknown;
							// for UI waiting there is an arrow down sign in the status - towards the printer icon
						    printStatus = PrintStatus.PutOnHold;
                            break;
                        case WaitForUserActionUseCase.GradationFileExpired:
                            stateMessage = Localized.Resources.Properties.Resources.ErrMsg_GradationFileInvalid;
                            break;
                        case WaitForUserActionUseCase.DescreeningInvalidChannelName:
                            stateMessage = Localized.Resources.Properties.Resources.ErrorMsg_Descreening_InvalidChannels;
                            break;

                    }
					// save state if changed
					TransactionRepeater.Run(TransactionRepeater.SupressException, () =>
					{
						using (var tdm = _factory.BeginToDo())
						{
							// save state if changed
							tdm.RetryMax = _maxDatabaseRetryCount;
							tdm.CommandTimeOut = _allowedNonUIWaitingTime;
							jsc.SaveChanges(tdm);
							bool succeeded;
							// place on hold (general status Processing) rather than user action UI processing case (general status WaitForUserAction?)
							if (printStatus == PrintStatus.PutOnHold)
							{
								succeeded = SetJobStateWithPutOnHold(tdm, jobID, (int) printStatus, false, stateMessage);
								Logging.LogIf(!succeeded, string.Format("{0}: {1}: {2}",
								GetType().ToString(), "GetPrintForProcess", "SetJobStateWithPutOnHold() failed."));
							}
							else
							{
								succeeded = SetJobStateWithUserAction(tdm, jobID, (int)printStatus, (int)waitForUserAction, stateMessage);
								Logging.LogIf(!succeeded, string.Format("{0}: {1}: {2}",
								GetType().ToString(), "GetPrintForProcess", "SetJobStateWithUserAction() failed."));
							}
							// Commit happens only if the job state update succeeded, so the
							// checker's saved changes are not committed on failure either.
							if (succeeded)
							{
								tdm.Commit();
							}
						}
					});
					// Returning false makes the caller pull again rather than print a job that is
					// waiting for the user.
					return false; // pull print next time again to hopefully do different job
				}

				// Get job (or error)
				return TransactionRepeater.Run(false, ref collectionID, ref xmlJob, (ref Guid localCollectionID, ref string localXmlJob) =>
				{
					using (var roa = _factory.BeginReadOnlyAccess())
					{
						roa.RetryMax = _maxDatabaseRetryCount;
						roa.CommandTimeOut = _allowedNonUIWaitingTime;

						var xmlResult = XmlJobMaker.GetJobXml(roa, _unitHlp, _pathTranslator, outputID, this.JobProtocol, ref localCollectionID, ref localXmlJob, currentSystemDefaults);
						// Writes error XML before the protocol handling; warnings and successes
						// leave localXmlJob as the builder set it.
						WriteError(xmlResult, ref localXmlJob);

						if (xmlResult.Succeeded)
						{
							return true;
						}
						// else xmlResult.Succeeded == false..........
						if (localCollectionID != Guid.Empty)
						{
							// note: DbToDo must not be done when COUpdateManager was not started (CollectionID is Guid.Empty in this case)
							using (var tdm = _factory.BeginToDo())
							{
								tdm.RetryMax = _maxDatabaseRetryCount;
								tdm.CommandTimeOut = _allowedNonUIWaitingTime;
								bool succeeded = true;
								// A warning only adds a protocol entry and leaves the job state
								// unchanged.
								if (xmlResult.IsWarning)
								{
									succeeded = JobProtocol.SetJobProtocolEntry(tdm, localCollectionID, xmlResult, DateTime.Now).Succeeded;
								}
								else	// error
								{
									// The builder's result is nested under a generic database
									// error so the protocol keeps the detail.
									var plainWorlResult = QuarorioResultFactory.GetCustomError(Localized.Resources.Properties.Resources.Error_DatabaseError);
									plainWorlResult.NestedResults.Add(xmlResult);
									var res = JobProtocol.SetJobProtocolEntry(tdm, localCollectionID, plainWorlResult, DateTime.Now);
									Logging.LogIf(!res.Succeeded, xmlResult);
									// do not pass what stopped the production
									succeeded = res.Succeeded && SetJobStateWithUserAction(tdm, jobID, (int)PrintStatus.WaitForUserAction, (int)waitForUserAction, Localized.Resources.Properties.Resources.Error_DatabaseError);
									Logging.LogIf(!succeeded, string.Format("{0}: {1}: {2}", 
									GetType().ToString(), "GetPrintForProcess", "SetJobStateWithUserAction() failed."));
								}
								if (succeeded)
								{
									tdm.Commit();
								}
							}
							WriteError(xmlResult, ref localXmlJob);

							Logging.Log(xmlResult);
						}	// if (localCollectionID != Guid.Empty)
						// A warning returns true even though Succeeded was false.
						return !xmlResult.IsError; // return success only on no error
					}
				});
			}
			catch (Exception exc)
			{
				// Exceptions that escape the repeater are logged and reported as a plain failure
				// instead of being rethrown.
				Logging.Log(exc, default(ColorProofProductThread), "Catched and considered as operation failure.");
				// Remoting EH can not handle it now
				return false;
			}
		}
        /// <summary>
        /// Writes the error into the errorXml<br/>
        /// </summary>
        /// <param name="errorXml">The receiver of the error</param>
        private static void WriteError(IQuarorioResult res, ref string errorXml)
        {
			// Only errors overwrite errorXml; success or warning results leave it unchanged.
			if (res.IsError)
			{
				// The error XML carries only the result's UserMessage.
				var error = new Error(res.UserMessage);
				errorXml = error.GetXml();
            }
        }

		/// <summary>
		/// Builds job XML by passing printerId where GetPrintForProcess passes outputID; the
		/// collection ID it produces is thrown away.
		/// </summary>
		bool IPrnServiceUnitTests.GetJobXml(Guid jobId, Guid printerId, out string jobXml)
		{
			// localJobXml starts as an empty string, so jobXml is empty unless the builder writes
			// to it.
			return TransactionRepeater.Run(false, out jobXml, (out string localJobXml) =>
			{
				localJobXml = string.Empty;
				var newCollectionID = Guid.Empty;
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					var xsld = UtilityFactory.LoadCurrentSystemDefaults(roa, _pathTranslator);
					return XmlJobMaker.GetJobXml(roa, _unitHlp, _pathTranslator, printerId,
						this.JobProtocol, ref newCollectionID, ref localJobXml, xsld).Succeeded;
				}
			});
		}

        #region IDbProcessing methods

        /// <summary>
        /// A status of -1 skips the protocol entry but still updates the stored status.
        /// </summary>
        bool IDbProcessing.SetPrintStatus(Guid collectionID, int printStatus, string printMessage)
		{
			if (printStatus != -1)
			{
				// note: JobProtocol does its own transaction work - must be done before opening DbToDo transaction, otherwise ORM will block
				WriteJobProtocol(collectionID, (PrintStatus)printStatus, printMessage);
			}

			// The status is committed only when DoSetPrintStatusIntern reports success.
			return TransactionRepeater.Run(false, () =>
			{
				using (var tdm = _factory.BeginTransaction())
				{
					tdm.RetryMax = 3;
					tdm.CommandTimeOut = _allowedNonUIWaitingTime;
					var result = DoSetPrintStatusIntern(tdm, collectionID, printStatus, printMessage);
					if (result)
					{
						tdm.Commit();
					}
					return result;
				}
			});
		}

		/// <summary>
		/// Always returns true, because ret never changes; the progress goes only to the tracker
		/// client and not to the database.
		/// </summary>
		bool IDbProcessing.SetPrintProgress(Guid collectionID, short printProgress)
		{
			bool ret = true;
			if (_jobProgressServerObject == null)
			{
				_jobProgressServerObject = new QUARORIO.CPTypes.JobProgressTracker.JobProgressTrackerClient();
			}
			_jobProgressServerObject.SetProgress(collectionID, printProgress);

			return ret;
		}

		/// <summary>
		/// Maps controllingStatus 2 to Finished, 1 to Deleted and 0 to WaitForUserAction; any other
		/// value keeps the Finished default.
		/// </summary>
		bool IDbProcessing.EndPrintProcess(Guid collectionID, string printMessage, int controllingStatus)
		{
			// map C++ enum to C# enum
			var printStatus = PrintStatus.Finished;
			if (controllingStatus == 2)
			{
				printStatus = PrintStatus.Finished;
			}
			else if (controllingStatus == 1)
			{
				printStatus = PrintStatus.Deleted;
			}
			else if (controllingStatus == 0)
			{
				printStatus = PrintStatus.WaitForUserAction;
			}

			// note: JobProtocol does its own transaction work - must be done before opening DbToDo transaction, otherwise ORM will block
			WriteJobProtocol(collectionID, printStatus, printMessage);

			// The status and the last-printed update share one transaction, and nothing is
			// committed unless both succeed.
			return TransactionRepeater.Run(false, () =>
			{
				using (var tdm = _factory.BeginTransaction())
				{
					tdm.RetryMax = 3;
					tdm.CommandTimeOut = _allowedNonUIWaitingTime;
					if (!DoSetPrintStatusIntern(tdm, collectionID, (int)printStatus, printMessage))
					{
						return false;
					}
					if (!JobDbUtil.UpdateLastPrinted(tdm, collectionID))
					{
						return false;
					}
					tdm.Commit();
				}
				return true;
			});
		}

		/// <summary>
		/// Any exception from the protocol call is turned into false; operationResultXML is passed
		/// on but not changed here.
		/// </summary>
		bool IDbProcessing.SetJobProtocolEntry(Guid jobID, ref string operationResultXML, long time)
		{
			try
			{
				// The as-cast to IJobProtocolIntern relies on the JobProtocol instance
				// implementing that interface.
				return ((JobProtocol as IJobProtocolIntern).SetJobProtocolEntryForCOM(jobID, operationResultXML, time));
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// The result is stored through MeasurementDbUtil and committed only if that store
		/// succeeds.
		/// </summary>
		bool IDbProcessing.SetMeasurementResult(Guid frameID, Guid stripID, byte[] data, ulong size)
		{
			return TransactionRepeater.Run(false, () =>
			{
				using (var tdm = _factory.BeginTransaction())
				{
					if (!MeasurementDbUtil.SetMeasureResult(tdm, frameID, stripID, data).Succeeded)
					{
						return false;
					}
					tdm.Commit();
				}
				return true;
			});
		}

		/// <summary>
		/// Returns the stored measurements for a frame as a list of strings through the out
		/// parameter.
		/// </summary>
		bool IDbProcessing.GetMeasurementResult(Guid frameID, out List<string> measurements)
		{
			return TransactionRepeater.Run(false, out measurements, (out List<string> localMeasurements) =>
			{
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					if (!MeasurementDbUtil.GetMeasureResult(roa, frameID, out localMeasurements).Succeeded)
					{
						return false;
					}
				}
				return true;
			});
		}
		
		/// <summary>
		/// Looks up a single result by its ID and returns the frame, strip and raw data it belongs
		/// to.
		/// </summary>
		bool IDbProcessing.GetMeasurementResult(Guid resultID, out Guid frameID, out Guid stripID, out byte[] data)
		{
			return TransactionRepeater.Run(false, out frameID, out stripID, out data, (out Guid localFrameID, out Guid localStripID, out byte[] localData) =>
			{
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					if (!MeasurementDbUtil.GetMeasureResult(roa, resultID, out localFrameID, out localStripID, out localData).Succeeded)
					{
						return false;
					}
				}
				return true;
			});
		}

		/// <summary>
		/// A standard attached to the frame takes precedence; the standard given by stdID is loaded
		/// only when the frame yields a null or empty string. This method runs without
		/// TransactionRepeater.
		/// </summary>
		bool IDbProcessing.GetProofControlStandard(Guid frameId, Guid stripId, Guid stdID, out string proofControlStandardsXML)
		{
			DbProofControlStandard dbPcStd = new DbProofControlStandard(_factory, _pathTranslator);
			proofControlStandardsXML = dbPcStd.GetForFrame(frameId);

			if (string.IsNullOrEmpty(proofControlStandardsXML))
				return dbPcStd.Get(stdID, out proofControlStandardsXML);
			else
				return true;
		}

		/// <summary>
		/// The DbProofControlStandard is created with the factory, but the lookup runs on the
		/// read-only access opened here.
		/// </summary>
		bool IDbProcessing.GetControlStripDefinitionFile(Guid frameID, Guid stripID, out string definitionFile)
		{
			return TransactionRepeater.Run(false, out definitionFile, (out string localDefinitionFile) =>
			{
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					var stripDef = new DbProofControlStandard(_factory, _pathTranslator);
					if (!stripDef.GetControlStripDefinitionFile(roa, frameID, stripID, out localDefinitionFile).Succeeded)
					{
						return false;
					}
				}
				return true;
			});
		}

		/// <summary>
		/// The private overload below is passed as a method group, so its out parameter flows
		/// straight back to settings.
		/// </summary>
		bool IDbProcessing.GetProofControlSettings(out string settings)
		{
			return TransactionRepeater.Run(false, out settings, GetProofControlSettings);
		}

		/// <summary>
		/// Returns false and leaves the out value to DbProofControlStandard when the read fails.
		/// </summary>
		private bool GetProofControlSettings(out string localSettings)
		{
			using (var roa = _factory.BeginReadOnlyAccess())
			{
				var dpcs = new DbProofControlStandard(_factory, _pathTranslator);
				if (!dpcs.GetProofControlSettings(roa, out localSettings).Succeeded)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The evaluation result is written in a transaction that is committed only on success.
		/// </summary>
		bool IDbProcessing.SetEvaluationResult(Guid stripID, Guid frameID, Guid standardID, Guid caliSetID, string evaluationResult)
		{
			return TransactionRepeater.Run(false, () =>
			{
				using (var tdm = _factory.BeginTransaction())
				{
					if (!DbProofControlData.SetEvaluationResult(tdm, stripID, frameID, standardID, caliSetID, evaluationResult).Succeeded)
					{
						return false;
					}
					tdm.Commit();
				}
				return true;
			});
		}

		/// <summary>
		/// The lookup is keyed by stripID and frameID only.
		/// </summary>
		bool IDbProcessing.GetEvaluationResult(Guid stripID, Guid frameID, Guid standardID, Guid caliSetID, out string[] evaluationResultsArray)
		{
			return TransactionRepeater.Run(false, out evaluationResultsArray, (out string[] localEvaluationResultsArray) =>
			{
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					if (!DbProofControlData.GetEvaluationResult(roa, stripID, frameID, out localEvaluationResultsArray).Succeeded)
					{
						return false;
					}
				}
				return true;
			});
		}
		
		/// <summary>
		/// Runs ReadCutReadingSideJobsIntern under the repeater and hands its list back through the
		/// out parameter.
		/// </summary>
		public bool ReadCutReadingSideJobs(out List<ISideJob> sideJobs)
		{
			return TransactionRepeater.Run(false, out sideJobs, ReadCutReadingSideJobsIntern);
		}
		
		/// <summary>
		/// sideJobsXml is passed by ref, so the reader sees its incoming value and can replace it.
		/// </summary>
		public bool ReadCutPreprocessingJobs(ref string sideJobsXml)
		{
			return TransactionRepeater.Run(false, ref sideJobsXml, ReadCutPreprocessingSideJobs);
		}

		/// <summary>
		/// Insert or update is committed only when SideJobDbUtil reports success.
		/// </summary>
		public bool UpdateOrInsertSideJob(ISideJob sideJob)
		{
			return TransactionRepeater.Run(false, () =>
			{
				using (var tdm = _factory.BeginTransaction())
				{
					if (!SideJobDbUtil.UpdateOrInsertSideJob(tdm, sideJob).Succeeded)
					{
						return false;
					}
					tdm.Commit();
				}
				return true;
			});
		}

		bool IDbProcessing.GetEvaluationXml(Guid proofControlEvaluationId, out string evaluationXml)
		{
			return TransactionRepeater.Run(false, out evaluationXml, (out string localEvaluationXml) =>
			{
				using (var roa = _factory.BeginReadOnlyAccess())
				{
					// A null result means no evaluation exists for this ID; the caller then gets
					// false and an empty string.
					var proofControlResult = DbProofControlData.Get(roa, proofControlEvaluationId);
					if (proofControlResult == null)
					{
						localEvaluationXml = string.Empty;
						return false;
					}
					localEvaluationXml = proofControlResult.CompleteXml;
					return true;
				}
			});
		}

		#endregion

		#region helper methods

		/// <summary>
		/// Reads the side jobs with read-only access; the list comes back through the out
		/// parameter.
		/// </summary>
		private bool ReadCutReadingSideJobsIntern(out List<ISideJob> localSideJobs)
		{
			using (var roa = _factory.BeginReadOnlyAccess())
			{
				if (!SideJobDbUtil.ReadCutReadingSideJobs(roa, out localSideJobs).Succeeded)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the preprocessing side-job XML with read-only access, writing it into the ref
		/// string.
		/// </summary>
		private bool ReadCutPreprocessingSideJobs(ref string localSideJobsXml)
		{
			using (var roa = _factory.BeginReadOnlyAccess())
			{
				if (!SideJobDbUtil.ReadCutPreprocessingJob(roa, ref localSideJobsXml).Succeeded)
				{
					return false;
				}
			}
			return true;
		}
		
		#endregion	// helper methods
	}
}
