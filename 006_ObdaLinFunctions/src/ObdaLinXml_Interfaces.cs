/*
 * Declares the COM-facing contracts for an XML DOM wrapper and an HTTP request wrapper. There is
 * one interface each for elements and generic nodes, and three for HTTP clients that differ in how
 * Open is called and in extra server-style controls. Every accessor and method carries
 * MethodImplOptions.PreserveSig, so COM sees each declared return type directly instead of an
 * HRESULT with a trailing out-and-retval parameter. The node and element interfaces return the
 * library's own node, list, map and document types, and also expose System.Xml XmlNode or
 * XmlElement values. Interfaces marked ComVisible with a fixed Guid keep a stable COM identity
 * across builds.
 */
using Microsoft.VisualBasic;
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions
{
	namespace ObdaLinXml
	{
		/// <summary>
		/// The Guid is this interface's IID. Reordering, inserting or removing members changes the
		/// vtable that early-bound COM clients were built against, because slots follow declaration
		/// order, so new members belong at the end.
		/// </summary>
		[ComVisible(true)]
		[Guid("48a572a0-a55f-420f-8bc8-3bdc93de8311")]
		public interface _ObdaLinXmlElement
		{
			/// <summary>
			/// Each accessor gets its own PreserveSig attribute because MethodImplAttribute applies
			/// to the getter or setter method, not to the property declaration. An accessor added
			/// without it would be exported in HRESULT form.
			/// </summary>
			ObdaLinXmlNamedNodeMap Attributes
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string BaseName
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNodeList ChildNodes
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode Definition
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode FirstChild
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode LastChild
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Name
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string NamespaceURI
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode NextSibling
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string NodeName
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNodeType NodeType
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			/// <summary>
			/// NodeTypedValue can be written both through this setter and through SetNodeTypedValue
			/// just below. Both are part of the contract, so every implementer must provide each of
			/// them.
			/// </summary>
			object NodeTypedValue
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetNodeTypedValue(object value);
			string NodeTypeString
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object NodeValue
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			ObdaLinXmlDocument OwnerDocument
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode ParentNode
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool Parsed
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Prefix
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode PreviousSibling
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool Specified
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Text
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			string Value
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			string Xml
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}


			/// <summary>
			/// AppendChild, InsertBefore, RemoveChild and ReplaceChild take object rather than
			/// ObdaLinXmlNode, so the signature does not constrain the argument. COM callers pass
			/// it as a VARIANT.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode AppendChild(object newChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode CloneNode(bool deep);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool HasChildNodes();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode InsertBefore(object newchild, object refChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool IsNull();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode RemoveChild(object childNode);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNodeList SelectNodes(string queryString);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode SelectSingleNode(string queryString);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlDomText SplitText(int offset);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string TransformNode(ObdaLinXmlNode stylesheet);
			/// <summary>
			/// The ref parameter is exported as an in/out pointer, so an implementation can replace
			/// the object held in the caller's variable, not only write into it.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Parse(object objSrc);
			/// <summary>
			/// This interface derives from no other interface, IDisposable included, so COM clients
			/// can reach disposal only through this declared member.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Dispose();
			/// <summary>
			/// Here DataType is a string with a setter and sits after Dispose. _ObdaLinXmlNode
			/// declares a read-only object DataType in a different slot, so code moving between the
			/// two interfaces must handle both shapes.
			/// </summary>
			string DataType
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			string TagName
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			/// <summary>
			/// System.Xml.XmlElement is reachable both through this read-write property and through
			/// the GetXmlElement and SetXmlElement methods below, which gives two routes to the
			/// same declared type.
			/// </summary>
			XmlElement XmlElement
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetAttribute(string name);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode GetAttributeNode(string name);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNodeList GetElementsByTagName(string name);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			XmlElement GetXmlElement();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Normalize();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void RemoveAttribute(string name);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlAttribute RemoveAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetAttribute(string name, string value);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlAttribute SetAttributeNode(ObdaLinXmlAttribute obdaLinXmlAttribute);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetXmlElement(XmlElement value);
			/// <summary>
			/// WbksGetElementByTagName is declared last, so it occupies the final slot of this
			/// interface's layout. It takes the same string parameter and returns the same list
			/// type as GetElementsByTagName.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNodeList WbksGetElementByTagName(string name);
		}

		/// <summary>
		/// Compared with _ObdaLinXmlHttpRequest, this interface requires the async argument to
		/// Open, takes no credentials and has no IsNull. All the status and response members are
		/// read-only.
		/// </summary>
		[ComVisible(true)]
		[Guid("9BBCB4E1-B30C-4ACE-94D5-A2974CA0ED28")]
		public interface _ObdaLinXmlHttp
		{
			int ReadyState
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool RequestAsync
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseBody
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseStream
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseXML
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			int Status
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string StatusText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}


			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Abort();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetAllResponseHeaders();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetResponseHeader(string strHeader);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Open(string method, string url, bool async);
			/// <summary>
			/// The default is stored in metadata, so a C# caller or a late-bound COM caller that
			/// omits the message passes the declared default rather than null.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Send(string message = "");
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetRequestHeader(string name, string value);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Dispose();
		}

		/// <summary>
		/// Holds the same response members as _ObdaLinXmlHttp plus IsNull, but Open and the methods
		/// after it are in a different order. The two interfaces are therefore not
		/// layout-compatible, even where the member names match.
		/// </summary>
		[ComVisible(true)]
		[Guid("DF53280C-8A0E-4E80-B7FA-C3CD9868ADC7")]
		public interface _ObdaLinXmlHttpRequest
		{
			int ReadyState
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool RequestAsync
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseBody
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseStream
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseXML
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			int Status
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string StatusText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}


			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Abort();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetAllResponseHeaders();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetResponseHeader(string strHeader);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Send(string message = "");
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetRequestHeader(string name, string value);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Dispose();
			/// <summary>
			/// Only method and url are required. The async parameter defaults to false, and user
			/// and password take the declared default, so C# code can call Open(method, url) and
			/// late-bound COM callers may omit the last three arguments.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Open(string method, string url, bool @async = false, string user = "", string password = "");
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool IsNull();
		}

		/// <summary>
		/// No ComVisible or Guid attribute is declared here. Its COM visibility therefore follows
		/// the assembly-level setting, and its IID is generated from the type rather than fixed. It
		/// drops Dispose and IsNull and adds option, timeout and wait members.
		/// </summary>
		public interface _ObdaLinXmlHttpServer
		{
			int ReadyState
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool RequestAsync
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseBody
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseStream
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string ResponseText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object ResponseXML
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			int Status
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string StatusText
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}


			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Abort();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetAllResponseHeaders();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetResponseHeader(string strHeader);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Send(string message = "");
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetRequestHeader(string name, string value);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Open(string method, string url, bool @async = false, string user = "", string password = "");
			/// <summary>
			/// Options are keyed by the ObdaLinXmlHttpServerOption enumeration. Reads are typed as
			/// string, while SetOption takes any object, which COM passes as a VARIANT.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string GetOption(ObdaLinXmlHttpServerOption option);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetOption(ObdaLinXmlHttpServerOption option, object value);
			/// <summary>
			/// All four timeouts are required ints, given in this order: resolve, connect, send,
			/// receive. Swapping arguments compiles without error because the types are identical.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetTimeouts(int resolveTimeout, int connectTimeout, int sendTimeout, int receiveTimeout);
			/// <summary>
			/// The bool result is exported as the native return value because of PreserveSig, so
			/// COM callers read it directly instead of through an out parameter.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool WaitForResponse(int timeout);
		}

		/// <summary>
		/// Node-level contract whose members up to Dispose largely mirror _ObdaLinXmlElement,
		/// except that DataType is placed and typed differently. Those are followed by System.Xml
		/// access and the attribute and tag-name lookups.
		/// </summary>
		[ComVisible(true)]
		[Guid("ed86ecce-b434-4e5f-adf7-a9b0c38f6410")]
		public interface _ObdaLinXmlNode
		{
			ObdaLinXmlNamedNodeMap Attributes
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string BaseName
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNodeList ChildNodes
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			/// <summary>
			/// This DataType is read-only and typed object, and it sits between ChildNodes and
			/// Definition. _ObdaLinXmlElement has a different member in the same vtable position.
			/// </summary>
			object DataType
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode Definition
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode FirstChild
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode LastChild
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Name
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string NamespaceURI
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode NextSibling
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string NodeName
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNodeType NodeType
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object NodeTypedValue
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetNodeTypedValue(object value);
			string NodeTypeString
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			object NodeValue
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			ObdaLinXmlDocument OwnerDocument
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode ParentNode
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool Parsed
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Prefix
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			ObdaLinXmlNode PreviousSibling
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			bool Specified
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}

			string Text
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			string Value
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			string Xml
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
			}


			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode AppendChild(object newChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode CloneNode(bool deep);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool HasChildNodes();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode InsertBefore(object newchild, object refChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			bool IsNull();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode RemoveChild(object childNode);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode ReplaceChild(object newChild, object oldChild);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNodeList SelectNodes(string queryString);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode SelectSingleNode(string queryString);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlDomText SplitText(int offset);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			string TransformNode(ObdaLinXmlNode stylesheet);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void TransformNodeToObject(ObdaLinXmlNode stylesheet, ref object outputobject);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Parse(object objSrc);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void Dispose();

			/// <summary>
			/// A System.Xml.XmlNode is exposed both as this read-write property and through
			/// GetXmlNode and SetXmlNode, giving two routes to the same declared type.
			/// </summary>
			XmlNode XmlNode
			{
				[MethodImpl(MethodImplOptions.PreserveSig)]
				get;
				[MethodImpl(MethodImplOptions.PreserveSig)]
				set;
			}

			[MethodImpl(MethodImplOptions.PreserveSig)]
			XmlNode GetXmlNode();
			[MethodImpl(MethodImplOptions.PreserveSig)]
			void SetXmlNode(XmlNode value);
			/// <summary>
			/// The parameter is named key here but name in _ObdaLinXmlElement. COM binding uses
			/// only position and type, but C# callers using named arguments must use the name from
			/// the interface they hold.
			/// </summary>
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNode GetAttributeNode(string key);
			[MethodImpl(MethodImplOptions.PreserveSig)]
			ObdaLinXmlNodeList GetElementsByTagName(string name);
		}
	}
}
