using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    /// <summary>
    /// AutoDual exposes this text node wrapper to COM clients; unlike the others it implements no
    /// ObdaLin interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlDomText : ObdaLinXmlNodeBase<XmlText>
    {
        public ObdaLinXmlDomText(XmlText xmlText)
        {
            try
            {
                _myXmlData = xmlText;
            }
            catch (Exception exc)
            {
                Logger.WriteException(exc, _xmlLoaded);
            }

        }
    }
}
