using System;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// 表名映射与OM类型组件
    /// </summary>
    public class MapComponent
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableName"></param>
        public MapComponent(string tableName)
        {
            // BaseType stays null when this constructor is used.
            this.TableName = tableName;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="baseType"></param>
        public MapComponent(string tableName, Type baseType)
            :this(tableName)
        {
            // Expected to be a type derived from BaseOM.
            this.BaseType = baseType;
        }

        /// <summary>
        /// 数据表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 继承自BaseOM的类型
        /// </summary>
        public Type BaseType { get; set; }
    }
}
