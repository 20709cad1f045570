/*
 * Holds a print layout entry for a journal: its audit and folder values, the Guid of its journal,
 * ordering, a description and file names, counts, two enum settings, decimal places, compression,
 * a layout type number and permission flags. Each value lives in a private field behind a virtual
 * property. The setter passes the field by ref, the matching key from the nested Names class and
 * the new value to SetProperty, which comes from BaseOM. Names keys are strings equal to the
 * property names, so renaming one without the other breaks the link between them.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Print layout of a logistics journal.
	/// </summary>
	public class JournalLogLayout : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		#region Fields
		private int _version;
		private System.Nullable<System.DateTime> _modified;
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private System.Guid _folder_Id;
		/// <summary>
		/// JournalLog_Id links the layout to one journal and reads Guid.Empty until set; nothing
		/// here makes it unique, so several layouts may carry the same value.
		/// </summary>
		private System.Guid _journalLog_Id;
		/// <summary>
		/// Order and Count are plain ints that start at 0; no setter limits their range, so a
		/// negative value is stored as given.
		/// </summary>
		private int _order;
		/// <summary>
		/// The four string values start as null, not as an empty string, and the setters pass null
		/// straight on to SetProperty.
		/// </summary>
		private string _description;
		private string _file;
		private int _count;
		/// <summary>
		/// Level and ArchiveType are enums declared outside this class; when unset, each holds the
		/// value 0, whether or not the enum names a member for it.
		/// </summary>
		private JournalLogLayoutLevel _level;
		/// <summary>
		/// These are nullable, so null can mean the setting is not given, kept apart from 0;
		/// RowNumberCount and VATNumberOfDecimals both start null.
		/// </summary>
		private System.Nullable<int> _rowNumberCount;
		private System.Nullable<int> _vATNumberOfDecimals;
		private JournalLogArchiveType _archiveType;
		private string _logoFilename;
		private string _backgroundFilename;
		private string _previewFilename;
		/// <summary>
		/// The three permission flags start false. Nothing here ties IsLogoAllowed to LogoFilename
		/// or IsBackgroundAllowed to BackgroundFilename, so a filename may be stored while its flag
		/// is false.
		/// </summary>
		private bool _isLogoAllowed;
		private bool _isBackgroundAllowed;
		private bool _isCustomizable;
		/// <summary>
		/// Compression and LayoutType are plain ints with no range check here, so whatever the
		/// caller sets is passed on.
		/// </summary>
		private int _compression;
		private bool _isCommodity;
		private int _layoutType;
		#endregion

		#region Properties
		public virtual int Version
		{
			get { return _version; }
			set { SetProperty<int>(ref _version, Names.Version, value); }
		}
		public virtual System.Nullable<System.DateTime> Modified
		{
			get { return _modified; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _modified, Names.Modified, value); }
		}
		public virtual System.Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set { SetProperty<System.Guid>(ref _modifiedBy, Names.ModifiedBy, value); }
		}
		public virtual System.Nullable<System.DateTime> Created
		{
			get { return _created; }
			set { SetProperty<System.Nullable<System.DateTime>>(ref _created, Names.Created, value); }
		}
		public virtual System.Guid CreatedBy
		{
			get { return _createdBy; }
			set { SetProperty<System.Guid>(ref _createdBy, Names.CreatedBy, value); }
		}
		public virtual System.Guid Folder_Id
		{
			get { return _folder_Id; }
			set { SetProperty<System.Guid>(ref _folder_Id, Names.Folder_Id, value); }
		}
		public virtual System.Guid JournalLog_Id
		{
			get { return _journalLog_Id; }
			set { SetProperty<System.Guid>(ref _journalLog_Id, Names.JournalLog_Id, value); }
		}
		public virtual int Order
		{
			get { return _order; }
			set { SetProperty<int>(ref _order, Names.Order, value); }
		}
		public virtual string Description
		{
			get { return _description; }
			set { SetProperty<string>(ref _description, Names.Description, value); }
		}
		public virtual string File
		{
			get { return _file; }
			set { SetProperty<string>(ref _file, Names.File, value); }
		}
		public virtual int Count
		{
			get { return _count; }
			set { SetProperty<int>(ref _count, Names.Count, value); }
		}
		public virtual JournalLogLayoutLevel Level
		{
			get { return _level; }
			set { SetProperty<JournalLogLayoutLevel>(ref _level, Names.Level, value); }
		}
		public virtual System.Nullable<int> RowNumberCount
		{
			get { return _rowNumberCount; }
			set { SetProperty<System.Nullable<int>>(ref _rowNumberCount, Names.RowNumberCount, value); }
		}
		public virtual System.Nullable<int> VATNumberOfDecimals
		{
			get { return _vATNumberOfDecimals; }
			set { SetProperty<System.Nullable<int>>(ref _vATNumberOfDecimals, Names.VATNumberOfDecimals, value); }
		}
		public virtual JournalLogArchiveType ArchiveType
		{
			get { return _archiveType; }
			set { SetProperty<JournalLogArchiveType>(ref _archiveType, Names.ArchiveType, value); }
		}
		public virtual string LogoFilename
		{
			get { return _logoFilename; }
			set { SetProperty<string>(ref _logoFilename, Names.LogoFilename, value); }
		}
		public virtual string BackgroundFilename
		{
			get { return _backgroundFilename; }
			set { SetProperty<string>(ref _backgroundFilename, Names.BackgroundFilename, value); }
		}
		public virtual string PreviewFilename
		{
			get { return _previewFilename; }
			set { SetProperty<string>(ref _previewFilename, Names.PreviewFilename, value); }
		}
		public virtual bool IsLogoAllowed
		{
			get { return _isLogoAllowed; }
			set { SetProperty<bool>(ref _isLogoAllowed, Names.IsLogoAllowed, value); }
		}
		public virtual bool IsBackgroundAllowed
		{
			get { return _isBackgroundAllowed; }
			set { SetProperty<bool>(ref _isBackgroundAllowed, Names.IsBackgroundAllowed, value); }
		}
		public virtual bool IsCustomizable
		{
			get { return _isCustomizable; }
			set { SetProperty<bool>(ref _isCustomizable, Names.IsCustomizable, value); }
		}
		public virtual int Compression
		{
			get { return _compression; }
			set { SetProperty<int>(ref _compression, Names.Compression, value); }
		}
		public virtual bool IsCommodity
		{
			get { return _isCommodity; }
			set { SetProperty<bool>(ref _isCommodity, Names.IsCommodity, value); }
		}
		public virtual int LayoutType
		{
			get { return _layoutType; }
			set { SetProperty<int>(ref _layoutType, Names.LayoutType, value); }
		}
		#endregion

		#region Names
		/// <summary>
		/// Names.Id is the only key without a field in this class; every other key is the exact
		/// property name, which SetProperty receives with each change.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Folder_Id { get { return "Folder_Id"; } }
			public static string JournalLog_Id { get { return "JournalLog_Id"; } }
			public static string Order { get { return "Order"; } }
			public static string Description { get { return "Description"; } }
			public static string File { get { return "File"; } }
			public static string Count { get { return "Count"; } }
			public static string Level { get { return "Level"; } }
			public static string RowNumberCount { get { return "RowNumberCount"; } }
			public static string VATNumberOfDecimals { get { return "VATNumberOfDecimals"; } }
			public static string ArchiveType { get { return "ArchiveType"; } }
			public static string LogoFilename { get { return "LogoFilename"; } }
			public static string BackgroundFilename { get { return "BackgroundFilename"; } }
			public static string PreviewFilename { get { return "PreviewFilename"; } }
			public static string IsLogoAllowed { get { return "IsLogoAllowed"; } }
			public static string IsBackgroundAllowed { get { return "IsBackgroundAllowed"; } }
			public static string IsCustomizable { get { return "IsCustomizable"; } }
			public static string Compression { get { return "Compression"; } }
			public static string IsCommodity { get { return "IsCommodity"; } }
			public static string LayoutType { get { return "LayoutType"; } }
		}
		#endregion
	}
}
