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
    /// Probe policy for the PlantTools load contexts. Walks the caller-supplied probe directories
    /// and serves a dependency from one of them only when doing so cannot replace the host's own
    /// copy of an Autodesk assembly.
    /// </summary>
    /// <remarks>
    /// <list type="bullet">
    ///   <item>PtOwnedPrefixes -> always served from the first probe directory that holds the dll.</item>
    ///   <item>AutodeskPrefixes -> never served on AutoCAD (the host keeps its copy); served elsewhere.</item>
    ///   <item>Everything else: served when the dll's version is compatible with the requested
    ///         reference. For <c>StrictVersionPrefixes</c> major.minor.build must match exactly;
    ///         otherwise the major version must match. A reference without a version is served
    ///         for <c>ScriptCompilerPrefixes</c>, or when the dll's major version equals the
    ///         runtime's major version.</item>
    /// </list>
    /// <para>
    /// Every exception inside the resolver is caught and turned into a null result. Diagnostic
    /// logging (env var PT_ASMLOG=1) is best-effort and never blocks the load path.
    /// </para>
    /// </remarks>
    internal static class PlantToolsAssemblyResolver
    {
        // Owned assemblies win first: anything whose simple name starts with one of these is part
        // of the PlantTools contract surface and resolves identically across both hosts.
        private static readonly string[] PtOwnedPrefixes = new string[]
        {
            "Pelbera", "AcPlant", "ACPlant", "PlantTools", "PlantToolResources", "PlantCommon",
            "PlantReporter", "PlantSync", "PlantLink", "PlantSpec", "PlantData",
            "PlantBatch", "PlantProject", "PlantCloud", "Swp", "DataCacheLibrary",
            "DevExpressUtils", "MigrationTool", "welriria", "UpdateInstaller"
        };

        // Autodesk assemblies. On AutoCAD the host owns their identity, so the resolver skips
        // them there and lets the host's own copy win. Other hosts have no copies of their own,
        // so the probe directories are served.
        private static readonly string[] AutodeskPrefixes = new string[]
        {
            "PnP", "OGS", "Autodesk", "AdWindows", "AdApplicationFrameworkWpf", "AcCui",
            "AcTc", "AcCoreConsole", "AcWindows", "AcDb", "accore", "acdb", "acmgd",
            "AcGe", "AcDs", "AcPal", "AcDraw", "AcUnderlay", "adui", "AdImaging",
            "AdIntImg", "Aecc", "Asdk", "Aec"
        };

        // Third-party assemblies whose version must match the requested major.minor.build exactly.
        private static readonly string[] StrictVersionPrefixes = new string[]
        {
            "System.Data.SQLite", "Microsoft.Data.SqlClient"
        };

        // Third-party assemblies whose consumers do not pin a version; a reference without a
        // version is served for these.
        private static readonly string[] ScriptCompilerPrefixes = new string[]
        {
            "Microsoft.CodeAnalysis"
        };

        // Data provider assemblies that are never served into the AutoCAD host.
        private static readonly string[] AutoCadRefusedProviderPrefixes = new string[]
        {
            "System.Data.SqlClient"
        };

        // Data provider assemblies. On AutoCAD they are only served to a PlantTools-owned requester.
        private static readonly string[] DataProviderPrefixes = new string[]
        {
            "System.Data.SQLite", "System.Data.OleDb", "System.Data.SqlClient",
            "Microsoft.Data.SqlClient"
        };

        /// <summary>
        /// PtOwned is checked before Autodesk in Classify, so a name matching both lists, such as
        /// one starting with "AcPlant", counts as owned.
        /// </summary>
        private enum AssemblyKind { PtOwned, Autodesk, Other }

        // Per-thread re-entry guard: a resolve triggered while selecting a path for another
        // resolve on the same thread returns null.
        [ThreadStatic] private static bool _resolving;

        // Cached host-kind detection. -1 = unprobed, the int value otherwise. Interlocked swap on
        // first read keeps it thread-safe without a lock on the hot path.
        private static int _hostKind = -1;

        // _loggingState: 0 = unprobed (read the PT_ASMLOG env var once), 1 = enabled, 2 = disabled.
        private static int _loggingState;

        // Serialises appends to the log file.
        private static readonly object LogGate = new object();
        private static string _logPath;

        /// <summary>
        /// Two threads can both see -1 and both run detection; they store the same value, so the
        /// race only costs a repeated process lookup.
        /// </summary>
        private static ResolverHostKind HostKind
        {
            get
            {
                int s = _hostKind;
                if (s >= 0) return (ResolverHostKind)s;
                ResolverHostKind detected = DetectHostKind();
                Interlocked.Exchange(ref _hostKind, (int)detected);
                return detected;
            }
        }

        private static ResolverHostKind DetectHostKind()
        {
            try
            {
                // "acad" is matched as a prefix, so any process whose name starts with it counts
                // as AutoCAD.
                string proc = Process.GetCurrentProcess().ProcessName ?? string.Empty;
                if (proc.StartsWith("acad", StringComparison.OrdinalIgnoreCase))
                    return ResolverHostKind.AutoCad;

                if (proc.IndexOf("PlantDataManager", StringComparison.OrdinalIgnoreCase) >= 0
                    || proc.IndexOf("PlantReporter", StringComparison.OrdinalIgnoreCase) >= 0
                    || proc.IndexOf("PlantBatch", StringComparison.OrdinalIgnoreCase) >= 0)
                    return ResolverHostKind.Standalone;
            }
            catch
            {
                // Process info unavailable - fall back to Unknown.
            }
            // Unknown hosts get no AutoCAD-only refusals and no standalone SQLite rule; they
            // follow the general version checks.
            return ResolverHostKind.Unknown;
        }

        /// <summary>
        /// Called from a load context's Load(AssemblyName); loads the selected path into that context.
        /// </summary>
        public static Assembly ResolveViaLoadContext(AssemblyLoadContext context, AssemblyName requested, IList<string> probeDirectories)
        {
            if (context == null || requested == null) return null;

            // No requesting assembly is available on this path, so the non-PlantTools-requester
            // provider check is never applied here.
            return ResolveCore(requested, requestingAssembly: null, probeDirectories, path => context.LoadFromAssemblyPath(path));
        }

        /// <summary>
        /// AppDomain.AssemblyResolve entry point.
        /// </summary>
        public static Assembly ResolveViaAppDomain(ResolveEventArgs args, IList<string> probeDirectories)
        {
            // A name the AssemblyName parser rejects yields null instead of an exception escaping
            // the resolve event.
            if (args == null || string.IsNullOrEmpty(args.Name)) return null;

            AssemblyName requested;
            try { requested = new AssemblyName(args.Name); }
            catch { return null; }

            return ResolveCore(requested, args.RequestingAssembly, probeDirectories, path => Assembly.LoadFrom(path));
        }

        private static Assembly ResolveCore(AssemblyName requested, Assembly requestingAssembly, IList<string> probeDirectories, Func<string, Assembly> loader)
        {
            // Loading inside SelectAssemblyPath (for example when reading a dll's version) can
            // raise a nested resolve on this thread; the guard returns null for it so the probe
            // cannot recurse.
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
                // The flag is cleared before the loader runs, so resolves triggered while loading
                // the chosen file are handled normally.
                _resolving = false;
            }

            if (path == null) return null;
            // A load failure is logged and turned into null, letting the runtime report its own
            // not-found error.
            try { return loader(path); }
            catch (Exception ex)
            {
                SafeLogError(requested, ex);
                return null;
            }
        }

        private static string SelectAssemblyPath(AssemblyName requested, Assembly requestingAssembly, IList<string> probeDirectories)
        {
            if (probeDirectories == null || probeDirectories.Count == 0) return null;

            string requestedName = requested.Name;
            if (string.IsNullOrEmpty(requestedName)) return null;

            AssemblyKind kind = Classify(requestedName);
            ResolverHostKind host = HostKind;

            // The order matters: this Autodesk check and the two provider checks below run before
            // any directory is probed, so no dll is served on AutoCAD for these names.
            if (kind == AssemblyKind.Autodesk && host == ResolverHostKind.AutoCad)
            {
                Log(requestedName, requested.Version, host, "skip:autodesk-prefer-host", null, null);
                return null;
            }

            if (host == ResolverHostKind.AutoCad && StartsWithAny(requestedName, AutoCadRefusedProviderPrefixes))
            {
                Log(requestedName, requested.Version, host, "skip:provider-autocad-refused", null, null);
                return null;
            }

            // Without a requesting assembly (the load-context path) this check is skipped and the
            // provider falls through to the version rules.
            if (host == ResolverHostKind.AutoCad && requestingAssembly != null
                && StartsWithAny(requestedName, DataProviderPrefixes) && !IsPlantToolsOwned(requestingAssembly))
            {
                Log(requestedName, requested.Version, host, "skip:provider-nonpt-requester", null, null);
                return null;
            }

            bool strictVersion = kind == AssemblyKind.Other && StartsWithAny(requestedName, StrictVersionPrefixes);

            bool scriptCompiler = kind == AssemblyKind.Other && StartsWithAny(requestedName, ScriptCompilerPrefixes);

            // Only the simple name is probed; culture and public key token of the request are not
            // compared.
            string simpleNameDll = requestedName + ".dll";
            bool standalone = host == ResolverHostKind.Standalone;

            // Directories are tried in list order and the first acceptable candidate wins, so
            // earlier entries take precedence.
            foreach (string dir in probeDirectories)
            {
                if (string.IsNullOrWhiteSpace(dir)) continue;

                string candidate;
                try
                {
                    // Inaccessible or malformed directory paths are skipped rather than aborting
                    // the whole probe.
                    if (!Directory.Exists(dir)) continue;
                    candidate = Path.Combine(dir, simpleNameDll);
                    if (!File.Exists(candidate)) continue;
                }
                catch
                {
                    continue;
                }

                // Owned assemblies are served without any version check.
                if (kind == AssemblyKind.PtOwned)
                {
                    Log(requestedName, requested.Version, host, "serve:pt-owned", candidate, null);
                    return candidate;
                }

                if (kind == AssemblyKind.Autodesk)
                {
                    // Reaching here means the host is not AutoCAD (that case returned null above).
                    Log(requestedName, requested.Version, host, "serve:autodesk-standalone-fallback", candidate, null);
                    return candidate;
                }

                // On the standalone host System.Data.SQLite is only served from a NetCore directory.
                if (standalone
                    && string.Equals(requestedName, "System.Data.SQLite", StringComparison.OrdinalIgnoreCase))
                {
                    // Only a directory whose last segment is "NetCore" qualifies, e.g.
                    // "C:\x\NetCore\" but not "C:\x\NetCore\bin".
                    if (IsNetCoreUmbrellaDir(dir))
                    {
                        Log(requestedName, requested.Version, host, "serve:sqlite-standalone-netcore", candidate, TryReadVersion(candidate));
                        return candidate;
                    }
                    Log(requestedName, requested.Version, host, "skip:sqlite-standalone-non-netcore", candidate, null);
                }
                else
                {
                    Version ver = TryReadVersion(candidate);

                    // A request carrying no version cannot be compared, so it is served only for
                    // script-compiler names or when the dll's major equals the runtime's major,
                    // e.g. dll 10.0.1 on runtime 10.
                    if (requested.Version == null)
                    {
                        if (scriptCompiler)
                        {
                            Log(requestedName, null, host, "serve:script-compiler", candidate, TryReadVersion(candidate));
                            return candidate;
                        }

                        int sharedRuntimeMajor = SafeRuntimeMajor();
                        if (ver != null && sharedRuntimeMajor > 0 && ver.Major == sharedRuntimeMajor)
                        {
                            Log(requestedName, null, host, "serve:other-null-version-runtime-major", candidate, ver);
                            return candidate;
                        }
                        Log(requestedName, null, host, "skip:other-null-version", candidate, ver);
                    }
                    else
                    {
                        // A dll whose version cannot be read is never served on this branch.
                        if (ver != null && VersionMatches(ver, requested.Version, strictVersion))
                        {
                            Log(requestedName, requested.Version, host, strictVersion ? "serve:strict-version-match" : "serve:other-version-match", candidate, ver);
                            return candidate;
                        }
                        Log(requestedName, requested.Version, host, strictVersion ? "skip:strict-version-mismatch" : "skip:other-version-mismatch", candidate, ver);
                    }
                }
            }

            return null;
        }

        private static bool VersionMatches(Version candidate, Version requestedVersion, bool strict)
        {
            if (strict)
            {
                // Exact major.minor.build; the revision field is ignored.
                return candidate.Major == requestedVersion.Major
                    && candidate.Minor == requestedVersion.Minor
                    && candidate.Build == requestedVersion.Build;
            }
            return candidate.Major == requestedVersion.Major;
        }

        /// <summary>Major version of the runtime the current process runs on, or -1 if unavailable.</summary>
        private static int SafeRuntimeMajor()
        {
            try { return Environment.Version.Major; }
            catch { return -1; }
        }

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
                // Matching is by case-insensitive prefix, so "PnPFoo" and "pnp" both match "PnP".
                if (name.StartsWith(prefixes[i], StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        private static bool IsPlantToolsOwned(Assembly asm)
        {
            try
            {
                string n = asm.GetName().Name;
                // A requester whose name cannot be read is treated as not owned, so the provider
                // request is refused on AutoCAD.
                return !string.IsNullOrEmpty(n) && StartsWithAny(n, PtOwnedPrefixes);
            }
            catch { return false; }
        }

        private static Version TryReadVersion(string assemblyPath)
        {
            try { return AssemblyName.GetAssemblyName(assemblyPath).Version; }
            catch { return null; }
        }

        private static bool IsNetCoreUmbrellaDir(string dir)
        {
            try
            {
                // Trailing separators are removed first; otherwise GetFileName would return an
                // empty string.
                string trimmed = dir.TrimEnd(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });
                return string.Equals(Path.GetFileName(trimmed), "NetCore", StringComparison.OrdinalIgnoreCase);
            }
            catch { return false; }
        }

        // ---------- diagnostic logging (PT_ASMLOG=1) ----------

        public static bool LoggingEnabled
        {
            get { return ResolveLoggingState(); }
            // Setting the property overrides the environment variable, since the lazy read only
            // happens while the state is 0.
            set { Interlocked.Exchange(ref _loggingState, value ? 1 : 2); }
        }

        private static bool ResolveLoggingState()
        {
            int s = _loggingState;
            if (s != 0) return s == 1;

            bool enabled = false;
            try
            {
                if (string.Equals(Environment.GetEnvironmentVariable("PT_ASMLOG"), "1", StringComparison.Ordinal))
                    enabled = true;
            }
            catch { }
            // The environment variable is read once per process; later changes to it have no
            // effect.
            Interlocked.Exchange(ref _loggingState, enabled ? 1 : 2);
            return enabled;
        }

        private static string LogPath
        {
            get
            {
                // Concurrent first calls may each compute the path; they produce the same result.
                if (_logPath != null) return _logPath;
                string file;

                // 1) preferred: Common-AppData
                try {
                    string dataDir = System.IO.Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                        "FenroNor", "PlantTools", "Log");
                    // If the shared data folder cannot be created or accessed, the temp directory
                    // is used instead.
                    Directory.CreateDirectory(dataDir);
                    file = System.IO.Path.Combine(dataDir, "AssemblyResolve_Log.txt");
                } catch {
                    // 2) fallback: %TEMP%
                    file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PlantTools_AssemblyResolve.log");
                }

                _logPath = file;
                return file;
            }
        }

        private static void Log(
            string requestedName,
            Version requestedVersion,
            ResolverHostKind host,
            string decision,
            string servedPath,
            Version servedVersion)
        {
            // With logging off, the line is never formatted, keeping the load path cheap.
            if (!ResolveLoggingState()) return;
            try
            {
                string line = string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "[{0:yyyy-MM-dd HH:mm:ss.fff}] host={1} req={2} v={3} -> {4}{5}{6}",
                    DateTime.Now,
                    host,
                    requestedName,
                    requestedVersion == null ? "(none)" : requestedVersion.ToString(),
                    decision,
                    servedPath == null ? string.Empty : " @ " + servedPath,
                    servedVersion == null ? string.Empty : " (dll v" + servedVersion + ")");

                // The lock orders appends within this process only.
                lock (LogGate)
                {
                    File.AppendAllText(LogPath, line + Environment.NewLine);
                }
            }
            catch
            {
                // never let observability block the load path.
            }
        }

        private static void SafeLogError(AssemblyName requested, Exception ex)
        {
            if (!ResolveLoggingState()) return;
            try
            {
                string requestedName = requested == null ? "(null)" : requested.Name;
                Version requestedVersion = requested == null ? null : requested.Version;
                // Only the exception type name is recorded, not its message.
                Log(requestedName, requestedVersion, HostKind, "error:" + ex.GetType().Name, null, null);
            }
            catch
            {
                // see Log above for the rationale.
            }
        }
    } // closes class PlantToolsAssemblyResolver
} // closes namespace FenroNor.PlantTools.AssemblyResolution
