/*
 * Receives a user profile reply: the usual status fields plus first name, last name, a nullable
 * genre code, an email and the user's salons.
 */
using Newtonsoft.Json;

namespace telsadex.modele
{
   public class Reponse_userid_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("prenom")]
        public string Prenom_st { get; set; }


        [JsonProperty("nom")]
        public string Nom_st { get; set; }

        [JsonProperty("genre")]
        public int? Genre_i { get; set; }

        [JsonProperty("email")]
        public string Email_st { get; set; }

        /// <summary>
        /// An object array, so entries may be numbers or strings; Newtonsoft.Json stores JSON
        /// integers here as long.
        /// </summary>
        [JsonProperty("salons")]
        public object[] Salons_ar_i_st { get; set; }
    }
}
