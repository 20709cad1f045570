/*
 * Holds the fixed pieces that the entity readers concatenate into request addresses, and the
 * property names expected in the JSON they get back.
 */
namespace Obdalin.Apis.Services
{
    /// <summary>
    /// Parts of the entity API's addresses ({url}WBSage/{Entity}/Code/{code}/Folder/{folder}) and
    /// the keys of its answers.
    /// </summary>
    public static class ObdalinAttributes
    {
        public const string WB_APIS_LINK = "";
        public const string WB_APIS_SHOW_CODE_TEXT = "/Code/";
        public const string WB_APIS_SHOW_Id_TEXT = "/Id/";
        public const string WB_APIS_SHOW_FILTERTEXT = "/Filter";
        public const string WB_APIS_SHOW_DELETEALLTEXT = "/All";
        public const string WB_APIS_SHOW_UPDATECOLLECTION_TEXT = "/Collection";
        /// <summary>
        /// Inserting and updating a collection use the same path suffix.
        /// </summary>
        public const string WB_APIS_SHOW_INFSERTCOLLECTION_TEXT = "/Collection";
        public const string WB_APIS_FOLDERCODE_TEXT = "/Folder/";
        public const string WB_APIS_SHOW_SELFLINK = "SelfLink";
        public const string WB_APIS_COUNT = "Count";
        public const string WB_APIS_ITEMS = "Items";
        /// <summary>
        /// Code and Id name object properties, matching the two lookup kinds GetByCode and GetById.
        /// </summary>
        public const string WB_OBJECT_PROPERTY_CODE_KEY = "Code";
        public const string WB_OBJECT_PROPERTY_ID_KEY = "Id";
    }
}
