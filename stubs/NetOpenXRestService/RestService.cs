// Stand-in for the ERP's REST service: checks logins against settings.json, hands out bearer tokens and keeps
// the records it is sent in memory per resource. Every answer is {"IsSuccessful", "Data", "ErrorDesc"}.
// Routes: POST api/login, POST api/logout, GET api/Companies, GET api/Query?sql= (refused: no SQL here),
// POST api/ItemSlips/Calculate, and for each resource R of Keys:
// GET api/R[?limit=&offset=&filter=&fields=&sort=&COLUMN=value], POST api/R, GET/PUT/DELETE api/R/{key}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetOpenXRestService
{
    internal class RestService
    {
        private static readonly Dictionary<string, string[]> Keys = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "ARPs", new[] { "CARI_KOD" } },
            { "Items", new[] { "Stok_Kodu" } },
            { "ItemSlips", new[] { "Tip", "BelgeNo", "CariKod" } },
            { "MixedReceiptsMain", new[] { "KasaKod", "BelgeNo", "CariKod", "IslemTarihi" } },
            { "StatementsHeader", new[] { "Seri_No", "Dekont_No" } }
        };

        private static readonly string[] ListWords = { "limit", "offset", "filter", "fields", "sort" };

        private readonly JObject _settings;
        private readonly HashSet<string> _tokens = new HashSet<string>();
        private readonly Dictionary<string, int> _counters = new Dictionary<string, int>();
        private readonly Dictionary<string, Dictionary<string, JObject>> _records = Keys.Keys.ToDictionary(
            r => r, r => new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase), StringComparer.OrdinalIgnoreCase);

        public RestService(JObject settings)
        {
            _settings = settings;
        }

        public void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string[] url = request.RawUrl.Split(new[] { '?' }, 2);
            var answer = new JObject { ["IsSuccessful"] = true, ["Data"] = null, ["ErrorDesc"] = null };
            int status = 200;
            try
            {
                string[] path = url[0].Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
                var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string[] pair in (url.Length > 1 ? url[1] : "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2)))
                    query[Unescape(pair[0])] = pair.Length > 1 ? Unescape(pair[1]) : "";
                JToken body = null;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    if (text.Trim().Length > 0)
                        body = JToken.ReadFrom(new JsonTextReader(new StringReader(text)) { FloatParseHandling = FloatParseHandling.Decimal });
                }
                answer["Data"] = Answer(request.HttpMethod, path, query, body, request.Headers["Authorization"])?.DeepClone();
            }
            catch (Exception ex) when (ex is ServiceException || ex is FormatException || ex is JsonException)
            {
                status = (ex as ServiceException)?.Status ?? 400;
                answer["IsSuccessful"] = false;
                answer["ErrorDesc"] = ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            Console.WriteLine(request.HttpMethod + " " + url[0] + " -> " + status);
        }

        private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

        private JToken Answer(string method, string[] path, Dictionary<string, string> query, JToken body, string authorization)
        {
            if (path.Length < 2 || path.Length > 3 || path[0] != "api")
                throw new ServiceException(404, "Kaynak bulunamadı.");
            string resource = path[1], key = path.Length > 2 ? path[2] : null;
            if (resource == "login" && method == "POST")
                return Login(body as JObject);
            string token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
            if (token == null || !_tokens.Contains(token))
                throw new ServiceException(401, "Oturum açılmamış.");
            if (resource == "logout" && method == "POST")
            {
                _tokens.Remove(token);
                return null;
            }
            if (resource == "Companies" && method == "GET" && key == null)
                return _settings["Companies"];
            // Every GET of api/Query fails here with status 501 and IsSuccessful false, so no SQL
            // the client sends is ever run and no rows come back, unlike the ERP service, which
            // runs the query. Only a client's error handling for Query can be exercised against
            // this listener.
            if (resource == "Query" && method == "GET" && key == null)
                throw new ServiceException(501, "Sorgu çalıştırılamadı: stand-in servis SQL çalıştırmaz.");
            if (resource == "ItemSlips" && key == "Calculate" && method == "POST")
                return Calculate(Record(body));
            Dictionary<string, JObject> records;
            if (!_records.TryGetValue(resource, out records))
                throw new ServiceException(404, "Kaynak bulunamadı.");
            switch (method + (key == null ? "" : " key"))
            {
                case "GET":
                    return List(records, query);
                case "GET key":
                    return Find(records, key);
                case "POST":
                    return Add(resource, records, Record(body));
                case "PUT key":
                    var changed = Find(records, key);
                    changed.Merge(Record(body), new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Ignore });
                    records.Remove(key);
                    records[KeyOf(resource, changed)] = changed;
                    return changed;
                case "DELETE key":
                    var removed = Find(records, key);
                    records.Remove(key);
                    return removed;
            }
            throw new ServiceException(405, "Bu işlem desteklenmiyor.");
        }

        private JToken Login(JObject login)
        {
            bool known = login != null
                && new[] { "DorlevelUser", "DorlevelPassword", "DbUser", "DbPassword" }.All(n => (string)login[n] == (string)_settings[n])
                && _settings["Companies"].Any(c => (string)c["SirketAdi"] == (string)login["DbName"]);
            if (!known)
                throw new ServiceException(401, "Kullanıcı adı veya şifre hatalı.");
            string token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            return token;
        }

        private static JObject Record(JToken body) =>
            body as JObject ?? throw new ServiceException(400, "İstek gövdesi bir JSON nesnesi olmalı.");

        private static JObject Find(Dictionary<string, JObject> records, string key)
        {
            JObject record;
            if (!records.TryGetValue(key, out record))
                throw new ServiceException(404, "Kayıt bulunamadı: " + key);
            return record;
        }

        private static string KeyOf(string resource, JObject record) => string.Join(";", Keys[resource].Select(column =>
        {
            var value = Filter.Column(record, column);
            if (value == null || value.ToString().Length == 0)
                throw new ServiceException(400, "Anahtar alanı eksik: " + column);
            return value.Type == JTokenType.Date ? ((DateTime)value).ToString("yyyy-MM-dd") : value.ToString();
        }));

        private int Next(string counter)
        {
            int last;
            _counters.TryGetValue(counter, out last);
            return _counters[counter] = last + 1;
        }

        private JObject Add(string resource, Dictionary<string, JObject> records, JObject record)
        {
            if (resource == "ItemSlips")
            {
                var header = Calculate(record)["FatUst"];
                if (string.IsNullOrEmpty((string)header["BelgeNo"]))
                {
                    string seri = (string)record["Seri"] ?? "";
                    header["BelgeNo"] = seri + Next("ItemSlips " + seri).ToString().PadLeft(15 - seri.Length, '0');
                }
            }
            if (resource == "StatementsHeader" && ((int?)record["Dekont_No"] ?? 0) == 0)
                record["Dekont_No"] = Next("StatementsHeader " + record["Seri_No"]);
            string key = KeyOf(resource, record);
            if (records.ContainsKey(key))
                throw new ServiceException(409, "Kayıt zaten var: " + key);
            return records[key] = record;
        }

        // Totals of an invoice from its lines: quantity x net price, VAT at the rate of the stock card held
        // here (0 for a stock code it does not hold), prices with or without VAT as KDV_DAHILMI says.
        private JObject Calculate(JObject slip)
        {
            var header = slip["FatUst"] as JObject ?? throw new ServiceException(400, "Fatura başlığı (FatUst) eksik.");
            bool vatIncluded = (bool?)header["KDV_DAHILMI"] ?? false;
            decimal net = 0, vat = 0;
            foreach (var line in slip["Kalems"] as JArray ?? new JArray())
            {
                decimal amount = ((decimal?)line["STra_GCMIK"] ?? 0) * ((decimal?)line["STra_NF"] ?? 0);
                JObject item;
                decimal rate = _records["Items"].TryGetValue((string)line["StokKodu"] ?? "", out item) ? (decimal?)Filter.Column(item, "KDV_Orani") ?? 0 : 0;
                decimal lineNet = vatIncluded ? amount / (1 + rate / 100) : amount;
                net += lineNet;
                vat += vatIncluded ? amount - lineNet : amount * rate / 100;
            }
            header["AraToplam"] = Math.Round(net, 2);
            header["KdvTutari"] = Math.Round(vat, 2);
            header["GenelToplam"] = Math.Round(net + vat, 2);
            return slip;
        }

        private static JArray List(Dictionary<string, JObject> records, Dictionary<string, string> query)
        {
            IEnumerable<JObject> rows = records.Values;
            foreach (var pair in query.Where(p => !ListWords.Contains(p.Key, StringComparer.OrdinalIgnoreCase)))
                rows = rows.Where(r => Filter.Column(r, pair.Key) is JToken value && Filter.Compare(value, Filter.Literal(value, pair.Value)) == 0);
            string text;
            if (query.TryGetValue("filter", out text))
                rows = rows.Where(Filter.Parse(text));
            if (query.TryGetValue("sort", out text))
            {
                IOrderedEnumerable<JObject> sorted = null;
                foreach (string[] words in text.Split(',').Select(s => s.Trim().Split(' ')))
                {
                    string column = words[0];
                    bool descending = words.Length > 1 && words[words.Length - 1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                    Func<JObject, JToken> by = r => Filter.Column(r, column);
                    sorted = sorted == null
                        ? (descending ? rows.OrderByDescending(by, Filter.Comparer) : rows.OrderBy(by, Filter.Comparer))
                        : (descending ? sorted.ThenByDescending(by, Filter.Comparer) : sorted.ThenBy(by, Filter.Comparer));
                }
                rows = sorted;
            }
            if (query.TryGetValue("offset", out text))
                rows = rows.Skip(int.Parse(text));
            if (query.TryGetValue("limit", out text))
                rows = rows.Take(int.Parse(text));
            if (query.TryGetValue("fields", out text))
            {
                var fields = new HashSet<string>(text.Split(',').Select(f => f.Trim()), StringComparer.OrdinalIgnoreCase);
                rows = rows.Select(r => Project(r, fields));
            }
            return new JArray(rows.Select(r => r.DeepClone()));
        }

        // A record cut down to the listed columns, at the top level and inside each of its parts.
        private static JObject Project(JObject record, HashSet<string> fields)
        {
            var result = new JObject();
            foreach (var property in record.Properties())
            {
                if (property.Value is JObject part)
                    result[property.Name] = new JObject(part.Properties().Where(p => fields.Contains(p.Name)).Select(p => new JProperty(p.Name, p.Value)));
                else if (fields.Contains(property.Name))
                    result[property.Name] = property.Value;
            }
            return result;
        }
    }

    internal class ServiceException : Exception
    {
        public readonly int Status;

        public ServiceException(int status, string message) : base(message)
        {
            Status = status;
        }
    }
}
