/*
 * Links one Item to one Family through a pair of ids, both required by MandatoryField. Each id has
 * a navigation property resolved through Bind, and assigning one through Set hands over a callback
 * that writes the id back. The record carries only Id and the two links, with no version or audit
 * fields, so CloneObject copies just those three values and GetSubCodes reports the Code of each
 * side.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Logistics
{
	public class Item_Family : BaseOM, IHasId
	{
		private Guid _item_Id;
		private Guid _family_Id;
		private Item _item;
		private Family _family;

		public class Names
		{
			public static string	Id				  { get { return "Id";                      } }	
			public static string	Item_Id			  { get { return "Item_Id";                 } }	
			public static string	Family_Id		  { get { return "Family_Id";               } }
			public static string	Item			  { get { return "Item";                    } }
			public static string	Family			  { get { return "Family";                  } }
		}


		public virtual Guid Item_Id
		{
			get { return _item_Id; }
			set 
			{
				SetProperty(ref _item_Id, Names.Item_Id, value); 
			}
		}

		public virtual Guid Family_Id
		{
			get { return _family_Id; }
			set 
			{
				SetProperty(ref _family_Id, Names.Family_Id, value); 
			}
		}


		/// <summary>
		/// Both ids are required Guids, labelled Item and Family.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>{
				   		new MandatoryField("Item_Id"   , typeof(Guid), "Item"),
				   		new MandatoryField("Family_Id"   , typeof(Guid), "Family"),
				};
			}
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Item", ColumnId = "Item_Id", PropertyType = "Item")]
		public Item Item
		{
			get { return Bind(ref _item, Item_Id); }
			set { Set(ref _item, value, p => Item_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Family", ColumnId = "Family_Id", PropertyType = "Family")]
		public Family Family
		{
			get { return Bind(ref _family, Family_Id); }
			set { Set(ref _family, value, p => Family_Id = p); }
		}


		/// <summary>
		/// The clone shares this record's Id. The cached _item and _family are not copied, so its
		/// references go through Bind again from the ids.
		/// </summary>
		public Item_Family CloneObject()
		{
			return new Item_Family {
				Id = Id,
				Item_Id = Item_Id,
				Family_Id = Family_Id,
			};
		}

		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> listsubcodesToReturn = new List<SubPropertyInfo>();

			SubPropertyInfo infoItem = new SubPropertyInfo();
			infoItem.FieldReturn = Item.Names.Code;
			infoItem.ObjectPropertyType = typeof(Item);
			infoItem.PropertyReferenceFrom = Item_Family.Names.Item_Id;
			infoItem.PropertyReferenceTo = "Id";
			infoItem.PropertyName = Names.Item;
			listsubcodesToReturn.Add(infoItem);

			SubPropertyInfo infoFamily = new SubPropertyInfo();
			infoFamily.FieldReturn = Family.Names.Code;
			infoFamily.ObjectPropertyType = typeof(Family);
			infoFamily.PropertyReferenceFrom = Item_Family.Names.Family_Id;
			infoFamily.PropertyReferenceTo = "Id";
			infoFamily.PropertyName = Names.Family;
			listsubcodesToReturn.Add(infoFamily);

			return GetSubCode<Item_Family>(Id, listsubcodesToReturn);
		}
	}
}
