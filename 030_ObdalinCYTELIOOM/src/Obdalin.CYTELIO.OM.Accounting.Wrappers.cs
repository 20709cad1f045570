/*
 * Declares, for each of the three accounting records, the fields that must be filled: each
 * MandatoryField gives a column name from Names, its value type and, for a reference, the related
 * property name, left empty for plain values.
 */
namespace Obdalin.CYTELIO.OM
{
    using System.Collections.Generic;
    namespace Accounting
    {
        public partial class AssetTransaction_GLTrans : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
        {
            [ObdaLinSerializeIgnore()]
            public override List<MandatoryField> MandatoryField
            {
                get
                {
                    // A new list is built on every read, so changes made to a returned list do not
                    // carry over to the next read.
                    return new List<MandatoryField>()
               {
                   new MandatoryField(Names.AssetTransaction_Id, typeof(System.Guid), "AssetTransaction"),
                   new MandatoryField(Names.GLTrans_Id, typeof(System.Guid), "GLTrans"),
                   new MandatoryField(Names.Amount, typeof(decimal), ""),
               };
                }
            }
        }

        public partial class BalanceRe : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
        {
            /// <summary>
            /// Only the two dates are required; the folder is not listed.
            /// </summary>
            [ObdaLinSerializeIgnore()]
            public override List<MandatoryField> MandatoryField
            {
                get
                {
                    // Started and Ended are non-nullable DateTime, so an unset value is
                    // DateTime.MinValue rather than null.
                    return new List<MandatoryField>()
               {
                   new MandatoryField(Names.Started, typeof(System.DateTime), ""),
                   new MandatoryField(Names.Ended, typeof(System.DateTime), ""),
               };
                }
            }
        }

        public partial class BankTransferDetail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
        {
            [ObdaLinSerializeIgnore()]
            public override List<MandatoryField> MandatoryField
            {
                get
                {
                    // Of the seven reference ids only BankTransferHeader_Id is listed; the other
                    // six are not required here.
                    return new List<MandatoryField>()
               {
                   new MandatoryField(Names.BankTransferHeader_Id, typeof(System.Guid), "BankTransferHeader"),
                   new MandatoryField(Names.Amount, typeof(decimal), ""),
               };
                }
            }
        }
    }
}
