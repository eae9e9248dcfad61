/*
 * Base for observable collections: subclasses supply Count and enumeration, and call the protected
 * Raise helpers after changing their storage. Each helper fires the typed Added or Removed event
 * first. Unless told not to, it then fires CollectionChanged, and last a PropertyChanged for
 * Count, so listeners on the typed events see a change before bound views refresh. Only a single
 * added item produces a NotifyCollectionChangedAction.Add; every batch and every removal is
 * reported as Reset. Every event starts with an empty handler, so the helpers invoke them without
 * a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using SafeMoveCommon.Events;

namespace SafeMoveCommon.Collections
{
    public abstract class NotificationEnumerable<T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged = (o, a) => { };
        public event EventHandler<ListEventArgs<T>> Added = (o, a) => { };
        public event EventHandler<ListEventArgs<T>> Removed = (o, a) => { };
        public event PropertyChangedEventHandler PropertyChanged = (o, a) => { };

        public abstract int Count { get; }
        public abstract IEnumerator<T> GetEnumerator();

        /// <summary>
        /// Passing false for raiseCollectionChanged skips only CollectionChanged, letting a caller
        /// send one Reset after several calls; Added and the Count PropertyChanged still fire.
        /// </summary>
        protected void RaiseAdded(IEnumerable<T> items, bool raiseCollectionChanged = true)
        {
            Added.Invoke(this, new ListEventArgs<T>(items));
            if (raiseCollectionChanged)
            {
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            RaisePropertyChanged(nameof(Count));
        }

        protected void RaiseAdded(T item, bool raiseCollectionChanged = true)
        {
            Added.Invoke(this, new ListEventArgs<T>(new[] { item }));
            if (raiseCollectionChanged)
            {
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
            RaisePropertyChanged(nameof(Count));
        }

        protected void RaiseRemoved(IEnumerable<T> items, bool raiseCollectionChanged = true)
        {
            Removed.Invoke(this, new ListEventArgs<T>(items));
            if (raiseCollectionChanged)
            {
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            RaisePropertyChanged(nameof(Count));
        }

        /// <summary>
        /// A clear reaches listeners as a Removed event listing the items, followed by a Reset,
        /// exactly like a batch removal.
        /// </summary>
        protected void RaiseClear(IEnumerable<T> items, bool raiseCollectionChanged = true)
        {
            Removed.Invoke(this, new ListEventArgs<T>(items));
            if (raiseCollectionChanged)
            {
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            RaisePropertyChanged(nameof(Count));
        }

        /// <summary>
        /// A single removal is still announced as Reset, so bound views rebuild instead of
        /// receiving a Remove with an index.
        /// </summary>
        protected void RaiseRemoved(T item, int index, bool raiseCollectionChanged = true)
        {
            Removed.Invoke(this, new ListEventArgs<T>(new[] { item }));
            if (raiseCollectionChanged)
            {
                RaiseCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
            RaisePropertyChanged(nameof(Count));
        }

        protected void RaiseCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged.Invoke(this, args);
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The non-generic enumerator forwards to the subclass's generic GetEnumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
