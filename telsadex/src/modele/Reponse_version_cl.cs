/*
 * Receives a versions reply: the usual status fields plus a list of entries giving an id, an
 * application name, a version string and a niveau string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace telsadex.modele
{
    public class Reponse_version_cl
    {
        [JsonProperty("delstatus")]
        public string Delstatus_st { get; set; }

        [JsonProperty("success")]
        public bool Success_bo { get; set; }

        [JsonProperty("message")]
        public string Message_st { get; set; }

        [JsonProperty("error")]
        public string Error_st { get; set; }

        [JsonProperty("versions")]
        public List<RVersion_cl> Versions_li { get; set; }

        /// <summary>
        /// Member names match the JSON keys directly, case-insensitively, with no attributes;
        /// ID_Version is nullable so a missing id leaves null.
        /// </summary>
        public class RVersion_cl
        {
            public int? ID_Version { get; set; }
            public string Application { get; set; }
            public string Version { get; set; }
            public string Niveau { get; set; }
        }
    }
}
