/*
 * A named filter with its identification, href and links.
 */
using System.Collections.Generic;

namespace CoreServices.QueryManager.Models
{
    public class Filter
    {
        public string Name { get; set; }

        public string Identification { get; set; }

        public string Href { get; set; }

        public List<LinkJson> Links { get; set; }
    }
}
