/*
 * Declares the COM-facing contract for a DOM-style XML wrapper. It has an enum that mirrors
 * System.Xml.XmlNodeType value for value, an integer option enum, and three COM-visible interfaces
 * for attribute, CDATA section and comment nodes. The three interfaces repeat one block of node
 * members: navigation, child editing, query-based selection, transformation and Dispose. The CDATA
 * and comment interfaces add character-data members after that block, and the attribute interface
 * adds OwnerElement and a way to get or set a System.Xml.XmlAttribute. Every member carries
 * MethodImplOptions.PreserveSig. ObdaLinXmlNode, ObdaLinXmlDocument and the other wrapper types
 * appear here only as parameter and return types.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace ObdaLin.Functions.ObdaLinXml
{
    // NodeType for ObdaLinXmlNode.

    public enum ObdaLinXmlNodeType
    {
        /// <summary>
        /// Each member takes the value of the same-named System.Xml.XmlNodeType member, so a cast
        /// in either direction keeps the meaning. For example,
        /// (ObdaLinXmlNodeType)XmlNodeType.Comment gives ObdaLinXmlNodeType.Comment, and None, like
        /// XmlNodeType.None, is the enum's default value.
        /// </summary>
        None = XmlNodeType.None,
        Element = XmlNodeType.Element,
        Attribute = XmlNodeType.Attribute,
        Text = XmlNodeType.Text,
        CDATA = XmlNodeType.CDATA,
        EntityReference = XmlNodeType.EntityReference,
        Entity = XmlNodeType.Entity,
        ProcessingInstruction = XmlNodeType.ProcessingInstruction,
        Comment = XmlNodeType.Comment,
        Document = XmlNodeType.Document,
        DocumentType = XmlNodeType.DocumentType,
        DocumentFragment = XmlNodeType.DocumentFragment,
        Notation = XmlNodeType.Notation,
        Whitespace = XmlNodeType.Whitespace,
        SignificantWhitespace = XmlNodeType.SignificantWhitespace,
        EndElement = XmlNodeType.EndElement,
        EndEntity = XmlNodeType.EndEntity,
        /// <summary>
        /// The values are taken from XmlNodeType rather than written out, so they follow that enum.
        /// C# allows casting an XmlNodeType value that has no counterpart here, and the result is
        /// simply an unnamed value of this type.
        /// </summary>
        XmlDeclaration = XmlNodeType.XmlDeclaration
    }

    /// <summary>
    /// Members are plain integer keys, and the enum has no Flags attribute. Since 3 equals 1 | 2,
    /// OR-ing ESCAPE_PERCENT_IN_URL with IGNORE_SERVER_SSL_CERT_ERROR_FLAGS yields the same value
    /// as SELECT_CLIENT_SSL_CERT.
    /// </summary>
    public enum ObdaLinXmlHttpServerOption
    {
        ESCAPE_PERCENT_IN_URL = 1,
        IGNORE_SERVER_SSL_CERT_ERROR_FLAGS = 2,
        SELECT_CLIENT_SSL_CERT = 3,
        /// <summary>
        /// URL_CODEPAGE is 0, so it is the value held by default(ObdaLinXmlHttpServerOption) or by
        /// an unassigned field of this type.
        /// </summary>
        URL_CODEPAGE = 0,
        /// <summary>
        /// URL is -1, the only negative member, and lies outside the 0 to 3 range covered by the
        /// other four members.
        /// </summary>
        URL = -1
    }

    /// <summary>
    /// The fixed Guid gives COM clients a stable interface identifier. COM binds members by their
    /// declared position, so adding, removing or reordering members here changes the layout that
    /// existing clients rely on.
    /// </summary>
    [ComVisible(true),
    Guid("E2364501-1828-4AAB-B412-1078EDB4DCCA")]
    public interface _ObdaLinXmlAttribute
    {
        /// <summary>
        /// PreserveSig on each accessor suppresses the HRESULT and retval rewriting that COM
        /// interop would otherwise apply. The property value is therefore exported as the return
        /// value exactly as declared.
        /// </summary>
        ObdaLinXmlNamedNodeMap Attributes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string BaseName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNodeList ChildNodes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        object DataType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode Definition { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode FirstChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode LastChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string Name { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string NamespaceURI { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode NextSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string NodeName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNodeType NodeType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        /// <summary>
        /// NodeTypedValue and NodeValue are typed object, so they cross COM as variants, unlike
        /// Text and Value, which are strings.
        /// </summary>
        object NodeTypedValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }
        string NodeTypeString { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        object NodeValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }
        ObdaLinXmlDocument OwnerDocument { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode ParentNode { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        bool Parsed { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string Prefix { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        ObdaLinXmlNode PreviousSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        bool Specified { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        string Text { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }
        string Value { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }
        string Xml { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        /// <summary>
        /// New and reference children are typed object rather than a node interface, so the
        /// signature itself does not restrict what a caller may pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild([In] object newChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode([In] bool deep);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore([In] object newchild, [In] object refChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild([In] object childNode);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild([In] object newChild, [In] object oldChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText([In] int offset);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        string TransformNode([In] ObdaLinXmlNode stylesheet);

        /// <summary>
        /// outputobject is passed by reference and marked both In and Out. The caller's value goes
        /// in, and whatever object the method leaves in that reference comes back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject([In] ObdaLinXmlNode stylesheet, [In][Out] ref object outputobject);

        /// <summary>
        /// Dispose is declared directly on the interface rather than inherited from IDisposable, so
        /// COM clients reach it through this interface's own member list.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Dispose();

        /// <summary>
        /// OwnerElement and the following two methods exist only on this interface and come after
        /// Dispose. OwnerElement returns an ObdaLinXmlElement, GetXmlAttribute hands out a
        /// System.Xml.XmlAttribute, and SetXmlAttribute takes one.
        /// </summary>
        ObdaLinXmlElement OwnerElement { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        System.Xml.XmlAttribute GetXmlAttribute();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void SetXmlAttribute(XmlAttribute xmlAttribute);
    }

    /// <summary>
    /// Carries the same node member block as _ObdaLinXmlAttribute, in the same order, but under its
    /// own Guid, so the two remain distinct COM interfaces. It has no OwnerElement or XmlAttribute
    /// methods and instead adds character-data members.
    /// </summary>
    [ComVisible(true),
    Guid("C176978C-4D7C-4763-AA19-6B577264C0A6")]
    public interface _ObdaLinXmlCDATASection
    {
        ObdaLinXmlNamedNodeMap Attributes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string BaseName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNodeList ChildNodes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object DataType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode Definition { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode FirstChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode LastChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string Name { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string NamespaceURI { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode NextSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string NodeName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNodeType NodeType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object NodeTypedValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string NodeTypeString { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object NodeValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        ObdaLinXmlDocument OwnerDocument { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode ParentNode { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        bool Parsed { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string Prefix { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode PreviousSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        bool Specified { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string Text { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string Value { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string Xml { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild([In] object newChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode([In] bool deep);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore([In] object newchild, [In] object refChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild([In] object childNode);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild([In] object newChild, [In] object oldChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText([In] int offset);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        string TransformNode([In] ObdaLinXmlNode stylesheet);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject([In] ObdaLinXmlNode stylesheet, [In][Out] ref object outputobject);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Dispose();


        /// <summary>
        /// Data, Length and the five editing methods follow Dispose and form the character-data
        /// part of this interface.
        /// </summary>
        string Data { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        int Length { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void AppendData([In] string data);

        /// <summary>
        /// Where a method takes both an offset and a count, the offset comes first, as in
        /// DeleteData, ReplaceData and SubstringData. Both are signed int, and the declaration
        /// itself sets no range on them.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void DeleteData([In] int offset, [In] int count);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void InsertData([In] int offset, [In] string data);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ReplaceData([In] int offset, [In] int count, [In] string data);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        string SubstringData([In] int offset, [In] int count);
    }

    /// <summary>
    /// Repeats the _ObdaLinXmlCDATASection member list exactly, under its own Guid. A comment node
    /// and a CDATA section thus present identical members to COM while remaining separate
    /// interfaces.
    /// </summary>
    [ComVisible(true)
    , Guid("1C842D74-6209-49DD-9FF8-2B0D456559FD")]
    public interface _ObdaLinXmlComment
    {
        ObdaLinXmlNamedNodeMap Attributes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string BaseName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNodeList ChildNodes { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object DataType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode Definition { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode FirstChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode LastChild { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string Name { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string NamespaceURI { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode NextSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string NodeName { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNodeType NodeType { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object NodeTypedValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string NodeTypeString { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        object NodeValue { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        ObdaLinXmlDocument OwnerDocument { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode ParentNode { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        bool Parsed { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        string Prefix { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        ObdaLinXmlNode PreviousSibling { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        bool Specified { [MethodImpl(MethodImplOptions.PreserveSig)]get; }
        
        string Text { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string Value { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        string Xml { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild([In] object newChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode([In] bool deep);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool HasChildNodes();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore([In] object newchild, [In] object refChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        bool IsNull();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild([In] object childNode);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild([In] object newChild, [In] object oldChild);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode([In] string queryString);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText([In] int offset);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        string TransformNode([In] ObdaLinXmlNode stylesheet);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void TransformNodeToObject([In] ObdaLinXmlNode stylesheet, [In][Out] ref object outputobject);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Dispose();


        /// <summary>
        /// Data, Length and the editing methods sit after Dispose, in the same positions they hold
        /// in the CDATA section interface.
        /// </summary>
        string Data { [MethodImpl(MethodImplOptions.PreserveSig)]get; [MethodImpl(MethodImplOptions.PreserveSig)]set; }

        int Length { [MethodImpl(MethodImplOptions.PreserveSig)]get; }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void AppendData([In] string data);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void DeleteData([In] int offset, [In] int count);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void InsertData([In] int offset, [In] string data);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        void ReplaceData([In] int offset, [In] int count, [In] string data);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        string SubstringData([In] int offset, [In] int count);
    }

}
