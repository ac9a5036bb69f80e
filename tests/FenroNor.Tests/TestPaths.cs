using System;
using System.IO;

namespace FenroNor.Tests
{
    /// <summary>Where the suite's build lands: bin/ at the root of the checkout (the test runner shadow-copies this assembly).</summary>
    public static class TestPaths
    {
        public static string RootDir
        {
            get
            {
                string dir = Path.GetDirectoryName(new Uri(typeof(TestPaths).Assembly.CodeBase).LocalPath);
                while (dir != null && !File.Exists(Path.Combine(dir, "FenroNor.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static string BinDir => Path.Combine(RootDir, "bin");

        public static string NewTempDir(string prefix = "t_")
        {
            string dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
