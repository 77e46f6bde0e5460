using System.Collections.Generic;
using UnityEngine;

namespace Bingo.Utility
{
    /// <summary>
    /// The components T in a GameObject's tree, inactive ones included, read by their GameObject's
    /// name. Where names repeat, the first in tree order is kept.
    /// </summary>
    public class Collection<T> where T : Component
    {
        private readonly Dictionary<string, T> items = new Dictionary<string, T>();

        public Collection(GameObject root)
        {
            foreach (T item in root.transform.GetComponentsInChildren<T>(true))
            {
                if (!items.ContainsKey(item.name))
                    items.Add(item.name, item);
            }
        }

        public T this[string name]
        {
            get { return items[name]; }
        }
    }
}
