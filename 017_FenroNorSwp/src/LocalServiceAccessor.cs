using System;

namespace FenroNor.Swp
{
    using System.Reflection;
    using System.Security.Principal;
    using System.ServiceProcess;
    using Microsoft.Win32;
    
    using FenroNor.PlantToolLogger;
    using log4net;

    /// <summary>
    /// Provides access to the ALS windows service installed on the local system.
    /// </summary>
    internal class LocalServiceAccessor
    {
        #region Constants
        /// <summary>
        /// Registry subkey under Services and name handed to ServiceController; both lookups depend
        /// on this exact name.
        /// </summary>
        private const string ServiceName = "welririaLicenseServer";

        private readonly ServiceController _controller;

        private static ILog Log => LogHelper.Log();

        #endregion Constants

        #region Constructors and Destructor

        /// <summary>
        /// Constructs an instance of the <see cref="LocalServiceAccessor"/> class.
        /// </summary>
        public LocalServiceAccessor()
        {
            // Constructing the controller does not query the service manager, so this succeeds
            // even when the service is absent; the first Status read is what fails.
            _controller = new(ServiceName);
        }

        #endregion Constructors and Destructor

        #region ServiceVersion

        /// <summary>
        /// Gets the version of the service installed on the local system or <c>NULL</c> if no service is installed.
        /// </summary>
        /// <value>The version of the service installed on the local system or <c>NULL</c> if no service is installed.</value>
        public Version ServiceVersion
        {
            get
            {
                try
                {
                    var servicePath = ServiceInstallationPath;
                    if (servicePath == null)
                    {
                        return null;
                    }

                    // GetAssemblyName reads only assembly metadata, and a file that is not a .NET
                    // assembly throws, which the catch turns into null.
                    var assemblyName = AssemblyName.GetAssemblyName(servicePath);
                    return assemblyName.Version;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #region ServiceInstallationPath

        /// <summary>
        /// Gets the path of the service installed on the local system or <c>NULL</c> if no service is installed.
        /// </summary>
        /// <value>The path of the service installed on the local system or <c>NULL</c> if no service is installed.
        /// </value>
        public string ServiceInstallationPath
        {
            get
            {
                try
                {
                    var hklmServices = Registry.LocalMachine.OpenSubKey("System").OpenSubKey("CurrentControlSet").OpenSubKey("Services");
                    // Every step returns null for a missing key and the next call then throws,
                    // which the catch maps to null. The service key is opened writable, so a
                    // caller without write rights there also gets null.
                    var serviceKeyRw = hklmServices.OpenSubKey(ServiceName, true);
                    var imagePath = serviceKeyRw.GetValue("ImagePath") as string;
                    // Outer quotes are removed so the path is a plain file name, e.g.
                    // "C:\svc\app.exe" in quotes becomes C:\svc\app.exe.
                    if (imagePath.StartsWith("\""))
                    {
                        imagePath = imagePath.Substring(1);
                    }
                    if (imagePath.EndsWith("\""))
                    {
                        imagePath = imagePath.Substring(0, imagePath.Length - 1);
                    }
                    return imagePath;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion

        #region ServiceRunning

        /// <summary>
        /// Returns <c>true</c> if the service reported by <see cref="ServiceName"/> is currently running on the local
        /// system, <c>false</c> otherwise.
        /// </summary>
        /// <value><c>True</c> if the service reported by <see cref="ServiceName"/> is currently running on the local
        /// system, <c>false</c> otherwise.</value>
        public bool ServiceRunning
        {
            get
            {
                try
                {
                    // ServiceController caches the status after the first read until Refresh is
                    // called, so later reads on this instance repeat that first answer.
                    var status = _controller.Status;
                    return status == ServiceControllerStatus.Running;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion
        public bool IsServiceOnStation()
        {
            try
            {
                // Reading Status throws when no service of that name exists; that exception is the
                // only signal used here.
                var status = _controller.Status;
                Log.Info("[IsServiceOnStation] - yes");
                return true;
            }
            catch (Exception ex)
            {
                Log.Info("[IsServiceOnStation] - no service on the station", ex);
                return false;
            }
        }

        #region StartService

        /// <summary>
        /// Attempts to start the service reported by <see cref="ServiceName"/>.
        /// </summary>
        /// <returns><c>True</c> if the service was successfully started, <c>false</c> otherwise.</returns>
        public bool StartService()
        {
            try
            {
                // Start returns once the request is sent and does not wait for Running. Starting a
                // service that is already running throws and yields false.
                _controller.Start();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region StopService

        /// <summary>
        /// Attempts to stop the service reported by <see cref="ServiceName"/>.
        /// </summary>
        /// <returns><c>True</c> if the service was successfully stopped, <c>false</c> otherwise.</returns>
        public bool StopService()
        {
            try
            {
                // Stop likewise does not wait for Stopped; a service that cannot be stopped or is
                // not running yields false.
                _controller.Stop();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
