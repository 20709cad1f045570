/*
 * Declares three COM-visible interfaces that expose an XML node model to COM clients: a general
 * node, a node carrying character data, and a processing-instruction node. Each has a fixed GUID,
 * which keeps its COM identity the same across builds, and every member is marked PreserveSig, so
 * its signature is exported as declared. All three share one navigation, editing, query and
 * transform member set that hands back ObdaLinXml wrapper types rather than System.Xml types. The
 * second and third add members over a Data string, and only the third also exposes a System.Xml
 * processing instruction.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.VisualBasic;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// General node contract. The two interfaces below do not inherit from it; each repeats the
    /// member list itself, so a member added or changed here has to be copied by hand. The GUID and
    /// the member order together form the layout that COM clients built against it rely on.
    /// </summary>
    [ComVisibleAttribute(true), GuidAttribute("3c3f535e-0a27-4853-8a63-6bcd3bcdf69d")]
    public interface _ObdaLinXmlNodeBase
    {
        /// <summary>
        /// Getter only, so callers cannot assign a new attribute map; they receive the library's
        /// ObdaLinXmlNamedNodeMap wrapper rather than a System.Xml collection.
        /// </summary>
        ObdaLinXmlNamedNodeMap Attributes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Read-only string; Prefix, further down, is a separate getter, and neither can be set
        /// through this interface.
        /// </summary>
        string BaseName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Read-only list wrapper; within this interface, children are changed through AppendChild,
        /// InsertBefore, RemoveChild and ReplaceChild declared below, not through this property.
        /// </summary>
        ObdaLinXmlNodeList ChildNodes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Typed as object, which reaches COM clients as a variant; unlike NodeTypedValue, it has
        /// no setter.
        /// </summary>
        object DataType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode Definition
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// FirstChild, LastChild, NextSibling, PreviousSibling and ParentNode all return the same
        /// ObdaLinXmlNode wrapper type and are read-only; within this interface, the tree is
        /// reshaped through the child-editing methods below.
        /// </summary>
        ObdaLinXmlNode FirstChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode LastChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Name and NodeName, further down, are two distinct string getters; nothing in this
        /// interface ties them to the same value.
        /// </summary>
        string Name
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NamespaceURI
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode NextSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NodeName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Returns the library's ObdaLinXmlNodeType enum; NodeTypeString below is a separate
        /// string-typed getter.
        /// </summary>
        ObdaLinXmlNodeType NodeType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Readable and writable as object; the write path is also offered by the SetNodeTypedValue
        /// method just below.
        /// </summary>
        object NodeTypedValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        /// <summary>
        /// Method form of the NodeTypedValue setter, taking the same object argument; neither of
        /// the other two interfaces in this file declares it.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void SetNodeTypedValue(object value);

        string NodeTypeString
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Three value accessors coexist: NodeValue as object, and Text and Value further down as
        /// string; all three have both a getter and a setter.
        /// </summary>
        object NodeValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        /// <summary>
        /// Returns the owning document as the library's ObdaLinXmlDocument type rather than a
        /// System.Xml document.
        /// </summary>
        ObdaLinXmlDocument OwnerDocument
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode ParentNode
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Read-only flag; Parse, near the end of this interface, takes its source as object.
        /// </summary>
        bool Parsed
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Prefix
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode PreviousSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Read-only flag, with no setter on any of the three interfaces in this file.
        /// </summary>
        bool Specified
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Text
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Value
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        /// <summary>
        /// Markup as a string with no setter; Text and Value are the writable string accessors.
        /// </summary>
        string Xml
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Takes the new child as object rather than ObdaLinXmlNode, so a COM client can pass any
        /// object reference; the result comes back as a node wrapper.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        /// <summary>
        /// The new node comes first and the reference node second; both are typed object, so
        /// swapping them still compiles.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore(object newchild, object refChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild(object childNode);

        /// <summary>
        /// The new node comes first and the node being replaced second, the same order as
        /// InsertBefore; both are object, so a swap is not caught at compile time.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);

        /// <summary>
        /// SelectNodes returns a list wrapper, while SelectSingleNode returns one node for the same
        /// queryString argument.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);

        /// <summary>
        /// Takes only an int offset, and its result is typed ObdaLinXmlDomText rather than
        /// ObdaLinXmlNode.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);

        /// <summary>
        /// Returns the transform result as a string; TransformNodeToObject, below, instead writes
        /// into an object that the caller passes by ref.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);

        /// <summary>
        /// outputobject is passed by ref, so the caller must supply a variable; the method returns
        /// nothing.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Parse(object objSrc);

        /// <summary>
        /// Declared directly on the interface rather than through IDisposable, which none of the
        /// three interfaces extend, so COM clients see it as an ordinary member.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Dispose();
    }


    /// <summary>
    /// Character-data node contract with its own GUID, so COM treats it as a separate interface
    /// from _ObdaLinXmlNodeBase. It repeats the general node members, without Parse and
    /// SetNodeTypedValue, and then adds the Data string and the offset-based editing methods.
    /// </summary>
    [ComVisibleAttribute(true), GuidAttribute("0E3C83AD-9DF9-4262-8D6B-E4DBDBF0825B")]
    public interface _ObdaLinXmlNodeDataBase
    {
        ObdaLinXmlNamedNodeMap Attributes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string BaseName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Same list wrapper type as on the general node interface; the child-editing methods below
        /// also keep the same object-typed signatures.
        /// </summary>
        ObdaLinXmlNodeList ChildNodes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        object DataType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode Definition
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode FirstChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode LastChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Name
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NamespaceURI
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode NextSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NodeName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNodeType NodeType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Property only: this interface has no SetNodeTypedValue method.
        /// </summary>
        object NodeTypedValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string NodeTypeString
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        object NodeValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        ObdaLinXmlDocument OwnerDocument
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode ParentNode
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Readable here even though this interface declares no Parse method.
        /// </summary>
        bool Parsed
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Prefix
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode PreviousSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        bool Specified
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Text
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Value
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Xml
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore(object newchild, object refChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild(object childNode);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);

        /// <summary>
        /// Dispose sits between the shared node members and the character-data members; moving it
        /// changes the member order that COM clients see.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Dispose();

        /// <summary>
        /// Read-write string, alongside Length, which has no setter; the methods after Length take
        /// int offsets and counts.
        /// </summary>
        string Data
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        int Length
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Takes only the text to add, with no offset, unlike InsertData and ReplaceData.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void AppendData(string data);

        /// <summary>
        /// Both offset and count are int; DeleteData and SubstringData share this (offset, count)
        /// pair in the same order.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void DeleteData(int offset, int count);

        /// <summary>
        /// The offset comes first, then the string to insert.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void InsertData(int offset, string data);

        /// <summary>
        /// Combines the (offset, count) pair of DeleteData with the string argument of InsertData,
        /// in that order.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void ReplaceData(int offset, int count, string data);

        /// <summary>
        /// Takes the same (offset, count) pair as DeleteData, but returns a string, where
        /// DeleteData returns nothing.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        string SubstringData(int offset, int count);
    }


    /// <summary>
    /// Processing-instruction contract with its own GUID. It has the full general node member list,
    /// including Parse but not SetNodeTypedValue, followed by Data, Target and a System.Xml
    /// processing instruction.
    /// </summary>
    [ComVisibleAttribute(true), GuidAttribute("F141B7CA-26B9-4A2F-B3DA-669C47A70161")]
    public interface _ObdaLinXmlProcessingInstruction
    {
        ObdaLinXmlNamedNodeMap Attributes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string BaseName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNodeList ChildNodes
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        object DataType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode Definition
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode FirstChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode LastChild
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Name
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NamespaceURI
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode NextSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string NodeName
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNodeType NodeType
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// Property only, as on the character-data interface; there is no SetNodeTypedValue method
        /// here.
        /// </summary>
        object NodeTypedValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string NodeTypeString
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        object NodeValue
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        ObdaLinXmlDocument OwnerDocument
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode ParentNode
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        bool Parsed
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Prefix
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        ObdaLinXmlNode PreviousSibling
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        bool Specified
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        string Text
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Value
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Xml
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// As on the other two interfaces, child arguments are typed object and results are
        /// ObdaLinXmlNode wrappers.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore(object newchild, object refChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild(object childNode);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);

        /// <summary>
        /// Present here, unlike on the character-data interface, with the same object argument as
        /// on the general node interface.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Parse(object objSrc);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        void Dispose();

        /// <summary>
        /// Read-write string; Target, right after it, is read-only.
        /// </summary>
        string Data
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

        string Target
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }

        /// <summary>
        /// The only member in this file typed with a System.Xml class instead of an ObdaLinXml
        /// wrapper, and it has a setter, so callers can both read and replace it through this
        /// interface.
        /// </summary>
        System.Xml.XmlProcessingInstruction XmlProcessingInstruction
        {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }

    }
}
