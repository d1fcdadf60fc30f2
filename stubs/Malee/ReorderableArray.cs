// Stand-in for the Malee ReorderableList package's array type (not the package): a plain list.
using System;
using System.Collections.Generic;

namespace Malee
{
    [Serializable]
    public class ReorderableArray<T>
    {
        private readonly List<T> array = new List<T>();

        public int Length
        {
            get { return array.Count; }
        }

        public T this[int index]
        {
            get { return array[index]; }
        }

        public void Add(T item)
        {
            array.Add(item);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : Attribute
    {
    }
}
