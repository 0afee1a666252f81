/*
 * These tests cover two helpers. CatalogueDatabaseUpdateIndex maps keys of the form "timestamp
 * version" to updates, and RelevantUpdates returns the update that fits a program version and the
 * timestamp of the last update. CatalogueExecutableInformation reads the version and file name of
 * an executable.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Dial.Catalogues.Update;
using Xunit;

namespace Tests
{
    public class Part002Tests
    {
        [Fact]
        public void RelevantUpdatePicksTheLatestNewerUpdateOfTheSameVersion()
        {
            Dictionary<string, object> updates = new Dictionary<string, object>();
            updates.Add("100 4.1", "old");
            updates.Add("300 4.2", "latest");
            updates.Add("200 4.0", "middle");
            updates.Add("200 4.1", "middle too");
            updates.Add("900 5.0", "other version");
            CatalogueDatabaseUpdateIndex index = new CatalogueDatabaseUpdateIndex(updates);

            Assert.Equal("latest", index.RelevantUpdates("4.7.1.0", 150));
            Assert.Null(index.RelevantUpdates("4.7.1.0", 300));
            Assert.Null(index.RelevantUpdates("6.0", 0));
        }

        [Fact]
        public void RelevantUpdateIsNullWithoutVersionTimestampOrUpdates()
        {
            Dictionary<string, object> updates = new Dictionary<string, object>();
            updates.Add("100 4.1", "update");
            // An empty version, a negative timestamp and an empty index each give null.
            Assert.Null(new CatalogueDatabaseUpdateIndex(updates).RelevantUpdates("", 0));
            Assert.Null(new CatalogueDatabaseUpdateIndex(updates).RelevantUpdates("4.1", -1));
            Assert.Null(new CatalogueDatabaseUpdateIndex().RelevantUpdates("4.1", 0));
        }

        [Fact]
        public void ExecutableInformationReadsVersionAndProcess()
        {
            // Any existing assembly works here. The xUnit assembly is used, and the expected
            // values are read from the same file.
            string exe = typeof(FactAttribute).Assembly.Location;
            CatalogueExecutableInformation info = new CatalogueExecutableInformation(exe, "/start");

            Assert.Equal(FileVersionInfo.GetVersionInfo(exe).ProductVersion, info.Version);
            Assert.False(string.IsNullOrEmpty(info.Version));
            Assert.Equal(System.IO.Path.GetFileName(exe), info.ExecutableFileName);
            // ProcessId stays null for an executable that was only described, not started.
            Assert.Null(info.ProcessId);
        }
    }
}
