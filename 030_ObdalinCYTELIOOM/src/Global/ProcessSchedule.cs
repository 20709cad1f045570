/*
 * Holds one schedule entry that ties a process, and optionally a folder, to a validity window, a
 * specific time, an active date and an end point, as a persistable object built on BaseOM. Every
 * scalar setter passes its backing field, its name from the nested Names class and the new value
 * to the inherited SetProperty, so all writes go through the base class. The Folder and Process
 * references are loaded lazily through Bind from their id fields. Setting either reference writes
 * the matching id back through a callback. CloneObject and GetSubCodes read the same ids, so the
 * id fields are the state that ties the parts together.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global
{
    public class ProcessSchedule : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        #region Fields
        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _process_Id;
        private ProcessScheduleType _type;
        private bool _active;
        private DateTime _validFrom;
        private DateTime _validTo;
        private bool _deleted;
        private DateTime _specificTime;
        private DateTime _activeDate;
        private string _endPoint;
        /// <summary>
        /// Cached Folder and Process objects. They start null and are filled by the Bind calls in
        /// the reference getters, while _folder_Id and _process_Id keep the raw keys.
        /// </summary>
        private Folder _folder;
        private Process _process;
        #endregion

        #region Bindings
        #endregion

        #region NameResolver
        /// <summary>
        /// String names of every column and reference, passed to SetProperty and used as keys by
        /// other classes. It is declared new so it hides the Names of BaseOM. The deleted entry is
        /// lowercase to match its property, unlike Root.Names.Deleted.
        /// </summary>
        public new class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string Version
            {
                get { return "Version"; }
            }

            public static string Modified
            {
                get { return "Modified"; }
            }

            public static string ModifiedBy
            {
                get { return "ModifiedBy"; }
            }

            public static string Created
            {
                get { return "Created"; }
            }

            public static string CreatedBy
            {
                get { return "CreatedBy"; }
            }

            public static string Folder_Id
            {
                get { return "Folder_Id"; }
            }

            public static string Process_Id
            {
                get { return "Process_Id"; }
            }

            public static string Type
            {
                get { return "Type"; }
            }

            public static string Active
            {
                get { return "Active"; }
            }

            public static string ValidFrom
            {
                get { return "ValidFrom"; }
            }

            public static string ValidTo
            {
                get { return "ValidTo"; }
            }

            public static string deleted
            {
                get { return "deleted"; }
            }

            public static string SpecificTime
            {
                get { return "SpecificTime"; }
            }

            public static string ActiveDate
            {
                get { return "ActiveDate"; }
            }

            public static string EndPoint
            {
                get { return "EndPoint"; }
            }

            public static string Folder
            {
                get { return "Folder"; }
            }

            public static string Process
            {
                get { return "Process"; }
            }
        }
        #endregion

        #region Properties
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        public virtual Guid Folder_Id
        {
            // Once a Folder object is cached, its Id wins over the stored key. If _folder_Id holds
            // A but the cached folder's Id is B, this returns B. Process_Id has no such fallback
            // and returns its stored key.
            get { if (_folder != null) return _folder.Id; return _folder_Id; }
            set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }

        public virtual Guid Process_Id
        {
            get { return _process_Id; }
            set { SetProperty(ref _process_Id, Names.Process_Id, value); }
        }

        public virtual ProcessScheduleType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, Names.Type, value); }
        }

        public virtual bool Active
        {
            get { return _active; }
            set { SetProperty(ref _active, Names.Active, value); }
        }

        public virtual DateTime ValidFrom
        {
            get { return _validFrom; }
            set { SetProperty(ref _validFrom, Names.ValidFrom, value); }
        }

        public virtual DateTime ValidTo
        {
            get { return _validTo; }
            set { SetProperty(ref _validTo, Names.ValidTo, value); }
        }

        public virtual bool deleted
        {
            get { return _deleted; }
            // The setter is internal, so only code in this assembly, such as CloneObject, can
            // change the deleted flag.
            internal set { SetProperty(ref _deleted, Names.deleted, value); }
        }

        public virtual DateTime SpecificTime
        {
            get { return _specificTime; }
            set { SetProperty(ref _specificTime, Names.SpecificTime, value); }
        }

        public virtual DateTime ActiveDate
        {
            get { return _activeDate; }
            set { SetProperty(ref _activeDate, Names.ActiveDate, value); }
        }

        public virtual string EndPoint
        {
            get { return _endPoint; }
            set { SetProperty(ref _endPoint, Names.EndPoint, value); }
        }

        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on every read. The Guid key carries the name of its
                // reference property as the third argument, while the date and enum fields pass an
                // empty string. Folder_Id, Active, EndPoint and the audit fields are not listed.
                return new List<MandatoryField>()
                {
                    new MandatoryField("Process_Id", typeof(Guid), "Process"),
                    new MandatoryField("Type", typeof(ProcessScheduleType), ""),
                    new MandatoryField("ValidFrom", typeof(DateTime), ""),
                    new MandatoryField("ValidTo", typeof(DateTime), ""),
                    new MandatoryField("SpecificTime", typeof(DateTime), ""),
                    new MandatoryField("ActiveDate", typeof(DateTime), "")
                };
            }
        }
        #endregion

        #region References
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // Bind gets the cache field by ref and the current Folder_Id. Because Folder_Id itself
            // prefers a cached folder, the key passed here comes from _folder whenever one is
            // already loaded.
            get { return Bind(ref _folder, Folder_Id, false); }
            // The lambda is the write-back path: Set calls it with the new folder's id, so
            // Folder_Id and the cached object stay in step.
            set { Set(ref _folder, value, (Guid p) => Folder_Id = p, false); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Process", ColumnId = "Process_Id", PropertyType = "Process")]
        public Process Process
        {
            get { return Bind(ref _process, Process_Id, false); }
            set { Set(ref _process, value, (Guid p) => Process_Id = p , false); }
        }

        #endregion

        #region Functions
        public ProcessSchedule CloneObject()
        {
            // Copies keys and scalar values through the public setters but not the cached Folder
            // or Process objects, so the clone loads those on first access from its ids. Folder_Id
            // is read through its getter, so the clone receives a cached folder's Id whenever one
            // is loaded.
            return new ProcessSchedule
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                Process_Id = this.Process_Id,
                Type = this.Type,
                Active = this.Active,
                ValidFrom = this.ValidFrom,
                ValidTo = this.ValidTo,
                deleted = this.deleted,
                SpecificTime = this.SpecificTime,
                ActiveDate = this.ActiveDate,
                EndPoint = this.EndPoint
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Describes a single lookup for GetSubCode: follow this object's Folder_Id to
            // Folder.Id and return that folder's Code. Process is not included, so only the
            // folder's code is resolved.
            List<SubPropertyInfo> subPropertyInfos = new List<SubPropertyInfo>();
            SubPropertyInfo _Folder = new SubPropertyInfo();
            _Folder.FieldReturn = Folder.Names.Code;
            _Folder.ObjectPropertyType = typeof(Folder);
            _Folder.PropertyReferenceFrom = ProcessSchedule.Names.Folder_Id;
            _Folder.PropertyReferenceTo = Folder.Names.Id;
            _Folder.PropertyName = ProcessSchedule.Names.Folder;
            subPropertyInfos.Add(_Folder);
            return GetSubCode<ProcessSchedule>(Id, subPropertyInfos);
        }
        #endregion
    }
}
