/*
 * Observable list with a capacity limit that wraps a List<T> and reports every insert and removal
 * through the events of its base. Single-item Add and Insert check the capacity first. Every
 * removal, whether from Clear, Remove or the indexer setter, ends in RemoveAt, which raises
 * Removed and then disposes the item when disposeOnRemove is set and the item is IDisposable. The
 * non-generic IList members cast to T and forward to the generic ones, so subclasses that override
 * Insert, RemoveAt, Add or DisposeObject see every change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using SafeMoveCommon.Events;

namespace SafeMoveCommon.Collections
{
    public class NotificationList<T> : NotificationEnumerable<T>, IList<T>, IList, ILimitedCollection<T>
    {
        protected List<T> list;
        protected bool disposeOnRemove;

        public int Capacity { get; private set; }

        public NotificationList(int capacity = int.MaxValue, bool disposeOnRemove = true) : this(new List<T>(), capacity, disposeOnRemove)
        {
        }

        /// <summary>
        /// The elements are copied into a new List&lt;T&gt; without a capacity check and without
        /// raising any events.
        /// </summary>
        public NotificationList(IEnumerable<T> elements, int capacity = int.MaxValue, bool disposeOnRemove = true)
        {
            this.disposeOnRemove = disposeOnRemove;
            Capacity = capacity;
            list = new List<T>(elements);
        }

        public int IndexOf(T item)
        {
            return list.IndexOf(item);
        }

        public virtual void Insert(int index, T item)
        {
            VerifyCanAddItem();
            list.Insert(index, item);
            RaiseAdded(item);
        }

        public virtual void RemoveAt(int index)
        {
            // An out-of-range index is ignored rather than thrown, and no event is raised.
            if (index < 0 || index >= list.Count)
                return;
            var removed = list[index];
            list.RemoveAt(index);
            // Removed is raised before the item is disposed, so handlers still get a live object.
            RaiseRemoved(removed, index);
            DisposeObject(removed);
        }

        public T this[int index]
        {
            get => list[index];
            set
            {
                var orig = list[index];
                // A different item is swapped in by RemoveAt then Insert at the same index, so
                // listeners see Removed then Added and the old item may be disposed; for [a, b],
                // this[1] = c gives [a] then [a, c]. An equal item changes nothing.
                if (!value.Equals(orig))
                {
                    RemoveAt(index);
                    Insert(index, value);
                }
            }
        }

        public virtual void Add(T item)
        {
            VerifyCanAddItem();
            list.Add(item);
            RaiseAdded(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            // The input is copied first, so passing this list itself is not disturbed while it is
            // enumerated. Each item raises its own events, and reaching Capacity throws with the
            // earlier items kept.
            foreach (var item in items.ToList())
            {
                Add(item);
            }
        }

        public void Clear()
        {
            // A snapshot is iterated because Remove changes the list; each item goes through
            // RemoveAt, so each raises its own Removed and may be disposed.
            foreach (T item in list.ToArray())
            {
                Remove(item);
            }
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public override int Count => list.Count;

        public bool IsReadOnly => false;

        public bool Remove(T item)
        {
            // Only the first equal item is removed.
            int index = list.IndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
                return true;
            }
            else
                return false;
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>
        /// Sorting raises Reset, so bound views show the new order.
        /// </summary>
        public void Sort()
        {
            list.Sort();
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Like Sort(), this raises only a Reset; Added, Removed and the Count PropertyChanged are
        /// not raised.
        /// </summary>
        public void Sort(IComparer<T> comparer)
        {
            list.Sort(comparer);
            RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #region IList Implementation

        public bool CanAddItem()
        {
            // With Capacity 3, a list of 2 items may take one more and a list of 3 may not.
            return Count + 1 <= Capacity;
        }

        public int Add(object value)
        {
            // A value of another type fails the cast to T before the list is touched.
            Add((T)value);
            // The item was appended, so its index is Count - 1.
            return Count - 1;
        }

        public bool Contains(object value)
        {
            return Contains((T)value);
        }

        public int IndexOf(object value)
        {
            return IndexOf((T)value);
        }

        public void Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        public bool IsFixedSize => false;

        public void Remove(object value)
        {
            Remove((T)value);
        }

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        public void CopyTo(Array array, int index)
        {
            // The items pass through a temporary T[] so Array.CopyTo can copy them into an array
            // of a compatible element type.
            T[] arr = new T[Count];
            CopyTo(arr, 0);
            arr.CopyTo(array, index);
        }

        public bool IsSynchronized => false;

        public object SyncRoot => ((ICollection)list).SyncRoot;

        #endregion

        protected virtual void DisposeObject(T objToDispose)
        {
            // Items are disposed only when disposeOnRemove is set and they implement IDisposable;
            // subclasses override this to take over disposal.
            if (disposeOnRemove && objToDispose is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        private void VerifyCanAddItem()
        {
            if (!CanAddItem())
                throw new InvalidOperationException("List capacity reached");
        }
    }
}
