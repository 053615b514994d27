/*
 * Declares maintenance operations: tracking-table cleanup, shrinking, and database creation.
 */
namespace DBBraraNex5_0_0.DbAdaption
{
	
	public interface IDbMaintenance
	{
		void CleanupTrackingTables();
		void Shrink();
		void CreateDatabase(string connectionString);
	}
}
