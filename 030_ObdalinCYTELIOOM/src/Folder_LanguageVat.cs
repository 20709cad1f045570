/*
 * Links a folder to a single language, with no order value, as a stored pair of ids. The Folder
 * object is taken from the local-folder lookup and otherwise from Bind, and Language is bound from
 * its id. Language_Id is the only mandatory field, and GetSubCodes resolves both linked Codes.
 * Unlike the reporting and third-language links, it does not implement IHasEvent.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    [Serializable]
	public class Folder_LanguageVat : BaseOM, IHasId, IHasFolderId
	{
        #region Field

        /// <summary>
        /// The two ids are the persisted data; _folder and _language are caches.
        /// </summary>
        private System.Guid _folder_Id;
        private System.Guid _language_Id;
        private Folder _folder;
        private Language _language;

        #endregion
        #region Public Properties
        public virtual System.Guid Folder_Id
        {
            get
            {
                if (_folder == null)
                    return _folder_Id;
                return _folder.Id;
            }
            // Writes only _folder_Id; a held Folder still overrides it on read.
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

		#region Mandatory Fields Functions

        /// <summary>
        /// Built anew per read; only Language_Id, typed Guid with "Language" as the third argument.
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

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
		public  Folder Folder
		{
			 get 
			{
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
					// Reached with a null cache only when GetLocalFolder found nothing for the id.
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
                // Bind resolves the language from Language_Id on read.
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
		/// Copies Id and both foreign ids; the clone resolves its objects again on first read.
		/// </summary>
		public Folder_LanguageVat CloneObject()
		{
			Folder_LanguageVat objOut = new Folder_LanguageVat(); 
			objOut.Id = Id; 
			objOut.Folder_Id = Folder_Id;
			objOut.Language_Id = Language_Id;

			return objOut;
		}

		#endregion
		#region Sub Code Function

		/// <summary>
		/// Two lookups, folder Code then language Code, each from an id column of this entity to
		/// the target's Id.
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

		    return GetSubCode<Folder_LanguageVat>(Id, lstInfo);
		}

		#endregion

		#region Names Struct

        /// <summary>
        /// Key strings used by the setters and lookups.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Language_Id { get { return "Language_Id"; } }
			public  static string Folder { get { return "Folder"; } }
			public  static string Language { get { return "Language"; } }
        }

		#endregion
    }
}
