/*
 * Maps a Language row to a Language object for the base DAO, copying its Id, TS, codes and names
 * between BeginBinding and EndBinding.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
	/// <summary>
	/// The DAO Class for Mapping Table 'Language'
	/// </summary>
	public class LanguageDAO:BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Language>
    {
        protected override Obdalin.CYTELIO.OM.Global.Language GetObject(DataRow row, ResultState state)
        {
            // A null row goes to the base GetObject together with the state.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Language newObj = new Obdalin.CYTELIO.OM.Global.Language();
            newObj.BeginBinding(state);

            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Language.Names.Id]);
            // TS is read with ToByteArray, the only byte-array column in these mappings. Languages
            // have no Version or audit columns.
            newObj.TS = DbConverter.ToByteArray(row[Obdalin.CYTELIO.OM.Global.Language.Names.TS]);
            newObj.Code = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Language.Names.Code]);
            newObj.ZALRINEXCode = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Language.Names.ZALRINEXCode]);
            newObj.Name = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Language.Names.Name]);
            newObj.NameNative = DbConverter.ToString(row[Obdalin.CYTELIO.OM.Global.Language.Names.NameNative]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
