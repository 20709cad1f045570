namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Country
	/// </summary>
	public class Country : BaseOM, IHasCode, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// Currency_Id
		/// </summary>
		private System.Guid _currency_Id;

		/// <summary>
		/// Currency_Id
		/// </summary>
		public virtual System.Guid Currency_Id
		 {
			get
			{
				return this._currency_Id;
			}
			set
			{
				SetProperty(ref _currency_Id, Names.Currency_Id, value);
			}
		}

		/// <summary>
		/// Code
		/// </summary>
		private string _code;

		/// <summary>
		/// Code
		/// </summary>
		public virtual string Code
		 {
			get
			{
				return this._code;
			}
			set
			{
				SetProperty(ref _code, Names.Code, value);
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		private string _name;

		/// <summary>
		/// Name
		/// </summary>
		public virtual string Name
		 {
			get
			{
				return this._name;
			}
			set
			{
				SetProperty(ref _name, Names.Name, value);
			}
		}

		/// <summary>
		/// NameDutch
		/// </summary>
		private string _nameDutch;

		/// <summary>
		/// NameDutch
		/// </summary>
		public virtual string NameDutch
		 {
			get
			{
				return this._nameDutch;
			}
			set
			{
				SetProperty(ref _nameDutch, Names.NameDutch, value);
			}
		}

		/// <summary>
		/// NameFrench
		/// </summary>
		private string _nameFrench;

		/// <summary>
		/// NameFrench
		/// </summary>
		public virtual string NameFrench
		 {
			get
			{
				return this._nameFrench;
			}
			set
			{
				SetProperty(ref _nameFrench, Names.NameFrench, value);
			}
		}

		/// <summary>
		/// NameSpanish
		/// </summary>
		private string _nameSpanish;

		/// <summary>
		/// NameSpanish
		/// </summary>
		public virtual string NameSpanish
		 {
			get
			{
				return this._nameSpanish;
			}
			set
			{
				SetProperty(ref _nameSpanish, Names.NameSpanish, value);
			}
		}

		/// <summary>
		/// NameKorean
		/// </summary>
		private string _nameKorean;

		/// <summary>
		/// NameKorean
		/// </summary>
		public virtual string NameKorean
		 {
			get
			{
				return this._nameKorean;
			}
			set
			{
				SetProperty(ref _nameKorean, Names.NameKorean, value);
			}
		}

		/// <summary>
		/// NameVietnamese
		/// </summary>
		private string _nameVietnamese;

		/// <summary>
		/// NameVietnamese
		/// </summary>
		public virtual string NameVietnamese
		 {
			get
			{
				return this._nameVietnamese;
			}
			set
			{
				SetProperty(ref _nameVietnamese, Names.NameVietnamese, value);
			}
		}

		/// <summary>
		/// PhoneCode
		/// </summary>
		private string _phoneCode;

		/// <summary>
		/// PhoneCode
		/// </summary>
		public virtual string PhoneCode
		 {
			get
			{
				return this._phoneCode;
			}
			set
			{
				SetProperty(ref _phoneCode, Names.PhoneCode, value);
			}
		}

		/// <summary>
		/// IsCountry
		/// </summary>
		private bool _isCountry;

		/// <summary>
		/// IsCountry
		/// </summary>
		public virtual bool IsCountry
		 {
			get
			{
				return this._isCountry;
			}
			set
			{
				SetProperty(ref _isCountry, Names.IsCountry, value);
			}
		}

		/// <summary>
		/// EUEntryDate
		/// </summary>
		private System.Nullable<System.DateTime> _eUEntryDate;

		/// <summary>
		/// EUEntryDate
		/// </summary>
		public virtual System.Nullable<System.DateTime> EUEntryDate
		 {
			get
			{
				return this._eUEntryDate;
			}
			set
			{
				SetProperty(ref _eUEntryDate, Names.EUEntryDate, value);
			}
		}

		/// <summary>
		/// VatNumberMask
		/// </summary>
		private string _vatNumberMask;

		/// <summary>
		/// VatNumberMask
		/// </summary>
		public virtual string VatNumberMask
		 {
			get
			{
				return this._vatNumberMask;
			}
			set
			{
				SetProperty(ref _vatNumberMask, Names.VatNumberMask, value);
			}
		}

		/// <summary>
		/// Country281
		/// </summary>
		private string _country281;

		/// <summary>
		/// Country281
		/// </summary>
		public virtual string Country281
		 {
			get
			{
				return this._country281;
			}
			set
			{
				SetProperty(ref _country281, Names.Country281, value);
			}
		}

		/// <summary>
		/// Mandatory Fields
		/// </summary>
		[ObdaLinSerializeIgnore()]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField 
		{
			get
			{
				// Only Code is required; Currency_Id may stay empty, and with an empty id the
				// Currency reference has nothing to resolve.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
					new MandatoryField("Code", typeof(string), ""),
				
				};
			}
		}
		
		 /// <summary>
        /// Currency
        /// </summary>
        private Currency _currency;

        /// <summary>
        /// Currency
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Currency_Id", PropertyType = "Currency", PropertyName="Currency" )]
        public Currency Currency
        {
            get 
			{
                // Currency is resolved from Currency_Id and cached; only the id column is
                // persisted.
                return Bind(ref _currency, this.Currency_Id);
			}
            set 
			{
                // Assigning a Currency writes its key into Currency_Id.
                Set(ref _currency, value, p => this.Currency_Id = p);
			}
        }


	

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Country CloneObject()
		{
			// Every column is copied, the translated names and the EU entry date included; the
			// cached Currency is not.
			var clone = new Country();

			// Clone own properties
			clone.Id = this.Id;
			clone.Currency_Id = this.Currency_Id;
			clone.Code = this.Code;
			clone.Name = this.Name;
			clone.NameDutch = this.NameDutch;
			clone.NameFrench = this.NameFrench;
			clone.NameSpanish = this.NameSpanish;
			clone.NameKorean = this.NameKorean;
			clone.NameVietnamese = this.NameVietnamese;
			clone.PhoneCode = this.PhoneCode;
			clone.IsCountry = this.IsCountry;
			clone.EUEntryDate = this.EUEntryDate;
			clone.VatNumberMask = this.VatNumberMask;
			clone.Country281 = this.Country281;

			// Return the result !
			return clone;
		}

		#endregion CloneObject

		#region Properties for Map

		#region Property Names Overrides

        /// <summary>
        /// Constants for mapping reverse with database
        /// </summary>
        public class Names
	    {
        
        	/// <summary>
			/// Id
			/// </summary>
			public static string Id { get { return "Id"; } }

        	/// <summary>
			/// Currency_Id
			/// </summary>
			public static string Currency_Id { get { return "Currency_Id"; } }

        	/// <summary>
			/// Code
			/// </summary>
			public static string Code { get { return "Code"; } }

        	/// <summary>
			/// Name
			/// </summary>
			public static string Name { get { return "Name"; } }

        	/// <summary>
			/// NameDutch
			/// </summary>
			public static string NameDutch { get { return "NameDutch"; } }

        	/// <summary>
			/// NameFrench
			/// </summary>
			public static string NameFrench { get { return "NameFrench"; } }

        	/// <summary>
			/// NameSpanish
			/// </summary>
			public static string NameSpanish { get { return "NameSpanish"; } }

        	/// <summary>
			/// NameKorean
			/// </summary>
			public static string NameKorean { get { return "NameKorean"; } }

        	/// <summary>
			/// NameVietnamese
			/// </summary>
			public static string NameVietnamese { get { return "NameVietnamese"; } }

        	/// <summary>
			/// PhoneCode
			/// </summary>
			public static string PhoneCode { get { return "PhoneCode"; } }

        	/// <summary>
			/// IsCountry
			/// </summary>
			public static string IsCountry { get { return "IsCountry"; } }

        	/// <summary>
			/// EUEntryDate
			/// </summary>
			public static string EUEntryDate { get { return "EUEntryDate"; } }

        	/// <summary>
			/// VatNumberMask
			/// </summary>
			public static string VatNumberMask { get { return "VatNumberMask"; } }

        	/// <summary>
			/// Currency
			/// </summary>
			public static string Currency { get { return "Currency"; } }

        	/// <summary>
			/// Country281
			/// </summary>
			public static string Country281 { get { return "Country281"; } }

        }

        #endregion Property Names Overrides

		#region Property Mapping to Database

		#endregion Property Mapping to Database

		#endregion Properties for Map

		#region For Sub Properties

        /// <summary>
        /// For sub properties in infos window
        /// </summary>
        /// <returns></returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Country lists no sub properties, so the infos window gets none.
            return null;
        }

		#endregion For Sub Properties

	}
}
