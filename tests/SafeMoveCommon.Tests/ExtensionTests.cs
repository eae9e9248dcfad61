/*
 * Checks the extension helpers: actions sent to a dispatcher, with failures reported through a
 * static Error event, property-change raising over public properties, an awaitable wait on a wait
 * handle, per-item AddRange on an ObservableCollection, and lock helpers that release the lock
 * even when their action throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using SafeMoveCommon.Events;
using SafeMoveCommon.Extensions;
using Xunit;

namespace SafeMoveCommon.Tests
{
    public class ExtensionTests
    {
        [Fact]
        public void ActionsRunOnTheDispatcherThread()
        {
            var dispatcher = Dispatcher.CurrentDispatcher;
            int? threadId = null;
            ErrorEventArgs error = null;
            EventHandler<ErrorEventArgs> onError = (s, e) => error = e;

            // The dispatcher belongs to the test thread, so the action must run on that thread;
            // the assert below compares the ids.
            dispatcher.RunActionInMainThread(() => threadId = Thread.CurrentThread.ManagedThreadId);
            // Error is static, so the handler is removed in finally to keep it from seeing other
            // tests' errors.
            DispatcherExtensions.Error += onError;
            try
            {
                // Without throwException the exception goes to Error and does not reach the
                // caller; with it, the exception is thrown.
                dispatcher.RunActionInMainThread(() => throw new InvalidOperationException("reported"));
            }
            finally
            {
                DispatcherExtensions.Error -= onError;
            }

            Assert.Equal(dispatcher.Thread.ManagedThreadId, threadId);
            Assert.Equal("reported", error.Message);
            Assert.Throws<InvalidOperationException>(() => dispatcher.RunActionInMainThread(() => throw new InvalidOperationException(), throwException: true));
        }

        private class Model : INotifyPropertyChanged
        {
            /// <summary>
            /// The event accessors do nothing, so the names are seen only through the callback
            /// passed in.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public int Width { get; set; }
            public int Height { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Private, so it is not raised.
            /// </summary>
            private int Hidden { get; set; }
        }

        [Fact]
        public void EveryPublicPropertyIsRaisedOnceButTheExcluded()
        {
            var raised = new List<string>();

            new Model().RaisePropertyChangedForAllProperties(raised.Add, "Name");

            // Name is excluded and Hidden is private, so only Height and Width remain; they are
            // sorted because the order is not fixed.
            Assert.Equal(new[] { "Height", "Width" }, raised.OrderBy(n => n));
        }

        [Fact]
        public async Task AWaitEndsWhenTheEventIsSetOrTimesOut()
        {
            using (var resetEvent = new ManualResetEvent(false))
            {
                // The event is never set, so the 10 ms timeout ends the wait with false.
                Assert.False(await (Task<bool>)resetEvent.WaitOneAsync(10));
                // Started before Set and without a timeout, this wait ends with true once the
                // event is set.
                var wait = (Task<bool>)resetEvent.WaitOneAsync();
                resetEvent.Set();
                Assert.True(await wait);
            }
        }

        [Fact]
        public void AddRangeRaisesOneAddPerItem()
        {
            var collection = new ObservableCollection<int> { 1 };
            var actions = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (s, e) => actions.Add(e.Action);

            collection.AddRange(new[] { 2, 3 });

            Assert.Equal(new[] { 1, 2, 3 }, collection);
            // Each item raises its own Add rather than one event for the whole range.
            Assert.Equal("Add Add", string.Join(" ", actions));
        }

        [Fact]
        public void TheLockIsHeldDuringTheActionAndReleasedWhenItThrows()
        {
            using (var rwLock = new ReaderWriterLockSlim())
            {
                rwLock.PerformActionWithReadLock(() => Assert.True(rwLock.IsReadLockHeld));
                Assert.True(rwLock.PerformFunctionWithWriteLock(() => rwLock.IsWriteLockHeld));
                Assert.Throws<InvalidOperationException>(() => rwLock.PerformFunctionWithReadLock<int>(() => throw new InvalidOperationException()));
                Assert.Throws<InvalidOperationException>(() => rwLock.PerformActionWithWriteLock(() => throw new InvalidOperationException()));

                Assert.False(rwLock.IsReadLockHeld);
                // Both throwing helpers let the exception through, and neither leaves its lock
                // held.
                Assert.False(rwLock.IsWriteLockHeld);
            }
        }
    }
}
