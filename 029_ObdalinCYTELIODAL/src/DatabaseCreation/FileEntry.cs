/*
 * Plain data holder for one file record, with a parameterless constructor, settable properties and
 * no behaviour of its own.
 */
namespace Obdalin.CYTELIO.DAL.DatabaseCreation
{
    public class FileEntry
    {
        public FileEntry()
        { }

        #region Properties
        /// <summary>
        /// Every field, including sizes, dates and flags, is held as a string, so whoever fills or
        /// reads it must do any parsing or validation.
        /// </summary>
        public string Id { get; set; }
        public string IType { get; set; }
        public string User_Id { get; set; }
        public string Parent_Id { get; set; }
        public string Licence_Id { get; set; }
        public string Folder_Id { get; set; }
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Size { get; set; }
        public string Storage { get; set; }
        public string Visibility { get; set; }
        public string Created { get; set; }
        public string Modified { get; set; }
        public string Thumbnail { get; set; }
        public string Comment { get; set; }
        public string IsMain { get; set; }
        public string IsMetaData { get; set; }
        public string OrderNumber { get; set; }
        public string Deleted { get; set; }
        /// <summary>
        /// Local is the only boolean property.
        /// </summary>
        public bool Local { get; set; }
        #endregion Properties
    }
}
