// A plain stand-in for the Unity engine's UnityScript.Lang.Array, written for this project.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    /// <summary>
    /// Keeps a growable list of objects that can be indexed, added to, cleared and enumerated, and
    /// reports its count as length.
    /// </summary>
    public class Array : IEnumerable
    {
        readonly List<object> mItems;

        public Array(params object[] items) { mItems = new List<object>(items); }

        public int length => mItems.Count;
        public object this[int index] { get => mItems[index]; set => mItems[index] = value; }
        public void Add(object item) => mItems.Add(item);
        public void Clear() => mItems.Clear();
        public IEnumerator GetEnumerator() => mItems.GetEnumerator();
    }
}
