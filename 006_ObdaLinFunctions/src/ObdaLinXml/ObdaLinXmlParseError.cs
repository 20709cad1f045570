/*
 * Turns an exception thrown while loading XML into a COM-visible error record with a reason and a
 * numeric code. For an XmlException it also records the line, column and source URI. Both
 * constructors run initilizeObdaLinXmlParseError, which copies the message and derives ErrorCode
 * from it by phrase matching in getErrorCodeFromMessage. Every field stays writable through its
 * property afterwards. No constructor sets SrcText or FilePos, so FilePos stays 0 and IsNull
 * reports true until a caller assigns SrcText.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;
using System.Xml;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlParseError
    {
        #region Variables
        private long _errorCode;

        private long _filePos;

        private long _line;

        private long _linepos;

        private string _reason;

        private string _srcText;

        private string _url;

        private string _xmlLoaded = "";
        #endregion

        #region Constructor
        /// <summary>
        /// _xmlLoaded is assigned before initilizeObdaLinXmlParseError runs so that its log calls
        /// carry it. LineNumber and LinePosition are int values widened to long, and both are 0
        /// when the XmlException carries no position.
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
                Logger.WriteException(ex, _xmlLoaded);
            }
        }

        /// <summary>
        /// A general exception fills only Reason and ErrorCode; Line, Linepos and Url keep their
        /// defaults and _xmlLoaded stays empty for logging.
        /// </summary>
        public ObdaLinXmlParseError(Exception exception)
        {
            this.initilizeObdaLinXmlParseError(exception);
        }

        /// <summary>
        /// A null exception or message makes this throw inside the try; that is logged, and Reason
        /// stays null and ErrorCode stays 0.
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
                Logger.WriteException(ex, _xmlLoaded);
            }
        }
        #endregion 

        #region Public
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
		/// Tests only _srcText, so a record that already has a reason and a code still reports null
		/// while SrcText has never been assigned.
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
        #endregion

        #region Private
        /// <summary>
        /// Upper-cases the message and compares it with upper-case phrases, so matching ignores
        /// case. The checks run in order and the first phrase found decides the code, while a
        /// message with none of them gives 0. For example, a message containing "is an unexpected
        /// token" maps to the second constant.
        /// </summary>
        private long getErrorCodeFromMessage(string Message)
			{
            if (Message.ToUpper().Contains("AN ERROR OCCURRED WHILE PARSING ENTITYNAME"))
            {
                return -1072896755;
            }
            if (Message.ToUpper().Contains("IS AN UNEXPECTED TOKEN"))
			{
				return -1072896764;
			}
			if (Message.ToUpper().Contains("IS AN INVALID ATTRIBUTE CHARACTER"))
			{
				return -1072896762;
			}
			return 0;
        }
        #endregion

        public void Dispose()
        {

        }
    }
}
