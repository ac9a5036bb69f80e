/*
 * Checks that the logging helper sets up a repository named after this test assembly, hands back a
 * logger named after the calling class, and writes messages to the file named by
 * LogHelper.LogFileName.
 */
using System;
using System.IO;
using System.Reflection;
using FenroNor.PlantToolLogger;
using log4net;
using Xunit;

namespace FenroNor.Tests.Part053
{
    /// <summary>Logging: the module's repository, a logger per calling class, the module's log file.</summary>
    public class LogHelperTests
    {
        [Fact]
        public void LogWritesUnderTheCallingClassIntoTheModulesLogFile()
        {
            LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);
            // A fresh GUID in the message keeps lines from earlier runs in the same file from
            // passing the check.
            string message = "log check " + Guid.NewGuid().ToString("N");

            ILog log = LogHelper.Log();
            log.Info(message);

            Assert.Equal(typeof(LogHelperTests).FullName, log.Logger.Name);
            Assert.Equal(Assembly.GetExecutingAssembly().GetName().Name, log.Logger.Repository.Name);
            // Each flushable appender is flushed first, so the message is in the file before it is
            // read.
            foreach (var appender in log.Logger.Repository.GetAppenders())
            {
                (appender as log4net.Appender.IFlushable)?.Flush(1000);
            }
            // FileShare.ReadWrite lets the test open the file while the appender still holds it
            // open for writing.
            using (var reader = new StreamReader(new FileStream(LogHelper.LogFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains(message, reader.ReadToEnd());
            }
        }
    }
}
