/*
 * Wraps an XmlCDataSection so ObdaLinXmlDocument.CreateCDATASection can return it as a data node.
 * The constructor only stores the given section.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlCDATASection : ObdaLinXmlNodeDataBase<XmlCDataSection>, _ObdaLinXmlCDATASection
    {

        public ObdaLinXmlCDATASection( XmlCDataSection xmlCDataSection )
        {
            try
            {
                _myXmlData = xmlCDataSection;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }
    }
}
