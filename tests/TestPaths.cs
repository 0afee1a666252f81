using System.IO;

namespace Tests
{
    /// <summary>
    /// Places in the repository that the tests use.
    /// </summary>
    internal static class TestPaths
    {
        /// <summary>The repository's root folder (the tests run from tests/bin/Debug/net48).</summary>
        public static string Root
        {
            get { return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestPaths).Assembly.Location), "..", "..", "..", "..")); }
        }

        /// <summary>The Ralneren host stand-in, built by run.sh.</summary>
        public static string RalnerenHost
        {
            get { return Path.Combine(Root, "stubs", "Ralneren", "Host", "bin", "Ralneren"); }
        }
    }
}
