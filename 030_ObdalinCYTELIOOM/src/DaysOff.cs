/*
 * DaysOff is a stored record with a code, a localizable name, seven independent weekday flags, a
 * memo with a short type value, and an IsOpen flag, plus version and audit fields. It follows the
 * same pattern as the other record classes: each setter passes its backing field and its Names key
 * to SetProperty, and NameLocalized is computed from the Name key and value. It declares no object
 * references. As a result, CloneObject copies only plain values, and GetSubCodes returns null
 * instead of building a sub-property list.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class DaysOff : BaseOM,IHasId,IVersionOM,IAuditLog, ILocReporting
    {
        /// <summary>
        /// Property-name keys used by the setters and by NameLocalized. They are plain literals, so
        /// a renamed property needs its key changed by hand.
        /// </summary>
        public class Names{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string Monday { get { return "Monday"; } }
			public static string Tuesday { get { return "Tuesday"; } }
			public static string Wednesday { get { return "Wednesday"; } }
			public static string Thursday { get { return "Thursday"; } }
			public static string Friday { get { return "Friday"; } }
			public static string Saturday { get { return "Saturday"; } }
			public static string Sunday { get { return "Sunday"; } }
			public static string Memo { get { return "Memo"; } }
			public static string MemoType { get { return "MemoType"; } }
			public static string IsOpen { get { return "IsOpen"; } }
			public static string Localized { get { return "Localized"; } }
			public static string NameLocalized { get { return "NameLocalized"; } }
		}
		/// <summary>
		/// Version and the audit fields follow the pattern used throughout: a private field plus a
		/// setter routed through SetProperty.
		/// </summary>
		private int _version;

        public virtual int Version
        {
            get { return _version; }
            set { SetProperty<int>(ref _version,Names.Version, value); }
        }
        private DateTime? _modified;

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty<DateTime?>(ref _modified,Names.Modified, value); }
        }
        private Guid _modifiedBy;

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty<Guid>(ref _modifiedBy,Names.ModifiedBy, value); }
        }
        private DateTime? _created;

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty<DateTime?>(ref _created,Names.Created, value); }
        }
        private Guid _createdBy;

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty<Guid>(ref _createdBy,Names.CreatedBy, value); }
        }
        private string _code;

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty<string>(ref _code,Names.Code, value); }
        }
        private string _name;

        public virtual string Name
        {
            get { return _name; }
            set { SetProperty<string>(ref _name,Names.Name, value); }
        }
        /// <summary>
        /// One bool per weekday, each false by default and set on its own. Nothing here enforces a
        /// combination, so all seven false or all seven true are both accepted.
        /// </summary>
        private bool _monday;

        public virtual bool Monday
        {
            get { return _monday; }
            set { SetProperty<bool>(ref _monday,Names.Monday, value); }
        }
        private bool _tuesday;

        public virtual bool Tuesday
        {
            get { return _tuesday; }
            set { SetProperty<bool>(ref _tuesday,Names.Tuesday, value); }
        }
        private bool _wednesday;

        public virtual bool Wednesday
        {
            get { return _wednesday; }
            set { SetProperty<bool>(ref _wednesday,Names.Wednesday, value); }
        }
        private bool _thursday;

        public virtual bool Thursday
        {
            get { return _thursday; }
            set { SetProperty<bool>(ref _thursday,Names.Thursday, value); }
        }
        private bool _friday;

        public virtual bool Friday
        {
            get { return _friday; }
            set { SetProperty<bool>(ref _friday,Names.Friday, value); }
        }
        private bool _saturday;

        public virtual bool Saturday
        {
            get { return _saturday; }
            set { SetProperty<bool>(ref _saturday,Names.Saturday, value); }
        }
        private bool _sunday;

        public virtual bool Sunday
        {
            get { return _sunday; }
            set { SetProperty<bool>(ref _sunday,Names.Sunday, value); }
        }
        private string _memo;

        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty<string>(ref _memo,Names.Memo, value); }
        }
        /// <summary>
        /// Stored as a short. No code here checks its value or ties it to Memo.
        /// </summary>
        private short _memoType;

        public virtual short MemoType
        {
            get { return _memoType; }
            set { SetProperty<short>(ref _memoType,Names.MemoType, value); }
        }
        /// <summary>
        /// Plain flag, false until assigned, and copied by CloneObject like the weekday flags.
        /// </summary>
        private bool _isOpen;

        public virtual bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty<bool>(ref _isOpen,Names.IsOpen, value); }
        }

        /// <summary>
        /// Returns a fresh one-element array on each read. The Name key here is at the same
        /// position as LocData.Names.Name in LocalizedColumns, whereas Contract pairs Description
        /// with largestring0.
        /// </summary>
        public virtual string[] LocalizedProperties {
            get
            {
                return new[] { 
                    Names.Name
                };
            }
        }

        public virtual string[] LocalizedColumns
        {
            get
            {
                return new[] {
                    LocData.Names.Name 
                };
            }
        }

        /// <summary>
        /// Only Code is required, and the list is rebuilt on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>() { 
				new MandatoryField("Code", typeof(string), ""),  
                };
            }
        }

        /// <summary>
        /// Computed on each read from the Name key and the current Name value. It has no backing
        /// field and is not copied by CloneObject.
        /// </summary>
        [DbIgnore]
        public string NameLocalized
        {
            get
            {
                return GetLocalizedValue(Names.Name, Name);
            }
        }


        /// <summary>
        /// Copies Id and every stored property declared here through the setters. Since the class
        /// has no navigation caches, no field is left for a getter to rebuild. A new stored
        /// property must also be added to this initializer.
        /// </summary>
        public DaysOff CloneObject()
        {
            return new DaysOff()
            {
                Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Code = Code,
				Name = Name,
				Monday = Monday,
				Tuesday = Tuesday,
				Wednesday = Wednesday,
				Thursday = Thursday,
				Friday = Friday,
				Saturday = Saturday,
				Sunday = Sunday,
				Memo = Memo,
				MemoType = MemoType,
				IsOpen = IsOpen
			};
        }

        /// <summary>
        /// No reference columns exist to describe, so no list is built. The method returns null
        /// rather than an empty dictionary, and callers must check for null.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

    }
}
