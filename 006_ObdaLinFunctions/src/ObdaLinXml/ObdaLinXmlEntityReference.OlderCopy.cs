/*
 * Wraps an XmlEntityReference in the shared node base class for COM callers through an auto-dual
 * class interface; the constructor only stores the node.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml {
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlEntityReference : ObdaLinXmlNodeBase<XmlEntityReference> {
        public ObdaLinXmlEntityReference(XmlEntityReference xmlEntityReference) {
            try {
                _myXmlData = xmlEntityReference;
            }
            catch(Exception ex) {
                Logger.WriteException(ex, _xmlLoaded);
            }
        }
    }
}
