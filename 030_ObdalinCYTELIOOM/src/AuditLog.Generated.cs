/*
 * Defines an audit-log record: a folder-scoped entry naming the type, id and version of the object
 * touched, the user and logins, the client address, a time stamp, a log type and free data. Each
 * property setter passes SetProperty a column name taken from the nested Names class, so the name
 * each write refers to is defined in one place. MandatoryField lists which values must be filled
 * and CloneObject copies the values into a fresh instance. GetSubCodes reports no related codes.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// <para>An audit log entry</para>
    /// </summary>
    public class AuditLog : BaseOM, IHasId, IVersionOM, IHasFolderId
    {
        #region Fields

        /// <summary>
        /// The getters read these fields directly. In this class every write goes through a
        /// property setter, so no assignment bypasses the SetProperty call.
        /// </summary>
        private int _version;
        private Guid _folder_Id;
        private string _objectType;
        private Guid _objectId;
        private int _objectVersion;
        /// <summary>
        /// User holds a Guid while UserLogin and OSLogin hold text, so one record carries both the
        /// user's id and the login names as plain values.
        /// </summary>
        private Guid _user;
        private string _userLogin;
        private string _oSLogin;
        private string _userIp;
        /// <summary>
        /// A plain DateTime, not nullable, so an unset TimeStamp reads as DateTime.MinValue.
        /// </summary>
        private DateTime _timeStamp;
        private AuditLogType _logType;
        private string _data;

        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public AuditLog()
        {
        }

        #region Properties

        /// <summary>
        /// The getter returns the field. The setter hands SetProperty the field by reference, the
        /// column name from Names and the new value, and every property below follows the same
        /// shape.
        /// </summary>
        public virtual int Version { get { return _version; } set { this.SetProperty<int>(ref _version, AuditLog.Names.Version, value); } }

        /// <summary>
        /// The setter is internal, so code outside this assembly can read the folder but cannot
        /// assign it. CloneObject can still set it because it runs inside the class.
        /// </summary>
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { this.SetProperty<Guid>(ref _folder_Id, AuditLog.Names.Folder_Id, value); } }

        public virtual string ObjectType { get { return _objectType; } set { this.SetProperty<string>(ref _objectType, AuditLog.Names.ObjectType, value); } }

        public virtual Guid ObjectId { get { return _objectId; } set { this.SetProperty<Guid>(ref _objectId, AuditLog.Names.ObjectId, value); } }

        public virtual int ObjectVersion { get { return _objectVersion; } set { this.SetProperty<int>(ref _objectVersion, AuditLog.Names.ObjectVersion, value); } }

        public virtual Guid User { get { return _user; } set { this.SetProperty<Guid>(ref _user, AuditLog.Names.User, value); } }

        public virtual string UserLogin { get { return _userLogin; } set { this.SetProperty<string>(ref _userLogin, AuditLog.Names.UserLogin, value); } }

        public virtual string OSLogin { get { return _oSLogin; } set { this.SetProperty<string>(ref _oSLogin, AuditLog.Names.OSLogin, value); } }

        public virtual string UserIp { get { return _userIp; } set { this.SetProperty<string>(ref _userIp, AuditLog.Names.UserIp, value); } }

        public virtual DateTime TimeStamp { get { return _timeStamp; } set { this.SetProperty<DateTime>(ref _timeStamp, AuditLog.Names.TimeStamp, value); } }

        public virtual AuditLogType LogType { get { return _logType; } set { this.SetProperty<AuditLogType>(ref _logType, AuditLog.Names.LogType, value); } }

        public virtual string Data { get { return _data; } set { this.SetProperty<string>(ref _data, AuditLog.Names.Data, value); } }

        /// <summary>
        /// The mandatory fields of the entity
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // Builds a new list on every read, so a caller that edits the returned list does not
            // change what the next caller sees.
            get
            {
                // Six fields are required. ObjectId and User also name a related property in the
                // third argument, while the other four pass an empty string, marking them as plain
                // fields. Folder_Id, ObjectVersion, OSLogin, UserIp and Data may stay unset.
                return new List<MandatoryField>()
                {
                    new MandatoryField("ObjectType", typeof(string), ""),
                    new MandatoryField("ObjectId", typeof(Guid), "ObjectId"),
                    new MandatoryField("User", typeof(Guid), "User"),
                    new MandatoryField("UserLogin", typeof(string), ""),
                    new MandatoryField("TimeStamp", typeof(DateTime), ""),
                    new MandatoryField("LogType", typeof(AuditLogType), "")
                };
            }
        }

        #endregion

        /// <summary>
        /// Returns a copy of the entity
        /// </summary>
        public AuditLog CloneObject()
        {
            // Id is copied too, so the copy has the same identity as the source. The string values
            // are shared, which is harmless because strings are immutable.
            return new AuditLog()
            {
                Id = Id,
                Version = Version,
                Folder_Id = Folder_Id,
                ObjectType = ObjectType,
                ObjectId = ObjectId,
                ObjectVersion = ObjectVersion,
                User = User,
                UserLogin = UserLogin,
                OSLogin = OSLogin,
                UserIp = UserIp,
                TimeStamp = TimeStamp,
                LogType = LogType,
                Data = Data
            };
        }

        /// <summary>
        /// An audit entry defines no related codes and returns null here, so callers of GetSubCodes
        /// must accept null rather than an empty dictionary.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

        /// <summary>
        /// Names class for AuditLog. Give access to db column name.
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Entity Id column 
            /// </summary>
            public static string Id { get { return "Id"; } }

            /// <summary>
            /// Entity Version column name
            /// </summary>
            public static string Version { get { return "Version"; } }

            /// <summary>
            /// Entity Folder column name
            /// </summary>
            public static string Folder_Id { get { return "Folder_Id"; } }

            /// <summary>
            /// Entity ObjectType column name
            /// </summary>
            public static string ObjectType { get { return "ObjectType"; } }

            /// <summary>
            /// Entity ObjectId column name
            /// </summary>
            public static string ObjectId { get { return "ObjectId"; } }

            /// <summary>
            /// Entity ObjectVersion column name
            /// </summary>
            public static string ObjectVersion { get { return "ObjectVersion"; } }

            /// <summary>
            /// Entity User column name
            /// </summary>
            public static string User { get { return "User"; } }

            /// <summary>
            /// Entity UserLogin column name
            /// </summary>
            public static string UserLogin { get { return "UserLogin"; } }

            /// <summary>
            /// Entity OSLogin column name
            /// </summary>
            public static string OSLogin { get { return "OSLogin"; } }

            /// <summary>
            /// Entity UserIp column name
            /// </summary>
            public static string UserIp { get { return "UserIp"; } }

            /// <summary>
            /// Entity TimeStamp column name
            /// </summary>
            public static string TimeStamp { get { return "TimeStamp"; } }

            /// <summary>
            /// Entity LogType column name
            /// </summary>
            public static string LogType { get { return "LogType"; } }

            /// <summary>
            /// Entity Data column name
            /// </summary>
            public static string Data { get { return "Data"; } }

            #region Sub Objects Collections

            #endregion
        }
    }
}
