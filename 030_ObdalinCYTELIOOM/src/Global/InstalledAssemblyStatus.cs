/*
 * Defines an installed-assembly status record that carries audit fields, a status code, a
 * description and a foreign key to its installed assembly. Each scalar property keeps a private
 * backing field and passes its new value, together with its name from the nested Names class, to
 * the base SetProperty. The InstalledAssembly object property is tied to the InstalledAssembly_Id
 * key through the base Bind and Set helpers. CloneObject and GetSubCodes round out the members the
 * base class requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Obdalin.CYTELIO.OM.Global
{
	public class InstalledAssemblyStatus : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		/// <summary>
		/// Each string here matches its property's name, so setters and mappings share one
		/// spelling; InstalledAssembly is listed although it has no backing column of its own.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string InstalledAssembly_Id { get { return "InstalledAssembly_Id"; } }
			public static string Status { get { return "Status"; } }
			public static string Description { get { return "Description"; } }
			public static string Index { get { return "Index"; } }

			public static string InstalledAssembly { get { return "InstalledAssembly"; } }

		}

		private int _version;
		public virtual int Version
		{
			get
			{
				return _version;

			}
			set
			{
				SetProperty(ref _version, Names.Version, value);
			}
		}

		private DateTime? _modified;
		public virtual DateTime? Modified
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

		private Guid _modifiedBy;
		public virtual Guid ModifiedBy
		{
			get
			{
				return _modifiedBy;

			}
			set
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
			}
		}

		private DateTime? _created;
		public virtual DateTime? Created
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

		private Guid _createdBy;
		public virtual Guid CreatedBy
		{
			get
			{
				return _createdBy;

			}
			set
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value);
			}
		}

		private Guid _installedAssembly_Id;
		public virtual Guid InstalledAssembly_Id
		{
			get
			{
				return _installedAssembly_Id;

			}
			set
			{
				SetProperty(ref _installedAssembly_Id, Names.InstalledAssembly_Id, value);
			}
		}

		private int _status;
		public virtual int Status
		{
			get
			{
				return _status;

			}
			set
			{
				SetProperty(ref _status, Names.Status, value);
			}
		}

		private string _description;
		public virtual string Description
		{
			get
			{
				return _description;

			}
			set
			{
				SetProperty(ref _description, Names.Description, value);
			}
		}

		private int _index;

		// warning !! this property is not persisted to server, it must be used only as a return value for some methods in the service
		[DbIgnore]
		public virtual int Index
		{
			get
			{
				return _index;

			}
			set
			{
				SetProperty(ref _index, Names.Index, value);
			}
		}

		/// <summary>
		/// A new list is built on every read, so a caller that changes the returned list does not
		/// affect later reads. The first entry links the InstalledAssembly_Id key to the
		/// InstalledAssembly property, while Index has an empty related name.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField("InstalledAssembly_Id", typeof(Guid), "InstalledAssembly"),
					new MandatoryField("Index", typeof(int), ""),
				};
			}
		}

		/// <summary>
		/// Cached navigation object: the getter hands InstalledAssembly_Id to Bind, and the setter
		/// passes a callback that writes the new object's key into InstalledAssembly_Id, keeping
		/// the object and the key in step.
		/// </summary>
		private InstalledAssembly _installedAssembly;
		/// <summary>
		/// Gets or sets the installed assembly.
		/// </summary>
		/// <value>The installed assembly.</value>
		[DbIgnore()]
		[MetaInfo(PropertyName = "InstalledAssembly", ColumnId = "InstalledAssembly_Id", PropertyType = "InstalledAssembly")]
		public InstalledAssembly InstalledAssembly
		{
			get
			{
				return Bind(ref _installedAssembly, InstalledAssembly_Id, false, "InstalledAssembly");
			}
			set
			{
				Set(ref _installedAssembly, value, p => InstalledAssembly_Id = p, false, "InstalledAssembly");
			}
		}

		/// <summary>
		/// Copies Id and every scalar field, Index included, but not _installedAssembly, so the
		/// copy carries only the key and reaches the assembly object through its own getter.
		/// </summary>
		public InstalledAssemblyStatus CloneObject()
		{
			return new InstalledAssemblyStatus
			{
				//Inherited
				Id = this.Id,
				//own
				Version = this.Version,
				Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
				Created = this.Created,
                CreatedBy = this.CreatedBy,
				InstalledAssembly_Id = this.InstalledAssembly_Id,
				Status = this.Status,
				Description = this.Description,
                Index = this.Index,
			};
		}

		/// <summary>
		/// Returns null rather than an empty dictionary, so callers must handle null.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
	}
}
