/*
 * Reads and writes rows of the SideJob table and turns them into XML strings for callers. Writes
 * go through IDbModify. UpdateOrInsertSideJob serializes a side job and its children and tries an
 * update before an insert, while SetSubJobState changes only the State column. Reads go through
 * IDbReadonly: each builds a QUARORIOTable of conditions and columns and converts every field
 * through the adaption's first field cast. ReadSideJobs and ReadSideJobsMain emit a SideJobs
 * element with one SideJob child per row, and ReadCutPreprocessingJob emits the same shape for a
 * single side job after checking the frames of its main job.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db.JobTree
{
    /// <summary>
    /// Static helpers that read and write rows of the SideJob table and render them as XML. Every
    /// method builds its query with QUARORIOTable and reads fields through the adaption's field
    /// cast.
    /// </summary>
    public class SideJobDbUtil
    {
        /// <summary>
        /// Writes the enum name of newState into the State column of the row whose ID matches
        /// sideJobID; no other column is changed.
        /// </summary>
        public static IQuarorioResult SetSubJobState(IDbModify accessor, SideJobStatus newState, Guid sideJobID)
        {
            //--------------------------------------- SideJob-Tabelle
            //ID = pk
            QUARORIOTable sideJobTable = new QUARORIOTable("SideJob");
            sideJobTable.AddGuidCondition("ID", sideJobID, Comparasion.equal);
            sideJobTable.AddStringColumn("State", newState.ToString());
            int resSideJob = accessor.Update(sideJobTable);
            // Only the Error result is treated as a failure, and it is reported as a NotFound
            // warning. A result of zero matched rows falls through to success.
            if (resSideJob == (int)QueryResult.Error)
            {
                return QuarorioResultFactory.GetWarning(QuarorioResultType.NotFound);
            }
            return (QuarorioResultFactory.GetSuccess());
        }

        /// <summary>
        /// Gets current SideJob's state.
        /// </summary>
        /// <returns>SideJobStatus</returns>
        public static SideJobStatus GetCurrentSideJobStatus(IDbReadonly selector, Guid sideJobID)
        {
            // Unknown is returned for a null dataset, no matching row, an empty State value, or a
            // value Enum.Parse cannot match. The parse is case-sensitive, so the stored text must
            // match an enum name exactly.
            SideJobStatus retState = SideJobStatus.Unknown;
			QUARORIOTable quarorioTable = new QUARORIOTable("SideJob");
			quarorioTable.AddGuidCondition("ID", sideJobID, Comparasion.equal);
			quarorioTable.AddStringColumn("State");
			DataSet ds = selector.Select(quarorioTable);
            if (ds==null)
            {
                return retState;
            }

			if (ds.Tables[0].Rows.Count > 0)
            {
                IDbField2Model cast = selector.Adaption.FieldCast.Item1;
                DataRow row = ds.Tables[0].Rows[0];
                // Only the first row is read, which is enough because ID is the primary key.
                string state = cast.Cast<string>(row["State"]);
                if (!string.IsNullOrEmpty(state))
                {
                    try
                    {
                        retState = (SideJobStatus)Enum.Parse(typeof(SideJobStatus), state);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return retState;
        }

        /// <summary>
        /// Gets all sideJobID's of the main job
        /// </summary>
        /// <returns>bool</returns>
        public static bool GetMainJobSideJobIDs(IDbReadonly selector, Guid jobID, out List<Guid> subJobIDs)
        {
            // The list is created before the query, so callers always get a non-null list. On a
            // false result it is empty, or it holds the IDs read before a cast failed.
            subJobIDs = new List<Guid>();
            // Any exception from the query or from a cast is turned into false instead of being
            // passed to the caller.
            try
            {
				QUARORIOTable quarorioTable = new QUARORIOTable("SideJob");
				quarorioTable.AddGuidCondition("MainJobID", jobID, Comparasion.equal);
				quarorioTable.AddStringColumn("ID");
				using (DataSet ds = selector.Select(quarorioTable))
				{
					if (ds == null)
					{
						return false;
					}
					var cast = selector.Adaption.FieldCast.Item1;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        subJobIDs.Add(cast.Cast<Guid>(dr["ID"]));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return (true);
        }

        /// <summary>
        /// Gets XmlString of SideJob's ChildList
        /// </summary>
        /// <returns>Xml-String</returns>
        private static string ExtractChilds(ISideJob cur)
        {
            // Builds a ChildsList element that holds each child's serialized XML in list order.
            // With no children the result is an empty ChildsList element. The string is stored and
            // later embedded raw inside a SideJob element.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            XmlWriter xmlTextWriter = XmlWriter.Create(sb, settings);
            xmlTextWriter.WriteStartElement("ChildsList");
            foreach (IJobElement jobElem in cur.ReadOnlyChildsList)
            {
                string appendXml = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(jobElem);
                // WriteRaw copies the fragment without escaping, so each child's XML stays as
                // markup rather than becoming text.
                xmlTextWriter.WriteRaw(appendXml);
            }
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Updates or inserts a SideJob into SideJob Table
        /// </summary>
        /// <returns>QuarorioResult</returns>
        public static IQuarorioResult UpdateOrInsertSideJob(IDbModify accessor, ISideJob cur)
        {
            //--------------------------------------- SideJob-Tabelle

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            XmlWriter xmlTextWriter = XmlWriter.Create(sb, settings);
            string xml = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(cur);
            // An empty serialization is reported as an error before the database is touched.
            if (string.IsNullOrEmpty(xml))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Serialization"));
            }
            xmlTextWriter.WriteRaw(xml);
            xmlTextWriter.Close();
            string xmlResult = sb.ToString();
            string xmlChilds = ExtractChilds(cur);

            //ID = pk
            QUARORIOTable sideJobTable = new QUARORIOTable("SideJob");
            // ID is set both as a column value and as the update condition, so the same table
            // object serves the update and the insert that may follow it.
            sideJobTable.AddStringColumn("ID", cur.ID);
            sideJobTable.AddGuidCondition("ID", cur.ID, Comparasion.equal);
            sideJobTable.AddStringColumn("MainJobID", cur.MainJobID);
            sideJobTable.AddStringColumn("Purpose", cur.Purpose.ToString());
            sideJobTable.AddNumericColumn("PrintOrder", cur.PrintOrder);
            sideJobTable.AddStringColumn("Message", cur.Message);
            sideJobTable.AddNumericColumn("Progress", cur.Progress);
            sideJobTable.AddStringColumn("SideJobRootElementXml", xmlResult);
            sideJobTable.AddStringColumn("ChildJobElementsXml", xmlChilds);
            // The update result picks the path: Error fails, Nothing means no row matched and an
            // insert follows, and any other result ends in success.
            int resSideJob = accessor.Update(sideJobTable);

            if (resSideJob == (int)QueryResult.Error)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Color process"));
            }
            else if (resSideJob == (int)QueryResult.Nothing)
            {
                // State is added only for the insert, so updating an existing row leaves its
                // stored state unchanged; SetSubJobState changes it afterwards.
                sideJobTable.AddStringColumn("State", cur.State);
				resSideJob = accessor.Insert(sideJobTable);
                // A count of zero or less from the insert is treated as failure.
                if (resSideJob <= 0)
                {
                    return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException());
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Passes no purpose or state filter and false for readOneElement, so every side job of the
        /// main job is written.
        /// </summary>
        public static IQuarorioResult ReadSideJobs(IDbReadonly selector, Guid mainJobID, ref string sideJobsXml)
        {
            return ReadSideJobsMain(selector, mainJobID, null, null, ref sideJobsXml, false);
        }

        /// <summary>
        /// Read side jobs which wait for processing a cut reading
        /// </summary>
        public static IQuarorioResult ReadCutReadingSideJobs(IDbReadonly selector, out List<ISideJob> sideJobs)
        {
            // Each returned SideJob carries only ID, MainJobID and State, and its other fields
            // keep their defaults. When no rows match, the method still returns success with an
            // empty list.
            sideJobs = new List<ISideJob>();
			QUARORIOTable quarorioTable = new QUARORIOTable("SideJob");
			quarorioTable.AddStringCondition("State", SideJobStatus.WaitingForProcessing.ToString(), Comparasion.like);
			quarorioTable.AddStringColumn("ID");
			quarorioTable.AddStringColumn("MainJobID");
			using (DataSet ds = selector.Select(quarorioTable))
			{
				if (ds == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select side job"));
				}
				if (ds.Tables[0].Rows.Count < 1)
				{
					return QuarorioResultFactory.GetSuccess();
				}
				IDbField2Model cast = selector.Adaption.FieldCast.Item1;
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					SideJob sideJob = new SideJob();
					sideJob.ID = cast.Cast<Guid>(dr["ID"]);
					sideJob.MainJobID = cast.Cast<Guid>(dr["MainJobID"]);
					sideJob.State = SideJobStatus.WaitingForProcessing;
					sideJobs.Add(sideJob);
				}
            }
            return QuarorioResultFactory.GetSuccess();
        }



        /// <summary>
        /// Gets a cut preprocessing side job if exist
        /// </summary>
        public static IQuarorioResult ReadCutPreprocessingJob(IDbReadonly selector, ref string sideJobsXml)
		{
			QUARORIOTable quarorioTable = new QUARORIOTable("SideJob");
			// Candidates are Cut side jobs that are still waiting for user preparation, across all
			// main jobs.
			quarorioTable.AddStringCondition("Purpose", "Cut", Comparasion.like);
			quarorioTable.AddStringCondition("State", SideJobStatus.WaitingForUserPreparation.ToString(), Comparasion.like);
			quarorioTable.AddStringColumn("ID");
			quarorioTable.AddStringColumn("MainJobID");
			quarorioTable.AddNumericColumn("PrintOrder");
			quarorioTable.AddStringColumn("Purpose");
			quarorioTable.AddStringColumn("State");
			quarorioTable.AddStringColumn("Message");
			quarorioTable.AddNumericColumn("Progress");
			quarorioTable.AddStringColumn("SideJobRootElementXml");
			quarorioTable.AddStringColumn("ChildJobElementsXml");
			using (DataSet ds = selector.Select(quarorioTable))
			{
				if (ds == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select side job"));
				}
				if (ds.Tables[0].Rows.Count < 1)
				{
					return QuarorioResultFactory.GetSuccess();
				}
				IDbField2Model cast = selector.Adaption.FieldCast.Item1;
				Guid curMainJobID = Guid.Empty;
				// hadFrames is reset for each row, so after the loop it describes only the last
				// row examined. It is true when the loop stopped at a qualifying main job and
				// false when none qualified.
				bool hadFrames = true;
				//Find a main job whose frames are all ready for mix
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					hadFrames = true;
					curMainJobID = cast.Cast<Guid>(dr["MainJobID"]);
					QUARORIOTable frameTable = new QUARORIOTable("Frame");
					frameTable.AddGuidCondition("JobID", curMainJobID, Comparasion.equal);
					frameTable.AddStringColumn("ID");
					using (DataSet dsFrame = selector.Select(frameTable))
					{
						// A main job with no frames does not qualify.
						if (dsFrame.Tables[0].Rows.Count < 1)
						{
							hadFrames = false;
						}
						else
						{
							foreach (DataRow drFrame in dsFrame.Tables[0].Rows)
							{
								// Each frame's state is read with a separate query, and the first
								// frame that is not ReadyForMix rules out the main job. Example:
								// side job A belongs to M1, whose second frame is not ReadyForMix,
								// and side job B belongs to M2, whose frames are all ReadyForMix.
								// M1 is rejected, M2 is chosen, and B is written.
								if (FrameDbUtil.GetCurrentFrameState(selector, cast.Cast<Guid>(drFrame["ID"])) != FrameState.ReadyForMix)
								{
									hadFrames = false;
									break;
								}
							}
						}
					}
					if (hadFrames)
					{
						break;
					}
				}
				// When no main job qualifies, sideJobsXml keeps the value the caller passed in,
				// and the result is still success.
				if (hadFrames)
				{
					using (XmlTextWriterString xmlTextWriter = new XmlTextWriterString())
					{
						xmlTextWriter.WriteStartElement("SideJobs");
						foreach (DataRow drSideJob in ds.Tables[0].Rows)
						{
							if (cast.Cast<Guid>(drSideJob["MainJobID"]) == curMainJobID)
							{
								xmlTextWriter.WriteStartElement("SideJob");
								xmlTextWriter.WriteElementString("ID", XmlConvert.ToString(cast.Cast<Guid>(drSideJob["ID"])));
								xmlTextWriter.WriteElementString("MainJobID", XmlConvert.ToString(cast.Cast<Guid>(drSideJob["MainJobID"])));
								xmlTextWriter.WriteElementString("PrintOrder", XmlConvert.ToString(cast.Cast<int>(drSideJob["PrintOrder"])));
								xmlTextWriter.WriteElementString("Purpose", cast.Cast<string>(drSideJob["Purpose"]));
								xmlTextWriter.WriteElementString("State", cast.Cast<string>(drSideJob["State"]));
								xmlTextWriter.WriteElementString("Message", cast.Cast<string>(drSideJob["Message"]));
								xmlTextWriter.WriteElementString("Progress", XmlConvert.ToString(cast.Cast<int>(drSideJob["Progress"])));
								xmlTextWriter.WriteRaw(cast.Cast<string>(drSideJob["SideJobRootElementXml"]));
								xmlTextWriter.WriteRaw(cast.Cast<string>(drSideJob["ChildJobElementsXml"]));
								xmlTextWriter.WriteEndElement();//SideJob
								// Only the first side job row of the chosen main job is written,
								// even when that main job has several waiting Cut side jobs.
								break;
							}
						}
						xmlTextWriter.WriteEndElement();
						xmlTextWriter.Close();
						sideJobsXml = xmlTextWriter.GetXml();
					}
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Read SideJobs
        /// </summary>
        public static IQuarorioResult ReadSideJobsMain(IDbReadonly selector, Guid mainJobID, string purpose, string state, ref string sideJobsXml, bool readOneElement)
        {
			// The Purpose and State filters use like comparisons and are skipped when null or
			// empty.
			QUARORIOTable quarorioTable = new QUARORIOTable("SideJob");
			quarorioTable.AddGuidCondition("MainJobID", mainJobID, Comparasion.equal);
			if (!string.IsNullOrEmpty(purpose))
			{
				quarorioTable.AddStringCondition("Purpose", purpose, Comparasion.like);
			}
			if (!string.IsNullOrEmpty(state))
			{
				quarorioTable.AddStringCondition("State", state, Comparasion.like);
			}
			quarorioTable.AddStringColumn("ID");
			quarorioTable.AddStringColumn("MainJobID");
			quarorioTable.AddNumericColumn("PrintOrder");
			quarorioTable.AddStringColumn("Purpose");
			quarorioTable.AddStringColumn("State");
			quarorioTable.AddStringColumn("Message");
			quarorioTable.AddNumericColumn("Progress");
			quarorioTable.AddStringColumn("SideJobRootElementXml");
			quarorioTable.AddStringColumn("ChildJobElementsXml");
			DataSet ds = selector.Select(quarorioTable);
			if (ds==null)
			{
				return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Can´t select side job"));
			}
			// With no rows, sideJobsXml keeps the caller's value rather than being set to an empty
			// SideJobs element.
			if (ds.Tables[0].Rows.Count < 1)
			{
				return QuarorioResultFactory.GetSuccess();
			}
			IDbField2Model cast = selector.Adaption.FieldCast.Item1;
			using (XmlTextWriterString xmlTextWriter = new XmlTextWriterString())
			{
				xmlTextWriter.WriteStartElement("SideJobs");
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					xmlTextWriter.WriteStartElement("SideJob");
					xmlTextWriter.WriteElementString("ID", XmlConvert.ToString(cast.Cast<Guid>(dr["ID"])));
					xmlTextWriter.WriteElementString("MainJobID", XmlConvert.ToString(cast.Cast<Guid>(dr["MainJobID"])));
					xmlTextWriter.WriteElementString("PrintOrder", XmlConvert.ToString(cast.Cast<int>(dr["PrintOrder"])));
					xmlTextWriter.WriteElementString("Purpose", cast.Cast<string>(dr["Purpose"]));
					xmlTextWriter.WriteElementString("State", cast.Cast<string>(dr["State"]));
					xmlTextWriter.WriteElementString("Message", cast.Cast<string>(dr["Message"]));
					xmlTextWriter.WriteElementString("Progress", XmlConvert.ToString(cast.Cast<int>(dr["Progress"])));
					// The stored fragments are inserted unescaped after the scalar elements, so
					// each SideJob holds the root element XML followed by the ChildsList element.
					xmlTextWriter.WriteRaw(cast.Cast<string>(dr["SideJobRootElementXml"]));
					xmlTextWriter.WriteRaw(cast.Cast<string>(dr["ChildJobElementsXml"]));
					xmlTextWriter.WriteEndElement();//SideJob
					// With readOneElement set, the loop stops after the first row, in the order
					// the select returned the rows.
					if (readOneElement)
					{
						break;
					}
				}
				xmlTextWriter.WriteEndElement();
				xmlTextWriter.Close();
				sideJobsXml = xmlTextWriter.GetXml();
			}
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
