/*
 * Holds one status entry for a debit note: the header key, a date, a DebitStatus value, a user
 * string and a comment, plus version and audit columns. Every setter routes through the base
 * SetProperty with a name from the nested Names class. The DebitNoteHeader property resolves the
 * header object from DebitNoteHeader_Id through Bind and writes back through Set. CloneObject
 * copies the scalar values, and MandatoryField lists the header key, Date and Status as required.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class DebitNoteStatus : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
	{
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		/// <summary>
		/// Key of the owning debit note header; the DebitNoteHeader property binds from it, and its
		/// setter writes it back through the lambda passed to Set.
		/// </summary>
		private Guid _debitNoteHeader_Id;
		private DateTime _date;
		private DebitStatus _status;
		/// <summary>
		/// Free text kept as a plain string, unlike the Guid audit columns ModifiedBy and
		/// CreatedBy.
		/// </summary>
		private string _user;
		private string _comment;

		/// <summary>
		/// Version of rows
		/// </summary>		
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
	
		/// <summary>
		/// Date of modification
		/// </summary>		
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
	
		/// <summary>
		/// Identifier of the user who modified the row
		/// </summary>		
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
	
		/// <summary>
		/// Date of creation
		/// </summary>		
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
	
		/// <summary>
		/// Identifier of the user who created the row
		/// </summary>		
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
	
		public virtual Guid DebitNoteHeader_Id 
		{
			get
			{
				return _debitNoteHeader_Id;
			}
			set
			{
				SetProperty(ref _debitNoteHeader_Id, Names.DebitNoteHeader_Id, value);
			}
		}
	
		public virtual DateTime Date 
		{
			get
			{
				return _date;
			}
			set
			{
				SetProperty(ref _date, Names.Date, value);
			}
		}
	
		public virtual DebitStatus Status 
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
	
		public virtual string User 
		{
			get
			{
				return _user;
			}
			set
			{
				SetProperty(ref _user, Names.User, value);
			}
		}
	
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
		/// Built anew on every read, so a caller can change the returned list without affecting
		/// later reads. The field names are string literals rather than Names members, so renaming
		/// a property means editing both places. The third argument names the related type for the
		/// header key and is empty for the plain Date and Status values.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get { return new System.Collections.Generic.List<MandatoryField>
               {
                              new MandatoryField("DebitNoteHeader_Id", typeof(Guid), "DebitNoteHeader"),
                              new MandatoryField("Date", typeof(DateTime), ""),
                              new MandatoryField("Status", typeof(DebitStatus), "")
                    }; }
		}

		#region Implementation of IBind

		private DebitNoteHeader _debitNoteHeader;		
		/// <summary>
		/// DebitNoteHeader object relative to DebitNoteHeader_Id.
		/// </summary>		
		[DbIgnore()]
		[MetaInfo(PropertyName = "DebitNoteHeader", ColumnId = "DebitNoteHeader_Id", PropertyType = "DebitNoteHeader")]
		public DebitNoteHeader DebitNoteHeader
		{
			get
			{				
				return Bind(ref _debitNoteHeader, DebitNoteHeader_Id, false, Names.DebitNoteHeader);
			}
			set
			{
				Set(ref _debitNoteHeader, value, (p) => DebitNoteHeader_Id = p, false, Names.DebitNoteHeader);
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Copies the Id and every scalar property through their setters, so each copied value
		/// passes through SetProperty. The cached _debitNoteHeader is not copied, so the clone has
		/// only the key to bind from.
		/// </summary>
		public DebitNoteStatus CloneObject()
		{
		    return new DebitNoteStatus
		    {
		        Id = Id,
		        Version = Version,
		        Modified = Modified,
		        ModifiedBy = ModifiedBy,
		        Created = Created,
		        CreatedBy = CreatedBy,
		        DebitNoteHeader_Id = DebitNoteHeader_Id,
		        Date = Date,
		        Status = Status,
		        User = User,
		        Comment = Comment
		    };
		}

		/// <summary>
		/// Returns null rather than an empty dictionary, so callers must check for null before
		/// reading sub codes.
		/// </summary>
		public override IDictionary<string,string>GetSubCodes()
		{
			return null;
		}
    	#endregion

		/// <summary>
		/// String constants equal to the property names, passed to SetProperty, Bind and Set so
		/// that every setter and binding refers to its member by one shared string.
		/// </summary>
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string DebitNoteHeader_Id { get { return "DebitNoteHeader_Id"; } }
			public static string Date { get { return "Date"; } }
			public static string Status { get { return "Status"; } }
			public static string User { get { return "User"; } }
			public static string Comment { get { return "Comment"; } }
			public static string DebitNoteHeader { get { return "DebitNoteHeader"; } }
		}
    }
}
