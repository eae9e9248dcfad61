/*
 * Describes a generic collection that also reports the most items it will hold.
 */
using System.Collections.Generic;

namespace SafeMoveCommon.Collections
{
    public interface ILimitedCollection<T> : ICollection<T>
    {
        int Capacity { get; }
    }
}
