using System;
using System.Threading.Tasks;
using Windows.UI.Core;
using Windows.UI.Popups;

namespace MLDockLib
{
    /// <summary>
    /// The non-generic overload wraps func in a task returning a dummy false so it can reuse the
    /// generic path.
    /// </summary>
    public static class DispatcherTaskExtensions
    {
        /// <summary>
        /// Ensures return values and Exceptions propagate back to the caller of RunTaskAsync
        /// </summary>
        /// <typeparam name="T">Task return type.</typeparam>
        /// <param name="dispatcher">The CoreDispatcher used to run the tasks.</param>
        /// <param name="func">The function that creates the task.</param>
        /// <param name="priority">The CoreDispatcherPriority for running the task.</param>
        /// <returns>Task to be awaited with return value.</returns>
        public static async Task<T> RunTaskAsync<T>(this CoreDispatcher dispatcher,
                Func<Task<T>> func, CoreDispatcherPriority priority = CoreDispatcherPriority.Normal)
        {
            // RunAsync completes when the handler reaches its first await, not when func's task
            // finishes, so the result and any exception are relayed through this source.
            var taskCompletionSource = new TaskCompletionSource<T>();
            await dispatcher.RunAsync(priority, async () =>
            {
                // An exception escaping the async handler would never reach the awaiting caller,
                // so it is captured into the source instead.
                try
                {
                    T result = await func();
                    taskCompletionSource.SetResult(result);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("DispatcherTaskExtensions e.Message:" + ex.Message);
                    taskCompletionSource.SetException(ex);
                }
            });
            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Ensures Exceptions propagate back to the caller of RunTaskAsync
        /// </summary>
        /// <param name="dispatcher">The CoreDispatcher used to run the tasks.</param>
        /// <param name="func">The function that creates the task.</param>
        /// <param name="priority">The CoreDispatcherPriority for running the task.</param>
        /// <returns>Task to be awaited</returns>
        public static async Task RunTaskAsync(this CoreDispatcher dispatcher,
                Func<Task> func, CoreDispatcherPriority priority = CoreDispatcherPriority.Normal) =>
            await dispatcher.RunTaskAsync(async () => { await func(); return false; }, priority);
    }
}
