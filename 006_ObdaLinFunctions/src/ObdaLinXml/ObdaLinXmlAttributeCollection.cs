using System.Xml;
using System.Runtime.InteropServices;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// AutoDual exposes the class members to late- and early-bound COM callers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlAttributeCollection
    {
        XmlAttributeCollection _myAttributeCollection;

        /// <summary>
        /// XmlAttributeCollection are collections that store xml attributes.
        /// That object is generated an XmlElement object.
        /// </summary>
        public ObdaLinXmlAttributeCollection(XmlAttributeCollection xmlAttributeCollection)
        {
            try
            {
                // Only stores the reference; a null collection is accepted without checks.
                _myAttributeCollection = xmlAttributeCollection;
            }
            catch (System.Exception exc)
            {
                Logger.WriteException(exc, "");
            }
        }

        /// <summary>
        /// Does nothing; it exists so callers can release this object the same way as the other
        /// wrappers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
