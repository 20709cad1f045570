using System;
using System.Collections.Generic;
using Obdalin;

namespace Obdalin.CYTELIO.OM.Accounting
{
	/// <summary>
	/// Class Representing a GLAccount_BookYear in ObdaLin.
	/// </summary>
	public class GLAccount_BookYear : BaseOM, IHasId
	{
		#region .NET Privates
		/// <summary>
		/// Both keys are mandatory, so a link row always names one book year and one account.
		/// </summary>
		private System.Guid _bookYear_Id;
		private System.Guid _gLAccount_Id;
		#endregion
	
		#region .NET Properties
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: BookYear_Id<para/>
		/// Description: EXERCICE
		/// </summary>
        public virtual System.Guid BookYear_Id
		{
			get { return _bookYear_Id; }
			set { SetProperty<System.Guid>(ref _bookYear_Id, Names.BookYear_Id, value); }
		}
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: GLAccount_Id<para/>
		/// Description: COMPTE GENERAL
		/// </summary>
        public virtual System.Guid GLAccount_Id
		{
			get { return _gLAccount_Id; }
			set { SetProperty<System.Guid>(ref _gLAccount_Id, Names.GLAccount_Id, value); }
		}
		#endregion 

		#region CLS Extensions

        /// <summary>
        /// List all fields that should not be nullable, and their type.
        /// Mainly used in the Obdalin.Data project by the SqlServerDataProvider.
        /// To build the appropriate insert queries.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
					    new MandatoryField("BookYear_Id",typeof(System.Guid),"BookYear"),
					    new MandatoryField("GLAccount_Id",typeof(System.Guid),"GLAccount")
                };
            }
        }

		#endregion

		#region CLS ManyToOne Relations Maps

		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: BookYear_Id<para/>
		/// Description: L&#x27;exercice<para/>
		/// </summary>
		[DbIgnore]
		[MetaInfo(PropertyName = "BookYear", ColumnId = "BookYear_Id",PropertyType = "Period")]
        public Period BookYear
		{
			// The BookYear property is typed as Period, and Bind loads it by BookYear_Id on first
			// read.
			get { return Bind(ref _bookYear, BookYear_Id); }
            set { Set(ref _bookYear, value, (p) => { BookYear_Id = p; }); }
		}
		private Period _bookYear;
		/// <summary>
		/// Property that maps to the MS SQL Database<para/>
		/// Field name: GLAccount_Id<para/>
		/// Description: Le compte général<para/>
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id",PropertyType = "GLAccount")]
        public GLAccount GLAccount
		{
			get { return Bind(ref _gLAccount, GLAccount_Id); }
            // Assigning an account also sets GLAccount_Id through the callback.
            set { Set(ref _gLAccount, value, (p) => { GLAccount_Id = p; }); }
		}
		private GLAccount _gLAccount;
		#endregion

		#region Special Methods

		/// <summary>
		/// Clone this object, return a new instance with the same data
		/// </summary>
		public GLAccount_BookYear CloneObject()
		{
			// The link has no version or audit columns, so only Id and the two keys are copied.
			return new GLAccount_BookYear 
			{
			
				 Id=this.Id,
				 BookYear_Id=this.BookYear_Id,
				 GLAccount_Id=this.GLAccount_Id
				
			};
		}

		/// <summary>
		/// Only the account code is resolved here; the book year key gets no code entry.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            System.Collections.Generic.List<SubPropertyInfo> myMappings = new System.Collections.Generic.List<SubPropertyInfo>();
            
				{
					SubPropertyInfo info = new SubPropertyInfo();
					// The code field comes from BaseGLAccount.Names, since GLAccount itself
					// defines no Names class.
					info.FieldReturn = Obdalin.CYTELIO.OM.Accounting.BaseGLAccount.Names.Code;
					info.ObjectPropertyType = typeof(GLAccount);
					info.PropertyReferenceFrom = Names.GLAccount_Id;
					info.PropertyReferenceTo = "Id";
					info.PropertyName = "GLAccount";
					myMappings.Add(info);
				}						
			    
			return this.GetSubCode<GLAccount_BookYear>(this.Id,myMappings);
        }

		/// <summary>
		/// Constructor
		/// </summary>
		public GLAccount_BookYear()
		{
		}
		#endregion

		#region Names Subclass
		/// <summary>
		/// Names class, to use with our dyn. query building system
		/// </summary>
		public class Names
		{
			/// <summary>
			/// Returns: Id, Field name: [Id]
			/// </summary>
			public static string Id { get { return "Id"; } }
			/// <summary>
			/// Returns: BookYear_Id, Field name: [BookYear_Id]
			/// </summary>
			public static string BookYear_Id { get { return "BookYear_Id"; } }
			/// <summary>
			/// Returns: GLAccount_Id, Field name: [GLAccount_Id]
			/// </summary>
			public static string GLAccount_Id { get { return "GLAccount_Id"; } }
			/// <summary>
			/// Gets the The Bookyear info
			/// </summary>
			public static string BookYear { get { return "BookYear"; } }
			/// <summary>
			/// Gets the General account info
			/// </summary>
			public static string GLAccount { get { return "GLAccount"; } }
		}
		#endregion
	}
}
