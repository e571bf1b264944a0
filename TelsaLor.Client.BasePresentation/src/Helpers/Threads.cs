/*
 * Runs work off the UI thread and hands its result back on the thread that started it (the UI
 * thread of the calling window). A failure that the caller does not handle is logged and shown.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.View;
using TelsaLor.Client.BasePresentation.ViewDialog;
using TelsaLor.Client.BusinessLayer;

namespace TelsaLor.Client.BasePresentation.Helpers
{
    public static class Threads
    {
        public delegate void TaskCompleted(Task task);

        /// <summary>
        /// Runs func on the thread pool; onCompleted gets the finished task, whose Result can be
        /// read, only when it succeeded.
        /// </summary>
        public static async Task RunAsync<T>(Func<Task<T>> func, Action<Task<T>> onCompleted = null, Action onFinally = null, Action<Exception> onError = null, Control owner = null, bool showLoading = true)
        {
            var task = Task.Run(func);
            await RunAsync(task, () => onCompleted?.Invoke(task), onFinally, onError, owner, showLoading);
        }

        public static async Task RunAsync(Func<Task> func, TaskCompleted onCompleted = null, Action onFinally = null, Action<Exception> onError = null, Control owner = null, bool showLoading = true)
        {
            var task = Task.Run(func);
            await RunAsync(task, () => onCompleted?.Invoke(task), onFinally, onError, owner, showLoading);
        }

        /// <summary>
        /// Shows the loading dialog only when showLoading is set and owner is a Form. A fault goes
        /// to HandleError, success to onCompleted, and a cancelled task calls neither. onFinally
        /// runs in every case, after the dialog is hidden.
        /// </summary>
        private static async Task RunAsync(Task task, Action onCompleted, Action onFinally, Action<Exception> onError, Control owner, bool showLoading)
        {
            var loadingOwner = showLoading ? owner as Form : null;
            if (loadingOwner != null)
            {
                DlgLoading.ShowLoadingDialog(loadingOwner);
            }
            try
            {
                try
                {
                    await task;
                }
                catch (Exception)
                {
                    // Read below from the task itself.
                }
                if (task.IsFaulted)
                {
                    // GetBaseException unwraps the AggregateException to the exception thrown
                    // inside the work.
                    HandleError(task.Exception.GetBaseException(), onError, owner);
                }
                else if (!task.IsCanceled)
                {
                    onCompleted();
                }
            }
            catch (Exception ex)
            {
                // An exception thrown by onCompleted itself lands here and is reported like a task
                // fault.
                HandleError(ex, onError, owner);
            }
            finally
            {
                if (loadingOwner != null)
                {
                    await DlgLoading.HideLoadingDialogAsync(loadingOwner);
                }
                onFinally?.Invoke();
            }
        }

        /// <summary>
        /// Runs the action at once on the calling thread; a failure goes to onError, or is logged
        /// and shown with no owner window.
        /// </summary>
        public static void RunProtected(Action action, Action<Exception> onError = null, Action onFinally = null)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                HandleError(ex, onError, null);
            }
            finally
            {
                onFinally?.Invoke();
            }
        }

        /// <summary>
        /// Waits for the tasks off the UI thread, then runs onCompleted back on it.
        /// </summary>
        public static async void WaitAllAsync(Task[] tasks, Action onCompleted)
        {
            try
            {
                // Awaiting WhenAll rethrows the first failure, even when several tasks fail.
                await Task.WhenAll(tasks);
            }
            catch (Exception ex)
            {
                HandleError(ex, null, null);
            }
            // Runs even after a failure, once the error has been reported.
            onCompleted();
        }

        private static void HandleError(Exception ex, Action<Exception> onError, Control owner)
        {
            if (onError != null)
            {
                // With an onError callback the error is only handed over: it is neither logged nor
                // shown.
                onError(ex);
                return;
            }
            BllException.LogException(ex);
            // A null owner gives a message box with no parent window.
            BaseForm.ShowMessageStatic(owner?.FindForm(), ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
