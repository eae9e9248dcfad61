/*
 * Safe function set with undo. Every add and every removal by Id is recorded with UndoManager as a
 * step keyed by the item's Id, and ContainingCollection tracks which collection holds each item.
 * Recording is skipped while undo is suspended on this set, its parent, UndoRedoHelper or
 * UndoManager. Disposal is off in the base, so an item removed without a recorded step is disposed
 * at once; otherwise the step disposes it when itself disposed while in its removed state. Items
 * implementing IUndoableCollectionItemWithDependencies are told when a removal step is created and
 * when undoing an add takes them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RobotStudio.API.Core;
using SafeMoveCommon.UndoRedo;

namespace SafeMoveCommon.Collections
{
    public class UndoableSafeFunctionSet<T> : SafeFunctionSet<T>, IUndoableObject where T : class, ISafeFunctionSetItem, IUndoableCollectionItem
    {
        public bool IsUndoRedoSuspended { get; set; }
        private IUndoableObject undoRedoParent;
        private bool disposeOnUndoChangeDispose;

        public void OnUndoRedo()
        {
        }

        public UndoableSafeFunctionSet(IUndoableObject undoRedoParent, int capacity, int idOffset, bool disposeOnUndoChangeDispose = true) : this(undoRedoParent, capacity, new T[0], idOffset, disposeOnUndoChangeDispose)
        {
        }

        private int curDeltaState = -1;
        /// <summary>
        /// The base constructor adds the initial items through the overriding Add before this body
        /// runs. They therefore get ContainingCollection set and can record Added steps while
        /// undoRedoParent is still null.
        /// </summary>
        public UndoableSafeFunctionSet(IUndoableObject undoRedoParent, int capacity, IEnumerable<T> items, int idOffset, bool disposeOnUndoChangeDispose = true) : base(capacity, items, idOffset, false)
        {
            this.disposeOnUndoChangeDispose = disposeOnUndoChangeDispose;
            this.undoRedoParent = undoRedoParent;
        }

        /// <summary>
        /// The step and the ContainingCollection are set after the base add, so a duplicate id that
        /// throws leaves neither.
        /// </summary>
        protected override void Add(T item, bool raiseEvent)
        {
            // Null is ignored, and an item already held by a collection is refused.
            if (item == null)
                return;
            if (item.ContainingCollection != null)
            {
                throw new InvalidOperationException("Item already in a collection, cannot add it.");
            }
            base.Add(item, raiseEvent);
            item.ContainingCollection = this;
            Backup(SafeFunctionSetChange<T>.ChangeType.Added, item);
        }

        public override bool Remove(int id)
        {
            // this[id] throws for an Id outside the slot range; for an empty slot toRemove is
            // null, nothing is recorded and base.Remove returns false.
            var toRemove = this[id];
            if (toRemove != null)
            {
                toRemove.ContainingCollection = null;
            }
            // The step is recorded before the slot is emptied; creating a Removed step also
            // notifies an item with dependencies.
            var state = toRemove != null && Backup(SafeFunctionSetChange<T>.ChangeType.Removed, toRemove);
            var res = base.Remove(id);
            // Disposed now only if no step took ownership of the item.
            if (!state && disposeOnUndoChangeDispose && toRemove is IDisposable disposable)
                disposable.Dispose();
            return res;
        }

        private void RemoveItemNoUndo(int id)
        {
            var toRemove = this[id];
            if (toRemove != null)
            {
                toRemove.ContainingCollection = null;
            }
            // Calls SafeFunctionSet.Remove directly, so no step is recorded and, with base
            // disposal off, nothing is disposed.
            base.Remove(id);
        }

        private bool Backup(SafeFunctionSetChange<T>.ChangeType changeType, T item)
        {
            // There is no index check here, and the step stores item.Id as its key; the result
            // says whether a step was added.
            if (!IsUndoRedoSuspended && !UndoRedoHelper.IsUndoSuspended && !UndoManager.IsSuspended)
            {
                if (undoRedoParent == null || !undoRedoParent.IsUndoRedoSuspended)
                {
                    curDeltaState = UndoManager.DeltaStateNum;
                    UndoManager.AddChange(new SafeFunctionSetChange<T>(this, changeType, item, item.Id));
                    return true;
                }
            }
            return false;
        }

        private void SetInternalList(IEnumerable<T> list)
        {
            T[] newItems = new T[Capacity];
            foreach (var item in list)
            {
                newItems[GetIndex(item.Id)] = item;
            }
            var added = newItems.Where(i => i != null && items[GetIndex(i.Id)] != i).ToArray();
            var removed = items.Where(i => i != null && newItems[GetIndex(i.Id)] != i).ToArray();
            items = newItems;
            RaiseRemoved(removed, false);
            RaiseAdded(added, true);
        }

        /// <summary>
        /// One recorded add or removal keyed by Id; change holds what the step last did, and each
        /// replay reverses it.
        /// </summary>
        private class SafeFunctionSetChange<TChangeObj> : IUndoChange, IDisposable where TChangeObj : class, ISafeFunctionSetItem, IUndoableCollectionItem
        {

            private UndoableSafeFunctionSet<TChangeObj> set;
            private TChangeObj item;
            private int id;
            private ChangeType change;

            /// <summary>
            /// An item with dependencies is notified when a removal step is recorded for it.
            /// </summary>
            public SafeFunctionSetChange(UndoableSafeFunctionSet<TChangeObj> set, ChangeType change, TChangeObj item, int id)
            {
                this.set = set;
                this.change = change;
                this.item = item;
                this.id = id;
                if (change == ChangeType.Removed && item is IUndoableCollectionItemWithDependencies dep)
                    dep.RemovedFromCollection();
            }

            public void OnCloseDeltaState()
            {
            }

            public void OnReopenDeltaState()
            {
            }

            /// <summary>
            /// Undo and Redo both call Roll, since each replay reverses the step's last action.
            /// </summary>
            public void Redo()
            {
                Roll();
            }

            public void Undo()
            {
                Roll();
            }

            private void Roll()
            {
                switch (change)
                {
                    case ChangeType.Added:
                        // Undoing an add empties the Id's slot without recording, then tells an
                        // item with dependencies that it was removed.
                        using (new SuspendUndoRedoGuard(set))
                            set.RemoveItemNoUndo(id);
                        if (item is IUndoableCollectionItemWithDependencies dep)
                            dep.RemovedFromCollection();
                        change = ChangeType.Removed;
                        break;
                    case ChangeType.Removed:
                        // Undoing a removal re-adds the item through the public Add, which needs
                        // ContainingCollection to be null. Remove cleared it, so the item is
                        // accepted and Added is raised.
                        using (new SuspendUndoRedoGuard(set))
                            set.Add(item);
                        change = ChangeType.Added;
                        break;
                }
            }

            public void Dispose()
            {
                // Only a step that leaves the item outside the set disposes it, and only when
                // disposeOnUndoChangeDispose was set.
                if (change == ChangeType.Removed && set.disposeOnUndoChangeDispose && item is IDisposable disposable)
                    disposable.Dispose();
            }

            public enum ChangeType { Added, Removed}
        }
    }
}
