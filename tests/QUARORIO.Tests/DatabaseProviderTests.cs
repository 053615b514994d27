using System.Data.SQLite;
using Xunit;

namespace QUARORIO.Tests
{
    // The programs run on SQLite (DbProviderOption): under Mono the provider reaches the system's
    // libsqlite3 through System.Data.SQLite.dll.config, which the build puts beside each program.
    public class DatabaseProviderTests
    {
        [Fact]
        public void SqliteProviderOpensADatabaseAndRunsParameterizedSql()
        {
            using (var connection = new SQLiteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT @value * 2", connection))
                {
                    command.Parameters.AddWithValue("@value", 21);
                    Assert.Equal(42L, command.ExecuteScalar());
                }
            }
        }
    }
}
