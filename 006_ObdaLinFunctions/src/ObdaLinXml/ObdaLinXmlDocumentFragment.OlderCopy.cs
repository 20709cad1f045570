/*
 * Wraps a System.Xml document fragment, such as one from
 * ObdaLinXmlDocument.CreateDocumentFragment, storing it in _myXmlData for the base class to work
 * on.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlDocumentFragment : ObdaLinXmlNodeBase<XmlDocumentFragment>, _ObdaLinXmlDocumentFragment
    {
        public ObdaLinXmlDocumentFragment(XmlDocumentFragment xmlDocumentFragment)
        {
            try
            {
                _myXmlData = xmlDocumentFragment;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }
    }
}
