/*
 * Holds a delivery term's stored values (audit fields, folder link, code, name, incoterm, invoiced
 * item) behind virtual scalar properties whose setters route through SetProperty with a Names
 * constant. Two relations sit on top of the stored ids. The owning Folder is resolved from
 * _folder_Id, first locally and then by Bind. Suppliers is loaded by BindList as the suppliers
 * whose DeliveryTerm_Id equals this Id. Name is the one localized field and is read through
 * NameLocalized, while CloneObject copies only scalar values and GetSubCodes asks the base helper
 * for the folder's Code through the Folder_Id link.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Obdalin.CYTELIO.OM;

	partial class DeliveryTerm :
		IVersionOM,
		IAuditLog,
		IHasFolderId,
		ILocalized,
		ILocThird
	{
		private int _version;

		private DateTime? _modified;

		private Guid _modifiedBy;

		private DateTime? _created;

		private Guid _createdBy;

		private Guid _folder_Id;

		private String _code;

		private String _name;

		private String _incoterm;

		private String _invoicedItem;

		/// <summary>
		/// Cached folder object; while it is non-null, Folder_Id reports its Id instead of
		/// _folder_Id.
		/// </summary>
		private Folder _folder;

		private IList<Supplier> _suppliers;

		public virtual int Version { set { this.SetProperty<int>(ref _version, Names.Version, value); } get { return _version; } }

		public virtual DateTime? Modified { set { this.SetProperty<DateTime?>(ref _modified, Names.Modified, value); } get { return _modified; } }

		public virtual Guid ModifiedBy { set { this.SetProperty<Guid>(ref _modifiedBy, Names.ModifiedBy, value); } get { return _modifiedBy; } }

		public virtual DateTime? Created { set { this.SetProperty<DateTime?>(ref _created, Names.Created, value); } get { return _created; } }

		public virtual Guid CreatedBy { set { this.SetProperty<Guid>(ref _createdBy, Names.CreatedBy, value); } get { return _createdBy; } }

		/// <summary>
		/// The getter prefers the loaded Folder's Id, so once a Folder is assigned the two cannot
		/// disagree; the setter is internal, so outside the assembly the id is read-only.
		/// </summary>
		public virtual Guid Folder_Id { internal set { this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value); } get { return (_folder != null) ? _folder.Id : _folder_Id; } }

		public virtual String Code { set { this.SetProperty<String>(ref _code, Names.Code, value); } get { return _code; } }

		public virtual String Name { set { this.SetProperty<String>(ref _name, Names.Name, value); } get { return _name; } }

		public virtual String Incoterm { set { this.SetProperty<String>(ref _incoterm, Names.Incoterm, value); } get { return _incoterm; } }

		public virtual String InvoicedItem { set { this.SetProperty<String>(ref _invoicedItem, Names.InvoicedItem, value); } get { return _invoicedItem; } }

		/// <summary>
		/// LocalizedProperties and LocalizedColumns are parallel arrays: position 0 pairs the Name
		/// property with the LocData Name column. A new array is built on each read.
		/// </summary>
		public virtual String[] LocalizedProperties => new String[] { Names.Name };

		public virtual String[] LocalizedColumns => new String[] { LocData.Names.Name };

		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField => new List<MandatoryField> { new MandatoryField(Names.Code, typeof(String), "") };

		[DbIgnore]
		public String NameLocalized => this.GetLocalizedValue(Names.Name, this.Name);

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder"
            , ColumnId = "Folder_Id"
            , PropertyType = "Folder"
        )]
		public Folder Folder { get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); } internal set { this.Set<Folder>(ref _folder, value, p => Folder_Id = p, false, "Folder"); } }

		[DbIgnore]
		[MetaInfo(PropertyName = "Suppliers"
			, IsList = true
            , PropertyType = "Supplier"
			, ReferenceColumn = "DeliveryTerm_Id"
			, ColumnId = "Id"
			)]
		public virtual IList<Supplier> Suppliers { set { this.SetList<IList<Supplier>>(ref _suppliers, value, false, "Suppliers"); } get { return this.BindList<Supplier>(ref _suppliers, BaseSupplier.Names.DeliveryTerm_Id, this.Id, false, null, "Suppliers"); } }

		/// <summary>
		/// Copies stored values through the public setters; the Folder object and Suppliers list
		/// are not copied, so the clone resolves them again on first access. Folder_Id is read
		/// through its getter, so a loaded folder's Id wins.
		/// </summary>
		public DeliveryTerm CloneObject()
		{
			return new DeliveryTerm
			{
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				Folder_Id = this.Folder_Id,
				Code = this.Code,
				Name = this.Name,
				Incoterm = this.Incoterm,
				InvoicedItem = this.InvoicedItem,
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
			// The single entry tells GetSubCode to follow Folder_Id to the Folder whose Id matches
			// and return that folder's Code.
			return this.GetSubCode<DeliveryTerm>(this.Id, subs);
		}
	}
}
