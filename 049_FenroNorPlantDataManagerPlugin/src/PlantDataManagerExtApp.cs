/*
 * Serves as the AutoCAD extension entry point for the plugin. Initialize first registers library
 * folders and the assembly resolve hook, then configures log4net from an XML file next to this
 * assembly. After that it marks the API as loaded and starts the manager. Library folders depend
 * on the running AutoCAD version. The resolve handler searches them when the runtime cannot find a
 * dependency. Loaded assemblies are recorded as they arrive, and a sorted listing of them can be
 * written to the temp folder. Terminate shuts logging down.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Runtime;
using log4net;
using log4net.Config;
using log4net.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenroNor.PlantTools.AssemblyResolution;

namespace FenroNor.PlantDataManagerPlugin
{
  public class PlantDataManagerExtApp : IExtensionApplication
  {
    private static ILoggerRepository _loggingRepository = null;
    /// <summary>
    /// Maps each assembly's full name to its code base, filled by AssemblyLoadEventHandler as
    /// assemblies load.
    /// </summary>
    private static readonly Dictionary<string, string> _loadedDll = new Dictionary<string, string>();
    private static List<string> _moduleDirectories = null;

    private static ILog Log
    {
      get { return PlantToolLogger.LogHelper.Log(); }
    }

    public static string GeneralDllPath = Path.Combine(new string[] {Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "General", "Libraries"});
    private static Dictionary<string, AssemblyName> _allLoadedDll = new Dictionary<string, AssemblyName>();
    private static string _dummyLogFileName = null;

    #region Base Initialize
    /// <summary>
    /// Assembly search is set up before logging, so the libraries needed by the logger and manager
    /// can be resolved. Any failure is logged and not rethrown, so AutoCAD keeps loading.
    /// </summary>
    public void Initialize()
    {
      try
      {
        SetupAssemblySearch();
        SetupLogging("PelberaPlantDataManager.log4net.xml");
        Log.Info("[Base Initialize] - PlantDataManager ... start");

        Manager.Instance.IsPlantDataManagerAPILoaded = true;

        // Clears the loaded flag once AutoCAD begins to quit.
        Application.QuitWillStart += OnApplication_QuitWillStart;

        Manager.Instance.Initialize();

        Log.Info("[Base Initialize] - PlantDataManager ... end");
      }
      catch (System.Exception ex)
      {
        Log.Error("[Base Initialize] - PlantDataManager ... error", ex);
      }
    }

    /// <summary>
    /// A missing or invalid configuration file is ignored, and the plugin runs without configured
    /// logging.
    /// </summary>
    private void SetupLogging(string logFileName)
    {
      try
      {
        _loggingRepository = PlantToolLogger.LogHelper.CreateRepository(Assembly.GetExecutingAssembly(), true);
        var path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), logFileName);
        XmlConfigurator.Configure(_loggingRepository, new FileInfo(path));
      }
      catch (System.Exception)
      {
      }
    }

    private void SetupAssemblySearch()
    {
      // Setup essential search paths
      AddModulDirectory(GetGlobalLibAcadSubPath(GeneralDllPath));
      AddModulDirectory(Path.Combine(GeneralDllPath, @"FrameWork"));
      AddModulDirectory(GeneralDllPath);

      var domainCurrent = AppDomain.CurrentDomain;
      domainCurrent.AssemblyResolve += CurrentDomain_AssemblyResolve;
      domainCurrent.AssemblyLoad += AssemblyLoadEventHandler;
    }

    public static void AddModulDirectory(string modulPath)
    {
      if (string.IsNullOrWhiteSpace(modulPath))
      {
        return;
      }

      // An empty list is replaced by a new one, and paths already present are not added again.
      if (ModuleDirectories == null || ModuleDirectories.Count == 0)
      {
        ModuleDirectories = new List<string>();
      }

      if (!ModuleDirectories.Contains(modulPath))
      {
        ModuleDirectories.Add(modulPath);
      }
    }

    /// <summary>
    /// Maps the running AutoCAD major and minor version to a folder name. For example, version 25.1
    /// selects 2026 and returns GeneralDllPath combined with 2026. An unlisted version returns
    /// null, and AddModulDirectory then skips it.
    /// </summary>
    private string GetGlobalLibAcadSubPath(string baseGlobalLibPath)
    {
      string globalPathSubDir = null;

      Version currentAcadVersion = Application.Version;

      switch (currentAcadVersion.Major)
      {
        case 26:
          {
            switch (currentAcadVersion.Minor)
            {
              case 0:
                globalPathSubDir = @"2027";
                break;
            }

            break;
          }
        case 25:
          {
            switch (currentAcadVersion.Minor)
            {
              case 0:
                globalPathSubDir = @"2025";
                break;
              case 1:
                globalPathSubDir = @"2026";
                break;
            }

            break;
          }
        case 24:
          {
            switch (currentAcadVersion.Minor)
            {
              case 3:
                globalPathSubDir = @"2024";
                break;
              case 2:
                globalPathSubDir = @"2023";
                break;
              case 1:
                globalPathSubDir = @"2022";
                break;
            }

            break;
          }
      }

      if (!string.IsNullOrWhiteSpace(baseGlobalLibPath) && !string.IsNullOrEmpty(globalPathSubDir))
      {
        return Path.Combine(baseGlobalLibPath, globalPathSubDir);
      }

      return globalPathSubDir;
    }
    #endregion

    #region DllLoaderChecker
    public static List<string> ModuleDirectories
    {
      get { return _moduleDirectories; }
      set { _moduleDirectories = value; }
    }

    /// <summary>
    /// Rebuilt on every call from the assemblies currently in the domain, keyed by simple name.
    /// When two assemblies share a name, the one enumerated later wins.
    /// </summary>
    internal static void GetAssemblyInformation(AssemblyName assembly = null)
    {
      _allLoadedDll = new Dictionary<string, AssemblyName>();

      // Get the affected DLLs
      foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        AssemblyName assemblyInfo = loadedAssembly.GetName();
        if (assemblyInfo.Name != null)
        {
          _allLoadedDll[assemblyInfo.Name] = assemblyInfo;
        }
      }
    }

    /// <summary>
    /// Entries are sorted by name, ignoring case. A separator line of 80 dashes is written once
    /// before the first entry and after every entry. With two assemblies, the string holds three
    /// separator lines.
    /// </summary>
    public static string LoadedAssembliesStr
    {
      get
      {
        string allDllStr = null;
        string sepStr = new string('-', 80);
        GetAssemblyInformation();
        bool firstEntry = true;
        foreach (string dllName in _allLoadedDll.Keys.ToList().OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
        {
          if (firstEntry)
          {
            allDllStr += $"{sepStr}{Environment.NewLine}";
          }

          AssemblyName assemblyInfo = _allLoadedDll[dllName];
          allDllStr += $"{dllName}{Environment.NewLine}    Assembly Version: {assemblyInfo.Version}{Environment.NewLine}    Details: {assemblyInfo.FullName}{Environment.NewLine}    CodeBase: {assemblyInfo.CodeBase}{Environment.NewLine}{sepStr}{Environment.NewLine}";
          firstEntry = false;
        }

        return allDllStr;
      }
    }

    public static void LogLoadedAssemlyDefinitions()
    {
      DateTime startTime = DateTime.Now;
      // The timestamp in the file name gives each call its own file, to the second.
      using (var logFile = new StreamWriter(Path.Combine(Path.GetTempPath(), $"PlantDataManagerPlugin_LoadedAssemblies_{startTime.ToString("yyMMdd_HHmmss")}.log")))
      {
        logFile.WriteLine($"PlantDataManagerPlugin loaded assemblies {startTime}\n");
        logFile.Write(LoadedAssembliesStr);
      }
    }

    private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
      return PlantToolsAssemblyResolver.ResolveViaAppDomain(args, ModuleDirectories);
    }

    private static string DummyLogFileName
    {
      get
      {
        if (string.IsNullOrEmpty(_dummyLogFileName))
        {
          _dummyLogFileName = Path.Combine(Path.GetTempPath(), "PlantDataManager_LoadedAssemblies.log");

          using (File.Create(_dummyLogFileName))
          {
          }
        }

        return _dummyLogFileName;
      }
    }

    private static void AssemblyLoadEventHandler(object sender, AssemblyLoadEventArgs args)
    {
      // Dynamic assemblies are stored with an empty string instead of their code base.
      _loadedDll[args.LoadedAssembly.FullName] = args.LoadedAssembly.IsDynamic ? string.Empty : args.LoadedAssembly.CodeBase;
    }

    #endregion
    public void Terminate()
    {
      try
      {
        Log.Debug("[Terminate]");
        // Errors during shutdown are swallowed, so closing AutoCAD is not interrupted.
        LogManager.Shutdown();
      }
      catch (System.Exception)
      {
      }
    }

    private void OnApplication_QuitWillStart(object sender, EventArgs e)
    {
      Manager.Instance.IsPlantDataManagerAPILoaded = false;
    }
  }
}
