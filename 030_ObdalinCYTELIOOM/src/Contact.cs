using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;


namespace Obdalin.CYTELIO.OM
{
	public class Contact: Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IVersionOM, Obdalin.CYTELIO.OM.IMemo, Obdalin.CYTELIO.OM.IAuditLog, Obdalin.CYTELIO.OM.IHasFolderId
	{
		/// <summary>
		/// Each flat phone property reads or writes one slot of the DefaultPhoneNumber wrapper,
		/// indexed by a PhoneNumberType value. The wrapper getter creates it on first use, so these
		/// accessors never meet a null wrapper. What an unset slot reads back as is decided by the
		/// wrapper class.
		/// </summary>
		[DbIgnore]
		virtual public string PhoneNumberBusiness
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.Business];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.Business] = value;
			}
		}
		[DbIgnore]
		virtual public string PhoneNumberFax
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.Fax];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.Fax] = value;
			}
		}
		[DbIgnore]
		virtual public string PhoneNumberMobile
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.Mobile];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.Mobile] = value;
			}
		}
		[DbIgnore]
		virtual public string PhoneNumberHome
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.Home];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.Home] = value;
			}
		}
		[DbIgnore]
		virtual public string PhoneNumberSIP
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.SIP];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.SIP] = value;
			}
		}
		[DbIgnore]
		virtual public string PhoneNumberOther
		{
			get
			{
				return DefaultPhoneNumber[PhoneNumberType.Other];
			}
			set
			{
				DefaultPhoneNumber[PhoneNumberType.Other] = value;
			}
		}
		/// <summary>
		/// Same pattern over the DefaultInternetAddress wrapper, indexed by InternetAddressType.
		/// </summary>
		[DbIgnore]
		virtual public string InternetAddressHttp
		{
			get
			{
				return DefaultInternetAddress[InternetAddressType.Http];
			}
			set
			{
				DefaultInternetAddress[InternetAddressType.Http] = value;
			}
		}
		[DbIgnore]
		virtual public string InternetAddressFtp
		{
			get
			{
				return DefaultInternetAddress[InternetAddressType.Ftp];
			}
			set
			{
				DefaultInternetAddress[InternetAddressType.Ftp] = value;
			}
		}
		[DbIgnore]
		virtual public string InternetAddressOther
		{
			get
			{
				return DefaultInternetAddress[InternetAddressType.Other];
			}
			set
			{
				DefaultInternetAddress[InternetAddressType.Other] = value;
			}
		}
		/// <summary>
		/// Same pattern over the DefaultEmailAddress wrapper, indexed by EmailAddressType.
		/// </summary>
		[DbIgnore]
		virtual public string EmailAddressBusiness
		{
			get
			{
				return DefaultEmailAddress[EmailAddressType.Business];
			}
			set
			{
				DefaultEmailAddress[EmailAddressType.Business] = value;
			}
		}
		[DbIgnore]
		virtual public string EmailAddressHome
		{
			get
			{
				return DefaultEmailAddress[EmailAddressType.Home];
			}
			set
			{
				DefaultEmailAddress[EmailAddressType.Home] = value;
			}
		}
		[DbIgnore]
		virtual public string EmailAddressOther
		{
			get
			{
				return DefaultEmailAddress[EmailAddressType.Other];
			}
			set
			{
				DefaultEmailAddress[EmailAddressType.Other] = value;
			}
		}
		/// <summary>
		/// Same pattern over the DefaultIMAddress wrapper. Because that getter calls
		/// AddToAccessedList, every read or write through these seven IM properties records the
		/// access.
		/// </summary>
		[DbIgnore]
		virtual public string IMAddressIcq
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Icq];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Icq] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressMsn
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Msn];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Msn] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressYahoo
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Yahoo];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Yahoo] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressSkype
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Skype];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Skype] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressGTalk
		{
			get
			{
				return DefaultIMAddress[IMAddressType.GTalk];
			}
			set
			{
				DefaultIMAddress[IMAddressType.GTalk] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressJabber
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Jabber];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Jabber] = value;
			}
		}
		[DbIgnore]
		virtual public string IMAddressOther
		{
			get
			{
				return DefaultIMAddress[IMAddressType.Other];
			}
			set
			{
				DefaultIMAddress[IMAddressType.Other] = value;
			}
		}

		/// <summary>
		/// Backing field for Thirds, null at first. BindList receives it by ref together with the
		/// Third_Contact Contact_Id column and this Id, so a loaded list can be kept in it. A list
		/// given to the setter is stored as is.
		/// </summary>
		private IList<Obdalin.CYTELIO.OM.Third_Contact> _thirds = null;
		
				[DbIgnore]
		virtual public System.Collections.Generic.IList<Third_Contact> Thirds
		{
			get
			{
				return BindList<Third_Contact>(ref _thirds, Third_Contact.Names.Contact_Id, this.Id, false, null);
			}
			set
			{
				_thirds = value;
			}
		}
		
		private IList<Obdalin.CYTELIO.OM.PhoneNumber> _phoneNumbers = null;
		
				[DbIgnore]
		virtual public System.Collections.Generic.IList<PhoneNumber> PhoneNumbers
		{
			get
			{
				return BindList<Obdalin.CYTELIO.OM.PhoneNumber>(ref _phoneNumbers, ContactElectronic.Names.Contact_Id, this.Id, ConditionExpress.Eq(ContactElectronic.Names.IType, "P"), false, null);
			}
			set
			{
				_phoneNumbers = value;
			}
		}
		
		private IList<Obdalin.CYTELIO.OM.EmailAddress> _emailAddresses = null;
		
				[DbIgnore]
		public System.Collections.Generic.IList<EmailAddress> EmailAddresses
		{
			get
			{
				return BindList<Obdalin.CYTELIO.OM.EmailAddress>(ref _emailAddresses, ContactElectronic.Names.Contact_Id, this.Id, ConditionExpress.Eq(ContactElectronic.Names.IType, "E"), false, null);
			}
			set
			{
				_emailAddresses = value;
			}
		}
		
		private IList<Obdalin.CYTELIO.OM.InternetAddress> _internetAddresses = null;
		
				[DbIgnore]
		public System.Collections.Generic.IList<InternetAddress> InternetAddresses
		{
			get
			{
				return BindList<Obdalin.CYTELIO.OM.InternetAddress>(ref _internetAddresses, ContactElectronic.Names.Contact_Id, this.Id, ConditionExpress.Eq(ContactElectronic.Names.IType, "I"), false, null);
			}
			set
			{
				_internetAddresses = value;
			}
		}
		
		private IList<Obdalin.CYTELIO.OM.IMAddress> _iMAddresses = null;
		
				[DbIgnore]
		public System.Collections.Generic.IList<IMAddress> IMAddresses
		{
			get
			{
				return BindList<Obdalin.CYTELIO.OM.IMAddress>(ref _iMAddresses, ContactElectronic.Names.Contact_Id, this.Id, ConditionExpress.Eq(ContactElectronic.Names.IType, "M"), false, null);
			}
			set
			{
				_iMAddresses = value;
			}
		}
		
		/// <summary>
		/// Created once with this contact and then reused, so every flat phone property above acts
		/// on the same instance. There is no setter, so the wrapper cannot be replaced from
		/// outside.
		/// </summary>
		private Obdalin.CYTELIO.OM.DefaultPhoneNumber _defaultPhoneNumber = null;
		
				[DbIgnore]
		virtual public Obdalin.CYTELIO.OM.DefaultPhoneNumber DefaultPhoneNumber
		{
			get
			{
				if(_defaultPhoneNumber == null)
				{
					_defaultPhoneNumber = new DefaultPhoneNumber(this);
				}
				return _defaultPhoneNumber;
			}
		}
		
		private Obdalin.CYTELIO.OM.DefaultInternetAddress _defaultInternetAddress = null;
		
				[DbIgnore]
		virtual public Obdalin.CYTELIO.OM.DefaultInternetAddress DefaultInternetAddress
		{
			get
			{
				if(_defaultInternetAddress == null)
				{
					_defaultInternetAddress = new DefaultInternetAddress(this);
				}
				return _defaultInternetAddress;
			}
		}
		
		private Obdalin.CYTELIO.OM.DefaultEmailAddress _defaultEmailAddress = null;
		
				[DbIgnore]
		virtual public Obdalin.CYTELIO.OM.DefaultEmailAddress DefaultEmailAddress
		{
			get
			{
				if(_defaultEmailAddress == null)
				{
					_defaultEmailAddress = new DefaultEmailAddress(this);
				}
				return _defaultEmailAddress;
			}
		}
		
		/// <summary>
		/// Unlike the other three wrapper getters, this one calls AddToAccessedList on every read,
		/// even when the wrapper already exists.
		/// </summary>
		private Obdalin.CYTELIO.OM.DefaultIMAddress _defaultIMAddress = null;
		
				[DbIgnore]
		virtual public Obdalin.CYTELIO.OM.DefaultIMAddress DefaultIMAddress
		{
			get
			{
				if(_defaultIMAddress == null)
				{
					_defaultIMAddress = new DefaultIMAddress(this);
				}
				AddToAccessedList("DefaultIMAddress");
				return _defaultIMAddress;
			}
		}
		
		/// <summary>
		/// Default phone numbers are the rows matching Contact_Id, IType P and IsDefault true,
		/// keyed by the ElectronicType column. The access is recorded before binding. Assigning
		/// goes through SetList with true instead of writing the field directly, as the plain list
		/// setters do.
		/// </summary>
		private IDictionary<System.Int16, Obdalin.CYTELIO.OM.PhoneNumber> _defaultPhoneNumbers = null;
				[DbIgnore]
		virtual public System.Collections.Generic.IDictionary<System.Int16, PhoneNumber> DefaultPhoneNumbers
		{
			get
			{
				AddToAccessedList("DefaultPhoneNumbers");
				return
				  BindDictionary<System.Int16, Obdalin.CYTELIO.OM.PhoneNumber>(ref _defaultPhoneNumbers, ContactElectronic.Names.ElectronicType, ContactElectronic.Names.Contact_Id, this.Id,
				  ConditionExpress.And(ConditionExpress.Eq(ContactElectronic.Names.IType, "P"), ConditionExpress.Eq(ContactElectronic.Names.IsDefault, true)
  )
				);
			}
			set
			{
				SetList<IDictionary<System.Int16, Obdalin.CYTELIO.OM.PhoneNumber>>(ref _defaultPhoneNumbers, value, true);
			}
		}
		
		/// <summary>
		/// Same as DefaultPhoneNumbers, but for IType I.
		/// </summary>
		private IDictionary<System.Int16, Obdalin.CYTELIO.OM.InternetAddress> _defaultInternetAddresses = null;
		[DbIgnore]
		public System.Collections.Generic.IDictionary<System.Int16, InternetAddress> DefaultInternetAddresses
		{
			get
			{
				AddToAccessedList("DefaultInternetAddresses");
				return
				  BindDictionary<System.Int16, Obdalin.CYTELIO.OM.InternetAddress>(ref _defaultInternetAddresses, ContactElectronic.Names.ElectronicType, ContactElectronic.Names.Contact_Id, this.Id,
				  ConditionExpress.And(ConditionExpress.Eq(ContactElectronic.Names.IType, "I"), ConditionExpress.Eq(ContactElectronic.Names.IsDefault, true)
  )
				);
			}
			set
			{
				SetList<IDictionary<System.Int16, Obdalin.CYTELIO.OM.InternetAddress>>(ref _defaultInternetAddresses, value, true);
			}
		}
		
		/// <summary>
		/// Same as DefaultPhoneNumbers, but for IType E.
		/// </summary>
		private IDictionary<System.Int16, Obdalin.CYTELIO.OM.EmailAddress> _defaultEmailAddresses = null;
		[DbIgnore]
		public System.Collections.Generic.IDictionary<System.Int16, EmailAddress> DefaultEmailAddresses
		{
			get
			{
				AddToAccessedList("DefaultEmailAddresses");
				return
				  BindDictionary<System.Int16, Obdalin.CYTELIO.OM.EmailAddress>(ref _defaultEmailAddresses, ContactElectronic.Names.ElectronicType, ContactElectronic.Names.Contact_Id, this.Id,
				  ConditionExpress.And(ConditionExpress.Eq(ContactElectronic.Names.IType, "E"), ConditionExpress.Eq(ContactElectronic.Names.IsDefault, true)
  )
				);
			}
			set
			{
				SetList<IDictionary<System.Int16, Obdalin.CYTELIO.OM.EmailAddress>>(ref _defaultEmailAddresses, value, true);
			}
		}
		
		/// <summary>
		/// Same as DefaultPhoneNumbers, but for IType M.
		/// </summary>
		private IDictionary<System.Int16, Obdalin.CYTELIO.OM.IMAddress> _defaultIMAddresses = null;
		[DbIgnore]
		public System.Collections.Generic.IDictionary<System.Int16, IMAddress> DefaultIMAddresses
		{
			get
			{
				AddToAccessedList("DefaultIMAddresses");
				return
				  BindDictionary<System.Int16, Obdalin.CYTELIO.OM.IMAddress>(ref _defaultIMAddresses, ContactElectronic.Names.ElectronicType, ContactElectronic.Names.Contact_Id, this.Id,
				  ConditionExpress.And(ConditionExpress.Eq(ContactElectronic.Names.IType, "M"), ConditionExpress.Eq(ContactElectronic.Names.IsDefault, true)
  )
				);
			}
			set
			{
				SetList<IDictionary<System.Int16, Obdalin.CYTELIO.OM.IMAddress>>(ref _defaultIMAddresses, value, true);
			}
		}
		
		/// <summary>
		/// Declares the four Default* dictionaries as Dictionary collections of their element
		/// types, joined on ContactElectronic's Contact_Id with Cascade.Delete. The first argument
		/// of each entry repeats the property name. The plain lists and Thirds have no entry here.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			List<MapItem> map = new List<MapItem>();
			
			map.Add(new MapItem("DefaultPhoneNumbers", typeof(PhoneNumber), ContactElectronic.Names.Contact_Id, Cascade.Delete, CollectionType.Dictionary, true));
			
			map.Add(new MapItem("DefaultEmailAddresses", typeof(EmailAddress), ContactElectronic.Names.Contact_Id, Cascade.Delete, CollectionType.Dictionary, true));
			
			map.Add(new MapItem("DefaultInternetAddresses", typeof(InternetAddress), ContactElectronic.Names.Contact_Id, Cascade.Delete, CollectionType.Dictionary, true));
			
			map.Add(new MapItem("DefaultIMAddresses", typeof(IMAddress), ContactElectronic.Names.Contact_Id, Cascade.Delete, CollectionType.Dictionary, true));
			

			return map;
		}


		/// <summary>
		/// Property and column names as constants. They feed SetProperty, the query conditions and
		/// the SubPropertyInfo entries, so a rename has to be made here as well.
		/// </summary>
		public class Names
		{
			static public string Id
			{
				get{return "Id";}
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
			static public string Version
			{
				get{return "Version";}
			}
			static public string Folder_Id
			{
				get{return "Folder_Id";}
			}
			static public string ContactCivility_Id
			{
				get{return "ContactCivility_Id";}
			}
			static public string Language_Id
			{
				get{return "Language_Id";}
			}
			static public string Title
			{
				get{return "Title";}
			}
			static public string FirstName
			{
				get{return "FirstName";}
			}
			static public string MiddleName
			{
				get{return "MiddleName";}
			}
			static public string LastName
			{
				get{return "LastName";}
			}
			static public string Salutation
			{
				get{return "Salutation";}
			}
			static public string MemoType
			{
				get{return "MemoType";}
			}
			static public string Memo
			{
				get{return "Memo";}
			}
			static public string Owner_Id
			{
				get{return "Owner_Id";}
			}
			static public string Index
			{
				get{return "Index";}
			}
			static public string Folder
			{
				get{return "Folder";}
			}
			static public string ContactCivility
			{
				get{return "ContactCivility";}
			}
			static public string Language
			{
				get{return "Language";}
			}
		}


		/// <summary>
		/// Audit and version values. Like every scalar setter below, each setter passes the field,
		/// its Names entry and the new value to SetProperty.
		/// </summary>
		private DateTime? _modified;
		
		virtual public System.DateTime? Modified
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty<System.DateTime?>(ref _modified, Contact.Names.Modified, value);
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
				SetProperty<System.Guid>(ref _modifiedBy, Contact.Names.ModifiedBy, value);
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
				SetProperty<System.DateTime?>(ref _created, Contact.Names.Created, value);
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
				SetProperty<System.Guid>(ref _createdBy, Contact.Names.CreatedBy, value);
			}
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
				SetProperty<int>(ref _version, Contact.Names.Version, value);
			}
		}

		/// <summary>
		/// The getter prefers the Id of a loaded Folder over the stored field, so once Folder is
		/// assigned, both read the same value. Both this setter and the Folder setter are internal,
		/// so only code in this assembly can change the folder.
		/// </summary>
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
				SetProperty<System.Guid>(ref _folder_Id, Contact.Names.Folder_Id, value);
			}
		}

		private Guid _contactCivility_Id;
		
		virtual public System.Guid ContactCivility_Id
		{
			get
			{
				return _contactCivility_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _contactCivility_Id, Contact.Names.ContactCivility_Id, value);
			}
		}

		private Guid _language_Id;
		
		virtual public System.Guid Language_Id
		{
			get
			{
				return _language_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _language_Id, Contact.Names.Language_Id, value);
			}
		}

		private string _title;
		
		virtual public System.String Title
		{
			get
			{
				return _title;
			}
			set
			{
				SetProperty<System.String>(ref _title, Contact.Names.Title, value);
			}
		}

		private string _firstName;
		
		virtual public System.String FirstName
		{
			get
			{
				return _firstName;
			}
			set
			{
				SetProperty<System.String>(ref _firstName, Contact.Names.FirstName, value);
			}
		}

		private string _middleName;
		
		virtual public System.String MiddleName
		{
			get
			{
				return _middleName;
			}
			set
			{
				SetProperty<System.String>(ref _middleName, Contact.Names.MiddleName, value);
			}
		}

		private string _lastName;
		
		virtual public System.String LastName
		{
			get
			{
				return _lastName;
			}
			set
			{
				SetProperty<System.String>(ref _lastName, Contact.Names.LastName, value);
			}
		}

		private string _salutation;
		
		virtual public System.String Salutation
		{
			get
			{
				return _salutation;
			}
			set
			{
				SetProperty<System.String>(ref _salutation, Contact.Names.Salutation, value);
			}
		}

		private MemoType _memoType;
		
		virtual public Obdalin.CYTELIO.OM.MemoType MemoType
		{
			get
			{
				return _memoType;
			}
			set
			{
				SetProperty<Obdalin.CYTELIO.OM.MemoType>(ref _memoType, Contact.Names.MemoType, value);
			}
		}

		private string _memo;
		
		virtual public System.String Memo
		{
			get
			{
				return _memo;
			}
			set
			{
				SetProperty<System.String>(ref _memo, Contact.Names.Memo, value);
			}
		}

		private Guid _owner_Id;
		
		virtual public System.Guid Owner_Id
		{
			get
			{
				return _owner_Id;
			}
			set
			{
				SetProperty<System.Guid>(ref _owner_Id, Contact.Names.Owner_Id, value);
			}
		}

		private int _index;
		
		virtual public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				SetProperty<int>(ref _index, Contact.Names.Index, value);
			}
		}
		/// <summary>
		/// Backing field for Folder. It is filled by GetLocalFolder, by Bind or by the setter.
		/// </summary>
		private Folder _folder;
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder",ColumnId="Folder_Id", PropertyType="Folder")]
		public Obdalin.CYTELIO.OM.Folder Folder
		{
			get
			{
				// Lazily loads the Folder whose Id is Folder_Id. When no folder is stored or it is
				// the local one, the local folder from DataProviderUtilities is used, and
				// Folder_Id then follows it.
				if (_folder == null)
					_folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				// When GetLocalFolder returned null, Bind loads by Folder_Id. Because _folder is
				// still null at that point, Folder_Id here equals _folder_Id.
				return _folder ?? Bind<Obdalin.CYTELIO.OM.Folder>(ref _folder, Folder_Id, false);
			}
			internal set
			{
				// The callback writes the new folder's Id into Folder_Id. The trailing false is
				// passed here but not in the ContactCivility and Language setters.
				Set<Obdalin.CYTELIO.OM.Folder>(ref _folder, value, p => { Folder_Id = p; },false);
			}
		}
		
		/// <summary>
		/// Civility reference, bound from ContactCivility_Id on read. Assigning an object copies
		/// its Id into ContactCivility_Id through the callback, so the id and the object stay in
		/// step.
		/// </summary>
		private Civility _contactCivility;
		[DbIgnore]
		[MetaInfo(PropertyName="ContactCivility",ColumnId="ContactCivility_Id", PropertyType="Civility")]
		public Obdalin.CYTELIO.OM.Civility ContactCivility
		{
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Civility>(ref _contactCivility, ContactCivility_Id, false);
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Civility>(ref _contactCivility, value, p => { ContactCivility_Id = p; });
			}
		}
		
		/// <summary>
		/// Language reference, bound from Language_Id on read. Assigning an object copies its Id
		/// into Language_Id through the callback.
		/// </summary>
		private Language _language;
		[DbIgnore]
		[MetaInfo(PropertyName="Language",ColumnId="Language_Id", PropertyType="Language")]
		public Obdalin.CYTELIO.OM.Language Language
		{
			get
			{
				return Bind<Obdalin.CYTELIO.OM.Language>(ref _language, Language_Id, false);
			}
			set
			{
				Set<Obdalin.CYTELIO.OM.Language>(ref _language, value, p => { Language_Id = p; });
			}
		}


		
		/// <summary>
		/// Create a new instance of the Contact object,  
		/// but with the same values as the current object.
		/// </summary>
		public Obdalin.CYTELIO.OM.Contact CloneObject()
		{
			// Only scalar values are copied, Id included. Referenced objects, electronic lists,
			// dictionaries and default wrappers are not, so the clone's own fields for them stay
			// null until first accessed. Folder_Id is read through its getter, so a loaded
			// folder's Id wins over the stored one.
			return new Obdalin.CYTELIO.OM.Contact()
			{
				Id = Id,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Version = Version,
				Folder_Id = Folder_Id,
				ContactCivility_Id = ContactCivility_Id,
				Language_Id = Language_Id,
				Title = Title,
				FirstName = FirstName,
				MiddleName = MiddleName,
				LastName = LastName,
				Salutation = Salutation,
				MemoType = MemoType,
				Memo = Memo,
				Owner_Id = Owner_Id,
				Index = Index
			};
		}

		/// <summary>
		/// Builds one SubPropertyInfo per reference. Each asks for the Code field of the target
		/// type, matched from this object's id column to the target's Id. All three go with this Id
		/// to GetSubCode, which produces the returned dictionary.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();
			SubPropertyInfo SubInfoFolder = new SubPropertyInfo();
			SubInfoFolder.FieldReturn = Folder.Names.Code;
			SubInfoFolder.ObjectPropertyType = typeof(Folder);
			SubInfoFolder.PropertyReferenceFrom = Contact.Names.Folder_Id;
			SubInfoFolder.PropertyReferenceTo = "Id";
			SubInfoFolder.PropertyName = "Folder";
			subProperties.Add(SubInfoFolder);
			SubPropertyInfo SubInfoContactCivility = new SubPropertyInfo();
			SubInfoContactCivility.FieldReturn = Civility.Names.Code;
			SubInfoContactCivility.ObjectPropertyType = typeof(Civility);
			SubInfoContactCivility.PropertyReferenceFrom = Contact.Names.ContactCivility_Id;
			SubInfoContactCivility.PropertyReferenceTo = "Id";
			SubInfoContactCivility.PropertyName = "ContactCivility";
			subProperties.Add(SubInfoContactCivility);
			SubPropertyInfo SubInfoLanguage = new SubPropertyInfo();
			SubInfoLanguage.FieldReturn = Language.Names.Code;
			SubInfoLanguage.ObjectPropertyType = typeof(Language);
			SubInfoLanguage.PropertyReferenceFrom = Contact.Names.Language_Id;
			SubInfoLanguage.PropertyReferenceTo = "Id";
			SubInfoLanguage.PropertyName = "Language";
			subProperties.Add(SubInfoLanguage);
			return GetSubCode<Contact>(this.Id, subProperties);
		}
	}
}
