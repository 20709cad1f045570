/*
 * Declares the COM-visible contract a document type object presents: the same node block, in the
 * same order, as the fragment interface, followed by two read-only maps, Entities and Notations.
 * Each accessor and method is marked PreserveSig, so results reach COM callers as direct return
 * values rather than through an HRESULT and retval parameter. The interface has no base interface
 * and no InterfaceType attribute, so it is dual by default, and the order of its members is the
 * order of its vtable slots.
 */
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// This Guid is the interface ID that COM clients request. It must stay stable, and so must the
    /// member order, for clients built against this layout to keep working.
    /// </summary>
    [ComVisible(true), Guid("94E6F90B-CA0A-468B-976F-B39BF6907FA9")]
    public interface _ObdaLinXmlDocumentType
    {
        /// <summary>
        /// Attributes shares its ObdaLinXmlNamedNodeMap type with Entities and Notations at the end
        /// of the interface.
        /// </summary>
        ObdaLinXmlNamedNodeMap Attributes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string BaseName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// ChildNodes returns an ObdaLinXmlNodeList, the same class that SelectNodes returns.
        /// </summary>
        ObdaLinXmlNodeList ChildNodes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object DataType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode Definition { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode FirstChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode LastChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NamespaceURI { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode NextSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NodeName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// NodeType uses the enum that the document interface's CreateNode also takes, and it
        /// crosses COM as an integer.
        /// </summary>
        ObdaLinXmlNodeType NodeType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// NodeTypedValue and NodeValue are declared with setters in this interface, as in the
        /// other two.
        /// </summary>
        object NodeTypedValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string NodeTypeString { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object NodeValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// The owner comes back as the ObdaLinXmlDocument class, not as _ObdaLinXmlDocument.
        /// </summary>
        ObdaLinXmlDocument OwnerDocument { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode ParentNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Parsed and Specified are bools and reach COM as VARIANT_BOOL, with -1 for true and 0 for
        /// false.
        /// </summary>
        bool Parsed { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Prefix { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode PreviousSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool Specified { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Text { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Xml { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }

        /// <summary>
        /// AppendChild, InsertBefore, RemoveChild and ReplaceChild are declared here as on the
        /// other node interfaces, with object-typed parameters that accept any VARIANT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool HasChildNodes();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore(object newchild, object refChild);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool IsNull();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild(object childNode);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);
        /// <summary>
        /// SelectNodes and SelectSingleNode take the query as a single BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);
        /// <summary>
        /// The stylesheet parameter is typed as the ObdaLinXmlNode class, while outputobject is
        /// passed by reference as an in/out VARIANT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);
        /// <summary>
        /// Dispose is declared here without IDisposable, so a using statement cannot be applied to
        /// a variable of this interface type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Dispose();
        /// <summary>
        /// Entities and Notations come after Dispose, so they occupy the last two vtable slots.
        /// Both are read-only and return the named node map class.
        /// </summary>
        ObdaLinXmlNamedNodeMap Entities { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Like Entities, Notations has no setter, so neither map can be replaced through this
        /// interface.
        /// </summary>
        ObdaLinXmlNamedNodeMap Notations { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
    }
}
