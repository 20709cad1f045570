/*
 * Wraps one System.Xml XmlDocument, kept in the base-class field _myXmlData, behind a DOM-style
 * API for loading, building, querying and saving XML. Load and LoadXml fill the document, clear
 * _exception and move _readyState from 0 to 4 on success. Load also builds _myXmlNamespaceManager,
 * which Root, DocumentElement and GetElementsByTagName later use to resolve prefixes. Most Create
 * methods make an empty document on demand, while readers return null, "" or false when there is
 * none. Failures are logged with _xmlLoaded and become null or false results instead of being
 * thrown, and each property read builds a new wrapper object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Net;
using System.Runtime.InteropServices.ComTypes;
namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlDocument : ObdaLinXmlNodeBase<XmlDocument>, _ObdaLinXmlDocument
    {
        public void Abort()
        {
            return;
        }

        /// <summary>
        /// 0 while a load is running or after one fails, 4 after Load or LoadXml succeeds; the int
        /// default gives 0 before any load.
        /// </summary>
        private int _readyState;
        private bool _async;
        /// <summary>
        /// Cleared at the start of every Load and LoadXml, and set only when that load throws, so
        /// it always describes the most recent load.
        /// </summary>
        private ObdaLinXmlParseError _exception;

        public bool Async
        {
            get
            {
                return _async;
            }

            set
            {
                _async = value;
            }
        }

        public string Charset
        {
            get
            {
                try
                {
                    if (_myXmlData == null)
                    {
                        return "";
                    }
                    else
                    {
                        // Looks through all top-level children for the first XmlDeclaration, not
                        // only the first child. For <?xml version="1.0" encoding="UTF-8"?> the
                        // result is "UTF-8"; a declaration without an encoding attribute gives "".
                        var d = _myXmlData.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
                        if (d==null)
                        {

                            return "";
                        }
                        else
                        {
                            return d.Encoding;
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                }
                return "";
            }
        }

        /// <summary>
        /// Builds the same wrapper as the DocumentElement getter and passes the namespace manager
        /// from Load, so prefixed lookups on the root element can resolve.
        /// </summary>
        public ObdaLinXmlElement Root
        {
            get
            {

                try
                {
                    if (_myXmlData == null)
                    {
                        return null;
                    }
                    else
                    {

                        return new ObdaLinXmlElement(_myXmlData.DocumentElement, _myXmlNamespaceManager);
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                }
                return null;
            }
        }

        public ObdaLinXmlNode AppendChild(object newChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // Dispatches on the exact runtime class name in upper case, so a subclass of any
                // listed type matches no case and returns null without logging. A null newChild
                // throws here, and that exception is logged and gives null.
                string childType = newChild.GetType().Name.ToUpper();
                switch (childType)
                {
                    case "OBDALINXMLELEMENT":
                        // The cast selects one of the private typed overloads at compile time, so
                        // this does not call the object overload again.
                        return AppendChild((ObdaLinXmlElement)newChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return AppendChild((ObdaLinXmlProcessingInstruction)newChild);
                    case "OBDALINXMLNODE":
                        return AppendChild((ObdaLinXmlNode)newChild);
                    case "XMLELEMENT":
                        // Raw System.Xml nodes are appended as they are. A node owned by another
                        // document makes XmlNode.AppendChild throw ArgumentException, which is
                        // only logged here; the wrapper overloads import the node instead.
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlElement)newChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlNode)newChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlProcessingInstruction)newChild));
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
            return null;
        }

        /// <summary>
        /// Tries a direct append first. When XmlNode.AppendChild throws ArgumentException, for
        /// example because the element belongs to another XmlDocument, it retries with a copy.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlElement newChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlElement));
            }
            catch (ArgumentException argExc)
            {
                try
                {
                    // deep = true copies the whole subtree into this document. The result then
                    // wraps the copy, and the caller's element stays unattached in its own
                    // document.
                    XmlNode importedNode = _myXmlData.ImportNode(newChild.XmlElement, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(importedNode));
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode AppendChild(ObdaLinXmlProcessingInstruction newChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // When createXmlDeclarationEncoding builds an XmlDeclaration from the instruction,
                // that declaration is appended instead of the raw instruction. There is no
                // ImportNode retry here, so an instruction from another document is logged and
                // gives null.
                XmlDeclaration newDeclaration = createXmlDeclarationEncoding(newChild.XmlProcessingInstruction);
                if (newDeclaration == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlProcessingInstruction));
                }
                else
                {
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(newDeclaration));
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
            return null;
        }


        /// <summary>
        /// Same append-then-import fallback as the element overload, applied to a generic node
        /// wrapper.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlNode newChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {

                return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlNode));
            }
            catch (ArgumentException argExc)
            {
                try
                {
                    XmlNode importedNode = _myXmlData.ImportNode(newChild.XmlNode, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(importedNode));
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
                return null;
            }

        }

        /// <summary>
        /// Creates an empty document when none exists, so nodes can be built before any load. The
        /// attribute is created detached and is not added to any element.
        /// </summary>
        public ObdaLinXmlAttribute CreateAttribute(string name)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();

            }
            try
            {
                return new ObdaLinXmlAttribute(_myXmlData.CreateAttribute(name));

            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, name);
            }
            return null;

        }

        public ObdaLinXmlCDATASection CreateCDATASection(string data)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlCDATASection(_myXmlData.CreateCDataSection(data));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, data);
            }
            return null;
        }

        /// <summary>
        /// Unlike the other factories, this one returns null when no document exists instead of
        /// creating one.
        /// </summary>
        public ObdaLinXmlComment CreateComment(string comment)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlComment(_myXmlData.CreateComment(comment));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, comment);
            }
            return null;
        }

        public ObdaLinXmlDocumentFragment CreateDocumentFragment()
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlDocumentFragment(_myXmlData.CreateDocumentFragment());
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
            return null;
        }

        public ObdaLinXmlElement CreateElement(string name)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            // Created before the try so that a failure still returns a wrapper, one with no
            // XmlElement set, rather than null.
            ObdaLinXmlElement newObdaLinXmlElement = new ObdaLinXmlElement();
            try
            {
                // Start Determine the Namespace prefix  (Check if new element has a namespace) 
                string prefix;
                if (name.Contains(":"))
                {
                    // The prefix is the text before the first colon; for "soap:Envelope" it is
                    // "soap".
                    prefix = name.Substring(0, (name.IndexOf(":")));
                }
                else
                {
                    //Has it in schemas ???
                    if ((_myXmlData.Schemas != null) && _myXmlData.Schemas.Contains("xmlns") && (_myXmlData.Schemas.Count >= 1))
                    {
                        prefix = "xmlns";
                    }
                    else
                    {
                        prefix = "";
                    }
                }
                // End Determine the Namespace prefix  (Check if new element has a namespace) 
                if ((_myXmlData.Schemas != null) && _myXmlData.Schemas.Contains(prefix))
                {
                    XmlSchema[] myXmlSchemas = new XmlSchema[_myXmlData.Schemas.Schemas(prefix).Count];
                    _myXmlData.Schemas.Schemas(prefix).CopyTo(myXmlSchemas, 0);
                    // Uses the SourceUri of the first schema registered under that target
                    // namespace as the new element's namespace URI.
                    newObdaLinXmlElement.XmlElement = _myXmlData.CreateElement(name, myXmlSchemas.ToList()[0].SourceUri);
                }
                else
                {
                    newObdaLinXmlElement.XmlElement = _myXmlData.CreateElement(name);
                }
                return newObdaLinXmlElement;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, name);
                return newObdaLinXmlElement;
            }

        }

        public ObdaLinXmlEntityReference CreateEntityReference(string name)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlEntityReference(_myXmlData.CreateEntityReference(name));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, name);
            }
            return null;

        }

        public ObdaLinXmlNode CreateNode(ObdaLinXmlNodeType type, string name, string namespaceURI)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                // The enum cast converts by underlying number, so each ObdaLinXmlNodeType value
                // becomes the XmlNodeType with the same numeric value.
                return new ObdaLinXmlNode(_myXmlData.CreateNode((XmlNodeType)type, name, namespaceURI));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, type.ToString(), name, namespaceURI);
            }
            return null;
        }

        public ObdaLinXmlProcessingInstruction CreateProcessingInstruction(string target, string data)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlProcessingInstruction(_myXmlData.CreateProcessingInstruction(target, data));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, target, data);
            }
            return null;
        }

        public ObdaLinXmlText CreateTextNode(string data)
        {
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlText(_myXmlData.CreateTextNode(data));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, data);
            }
            return null;
        }

        public ObdaLinXmlDocumentType DocType
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    // XmlDocument.DocumentType is null when there is no DOCTYPE. The wrapper is
                    // still returned and keeps that null, and its Entities and Notations then
                    // return null.
                    return new ObdaLinXmlDocumentType(_myXmlData.DocumentType);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
        }

        public ObdaLinXmlElement DocumentElement
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlElement(_myXmlData.DocumentElement, _myXmlNamespaceManager);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }

            set
            {

                if (_myXmlData == null)
                {
                    _myXmlData = new XmlDocument();
                }
                try
                {
                    // Replaces the whole current content rather than swapping only the root. It
                    // first loads the owner document's OuterXml followed by the element's Xml: an
                    // owner holding only <?xml version="1.0"?> and an element <a/> give <?xml
                    // version="1.0"?><a/>, which keeps the declaration.
                    _myXmlData.LoadXml(value.OwnerDocument.XmlDocument.OuterXml + value.Xml);
                }
                catch (Exception excGlobal)
                {
                    try
                    {
                        // If the combined text does not parse, for example when the owner already
                        // has a root and the result would have two, only the element's own XML is
                        // loaded. _readyState, _exception and the namespace manager are left
                        // unchanged either way.
                        _myXmlData.LoadXml(value.Xml);
                    }
                    catch (Exception exc)
                    {
                        Logger.WriteException(exc, _xmlLoaded);
                        return;
                    }
                }
            }
        }

        public ObdaLinXmlNodeList GetElementsByTagName(string name)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // IndexOf > 0 requires text before the colon, so ":x" is searched as a plain name.
                // When the namespace manager is null, which it stays when only LoadXml has been
                // called, "p:item" is also searched as a plain qualified name.
                if (name.IndexOf(":") > 0 && _myXmlNamespaceManager != null)
                {
                    string prefix = name.Substring(0, (name.IndexOf(":")));
                    string localName = name.Substring(name.IndexOf(":") + 1);
                    // Splits "ns:item" into prefix "ns" and local name "item" and searches by
                    // local name plus the URI bound to the prefix in Load's manager, where "ns"
                    // means the root element's namespace.
                    return new ObdaLinXmlNodeList(_myXmlData.GetElementsByTagName(localName, _myXmlNamespaceManager.LookupNamespace(prefix)), _myXmlNamespaceManager, _xmlLoaded);
                }
                else
                {
                    return new ObdaLinXmlNodeList(_myXmlData.GetElementsByTagName(name), _xmlLoaded);
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, name);
                return null;
            }
        }

        public ObdaLinXmlImplementation Implementation
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlImplementation(_myXmlData.Implementation);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
        }

        public bool Load(string filename)
        {
            try
            {
                // Records the file name so that every later log entry from this wrapper names the
                // source.
                _xmlLoaded = filename;
                _exception = null;
                // ServicePointManager.SecurityProtocol is process-wide, so this affects every
                // later HTTPS connection in the process, not only this load.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                if (_myXmlData == null)
                {
                    _myXmlData = new XmlDocument();
                }
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                _myXmlData.XmlResolver = null;
                _readyState = 0;
                // The existing document object is reused, so PreserveWhiteSpace set before Load
                // still applies to the parse.
                _myXmlNameTable = _myXmlData.NameTable;
                _myXmlData.Load(filename);

                var myXmlNamespaceManager = new XmlNamespaceManager(_myXmlData.NameTable);
                // The default namespace is bound to the prefix "ns", mapped to the root element's
                // namespace URI.
                myXmlNamespaceManager.AddNamespace("ns", _myXmlData.DocumentElement.NamespaceURI);
                XmlAttributeCollection attributes = _myXmlData.DocumentElement.Attributes;
                // Binds each root attribute's local name as a prefix with the attribute value as
                // its URI, skipping prefixes that are already bound. xmlns:soap="..." binds
                // "soap", while xmlns="..." has local name "xmlns", which is already bound and so
                // skipped. A plain attribute such as version="2" also binds "version" to "2".
                for (int i = 0; i < attributes.Count; i++)
                {
                    if (myXmlNamespaceManager.LookupNamespace(attributes[i].LocalName) == null)
                    {
                        myXmlNamespaceManager.AddNamespace(attributes[i].LocalName, attributes[i].Value);
                    }
                }

                // Assigned only after every binding succeeds, so an exception during the loop
                // keeps the previous manager.
                _myXmlNamespaceManager = myXmlNamespaceManager;

                // Set only after the namespace manager is in place, so ReadyState 4 means both the
                // document and its prefixes are ready.
                this._readyState = 4;
                return true;
            }
            catch (XmlException exCRM)
            {
                Logger.WriteException(exCRM, _xmlLoaded);
                // XmlException covers malformed XML. ParseError exposes it, Load returns false and
                // _readyState stays 0.
                _exception = new ObdaLinXmlParseError(exCRM);
                return false;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
                _exception = new ObdaLinXmlParseError(exc);
                return false;
            }
        }
        public bool LoadXml(string xmldata)
        {
            // The whole XML text becomes the logging context, so later log entries carry the full
            // string.
            _xmlLoaded = xmldata;
            _exception = null;
            if (_myXmlData == null)
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                _myXmlData.XmlResolver = null;
                _readyState = 0;
                // Unlike Load, this neither rebuilds _myXmlNamespaceManager nor refreshes
                // _myXmlNameTable, so a manager from an earlier Load stays in use for the new
                // content.
                _myXmlData.LoadXml(xmldata);
                _readyState = 4;
                return true;
            }
            catch (XmlException exCRM)
            {
                Logger.WriteException(exCRM, _xmlLoaded);
                _exception = new ObdaLinXmlParseError(exCRM);
                
                return false;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
                _exception = new ObdaLinXmlParseError(exc);
                return false;
            }
        }

        public ObdaLinXmlNode NodeFromID(string id)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // GetElementById only finds elements whose attribute is declared with type ID, for
                // example through a DTD. Otherwise it yields null, and that null is passed into
                // the new wrapper.
                return new ObdaLinXmlNode(_myXmlData.GetElementById(id));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded, id);
            }
            return null;

        }

        public object OnDataAvailable
        {
            set
            {
            }
        }

        public object OnReadyStateChange
        {
            set
            {
            }
        }

        public object OnTransformNode
        {
            set
            {
            }
        }

        public ObdaLinXmlParseError ParseError
        {
            get
            {
                return _exception;
            }
        }

        public bool PreserveWhiteSpace
        {
            get
            {
                if (_myXmlData == null)
                {
                    return false;
                }
                try
                {
                    return _myXmlData.PreserveWhitespace;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return false;
                }
            }

            // Creates the document when none exists, so a value set before Load or LoadXml carries
            // into that parse, because both reuse the existing document object.
            set
            {
                try
                {
                    if (_myXmlData == null)
                    {
                        _myXmlData = new XmlDocument();
                    }
                    _myXmlData.PreserveWhitespace = value;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                }
            }
        }

        public int ReadyState
        {
            get
            {

                return _readyState;
            }
        }

        public bool ResolveExternals
        {
            get
            {
                return false;
            }
        }
        public void Save(string pathName)
        {

            bool headerNotDone = true;
            {
                if (_myXmlData != null)
                {
                    try
                    {
                        // Only an XmlDeclaration that is the very first child counts. A
                        // declaration placed later, or no declaration, sends the save to the
                        // fallback path.
                        if (_myXmlData.FirstChild != null && _myXmlData.FirstChild.GetType().Name != null && _myXmlData.FirstChild.GetType().Name.ToUpper() == "XMLDECLARATION")
                        {
                            var myDeclaration = (XmlDeclaration)_myXmlData.FirstChild;
                            // XmlDeclaration.Value is the text inside <?xml ... ?>. After
                            // upper-casing, version="1.0" encoding="utf-8" matches, but single
                            // quotes or spaces around = do not.
                            if (myDeclaration != null && !string.IsNullOrEmpty(myDeclaration.Value) && myDeclaration.Value.ToUpper().IndexOf("ENCODING=\"UTF-8\"") != -1)
                            {
                                // new UTF8Encoding(false) writes UTF-8 without a byte order mark,
                                // and false for append overwrites any existing file.
                                using (TextWriter tw = new StreamWriter(pathName, false, new UTF8Encoding(false)))
                                {
                                    _myXmlData.Save(tw);
                                    headerNotDone = false;
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.WriteException(exc, "", pathName);
                    }
                    // Still true when there is no UTF-8 declaration or when the first attempt
                    // threw, so in that second case the file is written again by XmlDocument.Save,
                    // which takes the encoding from the declaration.
                    if (headerNotDone)
                    {
                        try
                        {
                            _myXmlData.Save(pathName);
                        }
                        catch (Exception exc)
                        {
                            Logger.WriteException(exc, "", pathName);
                        }
                    }
                }
            }
        }
        public string Url
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    // Reports the location the document was loaded from, as XmlDocument.BaseURI
                    // gives it.
                    return _myXmlData.BaseURI;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return "";
                }
            }
        }

        public string Version
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    // Same lookup as Charset: the first XmlDeclaration among the top-level
                    // children, with "" when none exists.
                    var d = _myXmlData.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
                    if (d == null)
                    {
                        return "";
                    }
                    else
                    {
                        return d.Version;
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return "";
                }
            }
        }

        public bool ValidateOnParse
        {

            get

            {
                return false;
            }

            set
            {
            }
        }

        public XmlDocument XmlDocument
        {
            get
            {
                try
                {
                    return _myXmlData;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }

            set
            {
                try
                {
                    // Replaces the document without rebuilding the namespace manager, resetting
                    // _readyState or updating _xmlLoaded. Assigning null makes the null checks in
                    // most members treat the wrapper as not loaded.
                    _myXmlData = value;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                }
            }
        }

        public XmlDocument GetXmlDocument()
        {
            try
            {
                return _myXmlData;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
                return null;
            }

        }

        public void SetXmlDocument(XmlDocument value)
        {
            try
            {
                // Same replacement as the XmlDocument setter, with the same untouched state.
                _myXmlData = value;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }

         public void setProperty(String name, String value)
        {
            return;
         }

        public void ChangeProcessingInstruction(String name , String value)
        {
            // Does nothing unless the document and both arguments are non-null, and only the name
            // "encoding" has an effect.
            if (_myXmlData != null && name != null  && value != null)
            {
                if (_myXmlData.FirstChild != null)
                {
                    try
                    {
                        // If the first child is not an XmlDeclaration, this cast throws
                        // InvalidCastException, which is logged and leaves the document unchanged.
                        var myDeclaration = (XmlDeclaration)_myXmlData.FirstChild;

                        if (name == "encoding" && myDeclaration != null)
                        {
                            if (myDeclaration.Encoding != value)
                            {
                                // Changes the text of the declaration, which Save checks. Setting
                                // "UTF-8" makes the next Save take the UTF-8 path without a byte
                                // order mark.
                                myDeclaration.Encoding = value;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.WriteException(exc, _xmlLoaded, name, value);
                    }
                }
            }
            return;
        }

    }
}
