/*
 * Holds a System.Xml.Schema.IXmlSchemaInfo together with the _xmlLoaded text used for logging,
 * behind an AutoDual COM class interface. Within this class only the constructor and Dispose touch
 * the stored info. Dispose drops the reference on its first call and sets _disposed, so later
 * calls change nothing.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Schema;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlSchemaInfo
    {
        private IXmlSchemaInfo _mySchemaInfo;
        /// <summary>
        /// Guards Dispose so the reference is cleared and the flag set only once.
        /// </summary>
        private bool _disposed;
        protected string _xmlLoaded = "";

        public ObdaLinXmlSchemaInfo(IXmlSchemaInfo xmlSchemaInfo, string xmlLoaded)
        {
            try
            {
                this._xmlLoaded = xmlLoaded;
                this._mySchemaInfo = xmlSchemaInfo;
            }
            catch (Exception ex)
            {
                ObdaLin.Functions.Tools.Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlSchemaInfo.cs", MethodInfo.GetCurrentMethod().Name, 28L);
            }
        }

        public void Dispose()
        {
            try
            {
                if (!this._disposed)
                {
                    this._mySchemaInfo = null;
                    this._disposed = true;
                }
            }
            catch (Exception ex)
            {
                ObdaLin.Functions.Tools.Logger.WriteException(ex, this._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlSchemaInfo.cs", MethodInfo.GetCurrentMethod().Name, 43L);
            }
        }
    }
}
