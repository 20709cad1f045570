namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// BankNumber
	/// </summary>
	public class BankNumber : BaseOM, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// Country_Id
		/// </summary>
		private System.Guid _country_Id;

		/// <summary>
		/// Country_Id
		/// </summary>
		public virtual System.Guid Country_Id
		 {
			get
			{
				return this._country_Id;
			}
			set
			{
				SetProperty(ref _country_Id, Names.Country_Id, value);
			}
		}

		/// <summary>
		/// Bank_Id
		/// </summary>
		private System.Guid _bank_Id;

		/// <summary>
		/// Bank_Id
		/// </summary>
		public virtual System.Guid Bank_Id
		 {
			get
			{
				return this._bank_Id;
			}
			set
			{
				SetProperty(ref _bank_Id, Names.Bank_Id, value);
			}
		}

		/// <summary>
		/// Number
		/// </summary>
		private string _number;

		/// <summary>
		/// Number
		/// </summary>
		public virtual string Number
		 {
			get
			{
				return this._number;
			}
			set
			{
				SetProperty(ref _number, Names.Number, value);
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
				// Country, bank and number are all required, so a BankNumber cannot be saved with
				// either reference empty.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
						new MandatoryField("Country_Id", typeof(System.Guid), "Country"),
				
						new MandatoryField("Bank_Id", typeof(System.Guid), "Bank"),
				
					new MandatoryField("Number", typeof(string), ""),
				
				};
			}
		}
		
		 /// <summary>
        /// Country
        /// </summary>
        private Country _country;

        /// <summary>
        /// Country
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Country_Id", PropertyType = "Country", PropertyName="Country" )]
        public Country Country
        {
            get 
			{
                return Bind(ref _country, this.Country_Id);
			}
            set 
			{
                Set(ref _country, value, p => this.Country_Id = p);
			}
        }


	
		 /// <summary>
        /// Bank
        /// </summary>
        private Bank _bank;

        /// <summary>
        /// Bank
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Bank_Id", PropertyType = "Bank", PropertyName="Bank" )]
        public Bank Bank
        {
            get 
			{
                // Bank is resolved from Bank_Id and cached; only Bank_Id is persisted.
                return Bind(ref _bank, this.Bank_Id);
			}
            set 
			{
                // Assigning a Bank writes its key into Bank_Id through the callback.
                Set(ref _bank, value, p => this.Bank_Id = p);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public BankNumber CloneObject()
		{
			// The clone keeps the same Id and both foreign keys; the cached Country and Bank are
			// not copied.
			var clone = new BankNumber();

			// Clone own properties
			clone.Id = this.Id;
			clone.Country_Id = this.Country_Id;
			clone.Bank_Id = this.Bank_Id;
			clone.Number = this.Number;			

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
			/// Country_Id
			/// </summary>
			public static string Country_Id { get { return "Country_Id"; } }

        	/// <summary>
			/// Bank_Id
			/// </summary>
			public static string Bank_Id { get { return "Bank_Id"; } }

        	/// <summary>
			/// Number
			/// </summary>
			public static string Number { get { return "Number"; } }

        	/// <summary>
			/// Country
			/// </summary>
			public static string Country { get { return "Country"; } }

        	/// <summary>
			/// Bank
			/// </summary>
			public static string Bank { get { return "Bank"; } }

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
            // Only the Country reference is listed for the infos window, although Bank is also a
            // reference.
            var listSubProperties = new System.Collections.Generic.List<SubPropertyInfo>();

            //Add mapping for each object

			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Country.Names.Code, ObjectPropertyType = typeof(Country), PropertyReferenceFrom = Names.Country_Id, PropertyReferenceTo = "Id", PropertyName = "Country" });


            // The result is keyed by this record's Id and built from the Country Code alone.
            return GetSubCode<BankNumber>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
