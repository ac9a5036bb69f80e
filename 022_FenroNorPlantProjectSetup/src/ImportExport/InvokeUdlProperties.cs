/*
 * Opens a given file through the operating system shell, so the program tied to its extension
 * handles it, and blocks the caller until that process exits. Fire keeps the running process and a
 * launched flag. After the exit, or after any failure, Cleanup clears both so a later Fire can
 * launch again. Errors are logged, not thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;

namespace FenroNor.PlantProjectSetup.ImportExport
{
    public class InvokeUdlProperties
    {
        /// <summary>
        /// Shared object that Instance returns. Every constructor call overwrites it, so the most
        /// recently created object wins.
        /// </summary>
        private static InvokeUdlProperties _instance;
        private Process _process;
        private bool _hasBeenFired;

        private static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }

        public InvokeUdlProperties()
        {
            _instance = this;
        }

        public static InvokeUdlProperties Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InvokeUdlProperties();
                }
                return _instance;
            }
        }

        /// <summary>
        /// A blank name does nothing. If an earlier launch's process is still running, the call
        /// returns without starting another one. Otherwise it starts the file, using the file's own
        /// folder as working directory when the path has one, and waits for the process to exit.
        /// </summary>
        public void Fire(string udlFileName)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(udlFileName))
                {
                    if (_hasBeenFired)
                    {
                        if (_process != null && !_process.HasExited) return;
                    }
                    _hasBeenFired = true;
                    var startInfo = new ProcessStartInfo()
                    {
                        FileName = udlFileName,
                        UseShellExecute = true
                    };
                    var directoryName = Path.GetDirectoryName(udlFileName);
                    if (!string.IsNullOrWhiteSpace(directoryName))
                    {
                        startInfo.WorkingDirectory = directoryName;
                    }
                    using (_process = Process.Start(startInfo))
                    {
                        if (_process != null)
                        {
                            _process.Exited += OnProcess_Exited;
                            _process.WaitForExit();
                        }
                        // Resets the flag and releases the process here, so the next call does not
                        // treat the finished process as still running.
                        Cleanup();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                Cleanup();
            }
        }

        private void Cleanup()
        {
            _hasBeenFired = false;
            if (_process != null)
            {
                _process.Close();
                _process.Dispose();
                _process = null;
            }

        }

        private void OnProcess_Exited(object sender, EventArgs eventArgs)
        {
            try{
                Cleanup();
            }
            catch (Exception e)
            {
                throw new Exception("Data Link Properties window", e);
            }
        }
    }
}
