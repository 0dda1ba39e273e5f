using System;
using System.Collections.Generic;

namespace CoreServices.Base
{
    public class DependsOnAttribute : Attribute
    {
        public IEnumerable<string> SourceProperties { get; set; }

        /// <summary>
        /// With no names given, SourceProperties is an empty array, not null.
        /// </summary>
        public DependsOnAttribute(params string[] propertyNames)
        {
            SourceProperties = propertyNames;
        }
    }
}
