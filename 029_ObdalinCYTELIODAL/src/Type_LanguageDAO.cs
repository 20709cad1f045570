namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Maps a row of the type-to-language link table to a Type_Language object; each row links one
    /// type id to one language id.
    /// </summary>
    public class Type_LanguageDAO : BaseDAO<Obdalin.CYTELIO.OM.Type_Language>
    {
        protected override Obdalin.CYTELIO.OM.Type_Language GetObject(System.Data.DataRow row, Obdalin.CYTELIO.OM.ResultState state)
        {
            // compute the target
            if (row == null)
            {
                // A null row is handed to the base class, so the null-row result matches every
                // other DAO.
                return base.GetObject(null, state);
            }
            Obdalin.CYTELIO.OM.Type_Language returnedObject = new Obdalin.CYTELIO.OM.Type_Language();
            // tells the object that the binding must begin
            returnedObject.BeginBinding(state);
            // -----------------------------------
            // #region default (starts here)
            returnedObject.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Type_Language.Names.Id]);
            // Both link ids go through DbConverter.ToGuid, the same converter used for the row id.
            returnedObject.Type_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Type_Language.Names.Type_Id]);
            returnedObject.Language_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Type_Language.Names.Language_Id]);
            // #endregion default (ends here)
            // ----------------------------------
            // tells the object that the binding has ended
            returnedObject.EndBinding();
            // The object is returned only after EndBinding, so callers never receive one still in
            // binding mode.
            return returnedObject;
        }
    }
}
