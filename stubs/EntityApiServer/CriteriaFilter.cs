// Stand-in for the entity REST API server (can't be had here): applies a criteria, as the DAL
// (029) serializes it, to the stored JSON objects. It understands conditions on the entity's own
// properties and on joined aliases (Eq, Not, In, Gt/Ge/Lt/Le, Like, IsNull/IsNotNull,
// IsEmpty/IsNotEmpty, And, Or), inner and left outer joins to the folder's other entities,
// FirstResult/MaxResult and plain property projections; anything else (join conditions,
// aggregates, sub-criteria) is refused with a message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace EntityApiServer
{
    public static class CriteriaFilter
    {
        // numbers of the DAL's Operator enum
        private const int Eq = 0, Ge = 3, Gt = 5, In = 7, IsNotNull = 8, IsNotEmpty = 9, OpIsNull = 10, IsEmpty = 11,
            Le = 14, Like = 16, Lt = 17, Or = 19, And = 20, Not = 21, OpSelect = 22;
        private const int LeftOuterJoin = 2;
        // MatchMode: Anywhere, End, Exact, Start
        private const int Anywhere = 0, End = 1, Exact = 2, Start = 3;

        /// <summary>
        /// The entities (distinct, in store order) with at least one joined row that meets the conditions.
        /// </summary>
        public static List<JObject> Select(List<JObject> items, JObject criteria, Func<string, List<JObject>> entities)
        {
            string alias = (string)criteria["Alias"];
            return Page(Rows(items, criteria, entities).Select(row => row[alias]).Distinct(), criteria);
        }

        /// <summary>
        /// Whole objects, or one array of values a joined row when the criteria names projections.
        /// </summary>
        public static JArray Project(List<JObject> items, JObject criteria, Func<string, List<JObject>> entities)
        {
            var projections = (criteria["ProjectionsList"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            if (projections.Count == 0)
                return new JArray(Select(items, criteria, entities));
            foreach (var projection in projections)
            {
                if ((int)projection["Operator"] != OpSelect)
                    throw new NotSupportedException("Projection operator " + projection["Operator"] + " is not served by this stand-in");
            }
            string alias = (string)criteria["Alias"];
            return new JArray(Page(Rows(items, criteria, entities), criteria).Select(row => new JArray(projections.Select(p => Value(row, (string)p["PropertyName"], alias) ?? JValue.CreateNull()))));
        }

        private static List<T> Page<T>(IEnumerable<T> result, JObject criteria)
        {
            int first = criteria["FirstResult"] != null ? (int)criteria["FirstResult"] : -1;
            int max = criteria["MaxResult"] != null ? (int)criteria["MaxResult"] : -1;
            if (first > 0)
                result = result.Skip(first);
            if (max > 0)
                result = result.Take(max);
            return result.ToList();
        }

        /// <summary>
        /// Each entity with every combination of its joined objects (alias -> object), kept when
        /// the conditions hold.
        /// </summary>
        private static IEnumerable<Dictionary<string, JObject>> Rows(List<JObject> items, JObject criteria, Func<string, List<JObject>> entities)
        {
            string alias = (string)criteria["Alias"];
            var conditions = (criteria["Conditions"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            var joins = (criteria["Association"] as JObject ?? new JObject()).Properties().Select(p => (JObject)p.Value).ToList();
            return items.SelectMany(item => Join(new Dictionary<string, JObject> { [alias] = item }, joins, 0, alias, entities))
                .Where(row => conditions.All(c => Matches(row, c, alias))).ToList();
        }

        /// <summary>
        /// The joined entity's LeftProperty equals the owner's RightProperty; a left outer join
        /// with no match keeps the row with the alias empty.
        /// </summary>
        private static IEnumerable<Dictionary<string, JObject>> Join(Dictionary<string, JObject> row, List<JObject> joins, int index, string alias, Func<string, List<JObject>> entities)
        {
            if (index == joins.Count)
                return new[] { row };
            JObject join = joins[index];
            if (join["Condition"] != null && join["Condition"].Type != JTokenType.Null)
                throw new NotSupportedException("Join conditions are not served by this stand-in");
            string typeName = ((string)join["Type"]).Split(',')[0];
            string entity = typeName.Substring(typeName.LastIndexOf('.') + 1);
            JObject owner;
            row.TryGetValue((string)join["OwnerAlias"] ?? alias, out owner);
            var matches = owner == null ? new List<JObject>()
                : entities(entity).Where(x => !IsNull(x[(string)join["LeftProperty"]]) && !IsNull(owner[(string)join["RightProperty"]])
                    && string.Equals(Text(x[(string)join["LeftProperty"]]), Text(owner[(string)join["RightProperty"]]), StringComparison.OrdinalIgnoreCase)).ToList();
            if (matches.Count == 0 && (int)join["JoinType"] == LeftOuterJoin)
                matches.Add(null);
            return matches.SelectMany(m => Join(new Dictionary<string, JObject>(row) { [(string)join["AliasName"]] = m }, joins, index + 1, alias, entities));
        }

        private static bool Matches(Dictionary<string, JObject> item, JObject condition, string alias)
        {
            int op = (int)condition["Operator"];
            var values = condition["Values"] as JArray ?? new JArray();
            switch (op)
            {
                case And:
                    return Children(values).All(c => Matches(item, c, alias));
                case Or:
                    return Children(values).Any(c => Matches(item, c, alias));
                case Not:
                    return !Matches(item, (JObject)values[0], alias);
            }
            if (values.Any(v => v is JObject))
                throw new NotSupportedException("Conditions on projections are not served by this stand-in");
            JToken value = Value(item, (string)condition["PropertyName"], alias);
            string text = IsNull(value) ? null : Text(value);
            switch (op)
            {
                case Eq:
                    return IsNull(values[0]) ? text == null : text != null && Compare(value, values[0]) == 0;
                case In:
                    var candidates = values.Count == 1 && values[0] is JArray ? (JArray)values[0] : values;
                    return text != null && candidates.Any(v => !IsNull(v) && Compare(value, v) == 0);
                case Gt: return text != null && Compare(value, values[0]) > 0;
                case Ge: return text != null && Compare(value, values[0]) >= 0;
                case Lt: return text != null && Compare(value, values[0]) < 0;
                case Le: return text != null && Compare(value, values[0]) <= 0;
                case OpIsNull: return text == null;
                case IsNotNull: return text != null;
                case IsEmpty: return text == "";
                case IsNotEmpty: return text != null && text != "";
                case Like:
                    if (text == null) return false;
                    string pattern = (string)values[0] ?? "";
                    int mode = values.Count > 1 ? (int)values[1] : Anywhere;
                    var culture = CultureInfo.InvariantCulture.CompareInfo;
                    switch (mode)
                    {
                        case Exact: return string.Equals(text, pattern, StringComparison.OrdinalIgnoreCase);
                        case Start: return text.StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
                        case End: return text.EndsWith(pattern, StringComparison.OrdinalIgnoreCase);
                        default: return culture.IndexOf(text, pattern, CompareOptions.IgnoreCase) >= 0;
                    }
            }
            throw new NotSupportedException("Condition operator " + op + " is not served by this stand-in");
        }

        /// <summary>
        /// And/Or hold either two conditions or one list of conditions.
        /// </summary>
        private static IEnumerable<JObject> Children(JArray values)
        {
            return values.Count == 1 && values[0] is JArray ? ((JArray)values[0]).OfType<JObject>() : values.OfType<JObject>();
        }

        private static JToken Value(Dictionary<string, JObject> row, string propertyName, string alias)
        {
            if (propertyName != null && propertyName.Contains("."))
            {
                string prefix = propertyName.Substring(0, propertyName.IndexOf('.'));
                if (!row.ContainsKey(prefix))
                    throw new NotSupportedException("Alias '" + prefix + "' is not joined in this criteria");
                return row[prefix]?[propertyName.Substring(prefix.Length + 1)];
            }
            return row[alias][propertyName];
        }

        private static bool IsNull(JToken token)
        {
            return token == null || token.Type == JTokenType.Null;
        }

        private static string Text(JToken token)
        {
            return token is JValue ? Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture) : token.ToString();
        }

        /// <summary>
        /// Dates compare as dates, numbers as numbers, everything else as text without regard to case.
        /// </summary>
        private static int Compare(JToken left, JToken right)
        {
            if (left.Type == JTokenType.Date && right.Type == JTokenType.Date)
                return ((DateTime)left).ToUniversalTime().CompareTo(((DateTime)right).ToUniversalTime());
            decimal l, r;
            if (decimal.TryParse(Text(left), NumberStyles.Float, CultureInfo.InvariantCulture, out l)
                && decimal.TryParse(Text(right), NumberStyles.Float, CultureInfo.InvariantCulture, out r))
                return l.CompareTo(r);
            return string.Compare(Text(left), Text(right), StringComparison.OrdinalIgnoreCase);
        }
    }
}
