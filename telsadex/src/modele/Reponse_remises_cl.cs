/*
 * Receives a remises reply: the usual status fields plus a list of entries, each with a salon,
 * wording, value and its type, titles, a validity window and a barcode.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telsadex.modele
{
    public class Reponse_remises_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("remises")]
        public List<RRemise_cl> Remises_li { get; set; }

        public class RRemise_cl
        {
            /// <summary>
            /// Object, so the salon may come as a number or a string.
            /// </summary>
            public object salon { get; set; }
            public string libelle { get; set; }
            public string valeur { get; set; }
            /// <summary>
            /// Nullable int here, while Remise_cl.TypeValeur_st is a string.
            /// </summary>
            public int? type_valeur { get; set; }
            public string titre_principal { get; set; }
            public string titre_secondaire { get; set; }
            public string texte_complementaire { get; set; }
            /// <summary>
            /// Both dates stay null when their key is absent or null in the reply.
            /// </summary>
            public DateTime? date_activation { get; set; }
            public DateTime? date_fin { get; set; }
            public string codebarre { get; set; }
        }
    }
}
