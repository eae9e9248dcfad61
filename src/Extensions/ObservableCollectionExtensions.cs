/*
 * Adds each value one at a time through Add, so a CollectionChanged notification is raised for
 * every item, in the sequence's order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SafeMoveCommon.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> list, IEnumerable<T> values)
        {
            foreach (var value in values)
            {
                list.Add(value);
            }
        }
    }
}
