/*
 * Holds a delivery third's stored values (audit fields, a folder link, a Third link and a code)
 * behind virtual properties whose scalar setters go through SetProperty. The Folder relation is
 * resolved from _folder_Id locally first, then by Bind, and the Third relation is bound from
 * Third_Id. Both relation setters write the chosen object's id back through a callback.
 * CloneObject copies only scalar values, and GetSubCodes asks for the Code of both the folder and
 * the third.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Obdalin.CYTELIO.OM;

	partial class DeliveryThird :
		IVersionOM,
		IAuditLog,
		IHasFolderId
	{
		private int _version;

		private DateTime? _modified;

		private Guid _modifiedBy;

		private DateTime? _created;

		private Guid _createdBy;

		private Guid _folder_Id;

		private Guid _third_Id;

		private String _code;

		private Folder _folder;

		private Third _third;

		public virtual int Version { set { this.SetProperty<int>(ref _version, Names.Version, value); } get { return _version; } }

		public virtual DateTime? Modified { set { this.SetProperty<DateTime?>(ref _modified, Names.Modified, value); } get { return _modified; } }

		public virtual Guid ModifiedBy { set { this.SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } get { return _modifiedBy; } }

		public virtual DateTime? Created { set { this.SetProperty<DateTime?>(ref _created, Names.Created, value); } get { return _created; } }

		public virtual Guid CreatedBy { set { this.SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } get { return _createdBy; } }

		/// <summary>
		/// Same rule as in the Folder relation: a loaded folder's Id overrides the stored one.
		/// </summary>
		public virtual Guid Folder_Id { internal set { this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } get { return (_folder != null) ? _folder.Id : _folder_Id; } }

		/// <summary>
		/// Unlike Folder_Id, this getter ignores a loaded _third and returns the stored field; the
		/// Third setter keeps the two aligned through its callback.
		/// </summary>
		public virtual Guid Third_Id { set { this.SetProperty<Guid>(ref _third_Id, Names.Third_Id, value); } get { return _third_Id; } }

		public virtual String Code { set { this.SetProperty<String>(ref _code, Names.Code, value); } get { return _code; } }

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField> { new MandatoryField(Names.Third_Id, typeof(Guid), "Third"), new MandatoryField(Names.Code, typeof(String), "") };

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder"
            , ColumnId = "Folder_Id"
            , PropertyType = "Folder"
        )]
		public Folder Folder { get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); } internal set { this.Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder"); } }

		[DbIgnore]
		[MetaInfo(PropertyName = "Third"
			, ColumnId = "Third_Id"
            , PropertyType = "Third"
            )]
		public Third Third { get { return this.Bind<Third>(ref _third, this.Third_Id, false, "Third"); } set { this.Set<Third>(ref _third, value, p => Third_Id = p, false, "Third"); } }

		/// <summary>
		/// Copies ids and scalars only; neither the Folder nor the Third object is carried over, so
		/// the clone binds them again when read.
		/// </summary>
		public DeliveryThird CloneObject()
		{
			return new DeliveryThird
			{
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				Third_Id = this.Third_Id,
				Code = this.Code,
			};
		}

		public override IDictionary<String, String> GetSubCodes()
		{
			var subs = new List<SubPropertyInfo>();
			subs.Add(new SubPropertyInfo
			{
				FieldReturn = Folder.Names.Code,
				ObjectPropertyType = typeof(Folder),
				PropertyReferenceFrom = Names.Folder_Id,
				PropertyReferenceTo = "Id",
				PropertyName = "Folder",
			});
			// Second entry: follow Third_Id to the Third whose Id matches and return its Code.
			subs.Add(new SubPropertyInfo
			{
				FieldReturn = Obdalin.CYTELIO.OM.Third.Names.Code,
				ObjectPropertyType = typeof(Third),
				PropertyReferenceFrom = Names.Third_Id,
				PropertyReferenceTo = "Id",
				PropertyName = "Third",
			});
			// Both entries go to GetSubCode with this Id, Folder first and Third second.
			return this.GetSubCode<DeliveryThird>(this.Id, subs);
		}
	}
}
