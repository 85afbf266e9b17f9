// Stand-in for the ERP company database behind NetOpenX50 (a SQL Server database that can't be had here).
// It keeps, in memory, the rows that the stand-in's posting objects write, and answers the small subset
// of SQL that the add-on sends through NetRS: SELECT [TOP n] cols|* FROM t [WHERE ..], UPDATE t SET c=expr,..
// [WHERE ..] and INSERT INTO t(cols) VALUES(..), with =, <>, [NOT] IN, AND, OR, + and CONCAT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NetOpenX50
{
    public static class ErpDatabase
    {
        static readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase);
        static int keyCounter;

        public static List<Dictionary<string, object>> Rows(string table)
        {
            lock (tables)
            {
                if (!tables.TryGetValue(table, out var rows)) tables[table] = rows = new List<Dictionary<string, object>>();
                return rows;
            }
        }

        public static Dictionary<string, object> Insert(string table, params (string Column, object Value)[] values)
        {
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var v in values) row[v.Column] = v.Value;
            Rows(table).Add(row);
            return row;
        }

        public static void Clear()
        {
            lock (tables) tables.Clear();
        }

        internal static string NewKey(string prefix) => prefix + (++keyCounter).ToString("D8");

        internal static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>Runs one statement; a SELECT gives its rows, the others give null.</summary>
        public static List<Dictionary<string, object>> Execute(string sql) => new Parser(sql).Statement();

        class Parser
        {
            readonly List<string> tokens = new List<string>();
            int pos;

            public Parser(string sql)
            {
                for (int i = 0; i < sql.Length;)
                {
                    char c = sql[i];
                    if (char.IsWhiteSpace(c)) { i++; continue; }
                    if (c == '\'')
                    {
                        var sb = new StringBuilder("'");
                        for (i++; i < sql.Length; i++)
                        {
                            if (sql[i] == '\'' && i + 1 < sql.Length && sql[i + 1] == '\'') { sb.Append('\''); i++; }
                            else if (sql[i] == '\'') { i++; break; }
                            else sb.Append(sql[i]);
                        }
                        tokens.Add(sb.ToString());
                    }
                    else if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$' || c == '[')
                    {
                        int s = i;
                        while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || "_.$[]".IndexOf(sql[i]) >= 0)) i++;
                        tokens.Add(sql.Substring(s, i - s).Replace("[", "").Replace("]", ""));
                    }
                    else if (c == '<' && i + 1 < sql.Length && sql[i + 1] == '>') { tokens.Add("<>"); i += 2; }
                    else { tokens.Add(c.ToString()); i++; }
                }
            }

            string Peek => pos < tokens.Count ? tokens[pos] : "";
            bool Is(string word) => string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase);
            bool Accept(string word) { if (!Is(word)) return false; pos++; return true; }
            string Next() => tokens[pos++];
            void Expect(string word) { if (!Accept(word)) throw new InvalidOperationException("Beklenen: " + word + ", bulunan: " + Peek); }

            public List<Dictionary<string, object>> Statement()
            {
                if (Accept("SELECT"))
                {
                    int top = int.MaxValue;
                    if (Accept("TOP")) { bool p = Accept("("); top = int.Parse(Next()); if (p) Expect(")"); }
                    var columns = new List<string>();
                    do columns.Add(Next()); while (Accept(","));
                    Expect("FROM");
                    var rows = Rows(Next());
                    var where = Where();
                    var result = new List<Dictionary<string, object>>();
                    foreach (var row in rows.Where(r => where(r)).Take(top).ToList())
                    {
                        if (columns.Count == 1 && columns[0] == "*") { result.Add(new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase)); continue; }
                        var copy = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        foreach (var column in columns) copy[column] = row.TryGetValue(column, out var v) ? v : null;
                        result.Add(copy);
                    }
                    return result;
                }
                if (Accept("UPDATE"))
                {
                    var rows = Rows(Next());
                    Expect("SET");
                    var sets = new List<(string, Func<Dictionary<string, object>, object>)>();
                    do { var column = Next(); Expect("="); sets.Add((column, Additive())); } while (Accept(","));
                    var where = Where();
                    foreach (var row in rows.Where(r => where(r)).ToList())
                    {
                        var values = sets.Select(s => (s.Item1, s.Item2(row))).ToList();
                        foreach (var (column, value) in values) row[column] = value;
                    }
                    return null;
                }
                Expect("INSERT"); Expect("INTO");
                var table = Next();
                Expect("(");
                var names = new List<string>();
                do names.Add(Next()); while (Accept(","));
                Expect(")"); Expect("VALUES"); Expect("(");
                var exprs = new List<Func<Dictionary<string, object>, object>>();
                do exprs.Add(Additive()); while (Accept(","));
                Expect(")");
                Insert(table, names.Select((n, i) => (n, exprs[i](null))).ToArray());
                return null;
            }

            Func<Dictionary<string, object>, bool> Where()
            {
                if (!Accept("WHERE")) return r => true;
                var condition = Or();
                Accept(";");
                return condition;
            }

            Func<Dictionary<string, object>, bool> Or()
            {
                var left = And();
                while (Accept("OR")) { var l = left; var r = And(); left = row => l(row) || r(row); }
                return left;
            }

            Func<Dictionary<string, object>, bool> And()
            {
                var left = Comparison();
                while (Accept("AND")) { var l = left; var r = Comparison(); left = row => l(row) && r(row); }
                return left;
            }

            Func<Dictionary<string, object>, bool> Comparison()
            {
                if (Is("("))
                {
                    int save = pos;
                    pos++;
                    try { var inner = Or(); if (Accept(")")) return inner; } catch (InvalidOperationException) { }
                    pos = save;
                }
                var left = Additive();
                bool not = Accept("NOT");
                if (Accept("IN"))
                {
                    Expect("(");
                    var list = new List<Func<Dictionary<string, object>, object>>();
                    do list.Add(Additive()); while (Accept(","));
                    Expect(")");
                    return row => list.Any(item => Same(left(row), item(row))) != not;
                }
                if (Accept("=")) { var right = Additive(); return row => Same(left(row), right(row)); }
                Expect("<>");
                var other = Additive();
                return row => !Same(left(row), other(row));
            }

            static bool Same(object a, object b)
            {
                if (a == null || b == null) return false;
                if (!(a is string && b is string) && double.TryParse(Text(a), NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && double.TryParse(Text(b), NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) return x == y;
                return string.Equals(Text(a).TrimEnd(), Text(b).TrimEnd(), StringComparison.OrdinalIgnoreCase);
            }

            Func<Dictionary<string, object>, object> Additive()
            {
                var left = Primary();
                while (Accept("+")) { var l = left; var r = Primary(); left = row => Text(l(row)) + Text(r(row)); }
                return left;
            }

            Func<Dictionary<string, object>, object> Primary()
            {
                var token = Next();
                if (token.StartsWith("'")) { var text = token.Substring(1); return row => text; }
                if (token == "-") { object number = -double.Parse(Next(), CultureInfo.InvariantCulture); return row => number; }
                if (token == "(") { var inner = Additive(); Expect(")"); return inner; }
                if (char.IsDigit(token[0])) { object number = double.Parse(token, CultureInfo.InvariantCulture); return row => number; }
                if (string.Equals(token, "CONCAT", StringComparison.OrdinalIgnoreCase) && Accept("("))
                {
                    var parts = new List<Func<Dictionary<string, object>, object>>();
                    do parts.Add(Additive()); while (Accept(","));
                    Expect(")");
                    return row => string.Concat(parts.Select(p => Text(p(row))));
                }
                var column = token.Contains(".") ? token.Substring(token.LastIndexOf('.') + 1) : token;
                return row => row != null && row.TryGetValue(column, out var v) ? v : null;
            }
        }
    }
}
