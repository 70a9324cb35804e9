/*
 * Receives a login reply through Newtonsoft.Json: the status fields, a token, a user id and a list
 * of user and salon pairs, each pair carrying its own token.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telsadex.modele
{
   public class Reponse_login_user_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("token")]
        public string Token_st { get; set; }

        /// <summary>
        /// Nullable, so a reply without user_id leaves null rather than zero.
        /// </summary>
        [JsonProperty("user_id")]
        public int? Userid_i { get; set; }

        [JsonProperty("users")]
        public List<RUsersalon_cl> Users_li { get; set; }

        /// <summary>
        /// These three have no JsonProperty attribute, so only keys with these exact names, matched
        /// case-insensitively, would fill them while parsing.
        /// </summary>
        public int? Useridselect_i { get; set; }
        public object Salonidselect_i_st { get; set; }

        public string Tokenselect_st { get; set; }


        /// <summary>
        /// Member names match the JSON keys directly, with no attributes.
        /// </summary>
        public class RUsersalon_cl
        {
            public int? user_id { get; set; }
            public object salon_id { get; set; }

            public string token { get; set; }

            public string nomsalon_st { get; set; }
        }
    }
}
