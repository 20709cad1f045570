/*
 * Holds an IXmlSchemaInfo for COM callers together with the _xmlLoaded text used when logging;
 * Dispose, which drops the reference, is its only operation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Schema;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlSchemaInfo
    {
		private IXmlSchemaInfo _mySchemaInfo;
		private bool _disposed;
		protected string _xmlLoaded = "";
		public ObdaLinXmlSchemaInfo(IXmlSchemaInfo xmlSchemaInfo, string xmlLoaded)
		{
			try
			{
			    _xmlLoaded = xmlLoaded;
				this._mySchemaInfo = xmlSchemaInfo;
			}
			catch (Exception ex)
			{
				Logger.WriteException(ex, _xmlLoaded);
			}
		}

		/// <summary>
		/// Repeated calls do nothing because _disposed is checked first; nothing else is released,
		/// since the schema info is only referenced.
		/// </summary>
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
				Logger.WriteException(ex, _xmlLoaded);
			}
		}
    }

}
