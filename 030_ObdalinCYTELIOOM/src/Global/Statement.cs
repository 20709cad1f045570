/*
 * Holds one statement row for a licence: a period given by year, month and periodicity, an integer
 * type, the statement body as an XML string, several decimal VAT amounts and Card28150Checksum, a
 * redemption flag, and keys to a licence, a folder and a batch of statements, plus version and
 * audit columns. Every setter passes a Names string to SetProperty. Licence, Folder and
 * BatchOfStatements each pair a cached object with its key through Bind and Set. MandatoryField
 * requires the licence key, the period, the XML and all decimal amounts, and GetSubCodes requests
 * the Code of the linked licence and folder.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class Statement : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _licence_Id;
		private Guid _folder_Id;
		private int _type;
        /// <summary>
        /// Year, Month and Periodicity are plain ints. Their setters pass any value, such as 0 or
        /// 13 for Month, straight to SetProperty without checking it.
        /// </summary>
        private int _year;
        private int _month;
        private int _periodicity;
        /// <summary>
        /// Stored as a plain string that this class never parses; MandatoryField lists it as
        /// required.
        /// </summary>
        private string _xML;
        /// <summary>
        /// The decimal amounts are each listed as mandatory. As value types they read 0 until
        /// assigned, so within this class an unset amount cannot be told apart from a zero one.
        /// </summary>
        private decimal _vATField71;
		private decimal _vATField72;
		/// <summary>
		/// Not in MandatoryField, unlike the decimal amounts, so it stays false when never set.
		/// </summary>
		private bool _vATRedemption;
		private decimal _intracomAmount;
        private decimal _card28150Checksum;
        private decimal _annualVATTurnover;
        private decimal _annualVATTax;
        /// <summary>
        /// Key read by the BatchOfStatements binding. It is absent from both MandatoryField and
        /// GetSubCodes.
        /// </summary>
        private Guid _batchOfStatements_Id;
		
		/// <summary>
		/// Version of rows
		/// </summary>		
		public virtual int Version 
		{
			get
			{
				return _version;
			}
			set
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}
	
		/// <summary>
		/// Date of modification
		/// </summary>		
		public virtual DateTime? Modified 
		{
			get
			{
				return _modified;
			}
			set
			{
				SetProperty(ref _modified, Names.Modified, value);
			}
		}
	
		/// <summary>
		/// Identifier of the user who modified the row
		/// </summary>		
		public virtual Guid ModifiedBy 
		{
			get
			{
				return _modifiedBy;
			}
			set
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}
	
		/// <summary>
		/// Date of creation
		/// </summary>		
		public virtual DateTime? Created 
		{
			get
			{
				return _created;
			}
			set
			{
				SetProperty(ref _created, Names.Created, value);
			}
		}
	
		/// <summary>
		/// Identifier of the user who created the row
		/// </summary>		
		public virtual Guid CreatedBy 
		{
			get
			{
				return _createdBy;
			}
			set
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}
	
		public virtual Guid Licence_Id 
		{
			get
			{
				return _licence_Id;
			}
			set
			{
				SetProperty(ref _licence_Id, Names.Licence_Id, value);
			}
		}
	
		public virtual Guid Folder_Id 
		{
			get
			{
				// Returns the cached Folder's Id when one is present, otherwise the stored key.
				// For example, with _folder_Id = A and a cached Folder whose Id is B, this yields
				// B.
				return _folder != null ? _folder.Id : _folder_Id;
			}
			set
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
			}
		}
	
		public virtual int Type 
		{
			get
			{
				return _type;
			}
			set
			{
				SetProperty(ref _type, Names.Type, value);
			}
		}
	
		public virtual int Year 
		{
			get
			{
				return _year;
			}
			set
			{
				SetProperty(ref _year, Names.Year, value);
			}
		}
	
		public virtual int Month 
		{
			get
			{
				return _month;
			}
			set
			{
				SetProperty(ref _month, Names.Month, value);
			}
		}
	
		public virtual int Periodicity 
		{
			get
			{
				return _periodicity;
			}
			set
			{
				SetProperty(ref _periodicity, Names.Periodicity, value);
			}
		}
	
		public virtual string XML 
		{
			get
			{
				return _xML;
			}
			set
			{
				SetProperty(ref _xML, Names.XML, value);
			}
		}
	
		public virtual decimal VATField71 
		{
			get
			{
				return _vATField71;
			}
			set
			{
				SetProperty(ref _vATField71, Names.VATField71, value);
			}
		}
	
		public virtual decimal VATField72 
		{
			get
			{
				return _vATField72;
			}
			set
			{
				SetProperty(ref _vATField72, Names.VATField72, value);
			}
		}
	
		public virtual bool VATRedemption
		{
			get
			{
				return _vATRedemption;
			}
			set
			{
				SetProperty(ref _vATRedemption, Names.VATRedemption, value);
			}
		}
	
		public virtual decimal IntracomAmount 
		{
			get
			{
				return _intracomAmount;
			}
			set
			{
				SetProperty(ref _intracomAmount, Names.IntracomAmount, value);
			}
		}
	
		public virtual decimal Card28150Checksum 
		{
			get
			{
				return _card28150Checksum;
			}
			set
			{
				SetProperty(ref _card28150Checksum, Names.Card28150Checksum, value);
			}
		}
	
		public virtual decimal AnnualVATTurnover 
		{
			get
			{
				return _annualVATTurnover;
			}
			set
			{
				SetProperty(ref _annualVATTurnover, Names.AnnualVATTurnover, value);
			}
		}
	
		public virtual decimal AnnualVATTax 
		{
			get
			{
				return _annualVATTax;
			}
			set
			{
				SetProperty(ref _annualVATTax, Names.AnnualVATTax, value);
			}
		}
	
		public virtual Guid BatchOfStatements_Id 
		{
			get
			{
				return _batchOfStatements_Id;
			}
			set
			{
				SetProperty(ref _batchOfStatements_Id, Names.BatchOfStatements_Id, value);
			}
		}
	

		/// <summary>
		/// A fresh list is built on every read, and the literals must match the property names.
		/// Only Licence_Id carries a related type name; the rest pass an empty string.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get { return new System.Collections.Generic.List<MandatoryField>
               {
                              new MandatoryField("Licence_Id", typeof(Guid), "Licence"),
                              new MandatoryField("Year", typeof(int), ""),
                              new MandatoryField("Month", typeof(int), ""),
                              new MandatoryField("Periodicity", typeof(int), ""),
                              new MandatoryField("XML", typeof(String), ""),
                              new MandatoryField("VATField71", typeof(decimal), ""),
                              new MandatoryField("VATField72", typeof(decimal), ""),
                              new MandatoryField("IntracomAmount", typeof(decimal), ""),
                              new MandatoryField("Card28150Checksum", typeof(decimal), ""),
                              new MandatoryField("AnnualVATTurnover", typeof(decimal), ""),
                              new MandatoryField("AnnualVATTax", typeof(decimal), "")
                    }; }
		}

		#region Implementation of IBind

		private Licence _licence;		
		/// <summary>
		/// Licence object relative to Licence_Id.
		/// </summary>		
		[DbIgnore()]
		[MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
		public Licence Licence
		{
			get
			{				
				return Bind(ref _licence, Licence_Id, false, Names.Licence);
			}
			set
			{
				// Set gets a lambda that assigns Licence_Id, which gives it a way to write the key
				// back when the object changes.
				Set(ref _licence, value, (p) => Licence_Id = p, false, Names.Licence);
			}
		}
		private Folder _folder;		
		/// <summary>
		/// Folder object relative to Folder_Id.
		/// </summary>		
		[ObdaLinSerializeIgnore()]
        [DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{				
				// Binds from the Folder_Id getter, so when a Folder is already cached, the key
				// passed is that folder's own Id.
				return Bind(ref _folder, Folder_Id, false, Names.Folder);
			}
			set
			{
				Set(ref _folder, value, (p) => Folder_Id = p, false, Names.Folder);
			}
		}
		/// <summary>
		/// Cached batch object paired with BatchOfStatements_Id. Like Licence, it carries only
		/// DbIgnore, whereas Folder also carries ObdaLinSerializeIgnore.
		/// </summary>
		private BatchOfStatements _batchOfStatements;		
		/// <summary>
		/// BatchOfStatements object relative to BatchOfStatements_Id.
		/// </summary>		
		[DbIgnore()]
		[MetaInfo(PropertyName = "BatchOfStatements", ColumnId = "BatchOfStatements_Id", PropertyType = "BatchOfStatements")]
		public BatchOfStatements BatchOfStatements
		{
			get
			{				
				return Bind(ref _batchOfStatements, BatchOfStatements_Id, false, Names.BatchOfStatements);
			}
			set
			{
				Set(ref _batchOfStatements, value, (p) => BatchOfStatements_Id = p, false, Names.BatchOfStatements);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Copies scalar values, including XML and every decimal amount, but none of the cached
		/// Licence, Folder or BatchOfStatements objects. Folder_Id comes from its getter, so an
		/// attached folder's Id becomes the clone's key.
		/// </summary>
		public Statement CloneObject()
		{
			return new Statement { Id = Id,Version =  Version,Modified =  Modified,ModifiedBy =  ModifiedBy,Created =  Created,CreatedBy =  CreatedBy,Licence_Id =  Licence_Id,Folder_Id =  Folder_Id,Type =  Type,Year =  Year,Month =  Month,Periodicity =  Periodicity,XML =  XML,VATField71 =  VATField71,VATField72 =  VATField72,VATRedemption =  VATRedemption,IntracomAmount =  IntracomAmount,Card28150Checksum =  Card28150Checksum,AnnualVATTurnover =  AnnualVATTurnover,AnnualVATTax =  AnnualVATTax,BatchOfStatements_Id =  BatchOfStatements_Id};
		}

		/// <summary>
		/// Builds one lookup each for Licence and Folder. Each maps this object's key column to the
		/// target's Id and asks for the target's Code; both are then passed with this Id to
		/// GetSubCode. BatchOfStatements_Id gets no entry.
		/// </summary>
		public override IDictionary<string,string>GetSubCodes()
		{
			List<SubPropertyInfo> subPropertieNames = new List<SubPropertyInfo>();
                subPropertieNames.Add(new SubPropertyInfo()
                {
                	FieldReturn = Licence.Names.Code,
                    ObjectPropertyType = typeof (Licence),
                    PropertyReferenceFrom = Names.Licence_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = "Licence"
                });
					subPropertieNames.Add(new SubPropertyInfo()
                {
                	FieldReturn = Folder.Names.Code,
                    ObjectPropertyType = typeof (Folder),
                    PropertyReferenceFrom = Names.Folder_Id,
                    PropertyReferenceTo = "Id",
                    PropertyName = "Folder"
                });
			return GetSubCode<Statement>(Id,subPropertieNames);
		}
    	#endregion

		/// <summary>
		/// Names of every property and navigation property, given to SetProperty, Bind and Set;
		/// each string equals the member it names.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Licence_Id { get { return "Licence_Id"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Type { get { return "Type"; } }
			public static string Year { get { return "Year"; } }
			public static string Month { get { return "Month"; } }
			public static string Periodicity { get { return "Periodicity"; } }
			public static string XML { get { return "XML"; } }
			public static string VATField71 { get { return "VATField71"; } }
			public static string VATField72 { get { return "VATField72"; } }
			public static string VATRedemption { get { return "VATRedemption"; } }
			public static string IntracomAmount { get { return "IntracomAmount"; } }
			public static string Card28150Checksum { get { return "Card28150Checksum"; } }
			public static string AnnualVATTurnover { get { return "AnnualVATTurnover"; } }
			public static string AnnualVATTax { get { return "AnnualVATTax"; } }
			public static string BatchOfStatements_Id { get { return "BatchOfStatements_Id"; } }
			public static string Licence { get { return "Licence"; } }
			public static string Folder { get { return "Folder"; } }
			public static string BatchOfStatements { get { return "BatchOfStatements"; } }
		}
    }
}
