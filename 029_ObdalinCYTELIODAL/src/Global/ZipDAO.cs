/*
 * Converts one result row into a Zip entry for a country, holding Code, Name and a second code,
 * Code2. It reads no Version column, and a null row is delegated to the base GetObject.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    using Zip = Obdalin.CYTELIO.OM.Global.Zip;
    public class ZipDAO : BaseGlobalDAO<Zip>
    {
        #region Object creation

        /// <summary>
        /// Zip here is the Obdalin.CYTELIO.OM.Global type, fixed by the using alias above the
        /// class.
        /// </summary>
        protected override Zip GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Zip();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Zip.Names.Id]);
            obj.Country_Id = DbConverter.ToGuid(row[Zip.Names.Country_Id]);
            obj.Code = DbConverter.ToString(row[Zip.Names.Code]);
            obj.Name = DbConverter.ToString(row[Zip.Names.Name]);
            obj.Code2 = DbConverter.ToString(row[Zip.Names.Code2]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
