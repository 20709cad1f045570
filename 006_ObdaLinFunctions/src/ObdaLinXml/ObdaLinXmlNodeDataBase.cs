/*
 * Generic wrapper that forwards text editing to a wrapped XmlCharacterData node such as XmlText,
 * so derived wrappers only supply the concrete node type. Every member first checks the inherited
 * _myXmlData and, when no node is set, does nothing or returns null, 0 or an empty string.
 * Exceptions from the underlying calls, such as an offset past the end of the text, are logged
 * with the argument values and replaced by the same defaults, so callers never see them.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// T is limited to XmlCharacterData so that AppendData, Data, Length and the offset-based edits
    /// resolve directly on the wrapped node.
    /// </summary>
    public class ObdaLinXmlNodeDataBase<T> : ObdaLinXmlNodeBase<T>, _ObdaLinXmlNodeDataBase where T : XmlCharacterData
    {
        public void AppendData(string data)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    this._myXmlData.AppendData(data);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, data);
                }
            }
        }

        /// <summary>
        /// Reading gives null when no node is set; assigning while no node is set is ignored
        /// without logging.
        /// </summary>
        public string Data
        {
            get
            {
                if (this._myXmlData != null)
                {
                    try
                    {
                        return this._myXmlData.Data;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex, this._xmlLoaded);
                        return null;
                    }
                }
                return null;
            }
            set
            {
                if (this._myXmlData != null)
                {
                    try
                    {
                        this._myXmlData.Data = value;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex, this._xmlLoaded);
                    }
                }
            }
        }

        /// <summary>
        /// Removes count characters starting at offset; on the text "abcdef", DeleteData(0, 2)
        /// leaves "cdef".
        /// </summary>
        public void DeleteData(int offset, int count)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    this._myXmlData.DeleteData(offset, count);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, offset.ToString(), count.ToString());
                }
            }
        }

        /// <summary>
        /// Inserts data before the character at offset; on "abcdef", InsertData(3, "XY") gives
        /// "abcXYdef".
        /// </summary>
        public void InsertData(int offset, string data)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    this._myXmlData.InsertData(offset, data);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, offset.ToString(), data);
                }
            }
        }

        /// <summary>
        /// Character count of the wrapped text; it is 0 both when no node is set and when the read
        /// fails, so it cannot tell an empty node from a missing one.
        /// </summary>
        public int Length
        {
            get
            {
                if (this._myXmlData != null)
                {
                    try
                    {
                        return this._myXmlData.Length;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteException(ex, this._xmlLoaded);
                        return 0;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Replaces count characters from offset with data; on "abcdef", ReplaceData(1, 2, "XY")
        /// gives "aXYdef". The three arguments reach the logger as one array under the inputStrings
        /// name.
        /// </summary>
        public void ReplaceData(int offset, int count, string data)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    this._myXmlData.ReplaceData(offset, count, data);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, inputStrings: new[] { offset.ToString(), count.ToString(), data });
                }
            }
        }

        /// <summary>
        /// Reads count characters from offset through XmlCharacterData.Substring; on "abcdef",
        /// SubstringData(2, 3) returns "cde". A failure and a missing node both give an empty
        /// string, not the null that Data returns.
        /// </summary>
        public string SubstringData(int offset, int count)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    return this._myXmlData.Substring(offset, count);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, offset.ToString(), count.ToString());
                    return "";
                }
            }
            return "";

        }
    }
}
