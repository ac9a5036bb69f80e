using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon.Cloud;
using Xunit;

namespace FenroNor.Tests.Part052
{
    /// <summary>
    /// The command file between a program and its cloud console: the program writes commands, the
    /// console (here on this test's message loop, as its command loop runs) reads and ends them,
    /// the program reads the results.
    /// </summary>
    public class CloudCliCommandFileTests
    {
        [Fact]
        public void CommandsWrittenByTheAppAreRunByTheConsoleAndAnswered()
        {
            int appId = new Random().Next(1000000, 2000000);
            var app = new CloudCliCommandFile(appId);
            var console = new CloudCliCommandFile(appId);
            var received = new List<CloudCliCommand>();
            var loop = new Form { ShowInTaskbar = false, Opacity = 0, WindowState = FormWindowState.Minimized };
            // The console's command loop runs on a WinForms message loop: its handlers come on that
            // thread (taken from the loop by a timer of its own, since Mono keeps one marshaling window
            // per process for WindowsFormsSynchronizationContext, on whichever thread made it first,
            // and what was posted to the loop's window was seen lost in a run of the whole suite).
            SynchronizationContext previous = SynchronizationContext.Current;
            var context = new LoopContext();
            SynchronizationContext.SetSynchronizationContext(context);

            console.AddCommand("NotifyConsoleReady");
            console.CommandAdded += (sender, command) =>
            {
                received.Add(command);
                switch (command.Name)
                {
                    case "NotifyConsoleClosed":
                        loop.Close();
                        break;
                    case "CheckInAllNpoCaches":
                        console.EndCommand(command.Parameters.Length.ToString(), bool.Parse($"{command.Parameters[1]}"));
                        break;
                    default:
                        console.EndCommand(new string[] { bool.FalseString, null });
                        break;
                }
            };

            List<string> npoResults = null, existsResults = null;
            Task appSide = Task.Run(() =>
            {
                try
                {
                Assert.Contains(app.ReadCommands(), c => c.Name == "NotifyConsoleReady");
                CloudCliCommand npo = app.AddCommand("CheckInAllNpoCaches", @"C:\P\Project.xml", true, false, "a.xml", "b.xml");
                npoResults = app.WaitForEnd(npo.Id, TimeSpan.FromSeconds(30));
                CloudCliCommand exists = app.AddCommand("ExistsInMisc", @"C:\P\Project.xml", @"C:\P\Misc\x.db");
                existsResults = app.WaitForEnd(exists.Id, TimeSpan.FromSeconds(30));
                app.AddCommand("NotifyConsoleClosed");
                }
                catch
                {
                    context.Post(_ => loop.Close(), null);
                    throw;
                }
            });
            loop.ShowDialog();
            SynchronizationContext.SetSynchronizationContext(previous);
            context.Dispose();
            appSide.Wait();
            console.Delete();

            Assert.Equal(new[] { "CheckInAllNpoCaches", "ExistsInMisc", "NotifyConsoleClosed" }, received.ConvertAll(c => c.Name));
            Assert.Equal(new object[] { @"C:\P\Project.xml", "True", "False", "a.xml", "b.xml" }, received[0].Parameters);
            Assert.Equal(new[] { "5", "True" }, npoResults);
            Assert.Equal(new[] { "False", null }, existsResults);
        }

        private sealed class LoopContext : SynchronizationContext, IDisposable
        {
            private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
            private readonly System.Windows.Forms.Timer _pump = new System.Windows.Forms.Timer { Interval = 20 };

            public LoopContext()
            {
                _pump.Tick += (sender, e) =>
                {
                    while (_posted.TryDequeue(out Action action))
                    {
                        action();
                    }
                };
                _pump.Start();
            }

            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(() => d(state));

            public void Dispose() => _pump.Dispose();
        }

        [Fact]
        public void WaitingForAnAnswerStopsWhenTheConsoleIsGone()
        {
            var app = new CloudCliCommandFile(new Random().Next(2000001, 3000000));
            CloudCliCommand command = app.AddCommand("RefreshProject");
            Assert.Throws<InvalidOperationException>(() => app.WaitForEnd(command.Id, TimeSpan.FromSeconds(30), () => true));
            app.Delete();
        }
    }
}
