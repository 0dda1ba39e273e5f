/*
 * Builds the status options for a filter page from the document form it is given. For the form's
 * status field, it reads the new-created, check-OK and check-not-OK status codes and pairs each
 * set with caller-supplied translated descriptions. It also exposes the business logic's filter
 * criteria recommender.
 */
using CoreServices.BusinnessLogic;
using CoreServices.Controllers;
using CoreServices.StorageService.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace LocalServices.Controlers
{
    public class FilterPageController : BaseController
    {
        private readonly DocumentFormEntity _docFormEntity;

        public FilterPageController(DocumentFormEntity documentFormEntity)
        {
            _docFormEntity = documentFormEntity;
        }

        public FieldCodes GetCheckCodes(List<LanguageJsonStruct> newCreatedList, List<LanguageJsonStruct> checkOkList, List<LanguageJsonStruct> checkNotOkList)
        {
            // The status field id is the key used for all three status lookups below.
            var statusBlobIdentification = _docFormEntity.FindStatusField();
            var stateNewCreated = _docFormEntity.StatusesNewCreated[statusBlobIdentification];
            var stateCheckOK = _docFormEntity.StatusesCheckOk[statusBlobIdentification];
            var stateCheckNotOK = _docFormEntity.StatusesCheckNotOk[statusBlobIdentification];

            var statusFieldOptions = new FieldCodes()
            {
                codes = new List<CodesClass>
                {
                    new CodesClass
                    {
                        comment = string.Empty,
                        identification = string.Join("|", stateNewCreated),
                        descriptions_translated = newCreatedList
                    },
                    new CodesClass
                    {
                        comment = string.Empty,
                        identification =   string.Join("|", stateCheckOK),
                        descriptions_translated = checkOkList
                    },
                    new CodesClass
                    {
                        comment = string.Empty,
                        identification =  string.Join("|", stateCheckNotOK),
                        descriptions_translated = checkNotOkList
                    }
                }
            };
            return statusFieldOptions;
        }

        public IFilterCriteriaRecommender GetFilterCriteriaRecommender() => BusinessLogic.GetFilterCriteriaRecommender();

        /// <summary>
        /// Tries to read the token as a list of strings. If that conversion throws, it wraps the
        /// single string value in a one-element list, so ["a","b"] yields both items and "a" yields
        /// ["a"].
        /// </summary>
        private List<string> GetAllCodes(JToken jToken)
        {
            try
            {
                return jToken.ToObject<List<string>>();
            }
            catch (Exception)
            {
                return new List<string> { jToken.ToObject<string>() };
            }
        }
    }
}
