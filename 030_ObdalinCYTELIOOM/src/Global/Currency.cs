namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// Currency
	/// </summary>
	public class Currency : BaseOM, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// CodeISO
		/// </summary>
		private string _code;

		/// <summary>
		/// CodeISO
		/// </summary>
		[RealNameInDB(Name = "CodeISO")]
		public virtual string Code
		 {
			get
			{
				return this._code;
			}
			set
			{
				// Names.Code returns "CodeISO", the database column named by RealNameInDB, so
				// change tracking uses the column name, not the property name.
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
		/// NumberOfDecimals
		/// </summary>
		private System.Nullable<short> _numberOfDecimals;

		/// <summary>
		/// NumberOfDecimals
		/// </summary>
		public virtual System.Nullable<short> NumberOfDecimals
		 {
			get
			{
				return this._numberOfDecimals;
			}
			set
			{
				SetProperty(ref _numberOfDecimals, Names.NumberOfDecimals, value);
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
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
					new MandatoryField("Code", typeof(string), ""),
				
				};
			}
		}
		
	
        /// <summary>
        /// Countries
        /// </summary>
        private IList<Country> _countries;

        /// <summary>
        /// Countries
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Id", IsList = true, PropertyType = "Country", ReferenceColumn = "Currency_Id", PropertyName = "Countries" )]
        public virtual IList<Country> Countries
        {
            get 
			{
                // Countries uses no link table: it loads the Country rows whose Currency_Id equals
                // this Id.
                return this.BindList<Country>(ref this._countries, Country.Names.Currency_Id, Id, false, null, null);
			}
            set
			{
                this.SetList<IList<Country>>(ref this._countries, value);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public Currency CloneObject()
		{
			// Only Code, Name and NumberOfDecimals are copied; the Countries list loads again on
			// first access.
			var clone = new Currency();

			// Clone own properties
			clone.Id = this.Id;
			clone.Code = this.Code;
			clone.Name = this.Name;
			clone.NumberOfDecimals = this.NumberOfDecimals;			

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
			/// CodeISO
			/// </summary>
			public static string Code { get { return "CodeISO"; } }

        	/// <summary>
			/// Name
			/// </summary>
			public static string Name { get { return "Name"; } }

        	/// <summary>
			/// NumberOfDecimals
			/// </summary>
			public static string NumberOfDecimals { get { return "NumberOfDecimals"; } }

        	/// <summary>
			/// Countries
			/// </summary>
			public static string Countries { get { return "Countries"; } }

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
            // Currency lists no sub properties.
            return null;
        }

		#endregion For Sub Properties

	}
}
