/*
 * Wraps a list of objects with index access that returns null, or does nothing, when the index is
 * past the end, and with a search that returns its matches in a new List.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace NorlaLio
{
    public class List
    {
        public List<object> Value = new List<object>();
        public List()
        {
 
        }

        public void AddValue(object poValue)
        {
            Value.Add(poValue);
        }
        public object GetValue(int piIndex)
        {
            // Only the upper bound is checked; a negative index reaches the list indexer.
            if (piIndex < Value.Count)
            {
                return Value[piIndex];
            }
            else
            {
                return null;
            }
 
        }

        public void RemoveValueAt(int piIndex)
        {
            if (piIndex < Value.Count)
            {
                Value.RemoveAt(piIndex);
            }
        }

        public void RemoveValue(object poValue)
        {
            Value.Remove(poValue);
        }

        public int Size()
        {
            return Value.Count;
        }

        public List SearchAllValue(object poValue)
        {
            List vList = new List();
            // object.Equals matches null with null and compares boxed values by value, so 5
            // matches 5; the result gets a list of its own.
            vList.Value = Value.FindAll(delegate(object oVal) { return object.Equals(oVal, poValue); });
            return vList;
        }
    }
}
