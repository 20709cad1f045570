/*
 * Links a folder to a language with an integer order, giving one entry of a folder's ordered
 * language list for reporting. Ids are stored and the Folder and Language objects are resolved
 * lazily: Language through Bind, Folder first through the local folder and then through Bind.
 * Language_Id is the single mandatory field, and GetSubCodes resolves both the folder's and the
 * language's Code. The class has the same shape as the other folder–language link entities except
 * for its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obdalin.CYTELIO.OM
{
    [Serializable]
	public class Folder_LanguageReporting : BaseOM, IHasEvent, IHasId, IHasFolderId
	{
        #region Field

        /// <summary>
        /// Only the three value fields are persisted; _folder and _language cache resolved objects.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _language_Id;
        private int _order;
        private Folder _folder;
        private Language _language;

        #endregion
        #region Public Properties
        public virtual System.Guid Folder_Id
        {
            get
            {
                // Same rule as in the other entities: a held Folder's Id overrides the stored id.
                if (_folder == null)
                    return _folder_Id;
                return _folder.Id;
            }
            internal set
            {
                SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual System.Guid Language_Id
        {
            get
            {
                return _language_Id;
            }
            set
            {
                SetProperty<System.Guid>(ref _language_Id, Names.Language_Id, value);
            }
        }

        /// <summary>
        /// A plain int, so a new link has order 0 until one is set.
        /// </summary>
        public virtual int Order
        {
            get
            {
                return _order;
            }
            set
            {
                SetProperty<int>(ref _order, Names.Order, value);
            }
        }

		#region Mandatory Fields Functions

        /// <summary>
        /// Lists only Language_Id, typed Guid, with "Language" as the third argument; Folder_Id is
        /// not declared mandatory here.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> m = new List<MandatoryField>();

                m.Add(new MandatoryField("Language_Id", typeof(System.Guid), "Language"));

                return m;
            }
        }


		#endregion

		/// <summary>
		/// The local folder when Folder_Id is empty or names it, else bound from Folder_Id; excluded
		/// from the database and from serialization.
		/// </summary>
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public  Folder Folder
		{
			 get 
			{
                // Caches whatever GetLocalFolder returns for the raw _folder_Id; only a null
                // result reaches the Bind fallback.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
					return _folder ?? Bind(ref _folder, _folder_Id);
            }
			internal set
            {
                Set(ref _folder, value, (p) => Folder_Id = p, false);
            }
		}
		
		[DbIgnore]
		[MetaInfo(PropertyName="Language", ColumnId="Language_Id", PropertyType="Language")]
		public  Language Language
		{
			 get 
			{
                // Bind is given Language_Id, so the language is resolved from the id on read.
                return Bind(ref _language, Language_Id);
            }
			 set
            {
                Set(ref _language, value, (p) => Language_Id = p, false);
            }
		}

		#endregion
		#region Clone Functions

		/// <summary>
		/// Copies Id, both ids and Order but no cached objects, so the clone resolves Folder and
		/// Language again when first read.
		/// </summary>
		public Folder_LanguageReporting CloneObject()
		{
			Folder_LanguageReporting objOut = new Folder_LanguageReporting(); 
			objOut.Id = Id; 
			objOut.Folder_Id = Folder_Id;
			objOut.Language_Id = Language_Id;
			objOut.Order = Order;

			return objOut;
		}

		#endregion
		#region Sub Code Function

		/// <summary>
		/// Two lookups, each going from one of this entity's id columns to the referenced type's Id
		/// and returning that type's Code: Folder under "Folder" and Language under "Language".
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
		    List<SubPropertyInfo> lstInfo = new List<SubPropertyInfo>();

			lstInfo.Add(new SubPropertyInfo()
			{
				FieldReturn = Folder.Names.Code,
				ObjectPropertyType = typeof(Folder),
				PropertyReferenceFrom = Names.Folder_Id,
				PropertyReferenceTo = "Id",
				PropertyName = "Folder"
			});
			lstInfo.Add(new SubPropertyInfo()
			{
				FieldReturn = Language.Names.Code,
				ObjectPropertyType = typeof(Language),
				PropertyReferenceFrom = Names.Language_Id,
				PropertyReferenceTo = "Id",
				PropertyName = "Language"
			});

		    return GetSubCode<Folder_LanguageReporting>(Id, lstInfo);
		}

		#endregion

		#region Names Struct

        /// <summary>
        /// Key strings for SetProperty; Folder and Language name object properties that are not
        /// stored.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Language_Id { get { return "Language_Id"; } }
            public static string Order { get { return "Order"; } }
			public  static string Folder { get { return "Folder"; } }
			public  static string Language { get { return "Language"; } }
        }

		#endregion
    }
}
