/*
 * Event data holding a set of items, built from one item or from a sequence; the HashSet drops
 * duplicates, so [a, a, b] yields two items, and Contains is a hash lookup.
 */
using System;
using System.Collections.Generic;

namespace SafeMoveCommon.Events
{
    public class SetEventArgs<T> : EventArgs
    {
        private HashSet<T> items;

        public SetEventArgs(T item)
        {
            this.items = new HashSet<T>();
            this.items.Add(item);
        }

        public SetEventArgs(IEnumerable<T> items)
        {
            this.items = new HashSet<T>();
            foreach (var item in items)
            {
                this.items.Add(item);
            }
        }

        /// <summary>
        /// Returns the internal set itself, so a handler that modifies it changes what later
        /// handlers see.
        /// </summary>
        public ISet<T> Items
        {
            get { return this.items; }
        }

        public bool Contains(T item)
        {
            return this.items.Contains(item);
        }
    }
}
