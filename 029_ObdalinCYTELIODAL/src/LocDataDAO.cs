/*
 * Maps a data row to a LocData object. A null row is handed to the base GetObject; otherwise a new
 * object is filled column by column between BeginBinding and EndBinding. The columns cover the
 * folder, a parent guid, a language code, code and name, plus six string, four largestring and two
 * bigstring slots.
 */
namespace Obdalin.CYTELIO.DAL
{
    public class LocDataDAO : BaseDAO<Obdalin.CYTELIO.OM.LocData>
    {
        protected override Obdalin.CYTELIO.OM.LocData GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // compute the target
            if (row == null)
            {
                // The base decides what an absent row yields.
                return base.GetObject(null, state);
            }
            Obdalin.CYTELIO.OM.LocData returnedObject = new Obdalin.CYTELIO.OM.LocData();
            // tells the object that the binding must begin
            returnedObject.BeginBinding(state);
            // -----------------------------------
            // #region default (starts here)
            returnedObject.Folder_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.LocData.Names.Folder_Id]);
            // Parent_Guid goes through ToGuid like Folder_Id; the language is kept as a code
            // string, not as an id.
            returnedObject.Parent_Guid = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.LocData.Names.Parent_Guid]);
            returnedObject.Language_Code = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.Language_Code]);
            returnedObject.Code = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.Code]);
            returnedObject.Name = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.Name]);
            // Every column is looked up by the name in LocData.Names, so the row must contain each
            // one; DataRow's indexer throws ArgumentException for an unknown column name.
            returnedObject.string0 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string0]);
            returnedObject.string1 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string1]);
            returnedObject.string2 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string2]);
            returnedObject.string3 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string3]);
            returnedObject.string4 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string4]);
            returnedObject.string5 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.string5]);
            // The largestring and bigstring slots use the same ToString conversion as the plain
            // string slots.
            returnedObject.largestring0 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.largestring0]);
            returnedObject.largestring1 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.largestring1]);
            returnedObject.largestring2 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.largestring2]);
            returnedObject.largestring3 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.largestring3]);
            returnedObject.bigstring0 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.bigstring0]);
            returnedObject.bigstring1 = DbConverter.ToString(row[Obdalin.CYTELIO.OM.LocData.Names.bigstring1]);
            // #endregion default (ends here)
            // ----------------------------------
            // tells the object that the binding has ended
            returnedObject.EndBinding();
            return returnedObject;
        }
    }
}
