using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using QUARORIO.CP;
using QUARORIO.CP.GUIElements;
using Xunit;

namespace QUARORIO.Tests
{
    // The main window's start (GUIControling.Init) trims the suite's file cache to its 10 newest files.
    public class FileCacheTests
    {
        // Files copied together keep one write time; trimming must not stop the start on them.
        [Fact]
        public void FilesWithTheSameWriteTimeAreTrimmed()
        {
            string cache = QUARORIO.BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite() + @"\cache";
            bool created = !Directory.Exists(cache);
            Directory.CreateDirectory(cache);
            string first = Path.Combine(cache, Path.GetRandomFileName());
            string second = Path.Combine(cache, Path.GetRandomFileName());
            try
            {
                DateTime written = new DateTime(2020, 1, 2, 3, 4, 5);
                File.WriteAllText(first, "a");
                File.WriteAllText(second, "b");
                File.SetLastWriteTime(first, written);
                File.SetLastWriteTime(second, written);

                new GUIControling(null).DeleteFileCache();
            }
            finally
            {
                File.Delete(first);
                File.Delete(second);
                if (created)
                    Directory.Delete(cache, true);
            }
        }

        // The start (AppForm.Init) also clears the RIP temp folder (RipOutputDeleteHelper): a subfolder goes
        // whole, unless a file that a stored job's frame names lies in it, also in a folder further down.
        [Fact]
        public void RipTempSubfolderHoldingARetainedFileDeeperDownIsKept()
        {
            string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string kept = Path.Combine(temp, "job", "page1", "image.tif");
            string other = Path.Combine(temp, "other", "page1", "image.tif");
            Directory.CreateDirectory(Path.GetDirectoryName(kept));
            Directory.CreateDirectory(Path.GetDirectoryName(other));
            File.WriteAllText(kept, "a");
            File.WriteAllText(other, "b");
            try
            {
                var helper = new RipOutputDeleteHelper(null);
                var retained = (List<FileInfo>)typeof(RipOutputDeleteHelper)
                    .GetField("_filesToRetainOnFSystem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(helper);
                retained.Add(new FileInfo(kept));

                typeof(RipOutputDeleteHelper).GetMethod("DeleteInFolder", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(helper, new object[] { temp, retained });

                Assert.True(File.Exists(kept));
                Assert.False(Directory.Exists(Path.Combine(temp, "other")));
            }
            finally
            {
                Directory.Delete(temp, true);
            }
        }
    }
}
