/*
 * Declares the COM-visible contract that a document object presents: a block of general node
 * members, then document members for loading, saving, creating nodes and reaching a
 * System.Xml.XmlDocument. Every accessor and method carries MethodImplOptions.PreserveSig, so each
 * result crosses COM as the native return value instead of as an HRESULT plus a trailing retval
 * parameter. The interface has no InterfaceType attribute, so it is dual by default, and the order
 * of the declarations below is the vtable slot order that compiled clients rely on. Under default
 * COM marshaling, strings travel as BSTR, bool as VARIANT_BOOL and object as VARIANT.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// The Guid fixes the interface ID that COM clients bind to. Changing it, or inserting,
    /// removing or reordering members, leaves clients built against the current layout calling the
    /// wrong slots or failing to find the interface.
    /// </summary>
    [ComVisible(true), Guid("e79df790-f20c-4f8f-9422-b4639b511505")]
    public interface _ObdaLinXmlDocument
    {
        /// <summary>
        /// From here through Dispose the members form a node block that the fragment and
        /// document-type interfaces redeclare in the same order; only this interface adds Parse.
        /// None of the three inherits from another, so an edit to this block does not reach the
        /// others.
        /// </summary>
        ObdaLinXmlNamedNodeMap Attributes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string BaseName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNodeList ChildNodes { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Because this is typed object, the COM side sees a VARIANT whose subtype is whatever the
        /// implementation stores, not a fixed type.
        /// </summary>
        object DataType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode Definition { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode FirstChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode LastChild { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Name { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NamespaceURI { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode NextSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string NodeName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// Returns the same ObdaLinXmlNodeType enum that CreateNode accepts, so a value read here
        /// can be passed back there.
        /// </summary>
        ObdaLinXmlNodeType NodeType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// NodeTypedValue and NodeValue are object-typed and writable, alongside the string-typed
        /// Value and Text further down, so the interface offers both a VARIANT form and a string
        /// form.
        /// </summary>
        object NodeTypedValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string NodeTypeString { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        object NodeValue { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// Returns the concrete ObdaLinXmlDocument class rather than this interface.
        /// </summary>
        ObdaLinXmlDocument OwnerDocument { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode ParentNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// A bool result crosses as VARIANT_BOOL, so a COM caller receives -1 for true and 0 for
        /// false, not 1 and 0. The same holds for Specified, HasChildNodes, IsNull, Load and
        /// LoadXml.
        /// </summary>
        bool Parsed { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Prefix { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlNode PreviousSibling { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool Specified { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Text { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// Has no setter, so string markup cannot be assigned through this property. LoadXml is the
        /// member here that takes a string, named xmldata.
        /// </summary>
        string Xml { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }

        /// <summary>
        /// newChild is object rather than ObdaLinXmlNode, so any VARIANT is accepted at the COM
        /// boundary; the declaration itself does not restrict it to a node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode AppendChild(object newChild);
        /// <summary>
        /// deep arrives as VARIANT_BOOL, and the copy comes back as the ObdaLinXmlNode class, not
        /// as this document interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CloneNode(bool deep);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool HasChildNodes();
        /// <summary>
        /// Both arguments are object-typed like AppendChild's. The parameter is spelled newchild
        /// here and newChild elsewhere, which matters to callers using named arguments.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode InsertBefore(object newchild, object refChild);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool IsNull();
        /// <summary>
        /// RemoveChild and ReplaceChild also take object-typed nodes, and each returns an
        /// ObdaLinXmlNode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode RemoveChild(object childNode);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);
        /// <summary>
        /// queryString crosses as a BSTR. SelectNodes returns an ObdaLinXmlNodeList, and
        /// SelectSingleNode returns a single ObdaLinXmlNode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList SelectNodes(string queryString);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode SelectSingleNode(string queryString);
        /// <summary>
        /// Returns ObdaLinXmlDomText, which is declared as a different class from the
        /// ObdaLinXmlText that CreateTextNode returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlDomText SplitText(int offset);
        /// <summary>
        /// The stylesheet is typed as the ObdaLinXmlNode class, unlike the object-typed child
        /// parameters above, so callers must pass that class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        string TransformNode(ObdaLinXmlNode stylesheet);
        /// <summary>
        /// outputobject is ref object, which COM sees as an in/out VARIANT pointer. The
        /// implementation can read what the caller passes and replace it, while the method itself
        /// returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);
        /// <summary>
        /// Of the three interfaces, only this one declares Parse. objSrc is object, so it accepts
        /// any VARIANT.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Parse(object objSrc);
        /// <summary>
        /// Dispose is an ordinary member here, and the interface does not extend IDisposable. A
        /// using statement over a variable of this interface type will therefore not compile, and
        /// Dispose has to be called by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Dispose();

        /// <summary>
        /// Async, PreserveWhiteSpace and ValidateOnParse have both accessors, while
        /// ResolveExternals further down is read-only through this interface.
        /// </summary>
        bool Async { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Charset { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlDocumentType DocType { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// DocumentElement can be both read and assigned, whereas Root, of the same
        /// ObdaLinXmlElement type, can only be read.
        /// </summary>
        ObdaLinXmlElement DocumentElement { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        ObdaLinXmlImplementation Implementation { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// OnDataAvailable, OnReadyStateChange and OnTransformNode are write-only, so a handler set
        /// through them cannot be read back via this interface. Being object, each accepts any
        /// VARIANT.
        /// </summary>
        object OnDataAvailable { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        object OnReadyStateChange { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        object OnTransformNode { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        ObdaLinXmlParseError ParseError { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool PreserveWhiteSpace { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        /// <summary>
        /// Crosses COM as a 32-bit signed integer.
        /// </summary>
        int ReadyState { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool ResolveExternals { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        ObdaLinXmlElement Root { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        string Url { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        bool ValidateOnParse { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }
        string Version { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; }
        /// <summary>
        /// The property shares its name with its System.Xml type, which C# resolves from context.
        /// The same type is also reachable through GetXmlDocument and SetXmlDocument.
        /// </summary>
        XmlDocument XmlDocument { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)] set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Abort();
        /// <summary>
        /// Each Create member returns its own wrapper class rather than a generic ObdaLinXmlNode,
        /// so callers get the specific type without a cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlAttribute CreateAttribute(string name);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlCDATASection CreateCDATASection(string data);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlComment CreateComment(string comment);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlDocumentFragment CreateDocumentFragment();
        /// <summary>
        /// name is a plain string, and unlike CreateNode there is no namespaceURI parameter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlElement CreateElement(string name);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlEntityReference CreateEntityReference(string name);
        /// <summary>
        /// type is the ObdaLinXmlNodeType enum, which crosses COM as an integer. A COM caller can
        /// therefore pass a number that matches none of its defined members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode CreateNode(ObdaLinXmlNodeType type, string name, string namespaceURI);
        /// <summary>
        /// Takes target and data as two separate strings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlProcessingInstruction CreateProcessingInstruction(string target, string data);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlText CreateTextNode(string data);
        /// <summary>
        /// Returns an ObdaLinXmlNodeList, the same class that SelectNodes returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNodeList GetElementsByTagName(string name);
        /// <summary>
        /// GetXmlDocument and SetXmlDocument are method forms of the XmlDocument property above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        XmlDocument GetXmlDocument();
        /// <summary>
        /// Load and LoadXml report their outcome as a bool, while Save returns nothing, so a caller
        /// of Save gets no success value from the call itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool Load(string filename);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        bool LoadXml(string xmldata);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        ObdaLinXmlNode NodeFromID(string id);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void Save(string pathName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void SetXmlDocument(XmlDocument value);
        /// <summary>
        /// The lower-case name setProperty is used as it stands, so C# callers must match that
        /// spelling. Both name and value are strings, so any setting is passed in text form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void setProperty(string name, string value);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        void ChangeProcessingInstruction(string name, string value);
    }
}
