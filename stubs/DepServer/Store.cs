// Stand-in for the DEP REST API (see Program.cs): the in-memory store that holds every plain resource.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace DepServer
{
    /// <summary>
    /// Resources kept in memory by collection name, each a JSON object with a string "id".
    /// </summary>
    public class Store
    {
        readonly Dictionary<string, List<JObject>> collections = new Dictionary<string, List<JObject>>();
        public readonly object Lock = new object();

        /// <summary>Query parameters that shape a list instead of filtering it.</summary>
        static readonly HashSet<string> NotFilters = new HashSet<string> {
            "page", "per_page", "q", "q_username", "sort", "get_count", "xml", "thumbnail", "allow_deleted",
            "get_injournals", "is_valid_only", "is_show_demo", "disable_cache", "user_include_groups_role",
            "license_allow_empty", "create", "get_status", "delete_content", "is_result", "output_type",
            "keyword", "with_products_folders", "get_cartridges" };

        public List<JObject> All(string name)
        {
            List<JObject> list;
            if (!collections.TryGetValue(name, out list))
                collections[name] = list = new List<JObject>();
            return list;
        }

        public JObject Get(string name, string id)
        {
            return All(name).FirstOrDefault(o => (string)o["id"] == id);
        }

        public JObject Find(string name, string field, string value)
        {
            return All(name).FirstOrDefault(o => Same(o[field], value));
        }

        public JObject Add(string name, JObject obj)
        {
            if (string.IsNullOrEmpty((string)obj["id"]))
                obj["id"] = Guid.NewGuid().ToString("N");
            // The SDK's objects carry an unset creationtime (0001-01-01); the store sets it.
            JToken created = obj["creationtime"];
            if (created == null || created.Type != JTokenType.Date || (DateTime)created == default(DateTime))
                obj["creationtime"] = DateTime.Now;
            All(name).Add(obj);
            return obj;
        }

        public bool Remove(string name, string id)
        {
            return All(name).RemoveAll(o => (string)o["id"] == id) > 0;
        }

        public static bool Same(JToken token, string value)
        {
            if (token == null || token.Type == JTokenType.Null) return string.IsNullOrEmpty(value);
            if (token.Type == JTokenType.Boolean) return string.Equals(token.ToString(), value, StringComparison.OrdinalIgnoreCase);
            return string.Equals(token.ToString(), value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>SQL LIKE with "%" wildcards; a value without "%" matches anywhere in the text.</summary>
        public static bool Like(string text, string pattern)
        {
            if (string.IsNullOrEmpty(pattern)) return true;
            if (text == null) return false;
            if (!pattern.Contains("%")) return text.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0;
            string regex = "^" + string.Join(".*", pattern.Split('%').Select(Regex.Escape)) + "$";
            return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// Filters by every non-empty parameter naming a field (a "1;2" value matches either), then q
        /// on the search field, sort ("-field" descends).
        /// </summary>
        public List<JObject> Filter(IEnumerable<JObject> source, NameValueCollection query, string searchField = "name", IEnumerable<string> skip = null)
        {
            var skipped = new HashSet<string>(skip ?? new string[0]);
            IEnumerable<JObject> list = source;
            foreach (string key in query.AllKeys)
            {
                if (key == null || NotFilters.Contains(key) || skipped.Contains(key)) continue;
                string value = query[key];
                if (string.IsNullOrEmpty(value)) continue;
                // A cartridge type of 0 is what the SDK sends when it asks for every type.
                if (key == "type" && value == "0") continue;
                string[] values = value.Split(';');
                list = list.Where(o => values.Any(v => Same(o[key], v)));
            }
            string q = query["q"];
            if (!string.IsNullOrEmpty(q)) list = list.Where(o => Like((string)o[searchField], q));
            string q_username = query["q_username"];
            if (!string.IsNullOrEmpty(q_username)) list = list.Where(o => Like((string)o["username"], q_username));
            string sort = query["sort"];
            if (!string.IsNullOrEmpty(sort))
            {
                bool desc = sort.StartsWith("-");
                string field = sort.TrimStart('-', '+');
                list = desc ? list.OrderByDescending(o => o[field]?.ToString()) : list.OrderBy(o => o[field]?.ToString());
            }
            return list.ToList();
        }

        /// <summary>One page of the list; page 0 and 1 both give the first one, per_page 0 gives all.</summary>
        public static List<JObject> Page(List<JObject> list, NameValueCollection query)
        {
            int page, per_page;
            int.TryParse(query["page"], out page);
            int.TryParse(query["per_page"], out per_page);
            if (per_page <= 0) return list;
            return list.Skip(Math.Max(page - 1, 0) * per_page).Take(per_page).ToList();
        }
    }
}
