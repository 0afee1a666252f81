// Stand-in for the Jet engine (MS Access .mdb/.dxb files): turns the Jet SQL dialect that the code sends
// into SQLite's, for the System.Data.OleDb stand-in in this folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// Translates Jet SQL into SQLite SQL: [Name:] parameters, @@IDENTITY, TOP n, DISTINCTROW,
    /// Jet's DELETE forms, Left(), "double-quoted" literals, True/False, MSysObjects and the DDL
    /// (CREATE TABLE, ALTER TABLE ADD / ALTER COLUMN) with Jet's type names.
    /// </summary>
    internal static class JetSql
    {
        private enum TokenKind
        {
            Space,
            Word,
            Bracket,
            Literal,
            Number,
            Symbol
        }

        private sealed class Token
        {
            public TokenKind Kind;
            public string Text;

            public Token(TokenKind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            public bool Is(string word)
            {
                return (Kind == TokenKind.Word || Kind == TokenKind.Symbol)
                    && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>The name a word or a [bracketed] / quoted identifier stands for.</summary>
            public string Name
            {
                get
                {
                    if (Kind == TokenKind.Bracket || (Text.Length > 1 && Text[0] == '"'))
                    {
                        return Text.Substring(1, Text.Length - 2);
                    }
                    return Text;
                }
            }
        }

        /// <summary>
        /// Queries on MSysObjects read this list of the SQLite file's tables and views instead. It
        /// has only Name, Type (1 for a table, 5 for a view) and Flags, and Flags is always 0.
        /// Jet's MSysObjects has more columns and real flag values. The SQLite file's own sqlite%
        /// tables are left out.
        /// </summary>
        private const string MSysObjectsQuery =
            "(SELECT name AS Name, CASE type WHEN 'table' THEN 1 ELSE 5 END AS Type, 0 AS Flags " +
            "FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%')";

        private static readonly string[] ColumnConstraintWords =
            { "NOT", "NULL", "DEFAULT", "PRIMARY", "CONSTRAINT", "UNIQUE", "REFERENCES", "CHECK", "COLLATE", "WITH" };

        #region Tokens

        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    tokens.Add(new Token(TokenKind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '\'' || c == '"')
                {
                    // Jet takes both quotes for string literals; SQLite only the single one.
                    StringBuilder content = new StringBuilder();
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == c)
                        {
                            if (i + 1 < sql.Length && sql[i + 1] == c)
                            {
                                content.Append(c);
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        content.Append(sql[i]);
                        i++;
                    }
                    i++;
                    tokens.Add(new Token(TokenKind.Literal, "'" + content.ToString().Replace("'", "''") + "'"));
                }
                else if (c == '[')
                {
                    while (i < sql.Length && sql[i] != ']') i++;
                    i++;
                    tokens.Add(new Token(TokenKind.Bracket, sql.Substring(start, Math.Min(i, sql.Length) - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.'
                        || ((sql[i] == '+' || sql[i] == '-') && (sql[i - 1] == 'e' || sql[i - 1] == 'E')))) i++;
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '$')) i++;
                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    i++;
                    // Every other character becomes a one-character symbol that passes through
                    // unchanged. Jet's #...# date literals are therefore not recognised in this
                    // stub. Jet's & string concatenation also stays as it is, and SQLite reads &
                    // as a bitwise AND.
                    tokens.Add(new Token(TokenKind.Symbol, c.ToString()));
                }
            }
            return tokens;
        }

        private static int Next(List<Token> tokens, int i)
        {
            i++;
            while (i < tokens.Count && tokens[i].Kind == TokenKind.Space) i++;
            return i;
        }

        private static bool IsAt(List<Token> tokens, int i, string word)
        {
            return i < tokens.Count && tokens[i].Is(word);
        }

        private static string Join(List<Token> tokens, int start, int end)
        {
            StringBuilder text = new StringBuilder();
            for (int i = start; i < end && i < tokens.Count; i++)
            {
                text.Append(tokens[i].Text);
            }
            return text.ToString().Trim();
        }

        /// <summary>Index of the token that closes the bracket opened at <paramref name="open"/>.</summary>
        private static int Closing(List<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")") && --depth == 0) return i;
            }
            return tokens.Count;
        }

        /// <summary>The comma separated parts between the brackets at open and close, as [start, end) pairs.</summary>
        private static List<int[]> SplitList(List<Token> tokens, int open, int close)
        {
            List<int[]> parts = new List<int[]>();
            int depth = 0;
            int start = open + 1;
            for (int i = open + 1; i < close; i++)
            {
                if (tokens[i].Is("(")) depth++;
                else if (tokens[i].Is(")")) depth--;
                else if (tokens[i].Is(",") && depth == 0)
                {
                    parts.Add(new[] { start, i });
                    start = i + 1;
                }
            }
            parts.Add(new[] { start, close });
            return parts;
        }

        #endregion

        /// <summary>
        /// Turns one Jet statement into SQLite's. The names of the [Name:] placeholders are added to
        /// <paramref name="parameterNames"/> in the order Jet binds them; the placeholders become @p0, @p1...
        /// </summary>
        public static string Translate(string sql, OleDbConnection connection, List<string> parameterNames)
        {
            List<Token> tokens = Tokenize(sql.Trim().TrimEnd(';'));

            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                if (token.Kind == TokenKind.Bracket && token.Text.EndsWith(":]"))
                {
                    // Jet: the same name stands for the same parameter; parameters bind by position.
                    int index = parameterNames.FindIndex(n => string.Equals(n, token.Text, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        parameterNames.Add(token.Text);
                        index = parameterNames.Count - 1;
                    }
                    token.Text = "@p" + index;
                }
                else if (token.Is("?"))
                {
                    parameterNames.Add("?");
                    token.Text = "@p" + (parameterNames.Count - 1);
                }
                else if (token.Is("@@IDENTITY"))
                {
                    token.Text = connection.LastIdentity.ToString(CultureInfo.InvariantCulture);
                }
                else if (token.Is("TRUE"))
                {
                    token.Text = "-1";
                }
                else if (token.Is("FALSE"))
                {
                    token.Text = "0";
                }
                else if (token.Is("MSysObjects"))
                {
                    token.Text = MSysObjectsQuery + " AS MSysObjects";
                }
                else if (token.Is("Left") && IsAt(tokens, Next(tokens, i), "("))
                {
                    // Left(text, n) -> substr(text, 1, n)
                    int open = Next(tokens, i);
                    List<int[]> arguments = SplitList(tokens, open, Closing(tokens, open));
                    // Left is the only Jet function this stub renames. Others, such as Mid, Right,
                    // IIf or Nz, reach SQLite under their Jet names. With two arguments, the comma
                    // between them becomes ", 1,", so Left(Name, 3) is sent as substr(Name, 1, 3).
                    token.Text = "substr";
                    if (arguments.Count == 2)
                    {
                        tokens[arguments[1][0] - 1].Text = ", 1,";
                    }
                }
                else if (token.Is("SELECT"))
                {
                    TranslateTop(tokens, i);
                }
            }

            int first = tokens.Count > 0 && tokens[0].Kind == TokenKind.Space ? 1 : 0;
            if (IsAt(tokens, first, "DELETE"))
            {
                return TranslateDelete(tokens, first);
            }
            if (IsAt(tokens, first, "CREATE") && IsAt(tokens, Next(tokens, first), "TABLE"))
            {
                return TranslateCreateTable(tokens);
            }
            if (IsAt(tokens, first, "ALTER") && IsAt(tokens, Next(tokens, first), "TABLE"))
            {
                return TranslateAlterTable(tokens, Next(tokens, first), connection);
            }
            return Join(tokens, 0, tokens.Count);
        }

        /// <summary>SELECT [DISTINCT|DISTINCTROW] TOP n ... -> SELECT [DISTINCT] ... LIMIT n</summary>
        private static void TranslateTop(List<Token> tokens, int select)
        {
            int i = Next(tokens, select);
            if (IsAt(tokens, i, "DISTINCTROW"))
            {
                tokens[i].Text = "";
                i = Next(tokens, i);
            }
            else if (IsAt(tokens, i, "DISTINCT") || IsAt(tokens, i, "ALL"))
            {
                i = Next(tokens, i);
            }
            int count = Next(tokens, i);
            // Only TOP followed by a plain number is rewritten, and the number becomes the LIMIT.
            // Jet's TOP n PERCENT, which keeps a share of the rows, is not turned into a share
            // here.
            if (!IsAt(tokens, i, "TOP") || count >= tokens.Count || tokens[count].Kind != TokenKind.Number)
            {
                return;
            }
            string limit = tokens[count].Text;
            tokens[i].Text = "";
            tokens[count].Text = "";

            // The LIMIT goes to the end of this SELECT: the end of the text or of its bracket.
            int depth = 0;
            int end = count + 1;
            for (; end < tokens.Count; end++)
            {
                if (tokens[end].Is("(")) depth++;
                else if (tokens[end].Is(")") && depth-- == 0) break;
            }
            tokens.Insert(end, new Token(TokenKind.Space, " LIMIT " + limit));
        }

        /// <summary>
        /// DELETE * FROM T ..., DELETE T.* FROM T ... and DELETE [DISTINCTROW] T.* FROM &lt;joins&gt; WHERE ...
        /// </summary>
        private static string TranslateDelete(List<Token> tokens, int delete)
        {
            int i = Next(tokens, delete);
            if (IsAt(tokens, i, "DISTINCTROW"))
            {
                i = Next(tokens, i);
            }
            string target = null;
            if (IsAt(tokens, i, "*"))
            {
                i = Next(tokens, i);
            }
            else if (!IsAt(tokens, i, "FROM") && IsAt(tokens, Next(tokens, i), ".")
                && IsAt(tokens, Next(tokens, Next(tokens, i)), "*"))
            {
                target = tokens[i].Name;
                i = Next(tokens, Next(tokens, Next(tokens, i)));
            }
            if (!IsAt(tokens, i, "FROM"))
            {
                return Join(tokens, 0, tokens.Count);
            }

            int from = Next(tokens, i);
            int where = from;
            int depth = 0;
            bool joined = false;
            for (; where < tokens.Count; where++)
            {
                if (tokens[where].Is("(")) depth++;
                else if (tokens[where].Is(")")) depth--;
                else if (depth == 0 && tokens[where].Is("WHERE")) break;
                if (tokens[where].Is("JOIN") || (depth == 0 && tokens[where].Is(","))) joined = true;
            }
            string fromText = Join(tokens, from, where);
            string whereText = Join(tokens, where, tokens.Count);
            if (!joined || target == null)
            {
                return "DELETE FROM " + fromText + " " + whereText;
            }

            // The rows of one table picked through a join: by rowid.
            string table = target;
            for (int k = from; k < where; k++)
            {
                int alias = Next(tokens, k);
                if (tokens[k].Is("AS") && alias < where && string.Equals(tokens[alias].Name, target, StringComparison.OrdinalIgnoreCase))
                {
                    int previous = k - 1;
                    while (tokens[previous].Kind == TokenKind.Space) previous--;
                    table = tokens[previous].Name;
                }
            }
            return "DELETE FROM [" + table + "] WHERE rowid IN (SELECT [" + target + "].rowid FROM " + fromText + " " + whereText + ")";
        }

        private static string TranslateCreateTable(List<Token> tokens)
        {
            int open = 0;
            while (open < tokens.Count && !tokens[open].Is("(")) open++;
            if (open >= tokens.Count)
            {
                return Join(tokens, 0, tokens.Count);
            }
            int close = Closing(tokens, open);
            List<int[]> parts = SplitList(tokens, open, close);

            string counterColumn = null;
            List<string> definitions = new List<string>();
            foreach (int[] part in parts)
            {
                string definition = TranslateColumnDefinition(tokens, part[0], part[1], ref counterColumn);
                if (definition.Length > 0)
                {
                    definitions.Add(definition);
                }
            }
            if (counterColumn != null)
            {
                // The counter column is already the key: a table key on just that column goes.
                definitions.RemoveAll(d =>
                {
                    List<Token> t = Tokenize(d);
                    int p = t.FindIndex(x => x.Is("PRIMARY"));
                    int key = p < 0 ? -1 : Next(t, Next(t, p));
                    if (key < 0 || !IsAt(t, key, "(")) return false;
                    List<int[]> keyColumns = SplitList(t, key, Closing(t, key));
                    return keyColumns.Count == 1
                        && string.Equals(Tokenize(Join(t, keyColumns[0][0], keyColumns[0][1]))[0].Name, counterColumn, StringComparison.OrdinalIgnoreCase);
                });
            }
            return Join(tokens, 0, open) + " (" + string.Join(", ", definitions.ToArray()) + ")" + Join(tokens, close + 1, tokens.Count);
        }

        /// <summary>
        /// One column of CREATE TABLE / ALTER TABLE in Jet's words -> SQLite's: COUNTER becomes SQLite's
        /// auto-increment key, MEMO a long text, and text columns compare without case as in Jet.
        /// </summary>
        private static string TranslateColumnDefinition(List<Token> tokens, int start, int end, ref string counterColumn)
        {
            int name = start;
            while (name < end && tokens[name].Kind == TokenKind.Space) name++;
            if (name >= end)
            {
                return "";
            }
            foreach (string word in new[] { "CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK" })
            {
                if (tokens[name].Is(word)) return Join(tokens, start, end);
            }

            // The type: the words (and their bracket) up to the first constraint.
            int typeStart = Next(tokens, name);
            int typeEnd = typeStart;
            while (typeEnd < end && Array.FindIndex(ColumnConstraintWords, w => tokens[typeEnd].Is(w)) < 0)
            {
                typeEnd = tokens[typeEnd].Is("(") ? Closing(tokens, typeEnd) + 1 : typeEnd + 1;
            }
            string type = Join(tokens, typeStart, typeEnd);
            string rest = Join(tokens, typeEnd, end);
            string typeUpper = " " + type.ToUpperInvariant().Replace("(", " (") + " ";

            if (typeUpper.Contains(" COUNTER ") || typeUpper.Contains(" AUTOINCREMENT ") || typeUpper.Contains(" IDENTITY "))
            {
                counterColumn = tokens[name].Name;
                // In this stub a COUNTER, AUTOINCREMENT or IDENTITY column always becomes the
                // table's primary key. Any PRIMARY KEY written on it is removed so it is not
                // declared twice. In Jet an AutoNumber column does not have to be the key.
                type = "INTEGER PRIMARY KEY AUTOINCREMENT";
                List<Token> restTokens = Tokenize(rest);
                int primary = restTokens.FindIndex(t => t.Is("PRIMARY"));
                if (primary >= 0)
                {
                    int removeFrom = primary;
                    int constraint = restTokens.FindLastIndex(primary, t => t.Is("CONSTRAINT"));
                    if (constraint >= 0 && Next(restTokens, Next(restTokens, constraint)) == primary) removeFrom = constraint;
                    restTokens.RemoveRange(removeFrom, Next(restTokens, primary) + 1 - removeFrom);
                }
                rest = Join(restTokens, 0, restTokens.Count);
            }
            else if (typeUpper.StartsWith(" MEMO ") || typeUpper.StartsWith(" NOTE ") || typeUpper.StartsWith(" LONGCHAR ")
                || typeUpper.StartsWith(" HYPERLINK "))
            {
                type = "LONGTEXT";
            }

            // Text columns get COLLATE NOCASE unless a collation is already given, so comparisons
            // and keys ignore case as in Jet. The check goes by the type mapping JetType gives for
            // the translated type name.
            if (JetType.FromDeclaredType(type).OleDbType == OleDbType.WChar && rest.IndexOf("COLLATE", StringComparison.OrdinalIgnoreCase) < 0)
            {
                rest = (rest + " COLLATE NOCASE").Trim();
            }
            return (tokens[name].Text + " " + type + " " + rest).Trim();
        }

        /// <summary>
        /// ALTER TABLE T ADD [COLUMN] c type ... and ALTER TABLE T ALTER [COLUMN] c [type] [SET DEFAULT v | DROP DEFAULT].
        /// SQLite cannot alter a column: the table is built anew with the changed column and its rows copied.
        /// </summary>
        private static string TranslateAlterTable(List<Token> tokens, int table, OleDbConnection connection)
        {
            int name = Next(tokens, table);
            int action = Next(tokens, name);
            int column = Next(tokens, action);
            if (IsAt(tokens, column, "COLUMN"))
            {
                column = Next(tokens, column);
            }
            string counterColumn = null;
            if (IsAt(tokens, action, "ADD") && !IsAt(tokens, column, "CONSTRAINT"))
            {
                return Join(tokens, 0, action) + " ADD COLUMN " + TranslateColumnDefinition(tokens, column, tokens.Count, ref counterColumn);
            }
            if (!IsAt(tokens, action, "ALTER") || column >= tokens.Count)
            {
                return Join(tokens, 0, tokens.Count);
            }

            // What the statement changes.
            int typeEnd = Next(tokens, column);
            while (typeEnd < tokens.Count && !tokens[typeEnd].Is("SET") && !tokens[typeEnd].Is("DROP")) typeEnd++;
            string newType = Join(tokens, Next(tokens, column), typeEnd);
            string newDefault = null;
            bool changesDefault = typeEnd < tokens.Count;
            if (IsAt(tokens, typeEnd, "SET"))
            {
                int value = Next(tokens, Next(tokens, typeEnd));
                if (!IsAt(tokens, Next(tokens, typeEnd), "DEFAULT") || value >= tokens.Count)
                {
                    throw new OleDbException("Syntax error in ALTER TABLE statement.", null);
                }
                newDefault = Join(tokens, value, tokens.Count);
            }

            string tableName = tokens[name].Name;
            List<object[]> found = connection.ReadRows(
                "SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE", tableName);
            if (found.Count == 0)
            {
                throw new OleDbException("The Microsoft Jet database engine cannot find the input table or query '" + tableName + "'.", null);
            }
            tableName = (string)found[0][0];
            List<Token> create = Tokenize((string)found[0][1]);
            int open = create.FindIndex(t => t.Is("("));
            int close = Closing(create, open);
            List<string> definitions = new List<string>();
            bool changed = false;
            foreach (int[] part in SplitList(create, open, close))
            {
                int first = part[0];
                while (first < part[1] && create[first].Kind == TokenKind.Space) first++;
                if (first >= part[1] || !string.Equals(create[first].Name, tokens[column].Name, StringComparison.OrdinalIgnoreCase))
                {
                    definitions.Add(Join(create, part[0], part[1]));
                    continue;
                }

                // The changed column: its old definition without the default, the new type and default.
                int oldTypeEnd = Next(create, first);
                while (oldTypeEnd < part[1] && Array.FindIndex(ColumnConstraintWords, w => create[oldTypeEnd].Is(w)) < 0)
                {
                    oldTypeEnd = create[oldTypeEnd].Is("(") ? Closing(create, oldTypeEnd) + 1 : oldTypeEnd + 1;
                }
                List<Token> rest = create.GetRange(oldTypeEnd, part[1] - oldTypeEnd);
                int oldDefault = rest.FindIndex(t => t.Is("DEFAULT"));
                if (changesDefault && oldDefault >= 0)
                {
                    int value = Next(rest, oldDefault);
                    if (IsAt(rest, value, "-") || IsAt(rest, value, "+")) value = Next(rest, value);
                    int valueEnd = IsAt(rest, value, "(") ? Closing(rest, value) : value;
                    rest.RemoveRange(oldDefault, Math.Min(valueEnd + 1, rest.Count) - oldDefault);
                }
                string jetDefinition = create[first].Text + " "
                    + (newType.Length > 0 ? newType : Join(create, Next(create, first), oldTypeEnd)) + " "
                    + Join(rest, 0, rest.Count) + (newDefault != null ? " DEFAULT " + newDefault : "");
                List<Token> definition = Tokenize(jetDefinition);
                definitions.Add(TranslateColumnDefinition(definition, 0, definition.Count, ref counterColumn));
                changed = true;
            }
            if (!changed)
            {
                throw new OleDbException("Field '" + tokens[column].Name + "' doesn't exist in table '" + tableName + "'.", null);
            }

            string quoted = "\"" + tableName.Replace("\"", "\"\"") + "\"";
            string rebuilt = "\"" + (tableName + "__jet").Replace("\"", "\"\"") + "\"";
            StringBuilder steps = new StringBuilder();
            // Jet changes the column in place, while this stub builds a new table and copies the
            // rows over, matching them by column position. Only the table's indexes are created
            // again afterwards. Triggers and views on the table are not.
            steps.Append("PRAGMA legacy_alter_table = ON; ");
            steps.Append("CREATE TABLE " + rebuilt + " (" + string.Join(", ", definitions.ToArray()) + "); ");
            steps.Append("INSERT INTO " + rebuilt + " SELECT * FROM " + quoted + "; ");
            steps.Append("DROP TABLE " + quoted + "; ");
            steps.Append("ALTER TABLE " + rebuilt + " RENAME TO " + quoted + "; ");
            foreach (object[] index in connection.ReadRows(
                "SELECT sql FROM sqlite_master WHERE type = 'index' AND tbl_name = @a0 AND sql IS NOT NULL", tableName))
            {
                steps.Append((string)index[0] + "; ");
            }
            steps.Append("PRAGMA legacy_alter_table = OFF");
            return steps.ToString();
        }
    }
}
