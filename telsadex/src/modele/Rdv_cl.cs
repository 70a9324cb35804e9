using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using telsadex.configuration;

namespace telsadex.modele
{
    /// <summary>
    /// Client-side copy of one service line of an appointment.
    /// </summary>
    public class Services_cl
    {
        public string Libelle_st { get; set; }
        public string Coiffeur_st { get; set; }

    }
    /// <summary>
    /// Client-side appointment, holding one id or a list of ids to cancel.
    /// </summary>
    public class Rdv_cl
    {
        public Object Salonid_i_st { get; set; }
        public string NomSalon_st { get; set; }
        public string Rdvid_st { get; set; }
        public List<int> Rdvids_li { get; set; }
        public DateTime? Date_dt { get; set; }
        public string Heure_st { get; set; }
        public DateTime DateHeure_dt { get; set; }
        public List <Services_cl> Services_li { get; set; }

        /// <summary>
        /// Shallow copy: Rdvids_li and Services_li stay shared with the copy, so changing one list
        /// changes both.
        /// </summary>
        public object Dupliquer()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Cancels the appointment; returns true only when every cancel call succeeded. Messages
        /// for the user go through Message_obj.
        /// </summary>
        public async Task<bool> Annuler_rdv()
        {
            try
            {
                // Clear first so only this run's outcome is shown.
                Donnees_cl.Current.Message_obj.Effacer_message();

                bool reponserdv_bool = false;

                // A single id wins; Rdvids_li is then ignored.
                if (Rdvid_st != null && Rdvid_st != "") // on regarde si on a un id simple pour le rdv à supprimer
                {
                    reponserdv_bool = await Lancer_annulation_rdv (Rdvid_st);
                }

                else
                     if (Rdvids_li != null) // si non on regarde si on a une liste d'ids de rdvs à supprimer
                {
                    // Cancels one by one and stops at the first failure, so earlier ones stay
                    // cancelled and the result is false. An empty list sends no call and returns
                    // false with no message recorded.
                    foreach (int id_int in this.Rdvids_li)
                    {
                        reponserdv_bool = await Lancer_annulation_rdv (Convert.ToString(id_int));
                        if (!reponserdv_bool) break;
                    }
                }
                else 
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.pbannulationrdv_co, Message_cl.btok_co);


                 // With no id at all the result stays false, after the error message above.
                 return reponserdv_bool;

            }
            catch (Exception ex_ex)
            {
                Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.erreurannulationrdv_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex_ex.Message), Message_cl.btok_co);
                return false;
            }


        }

        /// <summary>
        /// Sends one cancel call for rdvid_st at salon Salonid_i_st and records a message for the
        /// user; each call replaces the previous message.
        /// </summary>
        public async Task<bool> Lancer_annulation_rdv (string rdvid_st)
        {
            try
            {
                modele.Reponse_delrdv_clerdv_mdp_deluser_cl reponse_obj = null;
            
                // Salonid_i_st must not be null; otherwise the catch below reports a generic
                // failure.
                reponse_obj = await concepteur.Appel_api_hairnet_cl.Appeler_route_delrdv(Salonid_i_st.ToString(), rdvid_st);

                // A null reply counts as a failure, handled like a network error.
                if (reponse_obj == null)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.erreurannulationrdv_co, Message_cl.btok_co);
                    return false;
                }

                if (reponse_obj.Success_bo == false)
                {
                    // A server message is shown as-is; without one a generic text is shown, with
                    // the delstatus added in debug builds.
                    if (reponse_obj.Message_st != null && reponse_obj.Message_st != "")
                    {
                        Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, reponse_obj.Message_st, Message_cl.btok_co);
                        return false;
                    }
                    else Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.erreurannulationrdv_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_obj.Delstatus_st), Message_cl.btok_co);
                    return false;
                }


                // Written for each id, so a list that fully succeeds leaves this message.
                Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.annulationrdvsucces_co, Message_cl.btok_co);
                return true;
            }
            catch (Exception ex_ex)
            {
                Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titrehistorique_co, Message_cl.erreurannulationrdv_co + outils.Outils_cl.Afficher_exceptionmsg_si_debug(ex_ex.Message), Message_cl.btok_co);
                return false;
            }


        }

    }
}
