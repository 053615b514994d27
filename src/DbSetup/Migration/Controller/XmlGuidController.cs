/*
 * Finds and rewrites GUID references stored inside an XML column of the table a subclass names.
 * Init first runs the base initialisation. On first use it then loads every non-null XML value and
 * caches, per row ID, the distinct GUIDs found in it. GetForIdWithinXml answers which rows mention
 * an ID from that cache without querying the database. ConvertIdWithinXml rewrites one row's XML
 * in the database and then updates that row's cache entry. Init must therefore have run before
 * either method is called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace DbSetup.Migration.Controller
{
	abstract class XmlGuidController<T> : ControllerBase where T : XmlGuidController<T>
	{
		#region Constants
		/// <summary>
		/// Accepts any letters, not only hex; a non-hex match is skipped by TryParse.
		/// </summary>
		private const string _guidPattern = "[A-Za-z0-9]{8}-[A-Za-z0-9]{4}-[A-Za-z0-9]{4}-[A-Za-z0-9]{4}-[A-Za-z0-9]{12}";
		#endregion

		/// <summary>
		/// The field is static in a generic class closed over the subclass T, so each derived
		/// controller has its own cache. That cache is filled once and shared by all instances of
		/// that controller.
		/// </summary>
		private static Dictionary<Guid, List<Guid>> _guidsInXml;

		protected abstract string XmlColumn { get; }

		public override bool Init(DbSetup.Migration.Data.Entity data)
		{
			if (!base.Init(data))
			{
				return false;
			}

			// build xml columns
			if (_guidsInXml == null) // only once
			{
				_guidsInXml = new Dictionary<Guid, List<Guid>>();
				Regex guidPattern = new Regex(_guidPattern);
				// Loads every row with non-null XML in a single query. Each row ID is mapped to
				// the distinct, non-empty GUIDs in its XML, in order of first appearance.
				string sqlCmd = string.Format("SELECT ID, {0} FROM {1} WHERE {0} IS NOT NULL", XmlColumn, TableName);
				DataSet idXmlListing = ExecuteWithResult(sqlCmd);
				foreach (DataRow idXmlRow in idXmlListing.Tables[0].Rows)
				{
					Guid idRef = new Guid(idXmlRow["ID"].ToString());
					string xml = idXmlRow[XmlColumn].ToString();
					// A repeated ID makes Dictionary.Add throw, and a non-GUID ID makes the Guid
					// constructor throw. Neither exception is caught here.
					_guidsInXml.Add(idRef, new List<Guid>());
					foreach (Match match in guidPattern.Matches(xml))
					{
						Guid guid;
						if (Guid.TryParse(match.Value, out guid) && guid != Guid.Empty && !_guidsInXml[idRef].Contains(guid))
						{
							_guidsInXml[idRef].Add(guid);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Scans every cached row, so cost grows with the table size, and returns the IDs of rows
		/// whose XML lists id. For example, if row A lists id and row B does not, the result is
		/// [A]. The cache is null until Init has run.
		/// </summary>
		protected List<Guid> GetForIdWithinXml(Guid id)
		{
			List<Guid> selectResults = new List<Guid>();

			foreach (KeyValuePair<Guid, List<Guid>> entry in _guidsInXml)
			{
				if(entry.Value.Contains(id))
				{
					selectResults.Add(entry.Key);
				}		
			}

			TraceVerbose("SELECT " + XmlColumn+ " FROM " + XmlColumn + " WHERE ID = '" + id.ToString() + "' R: "+ selectResults.Count.ToString());
			
			return selectResults;
		}

		/// <summary>
		/// Reads one row's XML, replaces the source text with the target and writes the result
		/// back. It fails on a missing row, empty XML, no match, or an update affecting no rows.
		/// </summary>
		protected bool ConvertIdWithinXml(Guid entry)
		{
			string sqlCmd = string.Format("SELECT {0} FROM {1} WHERE ID = '{2}'", XmlColumn, TableName, entry.ToString());
			DataSet queryResult = ExecuteWithResult(sqlCmd);
			if (queryResult == null)
			{
				TraceError("No data for " + TableName);
				return false;
			}

			if (queryResult.Tables.Count != 1 || queryResult.Tables[0].Rows.Count != 1)
			{
				TraceError("Unable to read xml for " + entry + " " + XmlColumn);
				return false;
			}

			string xml = queryResult.Tables[0].Rows[0][XmlColumn].ToString();
			if (string.IsNullOrEmpty(xml))
			{
				TraceError("Xml not found");
				return false;
			}

			// Only one case form is applied. If the lower-case source is found, upper-case
			// occurrences stay unchanged, and mixed-case occurrences match neither attempt.
			string newXml = xml.Replace(Data.Source.ToLower(), Data.Target.ToLower());
			if (newXml == xml)
			{
				newXml = xml.Replace(Data.Source.ToUpper(), Data.Target.ToUpper());
				if (newXml == xml)
				{
					TraceError("Unable to replace xml (" + entry + ")");
					return false;
				}
			}
			if (string.IsNullOrEmpty(newXml))
			{
				TraceError("New Xml not found");
				return false;
			}

			// Doubles single quotes so the XML can sit inside the N'...' literal of the UPDATE
			// statement.
			newXml = newXml.Replace("'", "''");
			string sqlUpd = string.Format("UPDATE {0} SET {1} = N'{2}' WHERE ID = '{3}'", TableName, XmlColumn, newXml, entry);
			// Only zero affected rows counts as failure here, unlike ControllerBase.UpdateEntry,
			// which requires exactly one.
			if (ExecuteNonQuery(sqlUpd) == 0)
			{
				Trace("Unable to set new xml to db (" + entry + ")");
				return false;
			}
			// Keeps the cache in step so a later lookup finds this row by its new ID, not the old one.
			if (!_guidsInXml[entry].Remove(Data.SourceID))
			{
				TraceWarning("Id " + Data.SourceID.ToString() + " was not linked to " + EntityType + " " + entry);
			}
			Guid targetId;
			// The target is added to the row's cached list only if it parses as a non-empty GUID
			// that the row does not already list.
			if (Guid.TryParse(Data.Target, out targetId) && targetId != Guid.Empty && !_guidsInXml[entry].Contains(targetId))
			{
				_guidsInXml[entry].Add(targetId);
			}
			
			Trace(entry +": " + this.Data.Type + " " + Data.Source + " replaced.");
			return true;
		}
	}
}
