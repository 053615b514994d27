using System;
using System.Data;
using System.Data.Common;

using DbSetup.ScriptEngine;
using DbSetup.Tools;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Set special configuration by SQL for synching data of WorkflowDataData from
	/// installation 4.3. because DB version is the same and then without importing
	/// for synching data you get wrong working image collaboration mode after installing 4.4
	/// </summary>
	internal class SqlEnableSyncOfWFData : ISriptMethodExecution
	{
		/// <summary>
		/// Set special attributes for SQL update.
		/// </summary>
		/// <param name="theScript">The script.</param>
		/// <returns>Allways true.</returns>
		public bool Execute(Script theScript, SetupStatus status)
		{
			// check if there is WF sync data with a specified ID in databse and delete it

			string sql = "SELECT Title FROM InfoDetails WHERE DetailsKey LIKE 'DbVersionWfSync'";

			DataSet dsSyncWFData = theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sql, null);

			// Assumes the query always yields a table. The Title column must hold a GUID string,
			// otherwise Guid parsing throws.
			if (dsSyncWFData.Tables[0].Rows.Count > 0)
			{
				Guid ID2remove = new Guid(dsSyncWFData.Tables[0].Rows[0][0].ToString());
				// The details row goes first and its InfoTitle parent second, the reverse of the
				// insert order.
				sql = "DELETE InfoDetails WHERE DetailsKey LIKE 'DbVersionWfSync'";

				theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, null);

				// second delete the Key inside InfoTitle table

				sql = "DELETE InfoTitle WHERE ID = @paramId";

				theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, sql, new DbParameter[] { theScript.DbEngineAccessor.Adaption.CreateParameter("paramId", ID2remove) });
			}

			return true;
		}
	}
}
