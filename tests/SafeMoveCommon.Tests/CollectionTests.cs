/*
 * Checks the plain notification list, the id-slotted set and the filtered layer by their events,
 * capacity limits and the disposal of removed items. It then checks the undoable list and set
 * against the static UndoManager. Item records Dispose and holds the owner that the collections
 * set, so each test can see when an item was disposed and which collection claims it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using RobotStudio.API.Core;
using SafeMoveCommon.Collections;
using SafeMoveCommon.UndoRedo;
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
        /// <summary>
        /// Set by a collection that takes the item. The tests check that it stays null when an add
        /// is refused and points back to the list when an undo restores the item.
        /// </summary>
        public INotifyCollectionChanged ContainingCollection { get; set; }
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            this.Disposed = true;
        }
    }

    /// <summary>
    /// Item that counts how often an undo step tells it that it left its collection.
    /// </summary>
    public class DependentItem : Item, IUndoableCollectionItemWithDependencies
    {
        public DependentItem(int id) : base(id)
        {
        }

        public int Removals { get; private set; }

        public void RemovedFromCollection()
        {
            this.Removals++;
        }
    }

    public class NotificationListTests
    {
        [Fact]
        public void ChangesRaiseEventsWithinCapacity()
        {
            var list = new NotificationList<Item>(3);
            var added = new List<Item>();
            var removed = new List<Item>();
            var actions = new List<NotifyCollectionChangedAction>();
            list.Added += (s, e) => added.AddRange(e.Items);
            list.Removed += (s, e) => removed.AddRange(e.Items);
            list.CollectionChanged += (s, e) => actions.Add(e.Action);
            Item first = new Item(), second = new Item(), third = new Item();

            list.Add(first);
            list.Insert(0, second);
            list.Add(third);
            // Three items fill a list of capacity 3, so this add throws and raises no event; added
            // still holds only three items.
            Assert.Throws<InvalidOperationException>(() => list.Add(new Item()));
            list.Remove(first);

            Assert.Equal(new[] { second, third }, list);
            Assert.Equal(new[] { first, second, third }, added);
            Assert.Equal(new[] { first }, removed);
            // Each add is reported as Add, but the remove reaches CollectionChanged as Reset,
            // while Removed still carries the removed item.
            Assert.Equal("Add Add Add Reset", string.Join(" ", actions));
            // Removing an item disposes it; items that stay in the list are not disposed.
            Assert.True(first.Disposed);
            Assert.False(second.Disposed);
        }

        [Fact]
        public void RemovedHandlersGetALiveItem()
        {
            var list = new NotificationList<Item> { new Item() };
            bool? disposedInHandler = null;
            list.Removed += (s, e) => disposedInHandler = e.Items.Single().Disposed;

            list.RemoveAt(0);

            // Removed handlers run before the item is disposed, so they still see Disposed as
            // false.
            Assert.False(disposedInHandler);
        }

        [Fact]
        public void AddRangeOfItselfDoublesTheList()
        {
            var list = new NotificationList<Item> { new Item(), new Item() };

            // Adding the list to itself neither throws nor loops: the two items are added once
            // each, and 2 becomes 4.
            list.AddRange(list);

            Assert.Equal(4, list.Count);
        }
    }

    public class SafeFunctionSetTests
    {
        [Fact]
        public void ItemsSitAtTheirIds()
        {
            var set = new SafeFunctionSet<Item>(3, 1) { new Item(3) };

            // The indexer takes an id, not a position.
            Assert.Equal(3, set[3].Id);
            Assert.True(set.Contains(3));
            Assert.False(set.Contains(2));
            Assert.True(set.TryGetAvailableId(out int id));
            Assert.Equal(1, id);

            set.Add(new Item(1));
            set.Add(new Item(2));
            var two = set[2];
            // Setting the item that already sits at its own id keeps it in place and does not
            // dispose it.
            set[2] = two;
            Assert.Same(two, set[2]);
            Assert.False(two.Disposed);
            // Once ids 1, 2 and 3 are taken no id is free, so the call returns false and the out
            // value is -1.
            Assert.False(set.TryGetAvailableId(out id));
            Assert.Equal(-1, id);

            var one = set[1];
            Assert.True(set.Remove(1));
            Assert.False(set.Remove(1));
            // Remove by id succeeds once, disposes the item, and returns false after that.
            // Enumeration then runs in id order.
            Assert.True(one.Disposed);
            Assert.Equal(new[] { 2, 3 }, set.Select(i => i.Id));
        }

        [Fact]
        public void AnItemWithATakenIdIsRefused()
        {
            var first = new Item(1);
            var set = new SafeFunctionSet<Item>(4, 1) { first };

            // A second item with a taken id is refused; the first stays at that id and is not
            // disposed.
            Assert.Throws<InvalidOperationException>(() => set.Add(new Item(1)));

            Assert.Same(first, set[1]);
            Assert.False(first.Disposed);
        }
    }

    public class FilterableCollectionLayerTests
    {
        [Fact]
        public void TheLayerFollowsItsFilter()
        {
            var source = new NotificationList<Item> { new Item(1), new Item(2) };
            // The layer shows only source items with an even id and raises its own events only for
            // those.
            var layer = new FilterableCollectionLayer<Item>(source, i => i.Id % 2 == 0);
            var added = new List<Item>();
            var removed = new List<Item>();
            layer.Added += (s, e) => added.AddRange(e.Items);
            layer.Removed += (s, e) => removed.AddRange(e.Items);
            var four = new Item(4);

            // Item 3 fails the filter, so only item 4 reaches Added.
            source.Add(new Item(3));
            source.Add(four);
            Assert.Equal(new[] { 2, 4 }, layer.Select(i => i.Id));
            // Position 0 holds item 1, which the filter excludes, so this removal raises no
            // Removed; removing four does.
            source.RemoveAt(0);
            source.Remove(four);

            Assert.Equal(1, layer.Count);
            Assert.Equal(new[] { four }, added);
            Assert.Equal(new[] { four }, removed);
        }
    }

    /// <summary>
    /// UndoManager is static, so its tests stay in this one class and run one after another; each
    /// undoes what it records.
    /// </summary>
    public class UndoableCollectionTests
    {
        [Fact]
        public void ListChangesAreUndoneAndRedone()
        {
            Item first = new Item(), second = new Item(), unrecorded = new Item(), refused = new Item();
            var list = new UndoableNotificationList<Item>(null, 3);
            list.Add(first);
            list.Add(second);
            // Three steps are recorded: add first, add second, remove first.
            list.Remove(first);

            UndoManager.Undo();
            // Undoing the remove puts first back in front of second, where it was.
            Assert.Equal(new[] { first, second }, list);
            UndoManager.Undo();
            Assert.Equal(new[] { first }, list);
            UndoManager.Redo();
            Assert.Equal(new[] { first, second }, list);
            // second already belongs to list, so another list refuses it.
            Assert.Throws<InvalidOperationException>(() => new UndoableNotificationList<Item>(null).Add(second));

            UndoRedoHelper.IsUndoSuspended = true;
            try
            {
                // With recording suspended the add takes effect but leaves no step, which fills
                // the list to its capacity of 3.
                list.Add(unrecorded);
            }
            finally
            {
                UndoRedoHelper.IsUndoSuspended = false;
            }
            Assert.Throws<InvalidOperationException>(() => list.Add(refused));
            Assert.Throws<InvalidOperationException>(() => list.Insert(0, refused));
            // Both refusals leave the item without an owner.
            Assert.Null(refused.ContainingCollection);
            UndoManager.Undo();
            // This undo reverts the redone add of second, not the unrecorded add, which stays. The
            // next undo reverts the add of first and empties the undo history.
            Assert.Equal(new[] { first, unrecorded }, list);
            UndoManager.Undo();
        }

        [Fact]
        public void SetChangesAreUndoneAndRedone()
        {
            var one = new DependentItem(1);
            var two = new Item(2);
            var set = new UndoableSafeFunctionSet<Item>(null, 3, 1);
            set.Add(one);
            set.Add(two);
            set.Remove(1);

            UndoManager.Undo();
            Assert.Same(one, set[1]);
            // After the remove and its undo, the item's RemovedFromCollection has run once.
            Assert.Equal(1, one.Removals);
            UndoManager.Undo();
            Assert.False(set.Contains(2));
            UndoManager.Redo();
            Assert.Same(two, set[2]);
            Assert.Throws<InvalidOperationException>(() => new UndoableSafeFunctionSet<Item>(null, 3, 1).Add(one));

            // The host's own suspension flag also stops recording, just like
            // UndoRedoHelper.IsUndoSuspended.
            UndoManager.IsSuspended = true;
            try
            {
                set.Add(new Item(3));
            }
            finally
            {
                UndoManager.IsSuspended = false;
            }
            UndoManager.Undo();
            // Undo skips the unrecorded add of item 3 and reverts the redone add of item 2.
            Assert.Equal(new[] { 1, 3 }, set.Select(i => i.Id));
            UndoManager.Undo();
        }

        [Fact]
        public void AnUndoneItemIsDisposedOnlyWhenItsStepIsDropped()
        {
            var item = new Item();
            var list = new UndoableNotificationList<Item>(null);
            list.Add(item);

            UndoManager.Undo();
            // The undone add sits on the redo side and could put the item back, so the item is not
            // yet disposed.
            Assert.False(item.Disposed);
            // Recording a new step drops the redo steps, and dropping the step disposes the item
            // it held.
            list.Add(new Item());

            Assert.True(item.Disposed);
            UndoManager.Undo();
        }

        [Fact]
        public void ARefusedDuplicateIdRecordsNoStep()
        {
            var first = new Item(1);
            var set = new UndoableSafeFunctionSet<Item>(null, 4, 1);
            set.Add(first);

            var refused = new Item(1);
            Assert.Throws<InvalidOperationException>(() => set.Add(refused));
            Assert.Null(refused.ContainingCollection);
            // Had the refused add recorded a step, this undo would revert it; instead it reverts
            // the add of first and empties the set.
            UndoManager.Undo();
            Assert.Empty(set);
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

            // Undoing the remove hands ownership back to list, so a second list still refuses the
            // item.
            Assert.Same(list, item.ContainingCollection);
            Assert.Throws<InvalidOperationException>(() => new UndoableNotificationList<Item>(null).Add(item));
            UndoManager.Undo();
        }
    }
}
