// Stand-in for the Jet engine: Jet's data types for the SQLite columns and values, and the Jet
// functions SQLite lacks (StrComp), for the System.Data.OleDb stand-in in this folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// The Jet data type of a column: its OLE DB type code, the .NET type of its values and,
    /// for text and binary columns, its length (0 = MEMO / OLE object).
    /// </summary>
    internal sealed class JetType
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private JetType(OleDbType oleDbType, Type clrType, long? maxLength)
        {
            OleDbType = oleDbType;
            ClrType = clrType;
            MaxLength = maxLength;
        }

        public OleDbType OleDbType { get; private set; }
        public Type ClrType { get; private set; }
        public long? MaxLength { get; private set; }

        /// <summary>The Jet type Jet gives a column declared with this type name (null when none is declared).</summary>
        public static JetType FromDeclaredType(string declaredType)
        {
            if (string.IsNullOrEmpty(declaredType))
            {
                return null;
            }
            string type = declaredType.Trim().ToUpperInvariant();
            long? size = null;
            int open = type.IndexOf('(');
            if (open >= 0)
            {
                long parsed;
                string inside = type.Substring(open + 1).TrimEnd(')', ' ').Split(',')[0].Trim();
                if (long.TryParse(inside, out parsed)) size = parsed;
                type = type.Substring(0, open);
            }
            type = type.Trim().Split(' ')[0];

            switch (type)
            {
                case "COUNTER": case "AUTOINCREMENT": case "IDENTITY": case "LONG": case "INT": case "INTEGER":
                case "INTEGER4": case "INT4": case "BIGINT":
                    return new JetType(OleDbType.Integer, typeof(int), null);
                case "SHORT": case "SMALLINT": case "INTEGER2": case "INT2":
                    return new JetType(OleDbType.SmallInt, typeof(short), null);
                case "BYTE": case "TINYINT": case "INTEGER1":
                    return new JetType(OleDbType.UnsignedTinyInt, typeof(byte), null);
                case "BIT": case "YESNO": case "LOGICAL": case "LOGICAL1": case "BOOLEAN": case "BOOL":
                    return new JetType(OleDbType.Boolean, typeof(bool), null);
                case "DATETIME": case "DATE": case "TIME": case "TIMESTAMP":
                    return new JetType(OleDbType.Date, typeof(DateTime), null);
                case "DOUBLE": case "FLOAT": case "FLOAT8": case "NUMBER": case "IEEEDOUBLE":
                    return new JetType(OleDbType.Double, typeof(double), null);
                case "SINGLE": case "REAL": case "FLOAT4": case "IEEESINGLE":
                    return new JetType(OleDbType.Single, typeof(float), null);
                case "CURRENCY": case "MONEY":
                    return new JetType(OleDbType.Currency, typeof(decimal), null);
                case "DECIMAL": case "NUMERIC": case "DEC":
                    return new JetType(OleDbType.Numeric, typeof(decimal), null);
                case "TEXT": case "VARCHAR": case "CHAR": case "CHARACTER": case "NVARCHAR": case "NCHAR":
                case "STRING": case "ALPHANUMERIC": case "WCHAR":
                    return new JetType(OleDbType.WChar, typeof(string), size ?? 255);
                case "MEMO": case "LONGTEXT": case "LONGCHAR": case "NOTE": case "HYPERLINK": case "NTEXT":
                    return new JetType(OleDbType.WChar, typeof(string), 0);
                case "BINARY": case "VARBINARY":
                    return new JetType(OleDbType.Binary, typeof(byte[]), size ?? 510);
                case "LONGBINARY": case "OLEOBJECT": case "GENERAL": case "IMAGE": case "BLOB":
                    return new JetType(OleDbType.Binary, typeof(byte[]), 0);
                case "GUID": case "UNIQUEIDENTIFIER":
                    return new JetType(OleDbType.Guid, typeof(Guid), null);
            }

            // Any other name: by SQLite's affinity rules.
            if (type.Contains("INT")) return new JetType(OleDbType.Integer, typeof(int), null);
            if (type.Contains("CHAR") || type.Contains("CLOB") || type.Contains("TEXT")) return new JetType(OleDbType.WChar, typeof(string), 0);
            if (type.Contains("BLOB")) return new JetType(OleDbType.Binary, typeof(byte[]), 0);
            return new JetType(OleDbType.Double, typeof(double), null);
        }

        /// <summary>The .NET type Jet gives a computed column, from the values SQLite returned for it.</summary>
        public static Type FromValues(List<object[]> rows, int column)
        {
            Type result = null;
            foreach (object[] row in rows)
            {
                object value = row[column];
                Type type;
                if (value is DBNull) continue;
                if (value is long)
                {
                    long number = (long)value;
                    type = number >= int.MinValue && number <= int.MaxValue ? typeof(int) : typeof(double);
                }
                else if (value is double || value is float || value is decimal) type = typeof(double);
                else type = value.GetType();

                if (result == null || result == typeof(int)) result = type;
                else if (result != type && type != typeof(int)) result = typeof(string);
            }
            return result ?? typeof(string);
        }

        /// <summary>A value SQLite returned, typed as Jet gives it for the column.</summary>
        public static object ToClr(object value, Type type)
        {
            if (value == null || value is DBNull || value.GetType() == type)
            {
                return value ?? DBNull.Value;
            }
            if (type == typeof(bool))
            {
                return value is string ? bool.Parse((string)value) : Convert.ToInt64(value) != 0;
            }
            if (type == typeof(DateTime))
            {
                return value is string
                    ? DateTime.Parse((string)value, CultureInfo.InvariantCulture)
                    : DateTime.FromOADate(Convert.ToDouble(value));
            }
            if (type == typeof(byte[]))
            {
                return Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(string))
            {
                return value is byte[] ? Encoding.UTF8.GetString((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Guid))
            {
                return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>A parameter value converted to its OleDbType as Jet takes it, ready for SQLite.</summary>
        public static object ToSqlite(object value, OleDbType type)
        {
            if (value is DBNull)
            {
                return value;
            }
            switch (type)
            {
                case OleDbType.Boolean:
                    return Convert.ToBoolean(value) ? -1 : 0;
                case OleDbType.Integer:
                    return Convert.ToInt32(value);
                case OleDbType.SmallInt:
                    return (int)Convert.ToInt16(value);
                case OleDbType.UnsignedTinyInt:
                case OleDbType.TinyInt:
                    return (int)Convert.ToByte(value);
                case OleDbType.BigInt:
                case OleDbType.UnsignedInt:
                case OleDbType.UnsignedSmallInt:
                case OleDbType.UnsignedBigInt:
                    return Convert.ToInt64(value);
                case OleDbType.Double:
                case OleDbType.Single:
                case OleDbType.Currency:
                case OleDbType.Decimal:
                case OleDbType.Numeric:
                case OleDbType.VarNumeric:
                    // Currency and Decimal parameters become doubles here, so digits beyond a
                    // double's precision can be lost, unlike Jet, which keeps Currency as an exact
                    // scaled 64-bit integer and Decimal as an exact decimal.
                    return Convert.ToDouble(value);
                case OleDbType.Date:
                case OleDbType.DBDate:
                case OleDbType.DBTime:
                case OleDbType.DBTimeStamp:
                case OleDbType.Filetime:
                    // Dates go to SQLite as text to the whole second, so any fraction of a second
                    // is dropped, unlike Jet, which stores a date as a double day count.
                    return Convert.ToDateTime(value).ToString(DateFormat, CultureInfo.InvariantCulture);
                case OleDbType.BSTR:
                case OleDbType.Char:
                case OleDbType.VarChar:
                case OleDbType.LongVarChar:
                case OleDbType.WChar:
                case OleDbType.VarWChar:
                case OleDbType.LongVarWChar:
                    return Convert.ToString(value);
                case OleDbType.Guid:
                    return ((Guid)value).ToString();
            }

            // Untyped parameters: by the value's own type.
            if (value is bool) return (bool)value ? -1 : 0;
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (value is Enum) return Convert.ToInt64(value);
            if (value is Guid) return value.ToString();
            return value;
        }
    }

    /// <summary>
    /// Jet's StrComp(text1, text2[, compare]): -1, 0 or 1; compare 0 (the default) compares binary, 1 without case.
    /// </summary>
    [SqliteFunction(Name = "StrComp", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal sealed class JetStrCompFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args.Length < 2 || args[0] is DBNull || args[1] is DBNull)
            {
                return DBNull.Value;
            }
            string first = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            string second = Convert.ToString(args[1], CultureInfo.InvariantCulture);
            bool text = args.Length > 2 && !(args[2] is DBNull) && Convert.ToInt32(args[2]) == 1;
            // Compare mode 1 here folds case and then compares character codes, while Jet's text
            // comparison follows the locale's sort order, so strings with accented or other
            // non-ASCII letters can order differently.
            int result = text ? string.Compare(first, second, StringComparison.OrdinalIgnoreCase) : string.CompareOrdinal(first, second);
            return Math.Sign(result);
        }
    }
}
