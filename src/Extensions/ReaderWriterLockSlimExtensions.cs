/*
 * Runs an action or function while holding a ReaderWriterLockSlim in read or write mode. The lock
 * is entered before the try, so the finally releases it only once it was acquired, even when the
 * delegate throws. The function variants hand back the delegate's result after the lock is
 * released.
 */
using System;
using System.Threading;

namespace SafeMoveCommon.Extensions
{
    public static class ReaderWriterLockSlimExtensions
    {
        public static void PerformActionWithReadLock(this ReaderWriterLockSlim rwLock, Action action)
        {
            rwLock.EnterReadLock();
            try
            {
                action.Invoke();
            }
            finally
            {
                rwLock.ExitReadLock();
            }
        }

        public static T PerformFunctionWithReadLock<T>(this ReaderWriterLockSlim rwLock, Func<T> function)
        {
            rwLock.EnterReadLock();
            try
            {
                return function.Invoke();
            }
            finally
            {
                rwLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Calling this inside PerformActionWithReadLock on the same lock and thread throws
        /// LockRecursionException, since ReaderWriterLockSlim doesn't upgrade a held read lock to
        /// write.
        /// </summary>
        public static void PerformActionWithWriteLock(this ReaderWriterLockSlim rwLock, Action action)
        {
            rwLock.EnterWriteLock();
            try
            {
                action.Invoke();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        public static T PerformFunctionWithWriteLock<T>(this ReaderWriterLockSlim rwLock, Func<T> function)
        {
            rwLock.EnterWriteLock();
            try
            {
                return function.Invoke();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }
    }
}
