/*
 * Defines a field list that can filter out its key fields, plus two result enums: a combinable
 * bit-flag set and a single-value result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DBStructureComparer
{
    public class ComparerFieldList : List<ComparerField>
    {
        public ComparerFieldList() { }
        /// <summary>
        /// Copies the given items into the new list; the passed list itself is not kept.
        /// </summary>
        public ComparerFieldList(List<ComparerField> list)
            : this()
        {
            base.AddRange(list);
        }
        /// <summary>
        /// Builds a new list on each read, keeping fields whose IsPartOfKey is true in their
        /// original order; empty if none match.
        /// </summary>
        public List<ComparerField> PrimaryKeys
        {
            get
            {
                List<ComparerField> list = new List<DBStructureComparer.ComparerField>();
                foreach (ComparerField f in this)
                {
                    if (f.IsPartOfKey) { list.Add(f); }
                }
                return list;
            }
        }
    }

    /// <summary>
    /// Each member is a distinct power of two, so outcomes combine with |, e.g. DifferentTables |
    /// CreatedFields = 8 + 256 = 264.
    /// </summary>
    [Flags()]
    public enum CompareResult : ulong
    {
        Identical = 2,
        Success = 4,
        DifferentTables = 8,
        DifferentFields = 16,
        DifferentQueries = 32,
        DifferentRelations = 64,
        CreatedTables = 128,
        CreatedFields = 256,
        CreatedQueries = 512,
        CreatedRelations = 1024,
        NoActionDuringTableCreation = 2048,
        NoActionDuringFieldCreation = 4096,
        NoActionDuringRelationCreation = 8192,
        NoActionDuringQueryCreation = 16384,

        ErrorDuringConnection = 524288,
        ErrorDuringTableCompare = 1048576,
        ErrorDuringFieldCompare = 2097152,
        ErrorDuringRelationCompare = 4194304,
        ErrorDuringQueryCompare = 8388608,
        ErrorDuringTableCreation = 16777216,
        ErrorDuringFieldCreation = 33554432,
        ErrorDuringRelationCreation = 67108864,
        ErrorDuringQueryCreation = 134217728,

        /// <summary>
        /// 2147483648 is bit 31 and fits because the underlying type is ulong.
        /// </summary>
        Fail = 2147483648
    }
    /// <summary>
    /// Not flags: its values are meant to be used one at a time, not combined.
    /// </summary>
    public enum NonQueryResult
    {
        NoAction = 0,
        Success = 1,
        Changed = 2,
        Fail = 3,
    }
}
