/*
 * Wraps a System.Xml.XmlImplementation so callers can ask whether a feature and version are
 * supported; any exception is logged with both arguments.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ObdaLin.Functions.ObdaLinXml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlImplementation
    {
        private XmlImplementation _myxmlImplementation;

        /// <summary>
        /// A null implementation is accepted.
        /// </summary>
        public ObdaLinXmlImplementation(System.Xml.XmlImplementation xmlImplementation)
        {
            _myxmlImplementation = xmlImplementation;
        }
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public Boolean HasFeature(String feature, String version)
        {
            // With no implementation, or when the underlying call throws, the answer is false.
            if (_myxmlImplementation == null) return false;
            try
            {
                return _myxmlImplementation.HasFeature(feature, version);
            }
            catch (System.Exception ex)
            {
                Logger.WriteException(ex, "", feature, version);
                return false;
            }
        }
    }
}
