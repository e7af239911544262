// Stands in for the AddRange extension that Prism keeps in this namespace.
namespace System.Collections.ObjectModel
{
    using System.Collections.Generic;

    public static class CollectionExtensions
    {
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
            return collection;
        }
    }
}
