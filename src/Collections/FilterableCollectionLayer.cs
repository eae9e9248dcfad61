/*
 * Presents a filtered view of another NotificationEnumerable and stores no items of its own. Count
 * and enumeration rerun the filter over the source on each call. Added and Removed notifications
 * from the source are passed on with only the items that pass the filter. An item whose filter
 * result changes while it stays in the source raises no event here.
 */
using SafeMoveCommon.Events;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SafeMoveCommon.Collections
{
    public class FilterableCollectionLayer<T> : NotificationEnumerable<T> where T : ISafeFunctionSetItem
    {
        private Func<T, bool> filter;
        NotificationEnumerable<T> originalList;

        private IEnumerable<T> FilteredList
        {
            get
            {
                // ToList takes a snapshot, so callers get a fixed list instead of a query that
                // would rerun the filter as it is enumerated.
                return this.originalList.Where(t => this.filter(t)).ToList();
            }
        }

        public FilterableCollectionLayer(NotificationEnumerable<T> originalList, Func<T, bool> filter)
        {
            this.filter = filter;
            this.originalList = originalList;

            this.originalList.Added += this.originalList_Added;
            this.originalList.Removed += this.originalList_Removed;
        }

        private void originalList_Added(object sender, ListEventArgs<T> e)
        {
            // Example: if the source adds [a, b, c] and only b passes the filter, listeners get
            // one Added event with [b]; if none pass, no event is raised at all.
            var filteredItems = e.Items.Where(t => this.filter(t)).ToList();
            if (filteredItems.Any())
            {
                this.RaiseAdded(filteredItems, true);
            }
        }

        private void originalList_Removed(object sender, ListEventArgs<T> e)
        {
            var filteredItems = e.Items.Where(t => this.filter(t)).ToList();
            if (filteredItems.Any())
            {
                this.RaiseRemoved(filteredItems, true);
            }
        }

        public override int Count
        {
            get { return this.FilteredList.Count(); }
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return this.FilteredList.ToList().GetEnumerator();
        }
    }
}
