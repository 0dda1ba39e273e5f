/*
 * Marker attribute that can be applied to any target, more than once, with AllMembers and
 * Conditional flags.
 */
using System;

namespace VelvoNia.Common
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    [Preserve]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
