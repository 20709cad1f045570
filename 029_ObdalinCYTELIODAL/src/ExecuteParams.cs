/*
 * Records inserted keys per entity type, one set per type. Adding a key twice keeps one entry,
 * removing an absent key or type does nothing, and ContainInsertId returns false for an unknown
 * type.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.DAL
{
    public class ExecuteParams
    {

        public ExecuteParams()
        {
            InsertIds = new Dictionary<Type, HashSet<object>>();
        }

        public IDictionary<Type, HashSet<object>> InsertIds { get; set; }

        public void RemoveInsertId(Type type, object key)
        {
            if (InsertIds.ContainsKey(type))
            {
                var dump = InsertIds[type];
                if (dump != null && dump.Contains(key))
                    dump.Remove(key);
            }
        }

        /// <summary>
        /// A type seen for the first time gets a new set seeded with the key.
        /// </summary>
        public void AddInsertId(Type type, object key)
        {
            if (!InsertIds.ContainsKey(type))
            {
                InsertIds.Add(type, new HashSet<object>() { key });
            }
            else
            {
                var dump = InsertIds[type];
                if (!dump.Contains(key))
                    dump.Add(key);
            }
        }

        public bool ContainInsertId(Type type,object key)
        {
            return InsertIds.ContainsKey(type) && InsertIds[type].Contains(key);
        }

    }
}
