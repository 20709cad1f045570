/*
 * Type_Language associates a Type_Id with a Language_Id, both declared mandatory Guid columns. The
 * Language object property pairs with Language_Id through Bind and Set, CloneObject copies the two
 * ids and Id, and GetSubCodes asks GetSubCode for the language's Code through Language_Id. Type_Id
 * has no paired object property, so only the language can be reached as an object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public class Type_Language : BaseOM, IHasId
	{
		#region Names
		public class Names
		{
			#region Properties
			public static string Id { get { return "Id"; } }
			public static string Type_Id { get { return "Type_Id"; } }
			public static string Language_Id { get { return "Language_Id"; } }
			public static string Language { get { return "Language"; } }
			#endregion
		}
		#endregion

		#region Member Variables
		private Guid _type_Id;
		private Guid _language_Id;
	    private Language _language;
		#endregion

		#region Properties

		public virtual Guid Type_Id
		{
			get
			{
				return _type_Id;
			}
			set
			{
				SetProperty(ref _type_Id, Names.Type_Id, value);
			}
		}
		public virtual Guid Language_Id
		{
			get
			{
				return _language_Id;
			}
			set
			{
				SetProperty(ref _language_Id, Names.Language_Id, value);
			}
		}

		/// <summary>
		/// Both ids are mandatory; the third argument is "Type" and "Language" here, where Root and
		/// Third pass an empty string.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>
				{
					new MandatoryField("Type_Id", typeof(Guid),"Type"),
                    new MandatoryField("Language_Id", typeof(Guid),"Language"),
				};
			}
		}
	    #endregion

		#region Bind Object
	    /// <summary>
	    /// Bind gets the cached language and Language_Id; Set gets a callback that writes
	    /// Language_Id, so assigning a language updates the column.
	    /// </summary>
	    [DbIgnore]
	    [MetaInfo(PropertyName = "Language", ColumnId = "Language_Id", PropertyType = "Language")]
		public Language Language
	    {
			get
			{
		        return Bind(ref _language, Language_Id, false);
			}
		    set
			{
		        Set(ref _language, value, p => Language_Id = p, false);
		    }
	    }
	    #endregion

		#region Public
		public Type_Language CloneObject()
		{
			return new Type_Language
			{
				Id = this.Id,
				Type_Id = this.Type_Id,
				Language_Id = this.Language_Id,
			};
		}
		/// <summary>
		/// Builds a single SubPropertyInfo for the language and passes it with this Id to
		/// GetSubCode.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			var objectPropertiesInfo = new List<SubPropertyInfo>();

            SubPropertyInfo subObjectInfo = new SubPropertyInfo();
			// Language here names the type, since the Language property has the same name and
			// type, so Language.Names.Code is the type's nested key.
			subObjectInfo.FieldReturn = Language.Names.Code;
			subObjectInfo.ObjectPropertyType = typeof(Language);
			subObjectInfo.PropertyReferenceFrom = Names.Language_Id;
			subObjectInfo.PropertyReferenceTo = "Id";
			subObjectInfo.PropertyName = "Language";
			objectPropertiesInfo.Add(subObjectInfo);
            return GetSubCode(Id, objectPropertiesInfo);
		}
		#endregion

	}
}
