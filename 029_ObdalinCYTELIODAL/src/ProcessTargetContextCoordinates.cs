using System;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 应用过程上下文坐标参数
    /// </summary>
    public class ProcessTargetContextCoordinates
    {
        /// <summary>
        /// 逻辑库名称
        /// </summary>
        public string GlobalDatabaseName { get; set; }

        /// <summary>
        /// 全局数据服务版本（逻辑）
        /// </summary>
        public DALVersion Version { get; set; }

        /// <summary>
        /// 服务器标识
        /// </summary>
        public Guid Server { get; set; }

        /// <summary>
        /// 文件夹标识
        /// </summary>
        public Guid Folder { get; set; }

        /// <summary>
        /// 授权标识 
        /// </summary>
        public Guid Licence { get; set; }

        /// <summary>
        /// 用户标识
        /// </summary>
        public Guid User { get; set; }

        /// <summary>
        /// 所属根节点（对应全局数据库的根节点类型）
        /// </summary>
        public Root Root { get; set; }

        /// <summary>
        /// 格式化为字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Only the folder identifier is shown; server, licence and user are left out.
            return string.Format("Folder '{0}'", Folder);
        }
    }
}
