/*
 * Maps a row to a SymmetricCryptoKey made of a Bucket and Handle string pair, an expiry time and
 * the Secret bytes, plus Id and Version. A null row is delegated to the base class.
 */
#region

using System.Data;

using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

#endregion

namespace Obdalin.CYTELIO.DAL.Global
{
    public class SymmetricCryptoKeyDAO : BaseGlobalDAO<SymmetricCryptoKey>
    {
        #region Object creation

        protected override SymmetricCryptoKey GetObject(DataRow row, ResultState state)
        {
            if (row == null) return base.GetObject(null, state);
            var obj = new SymmetricCryptoKey();
            obj.BeginBinding(state);

            obj.Id = DbConverter.ToGuid(row[SymmetricCryptoKey.Names.Id]);
            obj.Version = DbConverter.ToInt32(row[SymmetricCryptoKey.Names.Version]);
            obj.Bucket = DbConverter.ToString(row[SymmetricCryptoKey.Names.Bucket]);
            obj.Handle = DbConverter.ToString(row[SymmetricCryptoKey.Names.Handle]);
            // ExpiredUtc is read with the non-nullable DateTime converter, unlike ExpiredUtc on
            // ClientAuthorization.
            obj.ExpiredUtc = DbConverter.ToDateTime(row[SymmetricCryptoKey.Names.ExpiredUtc]);
            // Secret is read as a byte array through DbConverter.ToByteArray.
            obj.Secret = DbConverter.ToByteArray(row[SymmetricCryptoKey.Names.Secret]);
            
            obj.EndBinding();
            return obj;
        }

        #endregion
    }
}
