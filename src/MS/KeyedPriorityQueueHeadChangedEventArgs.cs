/*
 * Event data that carries the previous and the new first element of a keyed priority queue when
 * its head changes. Both values are set at construction and are read-only afterwards.
 */
using System;

namespace MS
{
    public sealed class KeyedPriorityQueueHeadChangedEventArgs<T> : EventArgs where T : class
    {
        /// <summary>
        /// Either argument may be null, because T is a reference type and nothing checks it.
        /// </summary>
        public KeyedPriorityQueueHeadChangedEventArgs(T oldFirstElement, T newFirstElement)
        {
            this.oldFirstElement = oldFirstElement;
            this.newFirstElement = newFirstElement;
        }

        public T OldFirstElement
        {
            get
            {
                return this.oldFirstElement;
            }
        }

        public T NewFirstElement
        {
            get
            {
                return this.newFirstElement;
            }
        }

        private T oldFirstElement;
        private T newFirstElement;
    }
}
