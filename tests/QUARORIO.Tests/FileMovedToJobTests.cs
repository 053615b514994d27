/*
 * Follows one file through three parts of the program on a single SQLite database. A hotfolder
 * scan round registers the file, a post action records where it was moved, and the job file
 * watcher reads that move and deletes it. The hotfolder must be stored before a scan, and the
 * file's ID is read from the File table after the scan so it can be given to the post action.
 * DbLocalPostAction finds its database through the registry, so it is built while DBInit points at
 * the test database. Each test gets a fresh database and a fresh share folder, and both are
 * removed in Dispose.
 */
using System;
using System.IO;
using Microsoft.Win32;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // Hotfolder service registers a file (IDbHotFolder2 on DbLocalHotFolder, DbFile), the post action records its move
    // (IDbPostActionMoveFiles.MovedFileFromTo + IDbPostAction.StopPAUpdate on DbLocalPostAction, which opens the database DbSetup
    // names in DBInit), and the job file watcher reads and deletes the move (IDbJobAccessManaged.GetFileMovedTo / DeleteFileMovedToEntry).
    [Collection("DbSetup")]
    public class FileMovedToJobTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("t");
        /// <summary>
        /// Gives a backslash path with a doubled leading backslash and a trailing backslash. For a
        /// temp path of /tmp/, this is \\tmp\hf followed by eight hex digits and a backslash.
        /// </summary>
        private readonly string _share = "\\" + Path.Combine(Path.GetTempPath(), "hf" + Guid.NewGuid().ToString("N").Substring(0, 8)).Replace('/', '\\') + "\\";

        public FileMovedToJobTests()
        {
            Directory.CreateDirectory(_share);
        }

        public void Dispose()
        {
            _database.Dispose();
            // The share is deleted recursively, because post action targets may lie in subfolders
            // of it.
            Directory.Delete(_share, true);
        }

        // DbLocalPostAction reads its database from DBInit (QUARORIOConnectString) when it is made; the value is put back at once.
        private DbLocalPostAction PostActionOnTestDatabase()
        {
            // The old DBInit value is kept and restored in finally, even if the constructor
            // throws. If there was none before, the value is deleted again, so the machine's
            // setting is left as it was.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\QUARORIO\System"))
            {
                object old = key.GetValue("DBInit");
                key.SetValue("DBInit", "Data Source=" + _database.File + ";");
                try { return new DbLocalPostAction(); }
                finally { if (old == null) key.DeleteValue("DBInit"); else key.SetValue("DBInit", old); }
            }
        }

        /// <summary>
        /// Accepts an ID column read back either as a byte array or as text.
        /// </summary>
        private static Guid AsGuid(object value) => value is byte[] bytes ? new Guid(bytes) : Guid.Parse(value.ToString());

        private IHotfolder StoredHotfolder()
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = "Coated";
            hotfolder.SetPath(_share);
            // The hotfolder row must exist before a scan round, which refers to it by ID.
            Assert.True(((IDbGUI)new DbLocalGUI(_database.ConnectionString)).SetHotfolder(hotfolder.ID, hotfolder));
            return hotfolder;
        }

        // One scan round of the hotfolder service over the given files of the share.
        private void ScanRound(IDbHotFolder2 service, IHotfolder hotfolder, params string[] images)
        {
            // StartHFFile and StopHFFile bracket one round. Each file is registered with its
            // creation and last-write ticks, two false flags, and the hotfolder serialized as XML.
            Assert.True(service.StartHFFile(hotfolder.ID));
            foreach (string image in images)
                Assert.True(service.RegisterHFFile(hotfolder.ID, image, File.GetCreationTime(image).Ticks, File.GetLastWriteTime(image).Ticks,
                    false, false, GenericXmlTypeClassSerializer.SaveXmlToString(hotfolder)));
            Assert.True(service.StopHFFile(hotfolder.ID, false));
        }

        // The service registers share (UNC) names as they are; a drive path would be mapped through Windows' mpr.dll
        // (FolderShareUtility.GetURLFromPath), which Mono lacks. Here the share name reads the temp folder (MONO_IOMAP).
        private string RegisteredImage(out Guid fileId)
        {
            string image = _share + "a.tif";
            File.WriteAllText(image, "x");
            ScanRound(new DbLocalHotFolder(_database.ConnectionString), StoredHotfolder(), image);
            // After one round with one image, the File table holds one row, so this query gives
            // that file's ID.
            fileId = AsGuid(_database.Sql("select ID from File"));
            return image;
        }

        [Fact]
        public void RegisteredFileMovedByThePostActionIsReadAndDeletedByTheJobFileWatcher()
        {
            string image = RegisteredImage(out Guid fileId);
            string moved = _share + @"done\a.tif";
            DbLocalPostAction postAction = PostActionOnTestDatabase();
            ((IDbPostActionMoveFiles)postAction).MovedFileFromTo(fileId, moved);
            Assert.True(((IDbPostAction)postAction).StopPAUpdate());

            IDbJobAccessManaged watcher = new DbLocalGUI(_database.ConnectionString);
            // The entry ID is read straight from the FileMovedTo table, because the watcher is
            // given an ID to look up.
            Guid entry = AsGuid(_database.Sql("select ID from FileMovedTo"));
            Assert.True(watcher.GetFileMovedTo(entry, out string from, out string to));
            Assert.Equal(image, from);
            Assert.Equal(moved, to);
            watcher.DeleteFileMovedToEntry(entry);
            // Once deleted, the entry is no longer found and GetFileMovedTo gives false.
            Assert.False(watcher.GetFileMovedTo(entry, out _, out _));
        }

        [Fact]
        public void FileMovedTwiceKeepsOnlyTheLatestTargetAndIsWrittenOnce()
        {
            RegisteredImage(out Guid fileId);
            DbLocalPostAction postAction = PostActionOnTestDatabase();
            ((IDbPostActionMoveFiles)postAction).MovedFileFromTo(fileId, _share + @"first\a.tif");
            ((IDbPostActionMoveFiles)postAction).MovedFileFromTo(fileId, _share + @"second\a.tif");
            ((IDbPostActionMoveFiles)postAction).MovedFileFromTo(Guid.NewGuid(), _share + @"unknown\a.tif");
            Assert.True(((IDbPostAction)postAction).StopPAUpdate());
            // A second StopPAUpdate with nothing new must neither fail nor write the move again.
            Assert.True(((IDbPostAction)postAction).StopPAUpdate());

            // count(*) comes back from SQLite as a long, hence 1L.
            Assert.Equal(1L, _database.Sql("select count(*) from FileMovedTo"));
            Assert.Equal(_share + @"second\a.tif", _database.Sql("select NewFileName from FileMovedTo"));
        }

        [Fact]
        public void FileMissingFromTheNextScanRoundIsDeleted()
        {
            IHotfolder hotfolder = StoredHotfolder();
            IDbHotFolder2 service = new DbLocalHotFolder(_database.ConnectionString);
            string image = _share + "a.tif";
            File.WriteAllText(image, "x");
            ScanRound(service, hotfolder, image);
            // A second round over the same file keeps its single row instead of adding another.
            ScanRound(service, hotfolder, image);
            Assert.Equal(1L, _database.Sql("select count(*) from File"));

            File.Delete(image);
            // A round with no files removes the row of the file that has disappeared.
            ScanRound(service, hotfolder);
            Assert.Equal(0L, _database.Sql("select count(*) from File"));
        }
    }
}
