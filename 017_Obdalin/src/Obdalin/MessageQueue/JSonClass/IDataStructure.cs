/*
 * Declares the COM-visible shapes of the JSON messages exchanged with plugins. Each message
 * carries idPlugin and action, and several add a DEPConnection holding username, refresh_token and
 * epassword. Depending on the request, a message may also carry a folder ID, a custom type, a
 * catalogue path or a directory path. Separate inscription contracts hold the output folder paths
 * for download and download-and-sort subscriptions, and IDataAutomateIndexing gathers archive
 * paths and the catalogue path through methods instead of properties.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.MessageQueue.JSonClass
{
    [Guid("1e7bbc38-d0b4-4eb9-9ddd-6c5594ee60cc")]
    [ComVisible(true)]
    public interface IDEPConnection
    {
        string username { get; set; }
        string refresh_token { get; set; }
        string epassword { get; set; }
    }

    [Guid("f8cdb719-28bc-40f9-a387-f65f8731d27f")]
    [ComVisible(true)]
    public interface IJsonSubscribeMessage
    {
        string action { get; set; }
        string idPlugin { get; set; }
        DEPConnection connection { get; set; }

        /// <summary>
        /// The folder is an untyped object marshaled as a COM interface pointer, so the declaration
        /// accepts any COM object.
        /// </summary>
        void AddFolder2([MarshalAs(UnmanagedType.Interface)] object folder);
    }

    [Guid("3B933BB2-2D10-4155-A2AE-BC84E3AB492C")]
    [ComVisible(true)]
    public interface IJsonExecuteMessage
    {
        string idPlugin { get; set; }
        string action { get; set; }
        DEPConnection connection { get; set; }
        string folder_id { get; set; }
    }

    /// <summary>
    /// Adds custom_type to the fields of IJsonExecuteMessage and is otherwise identical to it.
    /// </summary>
    [Guid("d29d8124-f94a-4bda-88e1-e5e49573a298")]
    [ComVisible(true)]
    public interface IJsonDownloadBatchMessage
    {
        string idPlugin { get; set; }
        string action { get; set; }
        DEPConnection connection { get; set; }
        string folder_id { get; set; }
        string custom_type { get; set; }
    }

    /// <summary>
    /// Minimal message with only idPlugin and action; IMessageQueueHandler.SendInscription takes
    /// the concrete JsonMessage type rather than this interface.
    /// </summary>
    [Guid("977b8c67-1692-43d4-8e76-dbaac3f308fe")]
    [ComVisible(true)]
    public interface IJsonMessage
    {
        string idPlugin { get; set; }
        string action { get; set; }
    }

    /// <summary>
    /// Extends the three fields of IDataAutomateDownloadDocInscription with download_sort_type,
    /// download_sort_separate_cn and one processing_path_processed_* path per category, including
    /// _cn variants for sales and purchases.
    /// </summary>
    [Guid("335509fb-5986-4029-8f2b-e4972c4b9ea1")]
    [ComVisible(true)]
    public interface IDataAutomateDownloadAndSortDocInscription
    {
        string processing_path_processed { get; set; }
        string processing_path_originals { get; set; }
        string data_path { get; set; }
        Int32 download_sort_type { get; set; }
        Boolean download_sort_separate_cn { get; set; }
        string processing_path_processed_purchases { get; set; }
        string processing_path_processed_sales { get; set; }
        string processing_path_processed_others { get; set; }
        string processing_path_processed_sales_cn { get; set; }
        string processing_path_processed_purchases_cn { get; set; }
        string processing_path_processed_misc { get; set; }
        string processing_path_processed_bank { get; set; }
    };

    [Guid("5b19988b-c10f-4a7b-aa91-0b4864814070")]
    [ComVisible(true)]
    public interface IDataAutomateDownloadDocInscription
    {
        string processing_path_processed { get; set; }
        string processing_path_originals { get; set; }
        string data_path { get; set; }
    };

    /// <summary>
    /// The three indexing messages share catalogue_path, idPlugin and action; the detail message
    /// adds path, and the directory message adds path and include_subdirectories.
    /// </summary>
    [Guid("2617ff30-4143-468d-bb42-296d37845341")]
    [ComVisible(true)]
    public interface IJsonIndexingCatalogDetailMessage
    {
        string catalogue_path { get; set; }
        string path { get; set; }
        string idPlugin { get; set; }
        string action { get; set; }
    }

    [Guid("f5ac0f73-f2d2-4b92-95c4-fbb34c66de48")]
    [ComVisible(true)]
    public interface IJsonIndexingCatalogMessage
    {
        string catalogue_path { get; set; }
        string idPlugin { get; set; }
        string action { get; set; }
    }

    [Guid("5b6587d7-3890-42cb-87ed-c553e6936418")]
    [ComVisible(true)]
    public interface IJsonIndexingDirectoryMessage
    {
        string catalogue_path { get; set; }
        string path { get; set; }
        string idPlugin { get; set; }
        string action { get; set; }
        Boolean include_subdirectories { get; set; }
    }

    /// <summary>
    /// Unlike the other contracts, this one is filled through methods: AddArchivesPath pairs a name
    /// with a path, and Setcatalogue_path takes a single catalogue path.
    /// </summary>
    [Guid("c4e8135e-f745-4eee-a3dc-dfc23cbe1523")]
    [ComVisible(true)]
    public interface IDataAutomateIndexing
    {
        void AddArchivesPath(String strName, String strPath);
        void Setcatalogue_path(String strPath);
    }

    /// <summary>
    /// Diagnostic request with action, idPlugin and a DEPConnection, the same fields as
    /// IJsonExecuteMessage without folder_id.
    /// </summary>
    [Guid("3627ce9d-07b7-4262-954c-f87b28795fb5")]
    [ComVisible(true)]
    public interface IJsonDiagnostic
    {
        /// <summary>
        ///     Action of host diagnostic
        /// </summary>
        string action { get; set; }

        string idPlugin { get; set; }
        DEPConnection connection { get; set; }
    }

}
