/*
 * Wraps List<T> so that adding and removing items raises events carrying the affected element.
 * Each mutating method hides the base one with new, does the base operation and fires ElementAdded
 * or ElementRemoved once per element, but only when a handler is attached. Because the members are
 * hidden rather than overridden, calls made through a List<T> or interface reference bypass the
 * events.
 */
using System;
using System.Collections.Generic;

namespace Structure
{
    class NodeList<T> : List<T>
    {
        /// <summary>
        /// Carries the element an event concerns, typed as object so one args class serves both the
        /// add and remove events.
        /// </summary>
        public class NodeListEventArgs : EventArgs
        {
            private object _Element;
            public object Element
            {
                set
                {
                    _Element = value;
                }
                get
                {
                    return _Element;
                }
            }
        }

        public event ElementAddedEventHandler ElementAdded;
        public delegate void ElementAddedEventHandler(object sender, NodeListEventArgs e);

        public event ElementRemovedEventHandler ElementRemoved;
        public delegate void ElementRemovedEventHandler(object sender, NodeListEventArgs e);
        /// <summary>
        /// Appends before raising the event, so handlers already see the item in the list.
        /// </summary>
        public new void Add(T item)
        {
            base.Add(item);
            if (ElementAdded != null)
            {
                NodeListEventArgs ev = new NodeListEventArgs();
                ev.Element = item;
                ElementAdded(this, ev);
            }
        }
        public new void AddRange(IEnumerable<T> collection)
        {
            // Copies the input once so a single-pass sequence is enumerated only once, and exactly
            // the items added are the ones reported, in order.
            List<T> items = new List<T>(collection);
            base.AddRange(items);
            foreach (T element in items)
            {
                if (ElementAdded != null)
                {
                    NodeListEventArgs ev = new NodeListEventArgs();
                    ev.Element = element;
                    ElementAdded((object)this, ev);
                }
            }
        }

        public new void RemoveAt(int index)
        {
            // Reads the element before removal, since afterwards the index points at the next item
            // or is out of range.
            object element = this[index];
            base.RemoveAt(index);
            if (ElementRemoved != null)
            {
                NodeListEventArgs e = new NodeListEventArgs();
                e.Element = element;
                ElementRemoved((object)this, e);
            }
        }
        public new void Remove(T item)
        {
            base.Remove(item);
            if (ElementRemoved != null)
            {
                NodeListEventArgs ev = new NodeListEventArgs();
                ev.Element = item;
                ElementRemoved(this, ev);
            }
        }
        public new void RemoveRange(int index, int count)
        {
            // Reports elements in index order before the base removal, while the indexes still
            // address them; for index 2 and count 3 it reports positions 2, 3 and 4.
            for (int i = index; i < index + count; i++)
            {
                if (ElementRemoved != null)
                {
                    object element = this[i];
                    NodeListEventArgs ev = new NodeListEventArgs();
                    ev.Element = element;
                    ElementRemoved(this, ev);
                }
            }
            base.RemoveRange(index, count);
        }
        public new void RemoveAll(Predicate<T> match)
        {
            throw new NotImplementedException("This function is not implemented in NodeList");
        }
        public new void Clear()
        {
            // Reports every element before clearing, so handlers still see the full list.
            for (int i = 0; i < this.Count; i++)
            {
                if (ElementRemoved != null)
                {
                    object element = this[i];
                    NodeListEventArgs ev = new NodeListEventArgs();
                    ev.Element = element;
                    ElementRemoved(this, ev);
                }
            }
            base.Clear();
        }
    }
}
