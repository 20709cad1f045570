/*
 * Wraps an XmlComment for ObdaLinXmlDocument.CreateComment. AutoDual has COM generate a dual class
 * interface that exposes the public members of the class.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface( ClassInterfaceType.AutoDual )]
    public class ObdaLinXmlComment : ObdaLinXmlNodeDataBase<XmlComment>, _ObdaLinXmlComment
    {

        public ObdaLinXmlComment( XmlComment xmlComment )
        {
            try
            {
                _myXmlData = xmlComment;
            }
            catch ( Exception ex )
            {
                Logger.WriteException( ex, _xmlLoaded );
            }
        }
    }
}
