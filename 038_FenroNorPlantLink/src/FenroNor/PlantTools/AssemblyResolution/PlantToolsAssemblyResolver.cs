/*
 * Decides which assembly file, if any, to hand back when the runtime cannot bind an assembly by
 * itself, and can log each decision. ResolveViaAppDomain parses the requested name and passes it
 * to ResolveCore, which guards against reentry on the same thread, asks SelectAssemblyPath for a
 * file and then loads it with the given loader. SelectAssemblyPath sorts the name into one of
 * three kinds by prefix, checks which host process it runs in, and walks the probe directories in
 * order under kind- and version-specific rules. Host kind, logging state and log path are worked
 * out once and cached in static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace FenroNor.PlantTools.AssemblyResolution
{
    internal static class PlantToolsAssemblyResolver
    {
        /// <summary>
        /// Detected lazily: _hostKind holds -1 until first use, then the detected enum value as an
        /// int. Unknown is cached too, so detection normally runs once. Two threads racing may both
        /// detect, but they compute from the same process name and store the same value.
        /// </summary>
        private static ResolverHostKind HostKind
        {
            get
            {
                int raw = _hostKind;
                if (raw >= 0)
                    return (ResolverHostKind)raw;

                ResolverHostKind detected = DetectHostKind();
                Interlocked.Exchange(ref _hostKind, (int)detected);
                return detected;
            }
        }

        /// <summary>
        /// A process name starting with acad (case-insensitive) means AutoCAD. A name containing
        /// any of the three standalone tool names means Standalone. Any other name, or a failure
        /// reading the process, gives Unknown.
        /// </summary>
        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                string processName = Process.GetCurrentProcess().ProcessName ?? string.Empty;

                if (processName.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                    return ResolverHostKind.AutoCad;

                if (processName.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                    || processName.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                    || processName.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return ResolverHostKind.Standalone;
                }
            }
            catch { /* fall through */ }

            return ResolverHostKind.Unknown;
        }

        /// <summary>
        /// Entry point for an AppDomain AssemblyResolve handler. A null or empty name, or one
        /// AssemblyName cannot parse, returns null, so the runtime's normal bind failure stands.
        /// Files are loaded with Assembly.LoadFrom.
        /// </summary>
        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            if (args == null || string.IsNullOrEmpty(args.Name))
                return null;

            AssemblyName requested;
            try { requested = new AssemblyName(args.Name); }
            catch { return null; }

            return ResolveCore(requested, args.RequestingAssembly, probeDirectories,
                path => Assembly.LoadFrom(path));
        }

        private static Assembly ResolveCore(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories,
            Func<string, Assembly> loader)
        {
            // Per-thread reentrancy guard on a [ThreadStatic] field: if path selection itself
            // triggers another resolve on this thread, the nested request gets null instead of
            // recursing. The flag covers selection only and is cleared before the loader runs.
            if (_resolving) return null;
            _resolving = true;

            string path;
            try
            {
                path = SelectAssemblyPath(requested, requestingAssembly, probeDirectories);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                path = null;
            }
            finally
            {
                _resolving = false;
            }

            if (path == null)
                return null;

            // A load failure is logged and turned into null, so no exception escapes to the
            // resolve handler.
            try
            {
                return loader(path);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the full path to serve, or null. The AutoCAD refusal rules run first and end the
        /// search before any directory is probed. The remaining rules are applied per directory,
        /// and the first directory whose simpleName.dll passes them wins.
        /// </summary>
        private static string SelectAssemblyPath(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories)
        {
            if (probeDirectories == null || probeDirectories.Count == 0)
                return null;

            string simpleName = requested.Name;
            if (string.IsNullOrEmpty(simpleName))
                return null;

            AssemblyKind kind = Classify(simpleName);
            ResolverHostKind host = HostKind;

            // Autodesk assemblies are left to the running AutoCAD host.
            if (kind == AssemblyKind.Autodesk && host == ResolverHostKind.AutoCad)
            {
                Log(simpleName, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            // On AutoCAD, refuse the listed data-provider names outright.
            if (host == ResolverHostKind.AutoCad && StartsWithAny(simpleName, AutoCadRefusedProviderPrefixes))
            {
                Log(simpleName, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // On AutoCAD, data-provider names are only served when the requesting assembly
            // is PlantTools-owned.
            if (host == ResolverHostKind.AutoCad
                && requestingAssembly != null
                && StartsWithAny(simpleName, DataProviderPrefixes)
                && !IsPlantToolsOwned(requestingAssembly))
            {
                // Reached only when the requester is known and not PlantTools-owned. A null
                // requesting assembly skips this rule and falls through to probing.
                Log(simpleName, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            // strict covers the two listed SQL providers and scriptCompilerClosure covers
            // Microsoft.CodeAnalysis names. Both also require kind Other, which every name with
            // these prefixes has, since none of them starts with a PT-owned or Autodesk prefix.
            bool strict = kind == AssemblyKind.Other && StartsWithAny(simpleName, StrictVersionPrefixes);
            bool scriptCompilerClosure = kind == AssemblyKind.Other && StartsWithAny(simpleName, ScriptCompilerPrefixes);

            string fileName = simpleName + ".dll";

            // Directories are tried in list order. Blank, missing or inaccessible entries, and
            // directories without the file, are skipped silently.
            foreach (string dir in probeDirectories)
            {
                if (string.IsNullOrWhiteSpace(dir)) continue;

                string candidate;
                try
                {
                    if (!Directory.Exists(dir)) continue;
                    candidate = Path.Combine(dir, fileName);
                    if (!File.Exists(candidate)) continue;
                }
                catch { continue; }

                // PT-owned: serve our own assemblies on any host.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(simpleName, requested.Version, host, "serve:pt-owned", candidate, null);
                    return candidate;
                }

                // Autodesk on other hosts: serve our copy as a fallback.
                if (kind == AssemblyKind.Autodesk)
                {
                    Log(simpleName, requested.Version, host, "serve:autodesk-standalone-fallback", candidate, null);
                    return candidate;
                }

                // Reads the version from the file's metadata without loading it. An unreadable
                // file gives null, which fails every version test below except the unconditional
                // script compiler case.
                Version candidateVersion = TryReadVersion(candidate);

                if (requested.Version == null)
                {
                    // The runtime asked without a version: the script compiler closure is always
                    // served, anything else only when its major version matches the runtime's.
                    if (scriptCompilerClosure)
                    {
                        Log(simpleName, null, host, "serve:script-compiler", candidate, TryReadVersion(candidate));
                        return candidate;
                    }

                    int runtimeMajor = SafeRuntimeMajor();
                    if (candidateVersion != null && runtimeMajor > 0 && candidateVersion.Major == runtimeMajor)
                    {
                        Log(simpleName, null, host, "serve:other-null-version-runtime-major", candidate, candidateVersion);
                        return candidate;
                    }

                    Log(simpleName, null, host, "skip:other-null-version", candidate, candidateVersion);
                    continue;
                }

                if (candidateVersion != null && VersionMatches(candidateVersion, requested.Version, strict))
                {
                    Log(simpleName, requested.Version, host,
                        strict ? "serve:strict-version-match" : "serve:other-version-match",
                        candidate, candidateVersion);
                    return candidate;
                }

                Log(simpleName, requested.Version, host,
                    strict ? "skip:strict-version-mismatch" : "skip:other-version-mismatch",
                    candidate, candidateVersion);
            }

            // Null here means no probe directory held an acceptable file.
            return null;
        }

        /// <summary>
        /// Revision is never compared, even in strict mode.
        /// </summary>
        private static bool VersionMatches(Version candidate, Version requestedVersion, bool strict)
        {
            if (strict)
                return candidate.Major == requestedVersion.Major
                    && candidate.Minor == requestedVersion.Minor
                    && candidate.Build == requestedVersion.Build;

            return candidate.Major == requestedVersion.Major;
        }

        private static int SafeRuntimeMajor()
        {
            try { return Environment.Version.Major; }
            catch { return -1; }
        }

        /// <summary>
        /// PT-owned prefixes are tested first, so a name matching both lists counts as PT-owned.
        /// Matching is a case-insensitive prefix test: PnPDataObjects is Autodesk and PlantLinkCore
        /// is PT-owned.
        /// </summary>
        private static AssemblyKind Classify(string simpleName)
        {
            if (StartsWithAny(simpleName, PtOwnedPrefixes))
                return AssemblyKind.PtOwned;

            if (StartsWithAny(simpleName, AutodeskPrefixes))
                return AssemblyKind.Autodesk;

            return AssemblyKind.Other;
        }

        private static bool StartsWithAny(string name, string[] prefixes)
        {
            for (int i = 0; i < prefixes.Length; i++)
            {
                if (name.StartsWith(prefixes[i], StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Any failure reading the name counts as not owned, which makes the data-provider rule
        /// refuse the request.
        /// </summary>
        private static bool IsPlantToolsOwned(Assembly asm)
        {
            try
            {
                string name = asm.GetName().Name;
                return !string.IsNullOrEmpty(name) && StartsWithAny(name, PtOwnedPrefixes);
            }
            catch { return false; }
        }

        private static Version TryReadVersion(string assemblyPath)
        {
            try { return AssemblyName.GetAssemblyName(assemblyPath).Version; }
            catch { return null; }
        }

        /// <summary>
        /// Setting the property overrides PT_ASMLOG for the rest of the process. Reading it
        /// triggers the one-time environment lookup if nothing has been set yet.
        /// </summary>
        public static bool LoggingEnabled
        {
            get { return ResolveLoggingState(); }
            set { _loggingState = value ? 1 : 2; }
        }

        /// <summary>
        /// _loggingState is 0 when undecided, 1 when enabled and 2 when disabled. Only the exact
        /// value 1 in PT_ASMLOG enables logging. The result is cached, so later changes to the
        /// variable have no effect.
        /// </summary>
        private static bool ResolveLoggingState()
        {
            int state = _loggingState;
            if (state != 0)
                return state == 1;

            bool enabled = false;
            try
            {
                enabled = string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal);
            }
            catch { }

            _loggingState = enabled ? 1 : 2;
            return enabled;
        }

        /// <summary>
        /// Prefers a Log folder under the common application data directory, creating it if needed.
        /// If that fails, the temp directory is used. The path is cached after the first call.
        /// </summary>
        private static string LogPath
        {
            get
            {
                if (_logPath != null)
                    return _logPath;

                string path;
                try
                {
                    string dir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "FenroNor", "PlantTools", "Log");
                    Directory.CreateDirectory(dir);
                    path = Path.Combine(dir, "AssemblyResolve_Log.txt");
                }
                catch
                {
                    path = Path.Combine(Path.GetTempPath(), "PlantTools_AssemblyResolve.log");
                }

                _logPath = path;
                return path;
            }
        }

        /// <summary>
        /// Writes one line per decision: a millisecond timestamp, host, requested name and version
        /// (or "(none)"), the decision tag, and the file's path and version when a file is
        /// involved. Writes are serialized on LogGate, and any failure is swallowed, so logging
        /// cannot break resolution.
        /// </summary>
        private static void Log(string requestedName, Version requestedVersion, ResolverHostKind host, string decision, string servedPath, Version servedVersion)
        {
            if (!ResolveLoggingState())
                return;

            try
            {
                string line = string.Format(
                    CultureInfo.InvariantCulture,
                    "[{0:yyyy-MM-dd HH:mm:ss.fff}] host={1} req={2} v={3} -> {4}{5}{6}",
                    DateTime.Now,
                    host,
                    requestedName,
                    requestedVersion == null ? "(none)" : requestedVersion.ToString(),
                    decision,
                    servedPath == null ? string.Empty : " @ " + servedPath,
                    servedVersion != null ? " (dll v" + servedVersion + ")" : string.Empty);

                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch { }
        }

        /// <summary>
        /// Records only the exception's type name, as an error decision; the message is not logged.
        /// </summary>
        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            if (!ResolveLoggingState())
                return;

            try
            {
                string name = requested == null ? "(null)" : requested.Name;
                Version version = requested == null ? null : requested.Version;
                Log(name, version, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch { }
        }

        private static readonly string[] PtOwnedPrefixes =
        {
            "Pelbera",
            "AcPlant",
            "ACPlant",
            "PlantTools",
            "PlantToolResources",
            "PlantCommon",
            "PlantReporter",
            "PlantSync",
            "PlantLink",
            "PlantSpec",
            "PlantData",
            "PlantBatch",
            "PlantProject",
            "PlantCloud",
            "Swp",
            "DataCacheLibrary",
            "DevExpressUtils",
            "MigrationTool",
            "welriria",
            "UpdateInstaller"
        };

        private static readonly string[] AutodeskPrefixes =
        {
            "PnP",
            "OGS",
            "Autodesk",
            "AdWindows",
            "AdApplicationFrameworkWpf",
            "AcCui",
            "AcTc",
            "AcCoreConsole",
            "AcWindows",
            "AcDb",
            "accore",
            "acdb",
            "acmgd",
            "AcGe",
            "AcDs",
            "AcPal",
            "AcDraw",
            "AcUnderlay",
            "adui",
            "AdImaging",
            "AdIntImg",
            "Aecc",
            "Asdk",
            "Aec"
        };

        private static readonly string[] StrictVersionPrefixes =
        {
            "System.Data.SQLite",
            "Microsoft.Data.SqlClient"
        };

        private static readonly string[] ScriptCompilerPrefixes =
        {
            "Microsoft.CodeAnalysis"
        };

        private static readonly string[] DataProviderPrefixes =
        {
            "System.Data.SQLite",
            "System.Data.OleDb",
            "System.Data.SqlClient",
            "Microsoft.Data.SqlClient"
        };

        /// <summary>
        /// System.Data.SqlClient is also a data-provider prefix. On AutoCAD this refusal list is
        /// checked first, so that provider is refused whatever assembly asks for it.
        /// </summary>
        private static readonly string[] AutoCadRefusedProviderPrefixes =
        {
            "System.Data.SqlClient"
        };

        private static int _hostKind = -1;
        [ThreadStatic]
        private static bool _resolving;
        private static int _loggingState;
        private static string _logPath;
        private static readonly object LogGate = new object();

        private enum AssemblyKind
        {
            PtOwned,
            Autodesk,
            Other
        }
    }
}
