/*
 * Wraps an XmlImplementation for COM callers; HasFeature forwards the feature and version query
 * and answers false when no implementation was given or the call throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml {
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlImplementation {
        private XmlImplementation _myxmlImplementation;

        public ObdaLinXmlImplementation(XmlImplementation xmlImplementation) {
            _myxmlImplementation = xmlImplementation;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool HasFeature(string feature, string version) {
            if(_myxmlImplementation == null) return false;
            try {
                return _myxmlImplementation.HasFeature(feature, version);
            }
            catch(Exception ex) {
                Logger.WriteException(ex, "", feature, version);
                return false;
            }
        }
    }
}
