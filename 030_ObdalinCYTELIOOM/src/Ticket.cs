/*
 * Models a ticket: audit and version fields, a name, description and date, a numeric Number, an
 * IsOpen flag, and four Guid foreign keys to type, priority, status and opportunity. Scalar
 * setters all go through SetProperty keyed by the nested Names strings. Each foreign key has a
 * DbIgnore navigation property that reads through Bind and writes through Set, passing an extra
 * false argument. Set's callback copies the chosen object's id back into the *_Id column.
 * MandatoryField reports Number as required. GetSubCodes asks the base class for the Code of the
 * linked type, priority and status.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using System.Collections;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Unlike Third_Address this class does not implement IHasFolderId and has no Folder_Id column
    /// or Folder navigation.
    /// </summary>
    public class Ticket : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        protected int _version;
        public virtual int Version
        {
            get { return this._version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
        protected DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return this._modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        protected Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return this._modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        protected DateTime? _created;
        public virtual DateTime? Created
        {
            get { return this._created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        protected Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return this._createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// Each *_Id Guid below is the stored key; the matching navigation property further down
        /// caches the resolved object.
        /// </summary>
        protected Guid _type_Id;
        public virtual Guid Type_Id
        {
            get { return this._type_Id; }
            set { SetProperty(ref _type_Id, Names.Type_Id, value); }
        }
        protected string _name;
        public virtual string Name
        {
            get { return this._name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }
        protected string _description;
        public virtual string Description
        {
            get { return this._description; }
            set { SetProperty(ref _description, Names.Description, value); }
        }
        protected DateTime? _date;
        public virtual DateTime? Date
        {
            get { return this._date; }
            set { SetProperty(ref _date, Names.Date, value); }
        }
        protected Guid _priority_Id;
        public virtual Guid Priority_Id
        {
            get { return this._priority_Id; }
            set { SetProperty(ref _priority_Id, Names.Priority_Id, value); }
        }
        protected Guid _status_Id;
        public virtual Guid Status_Id
        {
            get { return this._status_Id; }
            set { SetProperty(ref _status_Id, Names.Status_Id, value); }
        }
        /// <summary>
        /// Stored as its own column, separate from Status_Id; nothing in this class derives one
        /// from the other.
        /// </summary>
        protected bool _isOpen;
        public virtual bool IsOpen
        {
            get { return this._isOpen; }
            set { SetProperty(ref _isOpen, Names.IsOpen, value); }
        }
        protected Guid _opportunity_Id;
        public virtual Guid Opportunity_Id
        {
            get { return this._opportunity_Id; }
            set { SetProperty(ref _opportunity_Id, Names.Opportunity_Id, value); }
        }
        /// <summary>
        /// A long, and the field listed in MandatoryField below.
        /// </summary>
        protected long _number;
        public virtual long Number
        {
            get { return this._number; }
            set { SetProperty(ref _number, Names.Number, value); }
        }
        /// <summary>
        /// Excluded from serialization by the ObdaLinSerializeIgnore attribute, and built fresh on
        /// every read, so callers may modify the returned list without affecting later reads.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            // One entry: the name "Number", its CLR type long, and an empty string as the third
            // argument.
            get { return new List<MandatoryField>() { new MandatoryField("Number", typeof(long), "")}; }
        }

        /// <summary>
        /// Type, Priority and Status carry ObdaLinSerializeCustomDisplay naming their *_Id field as
        /// ReferenceField; Opportunity does not.
        /// </summary>
        TicketType _type;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Type", ReferenceField = "Type_Id")]
        [MetaInfo(PropertyName = "Type", ColumnId = "Type_Id", PropertyType = "TicketType")]
        public TicketType Type
        {
            // The trailing false is passed to both Bind and Set on every navigation property in
            // this class, and in Tracking, but not in Third_Address.
            get { return Bind(ref _type, Type_Id, false); }
            set
            {
                // The callback writes the id it receives into Type_Id, so assigning Type also
                // changes the stored key.
                Set(ref _type,
                    value,
                    p => this.Type_Id = p,
                    false
                    );
            }
        }


        Priority _priority;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Priority", ReferenceField = "Priority_Id")]
        [MetaInfo(PropertyName = "Priority", ColumnId = "Priority_Id", PropertyType = "Priority")]
        public Priority Priority
        {
            get { return Bind(ref _priority, Priority_Id, false); }
            set
            {
                Set(ref _priority,
                    value,
                    p => this.Priority_Id = p,
                    false
                    );
            }
        }

        TicketStatus _status;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Status", ReferenceField = "Status_Id")]
        [MetaInfo(PropertyName = "Status", ColumnId = "Status_Id", PropertyType = "TicketStatus")]
        public TicketStatus Status
        {
            get { return Bind(ref _status, Status_Id, false); }
            set
            {
                Set(ref _status,
                    value,
                    p => this.Status_Id = p,
                    false
                    );
            }
        }

        /// <summary>
        /// Opportunity has a navigation property but is left out of GetSubCodes, so no code is
        /// looked up for it.
        /// </summary>
        Opportunity _opportunity;
        [DbIgnore]
        [MetaInfo(PropertyName = "Opportunity", ColumnId = "Opportunity_Id", PropertyType = "Opportunity")]
        public Opportunity Opportunity
        {
            get { return Bind(ref _opportunity, Opportunity_Id, false); }
            set
            {
                Set(ref _opportunity,
                    value,
                    p => this.Opportunity_Id = p,
                    false);
            }
        }


        /// <summary>
        /// Copies Id and every scalar column through the setters into a new Ticket. The cached
        /// Type, Priority, Status and Opportunity objects are not copied and are resolved again
        /// from the copied ids.
        /// </summary>
        public Ticket CloneObject()
        {
            return new Ticket()
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Type_Id = this.Type_Id,
                Name = this.Name,
                Description = this.Description,
                Date = this.Date,
                Priority_Id = this.Priority_Id,
                Status_Id = this.Status_Id,
                IsOpen = this.IsOpen,
                Opportunity_Id = this.Opportunity_Id,
                Number = this.Number
            };
        }

        /// <summary>
        /// Builds three lookup descriptions and hands them, with this ticket's Id, to
        /// GetSubCode&lt;Ticket&gt;. Each lookup returns FolderCategory's Code field from the
        /// referenced record.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var queryData = new List<SubPropertyInfo>();
            // Follow Type_Id to the Id of a TicketType and return its Code under the label "Type";
            // the two entries below do the same for Priority and TicketStatus.
            var svType = new SubPropertyInfo
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(TicketType),
                PropertyReferenceFrom = Ticket.Names.Type_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Type"
            };
            queryData.Add(svType);

            var svPriority = new SubPropertyInfo
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(Priority),
                PropertyReferenceFrom = Ticket.Names.Priority_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Priority"
            };
            queryData.Add(svPriority);

            var svStatus = new SubPropertyInfo
            {
                FieldReturn = FolderCategory.Names.Code,
                ObjectPropertyType = typeof(TicketStatus),
                PropertyReferenceFrom = Ticket.Names.Status_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Status"
            };
            queryData.Add(svStatus);

            // With no lookups the list would be empty, but here it always holds exactly three
            // entries, in the order Type, Priority, Status.
            return GetSubCode<Ticket>(this.Id, queryData);
        }

        /// <summary>
        /// Each key returns the literal name of its property, e.g. Names.Priority_Id is
        /// "Priority_Id"; renaming a property requires changing its key too.
        /// </summary>
        public class Names
        {
            public static string Id { get => "Id"; }
            public static string Version { get => "Version"; }
            public static string Modified { get => "Modified"; }
            public static string ModifiedBy { get => "ModifiedBy"; }
            public static string Created { get => "Created"; }
            public static string CreatedBy { get => "CreatedBy"; }
            public static string Type_Id { get => "Type_Id"; }
            public static string Name { get => "Name"; }
            public static string Description { get => "Description"; }
            public static string Date { get => "Date"; }
            public static string Priority_Id { get => "Priority_Id"; }
            public static string Status_Id { get => "Status_Id"; }
            public static string IsOpen { get => "IsOpen"; }
            public static string Opportunity_Id { get => "Opportunity_Id"; }
            public static string Number { get => "Number"; }


            /// <summary>
            /// Navigation-property keys, matching the PropertyName values used in MetaInfo and
            /// SubPropertyInfo.
            /// </summary>
            public static string Type { get => "Type"; }
            public static string Priority { get => "Priority"; }
            public static string Status { get => "Status"; }
            public static string Opportunity { get => "Opportunity"; }

        }
    }


}
