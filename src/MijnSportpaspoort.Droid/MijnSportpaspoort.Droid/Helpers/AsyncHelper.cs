using System;
using System.Threading;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Helpers
{
    /// <summary>
    /// Helperclass to handle async calls from synchronous contents
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// TaskScheduler.Default starts func on the thread pool, where no synchronization context
        /// is captured. This keeps its continuations running while the caller blocks.
        /// GetAwaiter().GetResult() rethrows the first exception rather than an AggregateException.
        /// </summary>
        private static readonly TaskFactory _myTaskFactory = new TaskFactory(CancellationToken.None,
            TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        /// <summary>
        /// Execute a task created from a Func<Task>.
        /// Note that this method blocks the calling thread
        /// </summary>
        /// <param name="func">Function pointer</param>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
            => AsyncHelper._myTaskFactory.StartNew<Task<TResult>>(func).Unwrap<TResult>().GetAwaiter().GetResult();

        /// <summary>
        /// Execute a task created from a Func<Task>.
        /// Note that this method blocks the calling thread
        /// The Task must not return a value
        /// </summary>
        /// <param name="func">Function pointer</param>
        public static void RunSync(Func<Task> func)
            => AsyncHelper._myTaskFactory.StartNew<Task>(func).Unwrap().GetAwaiter().GetResult();
    }
}
