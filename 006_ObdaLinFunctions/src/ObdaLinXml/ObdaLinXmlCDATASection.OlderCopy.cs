/*
 * Wraps a System.Xml CDATA section node for ObdaLin callers. The constructor only stores the given
 * node in _myXmlData.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlCDATASection : ObdaLinXmlNodeDataBase<XmlCDataSection>, _ObdaLinXmlCDATASection
    {
        public ObdaLinXmlCDATASection(XmlCDataSection xmlCDataSection)
        {
            try
            {
                _myXmlData = xmlCDataSection;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }

        }
    }
}
