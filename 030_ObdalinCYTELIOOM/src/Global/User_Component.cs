/*
 * Links one user to one component by pairing their two keys, with no version or audit columns and
 * no cached related objects. Setters go through SetProperty with Names strings, and both keys are
 * required. CloneObject copies the inherited Id together with the two keys.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
	public class User_Component : BaseOM, IHasId, IObdalinGlobal
	{
		private Guid _user_Id;
		private Guid _component_Id;
		
	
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
	
		public virtual Guid Component_Id 
		{
			get
			{
				return _component_Id;
			}
			set
			{
				SetProperty(ref _component_Id, Names.Component_Id, value);
			}
		}
	

		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField
		{
			get { return new System.Collections.Generic.List<MandatoryField>
               {
                              new MandatoryField("User_Id", typeof(Guid), "User"),
                              new MandatoryField("Component_Id", typeof(Guid), "Component")
                    }; }
		}

		#region Methods

		public User_Component CloneObject()
		{
			return new User_Component { Id = Id,User_Id =  User_Id,Component_Id =  Component_Id};
		}

		/// <summary>
		/// Returns null, so callers must handle a null result instead of an empty dictionary.
		/// </summary>
		public override IDictionary<string,string>GetSubCodes()
		{
			return null;
		}
    	#endregion

		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string User_Id { get { return "User_Id"; } }
			public static string Component_Id { get { return "Component_Id"; } }
		}
    }
}
