/*
 * Wraps List<T> as a first-in, first-out queue: Enqueue appends at the end, while Peek and Dequeue
 * read index 0. Members that would insert or reorder are redeclared to throw, so items keep their
 * enqueue order.
 */
using System;
using System.Collections.Generic;

namespace Beldevex.Designer.MediaExplorer
{
        // List acting like a queue
    public class ListQueue<T> : List<T>
    {
        // hide base functionality
        new public void Add(T item)
        {
            // Hiding with new only takes effect through a ListQueue<T> reference; through List<T>
            // or IList<T> the base methods still run.
            throw new NotSupportedException();
        }
        new public void AddRange(IEnumerable<T> collection)
        {
            throw new NotSupportedException();
        }
        new public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }
        new public void InsertRange(int index, IEnumerable<T> collection)
        {
            throw new NotSupportedException();
        }

        new public void Reverse()
        {
            throw new NotSupportedException();
        }
        new public void Reverse(int index, int count)
        {
            throw new NotSupportedException();
        }
        new public void Sort()
        {
            throw new NotSupportedException();
        }
        new public void Sort(Comparison<T> comparison)
        {
            throw new NotSupportedException();
        }
        new public void Sort(IComparer<T> comparer)
        {
            throw new NotSupportedException();
        }
        new public void Sort(int index, int count, IComparer<T> comparer)
        {
            throw new NotSupportedException();
        }


        public void Enqueue(T item)
        {
            // Calls base.Add because the redeclared Add throws.
            base.Add(item);
        }
        public T Dequeue()
        {
            // On an empty queue the indexer throws ArgumentOutOfRangeException.
            T rtn = base[0];
            // RemoveAt(0) shifts every remaining element down one place, so each Dequeue costs
            // time proportional to the count.
            this.RemoveAt(0);
            return rtn;
        }
        public T Peek()
        {
            // Also throws on an empty queue.
            return base[0];
        }
    }

}
