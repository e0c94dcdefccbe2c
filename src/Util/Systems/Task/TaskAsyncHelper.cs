/*
 * Runs work on a thread-pool thread, then calls a callback; in the generic form the callback
 * receives the work's result.
 */
using System;
using System.Threading.Tasks;


namespace Util.Systems.Task
{
    public static class TaskAsyncHelper
    {
        public static async void RunAsync(Action function, Action callback)
        {
            await System.Threading.Tasks.Task.Run(() => {
                function();
            });
            // After the await, the callback runs on the captured synchronization context if there
            // is one. An exception from function skips the callback and is raised on that context
            // rather than to the caller.
            callback?.Invoke();
        }

        public static async void RunAsync<TResult>(Func<TResult> function, Action<TResult> callback)
        {
            var result = await System.Threading.Tasks.Task.Run<TResult>(() => {
                return function();
            });
            callback?.Invoke(result);
        }
    }
}
