// Stands in for Microsoft SQL Server: rewrites the few T-SQL forms the add-in's SQL builders send that SQLite lacks.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// Only two rewrites, both needed by AcctSQLBuilderKDK3 / AcctSQLBuilderUFU8:
    ///  1. `+` with a string literal on either side becomes `||` (text concatenation),
    ///     e.g. `d.FNumber + '%'`, `'1001' + '%'`, `a.FName + '-'  + b.FName`.
    ///  2. `Convert(varchar(n), x)` (also nvarchar/char/nchar) becomes `CAST(x AS TEXT)`.
    /// Everything else goes to SQLite as sent: it already reads [bracketed] names, `!=`, `<>`,
    /// `a. b` with a space after the dot, SELECT without FROM and 03 as a number.
    /// One check the other way: FindUngroupedColumn finds what SQL Server refuses but SQLite runs.
    /// </summary>
    internal static class SqlRewriter
    {
        private enum Kind
        {
            Space,
            Comment,
            Text,
            Word,
            Number,
            Quoted,
            Symbol
        }

        private sealed class Token
        {
            public readonly Kind Kind;
            public string Value;

            public Token(Kind kind, string value)
            {
                Kind = kind;
                Value = value;
            }
        }

        /// <summary>
        /// Only `+` next to a literal and character Convert change, so `a.FName + b.FName` with no
        /// literal beside it stays addition in SQLite, which reads non-numeric text as 0, where SQL
        /// Server would concatenate.
        /// </summary>
        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql))
            {
                return sql ?? "";
            }
            List<Token> tokens = RewriteConvert(Tokenize(sql));
            RewritePlus(tokens);
            StringBuilder text = new StringBuilder(sql.Length + 16);
            foreach (Token token in tokens)
            {
                text.Append(token.Value);
            }
            return text.ToString();
        }

        private static readonly string[] Aggregates = { "SUM", "MAX", "MIN", "COUNT", "AVG" };

        private static readonly string[] Keywords =
        {
            "CASE", "WHEN", "THEN", "ELSE", "END", "AND", "OR", "NOT", "NULL", "IS", "IN", "LIKE",
            "BETWEEN", "DISTINCT", "ALL", "TOP", "EXISTS", "ESCAPE", "COLLATE"
        };

        /// <summary>
        /// SQL Server refuses (error 8120) a SELECT with aggregates, no GROUP BY and a column outside
        /// any aggregate, e.g. `SELECT a.FNumber, SUM(x) AS QM FROM ... WHERE a.FNumber IN (...)`;
        /// SQLite runs it and returns one row with an arbitrary code. Returns that column, or null.
        /// </summary>
        public static string FindUngroupedColumn(string sql)
        {
            List<Token> tokens = new List<Token>();
            foreach (Token token in Tokenize(sql ?? ""))
            {
                if (token.Kind != Kind.Space && token.Kind != Kind.Comment)
                {
                    tokens.Add(token);
                }
            }
            int[] depth = new int[tokens.Count + 1];
            int level = 0;
            for (int i = 0; i < tokens.Count; i++)
            {
                if (IsSymbol(tokens[i], ")"))
                {
                    level--;
                }
                depth[i] = level;
                if (IsSymbol(tokens[i], "("))
                {
                    level++;
                }
            }

            for (int i = 0; i < tokens.Count; i++)
            {
                if (!IsWord(tokens[i], "select"))
                {
                    continue;
                }
                int d = depth[i];
                int listEnd = i + 1;
                while (listEnd < tokens.Count && depth[listEnd] >= d && !(depth[listEnd] == d && EndsSelectList(tokens[listEnd])))
                {
                    listEnd++;
                }
                bool grouped = false;
                for (int k = listEnd; k < tokens.Count && depth[k] >= d; k++)
                {
                    if (depth[k] == d && (IsSymbol(tokens[k], ";") || IsWord(tokens[k], "union")
                        || IsWord(tokens[k], "except") || IsWord(tokens[k], "intersect")))
                    {
                        break;
                    }
                    if (depth[k] == d && IsWord(tokens[k], "group"))
                    {
                        grouped = true;
                        break;
                    }
                }
                if (grouped)
                {
                    continue;
                }

                bool aggregate = false;
                string bare = null;
                int itemStart = i + 1;
                for (int k = i + 1; k <= listEnd; k++)
                {
                    if (k == listEnd || (depth[k] == d && IsSymbol(tokens[k], ",")))
                    {
                        ScanItem(tokens, itemStart, k, ref aggregate, ref bare);
                        itemStart = k + 1;
                    }
                }
                if (aggregate && bare != null)
                {
                    return bare;
                }
            }
            return null;
        }

        private static bool EndsSelectList(Token token)
        {
            return IsSymbol(token, ";") || IsWord(token, "from") || IsWord(token, "where") || IsWord(token, "group")
                || IsWord(token, "having") || IsWord(token, "order") || IsWord(token, "union")
                || IsWord(token, "except") || IsWord(token, "intersect");
        }

        // One select-list item, tokens[start..end): notes aggregate calls and the first column outside them.
        private static void ScanItem(List<Token> tokens, int start, int end, ref bool aggregate, ref string bare)
        {
            if (end - start == 1 && IsSymbol(tokens[start], "*"))
            {
                if (bare == null)
                {
                    bare = "*";
                }
                return;
            }
            for (int k = start; k < end; k++)
            {
                Token token = tokens[k];
                bool call = k + 1 < end && IsSymbol(tokens[k + 1], "(");
                if (IsSymbol(token, "(") && k + 1 < end && IsWord(tokens[k + 1], "select"))
                {
                    // A scalar subquery is checked as a SELECT of its own.
                    k = MatchingClose(tokens, k);
                    if (k < 0 || k >= end)
                    {
                        return;
                    }
                    continue;
                }
                if (token.Kind == Kind.Word && call && IsOneOf(token, Aggregates))
                {
                    int close = MatchingClose(tokens, k + 1);
                    if (close < 0 || close >= end)
                    {
                        return;
                    }
                    if (close + 1 < end && IsWord(tokens[close + 1], "over"))
                    {
                        // A window function, not an aggregate.
                        k = close;
                        continue;
                    }
                    aggregate = true;
                    k = close;
                    continue;
                }
                if (IsWord(token, "as"))
                {
                    k++;
                    continue;
                }
                if ((token.Kind != Kind.Word && token.Kind != Kind.Quoted) || call || IsOneOf(token, Keywords))
                {
                    continue;
                }
                if (k == end - 1 && k > start && EndsOperand(tokens[k - 1]))
                {
                    // An alias written without AS.
                    continue;
                }
                string column = token.Value;
                while (k + 2 < end && IsSymbol(tokens[k + 1], ".")
                    && (tokens[k + 2].Kind == Kind.Word || tokens[k + 2].Kind == Kind.Quoted))
                {
                    column = column + "." + tokens[k + 2].Value;
                    k += 2;
                }
                if (bare == null)
                {
                    bare = column;
                }
            }
        }

        private static bool EndsOperand(Token token)
        {
            return token.Kind == Kind.Text || token.Kind == Kind.Number || token.Kind == Kind.Quoted
                || (token.Kind == Kind.Word && !IsOneOf(token, Keywords)) || IsSymbol(token, ")");
        }

        private static bool IsOneOf(Token token, string[] words)
        {
            foreach (string word in words)
            {
                if (IsWord(token, word))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsSymbol(Token token, string symbol)
        {
            return token.Kind == Kind.Symbol && token.Value == symbol;
        }

        private static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int start = i;
                Kind kind;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                    {
                        i++;
                    }
                    kind = Kind.Space;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    while (i < sql.Length && sql[i] != '\n')
                    {
                        i++;
                    }
                    kind = Kind.Comment;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    kind = Kind.Comment;
                }
                else if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    i++;
                    while (i < sql.Length)
                    {
                        if (sql[i] == close)
                        {
                            // A doubled closing character is an escaped one.
                            if (i + 1 < sql.Length && sql[i + 1] == close)
                            {
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        i++;
                    }
                    kind = c == '\'' ? Kind.Text : Kind.Quoted;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < sql.Length && char.IsDigit(sql[i + 1])))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }
                    kind = Kind.Number;
                }
                else if (IsWordChar(c))
                {
                    while (i < sql.Length && (IsWordChar(sql[i]) || char.IsDigit(sql[i]) || sql[i] == '$'))
                    {
                        i++;
                    }
                    kind = Kind.Word;
                }
                else
                {
                    i++;
                    kind = Kind.Symbol;
                }
                tokens.Add(new Token(kind, sql.Substring(start, i - start)));
            }
            return tokens;
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c > 127;
        }

        private static List<Token> RewriteConvert(List<Token> tokens)
        {
            List<Token> output = new List<Token>(tokens.Count);
            for (int i = 0; i < tokens.Count; i++)
            {
                int end;
                int start;
                if (MatchConvert(tokens, i, out start, out end))
                {
                    // The target length is dropped: SQL Server's Convert(varchar(3), 'abcdef')
                    // gives 'abc', but CAST('abcdef' AS TEXT) keeps all six characters; a style
                    // argument such as `, 120` ends up inside the CAST, which SQLite cannot parse.
                    output.Add(new Token(Kind.Word, "CAST("));
                    output.AddRange(RewriteConvert(tokens.GetRange(start, end - start)));
                    output.Add(new Token(Kind.Word, " AS TEXT)"));
                    i = end;
                    continue;
                }
                output.Add(tokens[i]);
            }
            return output;
        }

        // Matches `Convert ( varchar [ ( n ) ] , expr )` at i: expr is tokens[start..end), tokens[end] the closing ")".
        private static bool MatchConvert(List<Token> tokens, int i, out int start, out int end)
        {
            start = -1;
            end = -1;
            // Convert to any other type, such as int or datetime, is left as written, and SQLite
            // has no Convert function.
            if (tokens[i].Kind != Kind.Word || !IsWord(tokens[i], "convert"))
            {
                return false;
            }
            int open = Next(tokens, i + 1);
            if (open < 0 || tokens[open].Value != "(")
            {
                return false;
            }
            int type = Next(tokens, open + 1);
            if (type < 0 || !(IsWord(tokens[type], "varchar") || IsWord(tokens[type], "nvarchar")
                || IsWord(tokens[type], "char") || IsWord(tokens[type], "nchar")))
            {
                return false;
            }
            int comma = Next(tokens, type + 1);
            if (comma >= 0 && tokens[comma].Value == "(")
            {
                int close = MatchingClose(tokens, comma);
                comma = close < 0 ? -1 : Next(tokens, close + 1);
            }
            if (comma < 0 || tokens[comma].Value != ",")
            {
                return false;
            }
            int last = MatchingClose(tokens, open);
            if (last < 0)
            {
                return false;
            }
            start = Next(tokens, comma + 1);
            end = last;
            return start >= 0 && start < end;
        }

        private static void RewritePlus(List<Token> tokens)
        {
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i].Kind != Kind.Symbol || tokens[i].Value != "+")
                {
                    continue;
                }
                int before = Previous(tokens, i - 1);
                int after = Next(tokens, i + 1);
                // `1 + '2'` becomes `1 || '2'`, which gives '12', where SQL Server converts '2' to
                // int and returns 3; in `a + b + '-'` only the second `+` changes, since the first
                // has no literal beside it.
                if ((before >= 0 && tokens[before].Kind == Kind.Text) || (after >= 0 && tokens[after].Kind == Kind.Text))
                {
                    tokens[i].Value = "||";
                }
            }
        }

        private static int MatchingClose(List<Token> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                if (tokens[i].Kind != Kind.Symbol)
                {
                    continue;
                }
                if (tokens[i].Value == "(")
                {
                    depth++;
                }
                else if (tokens[i].Value == ")")
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        private static bool IsWord(Token token, string word)
        {
            return token.Kind == Kind.Word && string.Equals(token.Value, word, StringComparison.OrdinalIgnoreCase);
        }

        private static int Next(List<Token> tokens, int i)
        {
            for (; i < tokens.Count; i++)
            {
                if (tokens[i].Kind != Kind.Space && tokens[i].Kind != Kind.Comment)
                {
                    return i;
                }
            }
            return -1;
        }

        private static int Previous(List<Token> tokens, int i)
        {
            for (; i >= 0; i--)
            {
                if (tokens[i].Kind != Kind.Space && tokens[i].Kind != Kind.Comment)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
