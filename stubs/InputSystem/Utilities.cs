// Stand-in for Unity's Input System: ReadOnlyArray, the read-only list type its collections hand out.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>A read-only view of an array; a struct, so collections can hand it out (and <c>ReadOnlyArray&lt;T&gt;?</c> works).</summary>
    public struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] _array;

        private ReadOnlyArray(TValue[] array)
        {
            _array = array;
        }

        public int Count => _array.Length;

        public TValue this[int index] => _array[index];

        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)_array).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static implicit operator ReadOnlyArray<TValue>(TValue[] array) => new ReadOnlyArray<TValue>(array);
    }
}
