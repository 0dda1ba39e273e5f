using System;
using System.Diagnostics;
using Newtonsoft.Json;

namespace VelvoNia.ProjectFetcher
{
    /// <summary>
    ///     Represents an acronym of a project.
    /// </summary>
    [DebuggerDisplay("{" + nameof(Acronym) + "}")]
    public sealed class ProjectAcronym : IEquatable<ProjectAcronym>
    {
        /// <summary>
        ///     Acronym of project.
        /// </summary>
        public string Acronym { get; }

        /// <summary>
        ///     Unused constructor. Just for the deserializer.
        /// </summary>
        /// <param name="acronym"></param>
        [JsonConstructor]
        internal ProjectAcronym(string acronym)
        {
            // Also used by the implicit conversion from string, so a null or empty acronym is
            // accepted without checks.
            Acronym = acronym;
        }

        /// <summary>
        ///     Compares two project acronyms.
        /// </summary>
        /// <param name="acronym">The first acronym.</param>
        /// <param name="other">The second acronym.</param>
        /// <returns>True, if the project acronyms are the same.</returns>
        public static bool operator ==(ProjectAcronym acronym, ProjectAcronym other)
        {
            // Handles the same instance and the case where both sides are null, which count as
            // equal.
            if (ReferenceEquals(acronym, other))
            {
                return true;
            }

            // The casts to object keep these null tests from calling this operator again.
            if ((object)acronym == null)
            {
                return false;
            }

            if ((object)other == null)
            {
                return false;
            }

            return acronym.Equals(other);
        }

        /// <summary>
        ///     Compares two acronyms.
        /// </summary>
        /// <param name="value">The first acronym.</param>
        /// <param name="other">The seconds acronym.</param>
        /// <returns>True, if the project acronyms are not the same.</returns>
        public static bool operator !=(ProjectAcronym value, ProjectAcronym other)
        {
            return !(value == other);
        }

        /// <summary>
        ///     Converts an acronym into string.
        /// </summary>
        /// <param name="acronym">The <see cref="ProjectAcronym"/> which is converted into string.</param>
        public static implicit operator string(ProjectAcronym acronym)
        {
            // Reads the argument's property, so a null ProjectAcronym must not be converted.
            return acronym.Acronym;
        }

        /// <summary>
        ///     Converts a string into <see cref="ProjectAcronym"/>.
        /// </summary>
        /// <param name="acronym">The string which is converted into <see cref="ProjectAcronym"/>.</param>
        public static implicit operator ProjectAcronym(string acronym)
        {
            return new ProjectAcronym(acronym);
        }

        /// <summary>
        ///     Compares an <see cref="ProjectAcronym"/> with an acronym.
        /// </summary>
        /// <param name="other">The other Acronym</param>
        /// <returns>True, if they are the same.</returns>
        public bool Equals(ProjectAcronym other)
        {
            // This goes through the overloaded operator, which settles a null argument without
            // calling back into Equals.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Ordinal and case-sensitive: "ABC" and "abc" are different projects. Two null
            // acronyms are equal.
            return string.Equals(Acronym, other.Acronym);
        }

        /// <summary>
        ///     Compares an <see cref="ProjectAcronym"/> with an object.
        /// </summary>
        /// <param name="obj">The other object</param>
        /// <returns>True, if they are the same.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires an exact type match. The class is sealed, so this only rejects other types.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ProjectAcronym)obj);
        }

        /// <summary>
        ///     Calculates the hash code of an <see cref="ProjectAcronym"/>.
        /// </summary>
        /// <returns>The hash of acronym</returns>
        public override int GetHashCode()
        {
            // Returns 0 for a null acronym so that equal instances, including two with null, hash
            // alike.
            if (Acronym == null)
            {
                return 0;
            }

            return Acronym.GetHashCode();
        }

        /// <summary>
        ///     Converts the instance to string.
        /// </summary>
        /// <returns>The acronym</returns>
        public override string ToString()
        {
            // Can return null when the acronym is null.
            return Acronym;
        }
    }
}
