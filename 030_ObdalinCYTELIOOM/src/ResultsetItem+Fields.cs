/*
 * Holds the private backing storage for ResultsetItem: audit and ownership values, a fixed bank of
 * numbered slots for each type, and two object fields for related records. The slots are ten bool,
 * ten nullable int, twenty-six nullable decimal, ten nullable DateTime, ten Guid, twenty string,
 * ten longstring and five note fields. Each field backs one property declared in the other parts
 * of the class. Writes reach the fields through SetProperty or Set rather than by direct
 * assignment.
 */
namespace Obdalin.CYTELIO.OM
{

	public partial class ResultsetItem
	{
		/// <summary>
		/// Backs Version; as a plain int it has no unset state and starts at 0 on a new item.
		/// </summary>
		private int _version;
		/// <summary>
		/// The bool slots are not nullable, so a new item reads false in all ten and an unset slot
		/// cannot be told apart from one set to false.
		/// </summary>
		private bool _bool0;
		private bool _bool1;
		private bool _bool2;
		private bool _bool3;
		private bool _bool4;
		private bool _bool5;
		private bool _bool6;
		private bool _bool7;
		private bool _bool8;
		private bool _bool9;
		/// <summary>
		/// Null here means no modification time has been set; _created follows the same rule.
		/// </summary>
		private System.Nullable<System.DateTime> _modified;
		/// <summary>
		/// As a non-nullable Guid this has no null state; an item whose modifier was never assigned
		/// simply holds the Guid default, and _createdBy behaves the same way.
		/// </summary>
		private System.Guid _modifiedBy;
		private System.Nullable<System.DateTime> _created;
		private System.Guid _createdBy;
		private string _itemType;
		/// <summary>
		/// The folder and resultset links are stored only as Guids here; the Folder and Resultset
		/// getters pass these ids to Bind to reach the related objects.
		/// </summary>
		private System.Guid _folder_Id;
		private System.Guid _resultset_Id;
		/// <summary>
		/// The int, decimal and DateTime slots are nullable, so unlike the bool slots they can tell
		/// an empty slot from a stored zero or minimum value.
		/// </summary>
		private System.Nullable<int> _int0;
		private System.Nullable<int> _int1;
		private System.Nullable<int> _int2;
		private System.Nullable<int> _int3;
		private System.Nullable<int> _int4;
		private System.Nullable<int> _int5;
		private System.Nullable<int> _int6;
		private System.Nullable<int> _int7;
		private System.Nullable<int> _int8;
		private System.Nullable<int> _int9;
		private System.Nullable<decimal> _decimal0;
		private System.Nullable<decimal> _decimal1;
		private System.Nullable<decimal> _decimal2;
		private System.Nullable<decimal> _decimal3;
		private System.Nullable<decimal> _decimal4;
		private System.Nullable<decimal> _decimal5;
		private System.Nullable<decimal> _decimal6;
		private System.Nullable<decimal> _decimal7;
		private System.Nullable<decimal> _decimal8;
		private System.Nullable<decimal> _decimal9;
		private System.Nullable<decimal> _decimal10;
		private System.Nullable<decimal> _decimal11;
		private System.Nullable<decimal> _decimal12;
		private System.Nullable<decimal> _decimal13;
		private System.Nullable<decimal> _decimal14;
		private System.Nullable<decimal> _decimal15;
		private System.Nullable<decimal> _decimal16;
		private System.Nullable<decimal> _decimal17;
		private System.Nullable<decimal> _decimal18;
		private System.Nullable<decimal> _decimal19;
		private System.Nullable<decimal> _decimal20;
		private System.Nullable<decimal> _decimal21;
		private System.Nullable<decimal> _decimal22;
		private System.Nullable<decimal> _decimal23;
		private System.Nullable<decimal> _decimal24;
		private System.Nullable<decimal> _decimal25;
		private System.Nullable<System.DateTime> _datetime0;
		private System.Nullable<System.DateTime> _datetime1;
		private System.Nullable<System.DateTime> _datetime2;
		private System.Nullable<System.DateTime> _datetime3;
		private System.Nullable<System.DateTime> _datetime4;
		private System.Nullable<System.DateTime> _datetime5;
		private System.Nullable<System.DateTime> _datetime6;
		private System.Nullable<System.DateTime> _datetime7;
		private System.Nullable<System.DateTime> _datetime8;
		private System.Nullable<System.DateTime> _datetime9;
		/// <summary>
		/// The ref slots hold bare Guids; no object field or getter in the class pairs them with a
		/// related object, unlike _resultset_Id and _folder_Id.
		/// </summary>
		private System.Guid _ref0;
		private System.Guid _ref1;
		private System.Guid _ref2;
		private System.Guid _ref3;
		private System.Guid _ref4;
		private System.Guid _ref5;
		private System.Guid _ref6;
		private System.Guid _ref7;
		private System.Guid _ref8;
		private System.Guid _ref9;
		private string _string0;
		private string _string1;
		private string _string2;
		private string _string3;
		private string _string4;
		private string _string5;
		private string _string6;
		private string _string7;
		private string _string8;
		private string _string9;
		private string _string10;
		private string _string11;
		private string _string12;
		private string _string13;
		private string _string14;
		private string _string15;
		private string _string16;
		private string _string17;
		private string _string18;
		private string _string19;
		private string _longstring0;
		private string _longstring1;
		private string _longstring2;
		private string _longstring3;
		private string _longstring4;
		private string _longstring5;
		private string _longstring6;
		private string _longstring7;
		private string _longstring8;
		private string _longstring9;
		private string _note0;
		private string _note1;
		private string _note2;
		private string _note3;
		private string _note4;
		/// <summary>
		/// These object fields are handed by reference to Bind and Set in the navigation
		/// properties, and they start null on a new item.
		/// </summary>
		private Resultset _resultset;
		private Folder _folder;
	}
}
