/*
 * Event data pairing the value before and after a change; both are set only by the constructor.
 */
using System;

namespace SafeMoveCommon.Events
{
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public T OldValue { get; private set; }
        public T NewValue { get; private set; }

        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }
    }
}
