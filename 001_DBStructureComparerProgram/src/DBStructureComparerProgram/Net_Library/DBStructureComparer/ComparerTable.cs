/*
 * Wraps a table name so that tables compare, hash and print by that name, ignoring case under the
 * current culture.
 */
using System;

namespace DBStructureComparer
{
    public class ComparerTable : IEquatable<ComparerTable>
    {
        public string Name { get; private set; }

        public ComparerTable(string name)
        {
            this.Name = name;
        }

        public bool Equals(ComparerTable other)
        {
            // A null other is never equal, while "Orders" and "ORDERS" are equal; GetHashCode uses
            // the same comparer, so equal tables also hash alike in sets and dictionaries.
            return other != null && StringComparer.CurrentCultureIgnoreCase.Equals(this.Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ComparerTable);
        }

        public override int GetHashCode()
        {
            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.Name);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
