/*
 * Wraps an XmlNamedNodeMap, such as an element's attribute collection, and exposes it to COM
 * through an AutoDual class interface, turning each node it returns into an ObdaLinXmlNode.
 * Lookups and edits pass straight to the wrapped map. A missing map gives null, 0 or an empty
 * wrapper, and exceptions are logged with the inputs rather than thrown. Besides GetEnumerator, a
 * private cursor lets callers walk the items with NextNode and restart with Reset. Dispose drops
 * the map, after which the object behaves as if it never had one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Functions.ObdaLinXml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlNamedNodeMap : System.Collections.IEnumerable
    {
        private XmlNamedNodeMap _xmlNamedNodeMap;
        /// <summary>
        /// Index of the item NextNode last returned; -1 means none yet, so the next call yields
        /// item 0.
        /// </summary>
        private int iterator;

        public ObdaLinXmlNamedNodeMap()
        {
            iterator = -1;
        }

        private bool _disposed;
        /// <summary>
        /// Passed to Logger.WriteException as context; empty when the parameterless constructor is
        /// used.
        /// </summary>
        protected string _xmlLoaded = "";

        public ObdaLinXmlNamedNodeMap(XmlNamedNodeMap xmlNamedNodeMap, string xmlLoaded)
        {
            try
            {
                _xmlNamedNodeMap = xmlNamedNodeMap;
                _xmlLoaded = xmlLoaded;
                iterator = -1;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, xmlLoaded);
            }
        }

        /// <summary>
        /// Afterwards IsNull is true, Count is 0 and every lookup returns null or an empty wrapper.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!_disposed)
                {
                    _xmlNamedNodeMap = null;
                    _disposed = true;
                }
                GC.SuppressFinalize(this);
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "");
            }
        }




        #region POWERSHELL intellisense
        /// <summary>
        /// Same value as Count, under the name Length.
        /// </summary>
        public Int32 Length
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get { return Count; }
        }
        #endregion


        public Int32 Count
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    // A missing map counts as empty rather than failing.
                    if (_xmlNamedNodeMap == null) return 0;
                    return _xmlNamedNodeMap.Count;
                }
                catch (System.Exception ex)
                {
                    Logger.WriteException(ex, "");
                    return 0;
                }
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public IEnumerator GetEnumerator()
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // Enumerates the wrapped map's own XmlNode objects, not ObdaLinXmlNode wrappers,
                // and leaves the NextNode cursor where it is.
                return _xmlNamedNodeMap.GetEnumerator();
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "");
                return null;
            }
        }


        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetNamedItem(String name)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // A name not in the map makes XmlNamedNodeMap.GetNamedItem return null, and that
                // null is still passed to the ObdaLinXmlNode constructor instead of being returned
                // here.
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(name));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "", name);
                return null;
            }

        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetQualifiedItem(String basename, String namespaceuri)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // Performs the same namespace-qualified lookup as the two-string GetNamedItem
                // overload below; only the method name differs.
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(basename, namespaceuri));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, basename, namespaceuri);
                return null;
            }

        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode GetNamedItem(String localName, String namespaceURI)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.GetNamedItem(localName, namespaceURI));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, localName, namespaceURI);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode Item(Int32 index)
        {
            // Unlike the other lookups, no map or an index outside 0 to Count minus 1 gives an
            // empty wrapper, not null; with Count 3, index 3 or -1 returns an empty
            // ObdaLinXmlNode.
            if (_xmlNamedNodeMap == null) return new ObdaLinXmlNode();
            if ((index < 0) || (index >= _xmlNamedNodeMap.Count)) return new ObdaLinXmlNode();
            try
            {
                return new ObdaLinXmlNode(_xmlNamedNodeMap.Item(index));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, index.ToString());
                return new ObdaLinXmlNode();
            }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode RemoveNamedItem(String name)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // Returns the removed node, or passes the lookup's null to the wrapper when the
                // name is absent. Removal shifts later items down by one while the NextNode cursor
                // stays put, so a walk in progress can skip an item.
                return new ObdaLinXmlNode(_xmlNamedNodeMap.RemoveNamedItem(name));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, name);
                return null;
            }

        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode RemoveQualifiedItem(String localName, String namespaceURI)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // Removes by local name and namespace URI, with the same return and cursor
                // behaviour as RemoveNamedItem.
                return new ObdaLinXmlNode(_xmlNamedNodeMap.RemoveNamedItem(localName, namespaceURI));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, localName, namespaceURI);
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode SetNamedItem(ObdaLinXmlNode node)
        {
            if (_xmlNamedNodeMap == null) return null;
            try
            {
                // The node is matched by its name and replaces any node of the same name; a null
                // argument fails on node.XmlNode, is logged and gives null.
                return new ObdaLinXmlNode(_xmlNamedNodeMap.SetNamedItem(node.XmlNode));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode NextNode()
        {
            // The bound is checked against the next index: with Count 2, calls give items 0 and 1,
            // then null.
            if ((_xmlNamedNodeMap == null) || (iterator + 1 >= _xmlNamedNodeMap.Count))
                return null;
            try
            {
                iterator = iterator + 1;
                return new ObdaLinXmlNode(_xmlNamedNodeMap.Item(iterator));
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
                return null;
            }

        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Reset()
        {
            // The next NextNode call starts again from item 0.
            iterator = -1;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public Boolean IsNull()
        {
            // True only when no map was given or Dispose has run; an empty map still gives false.
            if (_xmlNamedNodeMap == null) return true;

            return false;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Parse(object objSrc)
        {
        }
    }
}
