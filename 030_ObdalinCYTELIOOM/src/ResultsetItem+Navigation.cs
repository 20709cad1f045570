/*
 * Connects ResultsetItem to its resultset and folder and supplies the property-name keys its
 * setters use. Names returns each member's own identifier through nameof, and every SetProperty
 * call in the class passes one of these strings along with the backing field. Resultset and Folder
 * each pair an object field with a Guid id. The getter hands the id to Bind, and the setter gives
 * Set a delegate that writes a Guid into the id property, so the object and its id change through
 * one path. GetSubCodes reports no sub-codes.
 */
namespace Obdalin.CYTELIO.OM
{

	public partial class ResultsetItem
	{
		/// <summary>
		/// Inside Names, nameof resolves to the Names member itself, so each property returns its
		/// own identifier; for example, Names.string3 yields "string3". Renaming a member here
		/// changes the key the matching setter sends to SetProperty, so these names must stay equal
		/// to the ResultsetItem property names.
		/// </summary>
		public class Names
		{
			public static string Id => nameof(Id);
			public static string Version => nameof(Version);
			public static string Modified => nameof(Modified);
			public static string ModifiedBy => nameof(ModifiedBy);
			public static string Created => nameof(Created);
			public static string CreatedBy => nameof(CreatedBy);
			public static string ItemType => nameof(ItemType);
			public static string Folder_Id => nameof(Folder_Id);
			public static string Resultset_Id => nameof(Resultset_Id);
			public static string string0 => nameof(string0);
			public static string string1 => nameof(string1);
			public static string string2 => nameof(string2);
			public static string string3 => nameof(string3);
			public static string string4 => nameof(string4);
			public static string string5 => nameof(string5);
			public static string string6 => nameof(string6);
			public static string string7 => nameof(string7);
			public static string string8 => nameof(string8);
			public static string string9 => nameof(string9);
			public static string string10 => nameof(string10);
			public static string string11 => nameof(string11);
			public static string string12 => nameof(string12);
			public static string string13 => nameof(string13);
			public static string string14 => nameof(string14);
			public static string string15 => nameof(string15);
			public static string string16 => nameof(string16);
			public static string string17 => nameof(string17);
			public static string string18 => nameof(string18);
			public static string string19 => nameof(string19);
			public static string longstring0 => nameof(longstring0);
			public static string longstring1 => nameof(longstring1);
			public static string longstring2 => nameof(longstring2);
			public static string longstring3 => nameof(longstring3);
			public static string longstring4 => nameof(longstring4);
			public static string longstring5 => nameof(longstring5);
			public static string longstring6 => nameof(longstring6);
			public static string longstring7 => nameof(longstring7);
			public static string longstring8 => nameof(longstring8);
			public static string longstring9 => nameof(longstring9);
			public static string note0 => nameof(note0);
			public static string note1 => nameof(note1);
			public static string note2 => nameof(note2);
			public static string note3 => nameof(note3);
			public static string note4 => nameof(note4);
			public static string bool0 => nameof(bool0);
			public static string bool1 => nameof(bool1);
			public static string bool2 => nameof(bool2);
			public static string bool3 => nameof(bool3);
			public static string bool4 => nameof(bool4);
			public static string bool5 => nameof(bool5);
			public static string bool6 => nameof(bool6);
			public static string bool7 => nameof(bool7);
			public static string bool8 => nameof(bool8);
			public static string bool9 => nameof(bool9);
			public static string int0 => nameof(int0);
			public static string int1 => nameof(int1);
			public static string int2 => nameof(int2);
			public static string int3 => nameof(int3);
			public static string int4 => nameof(int4);
			public static string int5 => nameof(int5);
			public static string int6 => nameof(int6);
			public static string int7 => nameof(int7);
			public static string int8 => nameof(int8);
			public static string int9 => nameof(int9);
			public static string decimal0 => nameof(decimal0);
			public static string decimal1 => nameof(decimal1);
			public static string decimal2 => nameof(decimal2);
			public static string decimal3 => nameof(decimal3);
			public static string decimal4 => nameof(decimal4);
			public static string decimal5 => nameof(decimal5);
			public static string decimal6 => nameof(decimal6);
			public static string decimal7 => nameof(decimal7);
			public static string decimal8 => nameof(decimal8);
			public static string decimal9 => nameof(decimal9);
			public static string decimal10 => nameof(decimal10);
			public static string decimal11 => nameof(decimal11);
			public static string decimal12 => nameof(decimal12);
			public static string decimal13 => nameof(decimal13);
			public static string decimal14 => nameof(decimal14);
			public static string decimal15 => nameof(decimal15);
			public static string decimal16 => nameof(decimal16);
			public static string decimal17 => nameof(decimal17);
			public static string decimal18 => nameof(decimal18);
			public static string decimal19 => nameof(decimal19);
			public static string decimal20 => nameof(decimal20);
			public static string decimal21 => nameof(decimal21);
			public static string decimal22 => nameof(decimal22);
			public static string decimal23 => nameof(decimal23);
			public static string decimal24 => nameof(decimal24);
			public static string decimal25 => nameof(decimal25);
			public static string datetime0 => nameof(datetime0);
			public static string datetime1 => nameof(datetime1);
			public static string datetime2 => nameof(datetime2);
			public static string datetime3 => nameof(datetime3);
			public static string datetime4 => nameof(datetime4);
			public static string datetime5 => nameof(datetime5);
			public static string datetime6 => nameof(datetime6);
			public static string datetime7 => nameof(datetime7);
			public static string datetime8 => nameof(datetime8);
			public static string datetime9 => nameof(datetime9);
			public static string ref0 => nameof(ref0);
			public static string ref1 => nameof(ref1);
			public static string ref2 => nameof(ref2);
			public static string ref3 => nameof(ref3);
			public static string ref4 => nameof(ref4);
			public static string ref5 => nameof(ref5);
			public static string ref6 => nameof(ref6);
			public static string ref7 => nameof(ref7);
			public static string ref8 => nameof(ref8);
			public static string ref9 => nameof(ref9);
			/// <summary>
			/// Names.Resultset and Names.Folder give the navigation property names; no setter in
			/// the class passes them to SetProperty, because those two properties write through
			/// Set.
			/// </summary>
			public static string Resultset => nameof(Resultset);
			public static string Folder => nameof(Folder);

		}

		/// <summary>
		/// DbIgnore sits on the object property. MetaInfo names Resultset_Id as the column that
		/// carries the link and Resultset as the property's type.
		/// </summary>
		[DbIgnore, MetaInfo(PropertyName = nameof(Resultset), ColumnId = nameof(Resultset_Id), PropertyType = nameof(Resultset))]
		public Resultset Resultset
		{
			// Bind gets the backing field by reference together with the current Resultset_Id, so
			// what it returns depends on the id at the time of the call.
			get => this.Bind(ref _resultset, property: this.Resultset_Id);
			// Set receives the field, the new object and a delegate. The delegate is how Set
			// writes a Guid back into Resultset_Id, and it assigns through the public setter, so
			// the id change still goes through SetProperty.
			set => this.Set(ref _resultset, value, delegate(System.Guid p)
			{
				Resultset_Id = p;
			}
			);
		}

		[DbIgnore, MetaInfo(PropertyName = nameof(Folder), ColumnId = nameof(Folder_Id), PropertyType = nameof(Folder))]
		public Folder Folder
		{
			get => this.Bind(ref _folder, property: this.Folder_Id);
			// Follows the same pattern as Resultset, except that isParent:true is passed; of the
			// two navigation properties, only Folder sets it.
			set => this.Set(ref _folder, value, delegate(System.Guid p)
			{
				// This assignment compiles despite Folder_Id's internal setter because the
				// delegate is written inside the class.
				Folder_Id = p;
			},
			isParent:true);
		}

		public virtual System.Guid Folder_Id
		{
			get => _folder_Id;
			// The setter is internal, so code outside the assembly cannot assign Folder_Id
			// directly and reaches it only through the Folder setter's delegate. Resultset_Id, by
			// contrast, has a public setter.
			internal set => SetProperty(ref _folder_Id, Names.Folder_Id, value);
		}

		public virtual System.Guid Resultset_Id
		{
			get => _resultset_Id;
			set => SetProperty(ref _resultset_Id, Names.Resultset_Id, value);
		}

		/// <summary>
		/// Returns null rather than an empty dictionary, so any caller of this override must check
		/// for null before reading it.
		/// </summary>
		public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
		{
			return null;
		}
	}
}
