/*
 * Wraps an XmlNamedNodeMap, such as an element's attributes, for COM callers. Lookups, removals
 * and SetNamedItem forward to the framework map and wrap each resulting XmlNode in a new
 * ObdaLinXmlNode. NextNode and Reset keep their own cursor in iterator, separate from
 * GetEnumerator. Without a map, Count is 0 and IsNull is true; GetEnumerator, lookups, removals
 * and NextNode return null, but Item returns an empty wrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml {
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlNamedNodeMap : System.Collections.IEnumerable {
        private XmlNamedNodeMap _xmlNamedNodeMap;
        /// <summary>
        /// Index of the item NextNode returned last; -1 means before the first item.
        /// </summary>
        private int iterator;
        private bool _disposed;
        /// <summary>
        /// Read only as an argument to Logger.WriteException.
        /// </summary>
        protected string _xmlLoaded = "";

        /// <summary>
        /// Leaves the map null, and nothing in this class sets it later, so the instance stays
        /// empty.
        /// </summary>
        public ObdaLinXmlNamedNodeMap() {
            iterator = -1;
        }

        public ObdaLinXmlNamedNodeMap(XmlNamedNodeMap xmlNamedNodeMap, string xmlLoaded) {
            try {
                _xmlNamedNodeMap = xmlNamedNodeMap;
                _xmlLoaded       = xmlLoaded;
                iterator         = -1;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, xmlLoaded);
            }
        }

        /// <summary>
        /// Clears the map, after which Count is 0, IsNull is true and lookups return null.
        /// </summary>
        public void Dispose() {
            try {
                if(!_disposed) {
                    _xmlNamedNodeMap = null;
                    _disposed        = true;
                }
                GC.SuppressFinalize(this);
            }
            catch(Exception ex) {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// Same value as Count.
        /// </summary>
        public int Length {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return Count; }
        }

        public int Count {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get {
                try {
                    if(_xmlNamedNodeMap == null) return 0;
                    return _xmlNamedNodeMap.Count;
                }
                catch(Exception ex) {
                    Logger.WriteException(ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// The enumerator yields raw XmlNode objects, not ObdaLinXmlNode wrappers, and a map-less
        /// instance returns null rather than an empty enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public System.Collections.IEnumerator GetEnumerator() {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return _xmlNamedNodeMap.GetEnumerator();
            }
            catch(Exception ex) {
                Logger.WriteException(ex);
                return null;
            }
        }

        /// <summary>
        /// The framework lookup returns null for a missing name, and that null is wrapped, so a
        /// missing item gives a wrapper around null rather than null.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetNamedItem(string name) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(name));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, "", name);
                return null;
            }
        }

        /// <summary>
        /// Does the same lookup as the two-argument GetNamedItem below, matching on local name and
        /// namespace URI.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetQualifiedItem(string basename, string namespaceuri) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(basename, namespaceuri));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, basename, namespaceuri);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetNamedItem(string localName, string namespaceURI) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(localName, namespaceURI));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, localName, namespaceURI);
                return null;
            }
        }

        /// <summary>
        /// Out-of-range indexes give an empty wrapper instead of null or an exception: with Count
        /// 3, index 3 or -1 returns new ObdaLinXmlNode().
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode Item(int index) {
            if(_xmlNamedNodeMap == null) return new ObdaLinXmlNode();
            if((index < 0) || (index >= _xmlNamedNodeMap.Count)) return new ObdaLinXmlNode();
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.Item(index));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, index.ToString());
                return new ObdaLinXmlNode();
            }
        }

        /// <summary>
        /// Returns the removed node wrapped; a missing name wraps null.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode RemoveNamedItem(string name) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.RemoveNamedItem(name));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode RemoveQualifiedItem(string localName, string namespaceURI) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.RemoveNamedItem(localName, namespaceURI));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded, localName, namespaceURI);
                return null;
            }
        }

        /// <summary>
        /// A node with the same name is replaced and the replaced node is returned wrapped; a null
        /// argument throws inside the try and yields null.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode SetNamedItem(ObdaLinXmlNode node) {
            if(_xmlNamedNodeMap == null) return null;
            try {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.SetNamedItem(node.XmlNode));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// The cursor is not moved by removals or SetNamedItem, so removing the item just returned
        /// makes the next call skip the one that followed it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode NextNode() {
            if(_xmlNamedNodeMap == null) return null;
            // The cursor is advanced before the read. When Count is 2, calls return items 0 and 1,
            // then null.
            if(iterator + 1 >= _xmlNamedNodeMap.Count) return null;
            try {
                iterator += 1;
                return new ObdaLinXmlNode(_xmlNamedNodeMap.Item(iterator));
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        /// <summary>
        /// After Reset, the next NextNode returns item 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)] public
        void Reset() {
            iterator = -1;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsNull() {
            if(_xmlNamedNodeMap == null) return true;
            return false;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Parse(object objSrc) { }
    }
}
