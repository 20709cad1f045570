/*
 * Wraps an XmlText node so its text can be read and edited through the members inherited from
 * ObdaLinXmlNodeDataBase, exposed to COM through AutoDual.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlText : ObdaLinXmlNodeDataBase<XmlText>
    {
        public ObdaLinXmlText(XmlText xmlText)
        {
            try
            {
                this._myXmlData = xmlText;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, "");
            }
        }
    }
}
