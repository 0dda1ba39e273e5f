/*
 * Builds an in-memory index, per downloaded document, of the chosen list values and the document's
 * check status. It uses that index to tell which allowed filter values still match at least one
 * document, with or without a current selection. Edit, delete and form-change notifications all
 * drop every cache and rebuild the index from the current form and its documents. Per-value and
 * per-field document sets are memoized between queries. Compound status values joined by '|' are
 * split through CompoundFieldUnpacker before matching.
 */
using CoreServices.Interfaces;
using CoreServices.StorageService.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CoreServices.BusinnessLogic
{
    public class FilterCriteriaRecommender : IFilterCriteriaRecommender
    {
        CoreServices.Interfaces.IBusinessLogic _businessLogic;
        /// <summary>
        /// Capacity passed to each document's PresenceStoreBF filter.
        /// </summary>
        int DocumentBloomfilterCapacity = 2000;

        /// <summary>
        /// PresenceStoreBF defines no equality, so this set compares by reference and holds one
        /// entry per indexed document. It is the document universe that every query filters.
        /// </summary>
        HashSet<PresenceStoreBF> documentValueHashCache = new HashSet<PresenceStoreBF>();
        /// <summary>
        /// Maps a field identification to the union of documents holding any selected value of that
        /// field. Null means the next selection query must rebuild it.
        /// </summary>
        private Dictionary<string, HashSet<PresenceStoreBF>> fieldwiseFilteringResultCache;
        private CompoundFieldUnpacker compoundFieldUnpacker = new CompoundFieldUnpacker();
        /// <summary>
        /// Memoizes the documents containing each pair, keyed by "field::valueId" and filled by
        /// getDocsForValue.
        /// </summary>
        private Dictionary<string, HashSet<PresenceStoreBF>> value2DocsCache = new Dictionary<string, HashSet<PresenceStoreBF>>();

        public FilterCriteriaRecommender(CoreServices.Interfaces.IBusinessLogic businessLogic)
        {
            _businessLogic = businessLogic;
        }

        public async Task NotifyDocumentEdited(IEnumerable<DownloadedDocumentEntity> documents)
        {
            await RecomputeFilterCriteriaRecommendations();
        }

        public async Task NotifyDocumentDeleted(IEnumerable<DownloadedDocumentEntity> documents)
        {
            await RecomputeFilterCriteriaRecommendations();
        }

        public async Task NotifyDocumentFormChanged()
        {
            await RecomputeFilterCriteriaRecommendations();
        }

        /// <summary>
        /// All three caches are dropped before reindexing, because each holds references into the
        /// previous document set.
        /// </summary>
        public async Task RecomputeFilterCriteriaRecommendations()
        {
            this.ClearFilteringCache();
            this.value2DocsCache.Clear();
            this.documentValueHashCache.Clear();

            await InitFromDownloadedDocuments();
        }

        /// <summary>
        /// Loads the current form, its downloaded documents and its fields, then indexes each
        /// document in parallel into documentValueHashCache.
        /// </summary>
        public async Task InitFromDownloadedDocuments()
        {
            var documentForm = await _businessLogic.GetCurrentDocumentFormWithChildrenAsync();

            // Without check properties nothing is indexed, so the cache stays empty and every
            // query returns no recommendation.
            if (documentForm.CheckProperties.IsNullOrEmpty())
            {
                return;
            }

            var documents = await _businessLogic.GetDownloadedDocuments(documentForm);
            var fields = await _businessLogic.GetFieldsForDocumentForm(documentForm);
            // Sorting by SequenceNumber lines the fields up with each document's positional
            // FieldValues list.
            var fieldTypeEntitities = fields.OrderBy(f => f.SequenceNumber).ToList();

            // Only fields of these types are indexed, so only they can be recommended.
            var fieldsToRecommend = new List<string> {"code_list", "member_list", "company_list"};

            var properStatus = documentForm.FindStatusField();

            List<string> newCreated=null;
            List<string> accepted=null;
            List<string> rejected=null;

            // The status lists stay null when the form has no status field or no entry for it; the
            // lookups below then fall back to an empty id.
            if (properStatus.IsNotNullOrEmpty())
            {
                documentForm.StatusesNewCreated.TryGetValue(properStatus, out newCreated);
                documentForm.StatusesCheckOk.TryGetValue(properStatus, out accepted);
                documentForm.StatusesCheckNotOk.TryGetValue(properStatus, out rejected);
            }

            var indexDocument=new Action<DownloadedDocumentEntity>(document => {
                var fieldValuesList = document.FieldValues;

                // Zip pairs fields and values by position and stops at the shorter list, so values
                // beyond the field count are ignored.
                IEnumerable<Tuple<FieldTypeEntity, string>> zipped=fieldTypeEntitities.Zip(fieldValuesList, Tuple.Create);
                var prepared=new PresenceStoreBF(DocumentBloomfilterCapacity);

                foreach (var t in zipped.Where(fv => fieldsToRecommend.Contains(fv.Item1.Type)))
                {
                    var value = t.Item2;
                    // Each indexed value is a JSON list of PropertyViewModel; only items with
                    // Choose set to true are stored, by their Id.
                    var valuesObj=JsonConvert.DeserializeObject<List<PropertyViewModel>>(value);
                    foreach (var v in valuesObj)
                    {
                        if(v.Choose==true)
                            prepared.AddData(t.Item1.Identification, v.Id);
                    }

                    // The status pair is added only inside this loop over recommendable fields, so
                    // it is indexed only when the status field itself has one of those types.
                    // Example: a CheckOk document with an accepted list ["ok1", "ok2"] gets
                    // ("development_custom_checking_status", "ok1").
                    if (properStatus.IsNotNullOrEmpty() && t.Item1.Identification.Is(properStatus))
                    {
                        string statusStringId=null;
                        // Statuses other than these three leave the id null and add nothing. A
                        // missing status list adds the empty string.
                        switch (document.Status)
                        {
                            case DocumentStatus.CheckOk:
                                statusStringId = accepted?.FirstOrDefault()??string.Empty;
                                break;
                            case DocumentStatus.CheckNoOk:
                                statusStringId = rejected?.FirstOrDefault() ?? string.Empty;
                                break;
                            case DocumentStatus.None:
                                statusStringId = newCreated?.FirstOrDefault() ?? string.Empty;
                                break;
                        }

                        if (statusStringId != null)
                        {
                            prepared.AddData("development_custom_checking_status", statusStringId);
                        }
                    }
                }

                // Parallel.ForEach runs this action concurrently and HashSet is not thread-safe,
                // hence the lock.
                lock (documentValueHashCache) { documentValueHashCache.Add(prepared); }
                return;
            });

            Parallel.ForEach(documents, indexDocument);
        }

        private void multipleDocumentHashesForProfiling(int multiplicationFactor)
        {
            var newSet = new HashSet<PresenceStoreBF>();
            for (var i = 0; i < multiplicationFactor; i++)
            {
                foreach (var item in documentValueHashCache)
                {
                    var clone = item.Clone();
                    newSet.Add(clone);
                }
            }

            this.documentValueHashCache = newSet;
        }

        /// <summary>
        /// Unpacks compound status values and collects every unpacked value contained in at least
        /// one document. It then maps the matches back onto the caller's original entries by
        /// valueText. The returned sequence is lazy and is evaluated against the result set built
        /// here.
        /// </summary>
        public IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteria(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues)
        {
            var originalValuesSeq = fieldAllowedValues;
            fieldAllowedValues = this.compoundFieldUnpacker.UnpackLocalCheckStatusFieldValues(fieldAllowedValues);

            var result = new HashSet<(string fieldIdentification, string valueId, string valueText)>();
            foreach (var doc in documentValueHashCache)
            {
                var docResult = doc.GetRecommendedCriteria(fieldAllowedValues);
                result.AddRange(docResult);
            }

            // A value counts as recommended when some document matched the same field and
            // valueText.
            var output = fieldAllowedValues.Where(fv => result.Where(res => res.fieldIdentification.Equals(fv.fieldIdentification) && res.valueText.Equals(fv.valueText)).Any());

            // Originals are kept by valueText alone, regardless of field. A compound original
            // "a|b" is kept only if its own full text matched.
            return originalValuesSeq.Where(pfv => output.Any(fv => pfv.valueText.Equals(fv.valueText)));
        }

        public bool RecommendedCriteriaPresent(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues, IEnumerable<(string fieldIdentification, string valueId)> currentSelection)
        {
            // Both branches enumerate the whole result. An empty selection goes straight to
            // GetRecommendedCriteria.
            if (currentSelection.Any())
            {
                return GetRecommendedCriteriaForCurrentSelection(fieldAllowedValues, currentSelection).ToList().Count > 0;
            }
            else {
                return GetRecommendedCriteria(fieldAllowedValues).ToList().Count > 0;
            }
        }

        public void ClearFilteringCache()
        {
            // Setting the cache to null forces GetRecommendedCriteriaForCurrentSelection to
            // rebuild its per-field sets from the next selection.
            this.fieldwiseFilteringResultCache = null;
        }

        /// <summary>
        /// Values within one field combine with OR and different fields combine with AND. For the
        /// selection (A,1), (A,2), (B,5), the candidates are (docs(A,1) ∪ docs(A,2)) ∩ docs(B,5).
        /// An allowed value is recommended if any candidate document contains its field and
        /// valueText.
        /// </summary>
        public IEnumerable<(string fieldIdentification, string valueId, string valueText)> GetRecommendedCriteriaForCurrentSelection(IEnumerable<(string fieldIdentification, string valueId, string valueText)> fieldAllowedValues, IEnumerable<(string fieldIdentification, string valueId)> currentSelection)
        {
            if (!currentSelection.Any())
            {
                return GetRecommendedCriteria(fieldAllowedValues);
            }


            // Splitting compound ids lets each part select documents on its own; the compound id
            // also stays in the selection.
            currentSelection = this.compoundFieldUnpacker.UnpackLocalCheckStatusFieldSelection(currentSelection);

            var originalValues = fieldAllowedValues;
            fieldAllowedValues = this.compoundFieldUnpacker.UnpackLocalCheckStatusFieldValues(fieldAllowedValues);

            //invalidate ValueBlob2Docs cache
            if (value2DocsCache.Count() > 100)
            {
                // Dropping the whole memo once it exceeds 100 keys bounds its size.
                value2DocsCache.Clear();
            }

            //hashsets of documents matching each selected value
            var fieldSelectionCandidateDocuments = new Dictionary<string, HashSet<PresenceStoreBF>>();


            // Once built, the per-field sets are reused and only narrowed to the fields present in
            // the selection. Values newly selected in an already cached field are not looked up,
            // and an uncached field adds no constraint, until ClearFilteringCache or a recompute
            // resets the cache.
            if (this.fieldwiseFilteringResultCache == null)
            {
                foreach (var fs in currentSelection)
                {
                    if (!fieldSelectionCandidateDocuments.ContainsKey(fs.fieldIdentification))
                    {
                        fieldSelectionCandidateDocuments.Add(fs.fieldIdentification, new HashSet<PresenceStoreBF>());
                    }
                }
                foreach (var fs in currentSelection)
                {
                    fieldSelectionCandidateDocuments[fs.fieldIdentification].AddRange(this.getDocsForValue(fs.fieldIdentification, fs.valueId));
                }

                this.fieldwiseFilteringResultCache = fieldSelectionCandidateDocuments;
            }
            else
            {
                var fieldsInCurrentSelection = currentSelection.Select(fs => fs.fieldIdentification).ToHashSet();
                fieldSelectionCandidateDocuments = this.fieldwiseFilteringResultCache.Where(kv => fieldsInCurrentSelection.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value);
            }

            // Starts from the smallest per-field set, or from all documents when there is none.
            // The next loop intersects it with every per-field set, including itself.
            var docsFitingSelection = documentValueHashCache;
            foreach (var fieldFilteringResult in fieldSelectionCandidateDocuments)
            {
                if (fieldFilteringResult.Value.Count < docsFitingSelection.Count)
                    docsFitingSelection = fieldFilteringResult.Value;
            }

            foreach (var fieldFilteringResult in fieldSelectionCandidateDocuments)
            {
                docsFitingSelection = this.IntersectSets(docsFitingSelection, fieldFilteringResult.Value);
            }

            // Lazy: each enumeration re-tests the documents in the final intersection.
            var output = fieldAllowedValues.Where(fv => docsFitingSelection.Where(doc => doc.Contains(fv.fieldIdentification, fv.valueText)).Any());

            return originalValues.Where(pfv => output.Any(fv => pfv.valueText.Equals(fv.valueText)));

        }

        /// <summary>
        /// Returns a new set holding the items of second that are also in firstHashset; neither
        /// input is modified.
        /// </summary>
        private HashSet<T> IntersectSets<T>(HashSet<T> firstHashset, HashSet<T> second)
        {
            if (firstHashset == null || second == null)
            {
                Console.WriteLine("unexpected error!");
            }

            var outputHash = new HashSet<T>();
            foreach (var item in second)
            {
                if (firstHashset.Contains(item))
                {
                    outputHash.Add(item);
                }
            }
            return outputHash;
        }

        /// <summary>
        /// Collects every indexed document containing the pair and memoizes that set under
        /// "field::valueId". A cached set is returned directly.
        /// </summary>
        private HashSet<PresenceStoreBF> getDocsForValue(string fieldIdentification, string valueId) {
            var cacheKey = fieldIdentification + "::" + valueId;
            if (value2DocsCache.ContainsKey(cacheKey))
            {
                return value2DocsCache[cacheKey];
            }

            HashSet<PresenceStoreBF> ret = new HashSet<PresenceStoreBF>();

            // Documents are tested with PLINQ, and matches are added to ret under a lock on ret.
            documentValueHashCache.AsParallel().Aggregate(ret,
                (accu, documentValHash) => {
                    if (documentValHash.Contains(fieldIdentification, valueId))
                    {
                        lock (ret)
                        {
                            accu.Add(documentValHash);
                        }
                    }
                    return accu;
                });
            
            lock (value2DocsCache) { value2DocsCache.Add(cacheKey, ret); }

            return ret;

        }
    }
}
