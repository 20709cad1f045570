/*
 * Wraps a DOM element held in _myXmlData and catches exceptions from the wrapped calls, returning
 * null, an empty string or an empty list instead; each caught exception goes to
 * Logger.WriteException with _xmlLoaded. Reads go straight to the wrapped XmlElement. SetAttribute
 * with a name beginning with xmlns instead rebuilds the element in a scratch document and swaps
 * the rebuilt node into the original tree, so the wrapper may afterwards hold a different node
 * than the one it was given. GetElementsByTagName chooses between XPath and tag-name lookup from
 * the shape of its argument.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace ObdaLin.Functions.ObdaLinXml {
    public class ObdaLinXmlElement : ObdaLinXmlNodeBase<XmlElement>, _ObdaLinXmlElement {
        #region "Constructors"

        public ObdaLinXmlElement() { }
        
        /// <summary>
        /// Of the constructors, only this one sets the namespace manager.
        /// </summary>
        public ObdaLinXmlElement(XmlElement xmlElement, XmlNamespaceManager myXmlNamespaceManager) {
            try {
                _myXmlData = xmlElement;
                _myXmlNamespaceManager = myXmlNamespaceManager;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the wrapped node is not an element, and a null
        /// argument raises NullReferenceException; either is caught, and this constructor then does
        /// not assign _myXmlData.
        /// </summary>
        public ObdaLinXmlElement(ObdaLinXmlNode xmlNode) {
            try {
                _myXmlData = (XmlElement)xmlNode.XmlNode;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        #endregion "Constructors"

        #region "Properties"

        /// <summary>
        /// Shares its field with GetXmlElement and SetXmlElement; after an xmlns SetAttribute it
        /// returns the replacement node, not the element first wrapped.
        /// </summary>
        public XmlElement XmlElement {
            get {
                try {
                    return _myXmlData;
                }
                catch(Exception ex) {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
            set {
                try {
                    _myXmlData = value;
                }
                catch(Exception ex) {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        public XmlElement GetXmlElement() {
            try {
                return _myXmlData;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        public void SetXmlElement(XmlElement value) {
            try {
                _myXmlData = value;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        #endregion "Properties"

        #region "Methods"

        /// <summary>
        /// XmlElement.GetAttribute returns an empty string for a missing attribute, so the
        /// attribute node is checked first: a missing attribute yields null, while one present with
        /// value "" yields "".
        /// </summary>
        public String GetAttribute(string name) {
            if(_myXmlData == null)
                return null;
            try {
                if(_myXmlData.GetAttributeNode(name) == null)
                    return null;
                return _myXmlData.GetAttribute(name);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }
        }

        /// <summary>
        /// When an element is wrapped, a missing attribute does not give null but a wrapper whose
        /// XmlNode is null.
        /// </summary>
        public ObdaLinXmlNode GetAttributeNode(string name) {
            if(_myXmlData == null)
                return null;
            try {
                return new ObdaLinXmlNode {XmlNode = _myXmlData.GetAttributeNode(name)};
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }
        }

        public void Normalize() {
            try {
                if(_myXmlData != null) _myXmlData.Normalize();
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Removing a name that is absent does nothing.
        /// </summary>
        public void RemoveAttribute(string name) {
            try {
                if(_myXmlData != null) _myXmlData.RemoveAttribute(name);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
            }
        }

        /// <summary>
        /// The argument is unwrapped with GetXmlAttribute, and the attribute the framework call
        /// returns is wrapped in a new ObdaLinXmlAttribute.
        /// </summary>
        public ObdaLinXmlAttribute RemoveAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute) {
            if(_myXmlData == null) return null;
            try {
                return new ObdaLinXmlAttribute(
                    _myXmlData.RemoveAttributeNode(obdaLinXmlAttribute.GetXmlAttribute()));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Namespace declarations take the rebuild path below and any other name is set directly at
        /// the end; the test ignores case, so XMLNS:a also qualifies.
        /// </summary>
        public void SetAttribute(string name, string value) {
            if(_myXmlData == null) return;
            if(name.ToLower().StartsWith("xmlns")) {
                string tPrefix;
                // The declared prefix is the text after the first colon: xmlns:a gives a, while a
                // bare xmlns keeps the whole name, so tPrefix is xmlns for a default namespace
                // declaration.
                if(name.Contains(":")) {
                    tPrefix = name.Substring(name.IndexOf(":") + 1);
                }
                else {
                    tPrefix = name;
                }
                try {
                    var myXmlDocument = (_myXmlData.OwnerDocument);
                    var myOriginalElement = _myXmlData;
                    // A deep copy of the element is imported into a fresh document so the
                    // declaration and any renaming happen away from the original tree; the
                    // original element and its document are kept for the swap at the end.
                    var tXmlDoc = new XmlDocument();
                    _myXmlData = (XmlElement)tXmlDoc.ImportNode(_myXmlData, true);
                    // Gives the scratch document a document element built from the copy, and the
                    // declaration is then set on that root.
                    if(_myXmlData.OwnerDocument.DocumentElement != null)
                        tXmlDoc.LoadXml(_myXmlData.OwnerDocument.OuterXml);
                    else
                        tXmlDoc.AppendChild(_myXmlData);
                    tXmlDoc.DocumentElement.SetAttribute(name, value);
                    // A schema whose target namespace is the prefix and whose source URI is the
                    // declared value is added to the schema sets of both documents, and the
                    // namespace manager and name table are rebuilt from the scratch document's
                    // schema name table.
                    var tXmlSchema = new XmlSchema {
                        TargetNamespace = tPrefix,
                        SourceUri = value
                    };
                    myXmlDocument.Schemas.Add(tXmlSchema);
                    _myXmlData.OwnerDocument.Schemas.Add(tXmlSchema);
                    _myXmlNamespaceManager = new XmlNamespaceManager(_myXmlData.OwnerDocument.Schemas.NameTable);
                    _myXmlNameTable = _myXmlData.OwnerDocument.Schemas.NameTable;
                    _myXmlData.SetAttribute(name, value);
                    // A namespace element's URI cannot be changed in place. When the declared
                    // prefix matches the element's prefix, or a default namespace is declared on
                    // an unprefixed element, the element is recreated under the new URI and its
                    // attributes and child nodes are cloned across.
                    if(_myXmlData.Prefix == tPrefix || ((_myXmlData.Prefix == "") && (tPrefix == "xmlns"))) {
                        var tnewNode = tXmlDoc.CreateElement(_myXmlData.Name, value);
                        foreach(XmlAttribute nattr in _myXmlData.Attributes) {
                            var nAttribut = (XmlAttribute)nattr.CloneNode(true);
                            tnewNode.Attributes.Append(nAttribut);
                        }
                        foreach(XmlNode nchild in _myXmlData.ChildNodes) {
                            tnewNode.AppendChild(nchild.CloneNode(true));
                        }
                        _myXmlData = tnewNode;
                        // The prefix is cleared, then set to the declared prefix unless a default
                        // namespace was declared: xmlns:a on a:item ends with prefix a under the
                        // new URI, and xmlns on item stays unprefixed.
                        _myXmlData.Prefix = "";
                        if(tPrefix != "xmlns") {
                            _myXmlData.Prefix = tPrefix;
                        }
                    }
                    // The result is a new node imported into the original document that takes
                    // the place of the element that was wrapped before in its tree.
                    _myXmlData = (XmlElement)myXmlDocument.ImportNode(_myXmlData, true);
                    // A detached original has no parent, so nothing is replaced and only the
                    // wrapper holds the new node; a caller's own reference to the old XmlElement
                    // never sees the rebuilt node.
                    if(myOriginalElement.ParentNode != null)
                        myOriginalElement.ParentNode.ReplaceChild(_myXmlData, myOriginalElement);
                    return;
                }
                catch(Exception ex) {
                    // An exception after the first import leaves _myXmlData on whichever copy it
                    // last pointed to; the original document's tree is changed only by the final
                    // ReplaceChild.
                    Logger.WriteException(ex, _xmlLoaded, name, value);
                    return;
                }
            }
            try {
                _myXmlData.SetAttribute(name, value);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name, value);
                return;
            }
        }

        /// <summary>
        /// XmlElement.SetAttributeNode returns the attribute with the same name that it replaced,
        /// or null when there was none, and that result is wrapped.
        /// </summary>
        public ObdaLinXmlAttribute SetAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute) {
            if(_myXmlData == null) return null;
            try {
                return new ObdaLinXmlAttribute(
                    _myXmlData.SetAttributeNode(obdaLinXmlAttribute.GetXmlAttribute()));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Name is the qualified name, so a:item comes back with its prefix.
        /// </summary>
        public String TagName {
            get {
                if(_myXmlData == null) return "";
                try {
                    return _myXmlData.Name;
                }
                catch(Exception ex) {
                    Logger.WriteException(ex, _xmlLoaded);
                }
                return "";
            }
        }

        /// <summary>
        /// A slash after the first character selects XPath relative to this element, as in a/b;
        /// otherwise, including a leading slash such as /a, the argument is a tag name matched
        /// against all descendant elements. Failure and a missing element both give an empty list,
        /// never null.
        /// </summary>
        public ObdaLinXmlNodeList GetElementsByTagName(string name) {
            if(_myXmlData == null) return new ObdaLinXmlNodeList();
            try {
                return (name.IndexOf("/") > 0)
                    ? new ObdaLinXmlNodeList(_myXmlData.SelectNodes(name), _xmlLoaded)
                    : new ObdaLinXmlNodeList(_myXmlData.GetElementsByTagName(name), _xmlLoaded);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
                return new ObdaLinXmlNodeList();
            }
        }

        /// <summary>
        /// Always evaluates the argument as XPath with no namespace manager, so prefixed names in
        /// it throw and are caught; unlike GetElementsByTagName it returns null on failure or when
        /// no element is wrapped.
        /// </summary>
        public ObdaLinXmlNodeList WbksGetElementByTagName(string name) {
            if(_myXmlData == null) return null;
            try {
                return new ObdaLinXmlNodeList(_myXmlData.SelectNodes(name), _xmlLoaded);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }
        }

        /// <summary>
        /// Reads the attribute by the qualified name dt and returns an empty string when it is
        /// absent or nothing is wrapped.
        /// </summary>
        public string DataType {
            get {
                if(_myXmlData == null) return "";
                try {
                    return _myXmlData.GetAttribute("dt");
                }
                catch(Exception ex) {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
            // Declares the dt prefix for a fixed namespace URI first, then sets the attribute with
            // local name dt in that namespace; with no element wrapped the value is dropped.
            set {
                try {
                    if(_myXmlData != null) {
                        _myXmlData.SetAttribute("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
                        _myXmlData.SetAttribute("dt", "urn:schemas-microsoft-com:datatypes", value);
                    }
                }
                catch(Exception ex) {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        #endregion "Methods"
    }
}
