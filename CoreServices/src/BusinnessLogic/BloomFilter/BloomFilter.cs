using System;
using System.Collections;
using System.Collections.Generic;

namespace CoreServices.BusinnessLogic.BloomFilter
{
    /// <summary>
    /// Set membership with false positives (about 1 %) but no false negatives, sized for capacity items.
    /// </summary>
    public class BloomFilter<T>
    {
        private const double ErrorRate = 0.01;
        private readonly BitArray _bits;
        private readonly int _hashCount;

        public BloomFilter(int capacity)
        {
            var size = (int)Math.Ceiling(-Math.Max(capacity, 1) * Math.Log(ErrorRate) / (Math.Log(2) * Math.Log(2)));
            _bits = new BitArray(size);
            _hashCount = Math.Max(1, (int)Math.Round(Math.Log(2) * size / Math.Max(capacity, 1)));
        }

        public void Add(T item)
        {
            foreach (var index in Indexes(item))
            {
                _bits[index] = true;
            }
        }

        public bool Contains(T item)
        {
            foreach (var index in Indexes(item))
            {
                if (!_bits[index])
                {
                    return false;
                }
            }
            return true;
        }

        private IEnumerable<int> Indexes(T item)
        {
            var primary = EqualityComparer<T>.Default.GetHashCode(item);
            var secondary = (int)((uint)primary * 0x9E3779B1u >> 1) | 1;
            for (var i = 0; i < _hashCount; i++)
            {
                yield return (int)((uint)(primary + i * secondary) % (uint)_bits.Length);
            }
        }
    }
}
