/*
 * Holds localized text for one parent record in one language. Parent_Guid and Language_Code
 * together form the composite key, and the remaining string slots carry the text. Each setter goes
 * through SetProperty with a key from Names, and the Folder property shares its cached _folder
 * with the Folder_Id getter. KeysValues, CompositeKey and IsValidKey all read the same two key
 * properties, so changing either one changes the identity all three report. CloneObject copies no
 * Id, only the fields including both keys, and GetSubCodes builds no folder lookup.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class LocData : BaseOM, ICompositeKey, IHasCode, IHasFolderId
	{
		#region Members
		private Guid _folder_Id;
		/// <summary>
		/// First half of the composite key; IsValidKey rejects Guid.Empty here.
		/// </summary>
		private Guid _parent_Guid;
		/// <summary>
		/// Second half of the composite key; IsValidKey accepts it only when it is exactly two
		/// characters long.
		/// </summary>
		private string _language_Code;
		private string _code;
		private string _name;
		/// <summary>
		/// Six short, four large and two big text slots follow. This class only stores, tracks and
		/// copies them and gives them no meaning of its own.
		/// </summary>
		private string _string0;
		private string _string1;
		private string _string2;
		private string _string3;
		private string _string4;
		private string _string5;
		private string _largestring0;
		private string _largestring1;
		private string _largestring2;
		private string _largestring3;
		private string _bigstring0;
		private string _bigstring1;
		#endregion

		#region Properties
		public virtual Guid Folder_Id
		{
			// A held Folder object overrides the stored _folder_Id, the same as in the other
			// entities.
			get { return _folder == null ? _folder_Id : _folder.Id; }
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual Guid Parent_Guid
		{
			get { return _parent_Guid; }
			set { SetProperty(ref _parent_Guid, Names.Parent_Guid, value); }
		}
		public virtual string Language_Code
		{
			get { return _language_Code; }
			set { SetProperty(ref _language_Code, Names.Language_Code, value); }
		}
		public virtual string Code
		{
			get { return _code; }
			set { SetProperty(ref _code, Names.Code, value); }
		}
		public virtual string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, Names.Name, value); }
		}
		public virtual string string0
		{
			get { return _string0; }
			set { SetProperty(ref _string0, Names.string0, value); }
		}
		public virtual string string1
		{
			get { return _string1; }
			set { SetProperty(ref _string1, Names.string1, value); }
		}
		public virtual string string2
		{
			get { return _string2; }
			set { SetProperty(ref _string2, Names.string2, value); }
		}
		public virtual string string3
		{
			get { return _string3; }
			set { SetProperty(ref _string3, Names.string3, value); }
		}
		public virtual string string4
		{
			get { return _string4; }
			set { SetProperty(ref _string4, Names.string4, value); }
		}
		public virtual string string5
		{
			get { return _string5; }
			set { SetProperty(ref _string5, Names.string5, value); }
		}
		public virtual string largestring0
		{
			get { return _largestring0; }
			set { SetProperty(ref _largestring0, Names.largestring0, value); }
		}
		public virtual string largestring1
		{
			get { return _largestring1; }
			set { SetProperty(ref _largestring1, Names.largestring1, value); }
		}
		public virtual string largestring2
		{
			get { return _largestring2; }
			set { SetProperty(ref _largestring2, Names.largestring2, value); }
		}
		public virtual string largestring3
		{
			get { return _largestring3; }
			set { SetProperty(ref _largestring3, Names.largestring3, value); }
		}
		public virtual string bigstring0
		{
			get { return _bigstring0; }
			set { SetProperty(ref _bigstring0, Names.bigstring0, value); }
		}
		public virtual string bigstring1
		{
			get { return _bigstring1; }
			set { SetProperty(ref _bigstring1, Names.bigstring1, value); }
		}
		#endregion



		public class Names
		{
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string Parent_Guid { get { return "Parent_Guid"; } }
			public static string Language_Code { get { return "Language_Code"; } }
			public static string Code { get { return "Code"; } }
			public static string Name { get { return "Name"; } }
			public static string string0 { get { return "string0"; } }
			public static string string1 { get { return "string1"; } }
			public static string string2 { get { return "string2"; } }
			public static string string3 { get { return "string3"; } }
			public static string string4 { get { return "string4"; } }
			public static string string5 { get { return "string5"; } }
			public static string largestring0 { get { return "largestring0"; } }
			public static string largestring1 { get { return "largestring1"; } }
			public static string largestring2 { get { return "largestring2"; } }
			public static string largestring3 { get { return "largestring3"; } }
			public static string bigstring0 { get { return "bigstring0"; } }
			public static string bigstring1 { get { return "bigstring1"; } }
			public static string Folder { get { return "Folder"; } }
		}

		#region Mandatory Field
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// The two key fields are the required ones. Only Parent_Guid repeats its own name
				// as the third argument, and the list is rebuilt on each read.
				return new List<MandatoryField>
				{
					new MandatoryField(Names.Parent_Guid, typeof(Guid), Names.Parent_Guid),
					new MandatoryField(Names.Language_Code, typeof(string), "")
				};
			}
		}
		#endregion

		#region Composite Key
		/// <summary>
		/// Pairs each key column name with its current value, Parent_Guid first and then
		/// Language_Code, in a new array on every read.
		/// </summary>
		public KeyValue[] KeysValues
		{
			get
			{
				return new KeyValue[]{
               new KeyValue(Names.Parent_Guid, Parent_Guid),
               new KeyValue(Names.Language_Code, Language_Code),
            };
			}
		}
		/// <summary>
		/// Joins the two keys as text. For example, Parent_Guid
		/// 00000000-0000-0000-0000-000000000001 with Language_Code "en" gives
		/// "00000000-0000-0000-0000-000000000001_en". A null Language_Code leaves the part after
		/// the underscore empty.
		/// </summary>
		public object CompositeKey
		{
			get { return $"{Parent_Guid}_{Language_Code}"; }
		}
		/// <summary>
		/// Examples: an empty Parent_Guid fails whatever the code is. A non-empty Parent_Guid
		/// passes with "en" and fails with "eng" or null. The null check comes before Length, so a
		/// null code cannot throw here.
		/// </summary>
		public bool IsValidKey
		{
			get
			{
				return Parent_Guid != System.Guid.Empty && Language_Code != null && Language_Code.Length == 2;
			}
		}
		#endregion

		#region Folder
		Folder _folder;
		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(OM.Folder))]
		public Folder Folder
		{
			// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
			get { if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id); return _folder ?? Bind(ref _folder, _folder_Id); }
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}
		#endregion

		/// <summary>
		/// Copies every field through its getter, so Folder_Id takes a held Folder's Id and the
		/// clone has the same CompositeKey. The cached _folder object itself is not copied.
		/// </summary>
		public LocData CloneObject()
		{
			return new LocData()
			{
				Folder_Id = Folder_Id,
				Parent_Guid = Parent_Guid,
				Language_Code = Language_Code,
				Code = Code,
				Name = Name,
				string0 = string0,
				string1 = string1,
				string2 = string2,
				string3 = string3,
				string4 = string4,
				string5 = string5,
				largestring0 = largestring0,
				largestring1 = largestring1,
				largestring2 = largestring2,
				largestring3 = largestring3,
				bigstring0 = bigstring0,
				bigstring1 = bigstring1,
			};
		}
		/// <summary>
		/// Returns null instead of a dictionary, so no sub-code lookup is described for this type.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}

	}
}
