/*
 * Lets an item hold the notifying collection that currently contains it, or null.
 */
using System.Collections.Specialized;

namespace SafeMoveCommon.Collections
{
    public interface IUndoableCollectionItem
    {
        INotifyCollectionChanged ContainingCollection { get; set; }
    }
}
