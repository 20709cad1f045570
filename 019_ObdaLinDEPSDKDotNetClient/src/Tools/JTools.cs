using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObdaLin.DEP.SDK.DotNet.Client.Tools
{
    /// <summary>
    /// Static JSON helpers. Deserialize, Serialize and ToJObject(object) swallow every exception
    /// and return default(T), "" or null instead, so callers must test the result rather than
    /// catch.
    /// </summary>
    public class JTools
    {
        /// <summary>
        /// Null, empty or malformed input yields default(T): null for classes, 0 or false for value
        /// types, so a failed parse of an int cannot be told from a real zero.
        /// </summary>
        public static T Deserialize<T>(string str)
        {
            var result = default(T);
            if (!string.IsNullOrEmpty(str))
            {
                try
                {
                    result = JsonConvert.DeserializeObject<T>(str);
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Same contract as the string overload: a null object or a failed conversion gives
        /// default(T).
        /// </summary>
        public static T Deserialize<T>(JObject obj)
        {
            var result = default(T);
            if (obj != null)
            {
                try
                {
                    result = obj.ToObject<T>();
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Returns "" when serialization throws, for example on a reference loop. A null argument
        /// is not an error and serializes to the text "null".
        /// </summary>
        public static string Serialize(object obj)
        {
            var result = "";
            try
            {
                result = JsonConvert.SerializeObject(obj);
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Unlike the other helpers this does not catch. A duplicate key cannot occur because the
        /// object is new, but FromObject throws on a null value.
        /// </summary>
        public static JObject ToJObject(string key, object value)
        {
            JObject json = new JObject();
            json.Add(key, JToken.FromObject(value));
            return json;
        }

        /// <summary>
        /// Returns null when the value is not object-shaped, for example a primitive or an array,
        /// because FromObject throws there.
        /// </summary>
        public static JObject ToJObject(object value)
        {
            JObject json = null;
            try
            {
                json = JObject.FromObject(value);
            }
            catch { }
            return json;
        }

        /// <summary>
        /// Méthode statique permettant de récupérer une sous-branche (ou élément) de l'objet Json donné.
        /// </summary>
        /// <param name="source">Objet source</param>
        /// <param name="path">chemin séparé par des points de l'objet à récupérer.</param>
        /// <returns>Objet Json trouvé à cet endroit</returns>
        public static JArray GetArray(JObject source, string path)
        {
            JArray result = null;
            // Empty segments are dropped, so "a..b" walks the same path as "a.b". An empty path
            // gives no tokens and the method returns null.
            var tokens = path.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                if (source[tokens[i]] != null)
                {
                    // Every segment before the last must be an object. A scalar or array in the
                    // middle of the path ends the lookup with null.
                    if (i < (tokens.Length - 1))
                    {
                        if (source[tokens[i]].Type == JTokenType.Object)
                        {
                            source = (JObject)source[tokens[i]];
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        // Only the last segment may be an array. For {"a":{"b":[1]}}, the path
                        // "a.b" returns [1] and the path "a" returns null.
                        JToken token = source[tokens[i]];
                        if ((token != null) && (token.Type == JTokenType.Array))
                        {
                            result = (JArray)source[tokens[i]];
                            return result;
                        }
                        else
                            return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            return result;
        }

        /// <summary>
        /// Méthode statique permettant de récupérer une sous-branche (ou élément) de l'objet Json donné.
        /// </summary>
        /// <param name="source">Objet source</param>
        /// <param name="path">chemin séparé par des points de l'objet à récupérer.</param>
        /// <returns>Objet Json trouvé à cet endroit</returns>
        public static JObject GetObject(JObject source, string path)
        {
            // An empty path returns the source itself, because the loop does not run. Every
            // segment, including the last, must be an object.
            var tokens = path.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                if (source[tokens[i]] != null && source[tokens[i]].Type == JTokenType.Object)
                {
                    source = (JObject)source[tokens[i]];
                }
                else
                {
                    return null;
                }
            }
            return source;
        }

        /// <summary>
        /// Splits off the last segment as the key. "a.b.c" becomes path "a.b" and key "c", and the
        /// array is merged under that key without clearing its siblings (replace is false).
        /// </summary>
        public static void SetObject(JObject source, string path, JArray array)
        {
            // A null or empty path is ignored here, whereas the JObject overload would throw on
            // null.
            if (string.IsNullOrEmpty(path))
                return;
            var key = path;
            var index = path.LastIndexOf('.');
            if (index > -1)
            {
                key = path.Substring(index + 1, path.Length - (index + 1));
                path = path.Substring(0, index);
            }
            else
                path = "";

            var tmp = new JObject();
            tmp.Add(key, array);
            SetObject(source, path, tmp, false);
            GetObject(source, path)[key] = array;
        }

        /// <summary>
        /// Mise à jour en profondeur d'un objet Json avec les valeurs ajoutées à son emplacement.
        /// </summary>
        /// <param name="source">Objet source (JObject).</param>
        /// <param name="path">Emplacement des valeurs à ajouter (séparés par des points).</param>
        /// <param name="data">Objet Json contenant les valeurs à ajouter / mettre à jour.</param>
        /// <param name="replace">Remplacer les valeurs existantes ?</param>
        public static void SetObject(JObject source, string path, JObject data, bool replace = true)
        {
            // Walks the path and creates missing levels. A null value is replaced by a new object,
            // and any other non-object value is overwritten with an empty object, so existing data
            // on the path is lost.
            var tokens = path.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                if (source[tokens[i]] != null)
                {
                    switch (source[tokens[i]].Type)
                    {
                        case JTokenType.Object:
                            source = (JObject)source[tokens[i]];
                            continue;
                        case JTokenType.Null:
                            source = (JObject)SetToken(source, tokens[i], new JObject());
                            continue;
                        default:
                            source[tokens[i]] = new JObject();
                            source = (JObject)source[tokens[i]];
                            break;
                    }

                }
                else
                {
                    source = (JObject)SetToken(source, tokens[i], new JObject());
                }
            }
            // When replace is true the target level is emptied first, so keys that are absent from
            // data are removed. Otherwise they are kept and only matching keys change.
            if (replace)
                source.RemoveAll();
            UpdateObject(source, data);
        }

        /// <summary>
        /// Mise à jour en profondeur d'un objet Json avec les valeurs données.
        /// </summary>
        /// <param name="source">Objet source</param>
        /// <param name="data">Objet contenant les valeurs à mettre à jour</param>
        public static void UpdateObject(JObject source, JObject data)
        {
            // A null source is ignored and a null data changes nothing.
            if (source == null)
                return;
            if (data != null)
            {
                foreach (var item in data)
                {
                    var key = item.Key;
                    var value = item.Value;
                    SetToken(source, key, value);
                }
            }
        }

        /// <summary>
        /// Adds a missing key, fills a null slot, or swaps an object in place. An existing scalar
        /// or array is left unchanged, yet value is still returned as if it had been set.
        /// </summary>
        public static JToken SetToken(JObject source, string key, JToken value)
        {
            // Absent keys are added. Keys that are present are only overwritten when they hold
            // null or an object.
            if (source[key] != null)
            {
                if (source[key].Type == JTokenType.Null)
                    source[key] = value;
                else if (source[key].Type == JTokenType.Object)
                    ((JObject)source[key]).Replace(value);
            }
            else
            {
                source.Add(key, value);
            }
            return value;
        }


        /// <summary>
        /// Ajoute une entrée à un objet Json.
        /// </summary>
        /// <param name="obj">Objet Json</param>
        /// <param name="key">Chaine clé</param>
        /// <param name="value">Objet valeur</param>
        /// <returns>Retourne l'objet mise à jour. Si l'objet est nul, alors il sera créé puis complété.</returns>
        public static JObject SetValue(JObject obj, string key, JToken  value)
        {
            // A null object creates a new one, so callers must use the return value.
            if (obj == null)
                return ToJObject(key, value);

            // This also treats a present JSON null as missing. Add then throws, because the key
            // already exists.
            if (obj[key] == null)
            {
                obj.Add(key, value);
            }
            else
            {
                obj[key] = value;
            }
            return obj;
        }

        /// <summary>
        /// Indique si une clé existe dans un objet Json.
        /// </summary>
        /// <param name="obj">Objet Json</param>
        /// <param name="field">Chaine clé</param>
        /// <returns>Vrai si la clé existe</returns>
        public static bool IsValue(JObject obj, string field)
        {
            JToken value = null;
            // True even when the stored value is a JSON null. Key matching is case-sensitive.
            if ((obj != null) && obj.TryGetValue(field, out value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lit une valeur d'un objet Json.
        /// </summary>
        /// <param name="obj">Objet Json</param>
        /// <param name="field">Chaine clé</param>
        /// <param name="defaut">Optionnel, valeur de retour si la clé n'existe pas.</param>
        /// <returns>Valeur de retour</returns>
        public static string GetValue(JObject obj, string field, string defaut = "")
        {
            JToken value = null;
            if ((obj != null) && obj.TryGetValue(field, out value))
            {
                // ToString on an object or array returns indented JSON, not a scalar. A JSON null
                // returns "" and not defaut.
                return value.ToString();
            }
            return defaut;
        }
    

        /// <summary>
        /// Finds a value by its key, or by a dotted path through nested objects when no key of
        /// that exact name exists ("a.b.c" reads source["a"]["b"]["c"]).
        /// </summary>
        protected static JToken GetToken(JObject source, string path)
        {
            if (source == null || string.IsNullOrEmpty(path))
                return null;
            JToken token;
            if (source.TryGetValue(path, out token))
                return token;
            token = source;
            var tokens = path.Split(new char[] { '.' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                if (token == null || token.Type != JTokenType.Object)
                    return null;
                token = token[tokens[i]];
            }
            return token;
        }

        /// <summary>
        /// Lit une valeur texte à l'emplacement donné (clé ou chemin séparé par des points).
        /// </summary>
        /// <returns>defaut si la valeur est absente, nulle ou n'est pas une valeur simple</returns>
        public static string GetString(JObject source, string path, string defaut = "")
        {
            JToken token = GetToken(source, path);
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Object || token.Type == JTokenType.Array)
                return defaut;
            return token.ToString();
        }

        /// <summary>
        /// Lit une valeur booléenne à l'emplacement donné (clé ou chemin séparé par des points).
        /// </summary>
        /// <returns>defaut si la valeur est absente ou ne se convertit pas</returns>
        public static bool GetBool(JObject source, string path, bool defaut = false)
        {
            JToken token = GetToken(source, path);
            if (token == null || token.Type == JTokenType.Null)
                return defaut;
            if (token.Type == JTokenType.Boolean)
                return token.Value<bool>();
            bool value;
            if (bool.TryParse(token.ToString(), out value))
                return value;
            return defaut;
        }

        /// <summary>
        /// Lit un tableau à l'emplacement donné (clé ou chemin séparé par des points).
        /// </summary>
        /// <returns>une liste vide si le tableau est absent ou ne se convertit pas</returns>
        public static System.Collections.Generic.List<T> GetList<T>(JObject source, string path)
        {
            var list = new System.Collections.Generic.List<T>();
            JToken token = GetToken(source, path);
            if (token != null && token.Type == JTokenType.Array)
            {
                try
                {
                    list = token.ToObject<System.Collections.Generic.List<T>>();
                }
                catch { }
            }
            return list;
        }
    }
}
