/*
 * One SQL command with its type, parameters and timeout, plus command lists before and after it;
 * IsExecuteScalar together with ScalarField marks a scalar read, and AutoIncrement carries the
 * counter settings.
 */
using System.Collections.Generic;
using System.Data;

namespace Obdalin.CYTELIO.DAL
{
    public interface IDbCommandPhase
    {
        string Command { get; set; }
        CommandType CommandType { get; set; }
        IList<IDbCommandPhase> BeforeCommands { get; set; }
        IList<IDbCommandPhase> AfterCommands { get; set; }
        IDictionary<string, object> Params { get; set; }
        IAutoIncrement AutoIncrement { get; set; }
        bool IsExecuteScalar { get; set; }
        string ScalarField { get; set; }
        int TimeOutSeconds { get; set; }
    }
}
