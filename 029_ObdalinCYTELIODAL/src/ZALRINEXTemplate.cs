using System;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 模板传输对象
    /// </summary>
    internal class ZALRINEXTemplate
    {
        /// <summary>
        /// 模板名
        /// </summary>
        internal string Code { get; set; }

        /// <summary>
        /// 类型：0=日记账，1=通用，2=自动冲销，3=自动核销，4=循环凭证
        /// </summary>
        internal Int32 Type { get; set; }

        /// <summary>
        /// ( 库 BInstDef * 100 ) + ( 类 BClass * 10 ) + 状态 BMemo
        /// 库条件：MI.Embedding=1 AND BOProFlags / 100 = 1
        ///  类条件：MI.Embedding=1 AND ( BOProFlags % 100 ) / 10 = 1
        /// 状态信息为 0-否|1-是 记录是否时已经结账
        /// MI.Embedding=1 AND BOProFlags%10 = 1
        /// </summary>
        internal JournalType? Flag { get; set; }

        /// <summary>
        /// 0 : 正常 或 日记账
        /// 1：动态时间差
        /// 2：自动核销
        /// 3：已经生成的凭证
        /// </summary>
        internal Int32 MemoType { get; set; }

        /// <summary>
        /// 增值税代码
        /// </summary>
        internal string VatCode { get; set; }

        /// <summary>
        /// 币种
        /// </summary>
        internal string CurrencyCode { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        internal string Comment { get; set; }

        /// <summary>
        /// 增值税基数
        /// </summary>
        internal decimal VatBase { get; set; }

        /// <summary>
        /// 增值税额
        /// </summary>
        internal decimal VatTax { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        internal decimal Amount { get; set; }

        /// <summary>
        /// 外币金额
        /// </summary>
        internal decimal CurrencyAmount { get; set; }

        /// <summary>
        /// 总帐会计
        /// </summary>
        internal String GLAccount { get; set; }
    }
}
