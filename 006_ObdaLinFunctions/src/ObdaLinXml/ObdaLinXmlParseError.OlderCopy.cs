/*
 * Carries the details of an XML load failure for COM clients: reason text, a numeric error code,
 * line, line position and source URI. The XmlException constructor fills the position fields from
 * the exception, while the plain Exception constructor fills only the reason and the code. Both go
 * through initilizeObdaLinXmlParseError, which derives the code by matching the message text in
 * getErrorCodeFromMessage. FilePos and SrcText are filled only through their setters, and IsNull
 * depends on SrcText.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using ObdaLin.Functions.Tools;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlParseError
    {
        private long _errorCode;
        private long _filePos;
        private long _line;
        private long _linepos;
        private string _reason;
        private string _srcText;
        private string _url;
        /// <summary>
        /// Passed to Logger.WriteException; the Exception-only constructor leaves it "".
        /// </summary>
        private string _xmlLoaded = "";

        /// <summary>
        /// The position fields are copied before initilizeObdaLinXmlParseError runs, and that
        /// method catches its own failures, so line, position and URI stay set even if deriving the
        /// code fails.
        /// </summary>
        public ObdaLinXmlParseError(XmlException exception, string xmlLoaded)
        {
            try
            {
                this._linepos = exception.LinePosition;
                this._line = exception.LineNumber;
                this._url = exception.SourceUri;
                this._xmlLoaded = xmlLoaded;
                this.initilizeObdaLinXmlParseError(exception);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlParseError.cs", MethodInfo.GetCurrentMethod().Name, 36L);
            }
        }

        /// <summary>
        /// Line, Linepos and FilePos stay 0 and Url stays null, because only the reason and code
        /// are taken from a general exception.
        /// </summary>
        public ObdaLinXmlParseError(Exception exception)
        {
            this.initilizeObdaLinXmlParseError(exception);
        }

        /// <summary>
        /// ErrorCode is derived from the stored reason, so it reflects the message text alone and
        /// not the exception type.
        /// </summary>
        private void initilizeObdaLinXmlParseError(Exception exception)
        {
            try
            {
                this._reason = exception.Message;
                this._errorCode = this.getErrorCodeFromMessage(this._reason);
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex, _xmlLoaded, "C:\\VIAuto\\Temp\\winbooksfunctions\\ObdaLin.Functions\\ObdaLinXml\\ObdaLinXmlParseError.cs", MethodInfo.GetCurrentMethod().Name, 54L);
            }
        }

        public long ErrorCode
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._errorCode;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._errorCode = value;
            }
        }

        public long FilePos
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._filePos;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._filePos = value;
            }
        }

        public long Line
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._line;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._line = value;
            }
        }

        public long Linepos
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._linepos;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._linepos = value;
            }
        }

        public string Reason
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._reason;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._reason = value;
            }
        }

        public string SrcText
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._srcText;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._srcText = value;
            }
        }

        public string Url
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            get
            {
                return this._url;
            }
            [MethodImpl(MethodImplOptions.PreserveSig)]
            set
            {
                this._url = value;
            }
        }

        /// <summary>
        /// Neither constructor fills SrcText, so a parse error with a reason and code still reports
        /// true here until a caller sets SrcText to a non-null value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        public bool IsNull()
        {
            if (this._srcText == null)
            {
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.PreserveSig)]
        public void Parse(object objSrc)
        {
        }

        /// <summary>
        /// The message is upper-cased, so matching ignores case, and the three phrases are tried in
        /// order with the first hit winning. For example, "'&lt;' is an unexpected token" contains
        /// "IS AN UNEXPECTED TOKEN" and maps to the second code. A message matching none of them
        /// gives 0.
        /// </summary>
        private long getErrorCodeFromMessage(string Message)
        {
            long num;
            checked
            {
                if (Message.ToUpper().Contains("AN ERROR OCCURRED WHILE PARSING ENTITYNAME"))
                {
                    num = -1072896755L;
                }
                else if (Message.ToUpper().Contains("IS AN UNEXPECTED TOKEN"))
                {
                    num = -1072896764L;
                }
                else
                {
                    num = (!Message.ToUpper().Contains("IS AN INVALID ATTRIBUTE CHARACTER") ? 0L : -1072896762L);
                }
            }
            return num;
        }

        public void Dispose()
        {
        }
    }
}
