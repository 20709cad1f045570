/*
 * Holds one linked-account provider record: a code and name, a client id and secret, a host and an
 * enabled flag, alongside the version and created/modified audit fields that the other global
 * records also carry. Every setter hands its backing field, the key from the nested Names class
 * and the new value to the base SetProperty, so a property and its Names entry have to be kept in
 * step. Instances sort and print by Code. CloneObject copies every field, Id included, into a new
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class LinkedAccountProvider : BaseOM, IComparable<LinkedAccountProvider>, IHasCode,IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        /// <summary>
        /// Both codes are trimmed before comparing, so " AB" and "AB " count as equal and return 0.
        /// Otherwise the result is the ordinary string comparison of the trimmed codes. Both this
        /// Code and other.Code must be non-null, and other must be non-null, because Trim is called
        /// on each of them.
        /// </summary>
        public int CompareTo(LinkedAccountProvider other)
        {
            if (Code.Trim() == other.Code.Trim())
                return 0;
            else
                return Code.Trim().CompareTo(other.Code.Trim());
        }

        /// <summary>
        /// Returns the raw Code without trimming, so it may differ from the value that CompareTo
        /// uses. Code must be set before this is called.
        /// </summary>
        public override string ToString()
        {
            return Code.ToString();
        }

        private int _version;
		public virtual int Version
        {
            get
            {
                return _version;
            }
            set
			{
				// Each setter in this class uses the same pattern: the field is passed by ref
				// together with its Names key, and the base class receives both the key and the
				// new value.
				this.SetProperty<int>(ref this._version, Names.Version, value);
            }
        }
        private DateTime? _modified;
		public virtual DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._modified, Names.Modified, value);
            }
        }
        private Guid _modifiedBy;
		public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
			{
				this.SetProperty<Guid>(ref this._modifiedBy, Names.ModifiedBy, value);
            }
        }
        private DateTime? _created;
		public virtual DateTime? Created
        {
            get
            {
                return _created;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._created, Names.Created, value);
            }
        }
        private Guid _createdBy;
		public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
			{
				this.SetProperty<Guid>(ref this._createdBy, Names.CreatedBy, value);
            }
        }
        private string _code;
		public virtual string Code
        {
            get
            {
                return _code;
            }
            set
			{
				this.SetProperty<string>(ref this._code, Names.Code, value);
            }
        }
        private string _name;
		public virtual string Name
        {
            get
            {
                return _name;
            }
            set
			{
				this.SetProperty<string>(ref this._name, Names.Name, value);
            }
        }
        private string _clientId;
		public virtual string ClientId
        {
            get
            {
                return _clientId;
            }
            set
			{
				this.SetProperty<string>(ref this._clientId, Names.ClientId, value);
            }
        }
        private string _clientSecret;
		public virtual string ClientSecret
        {
            get
            {
                return _clientSecret;
            }
            set
			{
				this.SetProperty<string>(ref this._clientSecret, Names.ClientSecret, value);
            }
        }
        private bool _isEnabled;
		public virtual bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
			{
				this.SetProperty<bool>(ref this._isEnabled, Names.IsEnabled, value);
            }
        }
        private string _host;
		public virtual string Host
        {
            get
            {
                return _host;
            }
            set
			{
				this.SetProperty<string>(ref this._host, Names.Host, value);
            }
        }

        /// <summary>
        /// Code is the only field listed, with type string and an empty third argument. The list is
        /// rebuilt on every read, so a caller may change the returned list without affecting later
        /// reads.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> list = new List<MandatoryField>();
                list.Add(new MandatoryField(Names.Code,typeof(string),""));
                return list;
            }
        }

        /// <summary>
        /// Property names of this class.
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Each entry returns nameof of itself, so Names.Code is the string "Code". A renamed
            /// entry keeps the same text as its identifier, which is what the setters and
            /// MandatoryField pass to the base class.
            /// </summary>
            public static string Id { get { return nameof(Id); } }
            public static string Version { get { return nameof(Version); } }
            public static string Modified { get { return nameof(Modified); } }
            public static string ModifiedBy { get { return nameof(ModifiedBy); } }
            public static string Created { get { return nameof(Created); } }
            public static string CreatedBy { get { return nameof(CreatedBy); } }
            public static string Code { get { return nameof(Code); } }
            public static string Name { get { return nameof(Name); } }
            public static string ClientId { get { return nameof(ClientId); } }
            public static string ClientSecret { get { return nameof(ClientSecret); } }
            public static string IsEnabled { get { return nameof(IsEnabled); } }
            public static string Host { get { return nameof(Host); } }
        }

/// <summary>
/// The copy keeps the same Id, so the clone and its source share an identity. Each value goes
/// through the clone's own setters and therefore through SetProperty.
/// </summary>
public LinkedAccountProvider CloneObject()
        {
            return new LinkedAccountProvider
            {
Id = this.Id , 
Version = this.Version,
Modified = this.Modified,
ModifiedBy = this.ModifiedBy,
Created = this.Created,
CreatedBy = this.CreatedBy,
Code = this.Code,
Name = this.Name,
ClientId = this.ClientId,
ClientSecret = this.ClientSecret,
IsEnabled = this.IsEnabled,
Host = this.Host };
        }
        /// <summary>
        /// Returns null instead of an empty dictionary, so callers must check for null before they
        /// read the result.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }
    }
}
