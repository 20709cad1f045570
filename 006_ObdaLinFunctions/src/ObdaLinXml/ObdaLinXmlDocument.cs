/*
 * Wraps a System.Xml XmlDocument, held in the inherited _myXmlData field, behind a DOM-style API
 * in which most members catch exceptions, log them with the loaded file name or XML text, and
 * return null, false or an empty string instead of throwing. Load and LoadXml replace the content,
 * move the ready state between 0 and 4 and keep a parse error; only Load builds the namespace
 * manager that prefixed tag lookups and element wrappers use. Most factory methods create an empty
 * XmlDocument on demand, so nodes can be built before anything is loaded. Save picks a UTF-8
 * writer without a byte order mark when the declaration asks for UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using ObdaLin.Functions;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// Every wrapper it returns is a new object around the underlying System.Xml node, so two reads
    /// of the same property give different wrapper instances over the same node.
    /// </summary>
    public class ObdaLinXmlDocument : ObdaLinXmlNodeBase<XmlDocument>, _ObdaLinXmlDocument
    {

        /// <summary>
        /// Set to 0 when a load starts and to 4 only when it succeeds, so a failed load leaves it
        /// at 0.
        /// </summary>
        private int _readyState;
        /// <summary>
        /// Cleared at the start of each Load or LoadXml and set only when that load fails, so it
        /// always describes the most recent load.
        /// </summary>
        private ObdaLinXmlParseError? _exception;

        /// <summary>
        /// The caller attributes let the compiler fill in the calling file, member and line, so
        /// callers pass only the exception, the loaded source and the arguments that caused the
        /// failure.
        /// </summary>
        private static void LogException( Exception ex, string? xmlLoaded, string[] values, [CallerFilePath] string filePath = "", [CallerMemberName] string memberName = "", [CallerLineNumber] long lineNumber = 0 )
        {
            Logger.WriteException( ex, xmlLoaded, filePath, memberName, lineNumber, values );
        }

        public void Abort()
        {
        }

        public bool Async { get; set; }

        public string Charset
        {
            get
            {
                try
                {
                    if ( _myXmlData == null )
                    {
                        return "";
                    }
                    // Searches all of the document's children for the first XmlDeclaration, not
                    // only the first child. The result is an empty string when there is no
                    // declaration, and it may also be empty when the declaration has no encoding.
                    XmlDeclaration? dNode = _myXmlData.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
                    if ( dNode == null )
                    {
                        return "";
                    }
                    else
                    {
                        return dNode.Encoding;
                    }

                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return "";

            }
        }

        public ObdaLinXmlElement? Root
        {
            get
            {
                try
                {
                    if ( _myXmlData == null )
                    {
                        return null;
                    }
                    // Returns the same element as DocumentElement and passes in the namespace
                    // manager from the last Load, so prefixed lookups on the element use those
                    // bindings.
                    return new ObdaLinXmlElement( _myXmlData.DocumentElement, _myXmlNamespaceManager );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
        }

        public ObdaLinXmlNode? AppendChild( object? newChild )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // Matches the exact runtime type name, ignoring case, so a derived type that is
                // not listed, such as an XmlText or XmlComment, falls through and the method
                // returns null. A null argument throws inside the try and is logged, giving null.
                switch ( newChild.GetType().Name.ToUpper() )
                {
                    case "OBDALINXMLELEMENT":
                        // The cast picks one of the private typed overloads below; calling with
                        // object would recurse into this method.
                        return AppendChild( ( ObdaLinXmlElement ) newChild );
                    case "OBDALINXMLPROCESSINGINSTRUCTION":
                        return AppendChild( ( ObdaLinXmlProcessingInstruction ) newChild );
                    case "OBDALINXMLNODE":
                        return AppendChild( ( ObdaLinXmlNode ) newChild );
                    case "XMLELEMENT":
                        return new ObdaLinXmlNode( _myXmlData.AppendChild((XmlElement)newChild) );
                    case "XMLNODE":
                        return new ObdaLinXmlNode( _myXmlData.AppendChild( ( XmlNode ) newChild ) );
                    case "XMLPROCESSINGINSTRUCTION":
                        return new ObdaLinXmlNode( _myXmlData.AppendChild((XmlProcessingInstruction)newChild) );
                }

            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
            return null;
        }

        private ObdaLinXmlNode? AppendChild( ObdaLinXmlElement newChild )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // XmlNode.AppendChild throws ArgumentException when the node belongs to another
                // document, which the next handler deals with. An InvalidOperationException, such
                // as adding a second root element, goes to the general handler instead.
                return new ObdaLinXmlNode( _myXmlData.AppendChild( newChild.XmlElement ) );
            }
            catch ( ArgumentException )
            {
                try
                {
                    // ImportNode makes a deep copy owned by this document. The copy is appended,
                    // so the caller's element stays in its own document and is not the node that
                    // gets inserted.
                    XmlNode? node = _myXmlData.ImportNode(newChild.XmlElement, true );
                    return new ObdaLinXmlNode( _myXmlData.AppendChild( node ) );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                    return null;
                }
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );

                return null;
            }
        }

        private ObdaLinXmlNode? AppendChild( ObdaLinXmlProcessingInstruction newChild )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // When the helper returns an XmlDeclaration for this instruction, that declaration
                // is appended in its place; otherwise the instruction is appended as it is.
                if ( createXmlDeclarationEncoding( newChild.XmlProcessingInstruction ) is XmlDeclaration dec )
                {

                    return new ObdaLinXmlNode( _myXmlData.AppendChild( dec ) );
                }
                else
                {
                    return new ObdaLinXmlNode( _myXmlData.AppendChild( newChild.XmlProcessingInstruction ) );
                }
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );

            }
            return null;

        }

        private ObdaLinXmlNode? AppendChild( ObdaLinXmlNode newChild )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // Uses the same fallback as the element overload: if the node belongs to another
                // document, a deep imported copy is appended and the original is left untouched.
                return new ObdaLinXmlNode( _myXmlData.AppendChild( newChild.XmlNode ) );
            }
            catch ( ArgumentException )
            {
                try
                {
                    XmlNode? node = _myXmlData.ImportNode( newChild.XmlNode, true );
                    return new ObdaLinXmlNode( _myXmlData.AppendChild( node ) );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                    return null;
                }
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
                return null;
            }

        }

        public ObdaLinXmlAttribute? CreateAttribute( string name )
        {
            if ( _myXmlData == null )
            {
                // Creates an empty document so the attribute has an owner; a later Load or LoadXml
                // reuses this instance through ??=.
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlAttribute( _myXmlData.CreateAttribute( name ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { name } );
                return null;
            }
        }

        public ObdaLinXmlCDATASection? CreateCDATASection( string data )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlCDATASection( _myXmlData.CreateCDataSection( data ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { data } );
                return null;
            }
        }

        public ObdaLinXmlComment? CreateComment( string comment )
        {
            // Unlike the other Create methods, this one returns null when no document exists
            // instead of creating one.
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlComment( _myXmlData.CreateComment( comment ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { comment } );

            }
            return null;
        }

        public ObdaLinXmlDocumentFragment? CreateDocumentFragment()
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlDocumentFragment( _myXmlData.CreateDocumentFragment() );
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );

            }
            return null;
        }

        public ObdaLinXmlElement? CreateElement( string name )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            ObdaLinXmlElement newElement = new();
            try
            {
                string prefix;
                // A name such as "a:b" gives the prefix "a". A name without a colon gives "xmlns"
                // only when the document's schema set reports a schema under that key, and an
                // empty prefix otherwise.
                if ( name.Contains( ":" ) )
                {
                    prefix = name.Substring( 0, name.IndexOf( ":" ) );
                    _ = name.Substring( name.IndexOf( ":" ) + 1 );
                }
                else
                {
                    if ( _myXmlData.Schemas != null && _myXmlData.Schemas.Contains( "xmlns" ) && _myXmlData.Schemas.Count >= 1 )
                    {
                        prefix = "xmlns";
                    }
                    else
                    {
                        prefix = "";
                    }
                }

                // XmlSchemaSet.Contains and Schemas take a target namespace, so the prefix string
                // is looked up as a target namespace. On a match, the first matching schema's
                // SourceUri becomes the new element's namespace URI.
                if ( _myXmlData.Schemas != null && _myXmlData.Schemas.Contains( prefix ) )
                {
                    XmlSchema[] xmlSchemas = new XmlSchema[ _myXmlData.Schemas.Schemas( prefix ).Count ];
                    _myXmlData.Schemas.Schemas( prefix ).CopyTo( xmlSchemas, 0 );
                    newElement.XmlElement = _myXmlData.CreateElement( name, xmlSchemas.ToList()[ 0 ].SourceUri );
                }
                else
                {

                    newElement.XmlElement = _myXmlData.CreateElement( name );
                }
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { name } );
                // The wrapper comes back whether or not the call failed, so after a failure the
                // caller gets an element whose XmlElement was never assigned instead of null.
                return newElement;
            }
            return newElement;
        }

        public ObdaLinXmlEntityReference? CreateEntityReference( string name )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                // XmlDocument checks the name and throws for some names, such as character entity
                // names; the throw is logged here and the method returns null.
                return new ObdaLinXmlEntityReference( _myXmlData.CreateEntityReference( name ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { name } );
                return null;
            }
        }

        public ObdaLinXmlNode? CreateNode( ObdaLinXmlNodeType type, string name, string namespaceURI )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                // The cast relies on ObdaLinXmlNodeType having the same numeric values as
                // XmlNodeType.
                return new ObdaLinXmlNode( _myXmlData.CreateNode( ( XmlNodeType ) type, name, namespaceURI ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { type.ToString(), name, namespaceURI } );

            }

            return null;
        }

        public ObdaLinXmlProcessingInstruction? CreateProcessingInstruction( string target, string data )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlProcessingInstruction( _myXmlData.CreateProcessingInstruction( target, data ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { target, data } );

            }
            return null;
        }

        public ObdaLinXmlText? CreateTextNode( string data )
        {
            if ( _myXmlData == null )
            {
                _myXmlData = new XmlDocument();
            }
            try
            {
                return new ObdaLinXmlText( _myXmlData.CreateTextNode( data ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { data } );

            }
            return null;
        }

        public ObdaLinXmlDocumentType? DocType
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return null;
                }
                try
                {
                    // The DocumentType value is handed to the wrapper as it is, even when the
                    // document has no DOCTYPE.
                    return new ObdaLinXmlDocumentType( _myXmlData.DocumentType );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
        }

        public ObdaLinXmlElement? DocumentElement
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlElement( _myXmlData.DocumentElement, _myXmlNamespaceManager );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
            set
            {
                if ( _myXmlData == null )
                {
                    _myXmlData = new XmlDocument();
                }
                try
                {
                    // First tries to parse the value's owner document followed by the value's own
                    // markup. When that fails, for example because the owner already has a root
                    // element and the text would have two roots, only the value's markup is
                    // loaded. A null value fails both attempts and the failure is logged.
                    _myXmlData.LoadXml( value.OwnerDocument.XmlDocument.OuterXml + value.Xml );
                }
                catch ( Exception )
                {
                    try
                    {
                        _myXmlData.LoadXml( value.Xml );
                    }
                    catch ( Exception ex )
                    {
                        Logger.WriteException( ex, _xmlLoaded );
                        return;
                    }
                }
            }
        }

        public ObdaLinXmlNodeList? GetElementsByTagName( string name )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // IndexOf greater than 0 requires at least one character before the colon, so
                // ":item" takes the plain path. For "inv:item", "inv" is resolved through the
                // manager built by Load and elements are matched by local name "item" in that
                // namespace.
                if ( name.IndexOf( ":" ) > 0 && _myXmlNamespaceManager != null )
                {
                    string token = name.Substring( 0, name.IndexOf( ":" ) );
                    string tagName = name.Substring( name.IndexOf( ":" ) + 1 );

                    return new ObdaLinXmlNodeList( _myXmlData.GetElementsByTagName( tagName, _myXmlNamespaceManager.LookupNamespace( token ) ), _myXmlNamespaceManager, _xmlLoaded );
                }
                else
                {
                    // Without a prefix, the name is matched against each element's qualified name
                    // as written, so "item" does not match elements written as "inv:item".
                    return new ObdaLinXmlNodeList( _myXmlData.GetElementsByTagName( name ), _xmlLoaded );
                }
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { name } );

            }
            return null;
        }

        public ObdaLinXmlImplementation? Implementation
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlImplementation( _myXmlData.Implementation );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
        }

        public bool Load( string filename )
        {
            try
            {
                // The file name is recorded before loading, so every log entry written during this
                // load, including parse failures, names the source.
                _xmlLoaded = filename;
                _exception = null;

                // This sets the TLS version for the whole process through ServicePointManager; it
                // matters here because XmlDocument.Load also accepts an http or https URI.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;


                // An existing document is reused, so settings made earlier, such as
                // PreserveWhitespace, also apply to this load.
                _myXmlData ??= new XmlDocument();
                _readyState = 0;
                // Stores the parsed document's name table in the inherited field.
                _myXmlNameTable = _myXmlData.NameTable;
                _myXmlData.Load( filename );
                // "ns" is bound to the root's namespace URI. Each root attribute's
                // local name is then bound to its value unless already bound. xmlns:inv="urn:x"
                // binds "inv" and version="2" binds "version", while a default xmlns is skipped
                // because "xmlns" is predefined. When local names repeat, the first one wins.
                XmlNamespaceManager nsmgr = new( _myXmlData.NameTable );
                // "ns" is bound even when the root has no namespace, in which case it maps to the
                // empty string.
                nsmgr.AddNamespace( "ns", _myXmlData.DocumentElement.NamespaceURI );


                XmlAttributeCollection attrColl = _myXmlData.DocumentElement.Attributes;
                for ( int attr = 0; attr < attrColl.Count; attr++ )
                {
                    if ( nsmgr.LookupNamespace( attrColl[ attr ].LocalName ) == null )
                    {
                        nsmgr.AddNamespace( attrColl[ attr ].LocalName, attrColl[ attr ].Value );
                    }
                }

                // The manager is replaced only after a successful parse. If parsing fails, the
                // earlier manager stays in place.
                _myXmlNamespaceManager = nsmgr;

                _readyState = 4;
                return true;
            }
            catch ( XmlException xe )
            {
                Logger.WriteException( xe, _xmlLoaded );
                _exception = new ObdaLinXmlParseError( xe );
                return false;

            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );

                _exception = new ObdaLinXmlParseError( ex );
                return false;
            }
        }

        public bool LoadXml( string xmldata )
        {
            // Records the XML text itself as the source named in log entries. LoadXml never
            // rebuilds the namespace manager, so prefixed lookups keep the bindings from the last
            // successful Load, or have none if Load never succeeded.
            _xmlLoaded = xmldata;
            _exception = null;
            _myXmlData ??= new XmlDocument();
            try
            {
                _readyState = 0;
                _myXmlData.LoadXml( xmldata );
                _readyState = 4;
                return true;
            }
            catch ( XmlException xe )
            {
                Logger.WriteException( xe, _xmlLoaded );
                _exception = new ObdaLinXmlParseError( xe );
                return false;

            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
                _exception = new ObdaLinXmlParseError( ex );
                return false;
            }
        }

        public ObdaLinXmlNode? NodeFromID( string id )
        {
            if ( _myXmlData == null )
            {
                return null;
            }
            try
            {
                // GetElementById finds only elements whose attribute is declared as an ID type,
                // for example in a DTD. The lookup result is passed to the wrapper as it is,
                // including null when nothing matches.
                return new ObdaLinXmlNode( _myXmlData.GetElementById( id ) );
            }
            catch ( Exception ex )
            {
                LogException( ex, _xmlLoaded, new string[] { id } );

            }
            return null;
        }

        public object? OnDataAvailable
        {
            set { }
        }

        public object? OnReadyStateChange
        {
            set { }
        }

        public object? OnTransformNode
        {
            set { }
        }

        /// <summary>
        /// Null after a successful load. After a failure it wraps the XmlException, or any other
        /// exception such as a missing file.
        /// </summary>
        public ObdaLinXmlParseError? ParseError
        {
            get { return _exception; }
        }

        public bool PreserveWhiteSpace
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return false;
                }
                try
                {
                    // XmlDocument applies this flag while parsing, so it has to be set before Load
                    // or LoadXml to keep whitespace nodes.
                    return _myXmlData.PreserveWhitespace;
                }
                catch ( Exception e )
                {
                    Logger.WriteException( e, _xmlLoaded );
                }
                return false;
            }
            set
            {
                try
                {
                    if ( _myXmlData == null )
                    {
                        // Creating the document here lets the setting survive a later load,
                        // because both load methods reuse the existing instance.
                        _myXmlData = new XmlDocument();
                    }
                    _myXmlData.PreserveWhitespace = value;
                }
                catch ( Exception e )
                {
                    Logger.WriteException( e, _xmlLoaded );
                }
            }
        }

        /// <summary>
        /// Stays 0 until a load succeeds and returns to 0 whenever a load fails.
        /// </summary>
        public int ReadyState
        {
            get { return _readyState; }
        }

        public bool ResolveExternals
        {
            get { return false; }
        }

        public void Save( string pathName )
        {
            bool blSave = true;
            if ( _myXmlData != null )
            {
                try
                {
                    if ( _myXmlData.FirstChild != null )
                    {
                        // Only a declaration that is the very first child triggers the UTF-8 path;
                        // otherwise the default XmlDocument.Save below is used.
                        if ( ( _myXmlData.FirstChild.GetType().Name != null ) && ( _myXmlData.FirstChild.GetType().Name.ToUpper() == "XMLDECLARATION" ) )
                        {
                            XmlDeclaration? tpDecl = ( XmlDeclaration ) _myXmlData.FirstChild;

                            if ( tpDecl != null && !string.IsNullOrEmpty( tpDecl.Value ) )
                            {
                                // The declaration's Value holds its pseudo-attributes, for example
                                // version="1.0" encoding="utf-8". Upper-casing that text gives
                                // ENCODING="UTF-8", so the encoding is matched without regard to
                                // case.
                                if ( tpDecl.Value.ToUpper().IndexOf( "ENCODING=\"UTF-8\"" ) != -1 )
                                {
                                    // UTF8Encoding(false) writes no byte order mark, and the false
                                    // passed to StreamWriter overwrites any existing file instead
                                    // of appending.
                                    using ( TextWriter tw = new StreamWriter( pathName, false, new UTF8Encoding( false ) ) )
                                    {
                                        _myXmlData.Save( tw );
                                        // This is cleared only after the write completes. If
                                        // writing throws, the handler logs the error and the
                                        // default save below is tried.
                                        blSave = false;
                                    }
                                }
                            }
                        }
                    }
                }
                catch ( Exception ex )
                {
                    LogException( ex, "", new string[] { pathName } );
                }

                if ( blSave )
                {
                    try
                    {
                        // XmlDocument.Save chooses its output encoding from the declaration
                        // itself. When no document exists, nothing is written and nothing is
                        // logged.
                        _myXmlData.Save( pathName );
                    }
                    catch ( Exception ex )
                    {
                        LogException( ex, "", new string[] { pathName } );
                    }
                }
            }
        }

        public string Url
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return "";
                }
                try
                {
                    // BaseURI is filled in by Load from the file name or URI; content loaded with
                    // LoadXml has no base URI.
                    return _myXmlData.BaseURI;
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return "";
            }
        }

        public string Version
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return "";
                }
                try
                {
                    // Like Charset, this takes the first declaration among all children and
                    // returns an empty string when there is none.
                    XmlDeclaration? dNode = _myXmlData.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
                    if ( dNode == null )
                    {
                        return "";

                    }
                    else
                    {
                        return dNode.Version;
                    }
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return "";
            }
        }

        public bool ValidateOnParse
        {
            get { return false; }
            set
            {
            }
        }

        /// <summary>
        /// Shares the backing field with GetXmlDocument and SetXmlDocument. Replacing the document
        /// leaves the ready state, parse error and namespace manager as they were.
        /// </summary>
        public XmlDocument? XmlDocument
        {
            get
            {
                try
                {
                    return _myXmlData;
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
            set
            {
                try
                {
                    _myXmlData = value;
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
            }
        }

        public XmlDocument? GetXmlDocument()
        {
            try
            {
                return _myXmlData;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
            return null;
        }

        public void SetXmlDocument( XmlDocument? value )
        {
            try
            {
                _myXmlData = value;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }

        public void setProperty( string name, string value )
        {
        }

        public void ChangeProcessingInstruction( string name, string value )
        {
            if ( _myXmlData != null && name != null && value != null )
            {
                if ( _myXmlData.FirstChild != null )
                {
                    try
                    {
                        // The cast throws InvalidCastException when the first child is not a
                        // declaration; the handler logs it, so the call does nothing.
                        XmlDeclaration? tpDecl = ( XmlDeclaration ) _myXmlData.FirstChild;
                        // Only the name "encoding" has any effect. Other names, or an encoding
                        // that already matches, leave the declaration unchanged.
                        if ( name == "encoding" && tpDecl != null && tpDecl.Encoding != value )
                        {
                            tpDecl.Encoding = value;
                        }
                    }
                    catch ( Exception ex )
                    {
                        LogException( ex, _xmlLoaded, new string[] { name, value } );
                    }
                }
            }
        }
    }
}
