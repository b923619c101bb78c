// Stand-in for the UnityScript runtime (UnityScript.Lang.dll): the script language's growable
// Array, written from its callers.
using System.Collections;
using System.Linq;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly ArrayList items = new ArrayList();

        public Array() { }
        public Array(IEnumerable values) { foreach (var v in values) items.Add(v); }
        public static implicit operator Array(System.Array values) => new Array(values);

        public int length => items.Count;
        /// Writing past the end grows the array, as a script array does.
        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public void Add(object value) => items.Add(value);
        public int Push(object value) { items.Add(value); return items.Count; }
        public int push(object value) => Push(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Clear() => items.Clear();
        public Array Concat(Array other) => new Array(items.Cast<object>().Concat(other.items.Cast<object>()));
        public void splice(int index, int howMany, params object[] insert)
        {
            items.RemoveRange(index, howMany);
            items.InsertRange(index, insert);
        }
    }
}
