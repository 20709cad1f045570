/*
 * Records one user interaction: who acted (User and UserLogin), which form and button were
 * involved, a comment and a TimeStamp, plus a Version. It follows the shared entity pattern, with
 * setters keyed by Names and a Folder property whose cached object drives the Folder_Id getter. It
 * carries no Created or Modified audit fields. MandatoryField requires the user id, login and
 * timestamp, and GetSubCodes exposes the folder's Code for this record's Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
	public class Monitoring : BaseOM, IHasId, IVersionOM, IHasFolderId
	{
		#region Members
		private int _version;
		private Guid _folder_Id;
		private Guid _user;
		private string _userLogin;
		private string _formClass;
		private string _formTitle;
		private string _buttonClassClicked;
		private string _buttonTextClicked;
		private string _comment;
		/// <summary>
		/// Non-nullable, so an unset value is DateTime.MinValue rather than null, even though
		/// MandatoryField lists TimeStamp as required.
		/// </summary>
		private DateTime _timeStamp;
		#endregion

		#region Properties
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty(ref _version, Names.Version, value); }
		}
		public virtual Guid Folder_Id
		{
			// While _folder is set, its Id replaces the stored _folder_Id.
			get { return _folder == null ? _folder_Id : _folder.Id; }
			internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual Guid User
		{
			get { return _user; }
			set { SetProperty(ref _user, Names.User, value); }
		}
		public virtual string UserLogin
		{
			get { return _userLogin; }
			set { SetProperty(ref _userLogin, Names.UserLogin, value); }
		}
		public virtual string FormClass
		{
			get { return _formClass; }
			set { SetProperty(ref _formClass, Names.FormClass, value); }
		}
		public virtual string FormTitle
		{
			get { return _formTitle; }
			set { SetProperty(ref _formTitle, Names.FormTitle, value); }
		}
		public virtual string ButtonClassClicked
		{
			get { return _buttonClassClicked; }
			set { SetProperty(ref _buttonClassClicked, Names.ButtonClassClicked, value); }
		}
		public virtual string ButtonTextClicked
		{
			get { return _buttonTextClicked; }
			set { SetProperty(ref _buttonTextClicked, Names.ButtonTextClicked, value); }
		}
		public virtual string Comment
		{
			get { return _comment; }
			set { SetProperty(ref _comment, Names.Comment, value); }
		}
		public virtual DateTime TimeStamp
		{
			get { return _timeStamp; }
			set { SetProperty(ref _timeStamp, Names.TimeStamp, value); }
		}

		#endregion



		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string User { get { return "User"; } }
			public static string UserLogin { get { return "UserLogin"; } }
			public static string FormClass { get { return "FormClass"; } }
			public static string FormTitle { get { return "FormTitle"; } }
			public static string ButtonClassClicked { get { return "ButtonClassClicked"; } }
			public static string ButtonTextClicked { get { return "ButtonTextClicked"; } }
			public static string Comment { get { return "Comment"; } }
			public static string TimeStamp { get { return "TimeStamp"; } }
			public static string Folder { get { return "Folder"; } }
		}

		#region Mandatory Field
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// Three required fields, built into a new list on each read. Only User repeats its
				// own name as the third argument; the other two pass an empty string.
				return new List<MandatoryField>
				{
					new MandatoryField(Names.User, typeof(System.Guid), Names.User),
					new MandatoryField(Names.UserLogin, typeof(String), ""),
					new MandatoryField(Names.TimeStamp, typeof(DateTime), "")
				};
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
			// The callback routes the folder's id through the Folder_Id setter, so _folder_Id is
			// tracked by SetProperty too.
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}
		#endregion

		/// <summary>
		/// Copies Id as well, so the clone stands for the same stored record. Folder_Id is read
		/// through its getter, and the cached Folder object is not copied.
		/// </summary>
		public Monitoring CloneObject()
		{
			return new Monitoring()
			{
				Id = Id,
				Version = Version,
				Folder_Id = Folder_Id,
				User = User,
				UserLogin = UserLogin,
				FormClass = FormClass,
				FormTitle = FormTitle,
				ButtonClassClicked = ButtonClassClicked,
				ButtonTextClicked = ButtonTextClicked,
				Comment = Comment,
				TimeStamp = TimeStamp,
			};
		}

		/// <summary>
		/// Same single Folder link as the other entities: Folder_Id to Folder's Id, returning
		/// Folder's Code under the name Folder, resolved for this record's Id.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> lstSubTypes = new List<SubPropertyInfo>();
			SubPropertyInfo st_Folder = new SubPropertyInfo();
			st_Folder.FieldReturn = Folder.Names.Code;
			st_Folder.ObjectPropertyType = typeof(OM.Folder);
			st_Folder.PropertyReferenceFrom = Names.Folder_Id;
			st_Folder.PropertyReferenceTo = "Id";
			st_Folder.PropertyName = Names.Folder;
			lstSubTypes.Add(st_Folder);

			return GetSubCode<Monitoring>(Id, lstSubTypes);
		}
	}
}
