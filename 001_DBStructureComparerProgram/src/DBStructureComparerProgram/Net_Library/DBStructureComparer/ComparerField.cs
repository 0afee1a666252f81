/*
 * Holds one column's schema data (name, type, ordinal, key flag, default) for comparing two
 * databases. Equality looks only at name and type, while ordering uses the ordinal, so sorting a
 * list puts the columns back in table order.
 */
using System;

namespace DBStructureComparer
{
    public class ComparerField : IComparable<ComparerField>, IEquatable<ComparerField>
    {
        private string _name;

        public string Name
        {
            // Returns the name wrapped in square brackets, e.g. "Order Date" becomes "[Order
            // Date]", so it can go into SQL text directly; the setter stores the raw name.
            get { return "[" + this._name + "]"; }
            set { this._name = value; }
        }

        public string DataType { get; set; }

        public int Ordinal { get; set; }

        public bool IsPartOfKey { get; set; }

        public object Default { get; private set; }

        public ComparerField() { }

        public ComparerField(string name, string type, int ordinal, bool isPartKey)
        {
            this._name = name;
            this.DataType = type;
            this.Ordinal = ordinal;
            this.IsPartOfKey = isPartKey;
        }

        public ComparerField(string name, string type, int ordinal, bool isPartOfKey, object defaultValue)
            : this(name, type, ordinal, isPartOfKey)
        {
            this.Default = defaultValue;
        }

        public bool Equals(ComparerField other)
        {
            // Compares the raw names and the types case-insensitively under the current culture;
            // ordinal, key flag and default are ignored, so List.Contains finds a column even at
            // another position.
            if (StringComparer.CurrentCultureIgnoreCase.Equals(this._name, other._name)
                && StringComparer.CurrentCultureIgnoreCase.Equals(this.DataType, other.DataType))
            {
                return true;
            }
            return false;
        }

        public int CompareTo(ComparerField other)
        {
            return this.Ordinal.CompareTo(other.Ordinal);
        }

        public override string ToString()
        {
            return string.Format("{0} | {1} | {2} | {3} | {4}",_name,DataType,IsPartOfKey,Ordinal,Default);
        }

    }
}
