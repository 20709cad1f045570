namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Country_Language
	/// </summary>
	public class Country_Language : BaseOM, IHasId, IObdalinGlobal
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
		/// Language_Id
		/// </summary>
		private System.Guid _language_Id;

		/// <summary>
		/// Language_Id
		/// </summary>
		public virtual System.Guid Language_Id
		 {
			get
			{
				return this._language_Id;
			}
			set
			{
				SetProperty(ref _language_Id, Names.Language_Id, value);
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
				// Both keys are required: each row links one Country to one Language.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
						new MandatoryField("Country_Id", typeof(System.Guid), "Country"),
				
						new MandatoryField("Language_Id", typeof(System.Guid), "Language"),
				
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
                // Country is resolved from Country_Id and cached; only the id is persisted.
                return Bind(ref _country, this.Country_Id);
			}
            set 
			{
                Set(ref _country, value, p => this.Country_Id = p);
			}
        }


	
		 /// <summary>
        /// Language
        /// </summary>
        private Language _language;

        /// <summary>
        /// Language
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Language_Id", PropertyType = "Language", PropertyName="Language" )]
        public Language Language
        {
            get 
			{
                // Language is resolved from Language_Id and cached in the same way.
                return Bind(ref _language, this.Language_Id);
			}
            set 
			{
                Set(ref _language, value, p => this.Language_Id = p);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Country_Language CloneObject()
		{
			// The clone copies the link's Id and both keys, so it points to the same pair.
			var clone = new Country_Language();

			// Clone own properties
			clone.Id = this.Id;
			clone.Country_Id = this.Country_Id;
			clone.Language_Id = this.Language_Id;			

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
			/// Language_Id
			/// </summary>
			public static string Language_Id { get { return "Language_Id"; } }

        	/// <summary>
			/// Country
			/// </summary>
			public static string Country { get { return "Country"; } }

        	/// <summary>
			/// Language
			/// </summary>
			public static string Language { get { return "Language"; } }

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
			// A second entry adds the Language Code beside the Country Code in the infos window.
			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Language.Names.Code, ObjectPropertyType = typeof(Language), PropertyReferenceFrom = Names.Language_Id, PropertyReferenceTo = "Id", PropertyName = "Language" });


            return GetSubCode<Country_Language>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
