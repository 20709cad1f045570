/*
 * Holds a document's audit stamps, its folder and six Guid references: one address and one contact
 * for each of delivering, invoicing and posting. Each value sits in a private field behind a
 * virtual property. The getter returns the field, and the setter passes the field by ref, the key
 * from the nested Names class and the new value to SetProperty, which comes from BaseOM. Names
 * supplies those keys as strings equal to the property names, so the two lists must change
 * together.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Addresses and contacts a document is delivered, invoiced and posted to.
	/// </summary>
	public class DocumentAddressing : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		/// <summary>
		/// These six fields, with the same types and keys, also open every other class in this
		/// folder.
		/// </summary>
		private int _version;
		/// <summary>
		/// Created and Modified are nullable, so an unset time stays null, while the Guid user
		/// fields beside them fall back to Guid.Empty.
		/// </summary>
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		/// <summary>
		/// Each Guid reference stays Guid.Empty until it is assigned; the type cannot hold null, so
		/// Guid.Empty is the only way this object can show a missing address or contact.
		/// </summary>
		private System.Guid _deliveringAddress_Id;
		private System.Guid _deliveringContact_Id;
		private System.Guid _invoicingAddress_Id;
		private System.Guid _invoicingContact_Id;
		private System.Guid _postingAddress_Id;
		private System.Guid _postingContact_Id;
		#endregion

		#region Properties
		public virtual int Version
		{
			get { return _version; }
			// Every property has this shape. The field goes by ref so SetProperty can write it,
			// and Names.Version names the change; passing another property's key would file the
			// change under the wrong name.
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Folder_Id
		{
			get { return _folder_Id; }
			set { SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		/// <summary>
		/// Nothing here ties a contact to the address of the same kind, so DeliveringContact_Id may
		/// be set without DeliveringAddress_Id, and the other way round.
		/// </summary>
		public virtual System.Guid DeliveringAddress_Id
		{
			get { return _deliveringAddress_Id; }
			set { SetProperty<System.Guid>(ref _deliveringAddress_Id, Names.DeliveringAddress_Id, value); }
		}
		public virtual System.Guid DeliveringContact_Id
		{
			get { return _deliveringContact_Id; }
			set { SetProperty<System.Guid>(ref _deliveringContact_Id, Names.DeliveringContact_Id, value); }
		}
		public virtual System.Guid InvoicingAddress_Id
		{
			get { return _invoicingAddress_Id; }
			set { SetProperty<System.Guid>(ref _invoicingAddress_Id, Names.InvoicingAddress_Id, value); }
		}
		public virtual System.Guid InvoicingContact_Id
		{
			get { return _invoicingContact_Id; }
			set { SetProperty<System.Guid>(ref _invoicingContact_Id, Names.InvoicingContact_Id, value); }
		}
		public virtual System.Guid PostingAddress_Id
		{
			get { return _postingAddress_Id; }
			set { SetProperty<System.Guid>(ref _postingAddress_Id, Names.PostingAddress_Id, value); }
		}
		public virtual System.Guid PostingContact_Id
		{
			get { return _postingContact_Id; }
			set { SetProperty<System.Guid>(ref _postingContact_Id, Names.PostingContact_Id, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Each getter returns its key from a literal every time it is read, so there is no static
		/// state to set up; Names.Id has no matching field or property in this class.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string DeliveringAddress_Id { get { return "DeliveringAddress_Id"; } }
			public static string DeliveringContact_Id { get { return "DeliveringContact_Id"; } }
			public static string InvoicingAddress_Id { get { return "InvoicingAddress_Id"; } }
			public static string InvoicingContact_Id { get { return "InvoicingContact_Id"; } }
			public static string PostingAddress_Id { get { return "PostingAddress_Id"; } }
			public static string PostingContact_Id { get { return "PostingContact_Id"; } }
		}
		#endregion
	}
}
