/*
 * Holds one logged HTTP request: session, login and folder code as plain strings, a begin time, an
 * optional end time and server duration, and the request text. It has no navigation properties or
 * audit fields, and every setter passes its field, the Names key and the value to the base
 * SetProperty. MandatoryField lists every column except the end time and the duration, CloneObject
 * copies all scalar values into a new instance, and GetSubCodes returns null.
 */
#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global
{
    
    
    /// <summary>
    /// Implements IHasId and IObdalinGlobal but not IAuditLog, so it has no Created or Modified
    /// members.
    /// </summary>
    public  class HttpRequestLog : Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IObdalinGlobal
    {
        /// <summary>
        /// Session, login and folder are stored as strings, not as Guid keys with loaded objects as
        /// in the group types.
        /// </summary>
        private string _sessionId;
        
        private string _login;
        
        private string _folderCode;
        
        /// <summary>
        /// TimeBegin is a non-nullable DateTime that starts at DateTime.MinValue, while TimeEnd and
        /// DurationServer are nullable and start as null until assigned.
        /// </summary>
        private System.DateTime _timeBegin;
        
        private System.Nullable<System.DateTime> _timeEnd;
        
        private System.Nullable<int> _durationServer;
        
        private string _request;
        
        public virtual string SessionId
        {
            get
            {
                return _sessionId;
            }
            set
            {
                SetProperty(ref _sessionId, HttpRequestLog.Names.SessionId, value);
            }
        }
        
        public virtual string Login
        {
            get
            {
                return _login;
            }
            set
            {
                SetProperty(ref _login, HttpRequestLog.Names.Login, value);
            }
        }
        
        public virtual string FolderCode
        {
            get
            {
                return _folderCode;
            }
            set
            {
                SetProperty(ref _folderCode, HttpRequestLog.Names.FolderCode, value);
            }
        }
        
        public virtual System.DateTime TimeBegin
        {
            get
            {
                return _timeBegin;
            }
            set
            {
                // Passes the field by reference with its Names key, as every setter in this class
                // does.
                SetProperty(ref _timeBegin, HttpRequestLog.Names.TimeBegin, value);
            }
        }
        
        public virtual System.Nullable<System.DateTime> TimeEnd
        {
            get
            {
                return _timeEnd;
            }
            set
            {
                SetProperty(ref _timeEnd, HttpRequestLog.Names.TimeEnd, value);
            }
        }
        
        public virtual System.Nullable<int> DurationServer
        {
            get
            {
                return _durationServer;
            }
            set
            {
                SetProperty(ref _durationServer, HttpRequestLog.Names.DurationServer, value);
            }
        }
        
        public virtual string Request
        {
            get
            {
                return _request;
            }
            set
            {
                SetProperty(ref _request, HttpRequestLog.Names.Request, value);
            }
        }
        
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField> MandatoryField
        {
            get
            {
                // Builds a new list on each read; the third argument is empty for every entry, and
                // this type has no navigation property to name.
                return new System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField>(new Obdalin.CYTELIO.OM.MandatoryField[] {
                            new Obdalin.CYTELIO.OM.MandatoryField("SessionId", typeof(string), ""),
                            new Obdalin.CYTELIO.OM.MandatoryField("Login", typeof(string), ""),
                            new Obdalin.CYTELIO.OM.MandatoryField("FolderCode", typeof(string), ""),
                            new Obdalin.CYTELIO.OM.MandatoryField("TimeBegin", typeof(System.DateTime), ""),
                            new Obdalin.CYTELIO.OM.MandatoryField("Request", typeof(string), "")});
            }
        }
        
        /// <summary>
        /// to allow for access of a copy of this object as an interface (for instance a has_id)
        ///  If a class implements an interface (has_id for instance), then the (object)this doesn't
        /// give access to the right object!!!
        /// </summary>
        public Obdalin.CYTELIO.OM.Global.HttpRequestLog CloneObject()
        {
            // Copies Id and all seven scalar values through the setters; there are no loaded
            // objects to carry over.
            Obdalin.CYTELIO.OM.Global.HttpRequestLog _result = new Obdalin.CYTELIO.OM.Global.HttpRequestLog();
            _result.Id = this.Id;
            _result.SessionId = this.SessionId;
            _result.Login = this.Login;
            _result.FolderCode = this.FolderCode;
            _result.TimeBegin = this.TimeBegin;
            _result.TimeEnd = this.TimeEnd;
            _result.DurationServer = this.DurationServer;
            _result.Request = this.Request;
            return _result;
        }
        
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary, since no sub code lookup is described.
            return null;
        }
        
        /// <summary>
        /// Name strings used as SetProperty keys; each getter returns a literal equal to the
        /// property it names.
        /// </summary>
        public class Names
        {
            
            public static string Id
            {
                get
                {
                    return "Id";
                }
            }
            
            public static string SessionId
            {
                get
                {
                    return "SessionId";
                }
            }
            
            public static string Login
            {
                get
                {
                    return "Login";
                }
            }
            
            public static string FolderCode
            {
                get
                {
                    return "FolderCode";
                }
            }
            
            public static string TimeBegin
            {
                get
                {
                    return "TimeBegin";
                }
            }
            
            public static string TimeEnd
            {
                get
                {
                    return "TimeEnd";
                }
            }
            
            public static string DurationServer
            {
                get
                {
                    return "DurationServer";
                }
            }
            
            public static string Request
            {
                get
                {
                    return "Request";
                }
            }
        }
    }
}
#pragma warning restore 1591
