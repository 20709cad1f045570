namespace Obdalin.CYTELIO.OM.Global
{
	using System.Collections.Generic;
	using System;
    
	
	/// <summary>
	/// CustomAssembly_Folder
	/// </summary>
	public class CustomAssembly_Folder : BaseOM, IHasId, IObdalinGlobal
	 {
	 
	
		#region Properties
		/// <summary>
		/// CustomAssembly_Id
		/// </summary>
		private System.Guid _customAssembly_Id;

		/// <summary>
		/// CustomAssembly_Id
		/// </summary>
		public virtual System.Guid CustomAssembly_Id
		 {
			get
			{
				return this._customAssembly_Id;
			}
			set
			{
				SetProperty(ref _customAssembly_Id, Names.CustomAssembly_Id, value);
			}
		}

		/// <summary>
		/// Folder_Id
		/// </summary>
		private System.Guid _folder_Id;

		/// <summary>
		/// Folder_Id
		/// </summary>
		public virtual System.Guid Folder_Id
		 {
			get
			{
				// While a Folder object is attached, its Id takes precedence over the stored
				// _folder_Id, so the key follows the folder even if that folder's Id changes after
				// it was assigned.
				if (_folder != null) return _folder.Id;
				return this._folder_Id;
			}
			set
			{
				if (_folder != null && _folder.Id != value) _folder = null;
				SetProperty(ref _folder_Id, Names.Folder_Id, value);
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
				// Only CustomAssembly_Id is required; Folder_Id may stay empty.
				return new System.Collections.Generic.List<MandatoryField>()
				{
				
						new MandatoryField("CustomAssembly_Id", typeof(System.Guid), "CustomAssembly"),
				
				};
			}
		}
		
		 /// <summary>
        /// CustomAssembly
        /// </summary>
        private CustomAssembly _customAssembly;

        /// <summary>
        /// CustomAssembly
        /// </summary>
		[DbIgnore()]
		[MetaInfo(ColumnId = "CustomAssembly_Id", PropertyType = "CustomAssembly", PropertyName="CustomAssembly" )]
        public CustomAssembly CustomAssembly
        {
            get 
			{
                return Bind(ref _customAssembly, this.CustomAssembly_Id);
			}
            set 
			{
                Set(ref _customAssembly, value, p => this.CustomAssembly_Id = p);
			}
        }


	
		 /// <summary>
        /// Folder
        /// </summary>
        private Folder _folder;

        /// <summary>
        /// Folder
        /// </summary>
		[DbIgnore()]
		[ObdaLinSerializeIgnore()]
		[MetaInfo(ColumnId = "Folder_Id", PropertyType = "Folder", PropertyName="Folder" )]
        public Folder Folder
        {
            get 
			{
                // The binding reads Folder_Id, which returns the cached folder's Id once a folder
                // is loaded.
                return Bind(ref _folder, this.Folder_Id);
			}
            set 
			{
                Set(ref _folder, value, p => this.Folder_Id = p);
			}
        }

		#endregion Properties


		#region CloneObject

		/// <summary>
		/// Return a new clone instance of this object (fast !)
		/// </summary>
		/// <returns>The new cloned instance</returns>
		public CustomAssembly_Folder CloneObject()
		{
			var clone = new CustomAssembly_Folder();

			// Clone own properties
			clone.Id = this.Id;
			clone.CustomAssembly_Id = this.CustomAssembly_Id;
			// Reading Folder_Id here takes the attached folder's Id when one is present, so the
			// clone gets the current key.
			clone.Folder_Id = this.Folder_Id;			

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
			/// CustomAssembly_Id
			/// </summary>
			public static string CustomAssembly_Id { get { return "CustomAssembly_Id"; } }

        	/// <summary>
			/// Folder_Id
			/// </summary>
			public static string Folder_Id { get { return "Folder_Id"; } }

        	/// <summary>
			/// CustomAssembly
			/// </summary>
			public static string CustomAssembly { get { return "CustomAssembly"; } }

        	/// <summary>
			/// Folder
			/// </summary>
			public static string Folder { get { return "Folder"; } }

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

			listSubProperties.Add(new SubPropertyInfo() { FieldReturn = Obdalin.CYTELIO.OM.Global.Folder.Names.Code, ObjectPropertyType = typeof(Folder), PropertyReferenceFrom = Names.Folder_Id, PropertyReferenceTo = "Id", PropertyName = "Folder" });


            // The infos window shows the folder Code looked up through Folder_Id.
            return GetSubCode<CustomAssembly_Folder>(this.Id, listSubProperties);
        }

		#endregion For Sub Properties

	}
}
