/*
 * Holds one tariff line for an item: the tariff and item it links, a quantity range, price
 * coefficients and margin, current, next and promotional prices, and an optional promotional free
 * item. Scalar values live in private fields, and every public setter passes its field, the
 * matching key from the nested Names class and the new value to SetProperty. The Folder, Tariff,
 * Item and PromoFreeItem objects are resolved through Bind from their id fields. Assigning one
 * through Set hands over a callback that writes the id into the matching *_Id property.
 * MandatoryField, GetMappings and GetSubCodes describe the record to shared BaseOM code: the
 * required ids, the Tariff relation with its cascade setting, and how the Code of each reference
 * is looked up.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Logistics
{
	/// <summary>
	/// Next to its pricing values the record carries a version counter, created and modified stamps
	/// with their user ids, and a folder id.
	/// </summary>
	public class ItemTariff : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId 
	{
		private int _version;
		private DateTime? _modified;
		private Guid _modifiedBy;
		private DateTime? _created;
		private Guid _createdBy;
		private Guid _folder_Id;
		private Guid _tariff_Id;
		private Guid _item_Id;
		/// <summary>
		/// Id of the promotional free item behind PromoFreeItem, kept apart from _item_Id, which
		/// backs Item.
		/// </summary>
		private Guid _item2_Id;
		private short _computedPriceMethod;
		private decimal? _quantityFrom;
		private decimal? _quantityTo;
		private decimal _priceCoef;
		private decimal _marginRate;
		private decimal? _price;
		private decimal? _retailPriceCoef;
		private decimal? _retailPrice;
		private DateTime? _nextDate;
		private decimal? _nextPrice;
		private decimal? _nextRetailPrice;
		private DateTime? _promoValidFrom;
		private DateTime? _promoValidTo;
		private decimal? _promoPrice;
		private decimal? _promoRetailPrice;
		private PromoType _promoType;
		private decimal? _promoFreeItemQuantity;
		private short _numberOfSaleQtyFromTo;
		/// <summary>
		/// Cached related objects, null until their navigation property fills or assigns them;
		/// while _folder is loaded, the Folder_Id getter reads its Id instead of _folder_Id.
		/// </summary>
		private Folder _folder;
		private Tariff _tariff;
		private Item _item;
		private Item _promoFreeItem;

		/// <summary>
		/// Returns a new list on each call with a single MapItem: the Tariff reference over the
		/// Tariff_Id column with Cascade.AllDeleteOrphan. Folder, Item and PromoFreeItem are not
		/// listed.
		/// </summary>
		internal override IList<MapItem> GetMappings()
		{
			var toReturn = new List<MapItem>();
			toReturn.Add(new MapItem("Tariff", typeof(Tariff), "Tariff_Id", Cascade.AllDeleteOrphan, false, false));
			return toReturn;
		}

		/// <summary>
		/// One string key per property, passed to SetProperty and used as property and column names
		/// in GetSubCodes. A renamed property needs its key renamed here too, because the compiler
		/// does not catch a mismatch between the string and the property.
		/// </summary>
		public class Names
		{
			public static string	Id				  { get { return "Id";                       } }	
			public static string	Version			  { get { return "Version";                  } }	
			public static string	Modified		  { get { return "Modified";                 } }	
			public static string	ModifiedBy		  { get { return "ModifiedBy";               } }	
			public static string	Created			  { get { return "Created";                  } }	
			public static string	CreatedBy		  { get { return "CreatedBy";                } }	
			public static string	Folder_Id		  { get { return "Folder_Id";                } }	
			public static string	Tariff_Id		  { get { return "Tariff_Id";                } }	
			public static string	Item_Id			  { get { return "Item_Id";                  } }	
			public static string	Item2_Id		  { get { return "Item2_Id";                 } }	
			public static string	ComputedPriceMethod { get { return "ComputedPriceMethod";      } }	
			public static string	QuantityFrom	  { get { return "QuantityFrom";             } }	
			public static string	QuantityTo		  { get { return "QuantityTo";               } }	
			public static string	PriceCoef		  { get { return "PriceCoef";                } }	
			public static string	MarginRate		  { get { return "MarginRate";               } }	
			public static string	Price			  { get { return "Price";                    } }	
			public static string	RetailPriceCoef	  { get { return "RetailPriceCoef";          } }	
			public static string	RetailPrice		  { get { return "RetailPrice";              } }	
			public static string	NextDate		  { get { return "NextDate";                 } }	
			public static string	NextPrice		  { get { return "NextPrice";                } }	
			public static string	NextRetailPrice	  { get { return "NextRetailPrice";          } }	
			public static string	PromoValidFrom	  { get { return "PromoValidFrom";           } }	
			public static string	PromoValidTo	  { get { return "PromoValidTo";             } }	
			public static string	PromoPrice		  { get { return "PromoPrice";               } }	
			public static string	PromoRetailPrice  { get { return "PromoRetailPrice";         } }	
			public static string	PromoType		  { get { return "PromoType";                } }	
			public static string	PromoFreeItemQuantity{ get { return "PromoFreeItemQuantity";      } }	
			public static string	NumberOfSaleQtyFromTo{ get { return "NumberOfSaleQtyFromTo";      } }
			public static string	Folder			  { get { return "Folder";                   } }
			public static string	Tariff			  { get { return "Tariff";                   } }
			public static string	Item			  { get { return "Item";                     } }
			public static string	PromoFreeItem	  { get { return "PromoFreeItem";            } }
		}


		/// <summary>
		/// Each scalar property below follows this shape. The getter returns the field, and the
		/// setter gives SetProperty the field by reference, its Names key and the value.
		/// </summary>
		public virtual int Version
		{
			get { return _version; }
			set 
			{
				SetProperty(ref _version, Names.Version, value); 
			}
		}

		public virtual DateTime? Modified
		{
			get { return _modified; }
			set 
			{
				SetProperty(ref _modified, Names.Modified, value); 
			}
		}

		public virtual Guid ModifiedBy
		{
			get { return _modifiedBy; }
			set 
			{
				SetProperty(ref _modifiedBy, Names.ModifiedBy, value); 
			}
		}

		public virtual DateTime? Created
		{
			get { return _created; }
			set 
			{
				SetProperty(ref _created, Names.Created, value); 
			}
		}

		public virtual Guid CreatedBy
		{
			get { return _createdBy; }
			set 
			{
				SetProperty(ref _createdBy, Names.CreatedBy, value); 
			}
		}

		/// <summary>
		/// The loaded Folder's Id takes precedence over the stored field. With _folder_Id = A and a
		/// loaded folder whose Id is B, this returns B. The internal setter targets _folder_Id,
		/// which the getter ignores while a folder is loaded.
		/// </summary>
		public virtual Guid Folder_Id
		{
			get { if (_folder == null) { return _folder_Id; } else { return _folder.Id; } }
			internal set 
			{
				SetProperty(ref _folder_Id, Names.Folder_Id, value); 
			}
		}

		public virtual Guid Tariff_Id
		{
			get { return _tariff_Id; }
			set 
			{
				SetProperty(ref _tariff_Id, Names.Tariff_Id, value); 
			}
		}

		public virtual Guid Item_Id
		{
			get { return _item_Id; }
			set 
			{
				SetProperty(ref _item_Id, Names.Item_Id, value); 
			}
		}

		public virtual Guid Item2_Id
		{
			get { return _item2_Id; }
			set 
			{
				SetProperty(ref _item2_Id, Names.Item2_Id, value); 
			}
		}

		public virtual short ComputedPriceMethod
		{
			get { return _computedPriceMethod; }
			set 
			{
				SetProperty(ref _computedPriceMethod, Names.ComputedPriceMethod, value); 
			}
		}

		public virtual decimal? QuantityFrom
		{
			get { return _quantityFrom; }
			set 
			{
				SetProperty(ref _quantityFrom, Names.QuantityFrom, value); 
			}
		}

		public virtual decimal? QuantityTo
		{
			get { return _quantityTo; }
			set 
			{
				SetProperty(ref _quantityTo, Names.QuantityTo, value); 
			}
		}

		public virtual decimal PriceCoef
		{
			get { return _priceCoef; }
			set 
			{
				SetProperty(ref _priceCoef, Names.PriceCoef, value); 
			}
		}

		public virtual decimal MarginRate
		{
			get { return _marginRate; }
			set 
			{
				SetProperty(ref _marginRate, Names.MarginRate, value); 
			}
		}

		public virtual decimal? Price
		{
			get { return _price; }
			set 
			{
				SetProperty(ref _price, Names.Price, value); 
			}
		}

		public virtual decimal? RetailPriceCoef
		{
			get { return _retailPriceCoef; }
			set 
			{
				SetProperty(ref _retailPriceCoef, Names.RetailPriceCoef, value); 
			}
		}

		public virtual decimal? RetailPrice
		{
			get { return _retailPrice; }
			set 
			{
				SetProperty(ref _retailPrice, Names.RetailPrice, value); 
			}
		}

		public virtual DateTime? NextDate
		{
			get { return _nextDate; }
			set 
			{
				SetProperty(ref _nextDate, Names.NextDate, value); 
			}
		}

		public virtual decimal? NextPrice
		{
			get { return _nextPrice; }
			set 
			{
				SetProperty(ref _nextPrice, Names.NextPrice, value); 
			}
		}

		public virtual decimal? NextRetailPrice
		{
			get { return _nextRetailPrice; }
			set 
			{
				SetProperty(ref _nextRetailPrice, Names.NextRetailPrice, value); 
			}
		}

		public virtual DateTime? PromoValidFrom
		{
			get { return _promoValidFrom; }
			set 
			{
				SetProperty(ref _promoValidFrom, Names.PromoValidFrom, value); 
			}
		}

		public virtual DateTime? PromoValidTo
		{
			get { return _promoValidTo; }
			set 
			{
				SetProperty(ref _promoValidTo, Names.PromoValidTo, value); 
			}
		}

		public virtual decimal? PromoPrice
		{
			get { return _promoPrice; }
			set 
			{
				SetProperty(ref _promoPrice, Names.PromoPrice, value); 
			}
		}

		public virtual decimal? PromoRetailPrice
		{
			get { return _promoRetailPrice; }
			set 
			{
				SetProperty(ref _promoRetailPrice, Names.PromoRetailPrice, value); 
			}
		}

		public virtual PromoType PromoType
		{
			get { return _promoType; }
			set 
			{
				SetProperty(ref _promoType, Names.PromoType, value); 
			}
		}

		public virtual decimal? PromoFreeItemQuantity
		{
			get { return _promoFreeItemQuantity; }
			set 
			{
				SetProperty(ref _promoFreeItemQuantity, Names.PromoFreeItemQuantity, value); 
			}
		}

		public virtual short NumberOfSaleQtyFromTo
		{
			get { return _numberOfSaleQtyFromTo; }
			set 
			{
				SetProperty(ref _numberOfSaleQtyFromTo, Names.NumberOfSaleQtyFromTo, value); 
			}
		}


		/// <summary>
		/// Rebuilt on every read. Tariff_Id and Item_Id are required Guids, labelled Tariff and
		/// Item. Item2_Id and Folder_Id are not listed, so PromoFreeItem and the folder are not
		/// among the required fields.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override List<MandatoryField> MandatoryField
		{
			get
			{
				return new List<MandatoryField>{
				   		new MandatoryField("Tariff_Id"   , typeof(Guid), "Tariff"),
				   		new MandatoryField("Item_Id"   , typeof(Guid), "Item"),
				};
			}
		}

		[ObdaLinSerializeIgnore]
		[DbIgnore]
		[MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
		public Folder Folder
		{
			
			// When GetLocalFolder returns a folder, it is kept in _folder, so later reads skip
			// both lookups and Folder_Id switches to that folder's Id. When it returns null, Bind
			// is tried with the raw _folder_Id field rather than the Folder_Id property.
			get {
				// The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
				if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
				return _folder ?? Bind(ref _folder, _folder_Id);
			}
			// Internal, like the Folder_Id setter. The callback given to Set writes the new id
			// through Folder_Id.
			internal set { Set(ref _folder, value, p => Folder_Id = p); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Tariff", ColumnId = "Tariff_Id", PropertyType = "Tariff")]
		public Tariff Tariff
		{
			// Unlike Item and PromoFreeItem, Bind and Set both receive an extra true argument
			// here. This is also the only reference that GetMappings lists.
			get { return Bind(ref _tariff, Tariff_Id, true); }
			set { Set(ref _tariff, value, p => Tariff_Id = p, true); }
		}

		[DbIgnore]
		[MetaInfo(PropertyName = "Item", ColumnId = "Item_Id", PropertyType = "Item")]
		public Item Item
		{
			get { return Bind(ref _item, Item_Id); }
			set { Set(ref _item, value, p => Item_Id = p); }
		}

		/// <summary>
		/// Backed by Item2_Id, not Item_Id. The serializer attribute names Item2_Id as its
		/// reference field.
		/// </summary>
		[ObdaLinSerializeCustomDisplay(Name = "PromoFreeItem", ReferenceField = "Item2_Id")]
		[DbIgnore]
		[MetaInfo(PropertyName = "PromoFreeItem", ColumnId = "Item2_Id", PropertyType = "Item")]
		public Item PromoFreeItem
		{
			get { return Bind(ref _promoFreeItem, Item2_Id); }
			set { Set(ref _promoFreeItem, value, p => Item2_Id = p); }
		}


		/// <summary>
		/// Copies Id and every scalar value, so the clone keeps the same identity and version. The
		/// cached _folder, _tariff, _item and _promoFreeItem are not copied, so the clone's
		/// references go through Bind again from the copied ids. Folder_Id is read through its
		/// getter, so a loaded folder's Id wins over the stored field. A new property must be added
		/// here by hand.
		/// </summary>
		public ItemTariff CloneObject()
		{
			return new ItemTariff {
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				Tariff_Id = Tariff_Id,
				Item_Id = Item_Id,
				Item2_Id = Item2_Id,
				ComputedPriceMethod = ComputedPriceMethod,
				QuantityFrom = QuantityFrom,
				QuantityTo = QuantityTo,
				PriceCoef = PriceCoef,
				MarginRate = MarginRate,
				Price = Price,
				RetailPriceCoef = RetailPriceCoef,
				RetailPrice = RetailPrice,
				NextDate = NextDate,
				NextPrice = NextPrice,
				NextRetailPrice = NextRetailPrice,
				PromoValidFrom = PromoValidFrom,
				PromoValidTo = PromoValidTo,
				PromoPrice = PromoPrice,
				PromoRetailPrice = PromoRetailPrice,
				PromoType = PromoType,
				PromoFreeItemQuantity = PromoFreeItemQuantity,
				NumberOfSaleQtyFromTo = NumberOfSaleQtyFromTo,
			};
		}

		/// <summary>
		/// Describes each reference for GetSubCode. FieldReturn is the Code of the target type,
		/// PropertyReferenceFrom the local id column, PropertyReferenceTo the target's Id, and
		/// PropertyName the navigation property. The dictionary built for this record's Id is
		/// returned as is.
		/// </summary>
		public override IDictionary<string, string> GetSubCodes()
		{
			List<SubPropertyInfo> listsubcodesToReturn = new List<SubPropertyInfo>();

			SubPropertyInfo infoFolder = new SubPropertyInfo();
			infoFolder.FieldReturn = Folder.Names.Code;
			infoFolder.ObjectPropertyType = typeof(Folder);
			infoFolder.PropertyReferenceFrom = ItemTariff.Names.Folder_Id;
			infoFolder.PropertyReferenceTo = "Id";
			infoFolder.PropertyName = Names.Folder;
			listsubcodesToReturn.Add(infoFolder);

			SubPropertyInfo infoTariff = new SubPropertyInfo();
			infoTariff.FieldReturn = Tariff.Names.Code;
			infoTariff.ObjectPropertyType = typeof(Tariff);
			infoTariff.PropertyReferenceFrom = ItemTariff.Names.Tariff_Id;
			infoTariff.PropertyReferenceTo = "Id";
			infoTariff.PropertyName = Names.Tariff;
			listsubcodesToReturn.Add(infoTariff);

			SubPropertyInfo infoItem = new SubPropertyInfo();
			infoItem.FieldReturn = Item.Names.Code;
			infoItem.ObjectPropertyType = typeof(Item);
			infoItem.PropertyReferenceFrom = ItemTariff.Names.Item_Id;
			infoItem.PropertyReferenceTo = "Id";
			infoItem.PropertyName = Names.Item;
			listsubcodesToReturn.Add(infoItem);

			// Targets the same Item type and Code field as the Item entry but joins through
			// Item2_Id, so both entries are needed, told apart by PropertyName.
			SubPropertyInfo infoPromoFreeItem = new SubPropertyInfo();
			infoPromoFreeItem.FieldReturn = Item.Names.Code;
			infoPromoFreeItem.ObjectPropertyType = typeof(Item);
			infoPromoFreeItem.PropertyReferenceFrom = ItemTariff.Names.Item2_Id;
			infoPromoFreeItem.PropertyReferenceTo = "Id";
			infoPromoFreeItem.PropertyName = Names.PromoFreeItem;
			listsubcodesToReturn.Add(infoPromoFreeItem);

			return GetSubCode<ItemTariff>(Id, listsubcodesToReturn);
		}
	}
}
