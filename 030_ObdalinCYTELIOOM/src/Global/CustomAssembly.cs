namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// CustomAssembly
	/// </summary>
	public class CustomAssembly : BaseOM, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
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
		/// PartialName
		/// </summary>
		private string _partialName;

		/// <summary>
		/// PartialName
		/// </summary>
		public virtual string PartialName
		 {
			get
			{
				return this._partialName;
			}
			set
			{
				SetProperty(ref _partialName, Names.PartialName, value);
			}
		}

		/// <summary>
		/// XmlMappings
		/// </summary>
		private string _xmlMappings;

		/// <summary>
		/// XmlMappings
		/// </summary>
		public virtual string XmlMappings
		 {
			get
			{
				return this._xmlMappings;
			}
			set
			{
				SetProperty(ref _xmlMappings, Names.XmlMappings, value);
			}
		}

		/// <summary>
		/// Licence_Id
		/// </summary>
		private System.Guid _licence_Id;

		/// <summary>
		/// Licence_Id
		/// </summary>
		public virtual System.Guid Licence_Id
		 {
			get
			{
				return this._licence_Id;
			}
			set
			{
				SetProperty(ref _licence_Id, Names.Licence_Id, value);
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
				// Name and PartialName are required; Licence_Id is not in this list.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
					new MandatoryField("Name", typeof(string), ""),
				
					new MandatoryField("PartialName", typeof(string), ""),
				
				};
			}
		}
		
		 /// <summary>
        /// Licence
        /// </summary>
        private Licence _licence;

        /// <summary>
        /// Licence
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "Licence_Id", PropertyType = "Licence", PropertyName="Licence" )]
        public Licence Licence
        {
            get 
			{
                // Licence is resolved from Licence_Id and cached; only the id is persisted.
                return Bind(ref _licence, this.Licence_Id);
			}
            set 
			{
                Set(ref _licence, value, p => this.Licence_Id = p);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public CustomAssembly CloneObject()
		{
			// The clone copies the XML mapping text and the licence key along with the Id.
			var clone = new CustomAssembly();

			// Clone own properties
			clone.Id = this.Id;
			clone.Name = this.Name;
			clone.PartialName = this.PartialName;
			clone.XmlMappings = this.XmlMappings;
			clone.Licence_Id = this.Licence_Id;			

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
			/// Name
			/// </summary>
			public static string Name { get { return "Name"; } }

        	/// <summary>
			/// PartialName
			/// </summary>
			public static string PartialName { get { return "PartialName"; } }

        	/// <summary>
			/// XmlMappings
			/// </summary>
			public static string XmlMappings { get { return "XmlMappings"; } }

        	/// <summary>
			/// Licence_Id
			/// </summary>
			public static string Licence_Id { get { return "Licence_Id"; } }

        	/// <summary>
			/// Licence
			/// </summary>
			public static string Licence { get { return "Licence"; } }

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

			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code, ObjectPropertyType = typeof(Licence), PropertyReferenceFrom = Names.Licence_Id, PropertyReferenceTo = "Id", PropertyName = "Licence" });


            // The infos window shows the licence Code looked up through Licence_Id.
            return GetSubCode<CustomAssembly>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
