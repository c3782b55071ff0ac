using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Apps.Tests
{
    /// <summary>
    /// The one thread that the window tests build and drive their forms on, as each program does on
    /// its main thread; xunit may run each test on another thread. WinForms on Mono posts its own
    /// synchronization-context callbacks (a BackgroundWorker's completion) to the thread that made
    /// the process's first control, which may be any test's; here they are posted to this thread.
    /// </summary>
    internal static class WindowThread
    {
        private static readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();

        static WindowThread()
        {
            Thread thread = new Thread(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new WindowContext());
                foreach (Action job in jobs.GetConsumingEnumerable())
                {
                    job();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs the job on the window thread and waits for it; its failure is the caller's.
        /// </summary>
        public static void Run(Action job)
        {
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                jobs.Add(() =>
                {
                    try
                    {
                        job();
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// Posts through a control made on the window thread; the callbacks run when its messages are pumped.
        /// </summary>
        private sealed class WindowContext : SynchronizationContext
        {
            private readonly Control control = new Control();

            public WindowContext()
            {
                control.CreateControl();
            }

            public override void Post(SendOrPostCallback callback, object state)
            {
                control.BeginInvoke(callback, state);
            }

            public override void Send(SendOrPostCallback callback, object state)
            {
                control.Invoke(callback, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
