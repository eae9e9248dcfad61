/*
 * Fixed-size set that stores items in an array, each in the slot Id - idOffset, so an item's Id
 * picks its place and at most one item holds each Id. Empty slots hold null and are skipped by
 * Count, enumeration, Clear and CopyTo. Adding goes through the protected virtual Add, which
 * rejects an occupied slot. Removing goes through Remove(int), which empties the slot, raises
 * Removed, then disposes the item if disposeOnRemove is set. Indexing, adding or removing with an
 * Id outside the slot range throws from the array, while Contains(int) returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SafeMoveCommon.Events;

namespace SafeMoveCommon.Collections
{
    public class SafeFunctionSet<T> : NotificationEnumerable<T>, ILimitedCollection<T> where T : class, ISafeFunctionSetItem
    {
        protected T[] items;
        protected bool disposeOnRemove;
        /// <summary>
        /// Subtracted from each Id to find its slot, and the first Id that TryGetAvailableId
        /// offers.
        /// </summary>
        private readonly int idOffset;
        private IEnumerable<T> NullFilteredSet => items.Where(i => i != null);

        public int Capacity { get; private set; }

        /// <summary>
        /// Counted by scanning every slot on each call.
        /// </summary>
        public override int Count => NullFilteredSet.Count();

        public SafeFunctionSet(int capacity, int idOffset, bool disposeOnRemove = true) : this(capacity, new T[0], idOffset, disposeOnRemove) { }

        public SafeFunctionSet(int capacity, IEnumerable<T> items, int idOffset, bool disposeOnRemove = true)
        {
            this.disposeOnRemove = disposeOnRemove;
            this.idOffset = idOffset;
            Capacity = capacity;
            // The array length equals Capacity; initial items go through Add without events, so a
            // duplicate Id or one outside the range throws here.
            this.items = new T[capacity];
            foreach (T item in items)
            {
                Add(item, false);
            }
        }

        public T this[int id]
        {
            get => items[GetIndex(id)];
            set
            {
                if (value.Id != id) throw new InvalidOperationException("The index and the Id of the item must be the same");
                // Setting the item already in the slot changes nothing, so it is not removed and disposed.
                if (items[GetIndex(id)] == value) return;

                if (items[GetIndex(id)] != null)
                {
                    // Remove(value) removes by value.Id, so it is the current occupant of the slot
                    // that is removed and possibly disposed before the new value is added.
                    Remove(value);
                }
                Add(value);
            }
        }

        public void Add(T item)
        {
            Add(item, true);
        }

        public void Add(IEnumerable<T> items)
        {
            // Items are added silently, then one Added with the whole batch plus a Reset follows;
            // if an Add throws, earlier items stay in the set with no event raised for them.
            var list = items.ToList();
            foreach (var item in list)
            {
                Add(item, false);
            }
            RaiseAdded(list);
        }

        public bool Remove(T item)
        {
            return Remove(item.Id);
        }

        public virtual bool Remove(int id)
        {
            var index = GetIndex(id);
            var prev = items[index];
            if (prev != null)
            {
                items[index] = null;
                // The slot is cleared before Removed fires, so handlers see the set without the
                // item.
                RaiseRemoved(prev, prev.Id);
                if (disposeOnRemove && prev is IDisposable disposable)
                {
                    disposable.Dispose();
                }
                return true;
            }
            return false;
        }

        public bool Contains(T item)
        {
            // True only when the slot for the item's Id holds an item equal to it, not merely any
            // item with that Id.
            return Contains(item.Id) && items[GetIndex(item.Id)].Equals(item);
        }

        public bool Contains(int id)
        {
            var index = GetIndex(id);
            // The range check makes an Id outside the set report false instead of throwing.
            return index >= 0 && index < items.Length && items[index] != null;
        }

        public void Clear()
        {
            // A snapshot is iterated because Remove empties slots during the loop.
            foreach (var item in NullFilteredSet.ToArray())
            {
                Remove(item);
            }
        }

        public virtual bool TryGetAvailableId(out int id)
        {
            id = -1;
            var usedIds = NullFilteredSet.Select(a => a.Id);
            // Picks the lowest Id from idOffset to idOffset + Capacity - 1 with no item; with
            // idOffset 1 and items holding Ids 1 and 2, the result is 3. Returns false with id -1
            // when every slot is full.
            var frees = Enumerable.Range(idOffset, Capacity).Where(i => !usedIds.Contains(i));
            var result = frees.Any();
            if (result)
                id = frees.First();
            return result;
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return NullFilteredSet.GetEnumerator();
        }

        public void ChangeId(int oldId, int newId)
        {
            var prevIndex = GetIndex(oldId);
            var newIndex = GetIndex(newId);
            // The reference moves to the newId slot and the old slot is emptied. The item's own Id
            // is not changed and no event is raised. Anything already at newId is overwritten
            // without disposal.
            items[newIndex] = items[prevIndex];
            items[prevIndex] = null;
        }

        protected int GetIndex(int id)
        {
            // With idOffset 1, Id 1 maps to slot 0 and Id 8 to slot 7.
            return id - idOffset;
        }

        /// <summary>
        /// Any item already in the slot counts as a duplicate, so an item never overwrites another
        /// with the same Id.
        /// </summary>
        protected virtual void Add(T item, bool raiseEvent)
        {
            if (Contains(item.Id)) throw new InvalidOperationException("An item with that Id already exists");
            items[GetIndex(item.Id)] = item;
            if (raiseEvent)
                RaiseAdded(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Items are written in slot order, skipping empty slots.
            int i = arrayIndex;
            foreach (var item in NullFilteredSet)
            {
                array[i++] = item;
            }
        }

        public bool IsReadOnly => false;

        public bool CanAddItem()
        {
            // Add does not call this; the fixed array length is what limits how many items fit.
            return Count < Capacity;
        }
    }
}
