using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FenroNor.Tests.Part025
{
    /// <summary>The data manager started as the launcher starts it: without a licence it goes no further than its refusal.</summary>
    public class StartTests
    {
        [Fact]
        public void StartWithoutALicenceShowsTheRefusal()
        {
            string log = Path.Combine(Path.GetTempPath(), "FenroNor", "PlantDataManager.FrameWork.log");
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(TestPaths.BinDir, "PlantDataManager.FrameWork.exe") + "\"") { UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            string added = "";
            using (Process program = Process.Start(psi))
            {
                try
                {
                    for (int i = 0; i < 300 && !added.Contains("Msg_AppCannotStart") && !program.HasExited; i++)
                    {
                        System.Threading.Thread.Sleep(200);
                        if (File.Exists(log))
                        {
                            using (var stream = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                stream.Seek(Math.Min(before, stream.Length), SeekOrigin.Begin);
                                added = new StreamReader(stream).ReadToEnd();
                            }
                        }
                    }
                }
                finally
                {
                    if (!program.HasExited) program.Kill();
                }
            }
            Assert.Contains("Msg_AppCannotStart", added);
        }
    }
}
