/*
 * Stores one document's field/value pairs in a BloomFilter<string>, flattening each pair into a
 * single "field::value" string key. FilterCriteriaRecommender creates one store per document and
 * fills it with AddData. It later asks Contains or GetRecommendedCriteria which allowed values the
 * document holds.
 */
using CoreServices.BusinnessLogic.BloomFilter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic
{
    class PresenceStoreBF
    {
        /// <summary>
        /// Clear replaces this filter rather than emptying it, and Capacity is kept so the new
        /// filter gets the same size.
        /// </summary>
        private BloomFilter.BloomFilter<string> Filter;

        private int Capacity;
        public PresenceStoreBF(int capacity)
        {
            Capacity = capacity;
            Filter = new BloomFilter.BloomFilter<string>(Capacity);
        }

        /// <summary>
        /// Matching keys on valueText, not valueId, so the text must equal what AddData stored for
        /// that field.
        /// </summary>
        public IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteria(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues)
        {

            return fieldAllowedValues.Where((pv) => Contains(this.keyFromIdValue(pv.fieldIdentification, pv.valueText)));
        }

        public bool Contains(string identification, string value)
        {
            return Contains(this.keyFromIdValue(identification, value));
        }

        public bool Contains(string item)
        {
            return Filter.Contains(item);
        }

        public void AddData(string identification, string value)
        {
            Filter.Add(this.keyFromIdValue(identification, value));
        }
        public void Clear()
        {
            Filter = new BloomFilter.BloomFilter<string>(Capacity);
        }

        public PresenceStoreBF Clone()
        {
            var ret = new PresenceStoreBF(this.Capacity);
            ret.Filter = this.Filter;
            
            return ret;
        }

        private string keyFromIdValue(string identification, string value) {
            return identification + "::" + value;
        }
    }
}
