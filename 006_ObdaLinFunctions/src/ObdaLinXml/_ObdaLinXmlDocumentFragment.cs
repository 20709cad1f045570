/*
 * Declares the COM-visible contract a document fragment object presents. It consists only of
 * general node members: the same properties and methods, in the same order, as the document
 * interface's node block, without Parse. Every accessor and method carries PreserveSig, so values
 * come back as direct returns instead of through an HRESULT and retval parameter. With no base
 * interface and no InterfaceType attribute it is dual by default, and its declaration order is its
 * vtable layout.
 */
using System;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// Its Guid differs from those of the document and document-type interfaces, so COM treats the
    /// three as separate interfaces even though their node members line up.
    /// </summary>
    [ComVisible(true), Guid("A6E72363-4A88-4159-B28C-1D6C01E2BE4F")]
    public interface _ObdaLinXmlDocumentFragment
    {
        /// <summary>
        /// Returns ObdaLinXmlNamedNodeMap, the class the document-type interface also uses for
        /// Entities and Notations.
        /// </summary>
        ObdaLinXmlNamedNodeMap Attributes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string BaseName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNodeList ChildNodes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object DataType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode Definition { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// FirstChild, LastChild, NextSibling, ParentNode and PreviousSibling all return the
        /// ObdaLinXmlNode class, so navigating from here yields that class rather than this
        /// fragment interface.
        /// </summary>
        ObdaLinXmlNode FirstChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode LastChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NamespaceURI { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode NextSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NodeName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Returns the ObdaLinXmlNodeType enum, which reaches COM callers as an integer.
        /// </summary>
        ObdaLinXmlNodeType NodeType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object NodeTypedValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string NodeTypeString { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object NodeValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// The owner is typed as the ObdaLinXmlDocument class rather than as an interface.
        /// </summary>
        ObdaLinXmlDocument OwnerDocument { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode ParentNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool Parsed { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Prefix { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode PreviousSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool Specified { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Text and Value are string-typed and writable, alongside the object-typed NodeValue and
        /// NodeTypedValue above.
        /// </summary>
        string Text { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Xml { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }

        /// <summary>
        /// The object-typed child parameters of AppendChild, InsertBefore, RemoveChild and
        /// ReplaceChild accept any VARIANT; nothing in the declaration limits them to nodes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);
        /// <summary>
        /// HasChildNodes and IsNull return bool, which COM sees as VARIANT_BOOL, with -1 for true
        /// and 0 for false.
        /// </summary>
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
        /// Each query is passed as a single BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);
        /// <summary>
        /// SplitText is declared here as in the other two interfaces, which keeps the node block
        /// identical across all three.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);
        /// <summary>
        /// ref object becomes an in/out VARIANT pointer, so the caller's variable can be replaced
        /// by the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);
        /// <summary>
        /// Dispose closes the interface. Members added after it take new vtable slots at the end,
        /// while a member inserted earlier shifts every later slot. It is not IDisposable.Dispose,
        /// so it must be called by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Dispose();
    }
}
