using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;

namespace FenroNor.PlantToolLogger
{
    /// <summary>
    /// Central access to log4net for all modules: one logger repository per module (created by the
    /// module's start code), a logger per calling class, and the module's localized name and icon
    /// for dialogs that have no own title.
    /// </summary>
    public static class LogHelper
    {
        #region Fields

        private const string LogFolderName = "FenroNor";
        private const string DefaultPattern = "%date [%thread] %-5level %logger - %message%newline%exception";

        private static readonly object _sync = new object();
        private static ILoggerRepository _repository;
        private static string _assemblyName;

        #endregion

        #region Properties

        /// <summary>
        /// The localized name of the running module (e.g. "Plant Data Manager"), set by the module at start.
        /// </summary>
        public static string LocalizedModuleName { get; private set; }

        /// <summary>
        /// The icon of the running module, set by the module at start.
        /// </summary>
        public static Icon LocalizedModuleIcon { get; private set; }

        /// <summary>
        /// The file that the module's log is written to: the first file appender of the repository,
        /// else the default log file in the user's temp folder.
        /// </summary>
        public static string LogFileName
        {
            get
            {
                var fileAppender = GetRepository().GetAppenders().OfType<FileAppender>().FirstOrDefault();
                if (fileAppender != null && !string.IsNullOrEmpty(fileAppender.File))
                {
                    return fileAppender.File;
                }
                return GetDefaultLogFilePath();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates (or returns) the logger repository of the given module assembly. The module then
        /// configures it from its log4net XML file. With <paramref name="allAssembliesUsingForwarders"/>
        /// the loggers of all other assemblies (libraries used by the module) write into it as well.
        /// </summary>
        public static ILoggerRepository CreateRepository(Assembly assembly, bool allAssembliesUsingForwarders)
        {
            lock (_sync)
            {
                string name = assembly.GetName().Name;
                ILoggerRepository repository = LogManager.GetAllRepositories().FirstOrDefault(r => r.Name == name)
                                               ?? LogManager.CreateRepository(name);
                if (allAssembliesUsingForwarders || _repository == null)
                {
                    _repository = repository;
                    _assemblyName = name;
                }
                return repository;
            }
        }

        /// <summary>
        /// Returns the logger of the calling class, in the module's repository.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILog Log()
        {
            Type callerType = new StackFrame(1, false).GetMethod()?.DeclaringType;
            // Lambdas and iterators live in nested compiler types: log under the declaring class.
            while (callerType != null && callerType.IsNested && callerType.Name.StartsWith("<"))
            {
                callerType = callerType.DeclaringType;
            }
            string loggerName = callerType?.FullName ?? "FenroNor";
            return LogManager.GetLogger(GetRepository().Name, loggerName);
        }

        /// <summary>
        /// Stores the module's localized name and icon (shown by dialogs without own title or icon).
        /// </summary>
        public static void SetLocalizedModuleNameImage(string assemblyName, string localizedName, Icon icon)
        {
            if (!string.IsNullOrEmpty(assemblyName))
            {
                _assemblyName = assemblyName;
            }
            LocalizedModuleName = localizedName;
            LocalizedModuleIcon = icon;
        }

        /// <summary>
        /// Returns the product name of the running module: its localized name, else its assembly name.
        /// </summary>
        public static string GetResourceName()
        {
            if (!string.IsNullOrWhiteSpace(LocalizedModuleName))
            {
                return LocalizedModuleName;
            }
            return _assemblyName ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "FenroNor";
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The module repository, or the default one when no module created one. A repository that
        /// its module left unconfigured (no log4net XML file found) gets the default file appender.
        /// </summary>
        private static ILoggerRepository GetRepository()
        {
            lock (_sync)
            {
                ILoggerRepository repository = _repository ?? LogManager.GetRepository(Assembly.GetCallingAssembly());
                if (!repository.Configured && repository is Hierarchy hierarchy)
                {
                    ConfigureDefault(hierarchy);
                }
                return repository;
            }
        }

        private static void ConfigureDefault(Hierarchy hierarchy)
        {
            var layout = new PatternLayout(DefaultPattern);
            layout.ActivateOptions();
            var appender = new RollingFileAppender
            {
                File = GetDefaultLogFilePath(),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 3,
                MaximumFileSize = "5MB",
                StaticLogFileName = true,
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = log4net.Core.Level.Info;
            hierarchy.Configured = true;
        }

        private static string GetDefaultLogFilePath()
        {
            string name = _assemblyName ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "PlantTools";
            return Path.Combine(Path.GetTempPath(), LogFolderName, name + ".log");
        }

        #endregion
    }
}
