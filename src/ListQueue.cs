using System;
using System.Collections.Generic;

namespace Miraren
{
    /// <summary>
    /// A first-in first-out queue kept in a list: Enqueue adds at the back, Dequeue takes from the front.
    /// </summary>
    public class ListQueue<T>
    {
        readonly List<T> items = new List<T>();

        public int Count => items.Count;

        public void Enqueue(T item)
        {
            items.Add(item);
        }

        public T Dequeue()
        {
            if (items.Count == 0)
                throw new InvalidOperationException("ListQueue is empty");
            T item = items[0];
            items.RemoveAt(0);
            return item;
        }
    }
}
