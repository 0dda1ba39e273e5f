/*
 * Base for value objects whose equality comes from the component values that GetAtomicValues
 * returns. Equals requires the same runtime type and compares the components pairwise, in order.
 * GetHashCode XORs the component hashes. Derived types can call EqualOperator and NotEqualOperator
 * from their own == and != operators.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelvoNia.Common
{
    public abstract class ValueObject
    {
        protected static bool EqualOperator(ValueObject left, ValueObject right)
        {
            // Exactly one null gives false; two nulls pass on to left is null and give true.
            if (left is null ^ right is null)
            {
                return false;
            }

            return left is null || left.Equals(right);
        }

        protected static bool NotEqualOperator(ValueObject left, ValueObject right)
        {
            return !(EqualOperator(left, right));
        }


        protected abstract IEnumerable<object> GetAtomicValues();

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
            {
                return false;
            }

            var other = (ValueObject)obj;
            var thisValues = GetAtomicValues().GetEnumerator();
            var otherValues = other.GetAtomicValues().GetEnumerator();

            while (thisValues.MoveNext() && otherValues.MoveNext())
            {
                if (thisValues.Current is null ^ otherValues.Current is null)
                {
                    return false;
                }

                // object.Equals is used, so boxed numbers and structs compare by value rather than
                // by reference.
                if (thisValues.Current != null && !thisValues.Current.Equals(otherValues.Current))
                {
                    return false;
                }
            }

            return !thisValues.MoveNext() && !otherValues.MoveNext();
        }

        /// <summary>
        /// Null components hash as 0. XOR ignores order, and equal pairs cancel: components (5,5)
        /// hash to 0. Aggregate has no seed, so it throws InvalidOperationException when there are
        /// no components.
        /// </summary>
        public override int GetHashCode()
        {
            return GetAtomicValues()
                       .Select(x => x != null ? x.GetHashCode() : 0)
                       .Aggregate((x, y) => x ^ y);
        }
        
    }
}
