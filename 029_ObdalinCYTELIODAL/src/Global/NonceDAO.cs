/*
 * Turns a result row into a Nonce holding a context, a code and a timestamp, along with the usual
 * Id and Version. A null row is left to the base class.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class NonceDAO : BaseGlobalDAO<Nonce>
    {
        #region Object creation

        protected override Nonce GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new Nonce();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[Nonce.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[Nonce.Names.Version]);
            obj.Context = DbConverter.ToString(row[Nonce.Names.Context]);
            obj.Code = DbConverter.ToString(row[Nonce.Names.Code]);
            // Timestamp uses the non-nullable DateTime converter, unlike the nullable dates in
            // several other mappers here.
            obj.Timestamp = DbConverter.ToDateTime(row[Nonce.Names.Timestamp]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
