using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    ///<summary>
    /// Tryp eof the copy selected when creating a new folder
    ///</summary>
    public enum CopyFolderOption : short
    {
        /// <summary>
        /// No copy
        /// </summary>
        Same=0,
        /// <summary>
        /// From scratch
        /// </summary>
        Blank=1,
        /// <summary>
        /// From sceleted folder
        /// </summary>
        FromSource=2,
        /// <summary>
        /// From template folder
        /// </summary>
        FromTemplate=3,
        /// <summary>
        /// From alt language
        /// </summary>
        FromAltLanguage=4,
        // the names the DAL (029) uses
        BaseData = 5,
        DeleteNameAndDescription = 6,
        CorrespondLanguageFolder = 7,
        AddLanguageFolder = 8,
    }
}
