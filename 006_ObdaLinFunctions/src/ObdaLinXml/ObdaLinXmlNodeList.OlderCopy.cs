/*
 * Wraps a System.Xml.XmlNodeList for COM clients, through an AutoDual class interface, and hands
 * out its members as ObdaLinXmlNode or ObdaLinXmlElement wrappers. Items can be fetched by index
 * with Item, walked with the cursor in the iterator field through NextNode and Reset, or copied
 * all at once into an ArrayList through XmlNodeList or XmlElementList. Item and NextNode pass the
 * stored namespace manager on to each node; the ArrayList properties do not. A null list acts as
 * empty for Length, Item and NextNode, and failures are logged with _xmlLoaded and turned into
 * null or 0.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using ObdaLin.Functions.Tools;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlNodeList
    {
        /// <summary>
        /// Text passed to Logger.WriteException with each failure; it starts empty and is set only
        /// by the two list-taking constructors.
        /// </summary>
        protected string _xmlLoaded = "";
        private XmlNodeList _myXmlNodeList;
        /// <summary>
        /// Cursor for NextNode holding the index of the last item returned, -1 before the first
        /// call. Every constructor and Reset set it to -1, and Item does not move it.
        /// </summary>
        private int iterator;
        private XmlNamespaceManager _myXmlNamespaceManager;
        /// <summary>
        /// Set by the first successful Dispose so that later calls skip the release step.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Leaves the list null, so IsNull returns true and Length returns 0 until SetXmlNodeList
        /// or NodeList supplies one.
        /// </summary>
        public ObdaLinXmlNodeList()
        {
            this.iterator = -1;
        }

        /// <summary>
        /// Stores no namespace manager, so nodes handed out by Item and NextNode get a null one.
        /// </summary>
        public ObdaLinXmlNodeList(XmlNodeList xmlNodeList, string xmlLoaded)
        {
            try
            {
                this._myXmlNodeList = xmlNodeList;
                this._xmlLoaded = xmlLoaded;
                this.iterator = -1;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 35L);
            }
        }

        public ObdaLinXmlNodeList(XmlNodeList xmlNodeList, XmlNamespaceManager xmlNamespaceManager, string xmlLoaded)
        {
            try
            {
                this._myXmlNodeList = xmlNodeList;
                this._myXmlNamespaceManager = xmlNamespaceManager;
                this.iterator = -1;
                this._xmlLoaded = xmlLoaded;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 49L);
            }
        }

        /// <summary>
        /// Releases the wrapped list once and drops both references; afterwards the instance acts
        /// like one built with no list, with IsNull true and Length 0. GC.SuppressFinalize still
        /// runs on every call.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!this._disposed)
                {
                    if (this._myXmlNodeList != null)
                    {
                        ((IDisposable)this._myXmlNodeList).Dispose();
                    }
                    this._myXmlNodeList = null;
                    this._myXmlNamespaceManager = null;
                    this._disposed = true;
                }
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 70L);
            }
        }

        /// <summary>
        /// Returns null for a negative index, an index at or past Count, or no list; with Count 3,
        /// Item(2) returns the last node and Item(3) returns null. Each call builds a new wrapper,
        /// so two calls with the same index give different ObdaLinXmlNode objects over the same
        /// XmlNode.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode Item(int index)
        {
            if (this._myXmlNodeList == null || index < 0)
            {
                return null;
            }
            if (index > this._myXmlNodeList.Count - 1)
            {
                return null;
            }
            try
            {
                return new ObdaLinXmlNode(this._myXmlNodeList.Item(index), this._myXmlNamespaceManager);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 115L, index.ToString());
                return null;
            }
        }

        /// <summary>
        /// Only tests whether a list is held; an empty list still gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsNull()
        {
            if (this._myXmlNodeList == null)
            {
                return true;
            }
            return false;
        }

        public XmlNamespaceManager XmlNamespaceManager
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    return this._myXmlNamespaceManager;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "XmlNamespaceManager", 85L);
                    return null;
                }
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                try
                {
                    this._myXmlNamespaceManager = value;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "XmlNamespaceManager", 99L);
                }
            }
        }

        public XmlNodeList NodeList
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    return this._myXmlNodeList;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "NodeList", 141L);
                    return null;
                }
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                try
                {
                    this._myXmlNodeList = value;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "NodeList", 154L);
                }
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public XmlNodeList GetXmlNodeList()
        {
            try
            {
                return this._myXmlNodeList;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 168L);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void SetXmlNodeList(XmlNodeList value)
        {
            try
            {
                this._myXmlNodeList = value;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 181L);
            }
        }

        /// <summary>
        /// Builds a fresh ArrayList of ObdaLinXmlNode wrappers in list order on every read. If no
        /// list is held, the loop throws, which is logged and gives null rather than an empty
        /// ArrayList.
        /// </summary>
        public ArrayList XmlNodeList
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    ArrayList arrayLists = new ArrayList();
                    foreach (XmlNode myXmlNode in this._myXmlNodeList)
                    {
                        ObdaLinXmlNode _obdaLinXmlNode = new ObdaLinXmlNode()
                        {
                            XmlNode = myXmlNode
                        };
                        arrayLists.Add(_obdaLinXmlNode);
                    }
                    return arrayLists;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "XmlNodeList", 205L);
                    return null;
                }
            }
        }

        /// <summary>
        /// Works like XmlNodeList but wraps each item as ObdaLinXmlElement. The foreach casts every
        /// item to XmlElement, so a single non-element item, such as a text node, throws
        /// InvalidCastException and the whole result becomes null.
        /// </summary>
        public ArrayList XmlElementList
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    ArrayList arrayLists = new ArrayList();
                    foreach (XmlElement myXmlNodeList in this._myXmlNodeList)
                    {
                        ObdaLinXmlElement _obdaLinXmlElement = new ObdaLinXmlElement()
                        {
                            XmlElement = myXmlNodeList
                        };
                        arrayLists.Add(_obdaLinXmlElement);
                    }
                    return arrayLists;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "XmlElementList", 231L);
                    return null;
                }
            }
        }

        public int Length
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    if (this._myXmlNodeList == null)
                    {
                        return 0;
                    }
                    return this._myXmlNodeList.Count;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", "Length", 253L);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Once the cursor reaches Count, the first guard stops it there, so later calls keep
        /// returning null without moving it further. Call Reset to walk the list again.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public ObdaLinXmlNode NextNode()
        {
            try
            {
                // With 2 items, calls return the items at 0 and 1. The next call moves the cursor
                // to 2 and returns null.
                if (this._myXmlNodeList == null || this.iterator >= this._myXmlNodeList.Count)
                {
                    return null;
                }
                // Advancing before reading lets the cursor name the item just returned, so
                // starting from -1 reaches index 0 first.
                int num = this.iterator + 1;
                this.iterator = num;
                if (num >= this._myXmlNodeList.Count)
                {
                    return null;
                }
                return new ObdaLinXmlNode(this._myXmlNodeList.Item(num), this._myXmlNamespaceManager);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlNodeList.cs", MethodInfo.GetCurrentMethod().Name, 272L);
                return null;
            }
        }

        /// <summary>
        /// Puts the cursor back before the first item, so the next NextNode returns item 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Reset()
        {
            this.iterator = -1;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Parse(object objSrc)
        {
        }
    }
}
