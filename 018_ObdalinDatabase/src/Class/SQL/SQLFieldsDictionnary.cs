/*
 * Wraps a string-keyed dictionary of SQLFields and caches a list of its keys, sorted by the
 * integer that comes before "###" in each key. Add, Remove and Clear empty the cache, and
 * GetFieldsKey rebuilds it whenever its count differs from the dictionary's count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.Database.Class.SQL
{
    class SQLFieldsDictionnary
    {
        private Dictionary<string, SQLFields> _Fields;
        public SQLFieldsDictionnary() {
            _Fields = new Dictionary<string, SQLFields>();   
            _fieldskeySorted = new List<string>();
        }

        public SQLFields this[string key]
        {
            get { return _Fields[key]; }
            // Assigning a new key here does not clear the cache, but the count check in
            // GetFieldsKey still forces a rebuild.
            set { _Fields[key] = value; }
        }

        public Dictionary<string, SQLFields> Fields
        {
            get { return _Fields; }
        }

        public bool ContainsKey(string the_key)
        {
            return _Fields.ContainsKey(the_key);
        }

        public void Add(String the_key, SQLFields _fields)
        {
            this._fieldskeySorted.Clear();
            _Fields.Add(the_key, _fields);
        }

        public void Remove(String the_key)
        {
            this._fieldskeySorted.Clear();
            _Fields.Remove(the_key);
        }

        public void Clear()
        {
            if (_Fields != null)
            {
                _Fields.Clear();
            }
            if (_fieldskeySorted != null)
            {
                _fieldskeySorted.Clear();
            }
        }

        public string GetLastKey()
        {
            // Returns the last key in dictionary enumeration order, not in the numeric sort order,
            // and throws on an empty dictionary.
            return _Fields.Keys.Last<string>();
        }
        public string GetFirstKey(string recNoToFind)
        {
            // Returns the first key, in enumeration order, that starts with the given text, and
            // throws InvalidOperationException when no key does.
            return _Fields.Keys.First<string>(x => x.StartsWith(recNoToFind.ToString()));
        }
        public int Count()
        {
            if (_Fields == null) return 0;
            return _Fields.Count();
        }
        public SQLFields[] valuesToArray()
        {
            return _Fields.Values.ToArray();
        }


        List<string> _fieldskeySorted;
        public List<string> GetFieldsKey()
        {
            if (_Fields == null || _Fields.Count() < 1)
            {
                return new List<string>();
            }
            if (_fieldskeySorted == null)
            {
                _fieldskeySorted = new List<string>();
            }
            // Rebuilds only when the counts differ; replacing the value under an existing key
            // leaves the cached order valid.
            if (!(_fieldskeySorted.Count== _Fields.Count))
            {
                if (_fieldskeySorted.Count > 0)
                {
                    _fieldskeySorted.Clear();
                }
                for (int i = 0; i < _Fields.Count(); i++)
                {
                    _fieldskeySorted.Add(_Fields.Keys.ToArray()[i]);

                }
                _fieldskeySorted.Sort((x, y) =>
                {
                    //fonction de comparaison qui prend un index et le compare à une clé https://msdn.microsoft.com/fr-fr/library/system.array.sort(v=vs.80).aspx
                    int index_x = Convert.ToInt32(x.Substring(0, x.IndexOf("###")));
                    // Keys are ordered numerically by their prefix, so "10###A" comes after
                    // "2###B". A key without "###", or with a prefix that is not an integer, makes
                    // the sort throw.
                    int index_y = Convert.ToInt32(y.Substring(0, y.IndexOf("###")));
                    if (index_x == index_y)
                    {
                        return 0;
                    }
                    if (index_x < index_y)
                    {
                        return -1;
                    }
                    return 1;
                    
                });
            }
            return _fieldskeySorted;
        }

    }
}
