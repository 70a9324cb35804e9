/*
 * Wraps each route of a remote HTTP API in a static async method and adds one helper that loads
 * the salon list into shared state. Each route method builds a parameter body where the route
 * needs one and creates a Requete_api_cl with the route name and a token. Before sign-in that
 * token is a fixed string; afterwards it is the token, user id and sometimes salon id held in
 * Donnees_cl.Current. The method then awaits the matching request method with a base URL and route
 * constant from Api_hairnet_cl. Any exception is rethrown as a new Exception whose message is
 * prefixed with the class and method name, without an inner exception. A converter at the end
 * turns all-zero date strings into null during JSON reading.
 */
using System;
using System.Threading.Tasks;
using telsadex.modele;
using Newtonsoft.Json;
using telsadex.outils;
using telsadex.configuration;
using static telsadex.modele.Reponse_salons_salon_cl;

#pragma warning disable 1998

namespace telsadex.concepteur
{
    /// <summary>
    /// Stateless: every method reads or writes only Donnees_cl.Current, so calls made after sign-in
    /// depend on User_obj and Salon_obj being filled at call time.
    /// </summary>
    public static class Appel_api_hairnet_cl
    {
       /// <summary>
       /// Returns the login response as received, without checking success, and does not clear the
       /// shared message first, unlike most routes below; the caller must inspect the result.
       /// </summary>
       public static async Task<Reponse_login_user_cl> Appeler_route_login(string identifiant_st, string motpasse_st)
        {
            Reponse_login_user_cl reponse_login_o;

            try
            {
                Login_param_body_cl login_param_body_o = new Login_param_body_cl(identifiant_st, motpasse_st);

                Requete_api_cl Requetelogin_o = new Requete_api_cl("login", "API_TOKEN_PLACEHOLDER");
                reponse_login_o = await Requetelogin_o.Requeter_post_login_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.post_login_co, login_param_body_o);
            }
            catch (Exception ex)
            {
                // Only the text survives the rethrow, e.g.
                // "Appel_api_hairnet_cl.Appeler_route_login : timeout"; the original type and
                // stack trace are not attached.
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_login : " + ex.Message);
            }

            return reponse_login_o;
        }

        /*****************/

        public static async Task<Reponse_login_user_cl> Appeler_route_user(string nom_st, string prenom_st, int genre_i, string email_st, string mobile_st,
            string mdp_st, object salon_i_st = null, int? salon_code_i = null, int? facebookkey_i = null)
        {
            // Clearing the shared message first keeps a message left by an earlier call from being
            // shown alongside this call's outcome.
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Création de la requête user
                User_param_body_cl param_body_o = new User_param_body_cl(nom_st, prenom_st, genre_i, email_st, mobile_st, mdp_st, salon_i_st, salon_code_i, facebookkey_i);

                // Appel user
                Requete_api_cl Requeteuser_o = new Requete_api_cl("user", "API_TOKEN_PLACEHOLDER");
                // Optional salon and Facebook values are passed through unchanged, so nulls reach
                // User_param_body_cl as they are.
                return await Requeteuser_o.Requeter_post_user_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.post_user_co, param_body_o);

            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_user : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_salons_salon_cl> Appeler_route_salons()
        {
            try
            {
                // Appel salons
                Requete_api_cl Requetesalons_o = new Requete_api_cl("salons", "API_TOKEN_PLACEHOLDER");
                return await Requetesalons_o.Requeter_get_salons_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.get_salons_co);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_salons : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_userid_cl> Appeler_route_userid(int? Useridselect_i, string Tokenselect_st)
        {
            try
            {
                Reponse_userid_cl reponse_userid_o;

                // Skips the network entirely unless a token is present and the id is non-null and
                // nonzero. For example, Useridselect_i = 0 gives an empty response whose Error_st
                // is erreurrecupuserid_co, returned as a normal result rather than thrown. This
                // route does not clear the shared message.
                if (!string.IsNullOrEmpty(Tokenselect_st) && Useridselect_i != null && Useridselect_i != 0)
                {
                    // Appel userid
                    Requete_api_cl Requeteuserid_o = new Requete_api_cl("userid", Tokenselect_st, Useridselect_i);
                    // The user id travels as the third constructor argument of Requete_api_cl,
                    // next to the token given by the caller.
                    reponse_userid_o = await Requeteuserid_o.Requeter_get_userid_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.get_userid_co);
                }
                else
                {
                    reponse_userid_o = new Reponse_userid_cl();
                    reponse_userid_o.Error_st = Message_cl.erreurrecupuserid_co;
                }

                return reponse_userid_o;
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_userid : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_remises_cl> Appeler_route_remises()
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Appel remises
                Requete_api_cl Requeteremises_o = new Requete_api_cl("remises", Donnees_cl.Current.User_obj.Tokenselect_st, Donnees_cl.Current.User_obj.Useridselect_i);
                // Token and user id are read from the shared User_obj when the call is made, not
                // passed in, so they must already be set.
                return await Requeteremises_o.Requeter_get_remises_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.get_remises_co);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_remises : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_rdv_cl> Appeler_route_rdv()
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Appel rdv
                Requete_api_cl Requeterdv_o = new Requete_api_cl("rdv", Donnees_cl.Current.User_obj.Tokenselect_st, Donnees_cl.Current.User_obj.Useridselect_i);
                return await Requeterdv_o.Requeter_get_rdv_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.get_rdv_co);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_rdv : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Appeler_route_delrdv(string salonid_st, string rdvid_st)
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Création de la requête delrdv
                Delrdv_param_body_cl param_body_o = new Delrdv_param_body_cl(salonid_st, rdvid_st);

                // Appel delrdv
                Requete_api_cl Requetedelrdv_o = new Requete_api_cl("delrdv", Donnees_cl.Current.User_obj.Tokenselect_st, Donnees_cl.Current.User_obj.Useridselect_i);
                // Sent through the delete request method, with the salon id and rendezvous id
                // carried in the body.
                return await Requetedelrdv_o.Requeter_del_delrdv_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.del_rdv_co, param_body_o);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_delrdv : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Appeler_route_clerdv()
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Appel clerdv
                Requete_api_cl Requeteclerdv_o = new Requete_api_cl("clerdv", Donnees_cl.Current.User_obj.Tokenselect_st, Donnees_cl.Current.User_obj.Useridselect_i, Donnees_cl.Current.Salon_obj.Id_i_st);
                // Besides the session token and user id, this route needs the current Salon_obj,
                // whose Id_i_st goes into the request; it targets the get_cleconnexion_co route.
                return await Requeteclerdv_o.Requeter_get_clerdv_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.get_cleconnexion_co);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_clerdv : " + ex.Message);
            }
        }
        
        /*****************/

        public static async Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Appeler_route_mdp(string identifiant_st)
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Création de la requête mdp
                Mdp_param_body_cl param_body_o = new Mdp_param_body_cl(identifiant_st);

                // Appel mdp
                Requete_api_cl Requetemdp_o = new Requete_api_cl("mdp", "API_TOKEN_PLACEHOLDER");
                // Needs only the identifier and the fixed token, so it can run without a signed-in
                // session.
                return await Requetemdp_o.Requeter_post_mdp_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.post_mdp_co, param_body_o);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_mdp : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_delrdv_clerdv_mdp_deluser_cl> Appeler_route_deluser(int? del_userid_i, string login_st, string password_st, object salonid_i_st, string tokenselect_st)
        {
            Donnees_cl.Current.Message_obj.Effacer_message();

            try
            {
                // Création de la requête deluser
                Deluser_param_body_cl param_body_o = new Deluser_param_body_cl(login_st, password_st, salonid_i_st);

                // Appel deluser
                Requete_api_cl Requetedeluser_o = new Requete_api_cl("deluser", tokenselect_st, del_userid_i);
                // Token and user id come from the parameters rather than the shared User_obj,
                // while the body carries login, password and salon id.
                return await Requetedeluser_o.Requeter_post_deluser_async(Api_hairnet_cl.url_base_co, Api_hairnet_cl.post_deluser_co, param_body_o);
            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_deluser : " + ex.Message);
            }
        }

        /*****************/

        public static async Task<Reponse_version_cl> Appeler_route_version()
        {
            try
            {
                // Appel version
                Requete_api_cl Requeteversion_o = new Requete_api_cl("version", "API_TOKEN_PLACEHOLDER");
                // The only route built on url_version_co instead of url_base_co.
                return await Requeteversion_o.Requeter_get_version_async(Api_hairnet_cl.url_version_co, Api_hairnet_cl.get_version_co);

            }
            catch (Exception ex)
            {
                throw new Exception("Appel_api_hairnet_cl.Appeler_route_version : " + ex.Message);
            }
        }

        /************************************************/
        /************ FONCTIONS ANNEXE ************/
        /************************************************/

        public static async Task<bool> Charger_liste_salons()
        {
            // Returns true only when the shared salon list was rebuilt. Every false return leaves
            // a user-facing message recorded with the salons title, and exceptions propagate
            // wrapped.
            Donnees_cl.Current.Message_obj.Effacer_message();

            Reponse_salons_salon_cl Reponse_salons_salon_o = null;

            try
            {
                Reponse_salons_salon_o = await Appel_api_hairnet_cl.Appeler_route_salons();
                if (Reponse_salons_salon_o == null)
                {
                    // A null response is reported with the network-problem message instead of a
                    // server error.
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalonspbnet_co, Message_cl.btok_co);

                    return false;
                }

                if (!Reponse_salons_salon_o.Success_bo)
                {
                    // The server's Error_st text is shown directly when it is non-empty. Otherwise
                    // the generic message is followed by a status detail that
                    // Afficher_exceptionmsg_si_debug may include.
                    if (Reponse_salons_salon_o.Error_st != null && Reponse_salons_salon_o.Error_st != "")
                    {
                        Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresalons_co, Reponse_salons_salon_o.Error_st, Message_cl.btok_co);
                    }
                    else
                    {
                        if (Reponse_salons_salon_o.Message_st != null && Reponse_salons_salon_o.Message_st != "")

                        {
                            // Detail is Delstatus_st plus Message_st in parentheses; for example,
                            // status "x" and message "y" give "x (y)".
                            Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalons_co +
                                    Outils_cl.Afficher_exceptionmsg_si_debug(Reponse_salons_salon_o.Delstatus_st + " (" + Reponse_salons_salon_o.Message_st + ")"), Message_cl.btok_co);
                        }
                        else
                        {
                            Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresalons_co, Message_cl.erreurrecuplistesalons_co +
                                    Outils_cl.Afficher_exceptionmsg_si_debug(Reponse_salons_salon_o.Delstatus_st), Message_cl.btok_co);
                        }
                    }

                    return false;
                }

                // With an empty list the method returns before clearing, so the previous contents
                // of Donnees_cl.Current.Salons_li stay in place.
                if (Reponse_salons_salon_o.Salons_li.Count == 0)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresalons_co, Message_cl.aucunsalon_co, Message_cl.btok_co);

                    return false;
                }

                // Remplissage de la liste des salons
                Donnees_cl.Current.Salons_li.Clear();
                // Each received salon is appended as a new Salon_cl and then filled through
                // Mise_a_jour_salon on the last index, keeping the server's order.
                foreach (RSalon_cl Reponse_salon_o in Reponse_salons_salon_o.Salons_li)
                {
                    Donnees_cl.Current.Salons_li.Add(new Salon_cl());
                    Donnees_cl.Current.Salons_li[Donnees_cl.Current.Salons_li.Count - 1].Mise_a_jour_salon(Reponse_salon_o);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Also catches the already-wrapped exception from Appeler_route_salons, so the
                // message gets a second prefix.
                throw new Exception("Appel_api_hairnet_cl.Charger_liste_salons : " + ex.Message);
            }
        }

    }

    /*****************/

    class IsoDateTimeConverterNull_cl : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        /// <summary>
        /// A value whose text starts with "0000", such as "0000-00-00", becomes null instead of
        /// failing ISO parsing. Any other value, including a JSON null, goes to the base
        /// IsoDateTimeConverter.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (reader.Value != null && reader.Value.ToString().StartsWith("0000")) //(0000-00-00 et 0000.00.00 00:00)
            {
                return null;
            }

            return base.ReadJson(reader, objectType, existingValue, serializer);
        }
    }

    /*****************/

}
