/*
 * Wraps one XmlProcessingInstruction, held in the inherited _myXmlData, and exposes its target and
 * data text. Reads give an empty string when no instruction is set or the read fails, and Data
 * writes are dropped when no instruction is set.
 */
using System;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    public class ObdaLinXmlProcessingInstruction : ObdaLinXmlNodeBase<XmlProcessingInstruction>, _ObdaLinXmlProcessingInstruction
    {
        public ObdaLinXmlProcessingInstruction()
        {

        }

        public ObdaLinXmlProcessingInstruction(XmlProcessingInstruction xmlProcessingInstruction)
        {
            try
            {
                this._myXmlData = xmlProcessingInstruction;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, this._xmlLoaded);
            }
        }

        /// <summary>
        /// Replaces the wrapped instruction; Data and Target read from whatever is set here.
        /// </summary>
        public XmlProcessingInstruction XmlProcessingInstruction
		{
			get
			{
				try
				{
					return this._myXmlData;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
					return null;
				}
			}
			set
			{
					this._myXmlData = value;
            }
        }

		public string Data
		{
			get
			{
				try
				{
					if (this._myXmlData == null)
					{
                        return "";
					}
					return this._myXmlData.Data;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
					return "";
				}
			}
			set
			{
				try
				{
					if (this._myXmlData != null)
					{
						this._myXmlData.Data = value;
					}
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
				}
            }
        }

		/// <summary>
		/// Read-only in this wrapper: the target can be read but not changed, unlike Data.
		/// </summary>
		public string Target
		{
			get
			{
				try
				{
					if (this._myXmlData == null)
					{
						return "";
					}
					return this._myXmlData.Target;
				}
				catch (Exception ex)
				{
					Logger.WriteException(ex, _xmlLoaded);
                    return "";
                }
			}
        }

    }
}
