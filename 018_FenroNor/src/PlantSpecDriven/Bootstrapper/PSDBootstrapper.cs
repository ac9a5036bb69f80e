/*
 * Registers a handler on the default load context that serves assemblies the runtime cannot find
 * from a list of folders under the common application data directory. A module initializer fills
 * the shared static list first and then subscribes the handler, so the first failed load already
 * sees every folder. The list is probed in insertion order: host-version subfolder, then NetCore,
 * then the base Libraries folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using FenroNor.PlantTools.AssemblyResolution;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices.Core;

namespace FenroNor.PlantSpecDriven.Bootstrapper
{
    public class PSDBootstrapper : Autodesk.AutoCAD.Runtime.IExtensionApplication
    {
        #region Fields

        /// <summary>
        /// Base Libraries folder, set once in the static constructor; every probe folder is derived
        /// from it.
        /// </summary>
        public static string GeneralDllPath;

        /// <summary>
        /// Ordered, duplicate-free probe list shared by every instance; the resolver returns the
        /// first acceptable file it finds in this order.
        /// </summary>
        private static List<string> _moduleDirectories;

        #endregion Fields

        #region Constructors

        static PSDBootstrapper()
        {
            GeneralDllPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "FenroNor",
                "PlantTools",
                "General",
                "Libraries"
                );

            _moduleDirectories = new List<string>();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The runtime runs this once when the module loads, before other code in it, so resolution
        /// is in place before dependent types are touched.
        /// </summary>
        [ModuleInitializer]
        internal static void EarlyInit()
        {
            try
            {
                var bootstrapper = new PSDBootstrapper();
                // Must precede the subscription so the handler never probes a half-filled list.
                bootstrapper.SetupDirectories();
                AssemblyLoadContext.Default.Resolving += bootstrapper.DefaultContext_Resolving;
            }
            catch (System.Exception)
            {
                // Swallow errors in early init to avoid breaking the module entirely.
            }
        }

        /// <summary>
        /// Intentionally empty; all setup happens in EarlyInit.
        /// </summary>
        public void Initialize()
        {
        }

        public void Terminate()
        {
            AssemblyLoadContext.Default.Resolving -= DefaultContext_Resolving;
        }

        private void SetupDirectories()
        {
            // Null when the host version has no folder mapping; AddDirectory drops it and the list
            // keeps only the NetCore and base entries.
            AddDirectory(GetGlobalLibAcadSubPath(GeneralDllPath));
            AddDirectory(Path.Combine(GeneralDllPath, "NetCore"));
            AddDirectory(GeneralDllPath);
        }

        private void AddDirectory(string path)
        {
            // Contains is an exact, case-sensitive string comparison, so only identical spellings
            // are treated as duplicates.
            if (!string.IsNullOrWhiteSpace(path) && !_moduleDirectories.Contains(path))
            {
                _moduleDirectories.Add(path);
            }
        }

        private string GetGlobalLibAcadSubPath(string baseGlobalLibPath)
        {
            string versionFolder = null;
            var hostVersion = Application.Version;
            // Example: a host reporting 25.1 maps to folder "2026", giving ...\Libraries\2026;
            // 24.x or 26.1 yields null.
            switch (hostVersion.Major)
            {
                case 25:
                    if (hostVersion.Minor == 0) versionFolder = "2025";
                    else if (hostVersion.Minor == 1) versionFolder = "2026";
                    break;
                case 26:
                    if (hostVersion.Minor == 0) versionFolder = "2027";
                    break;
            }

            return versionFolder != null
                ? Path.Combine(baseGlobalLibPath, versionFolder)
                : null;
        }

        private Assembly DefaultContext_Resolving(AssemblyLoadContext context, AssemblyName assemblyName)
        {
            // A null result lets other handlers or the runtime's own failure path take over.
            return PlantToolsAssemblyResolver.ResolveViaLoadContext(context, assemblyName, _moduleDirectories);
        }

        #endregion Methods
    }
}
