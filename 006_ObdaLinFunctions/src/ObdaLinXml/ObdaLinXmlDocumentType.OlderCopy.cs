/*
 * Wraps a DOCTYPE node and exposes its declared entities and notations as ObdaLinXmlNamedNodeMap
 * wrappers that carry _xmlLoaded for logging. ObdaLinXmlDocument.DocType builds it from
 * XmlDocument.DocumentType, which is null when the document has no DOCTYPE. The constructor keeps
 * that null, and both properties then return null. Exceptions raised while wrapping are logged and
 * also give null.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlDocumentType : ObdaLinXmlNodeBase<XmlDocumentType>, _ObdaLinXmlDocumentType
    {
        public ObdaLinXmlDocumentType(XmlDocumentType type)
        {
            try
            {
                _myXmlData = type;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }

        public ObdaLinXmlNamedNodeMap Entities
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNamedNodeMap(_myXmlData.Entities, _xmlLoaded);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
        }

        public ObdaLinXmlNamedNodeMap Notations
        {
            get
            {
                if (_myXmlData == null)
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNamedNodeMap(_myXmlData.Notations, _xmlLoaded);
                }
                catch (Exception exc)
                {
                    Logger.WriteException(exc, _xmlLoaded);
                    return null;
                }
            }
        }
    }
}
