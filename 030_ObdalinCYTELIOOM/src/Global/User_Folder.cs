/*
 * Represents one link row between a user and a folder, storing both ids and binding the User and
 * Folder objects from them on demand. Folder_Id is kept in step with a bound Folder: reading it
 * prefers the bound folder's Id, and writing a different id drops the bound folder. MandatoryField
 * requires only User_Id, CloneObject copies the three ids, and GetSubCodes asks the base class for
 * the folder's code through Folder_Id.
 */
using System;
using System.Collections.Generic;
using Obdalin;

//-------------------------------------------------------------------------------
// This class is auto generated, it is not recommended to change it manually
//-------------------------------------------------------------------------------
namespace Obdalin.CYTELIO.OM.Global
{
    //-------------------------------------------------------------------------------
	// Class: User_Folder
    //-------------------------------------------------------------------------------
    public partial class User_Folder: BaseOM, IHasId, IObdalinGlobal //-- BaseOM
    {
        private Guid _user_Id;
        private Guid _folder_Id;

        public virtual Guid User_Id
         {
            get 
            { 
                return _user_Id; 
            }
            set 
            {
                this.SetProperty<Guid>(ref _user_Id, Names.User_Id, value);
            }
        }

        public virtual Guid Folder_Id
         {
            get 
            { 
                // A bound Folder's Id takes precedence over _folder_Id; the field is returned only
                // when no folder is bound.
                if (_folder==null)
                {
                    return _folder_Id;
                }
                 return _folder.Id; 
            }
            set 
            {
                // Writing an id that differs from the bound folder's Id discards that folder, so
                // the getter falls back to the field. For example, with a bound folder whose Id is
                // A, setting B makes _folder null, and the getter returns B.
                if (_folder != null && _folder.Id != value)
                {
                    _folder = null;
                }
                this.SetProperty<Guid>(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        private User _user;
        private Folder _folder;

        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string User_Id { get { return "User_Id"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string User { get { return "User"; } }
            public static string Folder { get { return "Folder"; } }
        }

        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Only User_Id is required, labelled with the User relation; Folder_Id is not
                // listed.
                return new List<MandatoryField>{
                    new MandatoryField("User_Id", typeof(Guid), "User")
                     };
            }
        }

        //-------------------------------------------------------------------------------
        /// <summary>
		/// User
		/// </summary>
        //-------------------------------------------------------------------------------
		[MetaInfo(PropertyName="User", ColumnId="User_Id", PropertyType="User"), DbIgnore]
		public User User
		{
		   get
		   {
		     return this.Bind(ref _user, User_Id, false);
		   }
		   set
		   {
		     this.Set(ref _user, value, p => User_Id = p);
		   }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// Folder
		/// </summary>
        //-------------------------------------------------------------------------------
        [ObdaLinSerializeIgnore]
		[MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder"), DbIgnore]
		public Folder Folder
		{
		   get
		   {
		     return this.Bind(ref _folder, Folder_Id, false);
		   }
		   set
		   {
		     this.Set(ref _folder, value, p => Folder_Id = p);
		   }
		}

        //-------------------------------------------------------------------------------
        /// <summary>
		/// CloneObject
		/// </summary>
        /// <returns>
        /// Copy of the user_folder data, without relations (other objects).
        /// </returns>
        //-------------------------------------------------------------------------------
         public User_Folder CloneObject()
         {
            User_Folder result;
            
            // Copies the three ids only. Folder_Id is read through its getter, so the clone gets a
            // bound folder's Id, and no relation object is carried over.
            result = new User_Folder
						{
                           
                           Id = this.Id,User_Id = this.User_Id,Folder_Id = this.Folder_Id

                       };

    
            return result;
         }

        public override IDictionary<string, string> GetSubCodes()
        {
             var subs= new List<SubPropertyInfo>();
             SubPropertyInfo newitem;
  
             // A single lookup: the Folder code, reached by matching Folder_Id to the folder's Id,
             // under the property name Folder.
             newitem = new SubPropertyInfo();
             newitem.FieldReturn = Obdalin.CYTELIO.OM.Global.Folder.Names.Code;
             newitem.ObjectPropertyType = typeof(Folder);
             newitem.PropertyReferenceFrom = User_Folder.Names.Folder_Id;
             newitem.PropertyReferenceTo = "Id";
             newitem.PropertyName = "Folder";
             subs.Add(newitem);

            return GetSubCode<User_Folder>(this.Id, subs);
        }

    }
}
