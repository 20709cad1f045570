/*
 * Wraps one System.Xml node of type T behind loosely typed members that do not throw: each checks
 * that a node is held, logs any exception through Logger.WriteException with the _xmlLoaded
 * context, and returns null, an empty string, false or an empty wrapper instead. Object-taking
 * edit methods pick a typed private overload by the upper-cased runtime type name, unwrap ObdaLin
 * wrappers to their inner XmlNode, and wrap the DOM result in a new ObdaLinXmlNode. SelectNodes
 * and SelectSingleNode run XPath, using the shared namespace manager for prefixed queries, then
 * fall back to a step-by-step search over a LINQ to XML copy. Dispose clears all references.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// T fixes which DOM node kind is held, and Parse casts incoming nodes to it, so a derived
    /// wrapper picks T to match the node it holds. Results of navigation and of edits come back as
    /// new ObdaLinXmlNode instances, not as the caller's own wrapper objects.
    /// </summary>
    public class ObdaLinXmlNodeBase<T> : _ObdaLinXmlNodeBase
        where T : XmlNode
    {
        /// <summary>
        /// Leaves _myXmlData null, so a new instance starts empty: IsNull returns true and every
        /// member returns its empty value until Parse or derived code stores a node.
        /// </summary>
        public ObdaLinXmlNodeBase()
        {
        }
        /// <summary>
        /// The wrapped DOM node; null means the wrapper is empty. Each member tests it before use,
        /// and Dispose sets it back to null.
        /// </summary>
        protected T _myXmlData;
        /// <summary>
        /// Cleared by Dispose together with the node and the namespace manager.
        /// </summary>
        protected XmlNameTable _myXmlNameTable;
        /// <summary>
        /// Resolves prefixes: prefixed XPath in SelectNodes and SelectSingleNode uses it, the LINQ
        /// fallback searches look prefixes up in it, and it is copied onto returned lists and
        /// single nodes so that later queries made from them resolve the same prefixes.
        /// </summary>
        protected XmlNamespaceManager _myXmlNamespaceManager;
        /// <summary>
        /// Set at the end of Dispose so that later calls skip the cleanup.
        /// </summary>
        protected bool _disposed;
        /// <summary>
        /// Context text passed with every logged exception and to each node list built here.
        /// </summary>
        protected string _xmlLoaded = "";

        //Methods

        public ObdaLinXmlNode AppendChild(object newChild)
        {
            // An empty wrapper returns null at once, before newChild is inspected, so nothing is
            // logged in that case.
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with1 = newChild.GetType();
                // Dispatch is by exact runtime type name, upper-cased: a type with any other name,
                // such as XmlText, XmlComment or a differently named wrapper, matches no case and
                // yields null with no change. A null newChild throws at GetType inside the try, is
                // logged and returns null.
                switch (_with1.Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        // The wrapper overloads retry on an imported copy when the node belongs to
                        // another document; the raw DOM cases below append directly, so a node
                        // from another document fails there, is logged and returns null.
                        return AppendChild((ObdaLinXmlElement)newChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return AppendChild((ObdaLinXmlProcessingInstruction)newChild);
                    case "OBDALINXMLNODE":
                        return AppendChild((ObdaLinXmlNode)newChild);
                    case "XMLELEMENT":
                        // XmlNode.AppendChild returns the node it appended, and that is what gets
                        // wrapped; if newChild already had a parent, the DOM moves it rather than
                        // copying it.
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlElement)newChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlNode)newChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.AppendChild((XmlProcessingInstruction)newChild));
                    default:
                        return null;
                }
            }
            catch (Exception exc)
            {
                // Every failure on this path is reduced to a log entry and a null result, so
                // callers must check the return value to know whether the append happened.
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// If the element already has a parent it is moved. An ArgumentException, which the DOM
        /// raises for a node created by another document, triggers a deep ImportNode into this
        /// node's owner document and an append of that copy; the caller's ObdaLinXmlElement then
        /// still wraps the original, unattached element, while the returned wrapper holds the copy.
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
            catch (ArgumentException aerror)
            {
                try
                {
                    // ImportNode with deep set to true copies the element, its attributes and its
                    // whole subtree into the owner document; only that copy is inserted, and a
                    // failure of the import or of the second append is logged and gives null.
                    var tempNode = _myXmlData.OwnerDocument.ImportNode(newChild.XmlElement, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(tempNode));
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                // Compares the message case-insensitively against the DOM's cross-document text,
                // so an exception of another type carrying that message gets the same
                // import-and-append retry; any other exception is logged and gives null.
                if (exc.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        var tempNode = _myXmlData.OwnerDocument.ImportNode(newChild.XmlElement, true);
                        return new ObdaLinXmlNode(_myXmlData.AppendChild(tempNode));
                    }
                    catch (Exception exc1)
                    {
                        Logger.WriteException(exc1, this._xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Before appending, the instruction's data is checked for both a version and an encoding
        /// pair; when both are found, an XmlDeclaration with those values is appended in place of
        /// the instruction, otherwise the instruction itself is appended. There is no
        /// cross-document retry here, so an instruction from another document fails, is logged and
        /// returns null.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlProcessingInstruction newChild)
        {

            if (_myXmlData == null)
            {
                return null;
            }

            try
            {

                //Create encoding section , if exists
                var encoding = createXmlDeclarationEncoding(newChild._myXmlData);

                // createXmlDeclarationEncoding returns null both when the data lacks the two pairs
                // and when it fails, so either case falls through to appending the raw
                // instruction.
                if (encoding != null)
                {
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(encoding));
                }
                else
                {
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlProcessingInstruction));
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Same flow as the element overload but unwrapped to XmlNode, so any node kind held by an
        /// ObdaLinXmlNode can be appended, with the same import-and-retry for nodes from another
        /// document.
        /// </summary>
        private ObdaLinXmlNode AppendChild(ObdaLinXmlNode newChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // On success the returned wrapper holds the appended node itself, which is now a
                // child of this node.
                return new ObdaLinXmlNode(_myXmlData.AppendChild(newChild.XmlNode));
            }
            catch (ArgumentException aerror)
            {
                try
                {
                    // The copy, not newChild.XmlNode, becomes the child; the caller's wrapper
                    // keeps pointing at the original node of the other document.
                    var tempNode = _myXmlData.OwnerDocument.ImportNode(newChild.XmlNode, true);
                    return new ObdaLinXmlNode(_myXmlData.AppendChild(tempNode));
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                if (exc.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        var tempNode = _myXmlData.OwnerDocument.ImportNode(newChild.XmlNode, true);
                        return new ObdaLinXmlNode(_myXmlData.AppendChild(tempNode));
                    }
                    catch (Exception exc1)
                    {
                        Logger.WriteException(exc1, this._xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Always returns a map object, never null: an empty map when no node is held or on
        /// failure, otherwise a map built from the DOM attribute collection and _xmlLoaded.
        /// </summary>
        public ObdaLinXmlNamedNodeMap Attributes
        {
            get
            {
                if (_myXmlData == null)
                {
                    return new ObdaLinXmlNamedNodeMap();
                }
                try
                {
                    // The DOM reports no attribute collection for node kinds that cannot carry
                    // attributes, such as text nodes, and that value is passed to the map as it
                    // is.
                    return new ObdaLinXmlNamedNodeMap((XmlNamedNodeMap)_myXmlData.Attributes, this._xmlLoaded);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return new ObdaLinXmlNamedNodeMap();
                }
            }
        }

        /// <summary>
        /// Gives the local name, the part after any prefix, only when the runtime type of
        /// SchemaInfo is named XmlName, compared upper-cased; other schema-info types give an empty
        /// string. An exception gives null, not the empty string used for an empty wrapper.
        /// </summary>
        public string BaseName
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    // The type name is compared as a string, so a schema-info object of a derived
                    // or different class fails this test even if it carries the same name data.
                    if (_myXmlData.SchemaInfo.GetType().Name.ToUpper() == "XMLNAME")
                    {
                        return _myXmlData.LocalName;
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }

                return "";
            }
        }

        /// <summary>
        /// Returns a list wrapper over the DOM children that carries this instance's namespace
        /// manager, so SelectNodes on the children resolves the same prefixes; an empty wrapper or
        /// a failure gives an empty list rather than null.
        /// </summary>
        public ObdaLinXmlNodeList ChildNodes
        {
            get
            {
                if (_myXmlData == null)
                {
                    return new ObdaLinXmlNodeList();
                }
                try
                {
                    ObdaLinXmlNodeList tmpChildNodes;
                    tmpChildNodes = new ObdaLinXmlNodeList();
                    // The list is built from the DOM child collection together with the namespace
                    // manager and the context text.
                    return new ObdaLinXmlNodeList(_myXmlData.ChildNodes, this._myXmlNamespaceManager, this._xmlLoaded);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return new ObdaLinXmlNodeList();
                }

            }
        }

        /// <summary>
        /// XmlNode.CloneNode returns a copy owned by the same document but with no parent; deep
        /// copies the whole subtree, otherwise only the node itself (an element keeps its
        /// attributes). The returned wrapper is built from the node alone, without this instance's
        /// namespace manager.
        /// </summary>
        public ObdaLinXmlNode CloneNode(bool deep)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.CloneNode(deep));
            }
            catch (Exception exc)
            {
                // The deep flag is logged alongside the exception so the failing call can be told
                // apart.
                Logger.WriteException(exc, this._xmlLoaded, deep.ToString());
                return null;
            }
        }

        /// <summary>
        /// The node type is cast to ObdaLinXmlNodeType by its numeric value and returned boxed.
        /// </summary>
        public object DataType
        {
            get
            {
                // Unlike NodeType, which returns None, an empty wrapper or failure gives null
                // here, so callers must handle a null object.
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return (ObdaLinXmlNodeType) _myXmlData.NodeType;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }

            }
        }

        public ObdaLinXmlNode Definition
        {
            get { return null; }
        }

        /// <summary>
        /// With no child the DOM returns null, which is still wrapped, so the result is a non-null
        /// wrapper holding no node; SelectSingleNode relies on the same pattern when it tests the
        /// inner node. Only an empty instance or a failure gives null itself.
        /// </summary>
        public ObdaLinXmlNode FirstChild
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNode(_myXmlData.FirstChild);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// False both for a node without children and for an empty wrapper or a failure, so it
        /// cannot tell these apart; IsNull can.
        /// </summary>
        public bool HasChildNodes()
        {
            if (_myXmlData == null)
            {
                return false;
            }
            try
            {
                return _myXmlData.HasChildNodes;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return false;
            }
        }

        /// <summary>
        /// Picks the typed overload from the new child's runtime type name; each overload then
        /// dispatches again on refChild. A null refChild means append at the end, because
        /// XmlNode.InsertBefore with a null reference inserts after the last child. A null
        /// newchild, or a node kind without a case, gives null.
        /// </summary>
        public ObdaLinXmlNode InsertBefore(object newchild, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with2 = newchild;
                switch (_with2.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// The element is inserted before the node unwrapped from refChild, which must be a child
        /// of this node or the DOM throws. On ArgumentException the element is deep-imported into
        /// this node's owner document and the copy re-dispatched through the XmlElement overload;
        /// that overload has no import retry, so a second failure is logged and returns null.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlElement xmlElement, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {

                // A null reference must be handled before the switch, because refChild.GetType()
                // would throw on it.
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement.XmlElement, null));
                }

                var _with3 = refChild;
                // A reference whose type name matches no case returns null with no insertion, even
                // though the new element itself is valid.
                switch (_with3.GetType().Name.ToUpper())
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
            catch (ArgumentException aerror)
            {
                try
                {
                    // The cast keeps the copy typed as XmlElement so overload resolution sends it
                    // to the XmlElement overload, which repeats the refChild dispatch.
                    var tempNode = (XmlElement)_myXmlData.OwnerDocument.ImportNode(xmlElement.XmlElement, true);
                    return InsertBefore(tempNode, refChild);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                // Same message match as in AppendChild, giving the cross-document retry to
                // exceptions of other types carrying that text.
                if (exc.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    try
                    {
                        var tempNode = (XmlElement)_myXmlData.OwnerDocument.ImportNode(xmlElement.XmlElement, true);
                        return InsertBefore(tempNode, refChild);
                    }
                    catch (Exception exc1)
                    {
                        Logger.WriteException(exc1, this._xmlLoaded);
                        return null;
                    }
                }
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }       
        }

        /// <summary>
        /// Mirrors the element overload for wrapped nodes of any kind; after an import, the XmlNode
        /// overload performs the insert.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlNode xmlNode, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                if (refChild == null)
                {
                    // With no reference node the wrapped node goes after the current last child.
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode.XmlNode, null));
                }

                var _with4 = refChild;
                switch (_with4.GetType().Name.ToUpper())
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
            catch (ArgumentException aerror)
            {
                try
                {
                    // ImportNode returns XmlNode, so the retry binds to the XmlNode overload.
                    var tempNode = _myXmlData.OwnerDocument.ImportNode(xmlNode.XmlNode, true);
                    return InsertBefore(tempNode, refChild);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
            catch (Exception exc)
            {
                // Here the import is not inside its own try: an exception from ImportNode leaves
                // this method and is logged by the catch of the public InsertBefore, which then
                // returns null.
                if (exc.Message.ToLower() == "The node to be inserted is from a different document context.".ToLower())
                {
                    var tempNode = _myXmlData.OwnerDocument.ImportNode(xmlNode.XmlNode, true);
                    return InsertBefore(tempNode, refChild);
                }
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Instructions whose data hold both a version and an encoding are inserted as an
        /// XmlDeclaration built from them, through the XmlDeclaration overload; others are inserted
        /// unchanged. No import retry is attempted.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(ObdaLinXmlProcessingInstruction xmlPI, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // The declaration is built from the owner document, so it belongs to this document
                // even when the wrapped instruction came from another one.
                var encoding = createXmlDeclarationEncoding(xmlPI._myXmlData);
                if (encoding != null)
                {
                    return InsertBefore(encoding, refChild);
                }
                else
                {
                    if (refChild == null)
                    {
                        // Without a reference node the instruction goes at the end of the
                        // children.
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI.XmlProcessingInstruction, null));
                    }

                    var _with5 = refChild;
                    switch (_with5.GetType().Name.ToUpper())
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
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Inserts a raw DOM node with no unwrapping of the new child and no import retry, so a
        /// node from another document fails, is logged and returns null. The import retry of the
        /// wrapped-node overload ends here.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlNode xmlNode, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // Same null-reference rule as the other overloads: append at the end.
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlNode, null));
                }

                var _with6 = refChild;
                switch (_with6.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Chosen by overload resolution for XmlElement arguments, including the imported copy made
        /// by the ObdaLinXmlElement overload; behaves like the XmlNode overload.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlElement xmlElement, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlElement, null));
                }

                var _with7 = refChild;
                switch (_with7.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Converts to an XmlDeclaration when the data carry a version and an encoding, as the
        /// wrapped-instruction overload does; otherwise inserts the instruction as it is.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlProcessingInstruction xmlPI, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // Conversion is tried first, so an instruction with both pairs is never inserted
                // in its own form.
                var encoding = createXmlDeclarationEncoding(xmlPI);
                if (encoding != null)
                {
                    return InsertBefore(encoding, refChild);
                }
                else
                {
                    if (refChild == null)
                    {
                        return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlPI, null));
                    }

                    var _with8 = refChild;
                    switch (_with8.GetType().Name.ToUpper())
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
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Target of both instruction overloads when conversion succeeds; any DOM rejection of the
        /// declaration at the chosen position is logged and returns null.
        /// </summary>
        private ObdaLinXmlNode InsertBefore(XmlDeclaration xmlDeclaration, object refChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                // A null reference places the declaration after the last child.
                if (refChild == null)
                {
                    return new ObdaLinXmlNode(_myXmlData.InsertBefore(xmlDeclaration, null));
                }

                var _with9 = refChild;
                switch (_with9.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Pulls the version and encoding values out of the instruction's data text and builds an
        /// XmlDeclaration with standalone left null. Both indicators are found case-insensitively
        /// with single quotes first; if either is missing, both are searched again with double
        /// quotes, so mixed quoting finds nothing and null is returned. Example: data version='1.0'
        /// encoding='UTF-8' finds version at 0 and encoding at 14; values start at 9 and 24,
        /// closing quotes sit at 12 and 29, giving 1.0 and UTF-8.
        /// </summary>
        protected XmlDeclaration createXmlDeclarationEncoding(XmlProcessingInstruction xmlPI)
        {
            string versionIndicator = "VERSION=";
            string encodingIndicator = "ENCODING=";
            string quoteIndicator = "'";
            try
            {
                // Empty or null data returns null without logging; a null xmlPI throws here and is
                // logged.
                if (!String.IsNullOrEmpty(xmlPI.Data))
                {
                    // The quote is part of the search text, so an indicator followed by a space
                    // before its quote is not found.
                    var currentPosVer = xmlPI.Data.IndexOf((versionIndicator + quoteIndicator), StringComparison.CurrentCultureIgnoreCase);
                    var currentPosEnc = xmlPI.Data.IndexOf((encodingIndicator + quoteIndicator), StringComparison.CurrentCultureIgnoreCase);
                    // Switching quoteIndicator here also changes how the closing quotes are found
                    // below, so both values must use the same quote character.
                    if (currentPosVer == -1 || currentPosEnc == -1)
                    {
                        quoteIndicator = "\"";

                        currentPosVer = xmlPI.Data.IndexOf((versionIndicator + quoteIndicator), StringComparison.CurrentCultureIgnoreCase);
                        currentPosEnc = xmlPI.Data.IndexOf((encodingIndicator + quoteIndicator), StringComparison.CurrentCultureIgnoreCase);
                    }

                    if (currentPosVer >= 0 && currentPosEnc >= 0)
                    {
                        // Each value starts one character after its indicator, skipping the
                        // opening quote, and ends before the next quote of the same kind; a
                        // missing closing quote makes endPos -1 and the length negative, Substring
                        // throws, and the failure is logged and returns null.
                        var endPos = xmlPI.Data.IndexOf(quoteIndicator, (currentPosVer + versionIndicator.Length + 1));
                        var xmlVersion = xmlPI.Data.Substring((currentPosVer + versionIndicator.Length + 1), endPos - (versionIndicator.Length + currentPosVer + 1));
                        endPos = xmlPI.Data.IndexOf(quoteIndicator, (currentPosEnc + encodingIndicator.Length + 1));
                        var xmlEncoding = xmlPI.Data.Substring((currentPosEnc + encodingIndicator.Length + 1), endPos - (encodingIndicator.Length + currentPosEnc + 1));

                        // A declaration must be created by a document: when the wrapped node is
                        // the document it creates it directly, otherwise the owner document does;
                        // a node with neither returns null.
                        if (this._myXmlData is XmlDocument)
                        {
                            return ((XmlDocument)(object)this._myXmlData).CreateXmlDeclaration(xmlVersion, xmlEncoding, null);
                        }
                        else if (_myXmlData.OwnerDocument != null)
                        {
                            return _myXmlData.OwnerDocument.CreateXmlDeclaration(xmlVersion, xmlEncoding, null);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
            return null;
        }

        /// <summary>
        /// True when no node is held, including after Dispose; navigation properties can return a
        /// non-null wrapper that holds no node, so test with this.
        /// </summary>
        public bool IsNull()
        {
            if (_myXmlData == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like FirstChild, a node without children gives a wrapper around null, not null.
        /// </summary>
        public ObdaLinXmlNode LastChild
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNode(_myXmlData.LastChild);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }

            }
        }

        /// <summary>
        /// The qualified name, such as a:Book, or a fixed DOM name such as #text for text nodes;
        /// NodeName returns the same value.
        /// </summary>
        public string Name
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.Name;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
                
            }
        }

        /// <summary>
        /// The DOM gives an empty string for a node without a namespace, the same value used here
        /// for an empty wrapper or failure.
        /// </summary>
        public string NamespaceURI
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.NamespaceURI;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// At the last sibling the DOM returns null, which comes back as a non-null wrapper holding
        /// no node.
        /// </summary>
        public ObdaLinXmlNode NextSibling
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNode(_myXmlData.NextSibling);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the same Name property as Name.
        /// </summary>
        public string NodeName
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.Name;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Casts the DOM node type to ObdaLinXmlNodeType by numeric value and maps an empty
        /// instance or failure to None, where DataType gives null.
        /// </summary>
        public ObdaLinXmlNodeType NodeType
        {
            get
            {
                if (_myXmlData == null)
                {
                    return ObdaLinXmlNodeType.None;
                }
                try
                {
                    return (ObdaLinXmlNodeType) _myXmlData.NodeType;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return ObdaLinXmlNodeType.None;
                }
            }
        }

        /// <summary>
        /// Routes through the NodeTypedValue setter, which already catches and logs its own
        /// exceptions.
        /// </summary>
        public void SetNodeTypedValue(object value)
        {
            try
            {
                this.NodeTypedValue = value;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
            }
        }

        /// <summary>
        /// Reads as the node's InnerText; writes byte arrays as Base64 text and anything else
        /// through ToString, so the value read back is a string.
        /// </summary>
        public object NodeTypedValue
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.InnerText;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    // Matches on the type name BYTE[], so only a plain byte array takes the Base64
                    // path: bytes 1, 2, 3 are written as AQID. A null value throws at GetType and
                    // an empty wrapper throws at the assignment; both are logged and leave the
                    // node unchanged.
                    if (value.GetType().Name.ToUpper() == "BYTE[]")
                    {
                        _myXmlData.InnerText = Convert.ToBase64String((byte[])(value));
                    }
                    else
                    {
                        // Setting InnerText on an element replaces all of its children with one
                        // text node.
                        _myXmlData.InnerText = value.ToString();
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                }
            }
        }

        /// <summary>
        /// The DOM node type name lower-cased, for example element, text or processinginstruction;
        /// an empty string when no node is held.
        /// </summary>
        public string NodeTypeString
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    var tmp = _myXmlData.NodeType;
                    return tmp.ToString().ToLower();
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns the DOM Value, which is null for elements and documents and holds the text for
        /// text, attribute, comment and instruction nodes.
        /// </summary>
        public object NodeValue
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return _myXmlData.Value;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
            // Writes value.ToString(); a null value, or a node kind whose DOM Value cannot be set,
            // throws, is logged and changes nothing.
            set
            {
                try
                {
                    if (_myXmlData != null)
                    {
                        _myXmlData.Value = value.ToString();
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                }
            }
        }

        /// <summary>
        /// Wraps the DOM owner document in a new ObdaLinXmlDocument; when this node is itself a
        /// document, the DOM owner is null and the new wrapper is given null.
        /// </summary>
        public ObdaLinXmlDocument OwnerDocument
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlDocument { XmlDocument = _myXmlData.OwnerDocument };
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// The DOM gives no parent for a document, a detached node or an attribute, each of which
        /// comes back as a wrapper holding no node.
        /// </summary>
        public ObdaLinXmlNode ParentNode
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNode(_myXmlData.ParentNode);
                }
                catch (Exception exc)
                {

                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        public bool Parsed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// An empty string both when the name has no prefix and when no node is held.
        /// </summary>
        public string Prefix
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.Prefix;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// At the first sibling this returns a wrapper holding no node, not null.
        /// </summary>
        public ObdaLinXmlNode PreviousSibling
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNode(_myXmlData.PreviousSibling);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Dispatches on the runtime type name of childNode to a typed overload that unwraps it;
        /// node kinds without a case, and a null argument, give null with nothing removed.
        /// </summary>
        public ObdaLinXmlNode RemoveChild(object childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {              
                var _with10 = childNode;
                switch (_with10.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// XmlNode.RemoveChild throws ArgumentException when the node is not a child of this one;
        /// that is logged and null returned. On success the removed element is wrapped; it stays
        /// owned by the same document and can be inserted again.
        /// </summary>
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlElement childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Same as the element overload for a wrapped node of any kind.
        /// </summary>
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlNode childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Same as the element overload, unwrapping the held instruction.
        /// </summary>
        private ObdaLinXmlNode RemoveChild(ObdaLinXmlProcessingInstruction childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Raw DOM element: removed directly, with the same not-a-child failure path.
        /// </summary>
        private ObdaLinXmlNode RemoveChild(XmlElement childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode RemoveChild(XmlNode childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode RemoveChild(XmlProcessingInstruction childNode)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.RemoveChild(childNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Two-stage dispatch: the runtime type name of newChild selects an overload, which then
        /// dispatches on the type name of oldChild to a fully typed pair. The result wraps what
        /// XmlNode.ReplaceChild returns, which is the removed old child, not the new one. No
        /// overload imports, so a new child from another document fails, is logged and returns
        /// null.
        /// </summary>
        public ObdaLinXmlNode ReplaceChild(object newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with11 = newChild;
                switch (_with11.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }
        /// <summary>
        /// Wrapped old children go to typed overloads; raw DOM old children are replaced directly
        /// here. A null oldChild throws at GetType and is logged.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with12 = oldChild;
                switch (_with12.GetType().Name.ToUpper())
                {
                    case "OBDALINXMLELEMENT":
                        return ReplaceChild(newChild, (ObdaLinXmlElement)oldChild);
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return ReplaceChild(newChild, (ObdaLinXmlProcessingInstruction)oldChild);
                    case "OBDALINXMLNODE":
                        return ReplaceChild(newChild, (ObdaLinXmlNode)oldChild);
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlElement)oldChild));
                    case "XMLNODE":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlNode)oldChild));
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, (XmlProcessingInstruction)oldChild));
                    default:
                        return null;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// oldchild must currently be a child of this node or the DOM throws; the replaced node
        /// comes back wrapped and stays owned by its document.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlElement));
            }catch(Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlElement newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlElement, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Second stage for a wrapped node of any kind, with the same old-child dispatch as the
        /// element version.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with13 = oldChild;
                switch (_with13.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// If the new node already had a parent the DOM moves it into the old child's place.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlNode newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlNode, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Second stage for a wrapped instruction; unlike insert and append, no declaration
        /// conversion is applied when replacing.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild,object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with14 = oldChild;
                switch (_with14.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(ObdaLinXmlProcessingInstruction newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild.XmlProcessingInstruction, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Second stage for a raw DOM element: wrapped old children are unwrapped by typed
        /// overloads, raw ones used directly.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with15 = oldChild;
                switch (_with15.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlElement newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Second stage for a raw DOM node of any kind.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with16 = oldChild;
                switch (_with16.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
            
        }

        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlNode newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Second stage for a raw instruction, again without declaration conversion.
        /// </summary>
        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, object oldChild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                var _with17 = oldChild;
                switch (_with17.GetType().Name.ToUpper())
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
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }

        }

        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlElement oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlElement));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlProcessingInstruction oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlProcessingInstruction));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        private ObdaLinXmlNode ReplaceChild(XmlProcessingInstruction newChild, ObdaLinXmlNode oldchild)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(_myXmlData.ReplaceChild(newChild, oldchild.XmlNode));
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// Runs XPath first and falls back to FindNodesFromXElement only when nothing matched.
        /// Results found by XPath are nodes of this document, while fallback results are copies in
        /// a separate XmlDocument, so edits to them do not reach this tree. An empty instance or a
        /// thrown exception gives null; otherwise the result is a list object.
        /// </summary>
        public ObdaLinXmlNodeList SelectNodes(string queryString)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                ObdaLinXmlNodeList tempNodes;
                // A colon anywhere after the first character, including inside a predicate value,
                // selects the namespace-manager overload, so a prefixed step needs a manager that
                // defines that prefix.
                if (queryString.IndexOf(":") > 0)
                {
                    tempNodes = new ObdaLinXmlNodeList(_myXmlData.SelectNodes(queryString, _myXmlNamespaceManager), this._xmlLoaded);
                }
                else
                {
                    tempNodes = new ObdaLinXmlNodeList(_myXmlData.SelectNodes(queryString), this._xmlLoaded);
                }
                if (tempNodes.NodeList == null || tempNodes.NodeList.Count == 0)
                {
                    // The fallback can rebuild only predicates of the [@name=value] form, and of
                    // bracketed queries only those containing [@type= are passed on; any other
                    // bracketed query that XPath missed returns an empty list without a fallback
                    // search.
                    if (queryString.Contains("[") && queryString.Contains("]") && !queryString.Contains("[@type="))
                    {
                        tempNodes = new ObdaLinXmlNodeList();
                        return tempNodes;
                    }
                    else
                    {
                        tempNodes = FindNodesFromXElement(queryString);
                    }

                }
                // The fallback returns null when it finds nothing or fails; that becomes an empty
                // list here, while a non-null result gets this instance's namespace manager.
                if (tempNodes != null)
                {
                    tempNodes.XmlNamespaceManager = this._myXmlNamespaceManager;
                }
                else
                {
                    tempNodes = new ObdaLinXmlNodeList();
                }
                return tempNodes;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded, queryString);
                return null;
            }
        }

        /// <summary>
        /// Turns the LINQ matches into DOM nodes of a new XmlDocument. One match: the list is that
        /// document's children, which hold the copied element. Several matches: the list is the
        /// children of a container root. No match or a failure returns null, which SelectNodes
        /// turns into an empty list.
        /// </summary>
        private ObdaLinXmlNodeList FindNodesFromXElement(string querystring)
        {
            try
            {
                List<XElement> myXElements = FindXNodesFromXElement(querystring);

                if (myXElements == null)
                {
                    return null;
                }
                if (myXElements.Count == 0)
                {
                    return null;
                }

                XmlDocument tempXmlDocument = new System.Xml.XmlDocument();

                // CreateReader streams the first match as a document of its own, so the temporary
                // document's root is a copy of it with its subtree.
                tempXmlDocument.Load(myXElements[0].CreateReader());

                if (myXElements.Count == 1)
                {
                    return new ObdaLinXmlNodeList(tempXmlDocument.ChildNodes, this._xmlLoaded);
                }
                else
                {
                    // With several matches, every match, the first one included, is imported and
                    // appended under the root built from the first match. The list returned is
                    // that root's children: the copies of each match.
                    tempXmlDocument.DocumentElement.RemoveAll();
                    // RemoveAll emptied the root of both children and attributes, so the container
                    // keeps only the first match's name; each match is then loaded into its own
                    // document before being copied in.
                    foreach(XElement element in myXElements)
                    {
                        XmlDocument tmpDocument = new XmlDocument();
                        tmpDocument.Load(element.CreateReader());

                        // lastNode is null on the first pass, and InsertAfter with a null
                        // reference inserts at the start; later passes insert after the current
                        // last child, so the matches keep their search order.
                        var lastNode = tempXmlDocument.DocumentElement.LastChild;
                        // ImportNode is needed because each match was loaded into a different
                        // document, and a node from another document cannot be inserted directly.
                        var currentNode = tempXmlDocument.ImportNode(tmpDocument.DocumentElement, true);
                        tempXmlDocument.DocumentElement.InsertAfter(currentNode, lastNode);
                    }
                    return new ObdaLinXmlNodeList(tempXmlDocument.DocumentElement.ChildNodes, this._xmlLoaded);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, querystring);
                return null;
            }

        }

        private List<XElement> FindXNodesFromXElement(string querystring, string previousnodename = "", string previousnodens = "", XObject baseElement = null)
        {
            //Get firstLevel name
            string firstlevel = "";
            string nextlevels = "";
            string name = "";
            string prefix = "";
            bool isXmlDocument = false;
            string attributname = "";
            string attributvalue = "";

            try
            {
                // Leading slashes are dropped, so a path with one, two or no leading slashes
                // starts the search at any depth; the rest is split at the first slash into this
                // step and the remaining steps.
                querystring = querystring.TrimStart('/');
                if (querystring.Contains("/"))
                {
                    firstlevel = querystring.Substring(0, querystring.IndexOf("/"));
                    nextlevels = querystring.Substring(querystring.IndexOf("/") + 1);
                }
                else
                {
                    firstlevel = querystring;
                }

                // Tracing [@id='7']: the text after [@ is id='7'], the part after = is '7'], cut
                // at ] to '7', quotes removed to 7, and the name is id; the step keeps only what
                // precedes [@. Only one attribute test per step is read, and it is compared with
                // an unqualified attribute name.
                if (firstlevel.Contains("[@"))
                {
                    attributname = firstlevel.Substring(firstlevel.IndexOf("[@") + 2);
                    attributvalue = attributname.Substring(attributname.IndexOf('=') + 1);
                    attributname = attributname.Substring(0, attributname.IndexOf('='));

                    attributvalue = attributvalue.Substring(0, attributvalue.IndexOf(']'));
                    attributvalue = attributvalue.Replace("'", "");

                    firstlevel = firstlevel.Substring(0, firstlevel.IndexOf("[@"));
                }
                else
                {
                    attributname = "";
                    attributvalue = "";
                }

                // The top-level call loads the wrapped node's subtree into a new XDocument, whose
                // Descendants include the subtree's root; recursive calls search below a found
                // XElement, whose Descendants exclude that element itself.
                XObject myXdocument = null;
                if (baseElement != null)
                {
                    myXdocument = baseElement;
                }
                else
                {
                    // The copy is rebuilt on each top-level fallback search, so its cost grows
                    // with the subtree, and the elements found are detached from the DOM tree.
                    myXdocument = XDocument.Load(this._myXmlData.CreateNavigator().ReadSubtree());
                    isXmlDocument = true;
                }

                List<XElement> FoundElements = null;

                // A prefixed step needs the namespace manager to map the prefix to a URI; an
                // element matches only when its namespace equals that URI.
                if (firstlevel.Contains(":"))
                {
                    name = firstlevel.Substring(firstlevel.IndexOf(":") + 1);
                    prefix = firstlevel.Substring(0, firstlevel.IndexOf(":"));
                    if (isXmlDocument)
                    {
                        // The parent checks apply only when the caller passed a previous step name
                        // or namespace; the top-level call passes neither, so any matching
                        // descendant qualifies.
                        FoundElements = (from p in ((XDocument)(myXdocument)).Descendants()
                                         where p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix)
                                         && (string.IsNullOrEmpty(attributname) || p.Attributes().Count() > 0 && p.Attribute(attributname) != null && p.Attribute(attributname).Value == attributvalue)
                                         && (string.IsNullOrEmpty(previousnodename) || p.Parent.Name.LocalName == previousnodename)
                                         && (string.IsNullOrEmpty(previousnodens) || p.Parent.Name.NamespaceName == previousnodens)
                                         select p).ToList();
                    }
                    else
                    {
                        FoundElements = (from p in ((XElement)(myXdocument)).Descendants()
                                         where p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix)
                                         && (string.IsNullOrEmpty(attributname) || p.Attributes().Count() > 0 && p.Attribute(attributname) != null && p.Attribute(attributname).Value == attributvalue)
                                         && (string.IsNullOrEmpty(previousnodename) || p.Parent.Name.LocalName == previousnodename)
                                         && (string.IsNullOrEmpty(previousnodens) || p.Parent.Name.NamespaceName == previousnodens)
                                         select p).ToList();
                    }
                }
                else
                {
                    if (isXmlDocument)
                    {
                        FoundElements = (from p in ((XDocument)(myXdocument)).Descendants()
                                         where p.Name.LocalName == firstlevel
                                         && (string.IsNullOrEmpty(attributname) || p.Attributes().Count() > 0 && p.Attribute(attributname) != null && p.Attribute(attributname).Value == attributvalue)
                                         && (string.IsNullOrEmpty(previousnodename) || p.Parent.Name.LocalName == previousnodename)
                                         && (string.IsNullOrEmpty(previousnodens) || p.Parent.Name.NamespaceName == previousnodens)
                                         select p).ToList();
                    }
                    else
                    {
                        FoundElements = (from p in ((XElement)(myXdocument)).Descendants()
                                         where p.Name.LocalName == firstlevel
                                         && (string.IsNullOrEmpty(attributname) || p.Attributes().Count() > 0 && p.Attribute(attributname) != null && p.Attribute(attributname).Value == attributvalue)
                                         && (string.IsNullOrEmpty(previousnodename) || p.Parent.Name.LocalName == previousnodename)
                                         && (string.IsNullOrEmpty(previousnodens) || p.Parent.Name.NamespaceName == previousnodens)
                                         select p).ToList();
                    }
                }

                // No remaining steps: this step's matches are the result.
                if (string.IsNullOrWhiteSpace(nextlevels))
                {
                    return FoundElements;
                }
                else
                {
                    // Matches from each parent are concatenated in the order the parents were
                    // found.
                    List<XElement> tempFoundElements = new List<XElement>();
                    foreach (XElement xelement in FoundElements)
                    {
                        // The parent constraints passed on are this step's local name and the
                        // namespace looked up for its prefix; name is set only when the step had a
                        // prefix, so after an unprefixed step the next step's matches are not
                        // checked against a parent name.
                        foreach (var elmt in FindXNodesFromXElement(nextlevels, name, this._myXmlNamespaceManager.LookupNamespace(prefix), (XObject)(xelement)))
                        {
                            tempFoundElements.Add(elmt);
                        }
                    }
                    return tempFoundElements;
                }
            }
            catch (Exception ex)
            {
                // The query and both parent constraints are logged, which shows at which depth of
                // the recursion the failure happened.
                Logger.WriteException(ex, this._xmlLoaded, querystring, previousnodename, previousnodens);

                return null;
            }
        }

        /// <summary>
        /// XPath first, then FindSingleNodeFromXElement when XPath found nothing. The result is
        /// either a node of this document or, from the fallback, a copy in a separate XmlDocument.
        /// The namespace manager is copied onto the result so further queries from it resolve the
        /// same prefixes.
        /// </summary>
        public ObdaLinXmlNode SelectSingleNode(string queryString)
        {
            if (_myXmlData == null)
            {
                return null;
            }
            try
            {
                ObdaLinXmlNode tempNode;
                // Same colon rule as SelectNodes: a colon after the first character selects the
                // namespace-manager overload.
                if (queryString.IndexOf(":") > 0)
                {
                    tempNode = new ObdaLinXmlNode(_myXmlData.SelectSingleNode(queryString, _myXmlNamespaceManager));
                }
                else
                {
                    tempNode = new ObdaLinXmlNode(_myXmlData.SelectSingleNode(queryString));
                }
                // The XPath miss is detected on the inner node, because wrapping a null result
                // still produces a wrapper.
                if (tempNode._myXmlData == null)
                {
                     tempNode = FindSingleNodeFromXElement(queryString);
                }
                // The fallback returns null when nothing matches, so this method can return null
                // on a miss as well as on failure or an empty instance.
                if (tempNode != null)
                {
                    tempNode._myXmlNamespaceManager = this._myXmlNamespaceManager;
                }
                return tempNode;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded, queryString);
                return null;
            }
        }

        /// <summary>
        /// Single-result counterpart of FindXNodesFromXElement without attribute predicates or
        /// parent checks: each step takes the first descendant in document order with a matching
        /// local name, and namespace for a prefixed step, and continues below that element only. If
        /// that first match has nothing for the remaining steps, the result is null even when a
        /// later match would have had one.
        /// </summary>
        private ObdaLinXmlNode FindSingleNodeFromXElement(string querystring, XElement baseElement = null)
        {
            if (_myXmlData == null)
            {
                return null;
            }

            //Get firstLevel name
            string firstlevel = "";
            string nextlevels = "";
            bool isXmlDocument = false;
            try
            {
                // Only a leading // is removed here, unlike the multi-node search, which trims
                // every leading slash.
                if (querystring.StartsWith("//"))
                {
                    querystring = querystring.Substring(2);
                }

                if (querystring.Contains("/"))
                {
                    firstlevel = querystring.Substring(0, querystring.IndexOf("/"));
                    nextlevels = querystring.Substring(querystring.IndexOf("/") + 1);
                }
                else
                {
                    firstlevel = querystring;
                }

                XObject myXdocument = null;
                if (baseElement != null)
                {
                    myXdocument = baseElement;
                }
                else
                {
                    // As in the multi-node search, the subtree is copied into a new XDocument
                    // whose Descendants include its root.
                    myXdocument = XDocument.Load(this._myXmlData.CreateNavigator().ReadSubtree());
                    isXmlDocument = true;
                }

                XElement foundElement = null;
                IEnumerable<XElement> ResultElements = null;
                if (firstlevel.Contains(":"))
                {
                    string name = firstlevel.Substring(firstlevel.IndexOf(":") + 1);
                    string prefix = firstlevel.Substring(0, firstlevel.IndexOf(":"));
                    if (isXmlDocument)
                    {
                        ResultElements = from p in ((XDocument)(myXdocument)).Descendants()
                                         where p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix)
                                         select p;
                    }
                    else
                    {
                        ResultElements = from p in ((XElement)(myXdocument)).Descendants()
                                         where p.Name.LocalName == name && p.Name.NamespaceName == this._myXmlNamespaceManager.LookupNamespace(prefix)
                                         select p;
                    }
                }
                else
                {
                    if (isXmlDocument)
                    {
                        ResultElements = from p in ((XDocument)(myXdocument)).Descendants()
                                         where p.Name.LocalName == firstlevel
                                         select p;
                    }
                    else
                    {
                        ResultElements = from p in ((XElement)(myXdocument)).Descendants()
                                         where p.Name.LocalName == firstlevel
                                         select p;
                    }
                }

                // ResultElements is a deferred query; Count and First each run it over the
                // descendants.
                if (ResultElements != null && ResultElements.Count() > 0)
                {
                    foundElement = ResultElements.First();
                }


                if (foundElement == null)
                {
                    return null;
                }

                if (string.IsNullOrEmpty(nextlevels))
                {
                    // The match is reparsed from its string form into a new document; its
                    // FirstChild is the copied element, since XElement.ToString writes no
                    // declaration.
                    XmlDocument tmpXmlDocument = new System.Xml.XmlDocument();
                    tmpXmlDocument.LoadXml(foundElement.ToString());
                    return new ObdaLinXmlNode(tmpXmlDocument.FirstChild);
                }
                else
                {
                    // Recursion passes the found element as the base, so later steps search only
                    // its descendants.
                    return FindSingleNodeFromXElement(nextlevels, foundElement);
                }

            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded, querystring);
                return null;
            }
        }

        public bool Specified
        {
            get
            {
                return false;
            }
        }

        public ObdaLinXmlDomText SplitText(int offset)
        {
            return null;
        }

        /// <summary>
        /// InnerText: for an element, the concatenated text of all descendants; setting it on an
        /// element replaces every child with a single text node. Writes on an empty wrapper are
        /// ignored.
        /// </summary>
        public string Text
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.InnerText;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    if (_myXmlData != null)
                    {
                        _myXmlData.InnerText = value;
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                }
            }
        }

        public string TransformNode(ObdaLinXmlNode stylesheet)
        {
            return "";
        }

        public void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject)
        {
        }

        /// <summary>
        /// Elements are handled apart because the DOM Value of an element is null and cannot be
        /// set; for them InnerText is read and written, for every other node kind Value. The test
        /// is on the exact runtime type name XmlElement.
        /// </summary>
        public string Value
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    // A subclass of XmlElement with another type name takes the Value branch and
                    // reads null.
                    if (_myXmlData.GetType().Name.ToUpper() == "XMLELEMENT")
                    {
                        return _myXmlData.InnerText;
                    }
                    else
                    {
                        return _myXmlData.Value;
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
            set
            {
                try
                {
                    if (_myXmlData != null)
                    {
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
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                }
            }
        }

        /// <summary>
        /// The node's markup including the node itself; for a document this is the whole serialized
        /// document.
        /// </summary>
        public string Xml
        {
            get
            {
                if (_myXmlData == null)
                {
                    return "";
                }
                try
                {
                    return _myXmlData.OuterXml;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return "";
                }
            }
        }

        /// <summary>
        /// Makes this wrapper share, not copy, the DOM node and namespace manager held by another
        /// wrapper. The source type must match exactly, so derived types fall through and nothing
        /// changes. A document source is accepted only when this instance is itself an
        /// ObdaLinXmlDocument. A node that does not fit T throws at the cast before any field is
        /// assigned, is logged, and leaves this instance unchanged; a null source is logged
        /// likewise.
        /// </summary>
        public void Parse(object objSrc)
        {
            try
            {
                var _with18 = objSrc.GetType();
                if (_with18 == typeof(ObdaLinXmlElement))
                {
                    this._myXmlData = (T)(object)((ObdaLinXmlElement)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlElement)objSrc)._myXmlNamespaceManager;
                }
                else if (_with18 == typeof(ObdaLinXmlNode))
                {
                    this._myXmlData = (T)((ObdaLinXmlNode)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlNode)objSrc)._myXmlNamespaceManager;
                }
                else if (_with18 == typeof(ObdaLinXmlDocument) && this.GetType() == typeof(ObdaLinXmlDocument))
                {
                    this._myXmlData = (T)(object)((ObdaLinXmlDocument)objSrc)._myXmlData;
                    this._myXmlNamespaceManager = ((ObdaLinXmlDocument)objSrc)._myXmlNamespaceManager;
                }
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
            }
        }

        /// <summary>
        /// Returns the shared manager itself, so prefixes added through it affect every wrapper and
        /// list that received the same instance.
        /// </summary>
        public XmlNamespaceManager XmlNamespaceManager
        {
            get
            {
                try
                {
                    return this._myXmlNamespaceManager;
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, this._xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Repeated calls do nothing except SuppressFinalize, since _disposed is checked first. The
        /// DOM tree is not changed; only this wrapper's references are dropped, so other wrappers
        /// sharing the node keep working.
        /// </summary>
        public void Dispose()
        {
            try
            {
                //Avoid dispose if called more than one time, performance
                if (!this._disposed)
                {
                    var xmlIsDocument = false;
                    string xmlToDispose = "";
                    if (this._myXmlData != null)
                    {
                        // Classifies by runtime type name; a held document sets xmlIsDocument,
                        // which forces a full garbage collection and a wait for finalizers once
                        // the references are cleared.
                        xmlToDispose = this._myXmlData.GetType().Name.ToUpper();
                        switch (xmlToDispose)
                        {
                            case "XMLDOCUMENT":
                            case "OBDALINXMLDOCUMENT":
                                xmlIsDocument = true;
                                break;
                            case "XMLNODELIST":
                            case "OBDALINXMLNODELIST":
                                try
                                {
                                    ((IDisposable)(object)this._myXmlData).Dispose();
                                }
                                catch (Exception)
                                {
                                }
                                break;
                        }
                    }
                    // Clearing the fields puts the instance in the empty state, so every member
                    // afterwards returns its empty value and IsNull is true.
                    this._myXmlData = null;
                    this._myXmlNameTable = null;
                    this._myXmlNamespaceManager = null;
                    if (xmlIsDocument)
                    {
                        // GC.Collect blocks for a full collection and WaitForPendingFinalizers
                        // blocks until queued finalizers have run, so disposing a document wrapper
                        // can take noticeable time.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }
                    this._disposed = true;
                }
                // Called on every Dispose, including repeated ones, so the runtime does not queue
                // this object for finalization.
                GC.SuppressFinalize(this);
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, this._xmlLoaded);
            }
        }
    }
}
