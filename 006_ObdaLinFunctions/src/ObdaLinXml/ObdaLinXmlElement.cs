/*
 * Wraps one System.Xml.XmlElement, held in _myXmlData, and exposes attribute, tag-name, lookup and
 * normalization calls that return wrapper objects or plain defaults instead of throwing. Most
 * members first return null, an empty string or an empty list when no element is held. They then
 * run the XmlElement call inside a try block whose catch passes the exception, _xmlLoaded and the
 * inputs to Logger.WriteException. Names starting with xmlns take a longer path in SetAttribute.
 * The element is copied into a scratch document, a schema for the declared prefix is registered,
 * and the namespace manager and name table are rebuilt. The element may then be recreated in the
 * declared namespace, and the result is imported back and swapped into the original element's
 * place.
 */
#define TRACE
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;


namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// Everything below reads or replaces the single reference in _myXmlData; the XmlElement
    /// property, GetXmlElement and SetXmlElement are three ways to reach that same field.
    /// </summary>
    public class ObdaLinXmlElement : ObdaLinXmlNodeBase<System.Xml.XmlElement>, _ObdaLinXmlElement
    {
        /// <summary>
        /// Assigns no element; one must come through the XmlElement property or SetXmlElement
        /// before the element members have anything to act on.
        /// </summary>
        public ObdaLinXmlElement()
        {
        }

        /// <summary>
        /// Provides a .net xmldata object that can be used inside ObdaLin.Xml
        /// </summary>
        public ObdaLinXmlElement(System.Xml.XmlElement xmlElement, System.Xml.XmlNamespaceManager myXmlNamespaceManager)
        {
            try
            {
                _myXmlData = xmlElement;
                _myXmlNamespaceManager = myXmlNamespaceManager;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Only the element is taken from the node wrapper; the namespace manager is left unset. If
        /// the wrapped node is not an XmlElement, such as an attribute, the cast throws, the
        /// exception is logged and no element is stored.
        /// </summary>
        public ObdaLinXmlElement(ObdaLinXmlNode xmlNode)
        {
            try
            {
                _myXmlData = (System.Xml.XmlElement)xmlNode.XmlNode;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Setting this replaces the element reference only; the namespace manager and name table
        /// keep whatever values they had.
        /// </summary>
        public System.Xml.XmlElement XmlElement
        {
            get
            {
                try
                {
                    return _myXmlData;
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
            set
            {
                try
                {
                    _myXmlData = value;
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        public System.Xml.XmlElement GetXmlElement()
        {
            try
            {
                return _myXmlData;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        public void SetXmlElement(System.Xml.XmlElement value)
        {
            try
            {
                _myXmlData = value;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Return String
        /// </summary>
        public string GetAttribute(string name)
        {
            if (_myXmlData == null) return null;
            try
            {
                // The attribute node is looked up first because XmlElement.GetAttribute returns an
                // empty string for a missing attribute; this way a missing attribute gives null,
                // while an attribute present with an empty value gives an empty string.
                if (_myXmlData.GetAttributeNode(name) == null)
                    return null;

                return _myXmlData.GetAttribute(name);
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }

        }

        /// <summary>
        /// Returns ObdalinXml
        /// </summary>
        public ObdaLinXmlNode GetAttributeNode(string name)
        {
            if (_myXmlData == null) return null;

            try
            {
                // A name with no matching attribute still yields a wrapper, whose XmlNode is null;
                // null itself comes back only when no element is held or after an exception.
                return new ObdaLinXmlNode() { XmlNode = _myXmlData.GetAttributeNode(name) };
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }
        }

        /// <summary>
        /// XmlNode.Normalize merges adjacent text nodes under the element into one; with no element
        /// held nothing happens.
        /// </summary>
        public void Normalize()
        {
            try
            {
                if (_myXmlData != null)
                    _myXmlData.Normalize();

            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        public void RemoveAttribute(string name)
        {
            try
            {
                if (_myXmlData != null)
                    _myXmlData.RemoveAttribute(name);

            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
            }
        }


        public ObdaLinXmlAttribute RemoveAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute)
        {
            if (_myXmlData == null) return null;

            try
            {
                // The attribute is unwrapped, detached from the element and rewrapped; a null
                // argument makes the GetXmlAttribute call fail, which is logged and gives null.
                return new ObdaLinXmlAttribute(_myXmlData.RemoveAttributeNode(obdaLinXmlAttribute.GetXmlAttribute()));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        public void SetAttribute(string name, string value)
        {
            if (_myXmlData != null)
            {
                // The check ignores case, so XMLNS:ab also takes this path. Despite its name,
                // targetNamespace ends up holding the prefix: xmlns:ab gives ab, while a bare
                // xmlns, or any other matching name without a colon, keeps the whole name.
                if (name.ToLower().StartsWith("xmlns"))
                {
                    string targetNamespace;
                    if (name.Contains(":"))
                    {
                        string targetNamespacePrefix = name.Substring(0, name.IndexOf(":"));
                        targetNamespace = name.Substring(name.IndexOf(":") + 1);
                    }
                    else
                    {
                        targetNamespace = name;
                    }

                    try
                    {
                        // keep an handle to the original xml document
                        System.Xml.XmlDocument originalOwnerDocument = _myXmlData.OwnerDocument;
                        // Kept so the finished copy can replace it in its parent at the end.
                        System.Xml.XmlElement originalElement = _myXmlData;

                        System.Xml.XmlDocument newOwnerDocument = new System.Xml.XmlDocument();

                        // Work is done on a deep copy in a fresh document, so the original tree is
                        // untouched until the final swap.
                        _myXmlData = (XmlElement)newOwnerDocument.ImportNode(_myXmlData, true);

                        // ImportNode does not insert the copy, so the fresh document is still
                        // empty here and the else branch runs, making the copy its root;
                        // DocumentElement below is therefore the copy itself.
                        if (this._myXmlData.OwnerDocument.DocumentElement != null)
                        {
                            newOwnerDocument.LoadXml(_myXmlData.OwnerDocument.OuterXml);
                        }
                        else
                        {
                            newOwnerDocument.AppendChild(_myXmlData);
                        }
                        newOwnerDocument.DocumentElement.SetAttribute(name, value);
                        // The schema records the declared prefix as TargetNamespace and the
                        // attribute value as SourceUri, and is added to the schema sets of both
                        // the original and the scratch document.
                        System.Xml.Schema.XmlSchema newXmLSchema = new XmlSchema();
                        newXmLSchema.TargetNamespace = targetNamespace;
                        newXmLSchema.SourceUri = value;
                        originalOwnerDocument.Schemas.Add(newXmLSchema);

                        _myXmlData.OwnerDocument.Schemas.Add(newXmLSchema);
                        // _myXmlData is still owned by the scratch document here, so the new
                        // namespace manager and _myXmlNameTable are built on the scratch
                        // document's schema name table, replacing whatever the constructor
                        // supplied.
                        this._myXmlNamespaceManager = new XmlNamespaceManager(_myXmlData.OwnerDocument.Schemas.NameTable);

                        _myXmlNameTable = _myXmlData.OwnerDocument.Schemas.NameTable;

                        _myXmlData.SetAttribute(name, value);



                        // An element's namespace cannot be changed in place, so when its prefix
                        // matches the declared one, or it has none and a default namespace is
                        // declared, it is rebuilt in the declared namespace with cloned
                        // attributes and child nodes.
                        if (this._myXmlData.Prefix == targetNamespace || (this._myXmlData.Prefix == "" && targetNamespace == "xmlns"))
                        {
                            System.Xml.XmlElement tmpElement = newOwnerDocument.CreateElement(this._myXmlData.Name, value);

                            // These attributes include the declaration just set, so it carries
                            // over to the rebuilt element.
                            foreach (XmlAttribute m_node in this._myXmlData.Attributes)
                            {
                                XmlAttribute newAttribute = (XmlAttribute)m_node.CloneNode(true);
                                tmpElement.Attributes.Append(newAttribute);
                            }
                            foreach (XmlNode m_child in this._myXmlData.ChildNodes)
                            {
                                tmpElement.AppendChild(m_child.CloneNode(true));
                            }
                            this._myXmlData = tmpElement;

                            // Example: for xmlns:ab="urn:x" on element ab:item the rebuilt element
                            // is created in urn:x and its prefix ends as ab; for a bare xmlns on
                            // an unprefixed element it is created in the value's namespace and the
                            // prefix stays empty.
                            this._myXmlData.Prefix = "";
                            if (targetNamespace != "xmlns")
                            {
                                this._myXmlData.Prefix = targetNamespace;
                            }
                        }

                        // The result is a new node owned by the original document that takes the
                        // original element's place in its tree; _myXmlData refers to that copy from here on.
                        _myXmlData = (XmlElement)originalOwnerDocument.ImportNode(_myXmlData, true);
                        // A root or detached original has no parent, so only _myXmlData moves to
                        // the new copy and the original tree keeps the old element.
                        if (originalElement.ParentNode != null)
                            originalElement.ParentNode.ReplaceChild(_myXmlData, originalElement);

                    }
                    catch (System.Exception ex)
                    {
                        // A failure after the first import leaves _myXmlData on the last copy
                        // assigned, which may belong to the scratch document.
                        Logger.WriteException(ex, _xmlLoaded, name, value);
                    }
                }
                else
                {
                    try
                    {
                        // Ordinary attribute names are set directly on the held element, adding
                        // the attribute or overwriting its value.
                        _myXmlData.SetAttribute(name, value);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.WriteException(ex, _xmlLoaded, name, value);
                    }
                }
            }
        }

        public ObdaLinXmlAttribute SetAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute)
        {
            if (_myXmlData == null) return null;
            try
            {
                // XmlElement.SetAttributeNode returns the attribute of the same name that was
                // replaced, or null when none existed; that result is what gets wrapped.
                return new ObdaLinXmlAttribute(_myXmlData.SetAttributeNode(obdaLinXmlAttribute.GetXmlAttribute()));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Returns the qualified name, such as ab:item for a prefixed element, and an empty string
        /// when no element is held or on error.
        /// </summary>
        public string TagName
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    return _myXmlData.Name;
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
                return "";

            }
        }


        /// <summary>
        /// Get a list of XML elements by tagname
        /// </summary>
        public ObdaLinXmlNodeList GetElementsByTagName(string name)
        {
            if (_myXmlData == null)
                return new ObdaLinXmlNodeList();

            try
            {
                // A slash after the first character switches to XPath: a/b runs SelectNodes
                // relative to this element, while /a or plain a go to GetElementsByTagName, which
                // matches descendants by name. SelectNodes gets no namespace manager, so a
                // prefixed step in the path throws and an empty list is returned.
                if (name.IndexOf("/") > 0)
                {
                    return new ObdaLinXmlNodeList(_myXmlData.SelectNodes(name), _xmlLoaded);
                }
                else
                {
                    return new ObdaLinXmlNodeList(_myXmlData.GetElementsByTagName(name), _xmlLoaded);
                }
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
                return new ObdaLinXmlNodeList();
            }
        }

        /// <summary>
        /// Get a list of XML elements by XPath expression
        /// </summary>
        public ObdaLinXmlNodeList WbksGetElementByTagName(string name)
        {
            // Evaluates the argument as XPath in every case, and unlike GetElementsByTagName
            // returns null, not an empty list, when no element is held or the query fails.
            if (_myXmlData == null)
                return null;
            try
            {
                return new ObdaLinXmlNodeList(_myXmlData.SelectNodes(name), _xmlLoaded);
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }

        }

        public string DataType
        {
            get
            {
                if (_myXmlData == null)
                    return "";
                try
                {
                    // Reads the attribute by its plain name dt and gives an empty string when it
                    // is absent, as XmlElement.GetAttribute does.
                    return _myXmlData.GetAttribute("dt");
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    if (_myXmlData != null)
                    {
                        // The dt prefix is declared first, then dt is written in that datatypes
                        // namespace, replacing any earlier value there.
                        _myXmlData.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
                        _myXmlData.SetAttribute("dt", "urn:schemas-microsoft-com:datatypes", value);

                    }
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }
    }
}
