/*
 * Lets a Process be awaited for its exit code, and gives tasks a fire-and-forget wrapper.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Util.Unity.AsyncAwait
{
    public static class AwaitExtensions
    {
        public static TaskAwaiter<int> GetAwaiter(this Process process)
        {
            var tcs = new TaskCompletionSource<int>();

            process.EnableRaisingEvents = true;
            process.Exited += (s, e) => {
                tcs.TrySetResult(process.ExitCode);
            };
            // Covers a process that ended before the handler was attached. TrySetResult keeps a
            // second result from throwing if Exited fires as well.
            if (process.HasExited)
            {
                tcs.TrySetResult(process.ExitCode);
            }

            return tcs.Task.GetAwaiter();
        }

        public static async void WrapErrors(this Task task)
        {
            // Awaiting here makes a fault surface on the current context instead of staying in an
            // unobserved task.
            await task;
        }
    }
}
