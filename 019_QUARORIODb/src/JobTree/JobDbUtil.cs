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
	[Log("Job")]
	public class JobDbUtil : TraceBase<JobDbUtil>
	{
		public static void GetState(IDbReadonly selector, Guid jobID, out PrintStatus state, ref string stateMessage)
		{
			state = JobDbUtil.GetCurrentJobState(selector, jobID, ref stateMessage);
		}

		public static PrintStatus GetState(IDbReadonly selector, Guid jobID)
		{
			string text = string.Empty;
			return JobDbUtil.GetCurrentJobState(selector, jobID, ref text);
		}

		public static IQuarorioResult WriteJob(IDbModify accessor, string jobXml, IJob job, out bool isJobInserted)
		{
			isJobInserted = false;
			if (accessor == null)
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No accessorl"));
			if (job == null || string.IsNullOrEmpty(jobXml))
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No job"));
			JobDbUtil.JobDbModel jobDbModel = new JobDbUtil.JobDbModel();
			IQuarorioResult result = jobDbModel.Fill(jobXml, job);
			if (!result.Succeeded)
				return result;
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobDbModel.ID, Comparasion.equal, true);
			gmgtable.AddStringColumn("LayoutXml", jobDbModel.LayoutXml);
			gmgtable.AddDoubleColumn("UsedMediaSize", jobDbModel.UsedMediaSize);
			if (!string.IsNullOrEmpty(jobDbModel.Name))
			{
				gmgtable.AddStringColumn("Name", jobDbModel.Name);
			}
			gmgtable.AddStringColumn("Printer", jobDbModel.Printer);
			gmgtable.AddStringColumn("PaperSize", jobDbModel.PaperSizeID);
			gmgtable.AddStringColumn("Copies", jobDbModel.Copies);
			gmgtable.AddStringColumn("Priority", jobDbModel.Priority);
			gmgtable.AddStringColumn("PaperTintSimulation", jobDbModel.PaperTintSimulation);
			gmgtable.AddStringColumn("AutoPlacement", jobDbModel.AutoPlacement);
			gmgtable.AddStringColumn("AutoFinish", jobDbModel.AutoFinish);
			gmgtable.AddStringColumn("Comment", jobDbModel.Comment);
			gmgtable.AddStringColumn("ObjectInfo", jobDbModel.ObjectInfo);
			gmgtable.AddDateTimeColumn("Created", jobDbModel.Created);
			gmgtable.AddStringColumn("SpotDbXml", jobDbModel.SpotDbXml);
			gmgtable.AddStringColumn("NestingTemplateID", jobDbModel.NestingTemplateID);
			gmgtable.AddStringColumn("WorkflowPagesSubset", (int)jobDbModel.WorkflowPagesSubset);
			gmgtable.AddStringColumn("IsExported", jobDbModel.IsExported);
			gmgtable.AddStringColumn("ImportPath", jobDbModel.ImportPath);
			gmgtable.AddStringColumn("ReadOnlyImport", jobDbModel.ReadOnlyImport);
			gmgtable.AddStringColumn("IsImported", jobDbModel.IsImported);
			gmgtable.AddStringColumn("IsEmbedded", jobDbModel.IsEmbedded);
			gmgtable.AddStringColumn("ContextID", jobDbModel.ContextID);
			gmgtable.AddStringColumn("Purpose", jobDbModel.Purpose.ToString());
			gmgtable.AddStringColumn("JobStatusEmailSettingsXml", jobDbModel.JobStatusEmailSettingsXml);
			gmgtable.AddStringColumn("JobType", jobDbModel.JobType);
			if (jobDbModel.LastPrinted == DateTime.MinValue)
			{
				gmgtable.AddDateTimeColumn("LastPrinted", null);
			}
			else
			{
				gmgtable.AddDateTimeColumn("LastPrinted", jobDbModel.LastPrinted);
			}
			gmgtable.AddStringColumn("ColorProcessXml", jobDbModel.CpXml);
			gmgtable.AddStringColumn("PaperSettingsXml", jobDbModel.PaperSettingsXml);
			gmgtable.AddStringColumn("LayerJobsXml", jobDbModel.LayerJobsXml);
			// Update first and insert only on 0 rows, so one call both edits and creates. -1 means
			// the update failed and aborts before any insert.
			int num = accessor.Update(gmgtable);
			if (num == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Color process"));
			if (num == 0)
			{
				isJobInserted = true;
				string text;
				// Serial numbers are taken only for new jobs, 4 digits wide. The same number also
				// forms the default name, for example "Job_0042".
				if (!JobDbUtil.GetNextUniqueID(accessor, 4, out text))
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Could not evaluate next sequence value"));
				}
				if (string.IsNullOrEmpty(jobDbModel.Name))
				{
					jobDbModel.Name = "Job_" + text;
					gmgtable.AddStringColumn("Name", jobDbModel.Name);
				}
				else if (jobDbModel.Purpose != PrintJobPurpose.VirtualProof && JobDbUtil.IsJobNameInUse(accessor, jobDbModel.Name))
				{
					string text2 = jobDbModel.Name;
					if (!text2.StartsWith(Resources.Dialogs_Image_CopyOf))
					{
						text2 = Resources.Dialogs_Image_CopyOf + " " + text2;
						if (JobDbUtil.IsJobNameInUse(accessor, text2))
						{
							text2 = JobDbUtil.AddNumberSuffix(accessor, text2);
						}
					}
					else
					{
						// This strips a trailing one-digit suffix such as " [3]" before
						// renumbering, so "Copy of X [3]" becomes "Copy of X [1]" or the next free
						// number rather than "Copy of X [3] [1]". A suffix of two or more digits
						// is kept and a new one is appended. A name shorter than 4 characters here
						// would throw.
						if (text2[text2.Length - 1] == ']' && text2[text2.Length - 3] == '[' && text2[text2.Length - 4] == ' ')
						{
							text2 = text2.Remove(text2.Length - 4, 4);
						}
						text2 = JobDbUtil.AddNumberSuffix(accessor, text2);
					}
					jobDbModel.Name = text2;
					gmgtable.ChangeColumnValue("Name", jobDbModel.Name);
				}
				gmgtable.AddStringColumn("SerialNr", text);
				gmgtable.AddStringColumn("ID", jobDbModel.ID);
				num = accessor.Insert(gmgtable);
				if (num <= 0)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
				}
			}
			QUARORIOTable gmgtable2 = new QUARORIOTable("JobState");
			gmgtable2.AddGuidCondition("Job", jobDbModel.ID, Comparasion.equal, true);
			gmgtable2.AddStringColumn("Message", DbUtil.TruncateLongMessage(jobDbModel.Message));
			// A job row that was just inserted has no state row yet, so the update is skipped and
			// 0 forces the insert branch.
			num = (isJobInserted ? 0 : accessor.Update(gmgtable2));
			if (num == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Color process"));
			if (num == 0)
			{
				gmgtable2.AddStringColumn("ID", Guid.NewGuid());
				gmgtable2.AddStringColumn("Job", jobDbModel.ID);
				gmgtable2.AddStringColumn("State", jobDbModel.State);
				gmgtable2.AddStringColumn("WaitForUserActionState", jobDbModel.WaitForUserActionState);
				// New state rows always start with the job not on hold, and State and
				// WaitForUserActionState are set only on insert. Later saves through this method
				// update only Message.
				gmgtable2.AddStringColumn("PutJobOnHold", false);
				num = accessor.Insert(gmgtable2);
				if (num <= 0)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
				}
			}
			// On an update, side jobs are always synced, so rows are rewritten, or all deleted
			// when the job now has none. A new job with no side jobs has nothing to remove.
			if (!isJobInserted || jobDbModel.HasSideJobs)
			{
				result = JobDbUtil.UpdateOrInsertSideJob(accessor, jobDbModel);
				if (!result.Succeeded)
				{
					return result;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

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
				QUARORIOTable gmgtable = new QUARORIOTable("SideJob");
				gmgtable.AddGuidCondition("MainJobID", model.ID, Comparasion.equal, true);
				accessor.Delete(gmgtable);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		private static string AddNumberSuffix(IDbModify accessor, string jobName)
		{
			// Suffixes are tried from 1 upward until the name is free, so the lowest unused number
			// wins. Each try costs a query.
			int num = 1;
			while (JobDbUtil.IsJobNameInUse(accessor, jobName + " [" + num.ToString() + "]"))
			{
				num++;
			}
			jobName = jobName + " [" + num.ToString() + "]";
			return jobName;
		}

		public static IQuarorioResult GetJobPropertiesForTheCheck(IDbReadonly selector, Guid printerID, out Guid jobID, out string putOnHold, out string waitForUserActionState)
		{
			jobID = Guid.Empty;
			putOnHold = string.Empty;
			waitForUserActionState = string.Empty;
			// This picks the next ready job for a printer: lowest Priority first, then oldest
			// Created, then lowest SerialNr. Only the first row is used. When no row matches, the
			// call succeeds and jobID stays Guid.Empty.
			SelectTable selectTable = new SelectTable("JobState");
			SelectTable selectTable2 = new SelectTable("Job");
			selectTable2.AddStringColumn("ID");
			selectTable.AddJoin(SelectTable.JoinSolutionType.Inner, selectTable.TableName, "Job", selectTable2);
			selectTable.AddJoinGuidCondition("Printer", printerID, Comparasion.equal, true, selectTable2);
			selectTable.AddStringCondition("State", PrintStatus.Ready.ToString(), Comparasion.equal, true);
			selectTable.AddJoinSortingColumn("Priority", true, selectTable2);
			selectTable.AddJoinSortingColumn("Created", true, selectTable2);
			selectTable.AddJoinSortingColumn("SerialNr", true, selectTable2);
			selectTable.AddStringColumn("Job");
			selectTable.AddStringColumn("WaitForUserActionState");
			selectTable.AddStringColumn("PutJobOnHold");
			DataSet dataSet = selector.Select(selectTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid job"));
			}
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				return QuarorioResultFactory.GetSuccess();
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			jobID = idbField2Model.Cast<Guid>(dataSet.Tables[0].Rows[0]["Job"]);
			putOnHold = idbField2Model.Cast<string>(dataSet.Tables[0].Rows[0]["PutJobOnHold"]);
			waitForUserActionState = idbField2Model.Cast<string>(dataSet.Tables[0].Rows[0]["WaitForUserActionState"]);
			return QuarorioResultFactory.GetSuccess();
		}

		public static string GetImportPath(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("ImportPath");
			DataSet dataSet = selector.Select(gmgtable);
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

		public static IQuarorioResult ReadJob(IDbReadonly selector, DbUnit unitHlp, Guid jobID, out IJob job)
		{
			job = null;
			string text;
			IQuarorioResult result = JobDbUtil.ReadJob(selector, unitHlp, jobID, false, out text);
			if (result.IsError)
			{
				return result;
			}
			return JobTreeAccessorFactory.CreateJobTreeAccessor().CreateJob(text, out job);
		}

		public static IQuarorioResult ReadJob(IDbReadonly selector, DbUnit unitHlp, Guid jobID, bool readFrameIDs, out string jobXml)
		{
			string WithFallback(string value, string fallback)
			{
				if (!string.IsNullOrEmpty(value))
				{
					return value;
				}
				return fallback;
			}
			jobXml = string.Empty;
			SelectTable selectTable = new SelectTable("JobState");
			SelectTable selectTable2 = new SelectTable("Job");
			selectTable2.AddStringColumn("ID");
			selectTable.AddJoin(SelectTable.JoinSolutionType.Inner, selectTable.TableName, "Job", selectTable2);
			selectTable.AddNumericColumn("LastUpdate");
			selectTable.AddStringColumn("WaitForUserActionState");
			selectTable.AddStringColumn("Message");
			selectTable.AddStringColumn("State");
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
			selectTable.AddJoinGuidCondition("ID", jobID, Comparasion.equal, false, selectTable2);
			DataSet dataSet = selector.Select(selectTable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t read job"));
			}
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				return QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			string text;
			string text2;
			string text3;
			bool flag;
			// ObjectInfo supplies the assembly and type attributes the job is created from, the
			// GaplessPaperTint flag and the printer information block. A missing or broken
			// ObjectInfo fails the whole read.
			IQuarorioResult result = JobDbUtil.GetJobObjectInfoFromXml(idbField2Model.Cast<string>(dataRow["ObjectInfo"]), out text, out text2, out text3, out flag);
			if (!result.Succeeded)
			{
				return result;
			}
			XmlTextWriterString writer = new XmlTextWriterString();

			void WriteElementStringIfNotNull(string elementName, string value)
			{
				if (value != null)
				{
					writer.WriteElementString(elementName, value);
				}
			}
			writer.WriteStartElement("Job");
			writer.WriteAttributeString("assembly", text);
			writer.WriteAttributeString("type", text2);
			writer.WriteElementString("ID", jobID.ToString());
			// Layout, colour process, paper settings and spot XML are stored as finished fragments
			// and pasted in raw. Their content must be well-formed, because the writer does not
			// check it.
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["LayoutXml"]));
			WriteElementStringIfNotNull("Name", idbField2Model.Cast<string>(dataRow["Name"]));
			WriteElementStringIfNotNull("SerialNumber", idbField2Model.Cast<string>(dataRow["SerialNr"]));
			writer.WriteElementString("Printer", idbField2Model.Cast<Guid>(dataRow["Printer"]).ToString());
			writer.WriteElementString("PaperSizeID", idbField2Model.Cast<Guid>(dataRow["PaperSize"]).ToString());
			writer.WriteElementString("Copies", idbField2Model.Cast<int>(dataRow["Copies"]).ToString());
			writer.WriteElementString("Priority", idbField2Model.Cast<int>(dataRow["Priority"]).ToString());
			writer.WriteElementString("PaperTintSimulation", idbField2Model.Cast<bool>(dataRow["PaperTintSimulation"]).ToString().ToLower());
			writer.WriteElementString("GaplessPaperTint", flag.ToString().ToLower());
			writer.WriteElementString("AutoPlacement", idbField2Model.Cast<bool>(dataRow["AutoPlacement"]).ToString().ToLower());
			writer.WriteElementString("AutoFinish", idbField2Model.Cast<bool>(dataRow["AutoFinish"]).ToString().ToLower());
			writer.WriteElementString("JobType", idbField2Model.Cast<JobType?>(dataRow["JobType"]).GetValueOrDefault().ToString());
			WriteElementStringIfNotNull("JobStatusEmailSettingsXml", idbField2Model.Cast<string>(dataRow["JobStatusEmailSettingsXml"]));
			WriteElementStringIfNotNull("Message", idbField2Model.Cast<string>(dataRow["Message"]));
			WriteElementStringIfNotNull("Comment", idbField2Model.Cast<string>(dataRow["Comment"]));
			writer.WriteElementString("State", idbField2Model.Cast<string>(dataRow["State"]));
			DateTime dateTime = idbField2Model.Cast<DateTime>(dataRow["Created"]);
			writer.WriteElementString("Created", XmlConvert.ToString(dateTime, XmlDateTimeSerializationMode.Utc));
			DateTime? num = idbField2Model.Cast<DateTime?>(dataRow["LastPrinted"]);
			if (num != null)
			{
				writer.WriteElementString("LastPrinted", XmlConvert.ToString(num.Value, XmlDateTimeSerializationMode.Utc));
			}
			string text4 = idbField2Model.Cast<string>(dataRow["IsImported"]);
			bool flag2 = false;
			// Empty or null flags read as "false". Boolean strings are lower-cased to match the
			// XML boolean form.
			string text5 = WithFallback(text4, flag2.ToString());
			writer.WriteElementString("IsImported", text5.ToLower());
			string text6 = idbField2Model.Cast<string>(dataRow["IsEmbedded"]);
			flag2 = false;
			string text7 = WithFallback(text6, flag2.ToString());
			writer.WriteElementString("IsEmbedded", text7.ToLower());
			Guid? num2 = idbField2Model.Cast<Guid?>(dataRow["ContextID"]);
			Guid guid = (num2 == null) ? Guid.Empty : num2.GetValueOrDefault();
			writer.WriteElementString("ContextID", guid.ToString());
			string text8 = idbField2Model.Cast<string>(dataRow["Purpose"]);
			if (!string.IsNullOrEmpty(text8))
			{
				writer.WriteElementString("Purpose", text8);
			}
			writer.WriteElementString("LastUpdate", idbField2Model.Cast<long>(dataRow["LastUpdate"]).ToString());
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["ColorProcessXml"]));
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["PaperSettingsXml"]));
			writer.WriteRaw(idbField2Model.Cast<string>(dataRow["SpotDbXml"]));
			string text9 = idbField2Model.Cast<string>(dataRow["LayerJobsXml"]);
			if (!string.IsNullOrEmpty(text9))
			{
				writer.WriteRaw(text9);
			}
			writer.WriteElementString("NestingTemplateID", idbField2Model.Cast<Guid>(dataRow["NestingTemplateID"]).ToString());
			int? num3 = idbField2Model.Cast<int?>(dataRow["WorkflowPagesSubset"]);
			// A null WorkflowPagesSubset is read as enum value 0.
			Subset subset = (Subset)(num3 ?? 0);
			writer.WriteElementString("WorkflowPagesSubset", subset.ToString());
			string text10 = idbField2Model.Cast<string>(dataRow["IsExported"]);
			flag2 = false;
			string text11 = WithFallback(text10, flag2.ToString());
			writer.WriteElementString("IsExported", text11.ToLower());
			writer.WriteElementString("ImportPath", idbField2Model.Cast<string>(dataRow["ImportPath"])?.TrimEnd(default(char[])) ?? string.Empty);
			writer.WriteElementString("ReadOnlyImport", idbField2Model.Cast<bool>(dataRow["ReadOnlyImport"]).ToString().ToLower());
			writer.WriteElementString("WaitForUserActionState", idbField2Model.Cast<string>(dataRow["WaitForUserActionState"]));
			writer.WriteRaw(text3);
			string text12 = null;
			if (readFrameIDs)
			{
				result = JobDbUtil.GetImageIds(selector, jobID, out text12);
				if (!result.Succeeded)
				{
					return result;
				}
				if (!string.IsNullOrEmpty(text12))
				{
					writer.WriteRaw(text12);
				}
			}
			writer.WriteEndElement();
			jobXml = writer.GetXml();
			string text13 = string.Empty;
			// Side jobs are added before the closing Job tag after the main element is done.
			// Errors from reading them are not checked here.
			SideJobDbUtil.ReadSideJobs(selector, jobID, ref text13);
			if (!string.IsNullOrEmpty(text13))
			{
				jobXml = jobXml.Insert(jobXml.LastIndexOf("</Job>"), text13);
			}
			// Stored layouts can be in a different length unit than the database's current one. In
			// that case the job is rebuilt, converted and serialised again. The frame ID block is
			// then added again, because the rebuilt XML does not carry it.
			if (!UnitUtils.IsDBUnitMismatchInLayout(selector, idbField2Model.Cast<string>(dataRow["LayoutXml"])))
			{
				writer.Close();
				return QuarorioResultFactory.GetSuccess();
			}
			IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
			IJob job;
			result = jobTreeAccessor.CreateJob(jobXml, out job);
			if (!result.Succeeded)
			{
				return result;
			}
			LengthUnit lengthUnit;
			Dictionary<LengthUnit, Guid> dictionary;
			result = UnitUtils.GetUnit(selector, unitHlp, out lengthUnit, out dictionary);
			if (!result.Succeeded)
			{
				return result;
			}
			result = jobTreeAccessor.ChangeUnit(UnitUtils.GetScreenSizeUnit(selector), lengthUnit, dictionary, job);
			if (!result.Succeeded)
			{
				return result;
			}
			result = jobTreeAccessor.GetJobXml(job, out jobXml);
			if (!result.Succeeded)
			{
				return result;
			}
			if (string.IsNullOrEmpty(jobXml))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No job xml"));
			}
			if (!string.IsNullOrEmpty(text12))
			{
				jobXml = jobXml.Insert(jobXml.LastIndexOf("</Job>"), text12);
			}
			writer.Close();
			return QuarorioResultFactory.GetSuccess();
		}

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
			QUARORIOTable gmgtable = new QUARORIOTable("JobState");
			gmgtable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			int num = accessor.Delete(gmgtable);
			if (num == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete job state"));
			// Missing state or job rows give only a warning, so deleting a half-stored job still
			// succeeds.
			if (num == 0)
				result = QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			QUARORIOTable gmgtable2 = new QUARORIOTable("SideJob");
			gmgtable2.AddGuidCondition("MainJobID", jobID, Comparasion.equal, true);
			if (accessor.Delete(gmgtable2) < 0)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete side job"));
			QUARORIOTable gmgtable3 = new QUARORIOTable("Job");
			gmgtable3.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			int num2 = accessor.Delete(gmgtable3);
			if (num2 == -1)
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t delete job"));
			if (num2 == 0)
				result = QuarorioResultFactory.GetWarningFromException(new ArgumentException());
			return result;
		}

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
				long num = accessor.Adaption.FieldCast.Item1.Cast<long>(dataSet.Tables[0].Rows[0][0]);
				if (accessor.Delete(new ValueTuple<string, IEnumerable<DbParameter>>("DELETE FROM [FrameJobSequencer]", null)) < 0)
				{
					return false;
				}
				id = num.ToString();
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
			imageCount = 0;
			int num = 0;
			QUARORIOTable gmgtable = new QUARORIOTable("Frame");
			gmgtable.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("ImageDefXml");
			DataSet dataSet = selector.Select(gmgtable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select frame"));
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			foreach (object obj in dataSet.Tables[0].Rows)
			{
				DataRow dataRow = (DataRow)obj;
				if (!string.IsNullOrEmpty(idbField2Model.Cast<string>(dataRow["ImageDefXml"])))
				{
					num++;
				}
			}
			imageCount = num;
			return QuarorioResultFactory.GetSuccess();
		}

		public static int GetJobPriority(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("Priority");
			DataSet dataSet = selector.Select(gmgtable);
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

		public static bool IsJobNameInUse(IDbReadonly selector, string jobName)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddStringCondition("Name", jobName, Comparasion.equal, true);
			gmgtable.AddStringColumn("Priority");
			DataSet dataSet = selector.Select(gmgtable);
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

		public static IQuarorioResult WriteJobPriority(IDbModify accessor, Guid jobID, int priority)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("Priority", priority);
			if (accessor.Update(gmgtable) <= 0)
				return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
			return QuarorioResultFactory.GetSuccess();
		}

		public static IQuarorioResult WriteJobName(IDbModify accessor, Guid jobID, string jobName)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("Name", jobName);
			if (accessor.Update(gmgtable) <= 0)
				return QuarorioResultFactory.GetCustomError(Resources.Error_DatabaseError);
			return QuarorioResultFactory.GetSuccess();
		}

		public static JobState ReadJobState(IDbReadonly selector, Guid jobID)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("JobState");
			gmgtable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("Job");
			gmgtable.AddStringColumn("State");
			gmgtable.AddStringColumn("Message");
			gmgtable.AddStringColumn("WaitForUserActionState");
			gmgtable.AddStringColumn("PutJobOnHold");
			gmgtable.AddNumericColumn("LastUpdate");
			DataSet dataSet = selector.Select(gmgtable);
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				return null;
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			JobState jobState = new JobState();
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

		public static List<Guid> GetAllReadyJobIds(IDbReadonly selector)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("JobState");
			gmgtable.AddStringCondition("State", PrintStatus.Ready.ToString(), Comparasion.equal, true);
			gmgtable.AddStringColumn("Job");
			List<Guid> result = null;
			// Returns null both when the select fails and when no job is ready. Callers cannot
			// tell these apart.
			if (!selector.Select(gmgtable, delegate(DbDataReader reader)
			{
				int ordinal = reader.GetOrdinal("Job");
				while (reader.Read())
				{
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

		public static IQuarorioResult WriteJobState(IDbModify accessor, JobState readenState, PrintStatus state, int waitForUserActionUseCase, bool? putJobOnHold, string message, ref long lastID)
		{
			bool value;
			if (putJobOnHold == null)
			{
				// A null putJobOnHold keeps the stored flag. Anything not parseable as true counts
				// as false.
				putJobOnHold = new bool?(bool.TryParse(readenState.PutJobOnHold, out value) && value);
			}
			string text;
			// Undefined use-case numbers, such as a sentinel, keep the stored wait state. If that
			// does not parse either, SYSTEM_IS_IDLE is used.
			if (Enum.IsDefined(typeof(WaitForUserActionUseCase), waitForUserActionUseCase))
			{
				WaitForUserActionUseCase waitForUserActionUseCase2 = (WaitForUserActionUseCase)waitForUserActionUseCase;
				text = waitForUserActionUseCase2.ToString();
			}
			else
			{
				WaitForUserActionUseCase waitForUserActionUseCase3;
				if (!Enum.TryParse<WaitForUserActionUseCase>(readenState.WaitForUserActionState, true, out waitForUserActionUseCase3))
				{
					waitForUserActionUseCase3 = WaitForUserActionUseCase.SYSTEM_IS_IDLE;
				}
				text = waitForUserActionUseCase3.ToString();
			}
			// The row is written only when state or message changed, or when the job waits for a
			// user and the wait reason changed. Otherwise the stored LastUpdate is passed back
			// through lastID with no write.
			if (state != readenState.State || message != readenState.Message || (state == PrintStatus.NeedUserAction && !(readenState.WaitForUserActionState == text)))
			{
				bool flag = false;
				// For end states (FinishedOk, FinishedWarning, None, CouldntProcess, Broken) a
				// caller-supplied lastID works as an optimistic check. If it differs from the
				// stored LastUpdate the write is refused. If it matches it is bumped and stored,
				// so a second writer holding the old value fails. Example: stored 7 and lastID 7
				// give a write of 8, and a later call with 7 is rejected.
				if (state == PrintStatus.FinishedOk || state == PrintStatus.FinishedWarning || state == PrintStatus.None || state == PrintStatus.CouldntProcess || state == PrintStatus.Broken)
				{
					if (lastID != -1L)
					{
						if (lastID != readenState.LastUpdate)
						{
							return QuarorioResultFactory.GetCustomError("Could not execute method");
						}
						lastID += 1L;
						flag = true;
					}
					else
					{
						lastID = readenState.LastUpdate;
					}
				}
				else
				{
					lastID = readenState.LastUpdate;
				}
				QUARORIOTable gmgtable = new QUARORIOTable("JobState");
				gmgtable.AddGuidCondition("Job", readenState.JobID, Comparasion.equal, true);
				gmgtable.AddStringColumn("State", state.ToString());
				gmgtable.AddStringColumn("Message", DbUtil.TruncateLongMessage(message));
				gmgtable.AddStringColumn("WaitForUserActionState", text);
				gmgtable.AddStringColumn("PutJobOnHold", putJobOnHold.ToString());
				if (flag)
				{
					gmgtable.AddLongColumn("LastUpdate", lastID);
				}
				TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Concat(new string[]
				{
					"WriteJobState: ",
					readenState.JobID.ToString(),
					" ",
					state.ToString(),
					" ",
					text,
					" ",
					putJobOnHold.ToString()
				}));
				if (accessor.Update(gmgtable) < 0)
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

		public static PrintStatus GetCurrentJobState(IDbReadonly selector, Guid jobID, ref string stateMessage)
		{
			PrintStatus result = PrintStatus.None;
			QUARORIOTable gmgtable = new QUARORIOTable("JobState");
			gmgtable.AddGuidCondition("Job", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("State");
			gmgtable.AddStringColumn("Message");
			DataSet dataSet = selector.Select(gmgtable);
			if (dataSet == null)
			{
				TraceBase<JobDbUtil>.StaticTrace(TraceLevels.Verbose, string.Format("{0}: {1}: {2}", "JobDbUtil", "GetCurrentJobState", "Variable ds is null."));
				return result;
			}
			if (dataSet.Tables[0].Rows.Count != 0)
			{
				IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
				DataRow dataRow = dataSet.Tables[0].Rows[0];
				try
				{
					// A state value that cannot be cast is logged and read as None.
					PrintStatus? num = idbField2Model.Cast<PrintStatus?>(dataRow["State"]);
					result = ((num == null) ? result : num.GetValueOrDefault());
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

		public static bool UpdateLastPrinted(IDbModify accessor, Guid jobID)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddDateTimeColumn("LastPrinted", DateTime.Now);
			return accessor.Update(gmgtable) > 0;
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
					List<Guid> list = null;
					if (dataSet.Tables[0].Rows.Count != 0)
					{
						list = new List<Guid>();
						foreach (object obj in dataSet.Tables[0].Rows)
						{
							DataRow dataRow = (DataRow)obj;
							try
							{
								list.Add(idbField2Model.Cast<Guid>(dataRow["ID"]));
							}
							catch (Exception)
							{
							}
						}
					}
					result = list;
				}
			}
			catch (Exception)
			{
				result = null;
			}
			return result;
		}

		internal static bool GetJobCopiesParameter(IDbReadonly selector, Guid jobID, out int copies)
		{
			copies = 0;
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("Copies");
			DataSet dataSet = selector.Select(gmgtable);
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				return false;
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			DataRow dataRow = dataSet.Tables[0].Rows[0];
			int? num = idbField2Model.Cast<int?>(dataRow["Copies"]);
			copies = ((num != null) ? num.GetValueOrDefault() : 0);
			return true;
		}

		internal static bool SetJobCopiesParameter(IDbModify accessor, Guid jobID, int copies)
		{
			QUARORIOTable gmgtable = new QUARORIOTable("Job");
			gmgtable.AddGuidCondition("ID", jobID, Comparasion.equal, true);
			gmgtable.AddNumericColumn("Copies", copies);
			return accessor.Update(gmgtable) > 0;
		}

		private static IQuarorioResult GetImageIds(IDbReadonly selector, Guid jobID, out string imageIDs)
		{
			imageIDs = string.Empty;
			QUARORIOTable gmgtable = new QUARORIOTable("Frame");
			gmgtable.AddGuidCondition("JobID", jobID, Comparasion.equal, true);
			gmgtable.AddStringColumn("ID");
			gmgtable.AddStringColumn("FrameXml");
			gmgtable.AddStringColumn("ImageDefXml");
			gmgtable.AddStringColumn("StripXml");
			gmgtable.AddStringColumn("LabelXml");
			DataSet dataSet = selector.Select(gmgtable);
			if (dataSet == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select frame"));
			}
			IDbField2Model idbField2Model = selector.Adaption.FieldCast.Item1;
			IQuarorioResult result;
			using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
			{
				xmlTextWriterString.WriteStartElement("ImageIDs");
				foreach (object obj in dataSet.Tables[0].Rows)
				{
					DataRow dataRow = (DataRow)obj;
					xmlTextWriterString.WriteStartElement("ImageID");
					xmlTextWriterString.WriteElementString("ID", idbField2Model.Cast<Guid>(dataRow["ID"]).ToString());
					FrameType frameType = FrameType.Unknown;
					Guid value = Guid.Empty;
					string text = idbField2Model.Cast<string>(dataRow["FrameXml"]);
					if (!string.IsNullOrEmpty(text))
					{
						try
						{
							XmlDocument xmlDocument = new XmlDocument();
							xmlDocument.LoadXml(text);
							// A frame without a readable WorkflowID gets Guid.Empty. Bad FrameXml
							// is logged and does not fail the list.
							if (!Guid.TryParse(XmlTool.ReadXmlNode(xmlDocument.DocumentElement, "WorkflowID"), out value))
							{
								value = Guid.Empty;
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
					xmlTextWriterString.WriteElementString("WorkflowID", value.ToString());
					xmlTextWriterString.WriteEndElement();
				}
				xmlTextWriterString.WriteEndElement();
				xmlTextWriterString.Close();
				imageIDs = xmlTextWriterString.GetXml();
				result = QuarorioResultFactory.GetSuccess();
			}
			return result;
		}

		private static IQuarorioResult MakObjectInfoXml(XmlElement documentElement, out string objectInfo)
		{
			objectInfo = null;
			IQuarorioResult result;
			try
			{
				string value = JobDbUtil.ExtractInfoAboutInstalledPrinter(documentElement);
				string text = XmlTool.ReadXmlNodeAttribute(documentElement, string.Empty, "assembly");
				string text2 = XmlTool.ReadXmlNodeAttribute(documentElement, string.Empty, "type");
				bool value2 = XmlTool.ReadXmlNodeBool(documentElement, "GaplessPaperTint", false);
				if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2))
				{
					return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Type from assembly"));
				}
				using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
				{
					xmlTextWriterString.WriteStartDocument();
					xmlTextWriterString.WriteStartElement("JobObjectInfo");
					xmlTextWriterString.WriteElementString("assembly", text);
					xmlTextWriterString.WriteElementString("type", text2);
					xmlTextWriterString.WriteElementString("GaplessPaperTint", value2.ToString());
					xmlTextWriterString.WriteRaw(value);
					xmlTextWriterString.WriteEndElement();
					xmlTextWriterString.WriteEndDocument();
					objectInfo = xmlTextWriterString.GetXml();
					xmlTextWriterString.Close();
				}
			}
			catch (XmlException ex)
			{
				result = QuarorioResultFactory.GetErrorFromException(ex);
				return result;
			}
			result = QuarorioResultFactory.GetSuccess();
			return result;
		}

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
				printerInfoXml = JobDbUtil.ExtractInfoAboutInstalledPrinter(xmlDocument.DocumentElement);
			}
			catch (XmlException ex)
			{
				return QuarorioResultFactory.GetErrorFromException(ex);
			}
			return QuarorioResultFactory.GetSuccess();
		}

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

		internal static string ExtractInfoAboutInstalledPrinter(XmlElement documentElement)
		{
			return XmlTool.SelectSingleNode(documentElement, "/*/" + JobDbUtil._printerInformationNodeName)?.OuterXml;
		}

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

		protected static string _printerInformationNodeName = "PrinterInformation";

		protected static string _printerNameNodeName = "PrinterName";

		protected static string _printerTypeNodeName = "PrinterType";

		private class JobDbModel
		{
			public IQuarorioResult Fill(string jobXml, IJob iJob)
			{
				this.SideJobs = new List<ISideJob>();
				IQuarorioResult result;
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
					XmlNode xmlNode;
					if ((xmlNode = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "Layout")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job layout"));
					}
					this.LayoutXml = xmlNode.OuterXml;
					XmlNode xmlNode2;
					if ((xmlNode2 = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "ColorProcessCalibration")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job color process"));
					}
					this.CpXml = xmlNode2.OuterXml;
					XmlNode xmlNode3;
					if ((xmlNode3 = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "PaperSettings")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("PaperSettings"));
					}
					this.PaperSettingsXml = xmlNode3.OuterXml;
					XmlNode xmlNode4 = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "LayerJobs");
					this.LayerJobsXml = ((xmlNode4 == null) ? string.Empty : xmlNode4.OuterXml);
					if (!(result = JobDbUtil.MakObjectInfoXml(xmlDocumentFromString.DocumentElement, out this.ObjectInfo)).Succeeded)
					{
						return result;
					}
					if (string.IsNullOrEmpty(this.ObjectInfo))
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
					}
					XmlNode xmlNode5;
					if ((xmlNode5 = XmlTool.GetXmlNode(xmlDocumentFromString.DocumentElement, "SpotSets")) == null)
					{
						return QuarorioResultFactory.GetErrorFromException(new ArgumentException("Job spot DB xml"));
					}
					this.SpotDbXml = xmlNode5.OuterXml;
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

			public string ObjectInfo;

			public DateTime Created;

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

			public DateTime LastPrinted;

			public string CpXml;

			public string PaperSettingsXml;

			public string LayerJobsXml;

			public string Message;

			public PrintStatus State;

			public WaitForUserActionUseCase WaitForUserActionState;

			public IList<ISideJob> SideJobs;
		}
	}
}
