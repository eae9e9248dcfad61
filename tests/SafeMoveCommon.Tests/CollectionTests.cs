using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using RobotStudio.API.Core;
using SafeMoveCommon.Collections;
using Xunit;

namespace SafeMoveCommon.Tests
{
    /// <summary>
    /// Item for every collection: it has an id slot, tracks its owner and records its disposal.
    /// </summary>
    public class Item : ISafeFunctionSetItem, IUndoableCollectionItem, IDisposable
    {
        public Item(int id = 0)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
        public INotifyCollectionChanged ContainingCollection { get; set; }
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            this.Disposed = true;
        }
    }

    public class NotificationListTests
    {
        [Fact]
        public void RemovedHandlersGetALiveItem()
        {
            var list = new NotificationList<Item> { new Item() };
            bool? disposedInHandler = null;
            list.Removed += (s, e) => disposedInHandler = e.Items.Single().Disposed;

            list.RemoveAt(0);

            Assert.False(disposedInHandler);
        }

        [Fact]
        public void AddRangeOfItselfDoublesTheList()
        {
            var list = new NotificationList<Item> { new Item(), new Item() };

            list.AddRange(list);

            Assert.Equal(4, list.Count);
        }
    }

    public class SafeFunctionSetTests
    {
        [Fact]
        public void AnItemWithATakenIdIsRefused()
        {
            var first = new Item(1);
            var set = new SafeFunctionSet<Item>(4, 1) { first };

            Assert.Throws<InvalidOperationException>(() => set.Add(new Item(1)));

            Assert.Same(first, set[1]);
            Assert.False(first.Disposed);
        }
    }

    /// <summary>
    /// UndoManager is static, so its tests stay in this one class and run one after another; each
    /// undoes what it records.
    /// </summary>
    public class UndoableCollectionTests
    {
        [Fact]
        public void ARefusedDuplicateIdRecordsNoStep()
        {
            var first = new Item(1);
            var set = new UndoableSafeFunctionSet<Item>(null, 4, 1);
            set.Add(first);

            Assert.Throws<InvalidOperationException>(() => set.Add(new Item(1)));
            UndoManager.Undo();
            Assert.Equal(0, set.Count);
            UndoManager.Redo();

            Assert.Same(first, set[1]);
            UndoManager.Undo();
        }

        [Fact]
        public void AnItemPutBackByUndoIsOwnedByItsList()
        {
            var item = new Item();
            var list = new UndoableNotificationList<Item>(null);
            list.Add(item);
            list.Remove(item);

            UndoManager.Undo();

            Assert.Same(list, item.ContainingCollection);
            Assert.Throws<InvalidOperationException>(() => new UndoableNotificationList<Item>(null).Add(item));
            UndoManager.Undo();
        }
    }
}
