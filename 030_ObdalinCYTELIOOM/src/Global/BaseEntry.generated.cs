using System;
using System.Collections.Generic;
using Obdalin;
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// <para><b> Base Entry </b></para>
	/// <para> File and Folder Information specify the location (folder) of a particular entry a companion class to <see cref="DirectoryEntry"/>.</para>
	/// </summary>
	/// <remarks>
	/// <b>Description (key, relationships, ...):</b>
	/// <para> FileEntry and FolderEntry are a mixture of the actual content of the file and FileEntry for the folders. Folders are used to organize files in a folder/tree structure. They are stored in DirectoryEntry
	/// class.</para>
	/// <para> Each folder belongs to an user, this don't mean that the folder is available only for this user, someone can get access to the files stored in this user folder.</para>
	/// <para> Folder can be nested, this allow to put subfolder into a parent folder, we can create tree structure of files and folders.</para>
	/// <para> Files can be attached into the folder.</para>
	/// <para> Usage(Description):</para>
	/// <para> See description for more details</para>
	/// </remarks>
	/// <seealso cref="DirectoryEntry"/>
	public abstract class BaseEntry : BaseOM, IHasId, IObdalinGlobal, IComponent
	{
		/// <summary>
		/// Discriminator between folders and files. Each subclass sets it in its constructor, for
		/// example DirectoryEntry sets "D". It is also a mandatory field.
		/// </summary>
		private string _iType;
		/// <summary>
		/// The reference ids are Guid, not Guid?, so an entry can never hold a null id, only a Guid
		/// value.
		/// </summary>
		private Guid _user_Id;
		private Guid _parent_Id;
		private Guid _licence_Id;
		private Guid _folder_Id;
		private string _name;
		private string _extension;
		private Nullable<Int64> _size;
		private FileEntryStorage _storage;
		private int _visibility;
		private Nullable<DateTime> _created;
		private Nullable<DateTime> _modified;
		private byte[] _thumbnail;
		private string _comment;
		private bool _isMain;
		private bool _isMetaData;
		private Nullable<int> _orderNumber;
		private bool _deleted;
		/// <summary>
		/// Cached related objects, each paired with one of the id fields above. The Bind and Set
		/// calls below keep each pair in step.
		/// </summary>
		private User _owner;
		private DirectoryEntry _parent;
		private Licence _licence;
		private Folder _folder;
		/// <summary>
		/// Gets or sets the E type for discriminating folders and files.
		/// </summary>
		/// <value>
		/// The type of the E.
		/// </value>
		public virtual string IType
		{
			get
			{
			return _iType;
			}
			set
			{
			SetProperty(ref _iType, Names.IType, value);
			}
		}
		/// <summary>
		/// Gets or sets the user unique identifier.
		/// </summary>
		/// <value>
		/// The user unique identifier.
		/// </value>
		public virtual Guid User_Id
		{
			get
			{
			return _user_Id;
			}
			set
			{
			SetProperty(ref _user_Id, Names.User_Id, value);
			}
		}
		/// <summary>
		/// Gets or sets the parent.
		/// </summary>
		/// <value>
		/// The parent.
		/// </value>
		public virtual Guid Parent_Id
		{
			get
			{
			return _parent_Id;
			}
			set
			{
			SetProperty(ref _parent_Id, Names.Parent_Id, value);
			}
		}
		/// <summary>
		/// Gets or sets the licence identifier.
		/// </summary>
		/// <value>
		/// The licence identifier.
		/// </value>
		public virtual Guid Licence_Id
		{
			get
			{
			return _licence_Id;
			}
			set
			{
			SetProperty(ref _licence_Id, Names.Licence_Id, value);
			}
		}
		/// <summary>
		/// Gets or sets the folder unique identifier.
		/// </summary>
		/// <value>
		/// The folder unique identifier.
		/// </value>
		public virtual Guid Folder_Id
		{
			get
			{
			// Once a Folder object is held, its Id wins over the stored _folder_Id. Setting
			// Folder_Id to another folder's id drops the held folder, so this getter returns
			// the new value.
			if (_folder == null) return _folder_Id;
			return _folder.Id;
			}
			set
			{
			SetProperty(ref _folder_Id, Names.Folder_Id, value);
			if (_folder != null && _folder.Id != value) _folder = null;
			}
		}
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public virtual string Name
		{
			get
			{
			return _name;
			}
			set
			{
			SetProperty(ref _name, Names.Name, value);
			}
		}
		/// <summary>
		/// Gets or sets the extension.
		/// </summary>
		/// <value>
		/// The extension.
		/// </value>
		public virtual string Extension
		{
			get
			{
			return _extension;
			}
			set
			{
			SetProperty(ref _extension, Names.Extension, value);
			}
		}
		/// <summary>
		/// Gets or sets the size.
		/// </summary>
		/// <value>
		/// The size.
		/// </value>
		public virtual Nullable<Int64> Size
		{
			get
			{
			return _size;
			}
			set
			{
			SetProperty(ref _size, Names.Size, value);
			}
		}
		/// <summary>
		/// Gets or sets the storage.
		/// </summary>
		/// <value>
		/// The storage.
		/// </value>
		public virtual FileEntryStorage Storage
		{
			get
			{
			return _storage;
			}
			set
			{
			SetProperty(ref _storage, Names.Storage, value);
			}
		}
		/// <summary>
		/// Gets or sets the visibility.
		/// </summary>
		/// <value>
		/// The visibility.
		/// </value>
		public virtual int Visibility
		{
			get
			{
			return _visibility;
			}
			set
			{
			SetProperty(ref _visibility, Names.Visibility, value);
			}
		}
		/// <summary>
		/// Gets or sets the created.
		/// </summary>
		/// <value>
		/// The created.
		/// </value>
		public virtual Nullable<DateTime> Created
		{
			get
			{
			return _created;
			}
			set
			{
			SetProperty(ref _created, Names.Created, value);
			}
		}
		/// <summary>
		/// Gets or sets the modified.
		/// </summary>
		/// <value>
		/// The modified.
		/// </value>
		public virtual Nullable<DateTime> Modified
		{
			get
			{
			return _modified;
			}
			set
			{
			SetProperty(ref _modified, Names.Modified, value);
			}
		}
		/// <summary>
		/// Gets or sets the thumbnail.
		/// </summary>
		/// <value>
		/// The thumbnail.
		/// </value>
		public virtual byte[] Thumbnail
		{
			get
			{
			return _thumbnail;
			}
			set
			{
			SetProperty(ref _thumbnail, Names.Thumbnail, value);
			}
		}
		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		/// <value>
		/// The comment.
		/// </value>
		public virtual string Comment
		{
			get
			{
			return _comment;
			}
			set
			{
			SetProperty(ref _comment, Names.Comment, value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is main.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is main; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsMain
		{
			get
			{
			return _isMain;
			}
			set
			{
			SetProperty(ref _isMain, Names.IsMain, value);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is meta data.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is meta data; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsMetaData
		{
			get
			{
			return _isMetaData;
			}
			set
			{
			SetProperty(ref _isMetaData, Names.IsMetaData, value);
			}
		}
		/// <summary>
		/// Gets or sets the order number.
		/// </summary>
		/// <value>
		/// The number of the order.
		/// </value>
		public virtual Nullable<int> OrderNumber
		{
			get
			{
			return _orderNumber;
			}
			set
			{
			SetProperty(ref _orderNumber, Names.OrderNumber, value);
			}
		}
		/// <summary>
		/// Gets a value indicating whether this <see cref="Obdalin.CYTELIO.OM.Global.BaseEntry" /> is deleted.
		/// </summary>
		/// <value>
		///   <c>true</c> if deleted; otherwise, <c>false</c>.
		/// </value>
		public virtual bool Deleted
		{
			get
			{
			return _deleted;
			}
			// Only code in this assembly can mark an entry deleted; outside callers can only read
			// the flag.
			internal set
			{
			SetProperty(ref _deleted, Names.Deleted, value);
			}
		}
		/// <summary>
		/// Owner of this entry.
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "Owner", ReferenceField = "User_Id")]
		[MetaInfo(PropertyName = "Owner", ColumnId = "User_Id", PropertyType = "User")]
		public User Owner
		{
			get
			{
			// Resolves the owner from User_Id. The setter passes a callback that writes the new
			// owner's id back into User_Id, so the object and the id move together.
			return Bind(ref _owner, User_Id, false, "Owner");
			}
			set
			{
			Set(ref _owner, value, p => User_Id = p, false, "Owner");
			}
		}
		/// <summary>
		/// Parent directory of this entry.
		/// </summary>
		[DbIgnore()]
		[ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "Parent_Id")]
		[MetaInfo(PropertyName = "Parent", ColumnId = "Parent_Id", PropertyType = "DirectoryEntry")]
		public DirectoryEntry Parent
		{
			get
			{
			// Parent_Id is also the column that DirectoryEntry.Children filters on. Changing it
			// moves this entry into another directory's child list.
			return Bind(ref _parent, Parent_Id, false, "Parent");
			}
			set
			{
			Set(ref _parent, value, p => Parent_Id = p, false, "Parent");
			}
		}
		/// <summary>
		/// Licence of this entry.
		/// </summary>
		[DbIgnore()]
		[MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = "Licence")]
		public Licence Licence
		{
			get
			{
			return Bind(ref _licence, Licence_Id, false, "Licence");
			}
			set
			{
			Set(ref _licence, value, p => Licence_Id = p, false, "Licence");
			}
		}
		/// <summary>
		/// Folder of this entry.
		/// </summary>
		[ObdaLinSerializeIgnore()]
		[DbIgnore()]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			get
			{
			// Uses the Folder_Id getter, which already prefers a loaded folder's Id over the
			// stored value.
			return Bind(ref _folder, Folder_Id, false, "Folder");
			}
			set
			{
			Set(ref _folder, value, p => Folder_Id = p, false, "Folder");
			}
		}
		public class Names
		{
			/// <summary>
			/// PK : Id (unique identifier)
			/// </summary>
			public static string Id
			{
				get
				{
				return "Id";
				}
			}
			/// <summary>
			/// Gets the E type for discriminating folders and files.
			/// </summary>
			/// <value>
			/// The type of the E.
			/// </value>
			public static string IType
			{
				get
				{
				return "IType";
				}
			}
			/// <summary>
			/// Gets the user unique identifier.
			/// </summary>
			/// <value>
			/// The user unique identifier.
			/// </value>
			public static string User_Id
			{
				get
				{
				return "User_Id";
				}
			}
			/// <summary>
			/// Gets the parent.
			/// </summary>
			/// <value>
			/// The parent.
			/// </value>
			public static string Parent_Id
			{
				get
				{
				return "Parent_Id";
				}
			}
			/// <summary>
			/// Gets the licence identifier.
			/// </summary>
			/// <value>
			/// The licence identifier.
			/// </value>
			public static string Licence_Id
			{
				get
				{
				return "Licence_Id";
				}
			}
			/// <summary>
			/// Gets the folder unique identifier.
			/// </summary>
			/// <value>
			/// The folder unique identifier.
			/// </value>
			public static string Folder_Id
			{
				get
				{
				return "Folder_Id";
				}
			}
			/// <summary>
			/// Gets the name.
			/// </summary>
			/// <value>
			/// The name.
			/// </value>
			public static string Name
			{
				get
				{
				return "Name";
				}
			}
			/// <summary>
			/// Gets the extension.
			/// </summary>
			/// <value>
			/// The extension.
			/// </value>
			public static string Extension
			{
				get
				{
				return "Extension";
				}
			}
			/// <summary>
			/// Gets the size.
			/// </summary>
			/// <value>
			/// The size.
			/// </value>
			public static string Size
			{
				get
				{
				return "Size";
				}
			}
			/// <summary>
			/// Gets the storage.
			/// </summary>
			/// <value>
			/// The storage.
			/// </value>
			public static string Storage
			{
				get
				{
				return "Storage";
				}
			}
			/// <summary>
			/// Gets the visibility.
			/// </summary>
			/// <value>
			/// The visibility.
			/// </value>
			public static string Visibility
			{
				get
				{
				return "Visibility";
				}
			}
			/// <summary>
			/// Gets the created.
			/// </summary>
			/// <value>
			/// The created.
			/// </value>
			public static string Created
			{
				get
				{
				return "Created";
				}
			}
			/// <summary>
			/// Gets the modified.
			/// </summary>
			/// <value>
			/// The modified.
			/// </value>
			public static string Modified
			{
				get
				{
				return "Modified";
				}
			}
			/// <summary>
			/// Gets the thumbnail.
			/// </summary>
			/// <value>
			/// The thumbnail.
			/// </value>
			public static string Thumbnail
			{
				get
				{
				return "Thumbnail";
				}
			}
			/// <summary>
			/// Gets the comment.
			/// </summary>
			/// <value>
			/// The comment.
			/// </value>
			public static string Comment
			{
				get
				{
				return "Comment";
				}
			}
			/// <summary>
			/// Gets is main.
			/// </summary>
			/// <value>
			/// <c>true</c> if this instance is main; otherwise, <c>false</c>.
			/// </value>
			public static string IsMain
			{
				get
				{
				return "IsMain";
				}
			}
			/// <summary>
			/// Gets metadata.
			/// </summary>
			/// <value>
			/// <c>true</c> if this instance is meta data; otherwise, <c>false</c>.
			/// </value>
			public static string IsMetaData
			{
				get
				{
				return "IsMetaData";
				}
			}
			/// <summary>
			/// Gets the order number.
			/// </summary>
			/// <value>
			/// The number of the order.
			/// </value>
			public static string OrderNumber
			{
				get
				{
				return "OrderNumber";
				}
			}
			/// <summary>
			/// Gets is deleted.
			/// </summary>
			/// <value>
			///   <c>true</c> if deleted; otherwise, <c>false</c>.
			/// </value>
			public static string Deleted
			{
				get
				{
				return "Deleted";
				}
			}
			public static string Owner
			{
				get
				{
				return "Owner";
				}
			}
			public static string Parent
			{
				get
				{
				return "Parent";
				}
			}
			public static string Licence
			{
				get
				{
				return "Licence";
				}
			}
			/// <summary>
			/// Folder Object
			/// </summary>
			public static string Folder
			{
				get
				{
				return "Folder";
				}
			}
		}
		/// <summary>Get the list of mandatory fields for this class, if the value of a mandatory field is empty upon save, the system will raise an exception.
		/// MetaInfo attribute is stored into the DB, this avoids using reflection to know this informations.</summary>
		[ObdaLinSerializeIgnore()]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				// IType and User_Id must be set before saving. User_Id is reported to the user
				// under the name "Owner".
				return new List<MandatoryField>()
				{
						new MandatoryField("IType", typeof(System.String), ""),
						new MandatoryField("User_Id", typeof(Guid), "Owner"),
				};
			}
		}
		/// <summary>
		/// Get the sub code for the field of this entity.
		/// </summary>
		/// <returns>Dictionary of FieldName , Value </returns>
		public override IDictionary<string, string> GetSubCodes()
		{
			// Licence and Folder are looked up here; Owner and Parent are not. Each lookup returns
			// the target's Code for the row whose Id equals the entry's matching id field.
			List<SubPropertyInfo> subProps = new List<SubPropertyInfo>();

			SubPropertyInfo sp;
			sp = new SubPropertyInfo();
			sp.FieldReturn = Obdalin.CYTELIO.OM.Global.Licence.Names.Code;
			sp.ObjectPropertyType = typeof(Licence);
			sp.PropertyReferenceFrom = Names.Licence_Id;
			sp.PropertyReferenceTo = "Id";
			sp.PropertyName = "Licence";
			subProps.Add(sp);
			sp = new SubPropertyInfo();
			sp.FieldReturn = Obdalin.CYTELIO.OM.Global.Folder.Names.Code;
			sp.ObjectPropertyType = typeof(Folder);
			sp.PropertyReferenceFrom = Names.Folder_Id;
			sp.PropertyReferenceTo = "Id";
			sp.PropertyName = "Folder";
			subProps.Add(sp);
			// The lookup is typed to FileEntry whatever subclass this instance is.
			return GetSubCode<FileEntry>(Id, subProps);
		}
	}
}
