/*
 * Event data for a list change; both constructors build a new List, so later changes to the
 * sequence passed in don't alter Items.
 */
using System;
using System.Collections.Generic;

namespace SafeMoveCommon.Events
{
    public class ListEventArgs<T> : EventArgs
    {
        List<T> items;

        public ListEventArgs()
        {
            this.items = new List<T>();
        }

        public ListEventArgs(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        public IEnumerable<T> Items
        {
            get { return this.items; }
        }
    }
}
