/*
 * Finds assembly files in a list of probe folders for loads the runtime could not satisfy, for
 * callers using either an AssemblyLoadContext or the AppDomain resolve event. Both entry points
 * funnel into ResolveCore, which picks a path with SelectAssemblyPath and then loads it through
 * the caller's loader. Selection sorts the name by prefix into PtOwned, Autodesk or Other and
 * applies rules that depend on whether the process is an AutoCAD host or a standalone tool. It
 * then probes the folders in order for Name.dll, with version checks for Other names. Decisions
 * can be appended to a text log when PT_ASMLOG is 1 or LoggingEnabled is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;

namespace FenroNor.PlantTools.AssemblyResolution
{
    internal static class PlantToolsAssemblyResolver
    {
        /// <summary>
        /// Per-thread guard: a resolve request raised on the same thread while a path is being
        /// selected returns null instead of recursing.
        /// </summary>
        [ThreadStatic]
        private static bool _resolving;

        /// <summary>
        /// -1 means not yet detected; otherwise it holds the ResolverHostKind value as an int.
        /// </summary>
        private static int _hostKind = -1;

        private static ResolverHostKind HostKind
        {
            get
            {
                // Concurrent first reads may each run detection; the process name does not change,
                // so each stores the same value.
                int cached = _hostKind;
                if (cached >= 0)
                    return (ResolverHostKind)cached;
                ResolverHostKind detected = DetectHostKind();
                Interlocked.Exchange(ref _hostKind, (int)detected);
                return detected;
            }
        }

        /// <summary>
        /// Process names starting with acad count as AutoCAD, and names containing
        /// PlantDataManager, PlantReporter or PlantBatch count as standalone, e.g.
        /// PlantBatchRunner. Anything else, or a failure to read the name, is Unknown, which gets
        /// neither host's special rules.
        /// </summary>
        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                string exe = Process.GetCurrentProcess().ProcessName ?? string.Empty;
                if (exe.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                    return ResolverHostKind.AutoCad;
                if (exe.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                   || exe.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                   || exe.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                    return ResolverHostKind.Standalone;
            }
            catch
            {
                // Leave host detection unresolved if the process cannot be inspected.
            }
            return ResolverHostKind.Unknown;
        }

        /// <summary>
        /// There is no requesting assembly here, so the AutoCAD requester gate never applies; the
        /// chosen path is loaded into the given context.
        /// </summary>
        public static Assembly ResolveViaLoadContext(AssemblyLoadContext context, AssemblyName requested, IList<string> probeDirectories)
        {
            if (context == null || requested == null)
                return null;

            return ResolveCore(
                requested,
                requestingAssembly: null,
                probeDirectories: probeDirectories,
                loader: path => context.LoadFromAssemblyPath(path));
        }

        /// <summary>
        /// An unparsable name returns null, leaving the load unresolved by this handler; a chosen
        /// path is loaded with Assembly.LoadFrom.
        /// </summary>
        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            if (args == null || string.IsNullOrEmpty(args.Name))
                return null;

            AssemblyName requested;
            try
            {
                requested = new AssemblyName(args.Name);
            }
            catch
            {
                return null;
            }

            return ResolveCore(
                requested,
                args.RequestingAssembly,
                probeDirectories,
                path => Assembly.LoadFrom(path));
        }

        /// <summary>
        /// Any exception while choosing a path is logged and treated as not found.
        /// </summary>
        private static Assembly ResolveCore(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories,
            Func<string, Assembly> loader)
        {
            if (_resolving)
                return null;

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
                // Cleared before the loader runs, so assemblies requested during the load itself
                // go through this resolution again.
                _resolving = false;
            }

            if (path == null)
                return null;

            try
            {
                // Load failures, e.g. a file that is not a valid assembly, are logged as
                // error:<type> and give null.
                return loader(path);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the path to load, or null. Host and requester rules can reject a name before any
        /// folder is probed; otherwise folders are tried in list order, and a folder that is blank,
        /// missing, unreadable or lacks the file is skipped. Once the file exists, PtOwned and
        /// Autodesk names take it at once, while Other names must pass their version rule or the
        /// search moves on to the next folder.
        /// </summary>
        private static string SelectAssemblyPath(AssemblyName requested, Assembly requestingAssembly, IList<string> probeDirectories)
        {
            if (probeDirectories == null || probeDirectories.Count == 0)
                return null;

            string simpleName = requested.Name;
            if (string.IsNullOrEmpty(simpleName))
                return null;

            AssemblyKind kind = Classify(simpleName);
            ResolverHostKind host = HostKind;

            // AutoCAD process: let Autodesk assemblies resolve from the AutoCAD host.
            if (kind == AssemblyKind.Autodesk && host == ResolverHostKind.AutoCad)
            {
                Log(simpleName, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            // AutoCAD process: leave the data providers it refuses to take from a probe folder to the host.
            if (host == ResolverHostKind.AutoCad && StartsWithAny(simpleName, AutoCadRefusedProviderPrefixes))
            {
                Log(simpleName, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // Requester gate: in AutoCAD, data providers are only served to PlantTools-owned requesters.
            if (host == ResolverHostKind.AutoCad && requestingAssembly != null
                && StartsWithAny(simpleName, DataProviderPrefixes)
                && !IsPlantToolsOwned(requestingAssembly))
            {
                Log(simpleName, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            // Both flags apply only to Other names; a name such as System.Data.SQLite.EF6 also
            // counts as strict, because matching is by prefix.
            bool strictVersion = kind == AssemblyKind.Other && StartsWithAny(simpleName, StrictVersionPrefixes);
            bool scriptCompiler = kind == AssemblyKind.Other && StartsWithAny(simpleName, ScriptCompilerPrefixes);

            string fileName = simpleName + ".dll";

            // In a standalone host, SQLite bypasses the version rules and is taken only from a
            // folder named NetCore.
            bool sqliteStandalone = host == ResolverHostKind.Standalone && string.Equals(simpleName, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase);

            foreach (string directory in probeDirectories)
            {
                if (string.IsNullOrWhiteSpace(directory))
                    continue;

                string candidatePath;
                try
                {
                    if (!Directory.Exists(directory))
                        continue;

                    candidatePath = Path.Combine(directory, fileName);
                    if (!File.Exists(candidatePath))
                        continue;
                }
                catch
                {
                    continue;
                }

                // PlantTools-owned assemblies: serve the first match.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(simpleName, requested.Version, host, "serve:pt-owned", candidatePath, null);
                    return candidatePath;
                }

                // Autodesk assemblies: only reachable here in a non-AutoCAD host (the AutoCAD case is rejected before probing, above).
                if (kind == AssemblyKind.Autodesk)
                {
                    Log(simpleName, requested.Version, host, "serve:autodesk-standalone-fallback", candidatePath, null);
                    return candidatePath;
                }

                // Other assemblies.
                Version candidateVersion;
                if (sqliteStandalone)
                {
                    // Standalone SQLite is only served from the NetCore folder.
                    bool netCoreUmbrella = IsNetCoreUmbrellaDir(directory);
                    if (netCoreUmbrella)
                    {
                        Log(simpleName, requested.Version, host, "serve:sqlite-standalone-netcore", candidatePath, TryReadVersion(candidatePath));
                        return candidatePath;
                    }
                    Log(simpleName, requested.Version, host, "skip:sqlite-standalone-non-netcore", candidatePath, null);
                }
                else
                {
                    candidateVersion = TryReadVersion(candidatePath);
                    // A request without a version takes script-compiler assemblies from the first
                    // folder that has them, and takes any other assembly only when its major
                    // version equals the runtime's, e.g. candidate 6.0.1 under runtime major 6.
                    if (requested.Version == null)
                    {
                        // null requested version.
                        if (scriptCompiler)
                        {
                            Log(simpleName, null, host, "serve:script-compiler", candidatePath, TryReadVersion(candidatePath));
                            return candidatePath;
                        }
                        // -1 when the runtime version cannot be read, which rejects every such
                        // candidate.
                        int runtimeMajor = SafeRuntimeMajor();
                        if (candidateVersion != null && runtimeMajor > 0 && candidateVersion.Major == runtimeMajor)
                        {
                            Log(simpleName, null, host, "serve:other-null-version-runtime-major", candidatePath, candidateVersion);
                            return candidatePath;
                        }
                        Log(simpleName, null, host, "skip:other-null-version", candidatePath, candidateVersion);
                    }
                    else
                    {
                        // Non-null requested version: exact version only for strict-version assemblies; otherwise major match.
                        if (candidateVersion != null && VersionMatches(candidateVersion, requested.Version, strictVersion))
                        {
                            Log(simpleName, requested.Version, host, strictVersion ? "serve:strict-version-match" : "serve:other-version-match", candidatePath, candidateVersion);
                            return candidatePath;
                        }
                        Log(simpleName, requested.Version, host, strictVersion ? "skip:strict-version-mismatch" : "skip:other-version-mismatch", candidatePath, candidateVersion);
                    }
                }
            }

            // No folder supplied an acceptable file, so the request is left unresolved.
            return null;
        }

        // Strict: major, minor and build must match; otherwise only the major version must match.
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
            try { return Environment.Version.Major; } catch { return -1; }
        }

        // ----------------------------------------------------------------
        // Classification.
        // ----------------------------------------------------------------
        private static AssemblyKind Classify(string simpleName)
        {
            // Owned prefixes are checked first, so a name matching both lists would count as
            // PtOwned; comparison ignores case, e.g. acdbmgd is Autodesk.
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

        // PlantTools-owned check on the requester (Assembly = RequestingAssembly param).
        private static bool IsPlantToolsOwned(Assembly asm)
        {
            // A requester whose name cannot be read counts as not owned, so in AutoCAD it is
            // refused data providers.
            try
            {
                string name = asm.GetName().Name;
                return !string.IsNullOrEmpty(name) && StartsWithAny(name, PtOwnedPrefixes);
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
                // A missing or unreadable file gives null, which fails every version rule.
                return AssemblyName.GetAssemblyName(assemblyPath).Version;
            }
            catch
            {
                return null;
            }
        }

        // True when the last segment of dir is the "NetCore" folder.
        private static bool IsNetCoreUmbrellaDir(string dir)
        {
            try
            {
                // Trailing separators are trimmed first, so both C:\x\NetCore and C:\x\netcore\
                // match.
                return string.Equals(
                    Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)),
                    "NetCore",
                    StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        // ----------------------------------------------------------------
        // Logging: requested assembly, host and chosen path. OFF unless PT_ASMLOG=1 or LoggingEnabled is set.
        // The env flag is read lazily, at Log() time.
        // ----------------------------------------------------------------
        // 0=unknown, 1=on, 2=off
        private static int _loggingState;
        private static string _logPath;
        private static readonly object LogGate = new object();

        /// <summary>
        /// Setting this overrides the environment flag for the rest of the process; reading it
        /// resolves the flag if neither has happened yet.
        /// </summary>
        public static bool LoggingEnabled
        {
            get { return ResolveLoggingState(); }
            set { _loggingState = value ? 1 : 2; }
        }

        private static bool ResolveLoggingState()
        {
            // Once a state is stored, the variable is not read again, so changing PT_ASMLOG later
            // has no effect; only the exact value 1 enables logging.
            int s = _loggingState;
            if (s != 0) return s == 1;
            bool on = false;
            try { on = string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal); } catch { }
            _loggingState = on ? 1 : 2;
            return on;
        }

        private static string LogPath
        {
            get
            {
                // The path is chosen once: a file under the common application data folder, whose
                // directory is created if needed, or a file in the temp folder if that fails.
                if (_logPath != null) return _logPath;
                string p;
                try
                {
                    string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "Log");
                    Directory.CreateDirectory(dir);
                    p = Path.Combine(dir, "AssemblyResolve_Log.txt");
                }
                catch { p = Path.Combine(Path.GetTempPath(), "PlantTools_AssemblyResolve.log"); }
                _logPath = p;
                return p;
            }
        }

        private static void Log(string requestedName, Version requestedVersion, ResolverHostKind host, string decision, string servedPath, Version servedVersion)
        {
            if (!ResolveLoggingState()) return;
            try
            {
                // Invariant culture keeps the line format the same under any locale, e.g.
                // "host=AutoCad req=AcDbMgd v=(none) -> skip:autodesk-prefer-host" with no path or
                // dll version appended.
                string line = string.Format(
                    CultureInfo.InvariantCulture,
                    "[{0:yyyy-MM-dd HH:mm:ss.fff}] host={1} req={2} v={3} -> {4}{5}{6}",
                    DateTime.Now,
                    host,
                    requestedName,
                    requestedVersion == null ? "(none)" : requestedVersion.ToString(),
                    decision,
                    servedPath == null ? string.Empty : " @ " + servedPath,
                    servedVersion == null ? string.Empty : " (dll v" + servedVersion.ToString() + ")");
                // Serializes appends from threads in this process; the lock does not coordinate
                // other processes writing the same file.
                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch
            {
                // Logging must never break assembly resolution.
            }
        }

        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            // Only the exception type name is recorded, e.g. error:FileLoadException, not its
            // message.
            if (!ResolveLoggingState()) return;
            try
            {
                string name = requested == null ? "(null)" : requested.Name;
                Version ver = requested == null ? null : requested.Version;
                Log(name, ver, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch { }
        }

        /// <summary>
        /// Names treated as this code's own; they are served from the first probe folder holding
        /// them, with no version check.
        /// </summary>
        private static readonly string[] PtOwnedPrefixes = new[]
        {
            "Pelbera", "AcPlant", "ACPlant", "PlantTools", "PlantToolResources", "PlantCommon", "PlantReporter", "PlantSync",
            "PlantLink", "PlantSpec", "PlantData", "PlantBatch", "PlantProject", "PlantCloud", "Swp", "DataCacheLibrary",
            "DevExpressUtils", "MigrationTool", "welriria", "UpdateInstaller"
        };

        /// <summary>
        /// Never served in an AutoCAD host; elsewhere they are served from the first folder holding
        /// them.
        /// </summary>
        private static readonly string[] AutodeskPrefixes = new[]
        {
            "PnP", "OGS", "Autodesk", "AdWindows", "AdApplicationFrameworkWpf", "AcCui", "AcTc", "AcCoreConsole",
            "AcWindows", "AcDb", "accore", "acdb", "acmgd", "AcGe", "AcDs", "AcPal", "AcDraw", "AcUnderlay", "adui",
            "AdImaging", "AdIntImg", "Aecc", "Asdk", "Aec"
        };

        /// <summary>
        /// A requested version must match these in major, minor and build.
        /// </summary>
        private static readonly string[] StrictVersionPrefixes = new[] { "System.Data.SQLite", "Microsoft.Data.SqlClient" };

        /// <summary>
        /// Served from the first folder holding them when requested without a version.
        /// </summary>
        private static readonly string[] ScriptCompilerPrefixes = new[] { "Microsoft.CodeAnalysis" };

        /// <summary>
        /// In AutoCAD these are served only to requesters whose names match the owned prefixes.
        /// </summary>
        private static readonly string[] DataProviderPrefixes = new[] { "System.Data.SQLite", "System.Data.OleDb", "System.Data.SqlClient", "Microsoft.Data.SqlClient" };

        /// <summary>
        /// Refused in AutoCAD whoever asks, before the requester gate; Microsoft.Data.SqlClient
        /// does not match this prefix and still goes through that gate.
        /// </summary>
        private static readonly string[] AutoCadRefusedProviderPrefixes = new[] { "System.Data.SqlClient" };

        private enum AssemblyKind
        {
            PtOwned = 0,
            Autodesk = 1,
            Other = 2,
        }
    }
}
