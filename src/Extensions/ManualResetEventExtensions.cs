/*
 * Wraps a blocking WaitOne in a task so that callers can await a ManualResetEvent; the wait still
 * blocks whichever thread runs the task.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SafeMoveCommon.Extensions
{
    public static class ManualResetEventExtensions
    {
        public static Task WaitOneAsync(this ManualResetEvent resetEvent)
        {
            return Task.Factory.StartNew(() =>
             {
                 return resetEvent.WaitOne();
             });
        }

        /// <summary>
        /// The task completes when the event is set or the timeout elapses. Because it is returned
        /// as Task, the caller sees which one happened only by casting to Task&lt;bool&gt;.
        /// </summary>
        public static Task WaitOneAsync(this ManualResetEvent resetEvent, int millisecondsTimeout)
        {
            return Task.Factory.StartNew(() =>
              {
                  return resetEvent.WaitOne(millisecondsTimeout);
              });
        }
    }
}
