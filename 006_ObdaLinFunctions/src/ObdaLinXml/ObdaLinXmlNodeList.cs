/*
 * Wraps an XmlNodeList for COM callers (AutoDual) and walks it either by index through Item or as
 * a forward cursor through NextNode and Reset, which share the iterator field. Each node handed
 * out by Item or NextNode is a fresh ObdaLinXmlNode that carries this list's namespace manager.
 * XmlNodeList and XmlElementList instead copy the whole list into an ArrayList. Dispose releases
 * the wrapped list, after which IsNull reports true and lookups return null or 0. Errors are
 * logged with _xmlLoaded and turned into null or 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlNodeList
    {
        #region Variables
        private XmlNodeList _myXmlNodeList;
        /// <summary>
        /// Index of the node NextNode returned last; -1 means none yet, so the next call yields
        /// item 0.
        /// </summary>
        private int iterator;
        private XmlNamespaceManager _myXmlNamespaceManager;
        private bool _disposed;
        /// <summary>
        /// Passed to every Logger.WriteException call; stays empty for lists built with the
        /// parameterless constructor.
        /// </summary>
        protected string _xmlLoaded = "";
        #endregion

        #region Constructor
        /// <summary>
        /// Produces an empty list: with no XmlNodeList set, IsNull is true, Length is 0 and
        /// NextNode returns null. ObdaLinXmlNode.GetElementsByTagName returns this when it has no
        /// node.
        /// </summary>
        public ObdaLinXmlNodeList()
        {
            this.iterator = -1;
        }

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
                Logger.WriteException(ex, _xmlLoaded);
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
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        #endregion

		/// <summary>
		/// Only the first call disposes and clears the list and the manager, because later calls
		/// find _disposed set; SuppressFinalize runs on every call.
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
				Logger.WriteException(ex, _xmlLoaded);
			}
		}

		#region Public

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
					Logger.WriteException(ex, _xmlLoaded);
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
					Logger.WriteException(ex, _xmlLoaded);
				}
			}
		}

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public ObdaLinXmlNode Item(int index)
		{
			// The bounds check keeps Item off the list for negative or too-large indexes; with 3
			// nodes, indexes 0 to 2 are valid and Item(3) returns null without logging.
			if (this._myXmlNodeList != null && index >= 0 && index <= this._myXmlNodeList.Count - 1)
			{
				try
				{
				    return new ObdaLinXmlNode(this._myXmlNodeList.Item(index), this._myXmlNamespaceManager);
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded, index.ToString());
					return null;
				}
			}
			return null;
        }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public bool IsNull()
		{
			if (this._myXmlNodeList == null)
				return true;
			else
				return false;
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
                    Logger.WriteException(ex, _xmlLoaded);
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
                    Logger.WriteException(ex, _xmlLoaded);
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
				Logger.WriteException(ex, _xmlLoaded);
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
			    Logger.WriteException(ex, _xmlLoaded);
			}
		}

		/// <summary>
		/// Copies every node into a new ArrayList of ObdaLinXmlNode wrappers. They are built with
		/// the parameterless constructor, so unlike those from Item and NextNode they carry no
		/// namespace manager. With no list set, the foreach throws and the getter logs and returns
		/// null.
		/// </summary>
		public ArrayList XmlNodeList
        {
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				try
				{
					ArrayList arrayList = new ArrayList();
					foreach (XmlNode xmlNode in this._myXmlNodeList)
					{
					    ObdaLinXmlNode xmlNode2 = new ObdaLinXmlNode
					    {
					        XmlNode = xmlNode
					    };
					    arrayList.Add(xmlNode2);
					}
					return arrayList;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
					return null;
				}
			}
        }

        public ArrayList XmlElementList
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                try
                {
                    ArrayList arrayList = new ArrayList();
                    // The foreach casts each node to XmlElement; a text or comment node in the
                    // list makes the cast throw, so the getter logs and returns null instead of a
                    // partial list.
                    foreach (XmlElement xmlElement in this._myXmlNodeList)
                    {
                        ObdaLinXmlElement xmlElement2 = new ObdaLinXmlElement
                        {
                            XmlElement = xmlElement
                        };
                        arrayList.Add(xmlElement2);
                    }
                    return arrayList;
                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns 0 for an empty wrapper or after Dispose, so a loop over Item(0) to Item(Length -
        /// 1) needs no separate null check.
        /// </summary>
        public int Length
        {
			[MethodImpl(MethodImplOptions.PreserveSig)]
			get
			{
				try
				{
					if (this._myXmlNodeList == null)
						return 0;
					else
						return this._myXmlNodeList.Count;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
					return 0;
				}
			}
        }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public ObdaLinXmlNode NextNode()
		{
			try
			{
				if (this._myXmlNodeList == null)
				{
                    return null;
				}
				// Checks before advancing, so at the end iterator stays on the last index and
				// every further call returns null until Reset. With 2 nodes, the first call moves
				// -1 to 0 and returns item 0, the second moves to 1, and the third sees 1 + 1 >= 2
				// and returns null.
				if (this.iterator + 1 >= this._myXmlNodeList.Count)
				{
                    return null;
				}
				this.iterator++;
				return new ObdaLinXmlNode(this._myXmlNodeList.Item(this.iterator), this._myXmlNamespaceManager);
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, this._xmlLoaded);
				return null;
			}
        }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public void Reset()
		{
			// Rewinds the cursor so NextNode starts again at item 0; Item does not use the cursor.
			this.iterator = -1;
        }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		public void Parse(object objSrc)
		{
        }
        #endregion
    }
}
