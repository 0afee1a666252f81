/*
 * Represents one search table row for an article node: language, product part, category, a parent
 * id, and a value held in one of three typed slots (text, double or integer id). The constructors
 * funnel into the four-argument one, then either fill one slot directly or route an arbitrary
 * object through the Value setter. An entry can be compared field by field, written as a
 * comma-separated text line, turned into an OLE DB parameter collection, or printed for
 * diagnostics.
 */
using System;
// Usings
using System.Text;
using Dial.Data.OleDatabases;
using System.Data.OleDb;

namespace SearchTableWorks
{
    public class SearchTableEntry : IEquatable<SearchTableEntry>
    {
        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, string value, double? numValue, int? idValue)
            : this(id, langId, part, cat)
        {
            this.m_Value = value;
            this.m_NumericValue = numValue;
            m_IdValue = idValue;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, string value, int parentId)
            : this(id, langId, part, cat, value, null, null)
        {
            ParentId = parentId;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, double? value, int parentId)
            : this(id, langId, part, cat, null, value, null)
        {
            ParentId = parentId;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, int? value, int parentId)
            : this(id, langId, part, cat, null, null, value)
        {
            ParentId = parentId;
        }

        /// <summary>
        /// If the value's runtime type is not exactly string, int or double, the Value setter
        /// throws NotSupportedException. A null value leaves all slots empty.
        /// </summary>
        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat, Object value, int parentId)
            : this(id, langId, part, cat)
        {
            ParentId = parentId;
            Value = value;
        }

        public SearchTableEntry(int id, int langId, ProductParts part, SearchCategories cat)
        {
            m_ArticleNodeId = id;
            LangId = langId;
            Part = part;
            Category = cat;
        }

        /// <summary>
        /// Yields an entry with id and language -1, part and category None, no value and ParentId
        /// 0.
        /// </summary>
        public SearchTableEntry()
            : this(-1, -1, ProductParts.None, SearchCategories.None, null, null, null)
        {
        }

        private readonly int m_ArticleNodeId;
        private int? m_IdValue;
        private double? m_NumericValue;
        private string m_Value;

        public SearchCategories Category { get; set; }

        /// <summary>
        /// An empty string counts as no value, matching the Value getter, which skips it.
        /// </summary>
        public bool IsNullOrEmpty
        {
            get { return (!m_IdValue.HasValue && !m_NumericValue.HasValue && string.IsNullOrEmpty(m_Value)); }
        }

        public ProductParts Part { get; set; }

        /// <summary>
        /// Reads in a fixed priority: a non-empty string wins, then the double, then the integer
        /// id, which may be null. For example, an entry with empty text and NumericValue 2.5
        /// returns 2.5 boxed.
        /// </summary>
        public object Value
        {
            get
            {
                if (!string.IsNullOrEmpty(m_Value))
                {
                    return m_Value;
                }
                else if (m_NumericValue.HasValue)
                {
                    return m_NumericValue;
                }
                else
                {
                    return m_IdValue;
                }
            }
            set
            {
                // Null is ignored rather than clearing anything. Setting one slot never clears the
                // others, so assigning an int to an entry that already holds text still reads back
                // the text.
                if (value != null)
                {
                    Type vType = value.GetType();

                    // Type checks are exact: a boxed long, float or decimal falls through to the
                    // exception instead of landing in a numeric slot.
                    if (vType == typeof(int))
                    {
                        m_IdValue = (int)value;
                    }
                    else if (vType == typeof(string))
                    {
                        m_Value = value.ToString();
                    }
                    else if (vType == typeof(double))
                    {
                        m_NumericValue = (double)value;
                    }
                    else
                    {
                        throw new NotSupportedException("The Type of the parameter is not supported.\nPlease make sure that the parameter is of System.String, System.Int32 or System.Double!");
                    }
                }
            }
        }

        public string ValueAsString
        {
            get { return Value == null ? string.Empty : Value.ToString(); }
        }

        public int ParentId { get; set; }

        public int LangId { get; private set; }

        /// <summary>
        /// Compares the raw slots, so an entry with text "" and one with null text are not equal,
        /// even though both report IsNullOrEmpty. Expects a non-null argument.
        /// </summary>
        public bool Equals(SearchTableEntry other)
        {
            if (m_ArticleNodeId == other.m_ArticleNodeId &&
                LangId == other.LangId &&
                Part == other.Part &&
                Category == other.Category &&
                m_Value == other.m_Value &&
                m_NumericValue == other.m_NumericValue &&
                m_IdValue == other.m_IdValue &&
                ParentId == other.ParentId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Null slots are written as the literal text DBNULL, while an empty string is written as
        /// nothing. Example: (5, 1, Article, Name, "abc", parent 7) gives "5, 1, Article, Name,
        /// abc, DBNULL, DBNULL, 7".
        /// </summary>
        public string ToDBInsertString()
        {
            return String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", m_ArticleNodeId, LangId, Part, Category,
                m_Value == null ? "DBNULL" : m_Value,
                !m_NumericValue.HasValue ? "DBNULL" : m_NumericValue.ToString(),
                !m_IdValue.HasValue ? "DBNULL" : m_IdValue.ToString(), ParentId
                );
        }

        /// <summary>
        /// Builds eight parameters in the same column order as ToDBInsertString. Empty slots become
        /// DBNull.Value, and Part and Category are passed as enum values typed VarChar.
        /// </summary>
        public OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> ToParamCollection()
        {
            OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> types = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            types.Add(new OleDatabaseCommandParameter("ArtID", OleDbType.Integer, m_ArticleNodeId));
            types.Add(new OleDatabaseCommandParameter("LangId", OleDbType.Integer, LangId));
            types.Add(new OleDatabaseCommandParameter("ProdPart", OleDbType.VarChar, Part));
            types.Add(new OleDatabaseCommandParameter("Cat", OleDbType.VarChar, Category));
            types.Add(new OleDatabaseCommandParameter("Val", OleDbType.VarChar, m_Value == null ? DBNull.Value : (object)m_Value));
            types.Add(new OleDatabaseCommandParameter("NumVal", OleDbType.Double, m_NumericValue.HasValue ? (object)m_NumericValue : DBNull.Value));
            types.Add(new OleDatabaseCommandParameter("IdVal", OleDbType.Integer, m_IdValue.HasValue ? (object)m_IdValue : DBNull.Value));
            types.Add(new OleDatabaseCommandParameter("Parent", OleDbType.Integer, ParentId));

            return types;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("id: ");
            builder.Append(m_ArticleNodeId);
            builder.Append(" langid: ");
            builder.Append(LangId);
            builder.Append(" part: ");
            builder.Append(Part);
            builder.Append(" cat: ");
            builder.Append(Category);
            builder.Append(" val: ");
            builder.Append(m_Value);
            builder.Append(" numval: ");
            builder.Append(m_NumericValue);
            builder.Append(" idval: ");
            builder.Append(m_IdValue);
            builder.Append(" parentid: ");
            builder.Append(ParentId);

            return builder.ToString();
        }
    }
}
