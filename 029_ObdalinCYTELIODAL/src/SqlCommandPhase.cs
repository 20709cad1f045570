/*
 * Carries one command with its type, parameters, timeout and scalar settings, plus nested phase
 * lists held in BeforeCommands and AfterCommands.
 */
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
	public class SqlCommandPhase : IDbCommandPhase
	{
		/// <summary>
		/// The two lists and the parameter dictionary start empty rather than null, so callers can
		/// add to them at once; AutoIncrement stays null.
		/// </summary>
		public SqlCommandPhase()
		{
			this.BeforeCommands = new List<IDbCommandPhase>();
			this.AfterCommands = new List<IDbCommandPhase>();
			this.Params = new Dictionary<string, object>();
		}
		public string Command { get; set; }
		public System.Data.CommandType CommandType { get; set; }
		public IList<IDbCommandPhase> BeforeCommands { get; set; }
		public IList<IDbCommandPhase> AfterCommands { get; set; }
		public IDictionary<string, object> Params { get; set; }
		public IAutoIncrement AutoIncrement { get; set; }
		public bool IsExecuteScalar { get; set; }

		public string ScalarField { get; set; }
		public int TimeOutSeconds { get; set; }
	}
}
