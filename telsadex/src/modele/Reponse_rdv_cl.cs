/*
 * Receives an appointment list reply: the usual status fields plus rdv entries, each with a salon,
 * one id or a list of ids, a date, an hour string and services.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telsadex.modele
{
   public class Reponse_rdv_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("rdv")]
        public List<RRdv_cl> Rdv_li { get; set; }

        public class RServices_cl
        {
            public string libelle { get; set; }
            public string coiffeur { get; set; }
        }

        public class RRdv_cl
        {
            /// <summary>
            /// Object, so the salon may arrive as a number or a string.
            /// </summary>
            public object salon { get; set; }
            /// <summary>
            /// Rdv_cl keeps both forms too; its Annuler_rdv uses the single id when set and falls
            /// back to the list only otherwise.
            /// </summary>
            public int? id { get; set; }
            public List<int> ids { get; set; }
            public DateTime? date { get; set; }
            public string heure { get; set; }
            public List<RServices_cl> services { get; set; }
        }
    }
}
