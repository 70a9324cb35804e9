/*
 * Holds one day's opening hours as strings, field for field like
 * Reponse_salons_salon_cl.RHoraires_cl, with a nullable status.
 */
using Newtonsoft.Json;

namespace telsadex.modele
{
   public class Horaires_cl
    {
        public string Nom_jour_st { get; set; }
        public int? Statut_int { get; set; }
        public string Debut_matin_st { get; set; }
        public string Fin_matin_st { get; set; }
        public string Debut_apres_midi_st { get; set; }
        public string Fin_apres_midi_st { get; set; }
    }
}
