/*
 * Statistic records per general ledger account. BaseGLAccountStatistic holds the account, folder
 * and last transaction header ids with read-only objects bound from them, plus a journal type and
 * an allocation count. GLAccountStatisticByThird adds a third-party id and the last header's date
 * and amount, while GLAccountStatistic adds nothing to the base. Each Names class repeats the keys
 * it needs, because the nested classes do not derive from one another.
 */
using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class GLAccountStatistic : BaseGLAccountStatistic
    {
        #region LogicalProperties
        #endregion

    }


    public class GLAccountStatisticByThird : BaseGLAccountStatistic
    {
 

        #region OneToMany 

	private Third _third;

	public virtual Guid Third_Id { get; set; }
	/// <summary>
	/// There is no setter, so Third can only be relinked by changing Third_Id, from which Bind
	/// resolves it.
	/// </summary>
	public virtual Third Third { get { return Bind(ref _third, Third_Id); } }

		#endregion 

		#region NoMapping
        /// <summary>
        /// These two values sit under NoMapping and have no backing navigation. Their Names keys
        /// are HeaderBookDate and HeaderAmount.
        /// </summary>
        public virtual DateTime LastHeaderBookDate { get; set; }
        public virtual decimal LastHeaderAmount { get; set; }
		#endregion 

		#region Names
	/// <summary>
	/// Repeats every base key because this Names is a new class, not derived from the base one. The
	/// keys for LastHeaderBookDate and LastHeaderAmount drop the Last prefix.
	/// </summary>
	public new class Names
	{
		public static string Id { get { return "Id"; } }
		public static string Version { get { return "Version"; } }
		public static string GLAccount_Id { get { return "GLAccount_Id"; } }
		public static string GLTransHeader_Id { get { return "GLTransHeader_Id"; } }
		public static string JournalType { get { return "JournalType"; } }
		public static string NumberOfAllocations { get { return "Allocations"; } }
		public static string Folder_Id { get { return "Folder_Id"; } }

		public static string Third_Id { get { return "Third_Id"; } }
		public static string LastHeaderBookDate { get { return "HeaderBookDate"; } }
		public static string LastHeaderAmount { get { return "HeaderAmount"; } }

	}
		#endregion
	}
    public class BaseGLAccountStatistic : BaseOM
    {
        #region OneToMany 

	private GLAccount _glAccount;
	private Folder _folder;
	private GLTransHeader _lastHeader;

	/// <summary>
	/// Id and Version are plain auto-properties here, not routed through SetProperty as in
	/// AccountGroup.
	/// </summary>
	public virtual Guid Id { get; set; }
	public virtual Guid GLAccount_Id { get; set; }
	public virtual Guid Folder_Id { get; set; }
	public virtual Guid GLTransHeader_Id { get; set; }

		public virtual int Version { get; set; }

		/// <summary>
		/// GLAccount, Folder and LastHeader have no setters and are resolved through Bind from the
		/// matching id properties, so setting an id is the only way to relink them.
		/// </summary>
		public virtual GLAccount GLAccount { get { return Bind(ref _glAccount, GLAccount_Id); } }

		public virtual Folder Folder { get { return Bind(ref _folder, Folder_Id); } }

	public virtual JournalType JournalType { get; set; }
		public virtual int NumberOfAllocations { get; set; }
		public virtual GLTransHeader LastHeader { get { return Bind(ref _lastHeader, GLTransHeader_Id); } }

		#endregion 

		#region Names
	public new class Names
	{
		public static string Id { get { return "Id"; } }
		public static string Version { get { return "Version"; } }
		public static string GLAccount_Id { get { return "GLAccount_Id"; } }
		public static string GLTransHeader_Id { get { return "GLTransHeader_Id"; } }
		public static string JournalType { get { return "JournalType"; } }
		/// <summary>
		/// The key for NumberOfAllocations is "Allocations", not the property name.
		/// </summary>
		public static string NumberOfAllocations { get { return "Allocations"; } }
		public static string Folder_Id { get { return "Folder_Id"; } }
	}
		#endregion
    }
}
