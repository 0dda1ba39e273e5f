using System;
using System.Collections.Generic;

namespace VelvoNia.Xamarin.Attributes
{
    /// <summary>
    /// Marks a computed property whose change notification is raised whenever one of the named
    /// properties of the same view model changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DependsOnAttribute : Attribute
    {
        public IEnumerable<string> SourceProperties { get; set; }

        public DependsOnAttribute(params string[] propertyNames)
        {
            SourceProperties = propertyNames;
        }
    }
}
