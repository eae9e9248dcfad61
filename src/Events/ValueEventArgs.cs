/*
 * Event data carrying one value, set once in the constructor.
 */
using System;

namespace SafeMoveCommon.Events
{
    public class ValueEventArgs<T> : EventArgs
    {
        public ValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
