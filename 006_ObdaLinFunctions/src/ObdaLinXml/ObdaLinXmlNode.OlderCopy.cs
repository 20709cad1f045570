/*
 * Wraps one System.Xml.XmlNode, held in the inherited _myXmlData field, together with an optional
 * namespace manager, so callers get ObdaLinXmlNode and ObdaLinXmlNodeList wrappers instead of raw
 * DOM objects. The accessors read or replace the wrapped node, and GetAttributeNode and
 * GetElementsByTagName build new wrappers from it. Failures are written through
 * Logger.WriteException with the inherited _xmlLoaded text, and getters then return null instead
 * of throwing.
 */
using System;
using System.Reflection;
using ObdaLin.Functions.Tools;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlNode : ObdaLinXmlNodeBase<System.Xml.XmlNode>, _ObdaLinXmlNode
    {
        public ObdaLinXmlNode()
        {
        }

        /// <summary>
        /// Leaves the namespace manager unset; only the two-argument constructor stores one, and
        /// that is the form ObdaLinXmlNodeList.Item and NextNode use.
        /// </summary>
        public ObdaLinXmlNode(System.Xml.XmlNode xmlNode)
        {
            _myXmlData = xmlNode;
        }

        public ObdaLinXmlNode(System.Xml.XmlNode xmlNode, System.Xml.XmlNamespaceManager xmlNamespaceManager)
        {
            try
            {
                _myXmlData = xmlNode;
                _myXmlNamespaceManager = xmlNamespaceManager;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", MethodInfo.GetCurrentMethod().Name, 87L);
            }
        }

        public System.Xml.XmlNode XmlNode
        {
            get
            {
                try
                {
                    return _myXmlData;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", "XmlNode", 99L);
                    return null;
                }
            }
            set
            {
                try
                {
                    _myXmlData = value;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", "XmlNode", 111L);
                }
            }
        }

        public System.Xml.XmlNode GetXmlNode()
        {
            try
            {
                return _myXmlData;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", MethodInfo.GetCurrentMethod().Name, 124L);
                return null;
            }
        }

        public void SetXmlNode(System.Xml.XmlNode value)
        {
            try
            {
                _myXmlData = value;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", MethodInfo.GetCurrentMethod().Name, 137L);
            }
        }

        /// <summary>
        /// Returns null only when no node is wrapped or the lookup throws, for example on a
        /// non-element node whose Attributes collection is null. A missing attribute instead gives
        /// a wrapper whose XmlNode is null, so callers must check both.
        /// </summary>
        public ObdaLinXmlNode GetAttributeNode(string key)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // The new wrapper carries neither this node's namespace manager nor its _xmlLoaded
                // text.
                return new ObdaLinXmlNode()
                {
                    XmlNode = _myXmlData.Attributes[key]
                };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", MethodInfo.GetCurrentMethod().Name, 152L, key);
                return null;
            }
        }

        /// <summary>
        /// With no node wrapped the result is an empty list (Length 0, Item and NextNode return
        /// null); on failure the result is null.
        /// </summary>
        public ObdaLinXmlNodeList GetElementsByTagName(string name)
        {
            if (_myXmlData == null)
            {
                return new ObdaLinXmlNodeList();
            }
            try
            {
                // The cast throws InvalidCastException when the wrapped node is not an element,
                // such as a text or attribute node; the catch then logs the tag name and returns
                // null. The new list gets this node's _xmlLoaded text but not its namespace
                // manager.
                return new ObdaLinXmlNodeList(((System.Xml.XmlElement)_myXmlData).GetElementsByTagName(name), _xmlLoaded);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNode.cs", MethodInfo.GetCurrentMethod().Name, 166L, name);
                return null;
            }
        }
    }
}
