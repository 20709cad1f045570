using System.Collections.Generic;
using Obdalin;
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// <para><b> Directory Entry</b></para>
	/// <para>Base class for the relation between  Folders - Files.</para>
	/// </summary>
	/// <remarks>
	/// <b>Description (key, relationships, ...):</b>
	/// <para>Here we define the folder and filestructure that we already saw in the FolderEntry and FileEntry class.</para>
	/// <para> Usage(Description):</para>
	/// <para> See description for more details</para>
	/// </remarks>
	public class DirectoryEntry : BaseEntry
	{
		/// <summary>
		/// The discriminator written into IType by both constructors; it marks this entry as a
		/// directory.
		/// </summary>
		public const string EntryType = "D";
		private IList< BaseEntry> _children;
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryEntry"/> class.
		/// </summary>
		public DirectoryEntry()
		{
			IType = EntryType;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryEntry"/> class.
		/// </summary>
		/// <param name="state">The state.</param>
		internal DirectoryEntry(ResultState state = ResultState.None)
		{
			// Binding starts first, so setting IType happens under the given state. A bare new
			// DirectoryEntry() picks the public constructor, because C# prefers the overload
			// without optional parameters.
			BeginBinding(state);
			IType = EntryType;
		}
		/// <summary>
		/// Gets the children.
		/// </summary>
		/// <value>
		/// The children.
		/// </value>
		[DbIgnore()]
		[MetaInfo(PropertyName = "Children", IsList = true, PropertyType= "BaseEntry", ReferenceColumn= "Parent_Id", ColumnId= "Id")]
		public virtual IList< BaseEntry> Children
		{
			get
			{
			// Loads the entries whose Parent_Id equals this directory's Id.
			return BindList(ref _children, Names.Parent_Id, Id);
			}
			set
			{
			SetList(ref _children, value);
			}
		}
		public new class Names : BaseEntry.Names
		{
			public static string Children
			{
				get
				{
				return "Children";
				}
			}
		}
		/// <summary>
		/// Clone this object
		/// </summary>
		/// <return>Cloned object</return>
		public DirectoryEntry CloneObject()
		{
			// Folder_Id is read through its getter, so a loaded folder's Id is copied. Thumbnail
			// copies the array reference, so both objects share the same bytes. Children and the
			// related objects are not copied.
			return new DirectoryEntry()
			{
				Id = Id,
				IType = IType,
				User_Id = User_Id,
				Parent_Id = Parent_Id,
				Licence_Id = Licence_Id,
				Folder_Id = Folder_Id,
				Name = Name,
				Extension = Extension,
				Size = Size,
				Storage = Storage,
				Visibility = Visibility,
				Created = Created,
				Modified = Modified,
				Thumbnail = Thumbnail,
				Comment = Comment,
				IsMain = IsMain,
				IsMetaData = IsMetaData,
				OrderNumber = OrderNumber,
				Deleted = Deleted,
			};
		}
	}
}
