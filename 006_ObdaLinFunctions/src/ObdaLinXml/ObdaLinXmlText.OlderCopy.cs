/*
 * Character-data wrapper for an XmlText node: the class only stores the node in the inherited
 * _myXmlData field, and the text operations come from ObdaLinXmlNodeDataBase. Its constructor logs
 * failures with an empty source text instead of _xmlLoaded.
 */
using System;
using System.Reflection;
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
                base._myXmlData = xmlText;
            }
            catch (Exception ex)
            {
                ObdaLin.Functions.Tools.Logger.WriteException(ex, "", "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlText.cs", MethodInfo.GetCurrentMethod().Name, 22L);
            }
        }
    }
}
