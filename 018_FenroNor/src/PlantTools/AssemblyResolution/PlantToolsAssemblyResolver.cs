/*
 * Decides, for a name the runtime could not resolve, whether a same-named file in caller-supplied
 * probe directories may be loaded, and loads it. Both public entry points funnel into ResolveCore,
 * which blocks re-entry on the same thread, asks SelectAssemblyPath for a path and then calls the
 * supplied loader. Selection classifies the simple name by prefix, detects the host once from the
 * process name, refuses some names under AutoCAD, then walks the directories in order and returns
 * the first file that passes the kind and version rules. Optional logging appends one line per
 * decision, gated by a flag cached on first use.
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
    /// <summary>
    /// Unknown covers both an unmatched process name and a failed lookup; only AutoCad gets the
    /// host-deference rules, so Unknown behaves like Standalone.
    /// </summary>
    internal enum ResolverHostKind
    {
        AutoCad = 0,
        Standalone = 1,
        Unknown = 2
    }

    /// <summary>
    /// Static resolution policy for AssemblyLoadContext.Default.Resolving and
    /// AppDomain.CurrentDomain.AssemblyResolve handlers. Never throws.
    /// Verbose log (PT_ASMLOG=1 or LoggingEnabled) goes to COMMON APPDATA\FenroNor\PlantTools\Log\AssemblyResolve_Log.txt
    /// (fallback %TEMP%).
    /// </summary>
    internal static class PlantToolsAssemblyResolver
    {
        // PlantTools first-party names: always served from our own folders.
        private static readonly string[] PtOwnedPrefixes =
        {
            "Pelbera", "BelvoVia", "BelvoVia", "PlantTools", "PlantToolResources", "PlantCommon",
            "PlantReporter", "PlantSync", "PlantLink", "PlantSpec", "PlantData", "PlantBatch",
            "PlantProject", "PlantCloud", "Swp", "DataCacheLibrary", "DevExpressUtils",
            "MigrationTool", "welriria", "UpdateInstaller"
        };

        // Autodesk assemblies: left to the host under AutoCAD.
        private static readonly string[] AutodeskPrefixes =
        {
            "PnP", "OGS", "Autodesk", "AdWindows", "AdApplicationFrameworkWpf", "AcCui", "AcTc",
            "AcCoreConsole", "AcWindows", "AcDb", "accore", "acdb", "acmgd", "AcGe", "AcDs",
            "AcPal", "AcDraw", "AcUnderlay", "adui", "AdImaging", "AdIntImg", "Aecc", "Asdk", "Aec"
        };

        // External names served only when major, minor and build match the request.
        private static readonly string[] StrictVersionPrefixes =
        {
            "System.Data.SQLite", "Microsoft.Data.SqlClient"
        };

        // Script compiler: served regardless of version when the request carries none.
        private static readonly string[] ScriptCompilerPrefixes =
        {
            "Microsoft.CodeAnalysis"
        };

        /// <summary>
        /// Data provider names: under AutoCAD they are only served to PlantTools owned requesters.
        /// </summary>
        private static readonly string[] DataProviderPrefixes =
        {
            "System.Data.SQLite", "System.Data.OleDb", "System.Data.SqlClient", "Microsoft.Data.SqlClient"
        };

        // Never served under AutoCAD.
        private static readonly string[] AutoCadRefusedProviderPrefixes =
        {
            "System.Data.SqlClient"
        };

        // Cached host kind, -1 until detected.
        private static int _hostKind = -1;

        /// <summary>
        /// Anything matching neither prefix list is Other, including System.Data.SQLite and the
        /// Microsoft.CodeAnalysis family.
        /// </summary>
        private enum AssemblyKind
        {
            PtOwned = 0,
            Autodesk = 1,
            Other = 2
        }

        // Recursion guard: a nested resolve on the same thread is not served.
        [ThreadStatic]
        private static bool _resolving;

        /// <summary>
        /// Detection is lazy; two threads racing on first use each run DetectHostKind and store the
        /// same result, so the race only costs a repeated lookup.
        /// </summary>
        private static ResolverHostKind HostKind
        {
            get
            {
                int cached = _hostKind;
                // -1 is the sentinel and the enum values are 0 to 2, so any non-negative value is
                // a finished detection.
                if (cached >= 0)
                    return (ResolverHostKind)cached;
                ResolverHostKind detected = DetectHostKind();
                Interlocked.Exchange(ref _hostKind, (int)detected);
                return detected;
            }
        }

        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                string name = Process.GetCurrentProcess().ProcessName ?? string.Empty;
                // Tested before the standalone names, so a process named "acad" is AutoCad; a name
                // merely containing PlantReporter anywhere counts as Standalone.
                if (name.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                    return ResolverHostKind.AutoCad;
                if (name.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                    || name.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return ResolverHostKind.Standalone;
                }
            }
            catch { }
            return ResolverHostKind.Unknown;
        }

        /// <summary>
        /// Passes a null requester, so the non-PlantTools requester refusal in SelectAssemblyPath
        /// never applies on this path; the file is loaded into the context that raised the event.
        /// </summary>
        public static Assembly ResolveViaLoadContext(
            AssemblyLoadContext context,
            AssemblyName requested,
            IList<string> probeDirectories)
        {
            if (context == null || requested == null)
                return null;
            return ResolveCore(requested, null, probeDirectories, context.LoadFromAssemblyPath);
        }

        /// <summary>
        /// AppDomain.CurrentDomain.AssemblyResolve fallback.
        /// </summary>
        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            if (args == null || string.IsNullOrEmpty(args.Name))
                return null;
            AssemblyName requestedName;
            // Parsing a malformed display name throws; that request is declined rather than
            // propagated.
            try
            { requestedName = new AssemblyName(args.Name); }
            catch { return null; }
            return ResolveCore(requestedName, args.RequestingAssembly, probeDirectories, Assembly.LoadFrom);
        }

        private static Assembly ResolveCore(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories,
            Func<string, Assembly> loader)
        {
            // A resolve raised on this thread while a path is being selected returns null instead
            // of recursing.
            if (_resolving)
                return null;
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
                // Cleared before the load below, so dependencies requested while the chosen file
                // loads are resolved normally.
                _resolving = false;
            }

            if (servedPath == null)
                return null;
            try
            {
                // Load failures such as a bad image or a locked file are logged and turned into
                // null.
                return loader(servedPath);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        private static string SelectAssemblyPath(
            AssemblyName requested,
            Assembly requestingAssembly,
            IList<string> probeDirectories)
        {
            // With no directories there is nothing to probe; the request is declined before
            // classification or host detection.
            if (probeDirectories == null || probeDirectories.Count == 0)
                return null;

            string name = requested.Name;
            if (string.IsNullOrEmpty(name))
                return null;

            AssemblyKind kind = Classify(name);
            ResolverHostKind host = HostKind;

            // Under AutoCAD the host supplies its own Autodesk assemblies, so these are never
            // served from the probe folders.
            if (kind == AssemblyKind.Autodesk && host == ResolverHostKind.AutoCad)
            {
                Log(name, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            // Refused under AutoCAD whatever the requester or version.
            if (host == ResolverHostKind.AutoCad && StartsWithAny(name, AutoCadRefusedProviderPrefixes))
            {
                Log(name, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // Needs a known requester; with a null requester (the load-context path) a data
            // provider falls through to the normal probe.
            if (host == ResolverHostKind.AutoCad
                && StartsWithAny(name, DataProviderPrefixes)
                && requestingAssembly != null
                && !IsPlantToolsOwned(requestingAssembly))
            {
                Log(name, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            // Both flags apply only to Other names and are computed once, outside the directory
            // loop.
            bool strict = kind == AssemblyKind.Other && StartsWithAny(name, StrictVersionPrefixes);
            bool scriptCompiler = kind == AssemblyKind.Other && StartsWithAny(name, ScriptCompilerPrefixes);
            // Only "<simple name>.dll" is probed, e.g. "PlantSync.Core" becomes
            // "PlantSync.Core.dll"; culture subfolders and .exe files are not searched.
            string fileName = name + ".dll";
            bool standaloneSqliteProbe = host == ResolverHostKind.Standalone
                && string.Equals(name, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase);
            // Directory order is significant: a skipped candidate moves on to the next folder, and
            // the first accepted one ends the search.
            foreach (string dir in probeDirectories)
            {
                if (string.IsNullOrWhiteSpace(dir))
                    continue;
                string candidate;
                // Invalid paths or IO errors skip the directory instead of aborting the whole
                // search.
                try
                {
                    if (!Directory.Exists(dir))
                        continue;
                    candidate = Path.Combine(dir, fileName);
                    if (!File.Exists(candidate))
                        continue;
                }
                catch
                {
                    continue;
                }

                // First-party files are served from the first folder containing them, with no
                // version check at all.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(name, requested.Version, host, "serve:pt-owned", candidate, null);
                    return candidate;
                }

                if (kind == AssemblyKind.Autodesk)
                {
                    // Only reachable on Standalone/Unknown host.
                    Log(name, requested.Version, host, "serve:autodesk-standalone-fallback", candidate, null);
                    return candidate;
                }

                Version dllVersion;
                // In the standalone host SQLite bypasses version matching entirely; a copy outside
                // a NetCore folder is skipped and the search continues.
                if (standaloneSqliteProbe)
                {
                    // Under the standalone host SQLite is served only from a NetCore folder.
                    if (IsNetCoreUmbrellaDir(dir))
                    {
                        Log(name, requested.Version, host, "serve:sqlite-standalone-netcore", candidate, TryReadVersion(candidate));
                        return candidate;
                    }
                    Log(name, requested.Version, host, "skip:sqlite-standalone-non-netcore", candidate, null);
                    continue;
                }

                // Read from file metadata; null when the file is not a readable assembly.
                dllVersion = TryReadVersion(candidate);
                // A request without a version, e.g. a load by simple name.
                if (requested.Version == null)
                {
                    if (scriptCompiler)
                    {
                        Log(name, null, host, "serve:script-compiler", candidate, TryReadVersion(candidate));
                        return candidate;
                    }

                    int runtimeMajor = SafeRuntimeMajor();
                    if (dllVersion != null && runtimeMajor > 0 && dllVersion.Major == runtimeMajor)
                    {
                        Log(name, null, host, "serve:other-null-version-runtime-major", candidate, dllVersion);
                        return candidate;
                    }

                    Log(name, null, host, "skip:other-null-version", candidate, dllVersion);
                }
                else if (dllVersion != null && VersionMatches(dllVersion, requested.Version, strict))
                {
                    Log(name, requested.Version, host, strict ? "serve:strict-version-match" : "serve:other-version-match", candidate, dllVersion);
                    return candidate;
                }
                else
                {
                    Log(name, requested.Version, host, strict ? "skip:strict-version-mismatch" : "skip:other-version-mismatch", candidate, dllVersion);
                }
            }

            // No folder held an acceptable file; null hands the failure back to the runtime.
            return null;
        }

        /// <summary>
        /// Strict: major+minor+build must match -- equal build with a differing revision is served.
        /// Otherwise only the major version must match.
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
            // -1 makes the runtime-major comparison in SelectAssemblyPath fail, so a versionless
            // request is then skipped.
            try { return Environment.Version.Major; }
            catch { return -1; }
        }

        private static AssemblyKind Classify(string simpleName)
        {
            // First-party prefixes are tested first, so a name matching both families counts as
            // PtOwned.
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
                // Case-insensitive prefix match, so "System.Data.SQLite" also covers names such as
                // "System.Data.SQLite.EF6".
                if (name.StartsWith(prefixes[i], StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True if the requesting assembly's name is in a PT owned name family.
        /// Pure name policy.
        /// </summary>
        private static bool IsPlantToolsOwned(Assembly asm)
        {
            try
            {
                // Any failure reading the requester's name counts as not owned, which leads to a
                // refusal under AutoCAD.
                string requesterName = asm.GetName().Name;
                return !string.IsNullOrEmpty(requesterName) && StartsWithAny(requesterName, PtOwnedPrefixes);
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
                // Reads the name from metadata without loading the file into any context; missing
                // or non-assembly files throw and yield null.
                return AssemblyName.GetAssemblyName(assemblyPath).Version;
            }
            catch
            {
                return null;
            }
        }

        private static bool IsNetCoreUmbrellaDir(string dir)
        {
            try
            {
                // Trailing separators are trimmed first, so both "...\NetCore" and "...\NetCore\"
                // match, ignoring case.
                return string.Equals(Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)), "NetCore", StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        // Verbose logging only (PT_ASMLOG=1).
        // 0 unknown, 1 on, 2 off.
        private static int _loggingState = 0;
        /// <summary>
        /// Setting the property overrides the environment variable for the rest of the process;
        /// reading it triggers the one-time variable lookup.
        /// </summary>
        public static bool LoggingEnabled { get { return ResolveLoggingState(); } set { _loggingState = value ? 1 : 2; } }
        private static bool ResolveLoggingState()
        {
            int state = _loggingState;
            if (state != 0) return state == 1;
            bool enabled = false;
            // Only the exact string "1" enables logging; values such as "true" leave it off.
            try { enabled = string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal); }
            catch { }
            // Cached after the first read, so later changes to PT_ASMLOG are ignored.
            _loggingState = enabled ? 1 : 2;
            return enabled;
        }

        /// <summary>
        /// Serializes appends so concurrent resolves do not interleave their lines in one file.
        /// </summary>
        private static readonly object LogGate = new object();
        private static string _logPath;
        private static string LogPath
        {
            get
            {
                // Computed once; a race on first use builds the same path twice and the last write
                // wins.
                if (_logPath != null)
                    return _logPath;
                string path;
                try
                {
                    string dir = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "FenroNor", "PlantTools", "Log");
                    // No-op when the folder exists; a failure here, e.g. access denied, switches
                    // to the temp-folder fallback.
                    Directory.CreateDirectory(dir);
                    path = Path.Combine(dir, "AssemblyResolve_Log.txt");
                }
                catch
                {
                    // The fallback uses a different file name from the main log file.
                    path = Path.Combine(Path.GetTempPath(), "PlantTools_AssemblyResolve.log");
                }
                _logPath = path;
                return path;
            }
        }

        private static void Log(string requestedName, Version requestedVersion, ResolverHostKind host, string decision, string servedPath, Version servedVersion)
        {
            // Checked before any formatting, so resolves cost nothing extra while logging is off.
            if (!ResolveLoggingState())
                return;

            try
            {
                // Produces lines such as "host=Standalone req=System.Data.SQLite v=(none) ->
                // serve:sqlite-standalone-netcore @ <path> (dll v<version>)" after a timestamp.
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
                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch { } // never crash the resolution path over logging
        }

        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            // Checked before touching the exception, so errors cost nothing extra while logging is
            // off.
            if (!ResolveLoggingState())
                return;
            try
            {
                string name = requested == null ? "(null)" : requested.Name;
                Version version = requested == null ? null : requested.Version;
                // Reading HostKind here can itself trigger detection if no resolve has run yet.
                Log(name, version, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch { }
        }
    }
}
