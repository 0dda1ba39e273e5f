/*
 * Offers the same members as PresenceStoreBF, minus Contains(string), but backs them with an exact
 * HashSet of "field::value" keys. A lookup is true only for a pair previously added through
 * AddData. The capacity argument is accepted and ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CoreServices.BusinnessLogic
{
    class PresenceStoreHS
    {
        private HashSet<String> hs = new HashSet<String>();

        public PresenceStoreHS(int capacity)
        {
        }

        public void AddData(string identification, string value)
        {
            hs.Add(this.keyFromIdValue(identification, value));
        }

        public IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteria(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues)
        {

            // Keeps the allowed values whose field and valueText form a stored key. Example: after
            // AddData("f", "x"), the entry ("f", "9", "x") is kept, while ("f", "x", "y") is
            // dropped.
            return fieldAllowedValues.Where((pv) => hs.Contains(this.keyFromIdValue(pv.fieldIdentification, pv.valueText)));
        }

        /// <summary>
        /// Empties the existing set in place, unlike PresenceStoreBF, which swaps in a new filter.
        /// </summary>
        public void Clear()
        {
            hs.Clear();
        }

        public PresenceStoreHS Clone()
        {
            var ret = new PresenceStoreHS(0);
            ret.hs = this.hs;

            return ret;
        }

        private string keyFromIdValue(string identification, string value)
        {
            return identification + "::" + value;
        }

        public bool Contains(string identification, string value)
        {
            return hs.Contains(this.keyFromIdValue(identification, value));
        }

    }
}
