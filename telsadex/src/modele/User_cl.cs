/*
 * Holds the signed-in user's session state and drives login, salon selection, registration,
 * account deletion and sign-out against the remote API. A login or registration response fills the
 * id, token and per-salon account list through Mise_a_jour_id_user. One salon account is then
 * chosen, either from reconnect arguments or by asking the user, and its id and token go to
 * Recuperer_info_user, whose success path calls Mise_a_jour_info_user to fill the name, greeting,
 * email and selected salon. Failures are mostly written to the shared message object in
 * Donnees_cl.Current rather than shown, apart from the dialogs raised directly by the selection,
 * connection check and sign-out methods. Unexpected exceptions are rethrown with the method name
 * prefixed to the message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using telsadex.configuration;

namespace telsadex.modele
{
    /// <summary>
    /// Only the first name, last name, email and greeting setters raise PropertyChanged, so
    /// bindings to the other properties are not refreshed when they change. The constructor starts
    /// from the same cleared state that sign-out restores.
    /// </summary>
    public class User_cl : INotifyPropertyChanged
    {
        #region constantes

        /// <summary>
        /// Greeting shown while nobody is signed in. Effacer_user resets Bonjour_st to it, and its
        /// leading space matches the one Mise_a_jour_info_user puts before "Bonjour".
        /// </summary>
        public const string connexion_co = " me connecter";
        /// <summary>
        /// Keys under which the automatic-login credentials are kept in SecureStorage.
        /// Deconnecter_utilisateur removes both entries when the user turns automatic login off.
        /// </summary>
        public const string connexion_auto_identifiant_co = "identifiant";
        public const string connexion_auto_motpasse_co = "motpasse";

        #endregion

        #region constructeurs

        public User_cl()
        {
            Effacer_user();
        }

        #endregion

        #region INotifyPropriétés

        /// <summary>
        /// Id and token returned by the login or registration call. Once a salon is chosen, the
        /// per-salon id and token are kept separately in Useridselect_i and Tokenselect_st.
        /// </summary>
        public int? Userid_i { get; set; }
        public string Token_st { get; set; }
        public string Identifiant_st { get; set; }
        private string _prenom_st;
        public string Prenom_st { get => _prenom_st; set { _prenom_st = value; OnPropertyChanged(); } }
        private string _nom_st;
        public string Nom_st { get => _nom_st; set { _nom_st = value; OnPropertyChanged(); } }
        public string Genre_st { get; set; }
        private string _email_st;
        public string Email_st { get => _email_st; set { _email_st = value; OnPropertyChanged(); } }
        /// <summary>
        /// Salon list copied as-is from the user-info response; its elements are untyped objects.
        /// </summary>
        public object[] Salons_ar_i_st { get; set; }
        /// <summary>
        /// One entry per salon account in the login response, sorted by salon name. It stays null
        /// until a login or registration fills it, which Choisir_salon checks for.
        /// </summary>
        public List<Usersalon_cl> Users_li { get; set; }
        /// <summary>
        /// Selected salon account; Verifier_si_connecte treats a null or zero value as not
        /// connected.
        /// </summary>
        public int? Useridselect_i { get; set; }
        public object Salonidselect_i_st { get; set; }
        public string Tokenselect_st { get; set; }
        /// <summary>
        /// Set when automatic login is in use. Within this class it is read only by
        /// Deconnecter_utilisateur, to decide whether to offer removing the stored credentials.
        /// </summary>
        public bool Connexionauto_bo { get; set; }
        public bool Maj_info_user_rdv2_bo { get; set; }
        /// <summary>
        /// Number of distinct salon names, other than the unknown-salon label, that appear on more
        /// than one account entry.
        /// </summary>
        public int Nb_doublons_salon_i { get; set; }
        private string _bonjour_st;
        public string Bonjour_st { get => _bonjour_st; set { _bonjour_st = value; OnPropertyChanged(); } }
        public object Navigation { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters above pass no
        /// argument.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion

        #region sous-objets

        /// <summary>
        /// One salon account of the user. Each salon has its own user id and token, plus the
        /// salon's display name resolved from the loaded salon list.
        /// </summary>
        public class Usersalon_cl
        {
            public int? Userid_i { get; set; }
            public object Salonid_i_st { get; set; }
            public string Token_st { get; set; }
            public string Nomsalon_st { get; set; }
        }
        /// <summary>
        /// Result of a salon choice. A default value (null userid_i) means no choice was made,
        /// which Connecter_utilisateur treats as failure; userid_nbsalon_i holds how many known
        /// salons were available.
        /// </summary>
        public struct Choix_salon_struct
        {
            public int? userid_i;
            public object userid_salonid_i_st;
            public string userid_token_st;
            public int userid_nbsalon_i;
            public string userid_nomsalon_st;
        }
        public enum Type_enum { adulte = 1, adolescent = 2, enfant = 3 };
        /// <summary>
        /// Genre_enum values match the Genre_i codes of the user-info response, which
        /// Mise_a_jour_info_user maps to a civility.
        /// </summary>
        public enum Genre_enum { feminin = 1, masculin = 2 };
        public enum LoginType_enum { email = 0, mobile = 1 };

        #endregion

        #region méthodes

        /// <summary>
        /// Returns every field to the signed-out state. Through its setter, the greeting goes back
        /// to connexion_co and notifies bindings. SecureStorage and the current salon are not
        /// touched here.
        /// </summary>
        public void Effacer_user()
        {
            Userid_i = null;
            Token_st = "";
            Identifiant_st = "";
            Prenom_st = "";
            Nom_st = "";
            Genre_st = "";
            Email_st = "";
            Salons_ar_i_st = null;
            Users_li = null;
            Useridselect_i = null;
            Salonidselect_i_st = null;
            Tokenselect_st = "";
            Connexionauto_bo = false;
            Maj_info_user_rdv2_bo = false;
            Nb_doublons_salon_i = 0;
            Bonjour_st = connexion_co;
        }

        /// <summary>
        /// Fills the id, token and identifier from a login or registration response and rebuilds
        /// Users_li from its per-salon entries. Salon names are looked up in the salon list, which
        /// is why callers load that list first. Any exception is rethrown with this method's name
        /// prefixed.
        /// </summary>
        void Mise_a_jour_id_user(Reponse_login_user_cl reponse_login_user_obj, string identifiant_st)
        {
            try
            {
                Userid_i = reponse_login_user_obj.Userid_i;
                Token_st = reponse_login_user_obj.Token_st;
                Identifiant_st = identifiant_st;
                // Users_li becomes an empty list even when the response has no entries.
                // Choisir_salon then reports that no known salon exists, rather than reporting a
                // missing account list.
                Users_li = new List<Usersalon_cl>();
                if (reponse_login_user_obj.Users_li != null && reponse_login_user_obj.Users_li.Count > 0)
                {
                    for (int i = 0; i < reponse_login_user_obj.Users_li.Count; i++)
                    {
                        Users_li.Add(new Usersalon_cl()
                        {
                            Userid_i = reponse_login_user_obj.Users_li[i].user_id,
                            Salonid_i_st = reponse_login_user_obj.Users_li[i].salon_id,
                            Token_st = reponse_login_user_obj.Users_li[i].token,
                            Nomsalon_st = Donnees_cl.Current.Recuperer_infos_salon(reponse_login_user_obj.Users_li[i].salon_id).Nom_st
                        });
                    }
                    // Sorting by name orders the action sheet in Choisir_salon. It also decides
                    // which entry List.Find returns when several accounts share a name.
                    Users_li = Users_li.OrderBy((user) => { return user.Nomsalon_st; }).ToList();
                    // Counts names, not entries. With names A, A, A, B and two unknown-salon
                    // entries, only group A has more than one element, so the result is 1.
                    Nb_doublons_salon_i = Users_li.Where((user) => { return user.Nomsalon_st != Message_cl.saloninconnu_co; }).GroupBy((user) => { return user.Nomsalon_st; }).Where((group) => { return group.Count() > 1; }).Count();
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Mise_a_jour_id_user : " + exception.Message); }
        }

        /// <summary>
        /// Copies the profile from a user-info response and records the chosen salon account. The
        /// greeting becomes " Bonjour " followed by the first and last names. Genre code 1 gives
        /// "Mme", 2 gives "M." and any other value an empty string.
        /// </summary>
        public void Mise_a_jour_info_user(Reponse_userid_cl reponse_userid_obj, int? useridselect_i, object salonidselect_i_st, string tokenselect_st)
        {
            Prenom_st = reponse_userid_obj.Prenom_st;
            Nom_st = reponse_userid_obj.Nom_st;
            Bonjour_st = " Bonjour " + Prenom_st + " " + Nom_st;
            if (reponse_userid_obj.Genre_i == (int)Genre_enum.feminin) { Genre_st = "Mme"; }
            else if (reponse_userid_obj.Genre_i == (int)Genre_enum.masculin) { Genre_st = "M."; }
            else { Genre_st = ""; }
            Email_st = reponse_userid_obj.Email_st;
            Salons_ar_i_st = reponse_userid_obj.Salons_ar_i_st;
            Useridselect_i = useridselect_i;
            Salonidselect_i_st = salonidselect_i_st;
            Tokenselect_st = tokenselect_st;
            // Also replaces the application's current salon with the entry for the selected salon
            // id, so the shared Salon_obj follows the user's choice.
            Donnees_cl.Current.Salon_obj = Donnees_cl.Current.Recuperer_infos_salon(salonidselect_i_st);
        }

        /// <summary>
        /// Checks the shared user, not this instance. When no salon account is selected it asks the
        /// user and pushes the login page on OK, returning false whatever the answer. An exception
        /// shows an error alert and pops the current page before returning false.
        /// </summary>
        public async Task<bool> Verifier_si_connecte(INavigation Navigation_nav, string titre_st, string message_st)
        {
            try
            {
                // Null, no value and zero all count as not connected.
                if (Donnees_cl.Current.User_obj == null || !Donnees_cl.Current.User_obj.Useridselect_i.HasValue || Donnees_cl.Current.User_obj.Useridselect_i == 0)
                {
                    var reponse = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(titre_st, message_st, Message_cl.btok_co, Message_cl.btannuler_co);
                    if (reponse == true) { await Navigation_nav.PushAsync(new PageConnexion(), false); }
                    return false;
                }
                else { return true; }
            }
            catch (Exception exception)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(titre_st, Message_cl.erreurparametre_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(exception.Message), Message_cl.btok_co);
                await Navigation_nav.PopAsync(false);
                return false;
            }
        }

        /// <summary>
        /// Logs in and, unless connexion_seulement_bo is set, builds the full session. With
        /// connexion_seulement_bo true it returns right after a successful login and changes no
        /// user state. Network or API failures return false with a message stored in Message_obj.
        /// Passing a reconnect user id skips the salon prompt.
        /// </summary>
        public async Task<bool> Connecter_utilisateur(string identifiant_st, string motpasse_st, bool connexion_seulement_bo = false, int? reconnexion_sur_useridselect_i = null, object reconnexion_sur_salonidselect_i_st = null, string reconnexion_sur_tokenselect_st = null)
        {
            // Clears any earlier message first, so a false result leaves only this call's message.
            Donnees_cl.Current.Message_obj.Effacer_message();
            try
            {
                Reponse_login_user_cl reponse_login_user_obj = await concepteur.Appel_api_hairnet_cl.Appeler_route_login(identifiant_st, motpasse_st);
                // A null response is reported as a connection problem.
                if (reponse_login_user_obj == null)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurconnexioninternet_co, Message_cl.btok_co);
                    return false;
                }
                else
                {
                    if (reponse_login_user_obj.Success_bo == false)
                    {
                        // The API's error text is shown alone when present. Otherwise the generic
                        // connection message is used, with the status (and message, if any)
                        // appended through Afficher_exceptionmsg_si_debug.
                        if (reponse_login_user_obj.Error_st != null && reponse_login_user_obj.Error_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, reponse_login_user_obj.Error_st, Message_cl.btok_co); }
                        else if (reponse_login_user_obj.Message_st != null && reponse_login_user_obj.Message_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurconnexioninternet_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_login_user_obj.Delstatus_st + " (" + reponse_login_user_obj.Message_st + ")"), Message_cl.btok_co); }
                        else { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurconnexioninternet_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_login_user_obj.Delstatus_st), Message_cl.btok_co); }
                        return false;
                    }
                    else
                    {
                        if (connexion_seulement_bo == true) { return true; }
                        // The salon list must be loaded before Mise_a_jour_id_user resolves salon
                        // names. If loading fails, the login is abandoned before any state
                        // changes.
                        if (Donnees_cl.Current.Salons_li.Count == 0) { if (await concepteur.Appel_api_hairnet_cl.Charger_liste_salons() == false) { return false; } }
                        // Clearing before filling drops every value of a previous session,
                        // including the selected account and the duplicate count.
                        Effacer_user();
                        Mise_a_jour_id_user(reponse_login_user_obj, identifiant_st);
                        Choix_salon_struct choix_salon_obj = new Choix_salon_struct();
                        // On reconnection the previous salon account is reused without asking.
                        // When no token is supplied, it is taken from the Users_li entry with the
                        // same user id.
                        if (reconnexion_sur_useridselect_i.HasValue)
                        {
                            choix_salon_obj.userid_i = reconnexion_sur_useridselect_i;
                            choix_salon_obj.userid_salonid_i_st = reconnexion_sur_salonidselect_i_st;
                            if (reconnexion_sur_tokenselect_st != null) { choix_salon_obj.userid_token_st = reconnexion_sur_tokenselect_st; }
                            else { choix_salon_obj.userid_token_st = Users_li.Find(user => user.Userid_i == reconnexion_sur_useridselect_i).Token_st; }
                        }
                        else { choix_salon_obj = await Choisir_salon(Message_cl.choixsalon_co); }
                        // When no account was chosen (prompt cancelled, no known salon, or a zero
                        // id), the login ends and the shared user and salon are cleared.
                        if (choix_salon_obj.userid_i == null || choix_salon_obj.userid_i == 0)
                        {
                            Donnees_cl.Current.User_obj.Effacer_user();
                            Donnees_cl.Current.Salon_obj.Effacer_salon();
                            return false;
                        }
                        else
                        {
                            // The session counts as complete only once user info has been fetched
                            // with the chosen account's id and token. On failure the shared state
                            // is cleared again.
                            var reponse = await Recuperer_info_user(choix_salon_obj.userid_i, choix_salon_obj.userid_token_st, choix_salon_obj.userid_salonid_i_st);
                            if (reponse == false)
                            {
                                Donnees_cl.Current.User_obj.Effacer_user();
                                Donnees_cl.Current.Salon_obj.Effacer_salon();
                            }
                            return reponse;
                        }
                    }
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Connecter_utilisateur : " + exception.Message); }
        }

        /// <summary>
        /// Picks one salon account from Users_li. A missing list, or no known salon, shows an alert
        /// and returns an empty choice. A single known salon is taken without asking, and several
        /// are offered in an action sheet where cancelling also returns an empty choice. Entries
        /// carrying the unknown-salon label are never offered.
        /// </summary>
        public async Task<Choix_salon_struct> Choisir_salon(string message_choix_salon_st)
        {
            Choix_salon_struct choix_salon_obj = new Choix_salon_struct();
            try
            {
                if (Users_li == null)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Message_cl.titreparametrecompte_co, Message_cl.usersvide_co, Message_cl.btok_co);
                    choix_salon_obj.userid_nbsalon_i = 0;
                    return choix_salon_obj;
                }
                List<string> messalons_ls = new List<string>();
                for (int i = 0; i < Users_li.Count; i++)
                {
                    if (Users_li[i].Nomsalon_st != Message_cl.saloninconnu_co) { messalons_ls.Add(Users_li[i].Nomsalon_st); }
                }
                if (messalons_ls.Count == 0)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Message_cl.titreparametrecompte_co, Message_cl.salonuserinconnu_co, Message_cl.btok_co);
                    choix_salon_obj.userid_nbsalon_i = 0;
                    return choix_salon_obj;
                }
                else if (messalons_ls.Count == 1)
                {
                    // Find returns the first entry with that name, so when names repeat, the first
                    // one in sorted order is used. All three lookups reach the same entry.
                    choix_salon_obj.userid_i = Users_li.Find(user => user.Nomsalon_st == messalons_ls[0]).Userid_i;
                    choix_salon_obj.userid_salonid_i_st = Users_li.Find(user => user.Nomsalon_st == messalons_ls[0]).Salonid_i_st;
                    choix_salon_obj.userid_token_st = Users_li.Find(user => user.Nomsalon_st == messalons_ls[0]).Token_st;
                    choix_salon_obj.userid_nbsalon_i = 1;
                    choix_salon_obj.userid_nomsalon_st = messalons_ls[0];
                    return choix_salon_obj;
                }
                else
                {
                    // Returns the chosen name, the cancel label, or null when the sheet is
                    // dismissed. The last two both give an empty choice.
                    string monsalon_st = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(message_choix_salon_st, Message_cl.btannuler_co, null, messalons_ls.ToArray());

                    if (monsalon_st != null && monsalon_st != Message_cl.btannuler_co)
                    {
                        choix_salon_obj.userid_i = Users_li.Find(user => user.Nomsalon_st == monsalon_st).Userid_i;
                        choix_salon_obj.userid_salonid_i_st = Users_li.Find(user => user.Nomsalon_st == monsalon_st).Salonid_i_st;
                        choix_salon_obj.userid_token_st = Users_li.Find(user => user.Nomsalon_st == monsalon_st).Token_st;
                        // Here the count is the number of names offered, for example 3 when three
                        // known salons were listed.
                        choix_salon_obj.userid_nbsalon_i = messalons_ls.Count;
                        choix_salon_obj.userid_nomsalon_st = monsalon_st;
                        return choix_salon_obj;
                    }
                    else { return choix_salon_obj; }
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Choisir_salon : " + exception.Message); }
        }

        /// <summary>
        /// Fetches profile data for one salon account. On success, Mise_a_jour_info_user stores the
        /// profile along with the given id, token and salon. On failure a message is stored and no
        /// state changes. The parameter names shadow the properties, so the arguments are what gets
        /// stored.
        /// </summary>
        public async Task<bool> Recuperer_info_user(int? Useridselect_i, string Tokenselect_st, object Salonidselect_i_st = null)
        {
            try
            {
                Reponse_userid_cl reponse_userid_obj = await concepteur.Appel_api_hairnet_cl.Appeler_route_userid(Useridselect_i, Tokenselect_st);
                if (reponse_userid_obj == null)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurrecupinfouserpbnet_co, Message_cl.btok_co);
                    return false;
                }
                else
                {
                    if (reponse_userid_obj.Success_bo == false)
                    {
                        // Same message choice as in Connecter_utilisateur, using the user-info
                        // wording.
                        if (reponse_userid_obj.Error_st != null && reponse_userid_obj.Error_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, reponse_userid_obj.Error_st, Message_cl.btok_co); }
                        else if (reponse_userid_obj.Message_st != null && reponse_userid_obj.Message_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurrecupinfouser_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_userid_obj.Delstatus_st + " (" + reponse_userid_obj.Message_st + ")"), Message_cl.btok_co); }
                        else { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreconnexion_co, Message_cl.erreurrecupinfouser_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_userid_obj.Delstatus_st), Message_cl.btok_co); }
                        return false;
                    }
                    else
                    {
                        Mise_a_jour_info_user(reponse_userid_obj, Useridselect_i, Salonidselect_i_st, Tokenselect_st);
                        return true;
                    }
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Recuperer_info_user : " + exception.Message); }
        }

        /// <summary>
        /// Registers a new account, then follows the login path with the returned id and token. The
        /// mobile number becomes Identifiant_st, and salon_i_st is used as the selected salon
        /// without any prompt. If the info request fails, the session is cleared.
        /// </summary>
        public async Task<bool> Enregistrer_utilisateur(string nom_st, string prenom_st, int genre_i, string email_st, string mobile_st, string mdp_st, object salon_i_st = null, int? salon_code_i = null, int? facebookkey_i = null)
        {
            Donnees_cl.Current.Message_obj.Effacer_message();
            try
            {
                Reponse_login_user_cl reponse_login_user_obj = await concepteur.Appel_api_hairnet_cl.Appeler_route_user(nom_st, prenom_st, genre_i, email_st, mobile_st, mdp_st, salon_i_st, null, null);
                if (reponse_login_user_obj == null)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreenregistrement_co, Message_cl.erreurenregistrementinternet_co, Message_cl.btok_co);
                    return false;
                }
                else
                {
                    if (reponse_login_user_obj.Success_bo == false)
                    {
                        if (reponse_login_user_obj.Error_st != null && reponse_login_user_obj.Error_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreenregistrement_co, reponse_login_user_obj.Error_st, Message_cl.btok_co); }
                        else if (reponse_login_user_obj.Message_st != null && reponse_login_user_obj.Message_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreenregistrement_co, Message_cl.erreurenregistrementinternet_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_login_user_obj.Delstatus_st + " (" + reponse_login_user_obj.Message_st + ")"), Message_cl.btok_co); }
                        else { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreenregistrement_co, Message_cl.erreurenregistrementinternet_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_login_user_obj.Delstatus_st), Message_cl.btok_co); }
                        return false;
                    }
                    else
                    {
                        // The new account list needs salon names, so the salon list is loaded
                        // first, as in Connecter_utilisateur.
                        if (Donnees_cl.Current.Salons_li.Count == 0) { if (await concepteur.Appel_api_hairnet_cl.Charger_liste_salons() == false) { return false; } }
                        Effacer_user();
                        Mise_a_jour_id_user(reponse_login_user_obj, mobile_st);
                        var reponse = await Recuperer_info_user(Userid_i, Token_st, salon_i_st);
                        if (reponse == false)
                        {
                            Donnees_cl.Current.User_obj.Effacer_user();
                            Donnees_cl.Current.Salon_obj.Effacer_salon();
                        }
                        return reponse;
                    }
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Enregistrer_utilisateur : " + exception.Message); }
        }

        /// <summary>
        /// Asks the API to delete the account for one salon. On success it removes that account
        /// from Users_li and stores a confirmation message naming the salon. The selected-account
        /// fields are left as they are.
        /// </summary>
        public async Task<bool> Supprimer_user_salon(int? del_userid_i, string login_st, string password_st, object salonid_i_st, string tokenselect_st, string del_userid_nomsalon_st)
        {
            try
            {
                Donnees_cl.Current.Message_obj.Effacer_message();
                Reponse_delrdv_clerdv_mdp_deluser_cl reponse_deluser_obj = null;
                reponse_deluser_obj = await concepteur.Appel_api_hairnet_cl.Appeler_route_deluser(del_userid_i, login_st, password_st, salonid_i_st, tokenselect_st);
                if (reponse_deluser_obj == null)
                {
                    Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co, Message_cl.btok_co);
                    return false;
                }
                else
                {
                    if (reponse_deluser_obj.Success_bo == false)
                    {
                        if (reponse_deluser_obj.Error_st != null && reponse_deluser_obj.Error_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreparametrecompte_co, reponse_deluser_obj.Error_st, Message_cl.btok_co); }
                        else if (reponse_deluser_obj.Message_st != null && reponse_deluser_obj.Message_st != "") { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_deluser_obj.Delstatus_st + " (" + reponse_deluser_obj.Message_st + ")"), Message_cl.btok_co); }
                        else { Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titreparametrecompte_co, Message_cl.erreursuppcompte_co + telsadex.outils.Outils_cl.Afficher_exceptionmsg_si_debug(reponse_deluser_obj.Delstatus_st), Message_cl.btok_co); }
                        return false;
                    }
                    else
                    {
                        // List.Remove given null returns false without throwing, so an id that is
                        // not in Users_li leaves the list unchanged.
                        Users_li.Remove(Users_li.Find(user => (user.Userid_i == del_userid_i)));
                        string message_st = "Votre compte pour le salon \"" + del_userid_nomsalon_st + "\" a été supprimé avec succès.";
                        Donnees_cl.Current.Message_obj.Enregistrer_message(Message_cl.titresuppressioncompte_co, message_st, Message_cl.btok_co);
                        return true;
                    }
                }
            }
            catch (Exception exception) { throw new Exception("User_cl.Supprimer_user_salon : " + exception.Message); }
        }

        /// <summary>
        /// Asks for confirmation. On yes it clears the shared user and salon and returns true; on
        /// no it changes nothing and returns false.
        /// </summary>
        public async Task<bool> Deconnecter_utilisateur()
        {
            var reponse_deconnexion_bo = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Message_cl.titredeconnexion_co, Message_cl.deconnexion_co, "Oui", "Non");
            // The second question appears only on sign-out with automatic login on. Answering
            // "Non" removes both stored credentials.
            if (reponse_deconnexion_bo == true && Donnees_cl.Current.User_obj.Connexionauto_bo == true && (await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Message_cl.titredeconnexionauto_co, Message_cl.deconnexionauto_co, "Oui", "Non")) == false)
            {
                Donnees_cl.Current.User_obj.Connexionauto_bo = false;
                SecureStorage.Remove(connexion_auto_identifiant_co);
                SecureStorage.Remove(connexion_auto_motpasse_co);
            }
            if (reponse_deconnexion_bo == true)
            {
                // When automatic login is kept, the credentials in SecureStorage remain after this
                // clearing.
                Donnees_cl.Current.User_obj.Effacer_user();
                Donnees_cl.Current.Salon_obj.Effacer_salon();
            }
            return reponse_deconnexion_bo;
        }

        #endregion
    }
}
