/*
 * Wraps an XmlDocumentFragment made by ObdaLinXmlDocument.CreateDocumentFragment. The constructor
 * only stores it in the inherited _myXmlData field.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlDocumentFragment : ObdaLinXmlNodeBase<XmlDocumentFragment>, _ObdaLinXmlDocumentFragment
    {

        public ObdaLinXmlDocumentFragment( XmlDocumentFragment xmlDocumentFragment )
        {
            try
            {
                _myXmlData = xmlDocumentFragment;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }
    }
}
