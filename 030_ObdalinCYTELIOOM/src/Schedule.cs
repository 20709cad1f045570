/*
 * Holds one schedule record as a data object: a code, a localizable name, four optional times of
 * day, a decimal coefficient, a memo with a numeric type and an open flag, plus version and audit
 * stamps. Every setter hands its new value to the inherited SetProperty together with the matching
 * key from the nested Names class, so those keys and the property names must stay in step. The
 * localization members tie Name to a localized column, and NameLocalized reads the translated
 * value back through the base class. CloneObject copies the stored values onto a new instance
 * through the same setters.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Several interface members come from BaseOM rather than this class; Id, for example, is not
    /// declared here but is read and copied by CloneObject.
    /// </summary>
    public class Schedule : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, ILocalized, ILocReporting, ILocalizable
    {
        #region private internalVariables

        /// <summary>
        /// The getters read these fields directly, while within this class they are written only
        /// through SetProperty in the setters, so assigning a field elsewhere would skip that call.
        /// </summary>
        private int _version;
        private DateTime? _modified;
        /// <summary>
        /// ModifiedBy and CreatedBy are non-nullable, so an unset value reads as Guid.Empty, while
        /// the two dates stay null until assigned.
        /// </summary>
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private string _code;
        private string _name;
        /// <summary>
        /// All four times are nullable, so null marks a time that was never given, which is
        /// distinct from a time of TimeSpan.Zero.
        /// </summary>
        private TimeSpan? _startTime;
        private TimeSpan? _endTime;
        private TimeSpan? _startBreakTime;
        private TimeSpan? _endBreakTime;
        /// <summary>
        /// Starts at 0 until set, since a plain decimal has no null.
        /// </summary>
        private decimal _coefficient;
        private string _memo;
        private short _memoType;
        private bool _isOpen;

        #endregion private internalVariables

        #region public properties

        public virtual int Version
        {
            get { return _version; }
            // The second argument is the key from Names, not a literal, so renaming a property
            // means changing its Names entry to match.
            set { SetProperty(ref _version, Schedule.Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Schedule.Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Schedule.Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Schedule.Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Schedule.Names.CreatedBy, value); }
        }

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Schedule.Names.Code, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Schedule.Names.Name, value); }
        }

        public virtual TimeSpan? StartTime
        {
            get { return _startTime; }
            set { SetProperty(ref _startTime, Schedule.Names.StartTime, value); }
        }

        public virtual TimeSpan? EndTime
        {
            get { return _endTime; }
            set { SetProperty(ref _endTime, Schedule.Names.EndTime, value); }
        }

        public virtual TimeSpan? StartBreakTime
        {
            get { return _startBreakTime; }
            set { SetProperty(ref _startBreakTime, Schedule.Names.StartBreakTime, value); }
        }

        public virtual TimeSpan? EndBreakTime
        {
            get { return _endBreakTime; }
            set { SetProperty(ref _endBreakTime, Schedule.Names.EndBreakTime, value); }
        }

        public virtual decimal Coefficient
        {
            get { return _coefficient; }
            set { SetProperty(ref _coefficient, Schedule.Names.Coefficient, value); }
        }

        public virtual string Memo
        {
            get { return _memo; }
            set { SetProperty(ref _memo, Schedule.Names.Memo, value); }
        }

        /// <summary>
        /// SmallInt
        /// </summary>
        public virtual short MemoType
        {
            get { return _memoType; }
            set { SetProperty(ref _memoType, Schedule.Names.MemoType, value); }
        }

        public virtual bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, Schedule.Names.IsOpen, value); }
        }

        
        #endregion public properties

        #region public constructors

        public Schedule() { }

        #endregion public constructors

        #region ILocalizable

        public virtual string[] LocalizedProperties
        {
            // A new array is built on each read, listing Name as the only localizable property
            // under this class's own key.
            get { return new string[] { Schedule.Names.Name }; }
        }

        public virtual string[] LocalizedColumns
        {
            get
            {
                // Takes its one column key from LocData.Names rather than Schedule.Names, so the
                // column name follows that class.
                return new string[]
                {
                    LocData.Names.Name
                };
            }
        }

        #endregion ILocalizable

        #region ObdaLinSerializeIgnore properties

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Code is the only mandatory field declared here; because a fresh list is returned
                // on each read, a caller that changes it does not affect later reads.
                return new List<MandatoryField>
                {
                    new MandatoryField(Schedule.Names.Code, typeof(string), "")
                };
            }
        }

        #endregion ObdaLinSerializeIgnore properties

        #region DBIgnore properties

        [DbIgnore]
        public string NameLocalized
        {
            // Not backed by a field: each read asks the base class for the localized value,
            // passing both the Name key and the current raw Name.
            get { return GetLocalizedValue(Schedule.Names.Name, Name); }
        }

        #endregion DBIgnore properties

        public Schedule CloneObject()
        {
            // Copies Id and all fifteen declared values; anything else the base class holds is not
            // set by this initializer. Strings and nullable times cannot be changed in place, so
            // sharing them does not let a change to one object alter the other.
            return new Schedule
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Code = Code,
                Name = Name,
                StartTime = StartTime,
                EndTime = EndTime,
                StartBreakTime = StartBreakTime,
                EndBreakTime = EndBreakTime,
                Coefficient = Coefficient,
                Memo = Memo,
                MemoType = MemoType,
                IsOpen = IsOpen
            };
        }
        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary, so callers of GetSubCodes must check
            // for null before using the result.
            return null;
        }

        #region nested classes

        /// <summary>
        /// Each member returns a string equal to the property name it stands for; Localized has no
        /// property declared in this class.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Code { get { return "Code"; } }
            public static string Name { get { return "Name"; } }
            public static string StartTime { get { return "StartTime"; } }
            public static string EndTime { get { return "EndTime"; } }
            public static string StartBreakTime { get { return "StartBreakTime"; } }
            public static string EndBreakTime { get { return "EndBreakTime"; } }
            public static string Coefficient { get { return "Coefficient"; } }
            public static string Memo { get { return "Memo"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string IsOpen { get { return "IsOpen"; } }
            public static string Localized { get { return "Localized"; } }
            public static string NameLocalized { get { return "NameLocalized"; } }
        }

        #endregion nested classes
    }
}
