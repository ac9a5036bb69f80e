using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace FenroNor.PlantTools.AssemblyResolution
{
    /// <summary>
    /// Deterministic PT-only AssemblyResolve. Resolves PlantTools-owned (Aqa*) assemblies and
    /// other dependencies from the module probe directories. Deliberately builds no UI/dialog:
    /// unresolved requests return null so the host loader raises its own exception; the optional log is opt-in.
    ///
    /// Single ordered probe (file-exists order) over a pre-built probe list:
    ///   A PlantTools-owned   -> serve the DLL from the first probe directory holding it.
    ///   B Autodesk           -> never served inside AutoCAD (prefer-host); otherwise served from the probe dirs.
    ///   C Other              -> version-safe entries require exact Major.Minor.Build, the rest a matching major;
    ///                           a request without version is served only for the script compiler or a runtime-major DLL.
    ///   else / probe miss    -> null (host loader errors).
    /// </summary>
    internal static class PlantToolsAssemblyResolver
    {
        // [ThreadStatic] reentrancy guard: never recurse into our own resolver.
        [ThreadStatic]
        private static bool _resolving;

        private enum AssemblyKind { PtOwned, Autodesk, Other }

        // PlantTools-owned prefixes (A). Lives beside Autodesk match → strict order (A before B/C).
        private static readonly string[] PtOwnedPrefixes =
        {
            "Aqa", "AcPlant", "ACPlant", "PlantTools", "PlantToolResources", "PlantCommon", "PlantReporter", "PlantSync",
            "PlantLink", "PlantSpec", "PlantData", "PlantBatch", "PlantProject", "PlantCloud", "Swp",
            "DataCacheLibrary", "DevExpressUtils", "MigrationTool", "welriria", "UpdateInstaller",
        };

        // Autodesk / CAD prefixes (B).
        private static readonly string[] AutodeskPrefixes =
        {
            "PnP", "OGS", "Autodesk", "AdWindows", "AdApplicationFrameworkWpf", "AcCui", "AcTc", "AcCoreConsole", "AcWindows",
            "AcDb", "accore", "acdb", "acmgd", "AcGe", "AcDs", "AcPal", "AcDraw", "AcUnderlay", "adui", "AdImaging",
            "AdIntImg", "Aecc", "Asdk", "Aec",
        };

        // (C) version-safe prefixes served ONLY from a PT probe dir, major.minor.build strict.
        private static readonly string[] StrictVersionPrefixes = { "System.Data.SQLite", "Microsoft.Data.SqlClient" };

        // (C) version-agnostic dependency, served ONLY from a PT probe dir. major-match / null-version serve.
        private static readonly string[] ScriptCompilerPrefixes = { "Microsoft.CodeAnalysis" };

        // Data-provider family: PT serves its own copies, but NEVER inside a host whose own providers must win.
        private static readonly string[] DataProviderPrefixes =
        {
            "System.Data.SQLite", "System.Data.OleDb", "System.Data.SqlClient", "Microsoft.Data.SqlClient",
        };

        /// <summary>
        /// Label for a versioned "Other" request whose probe copy was rejected because the request
        /// carried no version. The loop then moves on to the next probe directory.
        /// </summary>
        private const string Version500vNullFallbackSkip = "skip:other-null-version";

        // AutoCAD-host only: PT must not globally shadow SqlClient with its bundled copy.
        // Non-AutoCAD hosts may still receive PT's SqlClient probe copy.
        private static readonly string[] AutoCadRefusedProviderPrefixes =
        {
            "System.Data.SqlClient",
        };

        /// <summary>
        /// Cached ResolverHostKind as an int. -1 means the host has not been detected yet. Any
        /// value of 0 or more is a cast enum value.
        /// </summary>
        private static int _hostKind = -1;

        private static ResolverHostKind HostKind
        {
            get
            {
                int cached = _hostKind;
                // Two threads may both miss the cache and detect at once. Both get the same answer
                // from the process name, so the race only costs a repeated detection.
                if (cached >= 0)
                {
                    return (ResolverHostKind)cached;
                }

                ResolverHostKind detected = DetectHostKind();
                System.Threading.Interlocked.Exchange(ref _hostKind, (int)detected);
                return detected;
            }
        }

        // The host is detected from the executable name.
        // AutoCAD is checked first (acad / acad.exe) so CAD launches keep prefer-host.
        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                string name = Process.GetCurrentProcess().ProcessName ?? string.Empty;
                // This is a prefix match, so any process whose name begins with "acad" counts as
                // AutoCAD. This check runs before the standalone names.
                if (name.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                {
                    return ResolverHostKind.AutoCad;
                }

                if (name.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return ResolverHostKind.Standalone;
                }
            }
            catch
            {
                // fall through: unknown host.
            }

            // A failure to read the process name also ends here. An unknown host gets the
            // non-AutoCAD rules, so Autodesk and provider DLLs may then be served from the probe
            // directories.
            return ResolverHostKind.Unknown;
        }

        /// <summary>Sync wrapper. <paramref name="probeDirectories"/> is pre-built and ordered.</summary>
        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            // Returning null lets the runtime raise its normal load failure. A resolver that
            // throws here would replace that failure.
            if (args == null || string.IsNullOrEmpty(args.Name))
            {
                return null;
            }

            AssemblyName requested;
            try
            {
                // A display name that cannot be parsed is treated as unresolvable rather than
                // passed on as an exception.
                requested = new AssemblyName(args.Name);
            }
            catch
            {
                return null;
            }

            return ResolveCore(requested, args.RequestingAssembly, probeDirectories, path => Assembly.LoadFrom(path));
        }

        /// <summary>Testable core; resolution is independent of the actually loaded loader.</summary>
        private static Assembly ResolveCore(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories,
            Func<string, Assembly> loader)
        {
            // A DLL read during selection can raise AssemblyResolve again on the same thread. The
            // flag makes that nested call return null instead of recursing.
            if (_resolving)
            {
                return null;
            }

            _resolving = true;
            string servedPath;
            try
            {
                servedPath = SelectAssemblyPath(requested, requestingAssembly, probeDirectories);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                servedPath = null;
            }
            finally
            {
                // The flag is cleared before the loader runs, so an assembly load that needs
                // further dependencies can still be resolved.
                _resolving = false;
            }

            if (servedPath == null)
            {
                return null;
            }

            try
            {
                // Assembly.LoadFrom loads into the load-from context. A DLL at a path already
                // loaded under the same identity is reused by the runtime.
                return loader(servedPath);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        /// <summary>
        /// Pure A/B/C decision. Probes only pre-built PT-supplied, existing directories
        /// (file-exists order).
        /// </summary>
        private static string SelectAssemblyPath(AssemblyName requested, Assembly requestingAssembly, IList<string> probeDirectories)
        {
            if (probeDirectories == null || probeDirectories.Count == 0)
            {
                return null;
            }

            string name = requested.Name;
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            AssemblyKind kind = Classify(name);
            ResolverHostKind host = HostKind;
            bool autoCad = host == ResolverHostKind.AutoCad;

            // The AutoCAD checks run before any disk probing. Host-owned names are refused in
            // AutoCAD even when a probe directory holds a copy.
            if (kind == AssemblyKind.Autodesk && autoCad)
            {
                Log(name, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            if (autoCad && StartsWithAny(name, AutoCadRefusedProviderPrefixes))
            {
                Log(name, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // Inside AutoCAD, data providers are only served to PlantTools-owned requesters.
            bool isProvider = StartsWithAny(name, DataProviderPrefixes);
            // When the requester is null, the request is treated as coming from PlantTools and the
            // provider may still be served.
            if (autoCad && isProvider && requestingAssembly != null && !IsPlantToolsOwned(requestingAssembly))
            {
                Log(name, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            // The strict and script-compiler flags only apply to "Other" names. A PlantTools or
            // Autodesk prefix takes precedence over them.
            bool strict = kind == AssemblyKind.Other && StartsWithAny(name, StrictVersionPrefixes);
            bool scriptCompiler = kind == AssemblyKind.Other && StartsWithAny(name, ScriptCompilerPrefixes);
            string dllName = name + ".dll";

            foreach (string dir in probeDirectories)
            {
                if (string.IsNullOrWhiteSpace(dir))
                {
                    continue;
                }

                string candidate;
                try
                {
                    // An unreadable or missing directory is skipped, not treated as an error. The
                    // next directory in the list keeps its turn.
                    if (!Directory.Exists(dir))
                    {
                        continue;
                    }

                    candidate = Path.Combine(dir, dllName);
                    if (!File.Exists(candidate))
                    {
                        continue;
                    }
                }
                catch
                {
                    continue;
                }

                // PlantTools-owned DLLs are served from the first directory that holds the file,
                // with no version check.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(name, requested.Version, host, "serve:pt-owned", candidate, null);
                    return candidate;
                }

                if (kind == AssemblyKind.Autodesk)
                {
                    // Only reachable outside the AutoCAD host (AutoCAD returned before probe loop).
                    Log(name, requested.Version, host, "serve:autodesk-standalone-fallback", candidate, null);
                    return candidate;
                }

                // (C) Other: version-safe entries must equal the requested Major.Minor.Build;
                // other entries major-match. Requests without version are handled separately.
                Version servedVersion = TryReadVersion(candidate);
                // A request that carries no version can still be served in two cases:
                // Microsoft.CodeAnalysis always, and any other DLL whose major version equals the
                // CLR major. On .NET Framework 4.x that is 4, so a 4.x DLL is served and a 5.0 DLL
                // is skipped.
                if (requested.Version == null)
                {
                    if (scriptCompiler)
                    {
                        Log(name, null, host, "serve:script-compiler", candidate, TryReadVersion(candidate));
                        return candidate;
                    }

                    int runtimeMajor = SafeRuntimeMajor();
                    if (servedVersion != null && runtimeMajor > 0 && servedVersion.Major == runtimeMajor)
                    {
                        Log(name, null, host, "serve:other-null-version-runtime-major", candidate, servedVersion);
                        return candidate;
                    }

                    Log(name, null, host, Version500vNullFallbackSkip, candidate, servedVersion);
                    continue;
                }

                // A DLL whose version cannot be read is never served to a versioned request.
                if (servedVersion != null && VersionMatches(servedVersion, requested.Version, strict))
                {
                    Log(name, requested.Version, host, strict ? "serve:strict-version-match" : "serve:other-version-match", candidate, servedVersion);
                    return candidate;
                }

                Log(name, requested.Version, host, strict ? "skip:strict-version-mismatch" : "skip:other-version-mismatch", candidate, servedVersion);
            }

            return null;
        }

        private static bool VersionMatches(Version candidate, Version requestedVersion, bool strict)
        {
            if (strict)
            {
                return candidate.Major == requestedVersion.Major
                    && candidate.Minor == requestedVersion.Minor
                    && candidate.Build == requestedVersion.Build;
            }

            return candidate.Major == requestedVersion.Major;
        }

        private static int SafeRuntimeMajor()
        {
            try
            {
                return Environment.Version.Major;
            }
            catch
            {
                return -1;
            }
        }

        private static AssemblyKind Classify(string simpleName)
        {
            if (StartsWithAny(simpleName, PtOwnedPrefixes))
            {
                return AssemblyKind.PtOwned;
            }

            if (StartsWithAny(simpleName, AutodeskPrefixes))
            {
                return AssemblyKind.Autodesk;
            }

            return AssemblyKind.Other;
        }

        /// <summary>
        /// The match is a case-insensitive prefix. "Aqa" also matches a name like "AqaX.Core", and
        /// "Aec" also covers "AecBase".
        /// </summary>
        private static bool StartsWithAny(string name, string[] prefixes)
        {
            for (int i = 0; i < prefixes.Length; i++)
            {
                if (name.StartsWith(prefixes[i], StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This works like Classify's first step, so a requester counts as PlantTools-owned exactly
        /// when its own simple name would be classified PtOwned.
        /// </summary>
        private static bool IsPlantToolsOwned(Assembly asm)
        {
            try
            {
                string simple = asm.GetName().Name;
                return !string.IsNullOrEmpty(simple) && StartsWithAny(simple, PtOwnedPrefixes);
            }
            catch
            {
                return false;
            }
        }

        private static Version TryReadVersion(string assemblyPath)
        {
            try
            {
                // GetAssemblyName reads only the manifest and does not load the file. A DLL that
                // is not a managed assembly yields null.
                return AssemblyName.GetAssemblyName(assemblyPath).Version;
            }
            catch
            {
                return null;
            }
        }

        // ---------------------------------------------------------------- log ----
        // Opt-in (PT_ASMLOG=1 or LoggingEnabled). Always no-op normally.

        private static int _loggingState; // 0 unresolved, 1 on, 2 off
        private static readonly object LogGate = new object();

        /// <summary>Manual opt-in override (also honoured via the PT_ASMLOG environment variable).</summary>
        public static bool LoggingEnabled
        {
            get { return ResolveLoggingState(); }
            // An explicit setting overrides the PT_ASMLOG variable, because state 1 or 2 is never
            // read again from the environment.
            set { _loggingState = value ? 1 : 2; }
        }

        private static bool ResolveLoggingState()
        {
            int state = _loggingState;
            if (state != 0)
            {
                return state == 1;
            }

            bool on = false;
            try
            {
                on = string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal);
            }
            catch
            {
                // environment inaccessible => off
            }

            // The environment is read once per process. Changing PT_ASMLOG later has no effect.
            _loggingState = on ? 1 : 2;
            return on;
        }

        private static string _logPath;

        private static string LogPath
        {
            get
            {
                if (_logPath != null)
                {
                    return _logPath;
                }

                string folder;
                try
                {
                    string baseDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "Log");
                    Directory.CreateDirectory(baseDir);
                    folder = Path.Combine(baseDir, "AssemblyResolve_Log.txt");
                }
                catch
                {
                    // If the shared application-data folder cannot be created, logging falls back
                    // to the user temp directory.
                    folder = Path.Combine(Path.GetTempPath(), "PlantTools_AssemblyResolve.log");
                }

                _logPath = folder;
                return folder;
            }
        }

        private static void Log(string requestedName, Version requestedVersion, ResolverHostKind host, string decision, string servedPath, Version servedVersion)
        {
            if (!ResolveLoggingState())
            {
                return;
            }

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
                    servedVersion == null ? string.Empty : " (dll v" + servedVersion + ")");
                // The lock only orders writers inside this process. Other processes appending to
                // the same file are not synchronized.
                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch
            {
                // logging never throws.
            }
        }

        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            if (!ResolveLoggingState())
            {
                return;
            }

            try
            {
                string reqName = requested == null ? "(null)" : requested.Name;
                Version reqV = requested == null ? null : requested.Version;
                Log(reqName, reqV, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch
            {
                // logging never throws.
            }
        }
    }
}
