/*
 * Re-exposes the library's DependsOnAttribute here, passing property names unchanged to its
 * constructor.
 */
using System;
using System.Collections.Generic;

namespace CoreServices.Base
{
    public class DependsOnAttribute : VelvoNia.Xamarin.Attributes.DependsOnAttribute
    {
        public DependsOnAttribute(params string[] propertyNames) : base(propertyNames)
        {
        }
    }
}
