/*
 * Exposes a DOCTYPE node's Entities and Notations. Each is wrapped as an ObdaLinXmlNamedNodeMap,
 * with the loaded source passed along for logging. Instances come from ObdaLinXmlDocument.DocType.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// Holds the document's DOCTYPE node. ObdaLinXmlDocument.DocType passes null here when the
    /// document has none.
    /// </summary>
    public class ObdaLinXmlDocumentType : ObdaLinXmlNodeBase<XmlDocumentType>, _ObdaLinXmlDocumentType
    {

        public ObdaLinXmlDocumentType( XmlDocumentType type )
        {
            try
            {
                _myXmlData = type;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }

        /// <summary>
        /// With a null DOCTYPE the guard returns null, so callers get null rather than an empty
        /// map. Failures while wrapping are logged and also yield null.
        /// </summary>
        public ObdaLinXmlNamedNodeMap? Entities
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNamedNodeMap( _myXmlData.Entities, _xmlLoaded );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the same null and error handling as Entities.
        /// </summary>
        public ObdaLinXmlNamedNodeMap? Notations
        {
            get
            {
                if ( _myXmlData == null )
                {
                    return null;
                }
                try
                {
                    return new ObdaLinXmlNamedNodeMap( _myXmlData.Notations, _xmlLoaded );
                }
                catch ( Exception ex )
                {
                    Logger.WriteException( ex, _xmlLoaded );
                }
                return null;
            }
        }
    }
}
