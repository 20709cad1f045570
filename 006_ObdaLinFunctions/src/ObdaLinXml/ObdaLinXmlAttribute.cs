/*
 * Wraps an XmlAttribute in the shared node-wrapper base, keeping it in the inherited _myXmlData
 * field. OwnerElement wraps the attribute's parent element, passing on the inherited namespace
 * manager. Exceptions are logged through Logger.WriteException with _xmlLoaded as the file
 * argument instead of being thrown.
 */
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlAttribute : ObdaLinXmlNodeBase<XmlAttribute>, _ObdaLinXmlAttribute
    {
        public ObdaLinXmlAttribute(XmlAttribute xmlAttribute)
        {
            try
            {
                _myXmlData = xmlAttribute;
            }
            catch (System.Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }

        /// <summary>
        /// Return the current node
        /// </summary>
        public XmlAttribute GetXmlAttribute()
        {
            return _myXmlData;
        }

        public void SetXmlAttribute(XmlAttribute xmlAttribute)
        {
            try
            {
                _myXmlData = xmlAttribute;
            }
            catch (System.Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }

        /// <summary>
        /// Contains the element to which the specified attribute belongs.
        /// </summary>
        public ObdaLinXmlElement OwnerElement
        {
            get
            {
                if (_myXmlData == null)
                    return null;

                try
                {
                    // Each read creates a new wrapper. A detached attribute's OwnerElement is null
                    // and is passed to the wrapper unchanged.
                    return new ObdaLinXmlElement(_myXmlData.OwnerElement, _myXmlNamespaceManager);
                }
                catch (System.Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
        }
    }
}
