using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Data.SQLite;
using System.Reflection;
using System.Threading;
using DbUpdatesLib;
using Microsoft.Win32;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.SystemImpl;
using Xunit;

namespace QUARORIO.Tests
{
    // The database updates engine on SQLite, as the updates collector of the main window uses it: a printer's state
    // changed through the program's database call (hold: SetOutputStatus) reaches the engine's subscriber, keyed by
    // its printer, as the queue and the printer list read it.
    [Collection("DbSetup")]
    public class DbUpdatesTests
    {
        [Fact]
        public void StoredPrinterStateReachesTheEngineSubscriber()
        {
            using (var database = new DbSetupDatabase("u"))
            {
                var db = new CPSystemDB(database.ConnectionString);
                // The status row an added printer has.
                Guid printer = Guid.NewGuid();
                using (var connection = new SQLiteConnection("Data Source=" + database.File))
                using (var command = new SQLiteCommand("INSERT INTO PrintStatus (ID, Printer, Status, Progress) VALUES (@id, @printer, 6, 0)", connection))
                {
                    connection.Open();
                    command.Parameters.AddWithValue("@id", Guid.NewGuid().ToString());
                    command.Parameters.AddWithValue("@printer", printer.ToString());
                    command.ExecuteNonQuery();
                }
                var engine = new UpdatesEngine { PoolingInterval = 100 };
                engine.Configure(database.ConnectionString, EngineMode.LogInForSpecificUpdates);
                var changes = new BlockingCollection<EngineResultsChangedEventArgs>();
                engine.OnChange += (sender, e) => changes.Add(e);
                Assert.True(engine.LogInForUpdates(TableName.PrintStatus, ColumnName.Printer));
                Assert.True(engine.Start());
                // The first cycle only sets where the engine starts.
                Thread.Sleep(500);

                Assert.True(db.DBCommon.SetOutputStatus(printer, (int)QueueStatus.Lock, string.Empty));
                EngineResultsChangedEventArgs change;
                bool seen = changes.TryTake(out change, 10000);
                engine.Stop();

                Assert.True(seen);
                Assert.Equal(TableName.PrintStatus, change.TableName);
                IChangeResultEntry entry = Assert.Single(change.ChangedResultEntries);
                Assert.Equal(RowChageType.Update, entry.ResultChangeType);
                Assert.Equal(printer, entry.GetResultEntryValue(ColumnName.Printer).DataValue);
            }
        }

        // A paper renamed in the database outside the program reaches the main window's paper pool through the change
        // events, as the Database page and the printer list read it. The updates collector watches the database DbSetup
        // names in DBInit (QUARORIOConnectString) and runs once the system is activated; the value is put back after.
        [Fact]
        public void PaperRenamedOutsideReachesThePaperPool()
        {
            using (var database = new DbSetupDatabase("v"))
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\QUARORIO\System"))
            {
                object old = key.GetValue("DBInit");
                key.SetValue("DBInit", "Data Source=" + database.File + ";");
                var productInfo = (QUARORIO.CPTypes.ProductInfo.IMainProductInfo)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IMainProductInfo), true).GetTransparentProxy();
                var system = new QUARORIO.CP.CPSystem(productInfo, System.Windows.Forms.Application.StartupPath,
                    new QUARORIO.ExportImport.QuarorioExportImportEngine(new global::BasicTools.Version.VersionReader().ProductVersion),
                    new QUARORIO.ExportImport.BackupRestoreEngine(), null, database.ConnectionString);
                try
                {
                    Assert.True(system.Init(false));
                    system.ActivateColorProofSystem();
                    // The collector's first cycle only sets where it starts.
                    Thread.Sleep(1000);
                    Guid paper = system.SystemPools.PaperPool.GetPaperTypesArray()[0].ID;
                    using (var connection = new SQLiteConnection("Data Source=" + database.File))
                    using (var command = new SQLiteCommand("UPDATE PaperType SET Name = @name WHERE ID = @id", connection))
                    {
                        connection.Open();
                        command.Parameters.AddWithValue("@name", "Renamed paper");
                        command.Parameters.AddWithValue("@id", paper.ToString());
                        Assert.Equal(1, command.ExecuteNonQuery());
                    }
                    for (int i = 0; i < 100 && system.SystemPools.PaperPool.GetPaperTypeName(paper) != "Renamed paper"; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Equal("Renamed paper", system.SystemPools.PaperPool.GetPaperTypeName(paper));
                }
                finally
                {
                    system.DeactivateColorProofSystem();
                    system.CleanUp();
                    system.DisposeForTest();
                    if (old == null) key.DeleteValue("DBInit"); else key.SetValue("DBInit", old);
                }
            }
        }

        // The job creator's updates collector (JCSystem.Init starts it, CleanUp stops it) watches none of its tables once
        // stopped. It watches the database DbSetup names in DBInit; the value is put back after.
        [Fact]
        public void StoppedJobCreatorCollectorWatchesNoTable()
        {
            using (var database = new DbSetupDatabase("j"))
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\QUARORIO\System"))
            {
                object old = key.GetValue("DBInit");
                key.SetValue("DBInit", "Data Source=" + database.File + ";");
                try
                {
                    var collector = new QUARORIO.JobCreator.Controllers.JCUpdatesCollector();
                    Assert.True(collector.Start());
                    Assert.True(collector.Stop());

                    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                    object engine = collector.GetType().GetField("_updatesEngine", Private).GetValue(collector);
                    Assert.Empty((IDictionary)typeof(UpdatesEngineBase).GetField("_observers", Private).GetValue(engine));
                }
                finally
                {
                    if (old == null) key.DeleteValue("DBInit"); else key.SetValue("DBInit", old);
                }
            }
        }
    }
}
