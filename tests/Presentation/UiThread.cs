using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaLor.Tests.Presentation
{
    /// <summary>
    /// Runs tests on one thread with a Windows Forms message loop, as the program's UI thread.
    /// </summary>
    internal static class UiThread
    {
        private static readonly Lazy<SynchronizationContext> _context = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext context = null;
            var started = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                context = SynchronizationContext.Current;
                started.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.Wait();
            return context;
        });

        public static void Run(Func<Task> body)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            _context.Value.Post(async _ =>
            {
                try
                {
                    await body();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    // A window saves its place a second after it moved: let that happen first.
                    await Task.Delay(1500);
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        form.Dispose();
                    done.Set();
                }
            }, null);
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Lets the message loop run until the condition holds; fails after ten seconds.
        /// </summary>
        public static async Task Until(Func<bool> condition, string what)
        {
            for (var i = 0; i < 500 && !condition(); i++)
                await Task.Delay(20);
            if (!condition())
                throw new TimeoutException(what);
        }
    }
}
