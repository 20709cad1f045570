/*
 * Stores string name/value pairs in a dictionary created on the first ADD and looks values up by
 * name.
 */
using System.Collections.Generic;



namespace SolnoMex.Classes.SQL
{
public class VariablesSQL
{
    private Dictionary<string, string> m_colVariables = null;
    public void ADD(string strindex, string strValue)
    {
        if (m_colVariables == null)
        {
            m_colVariables = new Dictionary<string, string>();
        }

        // Throws on a duplicate or null name.
        m_colVariables.Add(strindex, strValue);
    }

    public string GetVariablesSQL(string value)
    {
        string result;
        if (m_colVariables == null)
        {
            return null;
        }
        // A missing name leaves result null.
        m_colVariables.TryGetValue(value, out result);
        return result;
    }
}
}
