using PrineRex.OM;
using PrineRex.Tools;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;

namespace PrineRex.DAO
{
    /// <summary>
    /// Cartridge
    /// Service de gestion des cartouches. Les cartouches sont liées à une licence.
    /// </summary>
    public class CartridgeDAO : IDAO
    {
        /// <summary>
        /// Every method resets Error before the request and sets it on failure, so Error only
        /// describes the last call.
        /// </summary>
        public CartridgeDAO(Connection connection) : base(connection)
        {

        }

        /// <summary>
        /// Lecture d'une cartouche. Le bordereau de la cartouche est renvoyé.
        /// </summary>
        /// <param name="cartridge_id">[mand] ID hexa de la cartouche</param>
        /// <returns>cartouches avec les infos</returns>
        public Cartridge Get(string cartridge_id)
        {
            // A null or empty id returns null without a request, and Error is not reset in that
            // case.
            if (string.IsNullOrEmpty(cartridge_id))
                return null;
            // The id is appended as is without encoding, so it must be a URL-safe hexadecimal
            // string.
            var url = new Url(this.connection.Auth.host + "cartridges/" + cartridge_id);

            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);


            // Only 200 counts as success. Any other status, including other 2xx codes, stores the
            // parsed error and returns null.
            if (result.status == HttpStatusCode.OK)
                return result.Value<Cartridge>();
            this.Error = result.Error();
            return null;
        }

        /// <summary>
        /// Liste des cartouches.
        /// La ligne de cartouche active est à is_ready=true and is_expired=false. 
        /// Lors de chargement et/ou d'activation d'une cartouche, la table cartouche sera modifiée. 
        /// Il est recommandé d'utiliser le service Licence avec les cartouches dans licences (licences/:id/cartridges)  
        /// qui met à jour la consommation des derniers documents et pages voir la documentation dans Licence ressources. 
        /// Suivant votre type de licence, vous verrez un ou plusieurs cartouches [1..3]. Plusieurs cartouches sont actives en fonction de la date et de la capacité restante:
        /// - une cartouche standard pages ou documents 
        /// - une cartouche optimum au-delà de la consommation de la cartouche standard ou en expiration de la validité [optionnel]
        /// - une cartouche island en restriction de consommation de fichiers de buffers déportés non transmis au Hub [optionnel]
        /// Il est recommandé d'utiliser ce service dans un process de maintenance pour ne pas le lancer à chaque connexion du consommateur. 
        /// Les cartouches vraiment actives sont à is_ready=true et is_expired=false sur la liste.
        /// </summary>
        /// <param name="license_id">[mand] ID hexa de la licence,. Le cartridges est à jour à la date courante</param>
        /// <param name="page">[mand] 1 si absent</param>
        /// <param name="per_page">[mand] This limits the number of batches returned to 20 by default. You can request up to 1000 batches using the per_page parameter.</param>
        /// <param name="q">[option] keyword sur les cartouches où                                                 
        /// 'name': nom de la cartouche
        /// </param>
        /// <param name="type">[option] filtre sur le type de cartouche
        /// 0   Not apped, token for apping 
        /// 1   Documents and pages 
        /// 2   Documents only 
        /// 3   Pages only 
        /// </param>
        /// <param name="is_valid_only">[option] Retourne les cartouches valides, non expiriées</param>
        /// <param name="is_optimum">[option] Filtre ou non sur is_optimum qui est une cartouche en sur capacité de secours ?</param>
        /// <param name="is_local">[option] Standard lorsque faux, cartouche island en islande mode si vrai :  aucune mise à disposition des fichiers de Buffers par le Hub. Si exploité, les fichiers sont effacés au bout de 72H </param>
        /// <param name="is_expired">[option] Filtre en fonction de la date sur la validité (expirationdate) </param>
        /// <param name="is_ready">[option] L'état de la dernières mises à jours de la consommation de la cartouche fonction chargée ou consommée </param>
        /// <returns>Les cartouches données par périmètre de la licence uniquement.</returns>
        public List<Cartridge> List(string license_id, int page, int per_page, string q = "", string sort = "", int type = 0, bool is_valid_only = false, bool? is_optimum = null, bool? is_local = null, bool? is_expired = null, bool? is_ready = null, string type_id = "")
        {
            // Every parameter is sent, including empty ones such as "q=", "sort=", "type_id=" and
            // "type=0". The service must therefore treat empty values and 0 as no filter.
            var url = new Url(this.connection.Auth.host + "cartridges");
            url.Add("license_id", license_id);
            url.Add("page", page);
            url.Add("per_page", per_page);
            url.Add("q", q);
            url.Add("sort", sort);
            url.Add("type", type);
            url.Add("is_valid_only", is_valid_only);
            url.Add("type_id", type_id);

            // Nullable filters are only sent when they have a value. This lets the caller leave a
            // filter unset instead of forcing false.
            if (is_optimum != null)
                url.Add("is_optimum", (bool)is_optimum);
            if (is_local != null)
                url.Add("is_local", (bool)is_local);
            if (is_expired != null)
                url.Add("is_expired", (bool)is_expired);
            if (is_ready != null)
                url.Add("is_ready", (bool)is_ready);


            resetError();
            var result = this.connection.Query("GET", url.ToUri(), null);
            if (result.status == HttpStatusCode.OK)
                return result.Value<List<Cartridge>>();
            this.Error = result.Error();
            return null;
        }

        /// <summary>
        /// Cartridge
        /// Le service est ouvert sans passer par un appareil de confiance et nécessite juste une connexion sécurisée en https.
        /// Cette fonction crée et affecte une cartouche à une licence. 
        /// Les caractéristiques sont obtenues soit à partir du type de cartouches défini ci-dessous ou de ses propres paramètres.
        /// </summary>
        /// <param name="cartridge">[mand] Fields
        /// license_id optional, filtre sur la licence
        /// -----
        /// type_id optionnel si l'utilisateur est admin et spécifie un cartouche id affectation (ex verif apping)
        /// capacity [mand si type_id absent] Nombre maximum de contenu (documents ou pages, suivant le type de la licence ou de la cartouche).
        /// version [mand si type_id absent] identifiant de la version 3 optimum, 2 basic, 1 island
        /// type [mand si type_id absent] Type de cartouche suivant cartridge_type. Ci-dessous les types utilisables: 
        /// 0   Not apped, token for apping 
        /// 1   Documents and pages 
        /// 2   Documents only 
        /// 3   Pages only 
        /// added param is_ready true
        /// activationtime ?
        /// validitydate a spécifier en date courante pour etre lue immédiatement
        /// validity_period Durée de la cartouche en jours
        /// is_local Cartouche en islande mode mode si vrai, pas de mise à disposition des fichiers du Hub, suppression au bout de 72H non autorisé
        /// </param>
        /// <returns>La cartouche demandée et créée par le service</returns>
        public Cartridge Create(Cartridge cartridge)
        {
            // No check is made on the cartridge here, and the service validates the mandatory
            // fields.
            var url = new Url(this.connection.Auth.host + "cartridges");

            resetError();
            var result = this.connection.Query("POST", url.ToUri(), cartridge);
            // Creation succeeds only with 201. A 200 is treated as an error.
            if (result.status == HttpStatusCode.Created)
                return result.Value<Cartridge>();
            this.Error = result.Error();
            return null;
        }

        /// <summary>
        /// Partial update using the given JSON fields. The id is not checked, so an empty id sends
        /// a PUT to the collection URL.
        /// </summary>
        public bool Update(string cartridge_id, JObject data)
        {
            var url = new Url(this.connection.Auth.host + "cartridges/" + cartridge_id);

            resetError();
            var result = this.connection.Query("PUT", url.ToUri(), data);
            // Success requires 204. A 200 with a body returns false.
            if (result.status == HttpStatusCode.NoContent)
                return true;
            this.Error = result.Error();
            return false;
        }
    }
}
