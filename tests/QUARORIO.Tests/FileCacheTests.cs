using System;
using System.IO;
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
    }
}
