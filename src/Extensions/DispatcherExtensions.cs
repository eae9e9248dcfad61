/*
 * Runs an action on a WPF dispatcher's thread. It runs directly when the caller already is that
 * thread; otherwise it is queued with BeginInvoke or run synchronously with Invoke at Send
 * priority. The public overload wraps the action so that an exception is either rethrown or
 * reported through the static Error event together with its message.
 */
using SafeMoveCommon.Events;
using System;
using System.Windows.Threading;

namespace SafeMoveCommon.Extensions
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Starts with an empty handler so Invoke never meets a null delegate when nobody has
        /// subscribed.
        /// </summary>
        public static event EventHandler<ErrorEventArgs> Error = (o, a) => { };

        public static void RunActionInMainThread(this Dispatcher dispatcher, Action action, bool useBeginInvoke = true,
            bool throwException = false)
        {
            RunActionInMainThread(dispatcher, () =>
            {
                try
                {
                    action.Invoke();
                }
                catch (Exception e)
                {
                    // When the action was queued with BeginInvoke, the rethrow happens on the
                    // dispatcher thread after the caller has returned; with Invoke or direct
                    // execution it reaches the caller.
                    if (throwException)
                        throw;

                    Error.Invoke(dispatcher, new ErrorEventArgs(e.Message, e));
                }
            }, useBeginInvoke);
        }


        private static void RunActionInMainThread(Dispatcher dispatcher, Action action, bool useBeginInvoke = true)
        {
            if (dispatcher.CheckAccess())
            {
                action.Invoke();
            }
            else
            {
                if (useBeginInvoke)
                {
                    dispatcher.BeginInvoke(action);
                }
                else
                {
                    dispatcher.Invoke(DispatcherPriority.Send, action);
                }
            }
        }
    }
}
