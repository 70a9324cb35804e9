/*
 * Newtonsoft.Json maps a reply's delstatus, success, message, error and ukey keys here;
 * Rdv_cl.Lancer_annulation_rdv reads Success_bo, then Message_st, then Delstatus_st.
 */
using Newtonsoft.Json;

namespace telsadex.modele
{
   public class Reponse_delrdv_clerdv_mdp_deluser_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        /// <summary>
        /// A missing success key leaves false, read as failure.
        /// </summary>
        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("ukey")]
        public string Ukey_avec_url_st { get; set; }
    }
}
