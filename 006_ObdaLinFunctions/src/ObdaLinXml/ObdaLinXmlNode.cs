/*
 * Wraps one System.Xml XmlNode, held in the inherited _myXmlData, and can pair it with an
 * XmlNamespaceManager. It hands out further wrappers for the node's attributes and descendant
 * elements. The XmlNode property and the GetXmlNode/SetXmlNode pair read and write the same field,
 * so either route replaces the node for every later call. Lookups return null or an empty
 * ObdaLinXmlNodeList instead of throwing, and exceptions go to Logger.WriteException with
 * _xmlLoaded.
 */
using System;
using ObdaLin.Functions;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
	public class ObdaLinXmlNode : ObdaLinXmlNodeBase<XmlNode>, _ObdaLinXmlNode
    {
        #region Constructor

        /// <summary>
        /// Leaves the wrapped node unset; until XmlNode or SetXmlNode assigns one, GetAttributeNode
        /// returns null and GetElementsByTagName returns an empty list.
        /// </summary>
        public ObdaLinXmlNode()
        {
            
        }

		public ObdaLinXmlNode(XmlNode xmlNode)
		{
		    this._myXmlData = xmlNode;
		}

        /// <summary>
        /// Stores the namespace manager next to the node; ObdaLinXmlNodeList.Item and NextNode use
        /// this constructor to pass their own manager on.
        /// </summary>
        public ObdaLinXmlNode(XmlNode xmlNode, XmlNamespaceManager xmlNamespaceManager)
        {
            try
            {
                this._myXmlData = xmlNode;
                this._myXmlNamespaceManager = xmlNamespaceManager;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        #endregion

        #region Public

        public XmlNode XmlNode
        {
			get
			{
				try
				{
					return this._myXmlData;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
					return null;
				}
			}
			set
			{
				try
				{
					this._myXmlData = value;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
				}
            }
        }

		public XmlNode GetXmlNode()
		{
			try
			{
				return this._myXmlData;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, _xmlLoaded);
                return null;
            }
		}

		public void SetXmlNode(XmlNode value)
		{
			try
			{
			    this._myXmlData = value;
			}
			catch (Exception ex)
			{
			    Logger.WriteException(ex, _xmlLoaded);
			}
        }

		/// <summary>
		/// Returns a new wrapper around the attribute named key, built without a namespace manager.
		/// A missing attribute makes the indexer yield null, so the result is then a wrapper whose
		/// XmlNode is null, not null itself. A node with no attribute collection (any non-element)
		/// has null Attributes; indexing it throws, which is logged and gives null.
		/// </summary>
		public ObdaLinXmlNode GetAttributeNode(string key)
		{
			if (this._myXmlData != null)
			{
				try
				{
				    return new ObdaLinXmlNode
				    {
				        XmlNode = this._myXmlData.Attributes[key]
				    };
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, this._xmlLoaded, key);
					return null;
				}
			}
			return null;
        }

        public ObdaLinXmlNodeList GetElementsByTagName(string name)
        {
            if (this._myXmlData != null)
            {
                try
                {
                    // The cast throws InvalidCastException when the wrapped node is not an
                    // element, for example a text or attribute node; that is logged and null is
                    // returned, unlike the empty list returned when no node is set.
                    XmlElement nextElement = (XmlElement)this._myXmlData;

                    return new ObdaLinXmlNodeList(nextElement.GetElementsByTagName(name), _xmlLoaded);

                }
                catch (Exception ex)
                {
                    Logger.WriteException(ex, _xmlLoaded, name);
                    return null;
                }
            }
            return new ObdaLinXmlNodeList();

        }

        #endregion
    }
}
