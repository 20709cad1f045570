/*
 * Abstract base for one electronic contact detail: a Value string tied to a contact by Contact_Id,
 * with IType as a one-letter kind code, an IsDefault flag and an integer ElectronicType stored in
 * the column Type. Scalar setters write through SetProperty under the names in Names. The Folder
 * and Contact references are bound from their Guid ids, and their setters copy the object's Id
 * back into that id. Contact reads these rows by filtering on Contact_Id, IType and IsDefault.
 * MandatoryField lists Contact_Id, IType and ElectronicType as required.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace Obdalin.CYTELIO.OM
{
	public abstract class ContactElectronic: Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IVersionOM, Obdalin.CYTELIO.OM.IAuditLog, Obdalin.CYTELIO.OM.IHasFolderId, Obdalin.CYTELIO.OM.IComponent
	{
		public class Names
		{
			static public string Id
			{
				get{return "Id";}
			}
			static public string Version
			{
				get{return "Version";}
			}
			static public string Modified
			{
				get{return "Modified";}
			}
			static public string ModifiedBy
			{
				get{return "ModifiedBy";}
			}
			static public string Created
			{
				get{return "Created";}
			}
			static public string CreatedBy
			{
				get{return "CreatedBy";}
			}
			static public string Folder_Id
			{
				get{return "Folder_Id";}
			}
			static public string Contact_Id
			{
				get{return "Contact_Id";}
			}
			static public string IType
			{
				get{return "IType";}
			}
			static public string IsDefault
			{
				get{return "IsDefault";}
			}
			/// <summary>
			/// Returns the column name "Type", matching the RealNameInDB attribute on
			/// ElectronicType, not the property name.
			/// </summary>
			static public string ElectronicType
			{
				get{return "Type";}
			}
			static public string Value
			{
				get{return "Value";}
			}
			static public string Folder
			{
				get{return "Folder";}
			}
			static public string Contact
			{
				get{return "Contact";}
			}
		}


		public ContactElectronic()
		{
		}

		/// <summary>
		/// Assigning through the Contact setter also sets Contact_Id via its callback, so a row
		/// built this way already carries its owner's id.
		/// </summary>
		protected internal ContactElectronic(Contact contact)
		{
			this.Contact = contact;
		}
		
		protected internal ContactElectronic(bool isDefault)
		{
			this.IsDefault = isDefault; 
		}

		/// <summary>
		/// Sets the contact before the flag, so Contact_Id is filled as in the single-contact
		/// constructor.
		/// </summary>
		protected internal ContactElectronic(Contact contact, bool isDefault)
		{
			this.Contact = contact;
			this.IsDefault = isDefault; 
		}

		private int _version;
		
		virtual public int Version
		{
			get
			{
				return _version;
			}
			set
			{
				SetProperty<int>(ref _version, ContactElectronic.Names.Version, value);
			}
		}

		private DateTime? _modified;
		
		virtual public System.DateTime? Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty<System.DateTime?>(ref _modified, ContactElectronic.Names.Modified, value);
			}
		}

		private Guid _modifiedBy;
		
		virtual public System.Guid ModifiedBy
		{
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty<System.Guid>(ref _modifiedBy, ContactElectronic.Names.ModifiedBy, value);
			}
		}

		private DateTime? _created;
		
		virtual public System.DateTime? Created
		{
			get
			{
				return _created;
			}
			set
			{
				SetProperty<System.DateTime?>(ref _created, ContactElectronic.Names.Created, value);
			}
		}

		private Guid _createdBy;
		
		virtual public System.Guid CreatedBy
		{
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty<System.Guid>(ref _createdBy, ContactElectronic.Names.CreatedBy, value);
			}
		}

		private Guid _folder_Id;
		
		virtual public System.Guid Folder_Id
		{
			get
			{
				if (_folder != null)
				{
					return _folder.Id;
				}
				return _folder_Id;
			}
			internal set
			{
				SetProperty<System.Guid>(ref _folder_Id, ContactElectronic.Names.Folder_Id, value);
			}
		}

		private Guid _contact_Id;
		
		virtual public System.Guid Contact_Id
		{
			get
			{
				return _contact_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _contact_Id, ContactElectronic.Names.Contact_Id, value);
			}
		}

		private string _iType;
		
		virtual public System.String IType
		{
			get
			{
				return _iType;
			}
			set
			{
				SetProperty<System.String>(ref _iType, ContactElectronic.Names.IType, value);
			}
		}

		private bool _isDefault;
		
		virtual public System.Boolean IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				SetProperty<System.Boolean>(ref _isDefault, ContactElectronic.Names.IsDefault, value);
			}
		}

		/// <summary>
		/// Contact's Default* dictionaries use this column as their Int16 key.
		/// </summary>
		private int _electronicType;
		[RealNameInDB(Name="Type")]
		virtual public System.Int32 ElectronicType
		{
			get
			{
				return _electronicType;
			}
			set
			{
				SetProperty<System.Int32>(ref _electronicType, ContactElectronic.Names.ElectronicType, value);
			}
		}

		private string _value;
		
		virtual public System.String Value
		{
			get
			{
				return _value;
			}
			set
			{
				SetProperty<System.String>(ref _value, ContactElectronic.Names.Value, value);
			}
		}
		/// <summary>
		/// A new list is built on every read. The third entry names the property "ElectronicType",
		/// while Names.ElectronicType gives the column name "Type".
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>() { 
				new MandatoryField(ContactElectronic.Names.Contact_Id, typeof(System.Guid), "Contact"),
				new MandatoryField(ContactElectronic.Names.IType, typeof(string), ""),
				new MandatoryField("ElectronicType", typeof(int), "")
				};
			}
		}
		private Folder _folder;
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder",ColumnId="Folder_Id", PropertyType="Folder")]
		public Obdalin.CYTELIO.OM.Folder Folder
		{
			get
			{
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// Unlike Contact.Folder, Bind here receives _folder_Id directly. With _folder
				// still null, that equals what the Folder_Id getter would return.
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			internal set
			{
				Set<Obdalin.CYTELIO.OM.Folder>(ref _folder, value, p => { Folder_Id = p; },false);
			}
		}
		
		private Contact _contact;
		/// <summary>
		/// Bound from Contact_Id on read. Assigning an object copies its Id into Contact_Id through
		/// the callback.
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName="Contact",ColumnId="Contact_Id", PropertyType="Contact")]
		public Obdalin.CYTELIO.OM.Contact Contact
		{
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Contact>(ref _contact, Contact_Id, false);
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Contact>(ref _contact, value, p => { Contact_Id = p; });
			}
		}

		/// <summary>
		/// Same lookup as Contact.GetSubCodes, limited to the folder's Code.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
			SubPropertyInfo SubInfoFolder = new SubPropertyInfo();
			SubInfoFolder.FieldReturn = Folder.Names.Code;
			SubInfoFolder.ObjectPropertyType = typeof(Folder);
			SubInfoFolder.PropertyReferenceFrom = ContactElectronic.Names.Folder_Id;
			SubInfoFolder.PropertyReferenceTo = "Id";
			SubInfoFolder.PropertyName = "Folder";
			subProperties.Add(SubInfoFolder);
			return GetSubCode<ContactElectronic>(this.Id, subProperties);
		}
	}
}
