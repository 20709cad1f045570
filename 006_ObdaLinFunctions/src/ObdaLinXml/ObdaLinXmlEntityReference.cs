/*
 * Wraps a System.Xml.XmlEntityReference in the shared ObdaLinXmlNodeBase layer; the only
 * constructor stores the reference and logs any exception together with _xmlLoaded.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlEntityReference : ObdaLinXmlNodeBase<System.Xml.XmlEntityReference>
    {
        public ObdaLinXmlEntityReference(System.Xml.XmlEntityReference xmlEntityReference)
        {
            try
            {
                _myXmlData = xmlEntityReference;
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }
    }
}
