using System.Net;
using PrineRex.OM;
using PrineRex.Tools;

namespace PrineRex.DAO
{
    /// <summary>
    /// Document Original Data
    ///Service de gestion du contenu original des fichiers
    /// </summary>
    public class OriginalDAO : IDAO
    {
        /// <summary>
        /// Binary download of original files.
        /// </summary>
        public OriginalDAO(Connection connection) : base(connection)
        {

        }
                
        /// <summary>
        /// Téléchargement du contenu du fichier original. Options v2
        /// </summary>
        /// <param name="file_id">[mand] Id hexa unique du fichier</param>
        /// <param name="folder_id">[mand] Id hexa unique du dossier</param>
        /// <returns>Les fichiers originaux</returns>
        public ResultByte Download(string file_id, string folder_id = "")
        {
            // folder_id is always sent, even when it is empty.
            var url = new Url(this.connection.Auth.host + "storage/originals/" + file_id);
            url.Add("folder_id", folder_id);

            // Download returns bytes instead of text. The error body parsed below therefore
            // depends on how Download fills result.
            var result = this.connection.Download("GET", url.ToUri(), null);


            
            // The reset happens after the request, so Error is cleared just before the status
            // test.
            resetError();

            // Only 200 is success, and the raw ResultByte is returned with its content type and
            // file name.
            if (result.status == HttpStatusCode.OK)
                return result;

            this.Error = result.Error();
            return null;
        }
    }
}
