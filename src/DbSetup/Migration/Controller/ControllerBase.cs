/*
 * Runs a per-entity conversion over the table a subclass names. Execute initialises from the
 * entity, asks GetRelatedEntries for the IDs to touch, then calls Convert on each one. Subclasses
 * supply EntityType and TableName and override the virtual hooks, which otherwise throw
 * NotSupportedException. Execute catches that exception and reports it as false. The protected
 * helpers build single-row UPDATE, DELETE and SELECT statements on TableName and double single
 * quotes in the value. RelatedEntries keeps the last fetched ID list, so callers can check it
 * after Execute.
 */
using System;
using System.Collections.Generic;

using DbSetup.Migration.Data;

namespace DbSetup.Migration.Controller
{
	public abstract class ControllerBase : EntityMigrationBase<Entity>
	{
		private List<Guid> _relatedEntries;

		public abstract EntityType EntityType { get; }

		protected abstract string TableName { get; }

		#region Properties
		public List<Guid> RelatedEntries
		{
			get { return _relatedEntries; }
		}
		#endregion

		/// <summary>
		/// Returns false if Init fails or the ID lookup throws. Otherwise every ID is converted,
		/// even after one fails, and the result is true only if all conversions succeeded. An empty
		/// list gives true.
		/// </summary>
		public bool Execute(Entity entity)
		{
			if (!Init(entity))
			{
				return false;
			}

			try
			{
				_relatedEntries = GetRelatedEntries();
			}
			catch (Exception e)
			{
				TraceError("Init failed: " + e.Message);
				if (e.InnerException != null)
				{
					TraceError("   InnerException: " + e.InnerException.Message);
				}
				return false;
			}

			try
			{
				if (_relatedEntries == null)
				{
					throw new NullReferenceException("Class not initialized");
				}
				bool result = true;
				foreach (Guid entry in _relatedEntries)
				{
					if (!Convert(entry))
					{
						TraceWarning("Convertion failed.");
						result = false;
					}
				}
				return result;
			}
			catch (Exception e)
			{
				TraceError(e.Message);
				if (e.InnerException != null)
				{
					TraceError("   " + e.InnerException.Message);
				}
				return false;
			}
		}

		protected virtual List<Guid> GetRelatedEntries()
		{
			throw new NotSupportedException();
		}

		public virtual bool Check()
		{
			throw new NotSupportedException();
		}

		protected virtual bool Convert(Guid entry)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Succeeds only when exactly one row is affected. A null targetId is written as an empty
		/// string.
		/// </summary>
		protected bool UpdateEntry(Guid id, string column, string targetId)
		{
			string statement = "UPDATE " + TableName + " SET " + column + " = '" + (targetId ?? string.Empty).Replace("'", "''") + "' WHERE ID = '" + id + "'";

			return ExecuteNonQuery(statement) == 1;
		}

		protected bool RemoveEntry(Guid id)
		{
			string statement = "DELETE FROM " + TableName + " WHERE ID = '" + id + "'";

			return ExecuteNonQuery(statement) == 1;
		}

		/// <summary>
		/// Returns the IDs of rows whose column equals the given value. A null value is matched as
		/// an empty string.
		/// </summary>
		protected List<Guid> SelectEntries(string column, string id)
		{
			string statement = "SELECT ID From " + TableName + " where " + column + " = '" + (id ?? string.Empty).Replace("'", "''") + "'";
			return ExecuteGuids(statement);
		}

		#region Overrides

		public override string ToString()
		{
			return GetType().Name;
		}

		#endregion Overrides
	}
}
