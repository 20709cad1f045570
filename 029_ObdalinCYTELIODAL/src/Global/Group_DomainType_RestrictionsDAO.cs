/*
 * Maps a Group_DomainType_Restrictions row into an object that ties a group to a domain type with
 * three integer levels, for use by the base DAO's readers.
 */
using System.Data;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL.Global
{
    /// <summary>
    /// The DAO Class for Mapping Table 'Group_DomainType_Restrictions'
    /// </summary>
    public class Group_DomainType_RestrictionsDAO : BaseGlobalDAO<Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions>
    {
        protected override Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions GetObject(DataRow row, ResultState state)
        {
            // Null rows are left to the base GetObject.
            if (row == null)
                return base.GetObject(null, state);

            Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions newObj = new Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions();
            newObj.BeginBinding(state);

            // Only six columns are read; this mapping has no Version, audit dates or audit user
            // ids.
            newObj.Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.Id]);
            newObj.Group_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.Group_Id]);
            newObj.DomainType_Id = DbConverter.ToGuid(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.DomainType_Id]);
            // The three levels use ToInt32, so they hold numbers rather than the bool flags
            // produced by the component and object-item restriction mappings.
            newObj.ReadLevel = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.ReadLevel]);
            newObj.WriteLevel = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.WriteLevel]);
            newObj.DeleteLevel = DbConverter.ToInt32(row[Obdalin.CYTELIO.OM.Global.Group_DomainType_Restrictions.Names.DeleteLevel]);

            newObj.EndBinding();
            return newObj;
        }
    }
}
