namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Describes where an archive was unpacked to and the prefix used when attaching its files.
    /// </summary>
    public class UnpackObdalinArchiveOperationResult
    {
        /// <summary>
        /// 本地文件系统当中的路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 档案前缀，用于附件添加
        /// </summary>
        public string ArchivePrefix { get; set; }
    }
}
