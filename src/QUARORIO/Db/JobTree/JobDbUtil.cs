/*
 * Saves print jobs to the Job, JobState and SideJob tables, and rebuilds them from those tables as
 * job XML or job objects. WriteJob first flattens the job into a JobDbModel through Fill. It then
 * updates or inserts the Job row, then the JobState row, then syncs side jobs, taking a serial
 * number and a free name only when a row is inserted. ReadJob joins JobState to Job and writes the
 * columns back out as job XML. It decodes the ObjectInfo column with GetJobObjectInfoFromXml, the
 * read-side counterpart of MakObjectInfoXml, and can add frame IDs, side jobs and a unit
 * conversion. The other methods read or write single columns or the state row; WriteJobState uses
 * the stored LastUpdate as a version check for end states.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db.JobTree
{
	/// <summary>
	/// Static helpers only, with no instance state; the TraceBase base supplies the StaticTrace
	/// calls used for verbose logging.
	/// </summary>
	[Log("Job")]
	public class JobDbUtil : TraceBase<JobDbUtil>
	{
		/// <summary>
		/// Forwards to GetCurrentJobState; stateMessage keeps the caller's value when the stored
		/// message is null or no state row exists.
		/// </summary>
		public static void GetState(IDbReadonly selector, Guid jobID, out PrintStatus state, ref string stateMessage)
		{
			state = JobDbUtil.GetCurrentJobState(selector, jobID, ref stateMessage);
		}

		/// <summary>
		/// Same lookup as the overload above, but the message is read into a local and thrown away,
		/// so only the state comes back.
		/// </summary>
		public static PrintStatus GetState(IDbReadonly selector, Guid jobID)
		{
			string stateMessage = string.Empty;
			return JobDbUtil.GetCurrentJobState(selector, jobID, ref stateMessage);
		}

		/// <summary>
		/// Upserts one job. isJobInserted tells the caller whether a new Job row was created (true)
		/// or an existing one updated (false). Bad arguments come back as error results rather than
		/// exceptions.
		/// </summary>
		public static IQuarorioResult WriteJob(IDbModify accessor, string jobXml, IJob job, out bool isJobInserted)
		{
			isJobInserted = false;
			// isJobInserted is already false here, so every early return reports "not inserted".
			if (accessor == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No accessorl"));
			// An empty jobXml is rejected as well as a null job, because Fill needs both the
			// object and the XML.
			if (job == null || string.IsNullOrEmpty(jobXml))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No job"));
			// The model is the single source of column values below. If Fill fails, no table is
			// touched.
			JobDbUtil.JobDbModel jobDbModel = new JobDbUtil.JobDbModel();
			IQuarorioResult result = jobDbModel.Fill(jobXml, job);
			if (!result.Succeeded)
				return result;
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			// The ID condition selects the row for the update; on the insert path ID is also added
			// as a column so the new row gets it.
			jobTable.AddGuidCondition("ID", jobDbModel.ID, Comparasion.equal, true);
			jobTable.AddStringColumn("LayoutXml", jobDbModel.LayoutXml);
			jobTable.AddDoubleColumn("UsedMediaSize", jobDbModel.UsedMediaSize);
			// A missing name is left out of the update, so the stored name is kept. On insert a
			// default name is added further down instead.
			if (!string.IsNullOrEmpty(jobDbModel.Name))
			{
				jobTable.AddStringColumn("Name", jobDbModel.Name);
			}
			jobTable.AddStringColumn("Printer", jobDbModel.Printer);
			jobTable.AddStringColumn("PaperSize", jobDbModel.PaperSizeID);
			jobTable.AddStringColumn("Copies", jobDbModel.Copies);
			jobTable.AddStringColumn("Priority", jobDbModel.Priority);
			jobTable.AddStringColumn("PaperTintSimulation", jobDbModel.PaperTintSimulation);
			jobTable.AddStringColumn("AutoPlacement", jobDbModel.AutoPlacement);
			jobTable.AddStringColumn("AutoFinish", jobDbModel.AutoFinish);
			jobTable.AddStringColumn("Comment", jobDbModel.Comment);
			jobTable.AddStringColumn("ObjectInfo", jobDbModel.ObjectInfo);
			jobTable.AddDateTimeColumn("Created", jobDbModel.Created);
			jobTable.AddStringColumn("SpotDbXml", jobDbModel.SpotDbXml);
			jobTable.AddStringColumn("NestingTemplateID", jobDbModel.NestingTemplateID);
			// The enum is stored as its integer value; ReadJob reads it back as int? and casts it
			// to Subset.
			jobTable.AddStringColumn("WorkflowPagesSubset", (int)jobDbModel.WorkflowPagesSubset);
			jobTable.AddStringColumn("IsExported", jobDbModel.IsExported);
			jobTable.AddStringColumn("ImportPath", jobDbModel.ImportPath);
			jobTable.AddStringColumn("ReadOnlyImport", jobDbModel.ReadOnlyImport);
			jobTable.AddStringColumn("IsImported", jobDbModel.IsImported);
			jobTable.AddStringColumn("IsEmbedded", jobDbModel.IsEmbedded);
			jobTable.AddStringColumn("ContextID", jobDbModel.ContextID);
			// Purpose is stored as the enum name, and ReadJob copies that text back unchanged.
			jobTable.AddStringColumn("Purpose", jobDbModel.Purpose.ToString());
			jobTable.AddStringColumn("JobStatusEmailSettingsXml", jobDbModel.JobStatusEmailSettingsXml);
			jobTable.AddStringColumn("JobType", jobDbModel.JobType);
			// DateTime.MinValue means "never printed" and is stored as NULL. ReadJob then leaves
			// out the LastPrinted element.
			if (jobDbModel.LastPrinted == DateTime.MinValue)
			{
				jobTable.AddDateTimeColumn("LastPrinted", null);
			}
			else
			{
				jobTable.AddDateTimeColumn("LastPrinted", jobDbModel.LastPrinted);
			}
			jobTable.AddStringColumn("ColorProcessXml", jobDbModel.CpXml);
			jobTable.AddStringColumn("PaperSettingsXml", jobDbModel.PaperSettingsXml);
			jobTable.AddStringColumn("LayerJobsXml", jobDbModel.LayerJobsXml);
			// Update first and insert only on 0 rows, so one call both edits and creates. -1 means
			// the update failed and aborts before any insert.
			int affectedRows = accessor.Update(jobTable);
			if (affectedRows == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Color process"));
			if (affectedRows == 0)
			{
				// From here on, a failure returns with isJobInserted already true even though no
				// row exists yet.
				isJobInserted = true;
				string serialNumber;
				// Serial numbers are taken only for new jobs, 4 digits wide. The same number also
				// forms the default name, for example "Job_0042".
				if (!JobDbUtil.GetNextUniqueID(accessor, 4, out serialNumber))
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Could not evaluate next sequence value"));
				}
				// On insert, an empty name gets the default. The Name column was not added above
				// in that case, so it is added here rather than changed.
				if (string.IsNullOrEmpty(jobDbModel.Name))
				{
					jobDbModel.Name = "Job_" + serialNumber;
					jobTable.AddStringColumn("Name", jobDbModel.Name);
				}
				else if (jobDbModel.Purpose != PrintJobPurpose.VirtualProof && JobDbUtil.IsJobNameInUse(accessor, jobDbModel.Name))
				{
					// Reached only when the name is taken and the job is not a VirtualProof;
					// VirtualProof jobs keep duplicate names. With prefix P, "Poster" becomes "P
					// Poster", or "P Poster [1]" if that is taken too.
					string uniqueName = jobDbModel.Name;
					// A name already starting with the prefix is not prefixed again, so copying a
					// copy renumbers it instead of stacking prefixes.
					if (!uniqueName.StartsWith(Resources.Dialogs_Image_CopyOf))
					{
						uniqueName = Resources.Dialogs_Image_CopyOf + " " + uniqueName;
						if (JobDbUtil.IsJobNameInUse(accessor, uniqueName))
						{
							uniqueName = JobDbUtil.AddNumberSuffix(accessor, uniqueName);
						}
					}
					else
					{
						// This strips a trailing one-digit suffix such as " [3]" before
						// renumbering, so "Copy of X [3]" becomes "Copy of X [1]" or the next free
						// number rather than "Copy of X [3] [1]". A suffix of two or more digits
						// is kept and a new one is appended. A name shorter than 4 characters here
						// would throw.
						if (uniqueName[uniqueName.Length - 1] == ']' && uniqueName[uniqueName.Length - 3] == '[' && uniqueName[uniqueName.Length - 4] == ' ')
						{
							uniqueName = uniqueName.Remove(uniqueName.Length - 4, 4);
						}
						// After an optional suffix strip, the lowest free " [n]" is appended, even
						// when the stripped name itself is free.
						uniqueName = JobDbUtil.AddNumberSuffix(accessor, uniqueName);
					}
					jobDbModel.Name = uniqueName;
					// ChangeColumnValue is used here because the non-empty Name was already added
					// as a column before the update.
					jobTable.ChangeColumnValue("Name", jobDbModel.Name);
				}
				// SerialNr is written only on insert, so an existing job keeps its number across
				// saves.
				jobTable.AddStringColumn("SerialNr", serialNumber);
				jobTable.AddStringColumn("ID", jobDbModel.ID);
				affectedRows = accessor.Insert(jobTable);
				// 0 or -1 both count as a failed insert. The JobState and SideJob rows are then
				// not written.
				if (affectedRows <= 0)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
				}
			}
			// The Message is set on both paths, so it is the one state column that every save
			// refreshes.
			QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
			jobStateTable.AddGuidCondition("Job", jobDbModel.ID, Comparasion.equal, true);
			// TruncateLongMessage keeps the message within what the column can hold before it is
			// stored.
			jobStateTable.AddStringColumn("Message", DbUtil.TruncateLongMessage(jobDbModel.Message));
			// A job row that was just inserted has no state row yet, so the update is skipped and
			// 0 forces the insert branch.
			affectedRows = (isJobInserted ? 0 : accessor.Update(jobStateTable));
			if (affectedRows == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Color process"));
			if (affectedRows == 0)
			{
				// The state row gets its own new ID and points to the job through the Job column.
				jobStateTable.AddStringColumn("ID", Guid.NewGuid());
				jobStateTable.AddStringColumn("Job", jobDbModel.ID);
				jobStateTable.AddStringColumn("State", jobDbModel.State);
				jobStateTable.AddStringColumn("WaitForUserActionState", jobDbModel.WaitForUserActionState);
				// New state rows always start with the job not on hold, and State and
				// WaitForUserActionState are set only on insert. Later saves through this method
				// update only Message.
				jobStateTable.AddStringColumn("PutJobOnHold", false);
				affectedRows = accessor.Insert(jobStateTable);
				if (affectedRows <= 0)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
				}
			}
			// On an update, side jobs are always synced, so rows are rewritten, or all deleted
			// when the job now has none. A new job with no side jobs has nothing to remove.
			if (!isJobInserted || jobDbModel.HasSideJobs)
			{
				// Runs on every update so removed side jobs are cleared, and on insert only when
				// there is something to write.
				result = JobDbUtil.UpdateOrInsertSideJob(accessor, jobDbModel);
				if (!result.Succeeded)
				{
					return result;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// With side jobs, each one is upserted in list order and the first failure is returned,
		/// leaving the earlier ones written. With none, all SideJob rows whose MainJobID is this
		/// job are deleted.
		/// </summary>
		private static IQuarorioResult UpdateOrInsertSideJob(IDbModify accessor, JobDbUtil.JobDbModel model)
		{
			if (model.HasSideJobs)
			{
				foreach (ISideJob sj in model.SideJobs)
				{
					IQuarorioResult result;
					if (!(result = SideJobDbUtil.UpdateOrInsertSideJob(accessor, sj)).Succeeded)
					{
						return result;
					}
				}
			}
			else
			{
				QUARORIOTable sideJobTable = new QUARORIOTable("SideJob");
				sideJobTable.AddGuidCondition("MainJobID", model.ID, Comparasion.equal, true);
				// The delete count is not checked, so zero or failed deletes still end in success.
				accessor.Delete(sideJobTable);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Example: with "Poster [1]" and "Poster [2]" taken, "Poster" becomes "Poster [3]". If
		/// only "Poster [2]" is taken, it becomes "Poster [1]".
		/// </summary>
		private static string AddNumberSuffix(IDbModify accessor, string jobName)
		{
			// Suffixes are tried from 1 upward until the name is free, so the lowest unused number
			// wins. Each try costs a query.
			int suffix = 1;
			while (JobDbUtil.IsJobNameInUse(accessor, jobName + " [" + suffix.ToString() + "]"))
			{
				suffix++;
			}
			return jobName + " [" + suffix.ToString() + "]";
		}

		/// <summary>
		/// Out values are returned as stored: putOnHold and waitForUserActionState stay strings for
		/// the caller to parse, and all three stay empty when no job is ready.
		/// </summary>
		public static IQuarorioResult GetJobPropertiesForTheCheck(IDbReadonly selector, Guid printerID, out Guid jobID, out string putOnHold, out string waitForUserActionState)
		{
			jobID = Guid.Empty;
			putOnHold = string.Empty;
			waitForUserActionState = string.Empty;
			// This picks the next ready job for a printer: lowest Priority first, then oldest
			// Created, then lowest SerialNr. Only the first row is used. When no row matches, the
			// call succeeds and jobID stays Guid.Empty.
			SelectTable selectTable = new SelectTable("JobState");
			SelectTable jobSelectTable = new SelectTable("Job");
			jobSelectTable.AddStringColumn("ID");
			// The inner join links each JobState row to its Job row, so the printer filter and the
			// sort columns can come from Job.
			selectTable.AddJoin(SelectTable.JoinSolutionType.Inner, selectTable.TableName, "Job", jobSelectTable);
			selectTable.AddJoinGuidCondition("Printer", printerID, Comparasion.equal, true, jobSelectTable);
			// State is matched against the enum name text, the same form WriteJobState stores.
			selectTable.AddStringCondition("State", PrintStatus.Ready.ToString(), Comparasion.equal, true);
			selectTable.AddJoinSortingColumn("Priority", true, jobSelectTable);
			selectTable.AddJoinSortingColumn("Created", true, jobSelectTable);
			selectTable.AddJoinSortingColumn("SerialNr", true, jobSelectTable);
			selectTable.AddStringColumn("Job");
			selectTable.AddStringColumn("WaitForUserActionState");
			selectTable.AddStringColumn("PutJobOnHold");
			DataSet dataSet = selector.Select(selectTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid job"));
			}
			// A missing result table is not expected here; a successful select is assumed to
			// return at least one table.
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				return QuarorioResultFactory.GetSuccess();
			}
			// FieldCast.Item1 converts raw provider values into CLR types, and every read in this
			// class goes through it.
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			jobID = idbField2Model.Cast<Guid>(dataSet.Tables[0].Rows[0]["Job"]);
			putOnHold = idbField2Model.Cast<string>(dataSet.Tables[0].Rows[0]["PutJobOnHold"]);
			waitForUserActionState = idbField2Model.Cast<string>(dataSet.Tables[0].Rows[0]["WaitForUserActionState"]);
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Returns null when the select fails, the result does not have exactly one table, no row
		/// matches, or the cast throws.
		/// </summary>
		public static string GetImportPath(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddStringColumn("ImportPath");
			DataSet dataSet = selector.Select(jobTable);
			if (dataSet == null || dataSet.Tables.Count != 1)
			{
				return null;
			}
			try
			{
				if (dataSet.Tables[0].Rows.Count > 0)
				{
					IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
					DataRow dataRow = dataSet.Tables[0].Rows[0];
					// Trailing whitespace is trimmed from the path. Read errors give null, the
					// same as a missing job.
					return idbField2Model.Cast<string>(dataRow["ImportPath"])?.TrimEnd(default(char[]));
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// Reads the XML without frame IDs and has the job tree accessor build the IJob from it.
		/// job stays null when the read returns an error.
		/// </summary>
		public static IQuarorioResult ReadJob(IDbReadonly selector, DbUnit unitHlp, Guid jobID, out IJob job)
		{
			job = null;
			string jobXml;
			IQuarorioResult result = JobDbUtil.ReadJob(selector, unitHlp, jobID, false, out jobXml);
			if (result.IsError)
			{
				return result;
			}
			return JobTreeAccessorFactory.CreateJobTreeAccessor().CreateJob(jobXml, out job);
		}

		/// <summary>
		/// Builds the job XML from one joined row. Nullable columns get defaults and flags are
		/// lower-cased. Stored fragments are pasted in, and side jobs, frame IDs and unit
		/// conversion are added afterwards.
		/// </summary>
		public static IQuarorioResult ReadJob(IDbReadonly selector, DbUnit unitHlp, Guid jobID, bool readFrameIDs, out string jobXml)
		{
			// Used for the string flag columns, where null and empty both mean false.
			string WithFallback(string value, string fallback)
			{
				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
				return fallback;
			}
			jobXml = string.Empty;
			// JobState is the base table and Job is joined, so a job without a state row is not
			// found.
			SelectTable selectTable = new SelectTable("JobState");
			SelectTable jobSelectTable = new SelectTable("Job");
			jobSelectTable.AddStringColumn("ID");
			selectTable.AddJoin(SelectTable.JoinSolutionType.Inner, selectTable.TableName, "Job", jobSelectTable);
			// LastUpdate comes from JobState and is written into the XML so callers can later pass
			// it to WriteJobState as lastID.
			selectTable.AddNumericColumn("LastUpdate");
			selectTable.AddStringColumn("WaitForUserActionState");
			selectTable.AddStringColumn("Message");
			selectTable.AddStringColumn("State");
			// Job columns are pulled in through aliased expressions so each can be read from the
			// row under its plain name.
			selectTable.AddFunctionalColumn("Job.ObjectInfo AS ObjectInfo");
			selectTable.AddFunctionalColumn("Job.LayoutXml AS LayoutXml");
			selectTable.AddFunctionalColumn("Job.Name AS Name");
			selectTable.AddFunctionalColumn("Job.Printer AS Printer");
			selectTable.AddFunctionalColumn("Job.PaperSize AS PaperSize");
			selectTable.AddFunctionalColumn("Job.Copies AS Copies");
			selectTable.AddFunctionalColumn("Job.Priority AS Priority");
			selectTable.AddFunctionalColumn("Job.PaperTintSimulation AS PaperTintSimulation");
			selectTable.AddFunctionalColumn("Job.AutoPlacement AS AutoPlacement");
			selectTable.AddFunctionalColumn("Job.AutoFinish AS AutoFinish");
			selectTable.AddFunctionalColumn("Job.Comment AS Comment");
			selectTable.AddFunctionalColumn("Job.Created AS Created");
			selectTable.AddFunctionalColumn("Job.LastPrinted AS LastPrinted");
			selectTable.AddFunctionalColumn("Job.ColorProcessXml AS ColorProcessXml");
			selectTable.AddFunctionalColumn("Job.PaperSettingsXml AS PaperSettingsXml");
			selectTable.AddFunctionalColumn("Job.LayerJobsXml AS LayerJobsXml");
			selectTable.AddFunctionalColumn("Job.SerialNr AS SerialNr");
			selectTable.AddFunctionalColumn("Job.SpotDbXml AS SpotDbXml");
			selectTable.AddFunctionalColumn("Job.NestingTemplateID AS NestingTemplateID");
			selectTable.AddFunctionalColumn("Job.IsExported AS IsExported");
			selectTable.AddFunctionalColumn("Job.ImportPath AS ImportPath");
			selectTable.AddFunctionalColumn("Job.ReadOnlyImport AS ReadOnlyImport");
			selectTable.AddFunctionalColumn("Job.Purpose AS Purpose");
			selectTable.AddFunctionalColumn("Job.IsImported AS IsImported");
			selectTable.AddFunctionalColumn("Job.IsEmbedded AS IsEmbedded");
			selectTable.AddFunctionalColumn("Job.ContextID AS ContextID");
			selectTable.AddFunctionalColumn("Job.JobStatusEmailSettingsXml AS JobStatusEmailSettingsXml");
			selectTable.AddFunctionalColumn("Job.JobType AS JobType");
			selectTable.AddFunctionalColumn("Job.WorkflowPagesSubset AS WorkflowPagesSubset");
			selectTable.AddJoinGuidCondition("ID", jobID, Comparasion.equal, false, jobSelectTable);
			DataSet dataSet = selector.Select(selectTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read job"));
			}
			// A missing job is only a warning, and jobXml stays empty.
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				return QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			string assemblyName;
			string typeName;
			string printerInfoXml;
			bool gaplessPaperTint;
			// ObjectInfo supplies the assembly and type attributes the job is created from, the
			// GaplessPaperTint flag and the printer information block. A missing or broken
			// ObjectInfo fails the whole read.
			IQuarorioResult result = JobDbUtil.GetJobObjectInfoFromXml(idbField2Model.Cast<string>(dataRow["ObjectInfo"]), out assemblyName, out typeName, out printerInfoXml, out gaplessPaperTint);
			if (!result.Succeeded)
			{
				return result;
			}
			XmlTextWriterString writer = new XmlTextWriterString();

			// Only null skips the element; an empty string still writes an empty element.
			void WriteElementStringIfNotNull(string elementName, string value)
			{
				if (value != null)
				{
					writer.WriteElementString(elementName, value);
				}
			}
			// The assembly and type attributes come from ObjectInfo, not from columns, and name
			// the type that CreateJob builds.
			writer.WriteStartElement("Job");
			writer.WriteAttributeString("assembly", assemblyName);
			writer.WriteAttributeString("type", typeName);
			writer.WriteElementString("ID", jobID.ToString());
			// Layout, colour process, paper settings and spot XML are stored as finished fragments
			// and pasted in raw. Their content must be well-formed, because the writer does not
			// check it.
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["LayoutXml"]));
			WriteElementStringIfNotNull("Name", idbField2Model.Cast<string>(dataRow["Name"]));
			WriteElementStringIfNotNull("SerialNumber", idbField2Model.Cast<string>(dataRow["SerialNr"]));
			// Printer, PaperSize, Copies and Priority are cast to non-nullable types, so these
			// columns are expected to hold values.
			writer.WriteElementString("Printer", idbField2Model.Cast<Guid>(dataRow["Printer"]).ToString());
			writer.WriteElementString("PaperSizeID", idbField2Model.Cast<Guid>(dataRow["PaperSize"]).ToString());
			writer.WriteElementString("Copies", idbField2Model.Cast<int>(dataRow["Copies"]).ToString());
			writer.WriteElementString("Priority", idbField2Model.Cast<int>(dataRow["Priority"]).ToString());
			// bool.ToString gives "True" or "False"; lower-casing gives the XML boolean form
			// "true" or "false".
			writer.WriteElementString("PaperTintSimulation", idbField2Model.Cast<bool>(dataRow["PaperTintSimulation"]).ToString().ToLower());
			// GaplessPaperTint has no column of its own and is taken from the ObjectInfo decoded
			// above.
			writer.WriteElementString("GaplessPaperTint", gaplessPaperTint.ToString().ToLower());
			writer.WriteElementString("AutoPlacement", idbField2Model.Cast<bool>(dataRow["AutoPlacement"]).ToString().ToLower());
			writer.WriteElementString("AutoFinish", idbField2Model.Cast<bool>(dataRow["AutoFinish"]).ToString().ToLower());
			// A NULL JobType is written as the enum's default value instead of being left out.
			writer.WriteElementString("JobType", idbField2Model.Cast<JobType?>(dataRow["JobType"]).GetValueOrDefault().ToString());
			WriteElementStringIfNotNull("JobStatusEmailSettingsXml", idbField2Model.Cast<string>(dataRow["JobStatusEmailSettingsXml"]));
			WriteElementStringIfNotNull("Message", idbField2Model.Cast<string>(dataRow["Message"]));
			WriteElementStringIfNotNull("Comment", idbField2Model.Cast<string>(dataRow["Comment"]));
			writer.WriteElementString("State", idbField2Model.Cast<string>(dataRow["State"]));
			DateTime dateTime = idbField2Model.Cast<DateTime>(dataRow["Created"]);
			// Created is written in the XML UTC form through XmlConvert in Utc mode.
			writer.WriteElementString("Created", XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.Utc));
			DateTime? lastPrinted = idbField2Model.Cast<DateTime?>(dataRow["LastPrinted"]);
			if (lastPrinted != null)
			{
				writer.WriteElementString("LastPrinted", XmlConvert.ToString(lastPrinted.Value, XmlDateTimeSerializationMode.Utc));
			}
			string isImported = idbField2Model.Cast<string>(dataRow["IsImported"]);
			// Empty or null flags read as "false". Boolean strings are lower-cased to match the
			// XML boolean form.
			writer.WriteElementString("IsImported", WithFallback(isImported, false.ToString()).ToLower());
			string isEmbedded = idbField2Model.Cast<string>(dataRow["IsEmbedded"]);
			writer.WriteElementString("IsEmbedded", WithFallback(isEmbedded, false.ToString()).ToLower());
			Guid? storedContextID = idbField2Model.Cast<Guid?>(dataRow["ContextID"]);
			// A NULL ContextID is written as Guid.Empty, so the element is always present.
			Guid contextID = (storedContextID == null) ? Guid.Empty : storedContextID.GetValueOrDefault();
			writer.WriteElementString("ContextID", contextID.ToString());
			// Purpose is written only when stored, unlike Name, which is left out only when null.
			string purpose = idbField2Model.Cast<string>(dataRow["Purpose"]);
			if (!string.IsNullOrEmpty(purpose))
			{
				writer.WriteElementString("Purpose", purpose);
			}
			// LastUpdate is written as a plain integer string.
			writer.WriteElementString("LastUpdate", idbField2Model.Cast<long>(dataRow["LastUpdate"]).ToString());
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["ColorProcessXml"]));
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["PaperSettingsXml"]));
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["SpotDbXml"]));
			string layerJobsXml = idbField2Model.Cast<string>(dataRow["LayerJobsXml"]);
			if (!string.IsNullOrEmpty(layerJobsXml))
			{
				writer.WriteRaw(layerJobsXml);
			}
			// NestingTemplateID is always written; it is cast as a non-nullable Guid.
			writer.WriteElementString("NestingTemplateID", idbField2Model.Cast<Guid>(dataRow["NestingTemplateID"]).ToString());
			int? pagesSubset = idbField2Model.Cast<int?>(dataRow["WorkflowPagesSubset"]);
			// A null WorkflowPagesSubset is read as enum value 0.
			Subset subset = (Subset)(pagesSubset ?? 0);
			writer.WriteElementString("WorkflowPagesSubset", subset.ToString());
			string isExported = idbField2Model.Cast<string>(dataRow["IsExported"]);
			writer.WriteElementString("IsExported", WithFallback(isExported, false.ToString()).ToLower());
			// The same trimming as GetImportPath, but a null path becomes an empty element instead
			// of being left out.
			writer.WriteElementString("ImportPath", idbField2Model.Cast<string>(dataRow["ImportPath"])?.TrimEnd(default(char[])) ?? string.Empty);
			writer.WriteElementString("ReadOnlyImport", idbField2Model.Cast<bool>(dataRow["ReadOnlyImport"]).ToString().ToLower());
			// The wait state is written as the stored text, which WriteJobState keeps as a
			// WaitForUserActionUseCase name.
			writer.WriteElementString("WaitForUserActionState", idbField2Model.Cast<string>(dataRow["WaitForUserActionState"]));
			// The PrinterInformation block from ObjectInfo goes back in as a child of Job, where
			// MakObjectInfoXml found it when writing.
			writer.WriteRaw(printerInfoXml);
			string imageIDsXml = null;
			// imageIDsXml is kept after this block because the unit-conversion path has to append
			// it again.
			if (readFrameIDs)
			{
				result = JobDbUtil.GetImageIds(selector, jobID, out imageIDsXml);
				if (!result.Succeeded)
				{
					return result;
				}
				if (!string.IsNullOrEmpty(imageIDsXml))
				{
					writer.WriteRaw(imageIDsXml);
				}
			}
			// This closes the Job element. From here on, additions are spliced into the finished
			// string rather than written.
			writer.WriteEndElement();
			jobXml = writer.GetXml();
			string sideJobsXml = string.Empty;
			// Side jobs are added before the closing Job tag after the main element is done.
			// Errors from reading them are not checked here.
			SideJobDbUtil.ReadSideJobs(selector, jobID, ref sideJobsXml);
			if (!string.IsNullOrEmpty(sideJobsXml))
			{
				// Example: "<Job>…</Job>" with side jobs S becomes "<Job>…S</Job>"; LastIndexOf
				// picks the final closing tag even if a fragment contains another one.
				jobXml = jobXml.Insert(jobXml.LastIndexOf("</Job>"), sideJobsXml);
			}
			// Stored layouts can be in a different length unit than the database's current one. In
			// that case the job is rebuilt, converted and serialised again. The frame ID block is
			// then added again, because the rebuilt XML does not carry it.
			if (!UnitUtils.IsDBUnitMismatchInLayout(selector, idbField2Model.Cast<string>(dataRow["LayoutXml"])))
			{
				writer.Close();
				return QuarorioResultFactory.GetSuccess();
			}
			// This path runs only on a unit mismatch: the XML built above is parsed into a job
			// object, converted, and replaces jobXml.
			IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
			IJob job;
			result = jobTreeAccessor.CreateJob(jobXml, out job);
			if (!result.Succeeded)
			{
				return result;
			}
			LengthUnit lengthUnit;
			Dictionary<LengthUnit, Guid> unitList;
			// GetUnit gives the database's current length unit and the unit lookup that ChangeUnit
			// needs.
			result = UnitUtils.GetUnit(selector, unitHlp, out lengthUnit, out unitList);
			if (!result.Succeeded)
			{
				return result;
			}
			// The screen size unit and the database unit are passed together; the job object is
			// converted in place.
			result = jobTreeAccessor.ChangeUnit(UnitUtils.GetScreenSizeUnit(selector), lengthUnit, unitList, job);
			if (!result.Succeeded)
			{
				return result;
			}
			// jobXml is overwritten with the converted job's serialisation.
			result = jobTreeAccessor.GetJobXml(job, out jobXml);
			if (!result.Succeeded)
			{
				return result;
			}
			if (string.IsNullOrEmpty(jobXml))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No job xml"));
			}
			if (!string.IsNullOrEmpty(imageIDsXml))
			{
				jobXml = jobXml.Insert(jobXml.LastIndexOf("</Job>"), imageIDsXml);
			}
			writer.Close();
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Removes a job and everything hanging off it by job ID. The result is success, a warning
		/// when state or job rows were already gone, or an error from the first failing step.
		/// </summary>
		public static IQuarorioResult DeleteJob(IDbModify accessor, Guid jobID)
		{
			// An empty job ID is rejected before anything is deleted.
			if (accessor == null || jobID == Guid.Empty)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No job xml to delete"));
			}
			// Children are removed before the job row: frames first, then state and side jobs. A
			// failure stops the chain with the job row still present.
			IQuarorioResult result = FrameDbUtil.DeleteFrames(accessor, jobID);
			if (!result.Succeeded)
			{
				return result;
			}
			QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
			jobStateTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			// -1 is the failure value here; any other count means the delete ran.
			int deletedStateRows = accessor.Delete(jobStateTable);
			if (deletedStateRows == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete job state"));
			// Missing state or job rows give only a warning, so deleting a half-stored job still
			// succeeds.
			if (deletedStateRows == 0)
				result = QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			QUARORIOTable sideJobTable = new QUARORIOTable("SideJob");
			sideJobTable.AddGuidCondition("MainJobID", jobID, Comparasion.equal, true);
			// Zero side-job rows is normal, so only a negative count fails.
			if (accessor.Delete(sideJobTable) < 0)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete side job"));
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			int deletedJobRows = accessor.Delete(jobTable);
			if (deletedJobRows == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete job"));
			if (deletedJobRows == 0)
				result = QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			// Without a warning this is the DeleteFrames result, which succeeded.
			return result;
		}

		/// <summary>
		/// Produces a fixed-width serial number. It returns false with id "0" on a non-positive
		/// length or any database failure; on success id is exactly length characters.
		/// </summary>
		public static bool GetNextUniqueID(IDbModify accessor, int length, out string id)
		{
			id = "0";
			if (length <= 0)
			{
				return false;
			}
			// The number comes from the identity column of a one-row scratch table: insert a row,
			// read its SeqID, then empty the table. The steps must run in this order, and the read
			// assumes only this row is present.
			if (accessor.Insert(new ValueTuple<string, IEnumerable<DbParameter>>("INSERT INTO [FrameJobSequencer] ([Dummy]) VALUES ('a')", null)) < 0)
			{
				return false;
			}
			DataSet dataSet = accessor.Select(new ValueTuple<string, IEnumerable<DbParameter>>("SELECT [SeqID] FROM [FrameJobSequencer]", null));
			if (dataSet != null && dataSet.Tables != null && dataSet.Tables[0].Rows != null && dataSet.Tables[0].Rows.Count != 0)
			{
				// Reads the first column of the first row as the sequence value.
				long seqID = accessor.Adaption.FieldCast.Item1.Cast<long>(dataSet.Tables[0].Rows[0][0]);
				if (accessor.Delete(new ValueTuple<string, IEnumerable<DbParameter>>("DELETE FROM [FrameJobSequencer]", null)) < 0)
				{
					return false;
				}
				id = seqID.ToString();
				// The id is forced to exactly `length` characters. Short ids are zero-padded (42
				// becomes "0042"). Long ids keep only their last digits (123456 becomes "3456"),
				// so serial numbers can repeat after wrapping.
				if (id.Length < length)
				{
					id = id.PadLeft(length, '0');
				}
				else if (id.Length > length)
				{
					id = id.Substring(id.Length - length);
				}
				return true;
			}
			else
			{
				// Clears the table even when the read fails, so a leftover row cannot disturb the
				// next call.
				accessor.Delete(new ValueTuple<string, IEnumerable<DbParameter>>("DELETE FROM [FrameJobSequencer]", null));
				return false;
			}
		}

		/// <summary>
		/// Only frames with image data are counted. Strips, labels and bare frames are ignored.
		/// </summary>
		public static IQuarorioResult CountImagesOfJob(IDbReadonly selector, Guid jobID, out int imageCount)
		{
			// imageCount stays 0 when the select fails, and no rows also gives 0 with success.
			imageCount = 0;
			int count = 0;
			QUARORIOTable frameTable = new QUARORIOTable("Frame");
			frameTable.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
			frameTable.AddStringColumn("ImageDefXml");
			DataSet dataSet = selector.Select(frameTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select frame"));
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			// Each Frame row of the job is checked once, so the count equals the number of rows
			// with image data.
			foreach (DataRow dataRow in dataSet.Tables[0].Rows)
			{
				if (!string.IsNullOrEmpty(idbField2Model.Cast<string>(dataRow["ImageDefXml"])))
				{
					count++;
				}
			}
			imageCount = count;
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Returns the stored priority or -1. Because Cast&lt;int&gt; is non-nullable, a NULL
		/// priority relies on how the field caster handles it.
		/// </summary>
		public static int GetJobPriority(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddStringColumn("Priority");
			DataSet dataSet = selector.Select(jobTable);
			if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
			{
				DataRow dataRow = dataSet.Tables[0].Rows[0];
				if (dataRow != null)
				{
					return selector.Adaption.FieldCast.Item1.Cast<int>(dataRow["Priority"]);
				}
			}
			// -1 marks a job that is missing or could not be read.
			return -1;
		}

		/// <summary>
		/// True when at least one Job row has exactly this name. The select result itself is not
		/// returned.
		/// </summary>
		public static bool IsJobNameInUse(IDbReadonly selector, string jobName)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddStringCondition("Name", jobName, Comparasion.equal, true);
			// Priority is requested only so the query has a column to return; its value is never
			// read.
			jobTable.AddStringColumn("Priority");
			DataSet dataSet = selector.Select(jobTable);
			if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
			{
				DataRow dataRow = dataSet.Tables[0].Rows[0];
				if (dataRow == null)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Zero updated rows, meaning no such job, fails the same way as a database error.
		/// </summary>
		public static IQuarorioResult WriteJobPriority(IDbModify accessor, Guid jobID, int priority)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddStringColumn("Priority", priority);
			if (accessor.Update(jobTable) <= 0)
				return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Unlike WriteJob, the name is stored as given, with no check for duplicates and no copy
		/// prefix.
		/// </summary>
		public static IQuarorioResult WriteJobName(IDbModify accessor, Guid jobID, string jobName)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddStringColumn("Name", jobName);
			if (accessor.Update(jobTable) <= 0)
				return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Returns the job's state row as a JobState. It returns null when there is no row or State
		/// does not parse (case-insensitive) as a PrintStatus. Its result is the readenState that
		/// WriteJobState expects.
		/// </summary>
		public static JobState ReadJobState(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
			jobStateTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			jobStateTable.AddStringColumn("Job");
			jobStateTable.AddStringColumn("State");
			jobStateTable.AddStringColumn("Message");
			jobStateTable.AddStringColumn("WaitForUserActionState");
			jobStateTable.AddStringColumn("PutJobOnHold");
			jobStateTable.AddNumericColumn("LastUpdate");
			DataSet dataSet = selector.Select(jobStateTable);
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				return null;
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			JobState jobState = new JobState();
			// The parse writes straight into the State field of the new object; on failure the
			// half-filled object is discarded.
			if (!Enum.TryParse<PrintStatus>(idbField2Model.Cast<string>(dataRow["State"]), true, out jobState.State))
			{
				return null;
			}
			jobState.Message = idbField2Model.Cast<string>(dataRow["Message"]);
			jobState.JobID = idbField2Model.Cast<Guid>(dataRow["Job"]);
			jobState.LastUpdate = idbField2Model.Cast<long>(dataRow["LastUpdate"]);
			jobState.WaitForUserActionState = idbField2Model.Cast<string>(dataRow["WaitForUserActionState"]);
			jobState.PutJobOnHold = idbField2Model.Cast<string>(dataRow["PutJobOnHold"]);
			return jobState;
		}

		/// <summary>
		/// Collects the Job IDs of all state rows whose State is Ready, with no printer filter or
		/// ordering.
		/// </summary>
		public static List<Guid> GetAllReadyJobIds(IDbReadonly selector)
		{
			QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
			jobStateTable.AddStringCondition("State", PrintStatus.Ready.ToString(), Comparasion.equal, true);
			jobStateTable.AddStringColumn("Job");
			List<Guid> result = null;
			// Returns null both when the select fails and when no job is ready. Callers cannot
			// tell these apart.
			if (!selector.Select(jobStateTable, delegate(DbDataReader reader)
			{
				int ordinal = reader.GetOrdinal("Job");
				while (reader.Read())
				{
					// The list is created only on the first row, which is why no ready jobs leaves
					// result null.
					if (result == null)
						result = new List<Guid>();
					result.Add(reader.GetGuid(ordinal));
				}
				return true;
			}))
			{
				return null;
			}
			return result;
		}

		/// <summary>
		/// Updates one state row from readenState, which should be the current row as read by
		/// ReadJobState. lastID is both in and out: -1 skips the version check, other values must
		/// match the stored LastUpdate for end states, and on return it holds the current version.
		/// </summary>
		public static IQuarorioResult WriteJobState(IDbModify accessor, JobState readenState, PrintStatus state, int waitForUserActionUseCase, bool? putJobOnHold, string message, ref long lastID)
		{
			bool storedPutJobOnHold;
			// Example: stored "True" with putJobOnHold null writes True; a stored empty string or
			// null writes False.
			if (putJobOnHold == null)
			{
				// A null putJobOnHold keeps the stored flag. Anything not parseable as true counts
				// as false.
				putJobOnHold = new bool?(bool.TryParse(readenState.PutJobOnHold, out storedPutJobOnHold) && storedPutJobOnHold);
			}
			string waitForUserActionState;
			// Undefined use-case numbers, such as a sentinel, keep the stored wait state. If that
			// does not parse either, SYSTEM_IS_IDLE is used.
			if (Enum.IsDefined(typeof(WaitForUserActionUseCase), waitForUserActionUseCase))
			{
				// A defined number is stored as the enum name, for example the name of
				// WaitForUserActionUseCase.SYSTEM_IS_IDLE.
				waitForUserActionState = ((WaitForUserActionUseCase)waitForUserActionUseCase).ToString();
			}
			else
			{
				WaitForUserActionUseCase storedUseCase;
				if (!Enum.TryParse<WaitForUserActionUseCase>(readenState.WaitForUserActionState, true, out storedUseCase))
				{
					storedUseCase = WaitForUserActionUseCase.SYSTEM_IS_IDLE;
				}
				waitForUserActionState = storedUseCase.ToString();
			}
			// The row is written only when state or message changed, or when the job waits for a
			// user and the wait reason changed. Otherwise the stored LastUpdate is passed back
			// through lastID with no write.
			if (state != readenState.State || message != readenState.Message || (state == PrintStatus.NeedUserAction && !(readenState.WaitForUserActionState == waitForUserActionState)))
			{
				bool writeLastUpdate = false;
				// For end states (FinishedOk, FinishedWarning, None, CouldntProcess, Broken) a
				// caller-supplied lastID works as an optimistic check. If it differs from the
				// stored LastUpdate the write is refused. If it matches it is bumped and stored,
				// so a second writer holding the old value fails. Example: stored 7 and lastID 7
				// give a write of 8, and a later call with 7 is rejected.
				if (state == PrintStatus.FinishedOk || state == PrintStatus.FinishedWarning || state == PrintStatus.None || state == PrintStatus.CouldntProcess || state == PrintStatus.Broken)
				{
					// -1 means the caller does not take part in the check; the write goes ahead
					// and lastID reports the stored version.
					if (lastID != -1L)
					{
						if (lastID != readenState.LastUpdate)
						{
							return QuarorioResultFactory.GetCustomError("Could not execute method");
						}
						lastID += 1L;
						writeLastUpdate = true;
					}
					else
					{
						lastID = readenState.LastUpdate;
					}
				}
				else
				{
					// Non-end states never check or bump LastUpdate; lastID only reports the
					// stored value.
					lastID = readenState.LastUpdate;
				}
				QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
				jobStateTable.AddGuidCondition("Job", readenState.JobID, Comparasion.equal, true);
				jobStateTable.AddStringColumn("State", state.ToString());
				jobStateTable.AddStringColumn("Message", DbUtil.TruncateLongMessage(message));
				jobStateTable.AddStringColumn("WaitForUserActionState", waitForUserActionState);
				// bool?.ToString gives "True" or "False", which the bool.TryParse above reads back
				// case-insensitively.
				jobStateTable.AddStringColumn("PutJobOnHold", putJobOnHold.ToString());
				if (writeLastUpdate)
				{
					// LastUpdate is written only when the check passed, so writes without the
					// check leave the version unchanged.
					jobStateTable.AddLongColumn("LastUpdate", lastID);
				}
				TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Concat(new string[]
				{
					"WriteJobState: ",
					readenState.JobID.ToString(),
					" ",
					state.ToString(),
					" ",
					waitForUserActionState,
					" ",
					putJobOnHold.ToString()
				}));
				// Only a negative count fails; an update that matches no row still returns
				// success.
				if (accessor.Update(jobStateTable) < 0)
				{
					return QuarorioResultFactory.GetCustomError("Could not execute method");
				}
			}
			else
			{
				lastID = readenState.LastUpdate;
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Returns None when the select fails, no state row exists, or State is NULL or cannot be
		/// cast.
		/// </summary>
		public static PrintStatus GetCurrentJobState(IDbReadonly selector, Guid jobID, ref string stateMessage)
		{
			PrintStatus result = PrintStatus.None;
			QUARORIOTable jobStateTable = new QUARORIOTable("JobState");
			jobStateTable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			jobStateTable.AddStringColumn("State");
			jobStateTable.AddStringColumn("Message");
			DataSet dataSet = selector.Select(jobStateTable);
			if (dataSet == null)
			{
				TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Format("{0}: {1}: {2}", "JobDbUtil", "GetCurrentJobState", "Variable ds is null."));
				return result;
			}
			// With no row, both the result (None) and stateMessage are left as they were.
			if (dataSet.Tables[0].Rows.Count != 0)
			{
				IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
				DataRow dataRow = dataSet.Tables[0].Rows[0];
				try
				{
					// A state value that cannot be cast is logged and read as None.
					PrintStatus? storedState = idbField2Model.Cast<PrintStatus?>(dataRow["State"]);
					result = ((storedState == null) ? result : storedState.GetValueOrDefault());
				}
				catch (Exception ex)
				{
					TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Format("{0}: {1}: {2}", "JobDbUtil", "GetCurrentJobState", ex.Message));
				}
				// A null message leaves the caller's stateMessage unchanged.
				stateMessage = (idbField2Model.Cast<string>(dataRow["Message"]) ?? stateMessage);
			}
			return result;
		}

		public static bool IsReadyAvailable(IDbReadonly selector, Guid jobID)
		{
			// An empty job ID counts as ready without any check.
			return jobID == Guid.Empty || FrameDbUtil.AllFramesAndSideJobsInReadyState(selector, jobID);
		}

		/// <summary>
		/// Stamps LastPrinted with local time; ReadJob later writes it through XmlConvert in Utc
		/// mode. True only when a row was updated.
		/// </summary>
		public static bool UpdateLastPrinted(IDbModify accessor, Guid jobID)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddDateTimeColumn("LastPrinted", DateTime.Now);
			return accessor.Update(jobTable) > 0;
		}

		internal static List<Guid> GetUnexpectedEndedJobsFromPrinter(IDbReadonly selector, Guid printerID)
		{
			List<Guid> result;
			try
			{
				// Any failure gives null, and no rows also gives null. Single rows whose ID cannot
				// be cast are skipped.
				DataSet dataSet = selector.Select(ExtraDAL.GetProcessingJobsForPrinter(selector.Adaption, printerID));
				if (dataSet == null)
				{
					TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Format("{0}: {1}: {2}", "JobDbUtil", "GetUnexpectedEndedJobsFromPrinter", "Variable ds is null."));
					result = null;
				}
				else
				{
					IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
					List<Guid> jobIDs = null;
					// No rows leaves jobIDs null rather than empty, matching GetAllReadyJobIds.
					if (dataSet.Tables[0].Rows.Count != 0)
					{
						jobIDs = new List<Guid>();
						foreach (DataRow dataRow in dataSet.Tables[0].Rows)
						{
							try
							{
								jobIDs.Add(idbField2Model.Cast<Guid>(dataRow["ID"]));
							}
							catch (Exception)
							{
							}
						}
					}
					result = jobIDs;
				}
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// False only when the select fails or no job row exists. A NULL Copies value gives copies
		/// 0 with a true result.
		/// </summary>
		internal static bool GetJobCopiesParameter(IDbReadonly selector, Guid jobID, out int copies)
		{
			copies = 0;
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddStringColumn("Copies");
			DataSet dataSet = selector.Select(jobTable);
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			int? storedCopies = idbField2Model.Cast<int?>(dataRow["Copies"]);
			copies = ((storedCopies != null) ? storedCopies.GetValueOrDefault() : 0);
			return true;
		}

		/// <summary>
		/// Writes Copies as a numeric column, while WriteJob adds it as a string column. Returns
		/// false when no row was updated.
		/// </summary>
		internal static bool SetJobCopiesParameter(IDbModify accessor, Guid jobID, int copies)
		{
			QUARORIOTable jobTable = new QUARORIOTable("Job");
			jobTable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			jobTable.AddNumericColumn("Copies", copies);
			return accessor.Update(jobTable) > 0;
		}

		/// <summary>
		/// Builds an ImageIDs element with one ImageID child per Frame row of the job, each holding
		/// ID, FrameType and WorkflowID. A job without frames gives an empty ImageIDs element with
		/// success.
		/// </summary>
		private static IQuarorioResult GetImageIds(IDbReadonly selector, Guid jobID, out string imageIDs)
		{
			imageIDs = string.Empty;
			QUARORIOTable frameTable = new QUARORIOTable("Frame");
			frameTable.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
			frameTable.AddStringColumn("ID");
			frameTable.AddStringColumn("FrameXml");
			frameTable.AddStringColumn("ImageDefXml");
			frameTable.AddStringColumn("StripXml");
			frameTable.AddStringColumn("LabelXml");
			DataSet dataSet = selector.Select(frameTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select frame"));
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			IQuarorioResult result;
			using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
			{
				xmlTextWriterString.WriteStartElement("ImageIDs");
				foreach (DataRow dataRow in dataSet.Tables[0].Rows)
				{
					xmlTextWriterString.WriteStartElement("ImageID");
					xmlTextWriterString.WriteElementString("ID", idbField2Model.Cast<Guid>(dataRow["ID"]).ToString());
					FrameType frameType = FrameType.Unknown;
					Guid workflowID = Guid.Empty;
					string frameXml = idbField2Model.Cast<string>(dataRow["FrameXml"]);
					if (!string.IsNullOrEmpty(frameXml))
					{
						try
						{
							XmlDocument xmlDocument = new XmlDocument();
							xmlDocument.LoadXml(frameXml);
							// A frame without a readable WorkflowID gets Guid.Empty. Bad FrameXml
							// is logged and does not fail the list.
							if (!Guid.TryParse(XmlTool.ReadXmlNode(xmlDocument.DocumentElement, "WorkflowID"), out workflowID))
							{
								workflowID = Guid.Empty;
							}
						}
						catch (Exception ex)
						{
							Logging.Log(ex);
						}
					}
					// The first non-empty payload decides the type, checked as image, then strip,
					// then label. Frames with none of them stay Unknown.
					if (!string.IsNullOrEmpty(idbField2Model.Cast<string>(dataRow["ImageDefXml"])))
					{
						frameType = FrameType.ImageFrame;
					}
					else if (!string.IsNullOrEmpty(idbField2Model.Cast<string>(dataRow["StripXml"])))
					{
						frameType = FrameType.JobStripFrame;
					}
					else if (!string.IsNullOrEmpty(idbField2Model.Cast<string>(dataRow["LabelXml"])))
					{
						frameType = FrameType.JobLabelFrame;
					}
					xmlTextWriterString.WriteElementString("FrameType", frameType.ToString());
					xmlTextWriterString.WriteElementString("WorkflowID", workflowID.ToString());
					xmlTextWriterString.WriteEndElement();
				}
				xmlTextWriterString.WriteEndElement();
				xmlTextWriterString.Close();
				imageIDs = xmlTextWriterString.GetXml();
				result = QuarorioResultFactory.GetSuccess();
			}
			return result;
		}

		/// <summary>
		/// Builds the ObjectInfo column value from the job XML root: the root's assembly and type
		/// attributes, the GaplessPaperTint element and the PrinterInformation block, stored as
		/// child elements of JobObjectInfo. GetJobObjectInfoFromXml reads this layout back.
		/// </summary>
		private static IQuarorioResult MakObjectInfoXml(XmlElement documentElement, out string objectInfo)
		{
			objectInfo = null;
			IQuarorioResult result;
			try
			{
				string printerInfoXml = JobDbUtil.ExtractInfoAboutInstalledPrinter(documentElement);
				string assemblyName = XmlTool.ReadXmlNodeAttribute(documentElement, string.Empty, "assembly");
				string typeName = XmlTool.ReadXmlNodeAttribute(documentElement, string.Empty, "type");
				bool gaplessPaperTint = XmlTool.ReadXmlNodeBool(documentElement, "GaplessPaperTint", false);
				// A root without assembly or type attributes is refused, because ReadJob could not
				// name the type to rebuild.
				if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(typeName))
				{
					return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Type from assembly"));
				}
				using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
				{
					// WriteStartDocument puts an XML declaration in front, so the stored
					// ObjectInfo is a full document.
					xmlTextWriterString.WriteStartDocument();
					xmlTextWriterString.WriteStartElement("JobObjectInfo");
					xmlTextWriterString.WriteElementString("assembly", assemblyName);
					xmlTextWriterString.WriteElementString("type", typeName);
					xmlTextWriterString.WriteElementString("GaplessPaperTint", gaplessPaperTint.ToString());
					// printerInfoXml is null when the job has no PrinterInformation node; it is
					// passed to WriteRaw as is.
					xmlTextWriterString.WriteRaw(printerInfoXml);
					xmlTextWriterString.WriteEndElement();
					xmlTextWriterString.WriteEndDocument();
					objectInfo = xmlTextWriterString.GetXml();
					xmlTextWriterString.Close();
				}
			}
			catch (XmlException ex)
			{
				// Only XmlException is turned into a result; other exceptions reach the caller.
				result = QuarorioResultFactory.GetErrorFromException(ex);
				return result;
			}
			result = QuarorioResultFactory.GetSuccess();
			return result;
		}

		/// <summary>
		/// Reads ObjectInfo back. assembly and type come from child elements here, not attributes,
		/// because MakObjectInfoXml wrote them as elements. Empty or unparsable input gives an
		/// error result.
		/// </summary>
		private static IQuarorioResult GetJobObjectInfoFromXml(string objectInfoXml, out string assembly, out string type, out string printerInfoXml, out bool gaplessPaperTint)
		{
			assembly = string.Empty;
			type = string.Empty;
			printerInfoXml = string.Empty;
			gaplessPaperTint = false;
			if (string.IsNullOrEmpty(objectInfoXml))
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Type assembly string"));
			}
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(objectInfoXml);
				assembly = XmlTool.ReadXmlNode(xmlDocument.DocumentElement, "assembly");
				type = XmlTool.ReadXmlNode(xmlDocument.DocumentElement, "type");
				gaplessPaperTint = XmlTool.ReadXmlNodeBool(xmlDocument.DocumentElement, "GaplessPaperTint", false);
				// The same root-child lookup as when writing, so the printer block is found under
				// JobObjectInfo.
				printerInfoXml = JobDbUtil.ExtractInfoAboutInstalledPrinter(xmlDocument.DocumentElement);
			}
			catch (XmlException ex)
			{
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Parses a whole job XML string; LoadXml throws on malformed input. printerInfoXml stays
		/// null when the root has no PrinterInformation child.
		/// </summary>
		internal static void ExtractInfoAboutInstalledPrinter(string jobXml, out string printerInfoXml)
		{
			printerInfoXml = null;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(jobXml);
			XmlNode xmlNode = XmlTool.SelectSingleNode(xmlDocument.DocumentElement, "/*/" + JobDbUtil._printerInformationNodeName);
			if (xmlNode != null)
			{
				printerInfoXml = xmlNode.OuterXml;
			}
		}

		/// <summary>
		/// Same lookup on an already-parsed document; it returns null when the node is missing.
		/// </summary>
		internal static string ExtractInfoAboutInstalledPrinter(XmlElement documentElement)
		{
			return XmlTool.SelectSingleNode(documentElement, "/*/" + JobDbUtil._printerInformationNodeName)?.OuterXml;
		}

		/// <summary>
		/// Expects printerInfoXml to have PrinterInformation as its root, because the paths start
		/// at the document root, for example "/PrinterInformation/PrinterName".
		/// </summary>
		internal static void ExtractPrinterNameAndType(string printerInfoXml, out string printerName, out string printerType)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(printerInfoXml);
			printerName = XmlTool.SelectSingleNode(xmlDocument.DocumentElement, string.Concat(new string[]
			{
				"/",
				JobDbUtil._printerInformationNodeName,
				"/",
				JobDbUtil._printerNameNodeName
			})).InnerText;
			printerType = XmlTool.SelectSingleNode(xmlDocument.DocumentElement, string.Concat(new string[]
			{
				"/",
				JobDbUtil._printerInformationNodeName,
				"/",
				JobDbUtil._printerTypeNodeName
			})).InnerText;
		}

		/// <summary>
		/// Node names shared by the printer-information lookups above; they are used to build the
		/// XPath strings.
		/// </summary>
		protected static string _printerInformationNodeName = "PrinterInformation";

		protected static string _printerNameNodeName = "PrinterName";

		protected static string _printerTypeNodeName = "PrinterType";

		/// <summary>
		/// A flat copy of one job: scalar fields taken from IJob plus XML fragments cut out of the
		/// job XML. WriteJob reads it to fill the Job and JobState columns.
		/// </summary>
		private class JobDbModel
		{
			/// <summary>
			/// Side jobs are fetched first. If that fails, no other field is filled and its result
			/// is returned. Later failures leave the model partly filled.
			/// </summary>
			public IQuarorioResult Fill(string jobXml, IJob iJob)
			{
				this.SideJobs = new List<ISideJob>();
				IQuarorioResult result;
				// SideJobs is passed by ref, so GetSideJobs can fill the list created above or
				// replace it.
				if ((result = JobTreeAccessorFactory.CreateJobTreeAccessor().GetSideJobs(iJob, ref this.SideJobs)).Succeeded)
				{
					this.ID = iJob.ID;
					// Example of the stored area: a 210.456 by 297 layout gives 62505.432, rounded
					// to 62505.43.
					this.UsedMediaSize = iJob.Layout.OrgHeight * iJob.Layout.OrgWidth;
					this.UsedMediaSize = Rounder.Round(this.UsedMediaSize, 2);
					this.Name = iJob.Name;
					this.Printer = iJob.Printer;
					this.PaperSizeID = iJob.PaperSizeID;
					this.Copies = iJob.Copies;
					this.Priority = iJob.Priority;
					this.PaperTintSimulation = iJob.PaperTintSimulation;
					this.AutoPlacement = iJob.AutoPlacement;
					this.AutoFinish = iJob.AutoFinish;
					this.Comment = iJob.Comment;
					this.Created = iJob.Created;
					this.NestingTemplateID = iJob.NestingTemplateID;
					this.WorkflowPagesSubset = iJob.WorkflowPagesSubset;
					this.IsExported = iJob.IsExported;
					this.ImportPath = iJob.ImportPath;
					this.ReadOnlyImport = iJob.ReadOnlyImport;
					this.IsImported = iJob.IsImported;
					this.IsEmbedded = iJob.IsEmbedded;
					this.ContextID = iJob.ContextID;
					this.Purpose = iJob.Purpose;
					this.JobStatusEmailSettingsXml = iJob.JobStatusEmailSettingsXml;
					this.JobType = iJob.JobType;
					this.LastPrinted = iJob.LastPrinted;
					this.Message = iJob.Message;
					this.State = iJob.State;
					this.WaitForUserActionState = iJob.WaitForUserActionState;
					// Layout, ColorProcessCalibration, PaperSettings and SpotSets are required and
					// the model fails without them. LayerJobs is optional and stored as an empty
					// string.
					XmlDocument xmlDocumentFromString = XmlUtil.GetXmlDocumentFromString(jobXml);
					XmlNode layoutNode;
					if ((layoutNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "Layout")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job layout"));
					}
					// OuterXml keeps the Layout element itself, so ReadJob can paste it back
					// unchanged.
					this.LayoutXml = layoutNode.OuterXml;
					XmlNode colorProcessNode;
					if ((colorProcessNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "ColorProcessCalibration")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job color process"));
					}
					this.CpXml = colorProcessNode.OuterXml;
					XmlNode paperSettingsNode;
					if ((paperSettingsNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "PaperSettings")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("PaperSettings"));
					}
					this.PaperSettingsXml = paperSettingsNode.OuterXml;
					XmlNode layerJobsNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "LayerJobs");
					this.LayerJobsXml = ((layerJobsNode == null) ? string.Empty : layerJobsNode.OuterXml);
					// ObjectInfo is built from the same root, so it carries the root's assembly
					// and type attributes.
					if (!(result = JobDbUtil.MakObjectInfoXml(xmlDocumentFromString.DocumentElement, out this.ObjectInfo)).Succeeded)
					{
						return result;
					}
					// This also guards the write: an empty ObjectInfo would make ReadJob fail
					// later.
					if (string.IsNullOrEmpty(this.ObjectInfo))
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
					}
					XmlNode spotSetsNode;
					if ((spotSetsNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "SpotSets")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job spot DB xml"));
					}
					this.SpotDbXml = spotSetsNode.OuterXml;
				}
				return result;
			}

			public bool HasSideJobs
			{
				get
				{
					// This throws if Fill has not run, because SideJobs is first set there.
					return this.SideJobs.Count > 0;
				}
			}

			public Guid ID;

			public string LayoutXml;

			/// <summary>
			/// Layout height times width, rounded to two decimals in Fill.
			/// </summary>
			public double UsedMediaSize;

			public string Name;

			public Guid Printer;

			public Guid PaperSizeID;

			public int Copies;

			public int Priority;

			public bool PaperTintSimulation;

			public bool AutoPlacement;

			public bool AutoFinish;

			public string Comment;

			/// <summary>
			/// Serialized JobObjectInfo document from MakObjectInfoXml, stored in the ObjectInfo
			/// column.
			/// </summary>
			public string ObjectInfo;

			public DateTime Created;

			/// <summary>
			/// The SpotSets element, stored in the SpotDbXml column.
			/// </summary>
			public string SpotDbXml;

			public Guid NestingTemplateID;

			public Subset WorkflowPagesSubset;

			public bool IsExported;

			public string ImportPath;

			public bool ReadOnlyImport;

			public bool IsImported;

			public bool IsEmbedded;

			public Guid ContextID;

			public PrintJobPurpose Purpose;

			public string JobStatusEmailSettingsXml;

			public JobType JobType;

			/// <summary>
			/// DateTime.MinValue here is written as NULL by WriteJob.
			/// </summary>
			public DateTime LastPrinted;

			/// <summary>
			/// The ColorProcessCalibration element, stored in the ColorProcessXml column.
			/// </summary>
			public string CpXml;

			public string PaperSettingsXml;

			/// <summary>
			/// Empty when the job has no LayerJobs node; ReadJob then writes nothing for it.
			/// </summary>
			public string LayerJobsXml;

			/// <summary>
			/// Stored in JobState.Message after truncation.
			/// </summary>
			public string Message;

			/// <summary>
			/// Written to JobState only when WriteJob inserts the state row.
			/// </summary>
			public PrintStatus State;

			public WaitForUserActionUseCase WaitForUserActionState;

			/// <summary>
			/// Side jobs fetched in Fill; HasSideJobs and UpdateOrInsertSideJob read this list.
			/// </summary>
			public IList<ISideJob> SideJobs;
		}
	}
}
