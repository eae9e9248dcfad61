/*
 * Notification list that records each insert and removal as an undo step and tracks which
 * collection holds each item through ContainingCollection. Changes through the public members call
 * Backup, which adds a step to UndoManager unless undo is suspended on this list, its parent,
 * UndoRedoHelper or UndoManager. The base list is built with disposal off. A removed item is
 * disposed at once only when no step was recorded; otherwise the step owns it and disposes it when
 * the step itself is disposed while in its removed state. Replaying a step flips it between added
 * and removed under a SuspendUndoRedoGuard on the list.
 */
using System;
using System.Collections.Generic;
using RobotStudio.API.Core;
using SafeMoveCommon.UndoRedo;

namespace SafeMoveCommon.Collections
{
    public class UndoableNotificationList<T> : NotificationList<T>, IUndoableObject where T : IUndoableCollectionItem
    {
        private int curDeltaState;

        private IUndoableObject undoRedoParent;
        public bool IsUndoRedoSuspended { get; set; }
        private bool disposeOnUndoChangeDispose;

        public void OnUndoRedo()
        {
        }

        public UndoableNotificationList(IUndoableObject undoRedoParent, int capacity = int.MaxValue, bool disposeOnUndoChangeDispose = true) : this(undoRedoParent, new T[0], capacity, disposeOnUndoChangeDispose)
        {
        }

        /// <summary>
        /// Passes false for disposeOnRemove so the base never disposes; this class decides disposal
        /// itself.
        /// </summary>
        public UndoableNotificationList(IUndoableObject undoRedoParent, IEnumerable<T> elements, int capacity = int.MaxValue, bool disposeOnUndoChangeDispose = true) : base(elements, capacity, false)
        {
            this.disposeOnUndoChangeDispose = disposeOnUndoChangeDispose;
            this.undoRedoParent = undoRedoParent;
        }

        /// <summary>
        /// Backup runs after insertion and records the requested index, so an insertion past
        /// Capacity records no step and leaves the item unowned.
        /// </summary>
        public override void Insert(int index, T item)
        {
            base.Insert(index, item);
            // Unlike Add, Insert does not check ContainingCollection; it is also how an undone
            // removal puts the item back.
            if (item != null)
            {
                item.ContainingCollection = this;
            }
            Backup(UndoableNotificationListChange<T>.ChangeType.Added, item, index);
        }

        public override void RemoveAt(int index)
        {
            // list[index] throws for an index out of range, so an invalid index is not silently
            // ignored as in the base.
            var item = list[index];
            if (item != null)
            {
                item.ContainingCollection = null;
            }
            // The step is recorded before the base removal, while the item is still at index.
            var state = Backup(UndoableNotificationListChange<T>.ChangeType.Removed, item, index);
            base.RemoveAt(index);
            // Disposed now only if no step took ownership; a recorded step disposes the item later
            // from its own Dispose.
            if (!state && disposeOnUndoChangeDispose && item is IDisposable disposable)
                disposable.Dispose();
        }

        public override void Add(T item)
        {
            // A null item is ignored, and an item still held by any collection is refused, so one
            // item never sits in two.
            if (item == null)
                return;
            if (item.ContainingCollection != null)
            {
                throw new InvalidOperationException("Item already in a collection, cannot add it.");
            }
            base.Add(item);
            item.ContainingCollection = this;
            // The recorded index is the item's first position after the append, normally Count -
            // 1.
            Backup(UndoableNotificationListChange<T>.ChangeType.Added, item, list.IndexOf(item));
        }

        private void RemoveItemNoUndo(int index)
        {
            var item = list[index];
            if (item != null)
            {
                item.ContainingCollection = null;
            }
            // Calls NotificationList.RemoveAt directly, so no step is recorded and the item is not
            // disposed; undoing an add uses this.
            base.RemoveAt(index);
        }

        private bool Backup(UndoableNotificationListChange<T>.ChangeType changeType, T item, int index)
        {
            // A negative index records nothing. Otherwise recording needs undo to be on for this
            // list, UndoRedoHelper, UndoManager and, if present, the parent. The result says
            // whether a step was added.
            if (index >= 0 && !IsUndoRedoSuspended && !UndoRedoHelper.IsUndoSuspended && !UndoManager.IsSuspended)
            {
                if (undoRedoParent == null || !undoRedoParent.IsUndoRedoSuspended)
                {
                    curDeltaState = UndoManager.DeltaStateNum;
                    UndoManager.AddChange(new UndoableNotificationListChange<T>(this, changeType, item, index));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One recorded insert or removal; change holds what the step last did, and each replay
        /// does the reverse and flips it.
        /// </summary>
        private class UndoableNotificationListChange<TChangeObj> : IUndoChange, IDisposable where TChangeObj : IUndoableCollectionItem
        {
            private UndoableNotificationList<TChangeObj> list;
            private TChangeObj item;
            private int index;
            private ChangeType change;

            public UndoableNotificationListChange(UndoableNotificationList<TChangeObj> list, ChangeType change, TChangeObj item, int index)
            {
                this.list = list;
                this.change = change;
                this.item = item;
                this.index = index;
            }

            public void OnCloseDeltaState()
            {
            }

            public void OnReopenDeltaState()
            {
            }

            /// <summary>
            /// Undo and Redo share Roll because each replay reverses whatever the step last did.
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
                        // Undoing an add removes the item at the recorded index without recording
                        // or disposing it.
                        using (new SuspendUndoRedoGuard(list))
                            list.RemoveItemNoUndo(index);
                        change = ChangeType.Removed;
                        break;
                    case ChangeType.Removed:
                        // Undoing a removal reinserts the item at its old index through Insert,
                        // which sets ContainingCollection again.
                        using (new SuspendUndoRedoGuard(list))
                            list.Insert(index, item);
                        change = ChangeType.Added;
                        break;
                }
            }

            public void Dispose()
            {
                // Only a step that leaves the item out of the list disposes it, and only when the
                // list was built with disposeOnUndoChangeDispose.
                if (change == ChangeType.Removed && list.disposeOnUndoChangeDispose && item is IDisposable disposable)
                    disposable.Dispose();
            }

            public enum ChangeType { Added, Removed }
        }
    }
}
