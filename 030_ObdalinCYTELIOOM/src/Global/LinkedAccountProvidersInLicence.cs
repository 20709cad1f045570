/*
 * Links one Licence to one LinkedAccountProvider through the two Guid keys Licence_Id and
 * LinkedAccountProvider_Id, and holds three separate enabled flags for folders, for the licence
 * and for users. The Licence and LinkedAccountProvider properties are bound from those keys
 * through Bind, and assigning either object writes that object's identifier back into its key
 * through a lambda. The LinkedAccountEntries list is bound by matching LinkedAccountEntry rows on
 * their LinkedAccountProvidersInLicence_Id against this Id. GetMappings registers that same list
 * with Cascade.Delete. GetSubCodes resolves the Code of both referenced objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class LinkedAccountProvidersInLicence : BaseOM,IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {


        /// <summary>
        /// Declares one mapping: the LinkedAccountEntries property, of element type
        /// LinkedAccountEntry, joined on LinkedAccountEntry's LinkedAccountProvidersInLicence_Id
        /// and flagged Cascade.Delete. The same key name appears in the list's MetaInfo
        /// ReferenceColumn and in its BindList call, so all three must change together.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> maps = new List<MapItem>
            {
                new MapItem(Names.LinkedAccountEntries, typeof (LinkedAccountEntry), LinkedAccountEntry.Names.LinkedAccountProvidersInLicence_Id, Cascade.Delete, true, false),
            };

            return maps;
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
        /// <summary>
        /// Holds the key of the Licence. The Licence property reads it to bind the object, and
        /// assigning a Licence overwrites it.
        /// </summary>
        private Guid _licence_Id;
		public virtual Guid Licence_Id
        {
            get
            {
                return _licence_Id;
            }
            set
			{
				this.SetProperty<Guid>(ref this._licence_Id, Names.Licence_Id, value);
            }
        }
        private Guid _linkedAccountProvider_Id;
		public virtual Guid LinkedAccountProvider_Id
        {
            get
            {
                return _linkedAccountProvider_Id;
            }
            set
			{
				this.SetProperty<Guid>(ref this._linkedAccountProvider_Id, Names.LinkedAccountProvider_Id, value);
            }
        }
        /// <summary>
        /// The three flags are stored apart from each other and none of them is derived from
        /// another, so each one must be set on its own.
        /// </summary>
        private bool _isEnabledForFolders;
		public virtual bool IsEnabledForFolders
        {
            get
            {
                return _isEnabledForFolders;
            }
            set
			{
				this.SetProperty<bool>(ref this._isEnabledForFolders, Names.IsEnabledForFolders, value);
            }
        }
        private bool _isEnabledForLicence;
		public virtual bool IsEnabledForLicence
        {
            get
            {
                return _isEnabledForLicence;
            }
            set
			{
				this.SetProperty<bool>(ref this._isEnabledForLicence, Names.IsEnabledForLicence, value);
            }
        }
        private bool _isEnabledForUsers;
		public virtual bool IsEnabledForUsers
        {
            get
            {
                return _isEnabledForUsers;
            }
            set
			{
				this.SetProperty<bool>(ref this._isEnabledForUsers, Names.IsEnabledForUsers, value);
            }
        }
        private Licence _licence;
		[DbIgnore()]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
        public Licence Licence
        {
            get
            {
                // Bind receives the cached field, the current Licence_Id and the Names key. The
                // MetaInfo attribute names Licence_Id as the column behind this property.
                return Bind<Licence>(ref _licence, Licence_Id, false, Names.Licence);
            }
            set
            {
				// The lambda is how the assigned object's identifier reaches Licence_Id. Changing
				// Licence therefore also changes the stored key.
				Set<Licence>(ref this._licence, value, p => { Licence_Id = p; }, false, Names.Licence);
            }
        }
        private LinkedAccountProvider _linkedAccountProvider;
		[DbIgnore()]
        [MetaInfo(PropertyName = "LinkedAccountProvider", ColumnId = "LinkedAccountProvider_Id", PropertyType = "LinkedAccountProvider")]
        public LinkedAccountProvider LinkedAccountProvider
        {
            get
            {
                return Bind<LinkedAccountProvider>(ref _linkedAccountProvider, LinkedAccountProvider_Id, false, Names.LinkedAccountProvider);
            }
            set
            {
				// Works the same way as Licence: the lambda writes the identifier into
				// LinkedAccountProvider_Id, the column named in MetaInfo.
				Set<LinkedAccountProvider>(ref this._linkedAccountProvider, value, p => { LinkedAccountProvider_Id = p; }, false, Names.LinkedAccountProvider);
            }
        }
        private IList<LinkedAccountEntry> _linkedAccountEntries;
        [DbIgnore()]
        [MetaInfo(PropertyName = "LinkedAccountEntries", IsList = true, PropertyType = "LinkedAccountEntry", ReferenceColumn = "LinkedAccountProvidersInLicence_Id", ColumnId = "Id")]
        public virtual IList<LinkedAccountEntry> LinkedAccountEntries
        {
            get
            {
                // Entries are selected by
                // LinkedAccountEntry.Names.LinkedAccountProvidersInLicence_Id equal to this
                // record's Id, so an instance that has no Id yet matches no existing entries. The
                // true flag here matches the one given to SetList below.
                return BindList<LinkedAccountEntry>(ref _linkedAccountEntries, LinkedAccountEntry.Names.LinkedAccountProvidersInLicence_Id, Id,true); ;
            }
            set
            {
				SetList<IList<LinkedAccountEntry>>(ref this._linkedAccountEntries, value, true);
            }
        }

        /// <summary>
        /// Both keys are required and are declared as Guid. The third argument names the navigation
        /// property that each key backs. The list is rebuilt on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> list = new List<MandatoryField>();
                list.Add(new MandatoryField(Names.Licence_Id,typeof(Guid),"Licence"));
                list.Add(new MandatoryField(Names.LinkedAccountProvider_Id,typeof(Guid),"LinkedAccountProvider"));
                return list;
            }
        }

        /// <summary>
        /// Property names of this class.
        /// </summary>
        public class Names
        {
            public static string Id { get { return nameof(Id); } }
            public static string Version { get { return nameof(Version); } }
            public static string Modified { get { return nameof(Modified); } }
            public static string ModifiedBy { get { return nameof(ModifiedBy); } }
            public static string Created { get { return nameof(Created); } }
            public static string CreatedBy { get { return nameof(CreatedBy); } }
            public static string Licence_Id { get { return nameof(Licence_Id); } }
            public static string LinkedAccountProvider_Id { get { return nameof(LinkedAccountProvider_Id); } }
            public static string IsEnabledForFolders { get { return nameof(IsEnabledForFolders); } }
            public static string IsEnabledForLicence { get { return nameof(IsEnabledForLicence); } }
            public static string IsEnabledForUsers { get { return nameof(IsEnabledForUsers); } }
            public static string Licence { get { return nameof(Licence); } }
            public static string LinkedAccountProvider { get { return nameof(LinkedAccountProvider); } }
            public static string LinkedAccountEntries { get { return nameof(LinkedAccountEntries); } }
        }

/// <summary>
/// Copies the Id, the two keys and the three flags, but not the cached Licence,
/// LinkedAccountProvider or LinkedAccountEntries objects. The clone therefore starts with those
/// caches empty and binds them from the copied keys.
/// </summary>
public LinkedAccountProvidersInLicence CloneObject()
        {
            return new LinkedAccountProvidersInLicence
            {
Id = this.Id , 
Version = this.Version,
Modified = this.Modified,
ModifiedBy = this.ModifiedBy,
Created = this.Created,
CreatedBy = this.CreatedBy,
Licence_Id = this.Licence_Id,
LinkedAccountProvider_Id = this.LinkedAccountProvider_Id,
IsEnabledForFolders = this.IsEnabledForFolders,
IsEnabledForLicence = this.IsEnabledForLicence,
IsEnabledForUsers = this.IsEnabledForUsers };
        }
        /// <summary>
        /// Builds one SubPropertyInfo for each reference. Each one follows a key column from this
        /// class to the Id of the target type and asks for that type's Code. Both are then passed
        /// with this Id to GetSubCode.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            List<SubPropertyInfo> subPropertyInfoList = new List<SubPropertyInfo>();
            SubPropertyInfo subPropertyinfo = new SubPropertyInfo();
            subPropertyinfo.FieldReturn = Licence.Names.Code;
            subPropertyinfo.ObjectPropertyType = typeof(Licence);
            subPropertyinfo.PropertyReferenceFrom = LinkedAccountProvidersInLicence.Names.Licence_Id;
            subPropertyinfo.PropertyReferenceTo = "Id";
            subPropertyinfo.PropertyName = "Licence";
            subPropertyInfoList.Add(subPropertyinfo);
            // A new instance is needed here. Reusing the first one would leave the list holding
            // the same object twice, with the Licence description overwritten.
            subPropertyinfo = new SubPropertyInfo();
            subPropertyinfo.FieldReturn = LinkedAccountProvider.Names.Code;
            subPropertyinfo.ObjectPropertyType = typeof(LinkedAccountProvider);
            subPropertyinfo.PropertyReferenceFrom = LinkedAccountProvidersInLicence.Names.LinkedAccountProvider_Id;
            subPropertyinfo.PropertyReferenceTo = "Id";
            subPropertyinfo.PropertyName = "LinkedAccountProvider";
            subPropertyInfoList.Add(subPropertyinfo);
            return GetSubCode<LinkedAccountProvidersInLicence>(this.Id, subPropertyInfoList);
        }
    }
}
