// Part of the stand-in for the ERP's REST service: the SQL-style filter of a list call (column = < > <= >=
// <> != value, LIKE with % and _, BETWEEN .. AND .., AND, OR, parentheses) made into a test on a record, and
// the comparison of record values that filters and sorts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace NetOpenXRestService
{
    internal class Filter
    {
        private static readonly Regex Word = new Regex(@"\s*('(?:[^']|'')*'|-?[\w.]+|<=|>=|<>|!=|[=<>()])");

        public static readonly IComparer<JToken> Comparer = Comparer<JToken>.Create(Compare);

        private readonly List<string> _words = new List<string>();
        private int _next;

        public static Func<JObject, bool> Parse(string text)
        {
            var filter = new Filter();
            int at = 0;
            for (Match m = Word.Match(text); m.Success && m.Index == at; m = m.NextMatch())
            {
                filter._words.Add(m.Groups[1].Value);
                at = m.Index + m.Length;
            }
            var test = filter.Or();
            if (text.Substring(at).Trim().Length > 0 || filter._next < filter._words.Count)
                throw new FormatException("Geçersiz filtre: " + text);
            return test;
        }

        // The value of a column: a plain property of the record, else of one of its parts (e.g. FatUst).
        public static JToken Column(JObject record, string name)
        {
            var value = record.Properties().Concat(record.Properties().Select(p => p.Value).OfType<JObject>().SelectMany(o => o.Properties()))
                .FirstOrDefault(p => p.Value is JValue && p.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.Value;
            return value == null || value.Type == JTokenType.Null ? null : value;
        }

        // A literal of the filter read as the kind of value it is compared with.
        public static JToken Literal(JToken like, string text)
        {
            decimal number;
            DateTime date;
            if (IsNumber(like) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                return new JValue(number);
            if (like.Type == JTokenType.Date && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return new JValue(date);
            return new JValue(text);
        }

        public static int Compare(JToken a, JToken b)
        {
            if (a == null || b == null)
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            if (IsNumber(a) && IsNumber(b))
                return ((decimal)a).CompareTo((decimal)b);
            if (a.Type == JTokenType.Date && b.Type == JTokenType.Date)
                return ((DateTime)a).CompareTo((DateTime)b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(JToken value) => value.Type == JTokenType.Integer || value.Type == JTokenType.Float;

        private string Next()
        {
            if (_next >= _words.Count)
                throw new FormatException("Filtre eksik bitiyor.");
            return _words[_next++];
        }

        private bool Is(string word)
        {
            if (_next >= _words.Count || !_words[_next].Equals(word, StringComparison.OrdinalIgnoreCase))
                return false;
            _next++;
            return true;
        }

        private string Value()
        {
            string word = Next();
            return word.StartsWith("'") ? word.Substring(1, word.Length - 2).Replace("''", "'") : word;
        }

        private Func<JObject, bool> Or()
        {
            var test = And();
            while (Is("OR"))
            {
                var left = test;
                var right = And();
                test = r => left(r) || right(r);
            }
            return test;
        }

        private Func<JObject, bool> And()
        {
            var test = Condition();
            while (Is("AND"))
            {
                var left = test;
                var right = Condition();
                test = r => left(r) && right(r);
            }
            return test;
        }

        private Func<JObject, bool> Condition()
        {
            if (Is("("))
            {
                var inner = Or();
                if (!Is(")"))
                    throw new FormatException("Filtrede ')' eksik.");
                return inner;
            }
            string column = Next();
            if (Is("BETWEEN"))
            {
                string low = Value();
                if (!Is("AND"))
                    throw new FormatException("BETWEEN için AND eksik.");
                string high = Value();
                return r => Column(r, column) is JToken v && Compare(v, Literal(v, low)) >= 0 && Compare(v, Literal(v, high)) <= 0;
            }
            if (Is("LIKE"))
            {
                var like = new Regex("^" + Regex.Escape(Value()).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return r => Column(r, column) is JToken v && like.IsMatch(v.ToString());
            }
            string op = Next(), value = Value();
            Func<int, bool> holds;
            switch (op)
            {
                case "=": holds = c => c == 0; break;
                case "<>":
                case "!=": holds = c => c != 0; break;
                case "<": holds = c => c < 0; break;
                case ">": holds = c => c > 0; break;
                case "<=": holds = c => c <= 0; break;
                case ">=": holds = c => c >= 0; break;
                default: throw new FormatException("Geçersiz işleç: " + op);
            }
            return r => Column(r, column) is JToken v && holds(Compare(v, Literal(v, value)));
        }
    }
}
