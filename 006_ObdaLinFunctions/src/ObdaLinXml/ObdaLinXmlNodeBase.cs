/*
 * Wraps one System.Xml node of type T behind a loosely typed API in which most members catch their
 * own exceptions, log them through Logger.WriteException with the _xmlLoaded context, and return
 * null, an empty string, false or an empty wrapper instead. Methods that take Object arguments
 * look at the upper-cased runtime type name, unwrap ObdaLinXml wrappers to their System.Xml node,
 * call the matching XmlNode operation, and wrap the result in a new ObdaLinXmlNode. Element and
 * node appends and inserts retry with a deep ImportNode when the child comes from another
 * document, and processing instructions whose data holds a version and an encoding are turned into
 * XmlDeclaration nodes first. XPath selection tries XmlNode.SelectNodes or SelectSingleNode, using
 * the shared namespace manager when the query has a prefix, and on no match walks a LINQ to XML
 * copy of the subtree instead. Dispose clears the shared fields, so later calls behave as they do
 * on an empty wrapper.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;


namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// Generic base for the node wrappers, with T fixing which System.Xml node type is held.
    /// Because T is only known to be an XmlNode, the document-specific paths in Parse and
    /// createXmlDeclarationEncoding cast through Object to reach XmlDocument members.
    /// </summary>
    public class ObdaLinXmlNodeBase<T> : _ObdaLinXmlNodeBase where T : XmlNode
    {
        /// <summary>
        /// The wrapped node. Null marks an empty wrapper: almost every member tests it first and
        /// returns null, an empty string, false, ObdaLinXmlNodeType.None or an empty collection
        /// without touching the DOM. Parse can point it at another wrapper's node, and Dispose
        /// resets it to default(T).
        /// </summary>
        protected T _myXmlData;
        /// <summary>
        /// Held for derived types; within this class it is only cleared, by Dispose.
        /// </summary>
        protected XmlNameTable _myXmlNameTable;
        /// <summary>
        /// Resolves prefixes for XPath queries that contain a colon and for the LINQ to XML
        /// fallbacks. It is handed on to lists from ChildNodes and SelectNodes and to the node from
        /// SelectSingleNode, so prefixed queries keep resolving on results. Dispose sets it to
        /// null.
        /// </summary>
        protected XmlNamespaceManager _myXmlNamespaceManager;
        /// <summary>
        /// Context text passed with each Logger.WriteException call made by this class, so a logged
        /// failure can be tied to what was loaded. It starts as an empty string.
        /// </summary>
        protected String _xmlLoaded = "";
        /// <summary>
        /// Set by Dispose so that a second call skips the clearing and the forced collection.
        /// </summary>
        protected Boolean _disposed;

        #region OBJECT FUNCTION

        /// <summary>
        /// Adds the specified node to the end of the list of child nodes, of this node.
        /// </summary>
        public ObdaLinXmlNode AppendChild(object newChild)
        {
            // An empty wrapper accepts no child and returns null before the argument is looked at.
            if (_myXmlData == null) return null;
            try
            {

                // The switch compares exact runtime type names, upper-cased, so a subclass with a
                // different name is not recognised. A null newChild throws on GetType, and the
                // catch below logs it and returns null.
                String childtype = newChild.GetType().Name.ToUpper();
                switch (childtype)
                {
                    case "OBDALINXMLELEMENT":
                        // Wrapper arguments go to the private overloads below, which unwrap them:
                        // element and node wrappers get a retry through ImportNode, and
                        // processing-instruction wrappers get the declaration conversion.
                        return AppendChild((ObdaLinXmlElement)newChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return AppendChild((ObdaLinXmlProcessingInstruction)newChild);
                    case "OBDALINXMLNODE":
                        return AppendChild((ObdaLinXmlNode)newChild);
                    case "XMLELEMENT":
                        // Raw System.Xml nodes are appended as they are, with no import retry, so
                        // a node owned by another document makes XmlNode.AppendChild throw, and
                        // the outer catch logs it and returns null.
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlElement)newChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlNode)newChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlProcessingInstruction)newChild));
                    default:
                        // Any other runtime type, for example XmlText or XmlComment, returns null
                        // without being logged.
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Appends the element held by an ObdaLinXmlElement. XmlNode.AppendChild moves the element
        /// if it already sits elsewhere in this node's document, and the returned wrapper holds
        /// that same element.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlElement newChild)
        {
            if (_myXmlData == null) return null;
            XmlNode impchild;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlElement));
            }
            catch (ArgumentException ex)
            {
                try
                {
                    // System.Xml raises ArgumentException when the node belongs to another
                    // document. ImportNode with deep set to true copies the element and its whole
                    // subtree into this node's document, so the appended node and the returned
                    // wrapper refer to the copy, while the caller's wrapper still points at the
                    // original in its own document.
                    impchild = _myXmlData.OwnerDocument.ImportNode(newChild.XmlElement, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(impchild));
                }
                catch (Exception exImp)
                {
                    Logger.WriteException(exImp, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions of other types that carry the same message, compared
                // case-insensitively, get the same import retry. Any other failure, and any
                // failure of the retry itself, is logged and yields null.
                if (ex.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        impchild = _myXmlData.OwnerDocument.ImportNode(newChild.XmlElement, true);
                        return new ObdaLinXmlNode(_myXmlData.AppendChild(impchild));
                    }
                    catch (Exception exImp)
                    {
                        Logger.WriteException(exImp, _xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Appends a processing instruction, or an XmlDeclaration built from it when its data names
        /// both a version and an encoding. No import retry is attempted on this path.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlProcessingInstruction newChild)
        {
            if (_myXmlData == null) return null;
            ObdaLinXmlNode result;
            try
            {
                // createXmlDeclarationEncoding returns null when the data lacks either value, and
                // the instruction node itself is appended in that case.
                XmlDeclaration declarationEncoding = createXmlDeclarationEncoding(newChild._myXmlData);
                if (declarationEncoding != null)
                {
                    result = new ObdaLinXmlNode(_myXmlData.AppendChild(declarationEncoding));

                }
                else
                {
                    result = new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlProcessingInstruction));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Same flow as the element overload, for any node held by an ObdaLinXmlNode: a direct
        /// append first, then one deep import into this node's document when System.Xml rejects the
        /// node.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlNode newChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlNode));
            }
            catch (ArgumentException ex)
            {
                try
                {
                    // The imported copy, not the caller's node, is what ends up in the tree and in
                    // the returned wrapper.
                    XmlNode childToImport = _myXmlData.OwnerDocument.ImportNode(newChild.XmlNode, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(childToImport));
                }
                catch (Exception ex2)
                {
                    Logger.WriteException(ex2, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // A non-ArgumentException carrying the different-document message is also retried
                // through ImportNode; everything else is logged and returns null.
                if (ex.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        XmlNode childToImport = _myXmlData.OwnerDocument.ImportNode(newChild.XmlNode, true);
                        return new ObdaLinXmlNode(_myXmlData.AppendChild(childToImport));
                    }
                    catch (Exception exImp)
                    {
                        Logger.WriteException(exImp, _xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Contains a list of all this node's attributes.
        /// </summary>
        public ObdaLinXmlNamedNodeMap Attributes
        {
            get
            {
                // An empty wrapper yields an empty map rather than null, so callers can loop over
                // the result without a null check.
                if (_myXmlData == null) return new ObdaLinXmlNamedNodeMap();
                try
                {
                    // XmlNode.Attributes is a collection for elements and null for most other node
                    // kinds in System.Xml, and that value is handed to the map wrapper as it is.
                    return new ObdaLinXmlNamedNodeMap(_myXmlData.Attributes, _xmlLoaded);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return new ObdaLinXmlNamedNodeMap();
                }
            }
        }

        public String BaseName
        {
            get
            {
                // Returns LocalName only when the runtime type name of SchemaInfo, upper-cased,
                // equals XMLNAME; otherwise it returns an empty string. When reading SchemaInfo
                // throws, the result is null rather than the empty string most other getters here
                // return on failure.
                if (_myXmlData == null) return "";
                try
                {
                    if (_myXmlData.SchemaInfo.GetType().Name.ToUpper() == "XMLNAME")
                    {
                        return _myXmlData.LocalName;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
                return "";
            }
        }

        /// <summary>
        /// Retourne tout les enfants du noeud. Si le noeud est un Attribut, aucun enfant ne sera retourné
        /// </summary>
        public ObdaLinXmlNodeList ChildNodes
        {

            get
            {
                // An empty wrapper gives an empty list rather than null.
                if (_myXmlData == null) return new ObdaLinXmlNodeList();
                try
                {
                    ObdaLinXmlNodeList nodelist = new ObdaLinXmlNodeList();
                    // The list wraps the node's XmlNodeList and is given this node's namespace
                    // manager, so prefixes known here are also known to the list.
                    return new ObdaLinXmlNodeList(_myXmlData.ChildNodes, this._myXmlNamespaceManager, _xmlLoaded);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return new ObdaLinXmlNodeList();
                }
            }
        }

        /// <summary>
        /// Cloner une copie du noeud. 
        /// </summary>
        /// <param name="deep">  A value of true specifies a recursive clone; false specifies a shallow clone.</param>
        /// <returns>Returns a ObdaLinXmlNode that is a clone of this node</returns>
        public ObdaLinXmlNode CloneNode(bool deep)
        {
            // XmlNode.CloneNode gives a copy owned by the same document but with no parent, so it
            // appears in the tree only after an append or insert. With deep set to false an
            // element keeps its attributes but loses its children.
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.CloneNode(deep));
            }
            catch (Exception ex)
            {
                // The deep flag is passed to the logger as text so a failure record shows which
                // kind of clone was asked for.
                Logger.WriteException(ex, _xmlLoaded, deep.ToString());
                return null;
            }
        }

        /// <summary>
        /// Retourne le type de node
        /// </summary>
        public Object DataType
        {
            // The cast keeps XmlNodeType's numeric value. The result only means something where
            // ObdaLinXmlNodeType members carry the same values as XmlNodeType.
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    return (ObdaLinXmlNodeType)_myXmlData.NodeType;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }

            }
        }

        public ObdaLinXmlNode Definition
        {

            get
            {

                return null;
            }
        }

        /// <summary>
        /// Retourne le premier child node du noeud
        /// </summary>
        public ObdaLinXmlNode FirstChild
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // When there is no first child, the wrapper is built around null, so callers
                    // test IsNull() on the result rather than comparing it with null.
                    return new ObdaLinXmlNode(_myXmlData.FirstChild);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Indique si le node possède des enfants
        /// </summary>
        public Boolean HasChildNodes()
        {
            // False covers three cases alike: an empty wrapper, a node with no children, and an
            // exception while reading.
            if (_myXmlData == null) return false;
            try
            {
                return _myXmlData.HasChildNodes;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return false;
            }
        }

        /// <summary>
        /// Ajoute le noeud enfant avant le noeud de référence.
        /// </summary>
        /// <param name="newchild">Noeud à ajouter</param>
        /// <param name="refChild">Noeud de reférence. Si NULL le noeud sera placé à la fin de l'arbre</param>
        /// <returns>Le noeud ajouté au dom, NULL si un problème est survenu</returns>
        public ObdaLinXmlNode InsertBefore(Object newchild, Object refChild)
        {
            // An empty wrapper inserts nothing and returns null.
            if (_myXmlData == null) return null;
            try
            {
                // Dispatch on the new child's exact runtime type name. Raw XmlElement and XmlNode
                // arguments go to overloads with no import retry; a raw XmlProcessingInstruction
                // still gets the declaration conversion. A null newchild throws on GetType and is
                // logged; an unknown type returns null without logging.
                String childtype = newchild.GetType().Name.ToUpper();
                switch (childtype)
                {
                    case "OBDALINXMLELEMENT":
                        return InsertBefore((ObdaLinXmlElement)newchild, refChild);
                    case "OBDALINXMLNODE":
                        return InsertBefore((ObdaLinXmlNode)newchild, refChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return InsertBefore((ObdaLinXmlProcessingInstruction)newchild, refChild);
                    case "XMLELEMENT":
                        return InsertBefore((XmlElement)newchild, refChild);
                    case "XMLNODE":
                        return InsertBefore((XmlNode)newchild, refChild);
                    case "XMLPROCESSINGINSTRUCTION":
                        return InsertBefore((XmlProcessingInstruction)newchild, refChild);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }

        }
        /// <summary>
        /// Inserts the element held by an ObdaLinXmlElement before the reference node, which may
        /// itself be a wrapper or a raw System.Xml node.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlElement xmlElement, Object refChild)
        {
            if (_myXmlData == null) return null;
            XmlNode impchild;
            try
            {
                // A null reference makes XmlNode.InsertBefore place the new node at the end of the
                // child list, the same result as an append.
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, null));
                }

                // The reference is unwrapped by its exact runtime type name, like the new child; a
                // reference of any other type returns null and nothing is inserted. The reference
                // must be a child of this node, otherwise System.Xml throws and the paths below
                // run.
                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (ArgumentException ex)
            {
                try
                {
                    // The imported copy goes through InsertBefore(XmlNode, Object), which does not
                    // import again, so the retry happens at most once. An ArgumentException caused
                    // by a reference that is not a child of this node also lands here, and the
                    // second attempt then fails, is logged and returns null.
                    impchild = _myXmlData.OwnerDocument.ImportNode(xmlElement.XmlElement, true);
                    return InsertBefore(impchild, refChild);
                }
                catch (Exception exImp)
                {
                    Logger.WriteException(exImp, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Other exception types with the different-document message get the same single
                // import retry; anything else is logged and returns null.
                if (ex.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        impchild = _myXmlData.OwnerDocument.ImportNode(xmlElement.XmlElement, true);
                        return InsertBefore(impchild, refChild);
                    }
                    catch (Exception exImp)
                    {
                        Logger.WriteException(exImp, _xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Same flow as the element overload, for the node held by an ObdaLinXmlNode: direct
        /// insert, then at most one deep import passed on to InsertBefore(XmlNode, Object).
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlNode xmlNode, Object refChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (ArgumentException ex)
            {
                try
                {
                    XmlNode impchild = _myXmlData.OwnerDocument.ImportNode(xmlNode.XmlNode, true);
                    return InsertBefore(impchild, refChild);
                }
                catch (Exception exImp)
                {
                    Logger.WriteException(exImp, _xmlLoaded);
                    return null;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    // This import is not inside its own try block, so an exception it raises
                    // leaves this method and is caught and logged by the public InsertBefore,
                    // which returns null.
                    XmlNode impchild = _myXmlData.OwnerDocument.ImportNode(xmlNode.XmlNode, true);
                    return InsertBefore(impchild, refChild);
                }
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Inserts a wrapped processing instruction before the reference node. There is no import
        /// retry here; any failure is logged and the method returns null.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlProcessingInstruction xmlPI, Object refChild)
        {
            if (_myXmlData == null) return null;
            ObdaLinXmlNode functionReturnValue;
            try
            {
                // An instruction whose data names both a version and an encoding is replaced by an
                // XmlDeclaration built from those values and inserted through the declaration
                // overload; the reference node decides placement as usual.
                XmlDeclaration declarationEncoding = createXmlDeclarationEncoding(xmlPI._myXmlData);
                if (declarationEncoding != null)
                {
                    return InsertBefore(declarationEncoding, refChild);
                }

                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                functionReturnValue = null;
            }
            return functionReturnValue;
        }
        /// <summary>
        /// Inserts a raw node as it is and only logs on failure. The import retries of the element
        /// and node overloads end here, which keeps them from repeating.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlNode xmlNode, Object refChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Raw XmlElement counterpart of the wrapper overloads, without unwrapping and without
        /// import retry: a failure for any reason is logged and yields null.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlElement xmlElement, Object refChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Raw processing-instruction counterpart: the declaration conversion still applies, but no
        /// import is tried.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlProcessingInstruction xmlPI, Object refChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                // The instruction is read directly here, where the wrapper overload passes the
                // node it holds.
                XmlDeclaration declarationEncoding = createXmlDeclarationEncoding(xmlPI);
                if (declarationEncoding != null)
                {
                    return InsertBefore(declarationEncoding, refChild);

                }

                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Inserts a declaration produced by createXmlDeclarationEncoding. System.Xml limits where
        /// a declaration may stand in a document; a placement it rejects throws and is logged, and
        /// null is returned.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlDeclaration xmlDeclaration, Object refChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, null));
                }

                switch (refChild.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, ((ObdaLinXmlElement)refChild).XmlElement));
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, ((ObdaLinXmlProcessingInstruction)refChild).XmlProcessingInstruction));
                    case "OBDALINXMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, ((ObdaLinXmlNode)refChild).XmlNode));
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, (XmlElement)refChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, (XmlNode)refChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, (XmlProcessingInstruction)refChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Crée les déclarations d'encoding
        /// </summary>
        protected XmlDeclaration createXmlDeclarationEncoding(XmlProcessingInstruction xmlPI)
        {
            // Builds an XmlDeclaration from processing-instruction data that holds both a version
            // and an encoding, or returns null. Example: for data version='1.0' encoding='UTF-8',
            // VERSION=' is found at 0 and ENCODING=' at 14; the version is read from index 9 up to
            // the quote at 12, giving 1.0, and the encoding from 24 up to the quote at 29, giving
            // UTF-8.
            string stconstVersionTest = "VERSION=";
            string stConstEncodingTest = "ENCODING=";
            string stSingleQuote = "'";
            int iVersionStartPos;
            int iEncodingStartPos;
            string stVersion;
            string stEncoding;
            try
            {
                // Empty or null data skips all parsing and ends at the final return null.
                if (!String.IsNullOrEmpty(xmlPI.Data))
                {
                    // Both searches ignore case under the current culture and include the opening
                    // single quote, so the quote character is fixed before the value is read.
                    iVersionStartPos = xmlPI.Data.IndexOf(stconstVersionTest + stSingleQuote, StringComparison.CurrentCultureIgnoreCase);
                    iEncodingStartPos = xmlPI.Data.IndexOf(stConstEncodingTest + stSingleQuote, StringComparison.CurrentCultureIgnoreCase);

                    // When either value is missing with single quotes, both are searched again
                    // with double quotes. Data that mixes the two, such as version='1.0'
                    // encoding="UTF-8", finds one value on each pass and so produces no
                    // declaration.
                    if (iVersionStartPos == -1 || iEncodingStartPos == -1)
                    {
                        stSingleQuote = "\"";
                        iVersionStartPos = xmlPI.Data.IndexOf(stconstVersionTest + stSingleQuote, StringComparison.CurrentCultureIgnoreCase);
                        iEncodingStartPos = xmlPI.Data.IndexOf(stConstEncodingTest + stSingleQuote, StringComparison.CurrentCultureIgnoreCase);                        
                    }

                    // Only when both keys are present; otherwise null is returned and callers keep
                    // the original instruction.
                    if (iVersionStartPos >= 0 && iEncodingStartPos >= 0)
                    {
                        // The value starts one character past the key and its quote and runs to
                        // the next matching quote. If no closing quote exists, IndexOf gives -1,
                        // the computed length is negative, Substring throws, and the catch returns
                        // null.
                        int iVersionEndPos = xmlPI.Data.IndexOf(stSingleQuote, iVersionStartPos + stconstVersionTest.Length + 1);
                        stVersion = xmlPI.Data.Substring(iVersionStartPos + stconstVersionTest.Length + 1, iVersionEndPos - (stconstVersionTest.Length + iVersionStartPos + 1));
                        int iEncodingEndPos = xmlPI.Data.IndexOf(stSingleQuote, iEncodingStartPos + stConstEncodingTest.Length + 1);
                        stEncoding = xmlPI.Data.Substring(iEncodingStartPos + stConstEncodingTest.Length + 1, iEncodingEndPos - (stConstEncodingTest.Length + iEncodingStartPos + 1));
                        // The declaration must be created by the document that will hold it: this
                        // node itself when it is the XmlDocument, otherwise its owner document. A
                        // node with neither yields null.
                        if (_myXmlData is XmlDocument)
                        {
                            return ((XmlDocument)(Object)_myXmlData).CreateXmlDeclaration(stVersion, stEncoding, null);                           
                        }
                        else if (_myXmlData.OwnerDocument != null)
                        {
                            return _myXmlData.OwnerDocument.CreateXmlDeclaration(stVersion, stEncoding, null);                            
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // A parse failure is logged and treated like data without a version or encoding.
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }

            return null;
        }

        /// <summary>
        ///  Retourne si le noeud est null indépendemment du contexte (nothing, empty)
        /// </summary>
        public Boolean IsNull()
        {
            // True after Dispose as well, since Dispose resets the wrapped node.
            if (_myXmlData == null) return true;
            return false;
        }

        /// <summary>
        /// Retourne le dernier child du node
        /// </summary>
        public ObdaLinXmlNode LastChild
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // As with FirstChild, a node with no children gives a wrapper around null, not
                    // null.
                    return new ObdaLinXmlNode(_myXmlData.LastChild);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Retourne le nom du node
        /// </summary>
        public String Name
        {
            get
            {
                // XmlNode.Name is the qualified name, such as a:item for a prefixed element, or a
                // fixed name such as #text for text nodes.
                if (_myXmlData == null) return "";
                try
                {
                    return _myXmlData.Name;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        public String NamespaceURI
        {

            get
            {
                // System.Xml gives an empty string for a node in no namespace, so an empty result
                // can mean either no namespace or an empty wrapper.
                if (_myXmlData == null) return "";
                try
                {
                    return _myXmlData.NamespaceURI;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Retourne le prochain noeud
        /// </summary>
        public ObdaLinXmlNode NextSibling
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // The last child gives a wrapper around null; check IsNull() on the result.
                    return new ObdaLinXmlNode(_myXmlData.NextSibling);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Retourne le nom du node
        /// </summary>
        public String NodeName
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // Returns exactly what Name returns.
                    return _myXmlData.Name;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        ///  Retourne le type de node 
        /// </summary>
        public ObdaLinXmlNodeType NodeType
        {
            get
            {
                // An empty wrapper reports ObdaLinXmlNodeType.None. The cast keeps XmlNodeType's
                // numeric value, so the result is meaningful only where the two enumerations share
                // values.
                if (_myXmlData == null) return ObdaLinXmlNodeType.None;
                try
                {
                    return (ObdaLinXmlNodeType)_myXmlData.NodeType;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return ObdaLinXmlNodeType.None;
                }
            }
        }

        /// <summary>
        /// Set le valeur typee du noeud
        /// </summary>
        public void SetNodeTypedValue(Object value)
        {
            // Routes through the NodeTypedValue setter, which already logs its own failures, so
            // this outer catch only sees what escapes that setter.
            try
            {
                NodeTypedValue = value;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Set ou retourne la valeur typee du noeud (byte[] en base64)
        /// </summary>
        public Object NodeTypedValue
        {
            get
            {
                // The getter returns the node's InnerText as a string, not a typed value, so a
                // value set from a byte array reads back as its Base64 text.
                if (_myXmlData == null) return "";
                try
                {
                    return _myXmlData.InnerText;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    // The type is recognised by runtime type name, so only an actual byte[] is
                    // encoded: bytes 1, 2, 3 become AQID. There is no null guard, so a null value
                    // or an empty wrapper throws here and is only logged.
                    if (value.GetType().Name.ToUpper() == "BYTE[]")
                    {
                        _myXmlData.InnerText = System.Convert.ToBase64String((byte[])value);
                    }
                    else
                    {
                        // Other values use their own ToString, so numbers and dates follow the
                        // current culture's formatting. On an element, setting InnerText replaces
                        // all child nodes with a single text node.
                        _myXmlData.InnerText = value.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        /// <summary>
        /// Retourne le type de noeud sous forme de string
        /// </summary>
        public String NodeTypeString
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // The enumeration name in lower case: an element gives element and a
                    // processing instruction gives processinginstruction.
                    XmlNodeType xmlnodetype = _myXmlData.NodeType;
                    return xmlnodetype.ToString().ToLower();
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        public Object NodeValue
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // System.Xml returns null as the Value of elements and documents, so null here
                    // does not by itself mean an empty wrapper.
                    return _myXmlData.Value;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
            set
            {
                try
                {
                    // ToString runs only when a node is wrapped, so a null value throws and is
                    // logged. System.Xml refuses a Value on node kinds such as elements, and that
                    // failure is logged as well, leaving the node unchanged.
                    if (_myXmlData != null)
                    {
                        _myXmlData.Value = value.ToString();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        /// <summary>
        /// Retourne le document auquel appartient le noeud.
        /// </summary>
        public ObdaLinXmlDocument OwnerDocument
        {

            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // A new document wrapper is created on each call. When this node is itself a
                    // document, System.Xml reports no owner document and the wrapper receives
                    // null.
                    ObdaLinXmlDocument returnmydocument = new ObdaLinXmlDocument();
                    returnmydocument.XmlDocument = _myXmlData.OwnerDocument;
                    return returnmydocument;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Retourne le noeud parent.
        /// </summary>
        public ObdaLinXmlNode ParentNode
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // Attributes and nodes not yet placed in a tree have no parent, so the wrapper
                    // is built around null.
                    return new ObdaLinXmlNode(_myXmlData.ParentNode);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        public Boolean Parsed
        {

            get
            {
                if (_myXmlData == null) return false;
                return false;
            }
        }

        /// <summary>
        /// Retourne le préfixe du namespace
        /// </summary>
        public String Prefix
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // System.Xml gives an empty string for a node without a prefix.
                    return _myXmlData.Prefix;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Retourne le noeud précédent.
        /// </summary>
        public ObdaLinXmlNode PreviousSibling
        {
            get
            {
                if (_myXmlData == null) return null;
                try
                {
                    // The first child gives a wrapper around null; check IsNull() on the result.
                    return new ObdaLinXmlNode(_myXmlData.PreviousSibling);
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Retire le noeud
        /// </summary>
        public ObdaLinXmlNode RemoveChild(Object childNode)
        {
            // An empty wrapper removes nothing and returns null.
            if (_myXmlData == null) return null;
            try
            {
                // Dispatch on the exact runtime type name, as in AppendChild; a null childNode
                // throws on GetType and is logged, and an unknown type returns null without
                // logging.
                switch (childNode.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return RemoveChild((ObdaLinXmlElement)childNode);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return RemoveChild((ObdaLinXmlProcessingInstruction)childNode);
                    case "OBDALINXMLNODE":
                        return RemoveChild((ObdaLinXmlNode)childNode);
                    case "XMLELEMENT":
                        return RemoveChild((XmlElement)childNode);
                    case "XMLNODE":
                        return RemoveChild((XmlNode)childNode);
                    case "XMLPROCESSINGINSTRUCTION":
                        return RemoveChild((XmlProcessingInstruction)childNode);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Unwraps the element and removes it from this node's children.
        /// </summary>
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlElement childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                // XmlNode.RemoveChild returns the removed node, which keeps its owner document and
                // can be inserted again. A node that is not a child of this node makes System.Xml
                // throw, which is logged, and null is returned.
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlNode childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                // Same as the element overload, for the node held by an ObdaLinXmlNode.
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlProcessingInstruction childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                // Same as the element overload, for the instruction held by an
                // ObdaLinXmlProcessingInstruction.
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode RemoveChild(XmlElement childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                // The raw System.Xml overloads pass the node through without unwrapping; failures
                // are handled the same way.
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode RemoveChild(XmlNode childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode RemoveChild(XmlProcessingInstruction childNode)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Remplace l'ancien noeud par le nouveau.
        /// </summary>
        /// <param name="newChild">Nouveau noeud</param>
        /// <param name="oldChild">Noeud remplacé</param>
        /// <returns>Noeud remplacé</returns>
        public ObdaLinXmlNode ReplaceChild(Object newChild, Object oldChild)
        {
            // An empty wrapper replaces nothing and returns null.
            if (_myXmlData == null) return null;
            try
            {
                // Replacement dispatches twice: this switch picks an overload by newChild's exact
                // runtime type name, and that overload switches on oldChild's type name. A null in
                // either argument throws on GetType and is logged; an unknown type at either level
                // returns null without logging.
                String childtype = newChild.GetType().Name.ToUpper();
                switch (childtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild((ObdaLinXmlElement)newChild, oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild((ObdaLinXmlProcessingInstruction)newChild, oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild((ObdaLinXmlNode)newChild, oldChild);
                    case "XMLELEMENT":
                        return ReplaceChild((XmlElement)newChild, oldChild);
                    case "XMLNODE":
                        return ReplaceChild((XmlNode)newChild, oldChild);
                    case "XMLPROCESSINGINSTRUCTION":
                        return ReplaceChild((XmlProcessingInstruction)newChild, oldChild);
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level for a wrapped element as the new child: wrapped old children go to
        /// the typed overloads, raw System.Xml old children are passed straight to
        /// XmlNode.ReplaceChild.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        // XmlNode.ReplaceChild returns the node taken out, so the wrapper returned
                        // here holds oldChild, not the new element.
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Typed pair overloads unwrap both sides and call XmlNode.ReplaceChild with no import
        /// step, so a new child owned by another document makes System.Xml throw; that is logged
        /// and null is returned.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level when the new child is an ObdaLinXmlNode; the rules match the
        /// element case.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level for a wrapped processing instruction. Unlike append and insert, no
        /// conversion into an XmlDeclaration happens on replace; the instruction is placed as it
        /// is.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level for a raw XmlElement as the new child.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level for a raw XmlNode as the new child.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Second dispatch level for a raw XmlProcessingInstruction as the new child, again without
        /// declaration conversion.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, Object oldChild)
        {
            if (_myXmlData == null) return null;
            try
            {
                String oldChildtype = oldChild.GetType().Name.ToUpper();
                switch (oldChildtype)
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }
        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null) return null;
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Sélectionne une liste de noeud à partir d'une requete xpath.
        /// </summary>
        /// <param name="queryString">requête xpath.</param>
        /// <returns>ObdaLinXmlNodeList contenant la liste des noeuds trouvés</returns>
        public ObdaLinXmlNodeList SelectNodes(String queryString)
        {
            // An empty wrapper returns null here rather than an empty list.
            if (_myXmlData == null) return null;
            try
            {
                ObdaLinXmlNodeList returnnodelist;
                // A colon after the first character selects the namespace manager, so //a:item and
                // child::item both use it, while a query with no colon runs without one.
                if (queryString.IndexOf(":") > 0)
                {
                    returnnodelist = new ObdaLinXmlNodeList(_myXmlData.SelectNodes(queryString, _myXmlNamespaceManager), _xmlLoaded);
                }
                else
                {
                    returnnodelist = new ObdaLinXmlNodeList(_myXmlData.SelectNodes(queryString), _xmlLoaded);
                }
                // On no match, a query with square brackets returns an empty list, unless it
                // contains [@type=, which goes to the LINQ fallback like a query without brackets.
                // So item[2] gives an empty list, while //a:item[@type='x'] and //a:item are
                // retried.
                if (returnnodelist.NodeList == null || returnnodelist.NodeList.Count == 0)
                {
                    if (queryString.Contains("[") && queryString.Contains("]") && !queryString.Contains("[@type="))
                    {
                        returnnodelist = new ObdaLinXmlNodeList();
                        return returnnodelist;
                    }
                    else returnnodelist = FindNodesFromXElement(queryString);
                }
                // The fallback may return null; that becomes an empty list, so a caller gets null
                // only from an empty wrapper or an exception.
                if (returnnodelist != null)
                {
                    returnnodelist.XmlNamespaceManager = this._myXmlNamespaceManager;
                }
                else returnnodelist = new ObdaLinXmlNodeList();
                return returnnodelist;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, queryString);
                return null;
            }
        }
        /// <summary>
        /// LINQ to XML fallback for SelectNodes. Matches are copies of elements from this node's
        /// subtree loaded into a new XmlDocument, so changes made through the returned list do not
        /// reach the wrapped document. No match, or a failed search, gives null.
        /// </summary>
        private ObdaLinXmlNodeList FindNodesFromXElement(string querystring)
        {
            try
            {
                System.Collections.Generic.List<XElement> result = FindXNodesFromXElement(querystring);
                if (result == null) return null;
                if (result.Count == 0) return null;
                XmlDocument doc = new XmlDocument();
                // The first match seeds the document; with a single match its children are
                // returned as the list, which is just that copied element.
                doc.Load(result[0].CreateReader());
                if (result.Count == 1)
                {
                    return new ObdaLinXmlNodeList(doc.ChildNodes, _xmlLoaded);
                }
                else
                {
                    // With several matches, the root is replaced by an empty container element,
                    // so offset stays 0 and every match, the first included, is added under it.
                    // For matches <a/>, <b/> and <c/>, the list is a, b, c.
                    doc.ReplaceChild(doc.CreateElement("nodes"), doc.DocumentElement);
                    int offset = 0;
                    if (doc.DocumentElement != null)
                    {
                        if (doc.DocumentElement.ChildNodes != null)
                        {
                            if (doc.DocumentElement.ChildNodes.Count > 0)
                            {
                                offset = 1;  //Le document est créé avec des noeud Root (Document et DocumentFragment). XMLDOM ne les prends pas en compte, c'est la racine qui est le Element
                            }
                        }
                    }

                    foreach (var node in result.Skip(offset))  //Skip premier Element si migré documentFragment ou Document
                    {
                        // Each match gets its own XmlDocument because an XElement reader loads one
                        // element as a document root; ImportNode then copies it into the shared
                        // container document.
                        XmlDocument docappend = new XmlDocument();
                        docappend.Load(node.CreateReader());
                        // On the first pass LastChild is null, and XmlNode.InsertAfter with a null
                        // reference puts the node first; later passes insert after the previous
                        // last, so matches keep their search order.
                        var caller = doc.DocumentElement.LastChild;
                        var appender = doc.ImportNode(docappend.DocumentElement, true);
                        doc.DocumentElement.InsertAfter(appender, caller);
                    }

                    return new ObdaLinXmlNodeList(doc.DocumentElement.ChildNodes, _xmlLoaded);



                }

            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, querystring);
                return null;
            }

        }

        private System.Collections.Generic.List<XElement> FindXNodesFromXElement(string querystring, string previousnodename = "", string previousnodens = "", XObject baseElement = null)
        {
            string Firstlevel = "";
            string Nextlevel = "";

            String name = "";
            String prefix = "", AttributName = "", AttributValue = "";
            Boolean isDocument = false;
            try
            {
                // Both / and // prefixes are removed, so /root/item and //root/item behave the
                // same, and the first step may match at any depth.
                querystring = querystring.TrimStart('/');
                if (querystring.Contains("/"))
                {
                    Firstlevel = querystring.Substring(0, querystring.IndexOf("/"));
                    Nextlevel = querystring.Substring(querystring.IndexOf("/") + 1);
                }
                else
                {
                    Firstlevel = querystring;
                }
                if (Firstlevel.Contains("[@"))
                {
                    // Trace for item[@id='7']: AttributName becomes id='7'] then id, AttributValue
                    // becomes '7'] then '7' then 7 after quotes are removed, and Firstlevel
                    // becomes item. Only one attribute test is read per step.
                    AttributName = Firstlevel.Substring(Firstlevel.IndexOf("[@") + 2);
                    AttributValue = AttributName.Substring(AttributName.IndexOf('=') + 1);
                    AttributName = AttributName.Substring(0, AttributName.IndexOf('='));
                    AttributValue = AttributValue.Substring(0, AttributValue.IndexOf(']'));
                    AttributValue = AttributValue.Replace("'", "");
                    Firstlevel = Firstlevel.Substring(0, Firstlevel.IndexOf("[@"));
                }
                else
                {
                    AttributName = ""; AttributValue = "";
                }
                XObject _XElement = null;
                if (baseElement != null)
                {
                    _XElement = baseElement;
                }
                else
                {

                    // On the first call the subtree of the wrapped node is loaded into a new
                    // XDocument; deeper calls search under the XElement found one level up.
                    // XDocument.Descendants includes the root element itself, while
                    // XElement.Descendants excludes the base element.
                    _XElement = XDocument.Load(_myXmlData.CreateNavigator().ReadSubtree());
                    isDocument = true;
                }

                System.Collections.Generic.List<XElement> search;

                if (Firstlevel.Contains(":"))
                {
                    // A prefixed step must match the local name and the namespace that the
                    // namespace manager maps the prefix to; an unknown prefix gives null from
                    // LookupNamespace and so matches no element with a namespace.
                    name = Firstlevel.Substring(Firstlevel.IndexOf(":") + 1);
                    prefix = Firstlevel.Substring(0, Firstlevel.IndexOf(":"));
                    if (isDocument)
                        search = ((XDocument)_XElement).Descendants().Where(p => p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix) && ((String.IsNullOrEmpty(AttributName)) || (p.Attributes().Count() > 0 && p.Attribute(AttributName) != null && p.Attribute(AttributName).Value == AttributValue)) && ((String.IsNullOrEmpty(previousnodename)) || (p.Parent.Name.LocalName == previousnodename)) && ((String.IsNullOrEmpty(previousnodens)) || (p.Parent.Name.NamespaceName == previousnodens))).ToList();
                    else
                        search = ((XElement)_XElement).Descendants().Where(p => p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix) && ((String.IsNullOrEmpty(AttributName)) || (p.Attributes().Count() > 0 && p.Attribute(AttributName) != null && p.Attribute(AttributName).Value == AttributValue)) && ((String.IsNullOrEmpty(previousnodename)) || (p.Parent.Name.LocalName == previousnodename)) && ((String.IsNullOrEmpty(previousnodens)) || (p.Parent.Name.NamespaceName == previousnodens))).ToList();
                }
                else
                {
                    // An unprefixed step compares the local name only, so it matches elements of
                    // that name in any namespace.
                    if (isDocument)
                        search = ((XDocument)_XElement).Descendants().Where(p => p.Name.LocalName == Firstlevel && ((String.IsNullOrEmpty(AttributName)) || (p.Attributes().Count() > 0 && p.Attribute(AttributName) != null && p.Attribute(AttributName).Value == AttributValue)) && ((String.IsNullOrEmpty(previousnodename)) || (p.Parent.Name.LocalName == previousnodename)) && ((String.IsNullOrEmpty(previousnodens)) || (p.Parent.Name.NamespaceName == previousnodens))).ToList();
                    else //si pas migré en XDocument, pas de notion de document
                        search = ((XElement)_XElement).Descendants().Where(p => p.Name.LocalName == Firstlevel && ((String.IsNullOrEmpty(AttributName)) || (p.Attributes().Count() > 0 && p.Attribute(AttributName) != null && p.Attribute(AttributName).Value == AttributValue)) && ((String.IsNullOrEmpty(previousnodename)) || (p.Parent.Name.LocalName == previousnodename)) && ((String.IsNullOrEmpty(previousnodens)) || (p.Parent.Name.NamespaceName == previousnodens))).ToList();
                }
                // The last step's matches are the result; for earlier steps each match is searched
                // again.
                if (String.IsNullOrWhiteSpace(Nextlevel))
                {
                    return search;
                }
                else
                {
                    var nextlevelsearch = new System.Collections.Generic.List<XElement>();

                    foreach (var srh in search)
                    {
                        // The current step's local name and resolved namespace are passed down as
                        // the parent constraint. For an unprefixed step the name passed is empty,
                        // so the next level checks no parent name.
                        var result = FindXNodesFromXElement(Nextlevel, name, this._myXmlNamespaceManager.LookupNamespace(prefix), srh);

                        foreach (var toadd in result)
                        {
                            // Results are appended in the order of the current matches, each
                            // followed by what was found beneath it.
                            nextlevelsearch.Add(toadd);
                        }

                    }
                    return nextlevelsearch;


                }

            }
            catch (Exception ex)
            {
                // All three inputs are logged together so a failure can be tied to the step being
                // matched.
                Logger.WriteException(ex, _xmlLoaded, inputStrings: new[] { querystring, previousnodename, previousnodens });
                return null;
            }
        }


        /// <summary>
        /// Sélectionne le premier noeud à partir d'une requete xpath.
        /// </summary>
        /// <param name="queryString">requête xpath.</param>
        /// <returns>ObdaLinXmlNode contenant le noeud trouvé</returns>
        public ObdaLinXmlNode SelectSingleNode(String queryString)
        {
            // An empty wrapper returns null.
            if (_myXmlData == null) return null;
            try
            {
                ObdaLinXmlNode returnnode;
                // Same colon rule as SelectNodes: a colon after the first character routes the
                // query through the namespace manager.
                if (queryString.IndexOf(":") > 0)
                {
                    returnnode = new ObdaLinXmlNode(_myXmlData.SelectSingleNode(queryString, _myXmlNamespaceManager));
                }
                else
                {
                    returnnode = new ObdaLinXmlNode(_myXmlData.SelectSingleNode(queryString));
                }
                // The result is a wrapper even when nothing matched; its wrapped node being null
                // is what triggers the LINQ fallback.
                if (returnnode._myXmlData == null)
                    returnnode = FindSingleNodeFromXElement(queryString);
                if (returnnode != null)
                {
                    // The result gets this wrapper's namespace manager so prefixed queries on it
                    // keep resolving; a null from the fallback is returned as null.
                    returnnode._myXmlNamespaceManager = this._myXmlNamespaceManager;
                }

                return returnnode;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, queryString);
                return null;
            }
        }
        /// <summary>
        /// Single-node LINQ fallback. Unlike the list variant it only strips a leading //, parses
        /// no attribute test and applies no parent constraint; at each step it takes the first
        /// descendant with a matching local name, and namespace when prefixed, and follows only
        /// that one.
        /// </summary>
        private ObdaLinXmlNode FindSingleNodeFromXElement(string querystring, XElement baseElement = null)
        {
            if (_myXmlData == null) return null;
            string Firstlevel = "";
            string Nextlevel = "";
            Boolean isDocument = false;
            try
            {
                if (querystring.StartsWith("//"))
                {
                    querystring = querystring.Substring(2);
                }

                if (querystring.Contains("/"))
                {
                    Firstlevel = querystring.Substring(0, querystring.IndexOf("/"));
                    Nextlevel = querystring.Substring(querystring.IndexOf("/") + 1);
                }
                else
                {
                    Firstlevel = querystring;
                }

                XObject _XElement = null;
                if (baseElement != null)
                {
                    _XElement = baseElement;
                }
                else
                {
                    _XElement = XDocument.Load(_myXmlData.CreateNavigator().ReadSubtree());
                    isDocument = true;
                }
                XElement foundelement = null;
                System.Collections.Generic.IEnumerable<XElement> search = null;
                if (Firstlevel.Contains(":"))
                {
                    string name = Firstlevel.Substring(Firstlevel.IndexOf(":") + 1);
                    string prefix = Firstlevel.Substring(0, Firstlevel.IndexOf(":"));
                    if (isDocument)
                        search = ((XDocument)_XElement).Descendants().Where(p => p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix));
                    else
                    {
                        search = ((XElement)_XElement).Descendants().Where(p => p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix));
                    }
                }
                else
                {
                    if (isDocument)
                        search = ((XDocument)_XElement).Descendants().Where(p => p.Name.LocalName == Firstlevel);
                    else
                    {
                        search = ((XElement)_XElement).Descendants().Where(p => p.Name.LocalName == Firstlevel);
                    }


                }

                if (search != null)
                {
                    // Count() enumerates the full search once before First() runs it again; both
                    // only read the copy.
                    if (search.Count() > 0)
                    {
                        foundelement = search.First();
                    }
                }
                if (foundelement == null)
                {
                    return null;
                }
                else
                {
                    if (String.IsNullOrEmpty(Nextlevel))
                    {
                        // The match is serialized and reparsed into a new XmlDocument, so the
                        // returned node is a detached copy whose edits do not reach the wrapped
                        // document.
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(foundelement.ToString());
                        return new ObdaLinXmlNode(doc.FirstChild);
                    }
                    else
                        return FindSingleNodeFromXElement(Nextlevel, foundelement);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, querystring);
                return null;
            }
        }

        public Boolean Specified
        {

            get
            {
                if (_myXmlData == null) return false;
                return false;
            }
        }

        public ObdaLinXmlDomText SplitText(int offset)
        {
            if (_myXmlData == null) return null;
            return null;
        }

        public String Text
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // InnerText joins the text of all descendants, so for <a>x<b>y</b></a> the
                    // result is xy.
                    return _myXmlData.InnerText;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    // Setting InnerText on an element replaces all its children with one text
                    // node; on an empty wrapper the value is ignored.
                    if (_myXmlData != null)
                    {
                        _myXmlData.InnerText = value;
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        public String TransformNode(ObdaLinXmlNode stylesheet)
        {
            if (_myXmlData == null) return "";
            return "";
        }

        public void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref Object outputobject)
        {
        }

        public String Value
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // Exactly XmlElement by runtime type name returns InnerText, so
                    // <a>x<b>y</b></a> gives xy; other node kinds give XmlNode.Value, such as an
                    // attribute's value or a text node's text.
                    if (_myXmlData.GetType().Name.ToUpper() == "XMLELEMENT")
                    {
                        return _myXmlData.InnerText;
                    }
                    else
                    {
                        return _myXmlData.Value;
                    }
                }
                catch (Exception ex)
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
                        // For an element, the value replaces all children with one text node; for
                        // other node kinds it sets Value, which System.Xml refuses for some kinds,
                        // and that failure is logged.
                        if (_myXmlData.GetType().Name.ToUpper() == "XMLELEMENT")
                        {
                            _myXmlData.InnerText = value;
                        }
                        else
                        {
                            _myXmlData.Value = value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                }
            }
        }

        /// <summary>
        /// Retourne le contenu XML du noeud.
        /// </summary>
        public String Xml
        {
            get
            {
                if (_myXmlData == null) return "";
                try
                {
                    // OuterXml includes the node's own markup: an element gives its tag,
                    // attributes and content, not just the content.
                    return _myXmlData.OuterXml;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Points this wrapper at the same underlying node and namespace manager as objSrc. Type
        /// checks use exact types, so subclasses of the listed wrappers are ignored silently. A
        /// document source is taken only when this object is itself a ObdaLinXmlDocument. If the
        /// node is not a T, the cast throws before anything is assigned, and the exception is
        /// logged. _xmlLoaded and _myXmlNameTable are not copied.
        /// </summary>
        public void Parse(Object objSrc)
        {
            try
            {
                if (objSrc.GetType() == typeof(ObdaLinXmlElement))
                {
                    this._myXmlData = (T)(Object)((ObdaLinXmlElement)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlElement)objSrc)._myXmlNamespaceManager;
                }
                else if (objSrc.GetType() == typeof(ObdaLinXmlNode))
                {
                    this._myXmlData = (T)(Object)((ObdaLinXmlNode)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlNode)objSrc)._myXmlNamespaceManager;
                }
                else if (objSrc.GetType() == typeof(ObdaLinXmlDocument) && this.GetType() == typeof(ObdaLinXmlDocument))
                {
                    this._myXmlData = (T)(Object)((ObdaLinXmlDocument)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlDocument)objSrc)._myXmlNamespaceManager;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// Retourne le namespaceManager contenu dans le document, ceci permet de récupérer les namespace via un XmlNode
        /// </summary>
        public XmlNamespaceManager XmlNamespaceManager
        {


            get
            {
                try
                {
                    // Returns the same instance this wrapper uses, not a copy, so namespaces
                    // pushed on it are seen here and by the node from SelectSingleNode, which
                    // receives the same reference.
                    return _myXmlNamespaceManager;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }
        #endregion

        #region DISPOSE / DESTRUCTOR
        public void Dispose()
        {
            try
            {
                // A repeated call skips the clearing and the forced collection but still reaches
                // SuppressFinalize.
                if (!_disposed)
                {
                    bool boolCollect = false;
                    String _TypeName = "";
                    if (_myXmlData != null)
                    {
                        // The switch reads the wrapped node's exact runtime type name; a wrapped
                        // XmlDocument marks the object for a forced collection after the
                        // references are dropped.
                        _TypeName = _myXmlData.GetType().Name.ToUpper();
                        switch (_TypeName)
                        {
                            case "XMLDOCUMENT":
                            case "OBDALINXMLDOCUMENT":
                                boolCollect = true;
                                break;
                            case "XMLNODELIST":
                            case "OBDALINXMLNODELIST":
                                try
                                {
                                    ((IDisposable)_myXmlData).Dispose();
                                }
                                catch (Exception)
                                {
                                }
                                break;
                        }
                    }
                    // After this the wrapper behaves as empty: IsNull() is true, getters return
                    // their empty defaults, and XPath methods return null.
                    _myXmlData = default(T);
                    _myXmlNameTable = null;
                    _myXmlNamespaceManager = null;
                    if (boolCollect)
                    {
                        // A full collection followed by a wait for pending finalizers, run only
                        // when a whole document was released; this blocks the calling thread until
                        // finalizers finish.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    _disposed = true;
                }
                // Called on every Dispose call, repeated ones included.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }
        #endregion

    }
}
