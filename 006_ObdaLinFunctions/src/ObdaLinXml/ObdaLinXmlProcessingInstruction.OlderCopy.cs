/*
 * Wraps one System.Xml.XmlProcessingInstruction, kept in the inherited _myXmlData field, and
 * exposes its target and data text. Reads return "" when no instruction is wrapped or the read
 * throws, and the data setter does nothing without an instruction. Exceptions are logged with the
 * inherited _xmlLoaded text rather than rethrown.
 */
using System;
using System.Reflection;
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
                base._myXmlData = xmlProcessingInstruction;
            }
            catch (Exception ex)
            {
                ObdaLin.Functions.Tools.Logger.WriteException(ex, base._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlProcessingInstruction.cs", MethodInfo.GetCurrentMethod().Name, 75L);
            }
        }

        /// <summary>
        /// The setter assigns directly without a try block and accepts null, after which Data and
        /// Target read as "".
        /// </summary>
        public XmlProcessingInstruction XmlProcessingInstruction
        {
            get
            {
                try
                {
                    return base._myXmlData;
                }
                catch (Exception ex)
                {
                    ObdaLin.Functions.Tools.Logger.WriteException(ex, base._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlProcessingInstruction.cs", "XmlProcessingInstruction", 89L);
                    return null;
                }
            }
            set
            {
                base._myXmlData = value;
            }
        }

        /// <summary>
        /// Unlike ObdaLinXmlNodeDataBase.Data, which yields null for a missing node, this returns
        /// "". An empty result therefore does not tell a missing instruction from one with empty
        /// data.
        /// </summary>
        public string Data
        {
            get
            {
                try
                {
                    if (base._myXmlData == null)
                    {
                        return "";
                    }
                    return base._myXmlData.Data;
                }
                catch (Exception ex)
                {
                    ObdaLin.Functions.Tools.Logger.WriteException(ex, base._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlProcessingInstruction.cs", "Data", 112L);
                    return "";
                }
            }
            // Setting while no instruction is wrapped is ignored; the value is not kept for later.
            set
            {
                try
                {
                    if (base._myXmlData != null)
                    {
                        base._myXmlData.Data = value;
                    }
                }
                catch (Exception ex)
                {
                    ObdaLin.Functions.Tools.Logger.WriteException(ex, base._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlProcessingInstruction.cs", "Data", 125L);
                }
            }
        }

        /// <summary>
        /// Read-only here; the target is the name right after "&lt;?", such as "xml-stylesheet" in
        /// &lt;?xml-stylesheet ...?&gt;.
        /// </summary>
        public string Target
        {
            get
            {
                try
                {
                    if (base._myXmlData == null)
                    {
                        return "";
                    }
                    return base._myXmlData.Target;
                }
                catch (Exception ex)
                {
                    ObdaLin.Functions.Tools.Logger.WriteException(ex, base._xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlProcessingInstruction.cs", "Target", 143L);
                    return "";
                }
            }
        }
    }
}
