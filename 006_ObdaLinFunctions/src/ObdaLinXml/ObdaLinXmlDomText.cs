/*
 * Wraps an XmlText node with an AutoDual COM class interface. Unlike the other wrappers shown, it
 * implements no separate underscore interface.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface( ClassInterfaceType.AutoDual )]
    public class ObdaLinXmlDomText : ObdaLinXmlNodeBase<XmlText>
    {

        public ObdaLinXmlDomText( XmlText xmlText )
        {
            try
            {
                _myXmlData = xmlText;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }
    }
}
