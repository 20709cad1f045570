/*
 * Generic base for wrappers around XmlCharacterData nodes that forwards the DOM character-data
 * operations to the node in the inherited _myXmlData field. Each member first checks for a null
 * node and either skips the call or returns a fallback value. Any exception from the underlying
 * node, such as an offset outside the data, is logged with the call's arguments and swallowed.
 * Callers therefore never see an exception and can only tell failure from a real result by the
 * fallback values.
 */
using System;
using System.Reflection;
using System.Xml;
using ObdaLin.Functions.Tools;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlNodeDataBase<T> : ObdaLinXmlNodeBase<T>, _ObdaLinXmlNodeDataBase where T : XmlCharacterData
    {
        public void AppendData(string data)
        {
            try
            {
                if (_myXmlData != null)
                {
                    _myXmlData.AppendData(data);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", MethodInfo.GetCurrentMethod().Name, 80L, data);
            }
        }

        /// <summary>
        /// Returns null when nothing is wrapped or reading fails, whereas SubstringData returns ""
        /// in the same cases.
        /// </summary>
        public string Data
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return _myXmlData.Data;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", "Data", 96L);
                    return null;
                }
            }
            set
            {
                try
                {
                    if (_myXmlData != null)
                    {
                        _myXmlData.Data = value;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", "Data", 109L);
                }
            }
        }

        /// <summary>
        /// Offsets count characters from 0; with Data "abcdef", DeleteData(0, 2) leaves "cdef". A
        /// bad offset or count is logged with both numbers and not rethrown.
        /// </summary>
        public void DeleteData(int offset, int count)
        {
            try
            {
                if (_myXmlData != null)
                {
                    _myXmlData.DeleteData(offset, count);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", MethodInfo.GetCurrentMethod().Name, 123L, offset.ToString(), count.ToString());
            }
        }

        /// <summary>
        /// With Data "abcdef", InsertData(3, "-") gives "abc-def".
        /// </summary>
        public void InsertData(int offset, string data)
        {
            try
            {
                if (_myXmlData != null)
                {
                    _myXmlData.InsertData(offset, data);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", MethodInfo.GetCurrentMethod().Name, 136L, offset.ToString(), data);
            }
        }

        /// <summary>
        /// Reports 0 both for an empty node and for no node at all, so 0 alone does not show that a
        /// node is present.
        /// </summary>
        public int Length
        {
            get
            {
                if (_myXmlData == null)
                {
                    return 0;
                }
                try
                {
                    return _myXmlData.Length;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", "Length", 152L);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Removes count characters at offset and puts data in their place; with "abcdef",
        /// ReplaceData(1, 2, "XY") gives "aXYdef".
        /// </summary>
        public void ReplaceData(int offset, int count, string data)
        {
            try
            {
                if (_myXmlData != null)
                {
                    _myXmlData.ReplaceData(offset, count, data);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", MethodInfo.GetCurrentMethod().Name, 168L, offset.ToString(), count.ToString(), data);
            }
        }

        /// <summary>
        /// With "abcdef", SubstringData(2, 3) returns "cde". It returns "" when nothing is wrapped
        /// or the call throws, which looks the same as a real empty substring.
        /// </summary>
        public string SubstringData(int offset, int count)
        {
            if (_myXmlData == null)
            {
                return "";
            }
            try
            {
                return _myXmlData.Substring(offset, count);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeDataBase.cs", MethodInfo.GetCurrentMethod().Name, 182L, offset.ToString(), count.ToString());
                return "";
            }
        }
    }
}
