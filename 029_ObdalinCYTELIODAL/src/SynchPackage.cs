using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 在文件夹之间同步数据库的数据包
    /// </summary>
    public class SynchPackage
    {
        /// <summary>
        /// 授权标识
        /// </summary>
        public Licence Licence { get; set; }

        /// <summary>
        /// 授权令牌对应的模块
        /// 首先按标题分，然后按序号组合
        /// </summary>
        public List<List<LicenceModule>> LicenceModules { get; set; }

        /// <summary>
        /// 授权令牌标识
        /// </summary>
        public LicenceToken LicenceToken { get; set; }

        /// <summary>
        /// 用户标识
        /// </summary>
        public User User { get; set; }

        /// <summary>
        /// 经销商标识
        /// </summary>
        public Dealer Dealer { get; set; }

        /// <summary>
        /// 参数组
        /// </summary>
        public IList<GlobalParamGroup> GlobalParamGroup { get; set; }

        /// <summary>
        /// 模块计数
        /// </summary>
        public int ModuleCount { get; set; }
    }
}
