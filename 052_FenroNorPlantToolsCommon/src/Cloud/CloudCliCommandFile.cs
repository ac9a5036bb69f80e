using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The command file shared by a program (the "app") and its cloud console (the PlantCloudCLI
    /// plug-in running in the CAD host's console): one XML file per app process,
    /// &lt;temp&gt;\FenroNor\PlantCloudCLI\&lt;appId&gt;.commands.xml. Either side appends commands;
    /// the other side is told of them by <see cref="CommandAdded"/>, runs them and writes their
    /// results with <see cref="EndCommand"/>, which the adding side waits for.
    /// </summary>
    /// <remarks>
    /// Format: &lt;CloudCliCommands App="appId"&gt;&lt;Command Id="n" Name="..." Sender="pid"
    /// Instance="writer id" Ended="false"&gt;&lt;Parameter&gt;text&lt;/Parameter&gt;…&lt;Result&gt;text&lt;/Result&gt;…&lt;/Command&gt;…
    /// A null parameter or result is an element with Null="true".
    /// </remarks>
    public class CloudCliCommandFile : IDisposable
    {
        #region Constants

        private const int PollIntervalMs = 200;
        private const int LockRetries = 100;
        private const int LockRetryDelayMs = 50;

        #endregion

        #region Fields

        private static ILog Log => LogHelper.Log();

        private readonly object _sync = new object();
        private readonly int _ownProcessId = Process.GetCurrentProcess().Id;
        private readonly string _instanceId = Guid.NewGuid().ToString("N");
        private EventHandler<CloudCliCommand> _commandAdded;
        private System.Threading.Timer _pollTimer;
        private SynchronizationContext _handlerContext;
        private int _lastSeenId;
        private int _currentCommandId;
        private int _dispatching;

        #endregion

        #region Constructors

        /// <summary>
        /// Opens (or creates) the command file of app process <paramref name="appId"/>.
        /// </summary>
        public CloudCliCommandFile(int appId)
        {
            AppId = appId;
            FilePath = GetFilePath(appId);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            _lastSeenId = ReadCommands().Select(c => c.Id).DefaultIfEmpty(0).Max();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised for each command that the other side (another instance, normally in the other
        /// process) adds, in order, on the thread that
        /// subscribed (when it runs a message loop). The handler ends it with <see cref="EndCommand"/>.
        /// </summary>
        public event EventHandler<CloudCliCommand> CommandAdded
        {
            add
            {
                lock (_sync)
                {
                    _commandAdded += value;
                    if (_pollTimer == null)
                    {
                        if (SynchronizationContext.Current == null)
                        {
                            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                        }
                        _handlerContext = SynchronizationContext.Current;
                        _pollTimer = new System.Threading.Timer(OnPoll, null, PollIntervalMs, PollIntervalMs);
                    }
                }
            }
            remove
            {
                lock (_sync)
                {
                    _commandAdded -= value;
                    if (_commandAdded == null)
                    {
                        StopPolling();
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>The id of the app process the file belongs to.</summary>
        public int AppId { get; }

        /// <summary>The full path of the file.</summary>
        public string FilePath { get; }

        #endregion

        #region Public methods

        /// <summary>The path of the command file of app process <paramref name="appId"/>.</summary>
        public static string GetFilePath(int appId)
        {
            return Path.Combine(CloudCliProcessList.GetFolder(), appId.ToString(CultureInfo.InvariantCulture) + ".commands.xml");
        }

        /// <summary>
        /// Appends a command with its parameters (written as invariant text) and returns it.
        /// </summary>
        public CloudCliCommand AddCommand(string name, params object[] parameters)
        {
            CloudCliCommand command = null;
            Update(document =>
            {
                int id = document.Root.Elements("Command").Select(e => (int)e.Attribute("Id")).DefaultIfEmpty(0).Max() + 1;
                command = new CloudCliCommand
                {
                    Id = id,
                    Name = name,
                    Sender = _ownProcessId,
                    SenderInstance = _instanceId,
                    Parameters = (parameters ?? new object[] { null }).Select(p => (object)ToText(p)).ToArray(),
                };
                document.Root.Add(ToElement(command));
            });
            Log.Debug($"Cloud CLI command added: {command}");
            return command;
        }

        /// <summary>
        /// Ends the command being handled (the last one raised by <see cref="CommandAdded"/>,
        /// else the oldest open one of the other process) with its results.
        /// </summary>
        public void EndCommand(params object[] results)
        {
            Update(document =>
            {
                XElement element = document.Root.Elements("Command")
                    .FirstOrDefault(e => _currentCommandId != 0 && (int)e.Attribute("Id") == _currentCommandId)
                    ?? document.Root.Elements("Command").FirstOrDefault(e => !(bool)e.Attribute("Ended") && (string)e.Attribute("Instance") != _instanceId);
                if (element == null)
                {
                    return;
                }
                element.SetAttributeValue("Ended", true);
                foreach (object result in results ?? new object[] { null })
                {
                    element.Add(ToValueElement("Result", ToText(result)));
                }
            });
            _currentCommandId = 0;
        }

        /// <summary>All commands of the file, in order.</summary>
        public List<CloudCliCommand> ReadCommands()
        {
            XDocument document = Load();
            return document.Root.Elements("Command").Select(FromElement).OrderBy(c => c.Id).ToList();
        }

        /// <summary>The command with <paramref name="id"/> as it stands now; null when not there.</summary>
        public CloudCliCommand GetCommand(int id)
        {
            return ReadCommands().FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Waits until command <paramref name="id"/> is ended and returns its results. Gives up
        /// (TimeoutException) after <paramref name="timeout"/>, or when <paramref name="abort"/>
        /// says so (e.g. the other process ended); <paramref name="onPoll"/> runs on each check.
        /// </summary>
        public List<string> WaitForEnd(int id, TimeSpan timeout, Func<bool> abort = null, Action onPoll = null)
        {
            DateTime end = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.Now + timeout;
            while (true)
            {
                CloudCliCommand command = GetCommand(id);
                if (command != null && command.Ended)
                {
                    return command.Results;
                }
                onPoll?.Invoke();
                if (abort != null && abort())
                {
                    throw new InvalidOperationException($"The cloud console ended before command {id} ended.");
                }
                if (DateTime.Now >= end)
                {
                    throw new TimeoutException($"Cloud CLI command {id} did not end in time.");
                }
                Thread.Sleep(PollIntervalMs);
            }
        }

        /// <summary>Deletes the file.</summary>
        public void Delete()
        {
            StopPolling();
            try
            {
                File.Delete(FilePath);
            }
            catch (IOException ex)
            {
                Log.Warn($"Cloud CLI command file <{FilePath}> not deleted", ex);
            }
        }

        public void Dispose()
        {
            StopPolling();
        }

        #endregion

        #region Private methods

        private void StopPolling()
        {
            lock (_sync)
            {
                _pollTimer?.Dispose();
                _pollTimer = null;
            }
        }

        /// <summary>
        /// Raises <see cref="CommandAdded"/> for new commands of the other process, one at a time.
        /// </summary>
        private void OnPoll(object state)
        {
            if (Interlocked.CompareExchange(ref _dispatching, 1, 0) != 0)
            {
                return;
            }
            List<CloudCliCommand> added;
            try
            {
                added = ReadCommands().Where(c => c.Id > _lastSeenId).ToList();
            }
            catch (Exception ex)
            {
                Log.Warn("Cloud CLI command file not readable", ex);
                Interlocked.Exchange(ref _dispatching, 0);
                return;
            }
            if (added.Count == 0)
            {
                Interlocked.Exchange(ref _dispatching, 0);
                return;
            }
            _lastSeenId = added.Max(c => c.Id);
            List<CloudCliCommand> foreign = added.Where(c => c.SenderInstance != _instanceId && !c.Ended).ToList();
            SendOrPostCallback dispatch = _ =>
            {
                try
                {
                    foreach (CloudCliCommand command in foreign)
                    {
                        _currentCommandId = command.Id;
                        Log.Debug($"Cloud CLI command received: {command}");
                        _commandAdded?.Invoke(this, command);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Cloud CLI command failed", ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _dispatching, 0);
                }
            };
            if (_handlerContext != null)
            {
                _handlerContext.Post(dispatch, null);
            }
            else
            {
                dispatch(null);
            }
        }

        private XDocument Load()
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    if (!File.Exists(FilePath))
                    {
                        return NewDocument();
                    }
                    using (var stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return stream.Length == 0 ? NewDocument() : XDocument.Load(stream);
                    }
                }
                // Mono does not hold the writer's share lock against another process: a read can meet the file half written.
                catch (Exception e) when ((e is IOException || e is System.Xml.XmlException) && attempt < LockRetries)
                {
                    Thread.Sleep(LockRetryDelayMs);
                }
            }
        }

        /// <summary>Reads, changes and writes the file under an exclusive lock.</summary>
        private void Update(Action<XDocument> change)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var stream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        XDocument document = stream.Length == 0 ? NewDocument() : XDocument.Load(stream);
                        change(document);
                        stream.SetLength(0);
                        document.Save(stream);
                        return;
                    }
                }
                catch (Exception e) when ((e is IOException || e is System.Xml.XmlException) && attempt < LockRetries)
                {
                    Thread.Sleep(LockRetryDelayMs);
                }
            }
        }

        private XDocument NewDocument()
        {
            return new XDocument(new XElement("CloudCliCommands", new XAttribute("App", AppId)));
        }

        private static XElement ToElement(CloudCliCommand command)
        {
            var element = new XElement("Command",
                new XAttribute("Id", command.Id),
                new XAttribute("Name", command.Name ?? string.Empty),
                new XAttribute("Sender", command.Sender),
                new XAttribute("Instance", command.SenderInstance ?? string.Empty),
                new XAttribute("Ended", command.Ended));
            element.Add(command.Parameters.Select(p => ToValueElement("Parameter", ToText(p))));
            element.Add(command.Results.Select(r => ToValueElement("Result", r)));
            return element;
        }

        private static CloudCliCommand FromElement(XElement element)
        {
            return new CloudCliCommand
            {
                Id = (int)element.Attribute("Id"),
                Name = (string)element.Attribute("Name"),
                Sender = (int)element.Attribute("Sender"),
                SenderInstance = (string)element.Attribute("Instance"),
                Ended = (bool)element.Attribute("Ended"),
                Parameters = element.Elements("Parameter").Select(e => (object)FromValueElement(e)).ToArray(),
                Results = element.Elements("Result").Select(FromValueElement).ToList(),
            };
        }

        private static XElement ToValueElement(string name, string value)
        {
            return value == null ? new XElement(name, new XAttribute("Null", true)) : new XElement(name, value);
        }

        private static string FromValueElement(XElement element)
        {
            return (bool?)element.Attribute("Null") == true ? null : element.Value;
        }

        private static string ToText(object value)
        {
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
