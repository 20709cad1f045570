/*
 * Reminder entity whose column properties store values through SetProperty, each keyed by a Names
 * string. Address and Priority are navigation properties that are read from the Address_Id and
 * Priority_Id keys through Bind and written back through Set. MandatoryField lists the required
 * columns, and CloneObject copies the column values into a new instance. GetSubCodes asks
 * GetSubCode for the Code of the referenced priority category. Because the Names strings tie these
 * members together, renaming a property means updating its Names entry too.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public partial class Reminder : BaseOM, IHasId, IVersionOM, IAuditLog
	{
        #region Structuring
        /// <summary>
        /// Each static getter returns its property's name as text. These strings are the keys that
        /// the setters pass to SetProperty, and some of them serve as labels in MandatoryField.
        /// </summary>
        public class Names
        {
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Description { get { return "Description"; } }
			public static string ReminderDate { get { return "ReminderDate"; } }
			public static string Address_Id { get { return "Address_Id"; } }
			public static string Frequency { get { return "Frequency"; } }
			public static string RepeatEvery { get { return "RepeatEvery"; } }
			public static string RepeatDay { get { return "RepeatDay"; } }
			public static string RepeatOrder { get { return "RepeatOrder"; } }
			public static string RepeatMonth { get { return "RepeatMonth"; } }
			public static string RepeatDate { get { return "RepeatDate"; } }
			public static string Priority_Id { get { return "Priority_Id"; } }
			public static string Note { get { return "Note"; } }
			public static string Delay { get { return "Delay"; } }
			public static string ReminderTime { get { return "ReminderTime"; } }
			public static string RepeatEndDate { get { return "RepeatEndDate"; } }
			public static string End { get { return "End"; } }
			public static string IsClosed { get { return "IsClosed"; } }
			public static string IsIgnored { get { return "IsIgnored"; } }
			/// <summary>
			/// Address and Priority name navigation properties rather than columns; MandatoryField
			/// uses them as the labels for Address_Id and Priority_Id.
			/// </summary>
			public static string Address { get { return "Address"; } }
			public static string Priority { get { return "Priority"; } }
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Backing fields for the column properties. Each one is written only through SetProperty
        /// in its setter, so assigning a field directly skips that call.
        /// </summary>
        private int _version;
		private System.DateTime? _modified;
		private System.Guid _modifiedBy;
		private System.DateTime? _created;
		private System.Guid _createdBy;
		private string _description;
		private System.DateTime? _reminderDate;
		private System.Guid _address_Id;
		private int _frequency;
		/// <summary>
		/// RepeatEvery and RepeatOrder are nullable, unlike Frequency and End, so they can stay
		/// unset while the other two always hold a number, zero by default.
		/// </summary>
		private int? _repeatEvery;
		private string _repeatDay;
		private int? _repeatOrder;
		private string _repeatMonth;
		private string _repeatDate;
		private System.Guid _priority_Id;
		private string _note;
		private decimal _delay;
		private System.TimeSpan? _reminderTime;
		private System.DateTime? _repeatEndDate;
		private int _end;
		private bool _isClosed;
		private bool _isIgnored;
		/// <summary>
		/// These two fields hold the related objects; Bind and Set receive them by ref instead of
		/// the properties keeping their own storage.
		/// </summary>
		private Address _address;
		/// <summary>
		/// Typed as FolderCategory, so any subclass of it, such as Priority, can be held here.
		/// </summary>
		private Obdalin.CYTELIO.OM.FolderCategory _priority;
        #endregion

        #region Columns Mapping
		/// <summary>
		/// Every column setter passes its backing field by ref together with its Names key to
		/// SetProperty instead of assigning the field itself.
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty(ref _version, Names.Version, value); }
		}
		public virtual System.DateTime? Modified
		{
			get { return _modified; }
			set { SetProperty(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.DateTime? Created
		{
			get { return _created; }
			set { SetProperty(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, Names.Description, value); }
		}
		public virtual System.DateTime? ReminderDate
		{
			get { return _reminderDate; }
			set { SetProperty(ref _reminderDate, Names.ReminderDate, value); }
		}
		public virtual System.Guid Address_Id
		{
			get { return _address_Id; }
			set { SetProperty(ref _address_Id, Names.Address_Id, value); }
		}
		public virtual int Frequency
		{
			get { return _frequency; }
			set { SetProperty(ref _frequency, Names.Frequency, value); }
		}
		public virtual int? RepeatEvery
		{
			get { return _repeatEvery; }
			set { SetProperty(ref _repeatEvery, Names.RepeatEvery, value); }
		}
		public virtual string RepeatDay
		{
			get { return _repeatDay; }
			set { SetProperty(ref _repeatDay, Names.RepeatDay, value); }
		}
		public virtual int? RepeatOrder
		{
			get { return _repeatOrder; }
			set { SetProperty(ref _repeatOrder, Names.RepeatOrder, value); }
		}
		public virtual string RepeatMonth
		{
			get { return _repeatMonth; }
			set { SetProperty(ref _repeatMonth, Names.RepeatMonth, value); }
		}
		public virtual string RepeatDate
		{
			get { return _repeatDate; }
			set { SetProperty(ref _repeatDate, Names.RepeatDate, value); }
		}
		public virtual System.Guid Priority_Id
		{
			get { return _priority_Id; }
			set { SetProperty(ref _priority_Id, Names.Priority_Id, value); }
		}
		public virtual string Note
		{
			get { return _note; }
			set { SetProperty(ref _note, Names.Note, value); }
		}
		public virtual decimal Delay
		{
			get { return _delay; }
			set { SetProperty(ref _delay, Names.Delay, value); }
		}
		public virtual System.TimeSpan? ReminderTime
		{
			get { return _reminderTime; }
			set { SetProperty(ref _reminderTime, Names.ReminderTime, value); }
		}
		public virtual System.DateTime? RepeatEndDate
		{
			get { return _repeatEndDate; }
			set { SetProperty(ref _repeatEndDate, Names.RepeatEndDate, value); }
		}
		public virtual int End
		{
			get { return _end; }
			set { SetProperty(ref _end, Names.End, value); }
		}
		public virtual bool IsClosed
		{
			get { return _isClosed; }
			set { SetProperty(ref _isClosed, Names.IsClosed, value); }
		}
		public virtual bool IsIgnored
		{
			get { return _isIgnored; }
			set { SetProperty(ref _isIgnored, Names.IsIgnored, value); }
		}
        #endregion

        #region All mandatory fields
		/// <summary>
		/// A new list is built on every read. For a foreign key the third argument is the Names
		/// entry of its navigation property (Address, Priority); Description and Delay pass an
		/// empty string, and ModifiedBy and CreatedBy pass their own names. Because Guid and
		/// decimal are value types, an unset required value reads as Guid.Empty or 0 rather than
		/// null.
		/// </summary>
		[ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
					new MandatoryField(nameof(ModifiedBy), typeof(System.Guid), Names.ModifiedBy),
					new MandatoryField(nameof(CreatedBy), typeof(System.Guid), Names.CreatedBy),
					new MandatoryField(nameof(Description), typeof(string), ""),
					new MandatoryField(nameof(Address_Id), typeof(System.Guid), Names.Address),
					new MandatoryField(nameof(Priority_Id), typeof(System.Guid), Names.Priority),
					new MandatoryField(nameof(Delay), typeof(decimal), "")
                };
            }
        }
        #endregion

        #region Relationship mapping
		/// <summary>
		/// DbIgnore and MetaInfo mark this property as the object-side partner of the Address_Id
		/// column, with Address as its type name.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = nameof(Address), ColumnId = nameof(Address_Id), PropertyType = "Address")]
		public Address Address 
		{ 
			get
			{
				// Bind gets the _address field by ref and the current Address_Id as the key.
				return Bind(ref _address, Address_Id);
			}
			set
			{
				// The lambda lets Set write a new key into Address_Id through its setter, so the
				// column follows the assigned object.
				Set(ref _address, value, p => Address_Id = p);
			}
		}
		/// <summary>
		/// Same pattern as Address, keyed by Priority_Id; MetaInfo records FolderCategory as the
		/// type, matching the field.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = nameof(Priority), ColumnId = nameof(Priority_Id), PropertyType = "FolderCategory")]
		public Obdalin.CYTELIO.OM.FolderCategory Priority 
		{ 
			get
			{
				return Bind(ref _priority, Priority_Id);
			}
			set
			{
				Set(ref _priority, value, p => Priority_Id = p);
			}
		}
        #endregion

        #region Constructors
        public Reminder() 
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Copies Id and every column value, but neither _address nor _priority. For example, a
        /// clone of a reminder whose Address is loaded starts with a null _address and the same
        /// Address_Id, so its Address getter goes to Bind with that key. Each assignment runs
        /// through the clone's setters and therefore through SetProperty.
        /// </summary>
        public Reminder CloneObject()
        {
			return new Reminder()
			{
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Description = Description,
				ReminderDate = ReminderDate,
				Address_Id = Address_Id,
				Frequency = Frequency,
				RepeatEvery = RepeatEvery,
				RepeatDay = RepeatDay,
				RepeatOrder = RepeatOrder,
				RepeatMonth = RepeatMonth,
				RepeatDate = RepeatDate,
				Priority_Id = Priority_Id,
				Note = Note,
				Delay = Delay,
				ReminderTime = ReminderTime,
				RepeatEndDate = RepeatEndDate,
				End = End,
				IsClosed = IsClosed,
				IsIgnored = IsIgnored
			};
        }

        /// <summary>
        /// Describes one lookup: follow Priority_Id to the FolderCategory whose Id matches it and
        /// return that category's Code field. GetSubCode&lt;Reminder&gt; receives this list along
        /// with the reminder's Id and produces the string dictionary. Address is not listed, so no
        /// code is requested for it.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
			var subCodes = new List<SubPropertyInfo>();
			var subCode = new SubPropertyInfo();
			subCode.FieldReturn = Obdalin.CYTELIO.OM.FolderCategory.Names.Code;
			subCode.ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.FolderCategory);
			subCode.PropertyReferenceFrom = Names.Priority_Id;
			subCode.PropertyReferenceTo = "Id";
			// The literal "Priority" equals Names.Priority and the navigation property's name.
			subCode.PropertyName = "Priority";
			subCodes.Add(subCode);
            return GetSubCode<Reminder>(Id, subCodes);
		}
        #endregion
    }
}
