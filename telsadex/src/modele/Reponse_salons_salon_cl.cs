/*
 * Receives a salon reply: the usual status fields with a list under salons and a single entry
 * under salon, both typed as RSalon_cl; each salon has address and contact strings and a list of
 * daily hours.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telsadex.modele
{
    public class Reponse_salons_salon_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("salons")]
        public List<RSalon_cl> Salons_li { get; set; }

        /// <summary>
        /// Stays null when the reply has no salon key, as Salons_li does without salons.
        /// </summary>
        [JsonProperty("salon")]
        public RSalon_cl Salon_obj { get; set; }

        public class RHoraires_cl
        {
            public string nom_jour { get; set; }
            /// <summary>
            /// Nullable, so a day without statut leaves null rather than zero.
            /// </summary>
            public int? statut { get; set; }
            public string debut_matin { get; set; }
            public string fin_matin { get; set; }
            public string debut_apres_midi { get; set; }
            public string fin_apres_midi { get; set; }
        }

        public class RSalon_cl
        {
            /// <summary>
            /// Object, so a numeric or string id fits; a JSON integer lands here as a long.
            /// </summary>
            public object id { get; set; }
            public string nom  { get; set; }
            public string adresse { get; set; }
            public string cp { get; set; }
            public string ville { get; set; }
            public string facebook { get; set; }
            public string site { get; set; }
            public string tel { get; set; }

            /// <summary>
            /// One RHoraires_cl per day as sent; nothing here checks count or order.
            /// </summary>
            public List<RHoraires_cl> horaires { get; set; }
        }
    }
}
