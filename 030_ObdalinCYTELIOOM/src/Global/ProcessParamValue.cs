/*
 * Stores one parameter row of a process as a Key/Value pair linked by Process_Id.
 * Process.ParamValues collects the rows whose Process_Id equals its Id into a dictionary from Key
 * to Value. Setters write through SetProperty using the strings in Names.
 */
namespace Obdalin.CYTELIO.OM.Global
{
	/// <summary>
	/// One key/value parameter handed to a process.
	/// </summary>
	public class ProcessParamValue : BaseOM, IHasId, IObdalinGlobal
	{
		#region Fields
		/// <summary>
		/// Unlike Process, this row carries no version or audit fields.
		/// </summary>
		private System.Guid _process_Id;
		private string _key;
		private string _value;
		#endregion

		#region Properties
		public virtual System.Guid Process_Id
		{
			get { return _process_Id; }
			set { SetProperty<System.Guid>(ref _process_Id, Names.Process_Id, value); }
		}
		public virtual string Key
		{
			get { return _key; }
			set { SetProperty<string>(ref _key, Names.Key, value); }
		}
		public virtual string Value
		{
			get { return _value; }
			set { SetProperty<string>(ref _value, Names.Value, value); }
		}
		#endregion

		#region Names
		public class Names
		{
			public static string Id { get { return "Id"; } }
			public static string Process_Id { get { return "Process_Id"; } }
			public static string Key { get { return "Key"; } }
			public static string Value { get { return "Value"; } }
		}
		#endregion
	}
}
