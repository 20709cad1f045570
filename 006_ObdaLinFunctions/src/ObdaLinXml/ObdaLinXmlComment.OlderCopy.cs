/*
 * Wraps a System.Xml comment node for ObdaLin callers, keeping it in _myXmlData. AutoDual makes a
 * dual COM class interface that exposes its public members to COM clients.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlComment : ObdaLinXmlNodeDataBase<XmlComment>, _ObdaLinXmlComment
    {
        public ObdaLinXmlComment(XmlComment xmlComment)
        {
            try
            {
                _myXmlData = xmlComment;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }
        }
    }
}
