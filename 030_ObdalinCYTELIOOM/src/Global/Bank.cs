namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Bank
	/// </summary>
	public class Bank : BaseOM, IHasId, IObdalinGlobal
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
		/// Bic
		/// </summary>
		private string _bic;

		/// <summary>
		/// Bic
		/// </summary>
		public virtual string Bic
		 {
			get
			{
				return this._bic;
			}
			set
			{
				SetProperty(ref _bic, Names.Bic, value);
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
		/// Mandatory Fields
		/// </summary>
		[ObdaLinSerializeIgnore()]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField 
		{
			get
			{
				// Country_Id and Name must be set; Bic is optional.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
						new MandatoryField("Country_Id", typeof(System.Guid), "Country"),
				
					new MandatoryField("Name", typeof(string), ""),
				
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
                // Country is resolved from Country_Id and cached; it is marked DbIgnore, so only
                // Country_Id is persisted.
                return Bind(ref _country, this.Country_Id);
			}
            set 
			{
                // Assigning a Country also writes its key into Country_Id, keeping the reference
                // and the id consistent.
                Set(ref _country, value, p => this.Country_Id = p);
			}
        }


	

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Bank CloneObject()
		{
			// The clone shares the Id and copies scalar columns only; the cached Country is left
			// to load again from Country_Id.
			var clone = new Bank();

			// Clone own properties
			clone.Id = this.Id;
			clone.Country_Id = this.Country_Id;
			clone.Bic = this.Bic;
			clone.Name = this.Name;			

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
			/// Bic
			/// </summary>
			public static string Bic { get { return "Bic"; } }

        	/// <summary>
			/// Name
			/// </summary>
			public static string Name { get { return "Name"; } }

        	/// <summary>
			/// Country
			/// </summary>
			public static string Country { get { return "Country"; } }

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
            var listSubProperties = new System.Collections.Generic.List<SubPropertyInfo>();

            //Add mapping for each object

			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Country.Names.Code, ObjectPropertyType = typeof(Country), PropertyReferenceFrom = Names.Country_Id, PropertyReferenceTo = "Id", PropertyName = "Country" });


            // The infos window shows the country Code looked up through Country_Id.
            return GetSubCode<Bank>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
