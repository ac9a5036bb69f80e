/*
 * Decides whether a requested managed assembly should be loaded from a caller-supplied list of
 * probe directories and, if so, loads it through a host-specific delegate. Both entry points
 * funnel into ResolveCore: one serves an AssemblyLoadContext resolving hook and the other an
 * AppDomain AssemblyResolve handler. ResolveCore runs the path selection and then the loader.
 * Selection classifies the simple name against prefix lists, checks the detected host process, and
 * walks the directories in order, applying ownership, provider and version rules. A null result
 * means declining, so the runtime's normal resolution continues, and each decision can be appended
 * to a log file when logging is on.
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
    ///     Implements the proactive, host-agnostic managed assembly resolver. Platform-free: the caller
    ///     supplies the probe directory list and the host-specific loader delegate, so the same code
    ///     serves the .NET 10 AssemblyLoadContext hook and the .NET Framework AppDomain fallback.
    /// </summary>
    internal static class PlantToolsAssemblyResolver
    {
        // Guards against re-entrant resolution on the same thread.
        [ThreadStatic]
        private static bool _resolving;

        // Cached host detection (lazy; the requested simple name is deliberately NOT used here).
        private static int _hostKind = -1; // -1 until computed

        private static ResolverHostKind HostKind
        {
            get
            {
                // -1 is the not-yet-computed marker from the field initializer. Concurrent first
                // reads may each run detection, but all of them compute from the same process
                // name.
                int v = _hostKind;
                if (v >= 0) return (ResolverHostKind)v;
                ResolverHostKind k = DetectHostKind();
                System.Threading.Interlocked.Exchange(ref _hostKind, (int)k);
                return k;
            }
        }

        /// <summary>
        /// A process name starting with "acad" in any case means AutoCad, and a name containing one
        /// of the three standalone tool names means Standalone. Anything else, or any exception
        /// while reading the process name, gives Unknown.
        /// </summary>
        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                string proc = Process.GetCurrentProcess().ProcessName ?? string.Empty;
                if (proc.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                    return ResolverHostKind.AutoCad;
                if (proc.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                    || proc.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                    || proc.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                    return ResolverHostKind.Standalone;
            }
            catch { }
            return ResolverHostKind.Unknown;
        }

        // --- AssemblyLoadContext path (AutoCAD 2027 / .NET 10) ---------------------------------

        public static Assembly ResolveViaLoadContext(
            AssemblyLoadContext context, AssemblyName requested, IList<string> probeDirectories)
        {
            // Without a context to load into or a name to resolve there is nothing to do, so the
            // request is declined.
            if (context == null || requested == null) return null;
            // No requesting assembly is passed on this path, so the requester check in
            // SelectAssemblyPath never applies here.
            return ResolveCore(requested, null, probeDirectories, path => context.LoadFromAssemblyPath(path));
        }

        // --- AppDomain path (.NET Framework) ---------------------------------------------------

        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            if (args == null || string.IsNullOrEmpty(args.Name)) return null;
            AssemblyName requested;
            // A malformed display name throws while parsing; that becomes a decline instead of
            // escaping into the runtime's resolve event.
            try { requested = new AssemblyName(args.Name); }
            catch { return null; }
            return ResolveCore(requested, args.RequestingAssembly, probeDirectories,
                path => Assembly.LoadFrom(path));
        }

        // --- Shared resolution -----------------------------------------------------------------

        private static Assembly ResolveCore(
            AssemblyName requested, Assembly requestingAssembly,
            IList<string> probeDirectories, Func<string, Assembly> loader)
        {
            // A resolve request raised on this thread while a selection is already running
            // declines at once instead of recursing into selection.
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
                return null;
            }
            finally
            {
                // The flag is cleared before the loader runs, so the guard covers only the
                // selection phase. A request raised while the chosen file is being loaded goes
                // through full selection again.
                _resolving = false;
            }

            if (path == null) return null;

            try
            {
                // Any exception from the loader is logged and turned into a decline, so a failing
                // candidate does not throw out of the resolve hook.
                return loader(path);
            }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        /// <summary>
        /// Pure decision function. Returns the first probe directory candidate usable for the requested
        /// simple name, or null to decline (fall through to the default .NET/host ALC) when nothing in
        /// our owned set matches.
        /// </summary>
        private static string SelectAssemblyPath(
            AssemblyName requested, Assembly requestingAssembly, IList<string> probeDirectories)
        {
            // An empty or missing probe list, or a request without a simple name, declines before
            // any classification or host detection.
            if (probeDirectories == null || probeDirectories.Count == 0) return null;

            string simpleName = requested.Name;
            if (string.IsNullOrEmpty(simpleName)) return null;

            // The AutoCAD declines below run before the directory walk, so no directory is even
            // probed for those names.
            AssemblyKind kind = Classify(simpleName);
            ResolverHostKind host = HostKind;

            // Autodesk/framework families always resolve by the host's own rules inside AutoCAD.
            // Decline (fall through to the default .NET / AutoCAD ALC resolution).
            if (kind == AssemblyKind.Autodesk && host == ResolverHostKind.AutoCad)
            {
                // Inside AutoCAD, Autodesk-family names go to the host even when a matching file
                // sits in a probe directory.
                Log(simpleName, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            // Provider guard (AutoCAD): refused provider assemblies are always left to the host
            // ALC's own resolution.
            if (host == ResolverHostKind.AutoCad && StartsWithAny(simpleName, AutoCadRefusedProviderPrefixes))
            {
                // This refusal ignores who is requesting and runs before the requester check
                // below.
                Log(simpleName, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // Provider guard (AutoCAD): only a PlantTools-owned requester may be served
            // System.Data.* / provider-family assemblies. Other addons' requests decline.
            if (host == ResolverHostKind.AutoCad && requestingAssembly != null
                && StartsWithAny(simpleName, DataProviderPrefixes) && !IsPlantToolsOwned(requestingAssembly))
            {
                // Only the AppDomain path supplies a requester. With a null requester a provider
                // assembly passes this guard and goes on to the directory walk.
                Log(simpleName, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            // Both flags are set only for names classified Other, so owned and Autodesk names
            // never get version checks.
            bool strictMatch = kind == AssemblyKind.Other && StartsWithAny(simpleName, StrictVersionPrefixes);
            bool isScriptCompiler = kind == AssemblyKind.Other && StartsWithAny(simpleName, ScriptCompilerPrefixes);
            // Only simpleName plus ".dll" is looked for in each directory; for a request named
            // Foo.Bar that is Foo.Bar.dll.
            string fileName = simpleName + ".dll";

            // System.Data.SQLite ships in more than one probe directory. On a standalone host,
            // only the copy in the NetCore directory is served.
            bool sqliteStandalone = host == ResolverHostKind.Standalone
                && string.Equals(simpleName, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase);

            // Directories are tried in list order and the first candidate accepted by the rules
            // wins, so the caller's ordering sets precedence.
            foreach (string dir in probeDirectories)
            {
                // Blank entries, missing directories, missing files and any exception while
                // checking all just move on to the next directory.
                if (string.IsNullOrWhiteSpace(dir)) continue;
                string candidate;
                try
                {
                    if (!Directory.Exists(dir)) continue;
                    candidate = Path.Combine(dir, fileName);
                    if (!File.Exists(candidate)) continue;
                }
                catch { continue; }

                // Owned assemblies are served from the first directory holding the file, with no
                // version comparison.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(simpleName, requested.Version, host, "serve:pt-owned", candidate, null);
                    return candidate;
                }

                // Outside AutoCAD (Standalone or Unknown), an Autodesk-family name is served like
                // an owned one: first file found, no version check.
                if (kind == AssemblyKind.Autodesk)
                {
                    // Only reached when host != AutoCad (standalone-with-Autodesk defensive rule).
                    Log(simpleName, requested.Version, host, "serve:autodesk-standalone-fallback", candidate, null);
                    return candidate;
                }

                // Other-classified (PT-third-party, Microsoft.Extensions/System.*, ...)
                if (sqliteStandalone)
                {
                    // On a standalone host the SQLite copy is chosen by directory name alone. The
                    // first probe directory whose last segment is NetCore wins, and the strict
                    // version rule below is never applied to it.
                    if (IsNetCoreUmbrellaDir(dir))
                    {
                        Log(simpleName, requested.Version, host, "serve:sqlite-standalone-netcore", candidate,
                            TryReadVersion(candidate));
                        return candidate;
                    }
                    Log(simpleName, requested.Version, host, "skip:sqlite-standalone-non-netcore", candidate, null);
                    continue;
                }

                // An unreadable file yields null here, which can never satisfy the version rules
                // below.
                Version candidateVersion = TryReadVersion(candidate);
                // A request carrying no version, such as a bare simple name, is handled by its own
                // rules.
                if (requested.Version == null)
                {
                    if (isScriptCompiler)
                    {
                        // Version-less probes from the in-proc Roslyn compiler (Microsoft.CodeAnalysis)
                        // are served from the bundled copy.
                        Log(simpleName, null, host, "serve:script-compiler", candidate, TryReadVersion(candidate));
                        return candidate;
                    }
                    // Null-version rule is RUNTIME-ANCHORED: serve ONLY when the candidate's major
                    // equals the running .NET runtime major.
                    int runtimeMajor = SafeRuntimeMajor();
                    if (candidateVersion != null && runtimeMajor > 0 && candidateVersion.Major == runtimeMajor)
                    {
                        Log(simpleName, null, host, "serve:other-null-version-runtime-major", candidate, candidateVersion);
                        return candidate;
                    }
                    Log(simpleName, null, host, "skip:other-null-version", candidate, candidateVersion);
                    continue; // fall through: Microsoft/System framework probes decline too
                }
                if (candidateVersion != null && VersionMatches(candidateVersion, requested.Version, strictMatch))
                {
                    Log(simpleName, requested.Version, host, strictMatch ? "serve:strict-version-match" : "serve:other-version-match",
                        candidate, candidateVersion);
                    return candidate;
                }
                // A mismatch is only logged; the walk continues, so a later directory with a
                // matching copy can still be served.
                Log(simpleName, requested.Version, host, strictMatch ? "skip:strict-version-mismatch" : "skip:other-version-mismatch",
                    candidate, candidateVersion);
            }

            // Nothing in our owned set => decline; the default/host ALC resolves it naturally.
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

        /// <summary>
        /// Environment.Version is the version of the runtime running the process. A failure yields
        /// -1, which the null-version rule treats as no match.
        /// </summary>
        private static int SafeRuntimeMajor()
        {
            try { return System.Environment.Version.Major; }
            catch { return -1; }
        }

        /// <summary>
        /// Owned prefixes are checked before Autodesk ones, so a name matching both lists counts as
        /// owned.
        /// </summary>
        private static AssemblyKind Classify(string simpleName)
        {
            if (StartsWithAny(simpleName, PtOwnedPrefixes)) return AssemblyKind.PtOwned;
            if (StartsWithAny(simpleName, AutodeskPrefixes)) return AssemblyKind.Autodesk;
            return AssemblyKind.Other;
        }

        /// <summary>
        /// The prefix test is ordinal and case-insensitive, so "accore" also matches a name
        /// beginning "AcCore".
        /// </summary>
        private static bool StartsWithAny(string name, string[] prefixes)
        {
            for (int i = 0; i < prefixes.Length; i++)
            {
                if (name.StartsWith(prefixes[i], StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        /// <summary>
        /// A requester counts as owned when its simple name carries an owned prefix. Any failure
        /// reading that name counts as not owned, so the provider guard then declines.
        /// </summary>
        private static bool IsPlantToolsOwned(Assembly asm)
        {
            try
            {
                string requesterName = asm.GetName().Name;
                return !string.IsNullOrEmpty(requesterName) && StartsWithAny(requesterName, PtOwnedPrefixes);
            }
            catch { return false; }
        }

        /// <summary>
        /// Reads the version from the file's metadata without loading the assembly into the
        /// process.
        /// </summary>
        private static Version TryReadVersion(string assemblyPath)
        {
            try { return AssemblyName.GetAssemblyName(assemblyPath).Version; }
            catch { return null; }
        }

        /// <summary>
        /// Trailing separators are trimmed first, so a path ending in "NetCore\" still gives the
        /// leaf "NetCore". A path ending in "NetCore\x64" gives "x64" and is rejected.
        /// </summary>
        private static bool IsNetCoreUmbrellaDir(string dir)
        {
            try
            {
                string leaf = Path.GetFileName(dir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                return string.Equals(leaf, "NetCore", StringComparison.OrdinalIgnoreCase);
            }
            catch { return false; }
        }

        // --- Logging (opt-in) ------------------------------------------------------------------

        /// <summary>Tri-state cache: 0 = unresolved, 1 = on, 2 = off.</summary>
        private static int _loggingState;

        public static bool LoggingEnabled
        {
            get { return ResolveLoggingState(); }
            // Setting the property overrides the environment variable for the rest of the process.
            set { _loggingState = value ? 1 : 2; }
        }

        private static bool ResolveLoggingState()
        {
            int state = _loggingState;
            if (state != 0) return state == 1;
            bool enabled = false;
            // Only the exact value "1" in PT_ASMLOG turns logging on; unset, empty, "true" or any
            // other value leaves it off. The variable is read once, and the result is then cached.
            try { enabled = string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal); }
            catch { }
            _loggingState = enabled ? 1 : 2;
            return enabled;
        }

        private static string _logPath;
        private static readonly object LogGate = new object();

        /// <summary>
        /// The first read creates the log folder under the shared application-data directory and
        /// caches the file path there. If that fails, the path falls back to a file in the temp
        /// folder.
        /// </summary>
        private static string LogPath
        {
            get
            {
                if (_logPath != null) return _logPath;
                string path;
                try
                {
                    string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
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

        private static void Log(string requestedName, Version requestedVersion, ResolverHostKind host,
                                string decision, string servedPath, Version servedVersion)
        {
            // Checked before formatting, so nothing is built or written while logging is off.
            if (!ResolveLoggingState()) return;
            try
            {
                string line = string.Format(
                    CultureInfo.InvariantCulture,
                    "[{0:yyyy-MM-dd HH:mm:ss.fff}] host={1} req={2} v={3} -> {4}{5}{6}",
                    DateTime.Now, host, requestedName,
                    requestedVersion == null ? "(none)" : requestedVersion.ToString(),
                    decision,
                    servedPath == null ? string.Empty : " @ " + servedPath,
                    servedVersion == null ? string.Empty : " (dll v" + servedVersion + ")");
                // The lock serializes appends from threads in this process only.
                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch
            {
                // Logging must NEVER fault the resolver or the host.
            }
        }

        /// <summary>
        /// Used by ResolveCore for selection and loader exceptions, which are logged with the
        /// decision "error:" plus the exception type name, for example "error:FileLoadException".
        /// </summary>
        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            if (!ResolveLoggingState()) return;
            try
            {
                string name = requested == null ? "(null)" : requested.Name;
                Version ver = requested == null ? null : requested.Version;
                Log(name, ver, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch { }
        }

        // --- Name sets -------------------------------------------------------------------------

        /// <summary>PlantTools-owned assemblies: served from the probe directories regardless of version.</summary>
        private static readonly string[] PtOwnedPrefixes = new[]
        {
            "Pelbera", "AcPlant", "ACPlant", "PlantTools", "PlantToolResources", "PlantCommon",
            "PlantReporter", "PlantSync", "PlantLink", "PlantSpec", "PlantData", "PlantBatch",
            "PlantProject", "PlantCloud", "Swp", "DataCacheLibrary", "DevExpressUtils",
            "MigrationTool", "welriria", "UpdateInstaller"
        };

        /// <summary>Autodesk/framework families: always resolved by the host's own rules.</summary>
        private static readonly string[] AutodeskPrefixes = new[]
        {
            "PnP", "OGS", "Autodesk", "AdWindows", "AdApplicationFrameworkWpf", "AcCui", "AcTc",
            "AcCoreConsole", "AcWindows", "AcDb", "accore", "acdb", "acmgd", "AcGe", "AcDs",
            "AcPal", "AcDraw", "AcUnderlay", "adui", "AdImaging", "AdIntImg", "Aecc", "Asdk", "Aec"
        };

        /// <summary>Exact-version binding (never resolve 4.0.x to a 5.x directory).</summary>
        private static readonly string[] StrictVersionPrefixes = new[] { "System.Data.SQLite", "Microsoft.Data.SqlClient" };

        /// <summary>Roslyn compile-time probes (version-less) -> Microsoft.CodeAnalysis.</summary>
        private static readonly string[] ScriptCompilerPrefixes = new[] { "Microsoft.CodeAnalysis" };

        /// <summary>
        /// ADO/provider assemblies. Inside AutoCAD they are served only to PlantTools-owned requesters.
        /// </summary>
        private static readonly string[] DataProviderPrefixes = new[]
        {
            "System.Data.SQLite", "System.Data.OleDb", "System.Data.SqlClient", "Microsoft.Data.SqlClient"
        };

        /// <summary>AutoCAD provider guard — System.Data.SqlClient may never be served.</summary>
        private static readonly string[] AutoCadRefusedProviderPrefixes = new[] { "System.Data.SqlClient" };

        /// <summary>
        /// Result of Classify; selects which branch of the directory walk applies to a name.
        /// </summary>
        private enum AssemblyKind
        {
            PtOwned = 0,
            Autodesk = 1,
            Other = 2
        }
    }
}
