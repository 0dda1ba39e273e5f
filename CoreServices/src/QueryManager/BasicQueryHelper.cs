/*
 * Finds hypermedia links in JSON by their rel value. It can first fetch an object through
 * RestService, then pick from its links array the one entry whose rel matches and return that
 * entry's href.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreServices.RestServices;
using Newtonsoft.Json.Linq;
using Serilog;


namespace CoreServices.QueryManager
{
    static class BasicQueryHelper
    {
        public static async Task<string> RetrieveHrefFromObjectAndRel(RestService restService, string objectUrl, string rel, string links)
        {

            var json = await restService.CallApiAsync<JToken, JToken>(objectUrl, null, System.Net.Http.HttpMethod.Get, null);
            return GetHrefForRel(json, rel, links);
        }

        public static string GetHrefForRel(JToken json, string linkRel, string links)
        {
            // Rel is compared ordinally, so case counts. Single throws unless exactly one link
            // matches, and a missing links property leaves it a null source, which also throws.
            return json[links].Single((link) => String.CompareOrdinal(link["rel"].ToString(), linkRel) == 0)["href"].ToString();
        }

        public static string GetHrefForRel(this JToken json, string linkRel)
        {
            return GetHrefForRel(json, linkRel, "links");
        }

        /// <summary>
        /// Walks the children of json, each holding its own links array, and collects every href
        /// whose rel passes Is(linkRel), in order. Unlike GetHrefForRel, zero or many matches are
        /// fine here.
        /// </summary>
        public static IEnumerable<string> GetHrefsForRel(JToken json, string linkRel, string links)
        {
            var retList = new List<string>();
            foreach (var item in json)
            {
                var relEntity = item[links].Where(entity => entity["rel"].ToString().Is(linkRel));
                retList.AddRange(relEntity.Select(en => en["href"].ToString()));
            }
            return retList;
        }

    }
}
