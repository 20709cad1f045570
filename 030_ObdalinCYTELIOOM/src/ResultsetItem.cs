/*
 * Defines ResultsetItem as a BaseOM record with id, version, audit, folder and item-type values
 * plus a fixed bank of numbered slots of each type. Every property getter returns its backing
 * field as is. Every setter hands the field by reference to SetProperty together with the matching
 * key from Names, so all scalar writes share one path. MandatoryField declares ItemType and
 * Resultset_Id as the required entries. CloneObject builds a new item by assigning each scalar
 * property through those same setters, and the constructor only chains to the base constructor.
 */
namespace Obdalin.CYTELIO.OM
{

	public partial class ResultsetItem : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
	{
		/// <summary>
		/// Version goes through SetProperty like every other scalar, and it reads 0 on a new item
		/// until assigned.
		/// </summary>
		public virtual int Version
		{
			get => _version;
			set => SetProperty(ref _version, Names.Version, value);
		}

		/// <summary>
		/// bool0 through bool9 are non-nullable, so a caller cannot leave one empty: an unset slot
		/// reads false, the same as an explicit false.
		/// </summary>
		public virtual bool bool0
		{
			get => _bool0;
			set => SetProperty(ref _bool0, Names.bool0, value);
		}

		public virtual bool bool1
		{
			get => _bool1;
			set => SetProperty(ref _bool1, Names.bool1, value);
		}

		public virtual bool bool2
		{
			get => _bool2;
			set => SetProperty(ref _bool2, Names.bool2, value);
		}

		public virtual bool bool3
		{
			get => _bool3;
			set => SetProperty(ref _bool3, Names.bool3, value);
		}

		public virtual bool bool4
		{
			get => _bool4;
			set => SetProperty(ref _bool4, Names.bool4, value);
		}

		public virtual bool bool5
		{
			get => _bool5;
			set => SetProperty(ref _bool5, Names.bool5, value);
		}

		public virtual bool bool6
		{
			get => _bool6;
			set => SetProperty(ref _bool6, Names.bool6, value);
		}

		public virtual bool bool7
		{
			get => _bool7;
			set => SetProperty(ref _bool7, Names.bool7, value);
		}

		public virtual bool bool8
		{
			get => _bool8;
			set => SetProperty(ref _bool8, Names.bool8, value);
		}

		public virtual bool bool9
		{
			get => _bool9;
			set => SetProperty(ref _bool9, Names.bool9, value);
		}

		/// <summary>
		/// Modified and Created are nullable, and null means the time was never set; nothing in
		/// this class fills them in when other properties change.
		/// </summary>
		public virtual System.Nullable<System.DateTime> Modified
		{
			get => _modified;
			set => SetProperty(ref _modified, Names.Modified, value);
		}

		/// <summary>
		/// ModifiedBy and CreatedBy are non-nullable Guids, so they cannot hold null and read the
		/// Guid default until assigned.
		/// </summary>
		public virtual System.Guid ModifiedBy
		{
			get => _modifiedBy;
			set => SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
		}

		public virtual System.Nullable<System.DateTime> Created
		{
			get => _created;
			set => SetProperty(ref _created, Names.Created, value);
		}

		public virtual System.Guid CreatedBy
		{
			get => _createdBy;
			set => SetProperty(ref _createdBy, Names.CreatedBy, value);
		}

		/// <summary>
		/// ItemType is listed in MandatoryField with an empty related property, unlike
		/// Resultset_Id, which is tied to Resultset.
		/// </summary>
		public virtual string ItemType
		{
			get => _itemType;
			set => SetProperty(ref _itemType, Names.ItemType, value);
		}

		/// <summary>
		/// The int slots accept null, so null, 0 and any other number are distinct states; the
		/// nullable value is passed to SetProperty as given.
		/// </summary>
		public virtual System.Nullable<int> int0
		{
			get => _int0;
			set => SetProperty(ref _int0, Names.int0, value);
		}

		public virtual System.Nullable<int> int1
		{
			get => _int1;
			set => SetProperty(ref _int1, Names.int1, value);
		}

		public virtual System.Nullable<int> int2
		{
			get => _int2;
			set => SetProperty(ref _int2, Names.int2, value);
		}

		public virtual System.Nullable<int> int3
		{
			get => _int3;
			set => SetProperty(ref _int3, Names.int3, value);
		}

		public virtual System.Nullable<int> int4
		{
			get => _int4;
			set => SetProperty(ref _int4, Names.int4, value);
		}

		public virtual System.Nullable<int> int5
		{
			get => _int5;
			set => SetProperty(ref _int5, Names.int5, value);
		}

		public virtual System.Nullable<int> int6
		{
			get => _int6;
			set => SetProperty(ref _int6, Names.int6, value);
		}

		public virtual System.Nullable<int> int7
		{
			get => _int7;
			set => SetProperty(ref _int7, Names.int7, value);
		}

		public virtual System.Nullable<int> int8
		{
			get => _int8;
			set => SetProperty(ref _int8, Names.int8, value);
		}

		public virtual System.Nullable<int> int9
		{
			get => _int9;
			set => SetProperty(ref _int9, Names.int9, value);
		}

		/// <summary>
		/// There are twenty-six decimal slots, decimal0 through decimal25, more than for any other
		/// numbered type. Each holds a nullable decimal, so a value such as 0.10 keeps its scale
		/// when stored or cloned.
		/// </summary>
		public virtual System.Nullable<decimal> decimal0
		{
			get => _decimal0;
			set => SetProperty(ref _decimal0, Names.decimal0, value);
		}

		public virtual System.Nullable<decimal> decimal1
		{
			get => _decimal1;
			set => SetProperty(ref _decimal1, Names.decimal1, value);
		}

		public virtual System.Nullable<decimal> decimal2
		{
			get => _decimal2;
			set => SetProperty(ref _decimal2, Names.decimal2, value);
		}

		public virtual System.Nullable<decimal> decimal3
		{
			get => _decimal3;
			set => SetProperty(ref _decimal3, Names.decimal3, value);
		}

		public virtual System.Nullable<decimal> decimal4
		{
			get => _decimal4;
			set => SetProperty(ref _decimal4, Names.decimal4, value);
		}

		public virtual System.Nullable<decimal> decimal5
		{
			get => _decimal5;
			set => SetProperty(ref _decimal5, Names.decimal5, value);
		}

		public virtual System.Nullable<decimal> decimal6
		{
			get => _decimal6;
			set => SetProperty(ref _decimal6, Names.decimal6, value);
		}

		public virtual System.Nullable<decimal> decimal7
		{
			get => _decimal7;
			set => SetProperty(ref _decimal7, Names.decimal7, value);
		}

		public virtual System.Nullable<decimal> decimal8
		{
			get => _decimal8;
			set => SetProperty(ref _decimal8, Names.decimal8, value);
		}

		public virtual System.Nullable<decimal> decimal9
		{
			get => _decimal9;
			set => SetProperty(ref _decimal9, Names.decimal9, value);
		}

		public virtual System.Nullable<decimal> decimal10
		{
			get => _decimal10;
			set => SetProperty(ref _decimal10, Names.decimal10, value);
		}

		public virtual System.Nullable<decimal> decimal11
		{
			get => _decimal11;
			set => SetProperty(ref _decimal11, Names.decimal11, value);
		}

		public virtual System.Nullable<decimal> decimal12
		{
			get => _decimal12;
			set => SetProperty(ref _decimal12, Names.decimal12, value);
		}

		public virtual System.Nullable<decimal> decimal13
		{
			get => _decimal13;
			set => SetProperty(ref _decimal13, Names.decimal13, value);
		}

		public virtual System.Nullable<decimal> decimal14
		{
			get => _decimal14;
			set => SetProperty(ref _decimal14, Names.decimal14, value);
		}

		public virtual System.Nullable<decimal> decimal15
		{
			get => _decimal15;
			set => SetProperty(ref _decimal15, Names.decimal15, value);
		}

		public virtual System.Nullable<decimal> decimal16
		{
			get => _decimal16;
			set => SetProperty(ref _decimal16, Names.decimal16, value);
		}

		public virtual System.Nullable<decimal> decimal17
		{
			get => _decimal17;
			set => SetProperty(ref _decimal17, Names.decimal17, value);
		}

		public virtual System.Nullable<decimal> decimal18
		{
			get => _decimal18;
			set => SetProperty(ref _decimal18, Names.decimal18, value);
		}

		public virtual System.Nullable<decimal> decimal19
		{
			get => _decimal19;
			set => SetProperty(ref _decimal19, Names.decimal19, value);
		}

		public virtual System.Nullable<decimal> decimal20
		{
			get => _decimal20;
			set => SetProperty(ref _decimal20, Names.decimal20, value);
		}

		public virtual System.Nullable<decimal> decimal21
		{
			get => _decimal21;
			set => SetProperty(ref _decimal21, Names.decimal21, value);
		}

		public virtual System.Nullable<decimal> decimal22
		{
			get => _decimal22;
			set => SetProperty(ref _decimal22, Names.decimal22, value);
		}

		public virtual System.Nullable<decimal> decimal23
		{
			get => _decimal23;
			set => SetProperty(ref _decimal23, Names.decimal23, value);
		}

		public virtual System.Nullable<decimal> decimal24
		{
			get => _decimal24;
			set => SetProperty(ref _decimal24, Names.decimal24, value);
		}

		/// <summary>
		/// decimal25 is the last decimal slot. A new decimal slot needs a field, a Names entry, a
		/// property like this one and a line in CloneObject, or clones will drop its value.
		/// </summary>
		public virtual System.Nullable<decimal> decimal25
		{
			get => _decimal25;
			set => SetProperty(ref _decimal25, Names.decimal25, value);
		}

		/// <summary>
		/// The datetime slots take nullable DateTime values, and the property itself applies no
		/// conversion or rounding; the value reaches SetProperty exactly as the caller supplied it.
		/// </summary>
		public virtual System.Nullable<System.DateTime> datetime0
		{
			get => _datetime0;
			set => SetProperty(ref _datetime0, Names.datetime0, value);
		}

		public virtual System.Nullable<System.DateTime> datetime1
		{
			get => _datetime1;
			set => SetProperty(ref _datetime1, Names.datetime1, value);
		}

		public virtual System.Nullable<System.DateTime> datetime2
		{
			get => _datetime2;
			set => SetProperty(ref _datetime2, Names.datetime2, value);
		}

		public virtual System.Nullable<System.DateTime> datetime3
		{
			get => _datetime3;
			set => SetProperty(ref _datetime3, Names.datetime3, value);
		}

		public virtual System.Nullable<System.DateTime> datetime4
		{
			get => _datetime4;
			set => SetProperty(ref _datetime4, Names.datetime4, value);
		}

		public virtual System.Nullable<System.DateTime> datetime5
		{
			get => _datetime5;
			set => SetProperty(ref _datetime5, Names.datetime5, value);
		}

		public virtual System.Nullable<System.DateTime> datetime6
		{
			get => _datetime6;
			set => SetProperty(ref _datetime6, Names.datetime6, value);
		}

		public virtual System.Nullable<System.DateTime> datetime7
		{
			get => _datetime7;
			set => SetProperty(ref _datetime7, Names.datetime7, value);
		}

		public virtual System.Nullable<System.DateTime> datetime8
		{
			get => _datetime8;
			set => SetProperty(ref _datetime8, Names.datetime8, value);
		}

		public virtual System.Nullable<System.DateTime> datetime9
		{
			get => _datetime9;
			set => SetProperty(ref _datetime9, Names.datetime9, value);
		}

		/// <summary>
		/// The ref slots are bare Guids with no navigation property, unlike Resultset_Id and
		/// Folder_Id, so nothing in this class resolves them to an object; an unset slot reads the
		/// Guid default.
		/// </summary>
		public virtual System.Guid ref0
		{
			get => _ref0;
			set => SetProperty(ref _ref0, Names.ref0, value);
		}

		public virtual System.Guid ref1
		{
			get => _ref1;
			set => SetProperty(ref _ref1, Names.ref1, value);
		}

		public virtual System.Guid ref2
		{
			get => _ref2;
			set => SetProperty(ref _ref2, Names.ref2, value);
		}

		public virtual System.Guid ref3
		{
			get => _ref3;
			set => SetProperty(ref _ref3, Names.ref3, value);
		}

		public virtual System.Guid ref4
		{
			get => _ref4;
			set => SetProperty(ref _ref4, Names.ref4, value);
		}

		public virtual System.Guid ref5
		{
			get => _ref5;
			set => SetProperty(ref _ref5, Names.ref5, value);
		}

		public virtual System.Guid ref6
		{
			get => _ref6;
			set => SetProperty(ref _ref6, Names.ref6, value);
		}

		public virtual System.Guid ref7
		{
			get => _ref7;
			set => SetProperty(ref _ref7, Names.ref7, value);
		}

		public virtual System.Guid ref8
		{
			get => _ref8;
			set => SetProperty(ref _ref8, Names.ref8, value);
		}

		public virtual System.Guid ref9
		{
			get => _ref9;
			set => SetProperty(ref _ref9, Names.ref9, value);
		}

		/// <summary>
		/// string0 through string19 accept null, and a new item holds null in every string,
		/// longstring and note slot.
		/// </summary>
		public virtual string string0
		{
			get => _string0;
			set => SetProperty(ref _string0, Names.string0, value);
		}

		public virtual string string1
		{
			get => _string1;
			set => SetProperty(ref _string1, Names.string1, value);
		}

		public virtual string string2
		{
			get => _string2;
			set => SetProperty(ref _string2, Names.string2, value);
		}

		public virtual string string3
		{
			get => _string3;
			set => SetProperty(ref _string3, Names.string3, value);
		}

		public virtual string string4
		{
			get => _string4;
			set => SetProperty(ref _string4, Names.string4, value);
		}

		public virtual string string5
		{
			get => _string5;
			set => SetProperty(ref _string5, Names.string5, value);
		}

		public virtual string string6
		{
			get => _string6;
			set => SetProperty(ref _string6, Names.string6, value);
		}

		public virtual string string7
		{
			get => _string7;
			set => SetProperty(ref _string7, Names.string7, value);
		}

		public virtual string string8
		{
			get => _string8;
			set => SetProperty(ref _string8, Names.string8, value);
		}

		public virtual string string9
		{
			get => _string9;
			set => SetProperty(ref _string9, Names.string9, value);
		}

		public virtual string string10
		{
			get => _string10;
			set => SetProperty(ref _string10, Names.string10, value);
		}

		public virtual string string11
		{
			get => _string11;
			set => SetProperty(ref _string11, Names.string11, value);
		}

		public virtual string string12
		{
			get => _string12;
			set => SetProperty(ref _string12, Names.string12, value);
		}

		public virtual string string13
		{
			get => _string13;
			set => SetProperty(ref _string13, Names.string13, value);
		}

		public virtual string string14
		{
			get => _string14;
			set => SetProperty(ref _string14, Names.string14, value);
		}

		public virtual string string15
		{
			get => _string15;
			set => SetProperty(ref _string15, Names.string15, value);
		}

		public virtual string string16
		{
			get => _string16;
			set => SetProperty(ref _string16, Names.string16, value);
		}

		public virtual string string17
		{
			get => _string17;
			set => SetProperty(ref _string17, Names.string17, value);
		}

		public virtual string string18
		{
			get => _string18;
			set => SetProperty(ref _string18, Names.string18, value);
		}

		public virtual string string19
		{
			get => _string19;
			set => SetProperty(ref _string19, Names.string19, value);
		}

		/// <summary>
		/// The longstring slots have the same type as the string slots; in this class only their
		/// names and Names keys set them apart.
		/// </summary>
		public virtual string longstring0
		{
			get => _longstring0;
			set => SetProperty(ref _longstring0, Names.longstring0, value);
		}

		public virtual string longstring1
		{
			get => _longstring1;
			set => SetProperty(ref _longstring1, Names.longstring1, value);
		}

		public virtual string longstring2
		{
			get => _longstring2;
			set => SetProperty(ref _longstring2, Names.longstring2, value);
		}

		public virtual string longstring3
		{
			get => _longstring3;
			set => SetProperty(ref _longstring3, Names.longstring3, value);
		}

		public virtual string longstring4
		{
			get => _longstring4;
			set => SetProperty(ref _longstring4, Names.longstring4, value);
		}

		public virtual string longstring5
		{
			get => _longstring5;
			set => SetProperty(ref _longstring5, Names.longstring5, value);
		}

		public virtual string longstring6
		{
			get => _longstring6;
			set => SetProperty(ref _longstring6, Names.longstring6, value);
		}

		public virtual string longstring7
		{
			get => _longstring7;
			set => SetProperty(ref _longstring7, Names.longstring7, value);
		}

		public virtual string longstring8
		{
			get => _longstring8;
			set => SetProperty(ref _longstring8, Names.longstring8, value);
		}

		public virtual string longstring9
		{
			get => _longstring9;
			set => SetProperty(ref _longstring9, Names.longstring9, value);
		}

		/// <summary>
		/// The five note slots, note0 through note4, follow the same string pattern.
		/// </summary>
		public virtual string note0
		{
			get => _note0;
			set => SetProperty(ref _note0, Names.note0, value);
		}

		public virtual string note1
		{
			get => _note1;
			set => SetProperty(ref _note1, Names.note1, value);
		}

		public virtual string note2
		{
			get => _note2;
			set => SetProperty(ref _note2, Names.note2, value);
		}

		public virtual string note3
		{
			get => _note3;
			set => SetProperty(ref _note3, Names.note3, value);
		}

		/// <summary>
		/// note4 ends the string-typed slots; any slot added after it needs a field, a Names entry,
		/// a property and a CloneObject line, the same as every other slot.
		/// </summary>
		public virtual string note4
		{
			get => _note4;
			set => SetProperty(ref _note4, Names.note4, value);
		}

		/// <summary>
		/// The expression body builds a new list on every read, so adding to or removing from the
		/// returned list has no effect on the next read; to change the required fields, edit this
		/// initializer. Each entry names a property, its type and a related property. Here
		/// Resultset_Id is tied to Resultset, ItemType has none and is given string.Empty, and
		/// Folder_Id is not listed.
		/// </summary>
		[ObdaLinSerializeIgnore]
		public override System.Collections.Generic.List<MandatoryField> MandatoryField => new System.Collections.Generic.List<MandatoryField>()
		{
			new MandatoryField(nameof(ItemType), type: typeof(string), relatedProperty: string.Empty),
			new MandatoryField(nameof(Resultset_Id), type: typeof(System.Guid), relatedProperty: nameof(Resultset))
		};

		/// <summary>
		/// Copies Id, Version, the audit values, ItemType, both ids and every numbered slot into a
		/// new item through the property setters, so SetProperty runs once per assignment on the
		/// clone. The object fields _resultset and _folder are not copied, so the clone's Resultset
		/// and Folder getters call Bind with the copied ids instead. Because Id is copied too, the
		/// clone carries the same identity as the source. Folder_Id can be assigned here because
		/// the initializer runs inside the class.
		/// </summary>
		public ResultsetItem CloneObject()
		{
			// Assignments run in the written order: identity and audit values first, then the two
			// ids, then the slots grouped by type. String values are shared by reference, while
			// every other copied value is a value type and is copied outright.
			return new ResultsetItem()
			{
				Id = this.Id,
				Version = this.Version,
				Modified = this.Modified,
				ModifiedBy = this.ModifiedBy,
				Created = this.Created,
				CreatedBy = this.CreatedBy,
				ItemType = this.ItemType,
				Folder_Id = this.Folder_Id,
				Resultset_Id = this.Resultset_Id,
				string0 = this.string0,
				string1 = this.string1,
				string2 = this.string2,
				string3 = this.string3,
				string4 = this.string4,
				string5 = this.string5,
				string6 = this.string6,
				string7 = this.string7,
				string8 = this.string8,
				string9 = this.string9,
				string10 = this.string10,
				string11 = this.string11,
				string12 = this.string12,
				string13 = this.string13,
				string14 = this.string14,
				string15 = this.string15,
				string16 = this.string16,
				string17 = this.string17,
				string18 = this.string18,
				string19 = this.string19,
				longstring0 = this.longstring0,
				longstring1 = this.longstring1,
				longstring2 = this.longstring2,
				longstring3 = this.longstring3,
				longstring4 = this.longstring4,
				longstring5 = this.longstring5,
				longstring6 = this.longstring6,
				longstring7 = this.longstring7,
				longstring8 = this.longstring8,
				longstring9 = this.longstring9,
				note0 = this.note0,
				note1 = this.note1,
				note2 = this.note2,
				note3 = this.note3,
				note4 = this.note4,
				bool0 = this.bool0,
				bool1 = this.bool1,
				bool2 = this.bool2,
				bool3 = this.bool3,
				bool4 = this.bool4,
				bool5 = this.bool5,
				bool6 = this.bool6,
				bool7 = this.bool7,
				bool8 = this.bool8,
				bool9 = this.bool9,
				int0 = this.int0,
				int1 = this.int1,
				int2 = this.int2,
				int3 = this.int3,
				int4 = this.int4,
				int5 = this.int5,
				int6 = this.int6,
				int7 = this.int7,
				int8 = this.int8,
				int9 = this.int9,
				decimal0 = this.decimal0,
				decimal1 = this.decimal1,
				decimal2 = this.decimal2,
				decimal3 = this.decimal3,
				decimal4 = this.decimal4,
				decimal5 = this.decimal5,
				decimal6 = this.decimal6,
				decimal7 = this.decimal7,
				decimal8 = this.decimal8,
				decimal9 = this.decimal9,
				decimal10 = this.decimal10,
				decimal11 = this.decimal11,
				decimal12 = this.decimal12,
				decimal13 = this.decimal13,
				decimal14 = this.decimal14,
				decimal15 = this.decimal15,
				decimal16 = this.decimal16,
				decimal17 = this.decimal17,
				decimal18 = this.decimal18,
				decimal19 = this.decimal19,
				decimal20 = this.decimal20,
				decimal21 = this.decimal21,
				decimal22 = this.decimal22,
				decimal23 = this.decimal23,
				decimal24 = this.decimal24,
				decimal25 = this.decimal25,
				datetime0 = this.datetime0,
				datetime1 = this.datetime1,
				datetime2 = this.datetime2,
				datetime3 = this.datetime3,
				datetime4 = this.datetime4,
				datetime5 = this.datetime5,
				datetime6 = this.datetime6,
				datetime7 = this.datetime7,
				datetime8 = this.datetime8,
				datetime9 = this.datetime9,
				ref0 = this.ref0,
				ref1 = this.ref1,
				ref2 = this.ref2,
				ref3 = this.ref3,
				ref4 = this.ref4,
				ref5 = this.ref5,
				ref6 = this.ref6,
				ref7 = this.ref7,
				ref8 = this.ref8,
				ref9 = this.ref9
			};

		}

		/// <summary>
		/// Only chains to the BaseOM constructor, so every field starts at its type default: null
		/// strings and nullables, false bools, a zero Version and default Guids.
		/// </summary>
		public ResultsetItem() : base()
		{
		}
	}
}
